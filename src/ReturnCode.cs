/// <summary>
/// Reply status codes.
/// </summary>
public enum ReturnCode
{
    EnumSuccess = 1000,
}
