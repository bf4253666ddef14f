/// <summary>
/// One entry of a RewardRiser: either a reward (a thing with its icon and count) or a named value
/// shown as text only, such as "亲密度 +5".
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RiseItemDef
{
    /// <summary>True for a reward thing, false for a named value.</summary>
    public bool isThing;
    public ThingGroup thing;
    public string name = string.Empty;
    public long number;

    public RiseItemDef(ThingGroup _thing)
    {
        isThing = true;
        thing = _thing;
        number = _thing.number;
    }

    public RiseItemDef(string _name, long _number)
    {
        isThing = false;
        name = _name ?? string.Empty;
        number = _number;
    }

    /// <summary>
    /// The text shown on the rising item: the signed number, after the name when there is one, e.g.
    /// "+10", "-30" or "书籍经验 +3".
    /// </summary>
    public string MakeText()
    {
        string num = number >= 0 ? string.Format("+{0}", number) : number.ToString();
        if (string.IsNullOrEmpty(name))
        {
            return num;
        }
        return string.Format("{0} {1}", name, num);
    }
}
