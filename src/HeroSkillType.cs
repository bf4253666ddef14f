/// <summary>
/// A hero's two skills.
/// </summary>
public enum HeroSkillType
{
    debate,
    learn,
}
