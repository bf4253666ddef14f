/// <summary>
/// The yamen (duel) mode, cast from the record's mode; 0 is the normal mode.
/// </summary>
public enum YamenMode
{
    Train = 1,      // 试炼模式
}
