using UnityEngine;

/// <summary>
/// The yamen screen's rank view, hidden when the yamen screen opens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenRankVC : MonoBehaviour
{
}
