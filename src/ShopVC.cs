/*
 * Builds a new PlayerVM for the shop each time it opens.
 */
using UnityEngine;
using M4u;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class ShopVC : M4uContextMonoBehaviour
{
    #region UI
    public PlayerVM Player { get; set; }
    #endregion

    #region UI Event

    void OnEnable()
    {
        Player = new PlayerVM();
    }
    #endregion
}
