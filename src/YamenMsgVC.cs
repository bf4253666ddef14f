using UnityEngine;

/// <summary>
/// The yamen screen's message view, hidden when the yamen screen opens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenMsgVC : MonoBehaviour
{
}
