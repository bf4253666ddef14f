/*
 * Empty component marking the hero list panel, which HeroVC shows and hides.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class HeroManager_HeroListVC : MonoBehaviour
{
}
