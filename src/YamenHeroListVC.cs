using UnityEngine;

/// <summary>
/// The yamen screen's hero list view, hidden when the yamen screen opens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenHeroListVC : MonoBehaviour
{
}
