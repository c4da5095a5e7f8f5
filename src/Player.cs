using System;
using UnityEngine;

/// <summary>
/// The player: nickname, avatar, the four skills and reputation. Skills run up to MAXIMUM_SKILL_VALUE and their sum
/// is the player's share of the fame points (4 x 9 = 36, FameLevelMethods' MAXIMUM_SKILL_POINTS).
/// </summary>
[Serializable]
public class Player
{
    public const int MAXIMUM_SKILL_VALUE = 9;
    public const int MINIMUM_REPUTATION = 1;
    public const int MAXIMUM_REPUTATION = 100;

    /// <summary>
    /// Price of the next step, indexed by the current skill value: raising a skill from 0 to 1 costs 1000.
    /// </summary>
    private static readonly int[] SKILL_INCREMENT_PRICES = { 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000 };

    [SerializeField] private string nickname;
    [SerializeField] private int avatarId;
    [SerializeField] private int charisma;
    [SerializeField] private int competence;
    [SerializeField] private int insight;
    [SerializeField] private int luck;
    [SerializeField] private int reputation;

    public Player(string nickname, int charisma, int competence, int insight, int luck, int reputation, int avatarId)
    {
        this.nickname = nickname;
        this.charisma = charisma;
        this.competence = competence;
        this.insight = insight;
        this.luck = luck;
        this.reputation = reputation;
        this.avatarId = avatarId;
    }

    public string Nickname { get => this.nickname; }
    public int AvatarId { get => this.avatarId; }
    public int Reputation { get => this.reputation; }
    public ReputationLevel ReputationLevel { get => ReputationLevelMethods.GetReputationLevelFromReputationPoints(this.reputation); }
    public int PlayerFamePoints { get => this.charisma + this.competence + this.insight + this.luck; }

    public int GetSkillValue(PlayerSkill skill)
    {
        switch (skill)
        {
            case PlayerSkill.CHARISMA: return this.charisma;
            case PlayerSkill.COMPETENCE: return this.competence;
            case PlayerSkill.INSIGHT: return this.insight;
            default: return this.luck;
        }
    }

    public bool IsSkillIncrementable(PlayerSkill skill)
    {
        return GetSkillValue(skill) < MAXIMUM_SKILL_VALUE;
    }

    /// <summary>
    /// Price of raising the skill by one; -1 once the skill is at its maximum.
    /// </summary>
    public int GetSkillIncrementPrice(PlayerSkill skill)
    {
        return IsSkillIncrementable(skill) ? SKILL_INCREMENT_PRICES[Mathf.Max(0, GetSkillValue(skill))] : -1;
    }

    /// <summary>
    /// A skill at its maximum stays there.
    /// </summary>
    public void IncrementSkillByOne(PlayerSkill skill)
    {
        if (!IsSkillIncrementable(skill))
        {
            Debug.LogError("Skill " + skill + " already at its maximum!");
            return;
        }
        switch (skill)
        {
            case PlayerSkill.CHARISMA: this.charisma++; break;
            case PlayerSkill.COMPETENCE: this.competence++; break;
            case PlayerSkill.INSIGHT: this.insight++; break;
            default: this.luck++; break;
        }
    }

    /// <summary>
    /// Reputation stays within 1 and 100.
    /// </summary>
    public void ChangeReputation(int delta)
    {
        this.reputation = Mathf.Clamp(this.reputation + delta, MINIMUM_REPUTATION, MAXIMUM_REPUTATION);
    }

    public override string ToString()
    {
        return string.Format("[Player: Nickname={0}, AvatarId={1}, Charisma={2}, Competence={3}, Insight={4}, Luck={5}, Reputation={6}]", this.nickname, this.avatarId, this.charisma, this.competence, this.insight, this.luck, this.reputation);
    }
}
