/// <summary>
/// Names match the Condition members of the same spelling. EmployeeTypeMethods lives in EmployeeTypeMethods.cs and
/// lists the types in this declaration order.
/// </summary>
public enum EmployeeType
{
    ANALYST,
    CLERK,
    LUCKY_GUY,
    PROFILER,
    ADVERTISER,
    BOUNCER,
    EXPERT,
    RESTORER,
    BRAINWASHER,
    FORGER
}
