using UnityEngine;
using XLua;

/// <summary>
/// The visit screen's building flip panel; the town keeps it closed when it opens (VisitVC.OnEnable).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class FanFangZiVC : MonoBehaviour
{
}
