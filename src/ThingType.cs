/// <summary>
/// What a reward or item id stands for, as ThingGroup works it out from the id.
/// </summary>
public enum ThingType
{
    Resource,
    Props,
    Hero,
    Wife,
    XGSRWeapon,
}
