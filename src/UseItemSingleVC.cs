using M4u;

/// <summary>
/// Shared window that asks to spend a fixed number of one item or resource for an action, showing
/// how many are needed and how many are held.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UseItemSingleVC : M4uContextMonoBehaviour
{
    public delegate void Delegate(bool yes, int useNumber);

    private Delegate del;
    private bool inited = false;

    public ItemVM Item { get; set; }

    private M4uProperty<string> actionName = new M4uProperty<string>();
    private M4uProperty<int> useNumber = new M4uProperty<int>();
    private M4uProperty<bool> isEnough = new M4uProperty<bool>();

    /// <summary>The action the items are spent on, e.g. "恢复体力".</summary>
    public string ActionName
    {
        get { return actionName.Value; }
        set { actionName.Value = value; }
    }

    public int UseNumber
    {
        get { return useNumber.Value; }
        set { useNumber.Value = value; }
    }

    /// <summary>True while the player holds at least UseNumber.</summary>
    public bool IsEnough
    {
        get { return isEnough.Value; }
        set { isEnough.Value = value; }
    }

    /// <summary>Asks to use one of an item.</summary>
    public static void Show(string _itemId, string _actionName, Delegate _del)
    {
        Show(_itemId, 1, _actionName, _del);
    }

    /// <summary>Asks to spend an amount of a resource, such as gold.</summary>
    public static void Show(ResourceType _resType, int _number, string _actionName, Delegate _del)
    {
        Show(_resType.ToString(), _number, _actionName, _del);
    }

    /// <summary>Asks to use _number of an item.</summary>
    public static void Show(string _itemId, int _number, string _actionName, Delegate _del)
    {
        UseItemSingleVC vc = CommonObjects.Inst.useItemSingle.Component;
        vc.gameObject.SetActive(true);
        vc.SetData(_itemId, _number, _actionName, _del);
    }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
        }
    }

    private void Awake()
    {
        TryInit();
    }

    public void SetData(string _itemId, int _number, string _actionName, Delegate _del)
    {
        TryInit();
        del = _del;
        ActionName = _actionName;
        UseNumber = _number;
        Item.SetData(new ThingGroup(_itemId, _number));
        IsEnough = Item.InventoryNumber >= _number;
    }

    /// <summary>Confirms: the callback gets true and the number to use, then the window hides. Does nothing while too few are held.</summary>
    public void OnClick_Yes()
    {
        if (!IsEnough)
        {
            return;
        }
        Delegate d = del;
        del = null;
        gameObject.SetActive(false);
        if (d != null)
        {
            d(true, UseNumber);
        }
    }

    /// <summary>Declines: the callback gets false and 0, then the window hides.</summary>
    public void OnClick_No()
    {
        Delegate d = del;
        del = null;
        gameObject.SetActive(false);
        if (d != null)
        {
            d(false, 0);
        }
    }
}
