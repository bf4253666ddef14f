/// <summary>
/// A child's state, cast from the record's mode: growing up, grown and unmarried, or married.
/// </summary>
public enum ChildMode
{
    Minor = 0,
    Single = 1,
    Married = 2,
}
