using XLua;
using UnityEngine;

/// <summary>
/// The alliance screen shown to a player who belongs to none; UnionRootVC only switches it on and
/// off.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NoUnionViewVC : MonoBehaviour
{
}
