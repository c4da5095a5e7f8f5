/*
 * Runs the character creation screen, where the player cycles through the avatar list from the
 * database, sees each avatar's image and starting stats, types a name and picks a difficulty. The
 * only navigation state is an index into GetAllAvatar(), and Initialize redraws everything from
 * that index after every change. StartButton refuses an empty name with a warning window;
 * otherwise it starts a new game with the name, avatar and difficulty, then loads the main game
 * scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCreationCanvas : MonoBehaviour
{
    [SerializeField] private Image characterImage;
    [SerializeField] private TMP_InputField characterName;

    [SerializeField] private PlayerStartingSkillDisplay competenceBlock;
    [SerializeField] private PlayerStartingSkillDisplay charismaBlock;
    [SerializeField] private PlayerStartingSkillDisplay insightBlock;
    [SerializeField] private PlayerStartingSkillDisplay luckBlock;
    [SerializeField] private PlayerReputationDisplay reputationBlock;

    [SerializeField] private DifficultyButtons difficultyButtons;

    /// <summary>
    /// Index into the list returned by GetAllAvatar(); ChangeAvatarButton keeps it between 0 and
    /// count minus one.
    /// </summary>
    private int currentAvatarIndex;
    private Avatar currentAvatar;

    private void Start()
    {        
        this.currentAvatarIndex = 0;
        
        this.Initialize();
    }

    private void Initialize()
    {
        // The full avatar list is queried again on every refresh; with an empty list, indexing at
        // 0 throws.
        this.currentAvatar = DatabaseManager.Instance.DataService.GetAllAvatar()[currentAvatarIndex];
        this.characterImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(this.currentAvatar.Id);

        this.competenceBlock.Initialize(this.currentAvatar.Competence);
        this.charismaBlock.Initialize(this.currentAvatar.Charisma);
        this.insightBlock.Initialize(this.currentAvatar.Insight);
        this.luckBlock.Initialize(this.currentAvatar.Luck);
        this.reputationBlock.Initialize(this.currentAvatar.Reputation);
    }

    /// <summary>
    /// Wraps around at both ends: with 4 avatars, next from index 3 gives 0 and previous from index
    /// 0 gives 3.
    /// </summary>
    public void ChangeAvatarButton(bool next)
    {
        int avatarCount = DatabaseManager.Instance.DataService.GetAllAvatar().Count;

        SoundManager.Instance.PlayLeftRightArrowButtonSound();

        if (next)
        {
            if(this.currentAvatarIndex == avatarCount - 1)
            {
                this.currentAvatarIndex = 0;
            }
            else
            {
                this.currentAvatarIndex++;
            }
        }
        else
        {
            if (this.currentAvatarIndex == 0)
            {
                this.currentAvatarIndex = avatarCount - 1;
            }
            else
            {
                this.currentAvatarIndex--;
            }
        }
        
        this.Initialize();
    }

    public void StartButton()
    {
        // Only a null or empty name is rejected; a name made of spaces passes this check.
        if (string.IsNullOrEmpty(characterName.text))
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
                Localization.LocalizationManager.Instance.GetTextByKey("charCreationPleaseEnterName"), false);
            
            SoundManager.Instance.PlayErrorSound();

            return;
        }

        // The game is created with the typed name, the avatar currently shown and the difficulty
        // buttons' level before the main game scene is requested.
        GameManager.Instance.StartNewGame(this.characterName.text, this.currentAvatar, this.difficultyButtons.DifficultyLevel);

        LevelManager.Instance.LoadMainGame();
        
        SoundManager.Instance.PlayStartGameSound();
    }

    public void BackButton()
    {
        LevelManager.Instance.LoadMainMenu();
        
        SoundManager.Instance.PlayTabletBackButtonSound();
    }
}
