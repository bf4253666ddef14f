/// <summary>
/// A game server's state in the server list (the "state" number); 0 is a normal server.
/// </summary>
public enum EServerStatus
{
    Maintain = 1,
    Recommend = 2,
}
