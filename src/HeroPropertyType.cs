/// <summary>
/// A hero's attributes and the two kinds of hero exp. Enum order matters: reward screens take the
/// first attribute, in this order, that has a gain.
/// </summary>
public enum HeroPropertyType
{
    force,
    intelligence,
    political,
    charm,
    bookExp,
    skillExp,
}
