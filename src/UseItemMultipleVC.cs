using M4u;
using UnityEngine;

/// <summary>
/// Shared window that lets the player choose how many of an item to use, from 1 up to the smaller
/// of the given limit and the number held.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UseItemMultipleVC : M4uContextMonoBehaviour
{
    public delegate void Delegate(bool yes, int useNumber);

    private Delegate del;
    private bool inited = false;

    public ItemVM Item { get; set; }

    private M4uProperty<int> useNumber = new M4uProperty<int>();
    private M4uProperty<int> maxNumber = new M4uProperty<int>();

    public int UseNumber
    {
        get { return useNumber.Value; }
        set { useNumber.Value = value; }
    }

    /// <summary>The most that can be chosen; at least 1.</summary>
    public int MaxNumber
    {
        get { return maxNumber.Value; }
        set { maxNumber.Value = value; }
    }

    /// <summary>Asks how many of an item to use, at most _maxUseNumber.</summary>
    public static void Show(string _itemId, int _maxUseNumber, Delegate _del)
    {
        UseItemMultipleVC vc = CommonObjects.Inst.useItemMultiple.Component;
        vc.gameObject.SetActive(true);
        vc.SetData(_itemId, _maxUseNumber, _del);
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

    public void SetData(string _itemId, int _maxUseNumber, Delegate _del)
    {
        TryInit();
        del = _del;
        Item.SetData(_itemId);
        MaxNumber = Mathf.Max(1, Mathf.Min(_maxUseNumber, Item.InventoryNumber));
        UseNumber = 1;
    }

    public void OnClick_Add()
    {
        UseNumber = Mathf.Min(UseNumber + 1, MaxNumber);
    }

    public void OnClick_Sub()
    {
        UseNumber = Mathf.Max(UseNumber - 1, 1);
    }

    public void OnClick_Max()
    {
        UseNumber = MaxNumber;
    }

    /// <summary>Confirms: the callback gets true and the chosen number, then the window hides.</summary>
    public void OnClick_Yes()
    {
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
