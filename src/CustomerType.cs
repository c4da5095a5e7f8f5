/// <summary>
/// CustomerTypeMethods lives in Customer.cs.
/// </summary>
public enum CustomerType
{
    SELLER,
    BUYER,
    PAWNER,
    ENCOUNTER
}
