using UnityEngine;

/// <summary>
/// The yamen screen's main button view (按钮功能视图), shown first each time the yamen screen opens.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenMainVC : MonoBehaviour
{
}
