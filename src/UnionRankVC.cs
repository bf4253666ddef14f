/*
 * Empty component that UnionRootVC holds as rank and hides.
 */
using XLua;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionRankVC : MonoBehaviour
{
}
