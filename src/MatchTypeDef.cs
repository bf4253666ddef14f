/// <summary>
/// A child's marriage-match state, cast from the record's marryTp. marryTp 0 is a match open to
/// the whole server, so a child that is not matching has marryTp -1.
/// </summary>
public enum MatchTypeDef
{
    idle = -1,
}
