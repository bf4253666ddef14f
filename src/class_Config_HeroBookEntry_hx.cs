/// <summary>
/// One hero book (talent): its name, the attribute it trains (book_type 1 to 4) and its quality
/// (stars).
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_HeroBookEntry_hx
{
    public string book_id;
    public string book_name;
    public int book_type;
    public int quality;
}
