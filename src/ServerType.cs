/// <summary>
/// Which server a request goes to.
/// </summary>
public enum ServerType
{
    LoginServer,
    LogicServer,
    PayServer,
    ChatServer,
}
