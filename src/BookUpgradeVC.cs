/*
 * Empty binding root subclass, marked for stateless hotfix patching.
 */
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class BookUpgradeVC : M4uContextRoot
{

}
