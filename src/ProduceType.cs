/// <summary>
/// The production lines of the manage screen, and onekey for collecting all of them at once.
/// </summary>
public enum ProduceType
{
    business,
    agriculture,
    soldiers,
    onekey,
}
