/*
 * Holds the weapon screen; it creates its PlayerVM once and refreshes the shop and storage lists
 * on every enable.
 */
using M4u;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRWeaponVC : M4uContextMonoBehaviour
{
    public XGSRWeapon_ShopViewVC shopView;
    public XGSRWeapon_StorageViewVC storageView;

    public PlayerVM Player { get; set; }

    private bool inited;

    private void Init()
    {
        if (inited) return;
        inited = true;
        Player = new PlayerVM();
    }

    void OnEnable()
    {
        Init();

        // The two child views also refresh in their own OnEnable.
        shopView.Refresh();
        storageView.Refresh();
    }
}
