/// <summary>
/// The two banquet sizes; the number is the banquet's seat count, sent to the server as "up".
/// </summary>
public enum EPartySize
{
    Family = 10,        // 家宴
    Goverment = 50,     // 官宴
}
