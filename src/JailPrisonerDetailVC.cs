using M4u;

/// <summary>
/// The jail's prisoner detail panel; the jail screen hides it whenever it opens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailPrisonerDetailVC : M4uContextMonoBehaviour
{
}
