/*
 * Shows the player's profile on the tablet: the avatar image, the nickname, four skill blocks, the
 * fame level and the reputation, all read from GameManager's current game when Initialize runs.
 * The four increment buttons share SkillButton, which opens a skill increment window carrying this
 * section and the current price for that skill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TabletPlayerSection : MonoBehaviour
{
    [SerializeField] private Image playerImage;
    [SerializeField] private TextMeshProUGUI playerName;
    [SerializeField] private PlayerSkillDisplay competenceBlock;
    [SerializeField] private PlayerSkillDisplay charismaBlock;
    [SerializeField] private PlayerSkillDisplay insightBlock;
    [SerializeField] private PlayerSkillDisplay luckBlock;
    [SerializeField] private PlayerFameLevelDisplay fameLevelBlock;
    [SerializeField] private PlayerReputationDisplay reputationBlock;

    /// <summary>
    /// Each value is read at call time, so call this again to show changes made later.
    /// </summary>
    public void Initialize()
    {
        playerImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);
        playerName.text = GameManager.Instance.Game.Player.Nickname;

        competenceBlock.Initialize(PlayerSkill.COMPETENCE);
        charismaBlock.Initialize(PlayerSkill.CHARISMA);
        insightBlock.Initialize(PlayerSkill.INSIGHT);
        luckBlock.Initialize(PlayerSkill.LUCK);

        fameLevelBlock.Initialize();
        reputationBlock.Initialize(GameManager.Instance.Game.Player.Reputation);
    }

    /// <summary>
    /// The help window's title is the fame level enum name in green, and its body is the enum's
    /// help text.
    /// </summary>
    public void FameLevelInfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.ColoredText(TextService.GREEN_TEXT_COLOR,FameLevelMethods.GetEnumName()),
            FameLevelMethods.GetEnumHelpText());
    }

    /// <summary>
    /// Hands this section to the window together with the price the player computes for that skill.
    /// </summary>
    private void SkillButton(PlayerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowSkillIncrementWindow(this, skill, GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill));
    }
    public void IncrementCompetenceButton()
    {
        SkillButton(PlayerSkill.COMPETENCE);
    }

    public void IncrementCharismaButton()
    {
        SkillButton(PlayerSkill.CHARISMA);
    }
    
    public void IncrementInsightButton()
    {
        SkillButton(PlayerSkill.INSIGHT);
    }

    public void IncrementLuckButton()
    {
        SkillButton(PlayerSkill.LUCK);
    }
}
