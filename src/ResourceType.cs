/// <summary>
/// The player's resources. The names are the resource ids used in rewards and replies ("copper",
/// "gold" ...), which are parsed back with Enum.Parse, so they must not be renamed.
/// </summary>
public enum ResourceType
{
    none,
    copper,
    food,
    soldier,
    gold,
    guanzhiExp,
}
