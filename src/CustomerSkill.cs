/// <summary>
/// CustomerSkillMethods lives in Customer.cs.
/// </summary>
public enum CustomerSkill
{
    GREED,
    COMPETENCE,
    IMPATIENT,
    COLLECTOR
}
