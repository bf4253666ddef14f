/*
 * Shows one item cell: an ItemVM holds the item's data, and the cell keeps a needed count and a
 * color comparing stock with that need. The color is recomputed on every record change while the
 * cell is enabled, since it subscribes in OnEnable and unsubscribes in OnDisable. SetData with an
 * id and count marks empty cells and can disable the button; the ThingGroup overload always
 * enables it.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用物品界面
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ItemVC : M4uContextMonoBehaviour
{
    public delegate void ItemVCDelegate(GameObject item);

    public Color Color;

    /// <summary>
    /// 是否已经初始化
    /// </summary>
    private bool inited = false;

    private Button button;

    /// <summary>
    /// 资源物品ID
    /// </summary>
    public string itemId;

    /// <summary>
    /// 数据模型
    /// </summary>
    public ItemVM Item { get; set; }

    public M4uProperty<int> needNumber = new M4uProperty<int>();
    public M4uProperty<Color> numberColor = new M4uProperty<Color>();
    public M4uProperty<bool> isEmpty = new M4uProperty<bool>();
    private M4uProperty<bool> showTip = new M4uProperty<bool>();

    public int NeedNumber
    {
        get
        {
            return needNumber.Value;
        }
        set
        {
            needNumber.Value = value;
        }
    }

    public Color NumberColor
    {
        get
        {
            return numberColor.Value;
        }
        set
        {
            numberColor.Value = value;
        }
    }

    public bool IsEmpty
    {
        get
        {
            return isEmpty.Value;
        }
        set
        {
            isEmpty.Value = value;
        }
    }

    public bool ShowTip
    {
        get
        {
            return showTip.Value;
        }
        set
        {
            showTip.Value = value;
        }
    }

    /// <summary>
    /// 当物品无法选中时，是否需要把button置灰
    /// </summary>
    public bool disinteractableWhenNumber0 = true;

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Item = new ItemVM();
            button = GetComponent<Button>();
        }
    }

    public ItemVCDelegate del;

    public void Awake()
    {
        TryInit();
    }

    protected void OnEnable()
    {
        RecordManager.Inst.onRecordChange += OnChange;
    }

    protected void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    /// <summary>
    /// 设置物品界面
    /// </summary>
    /// <param name="_itemId">资源物品ID</param>
    /// <param name="_needNumber">需要的数量</param>
    public virtual void SetData(string _itemId, int _needNumber)
    {
        TryInit();

        // A null or empty id marks the cell empty; with disinteractableWhenNumber0 set, its button
        // then stops being interactable.
        IsEmpty = string.IsNullOrEmpty(_itemId);

        if (disinteractableWhenNumber0)
        {
            if (button != null)
            {
                button.interactable = !IsEmpty;
            }
        }

        itemId = _itemId;
        NeedNumber = _needNumber;
        // The view model is set before OnChange, because OnChange compares its inventory number
        // with NeedNumber.
        Item.SetData(itemId);
        OnChange();
    }

    /// <summary>
    /// 物品发生改变
    /// </summary>
    public virtual void OnChange()
    {
        TryInit();

        // Red when stock is below the need, otherwise green. A need of 5 with 3 in stock is red; a
        // need of 0 is green for any stock of 0 or more.
        if (Item.InventoryNumber < NeedNumber)
        {
            NumberColor = Color.red;
        }
        else
        {
            NumberColor = Color.green;
        }
    }

    /// <summary>
    /// Shows a reward group: the button is always enabled and NeedNumber becomes 0, while IsEmpty
    /// and NumberColor keep their old values.
    /// </summary>
    public void SetData(ThingGroup _tg)
    {
        TryInit();

        if (button != null)
        {
            button.interactable = true;
        }

        itemId = _tg.id;
        NeedNumber = 0;
        Item.SetData(_tg);
    }

    public void OnClick()
    {
        if (del != null)
        {
            del(gameObject);
        }
    }

    /// <summary>
    /// Opens the shared item detail with this cell's id and a count of 1.
    /// </summary>
    public void OnClick_Detail()
    {
        CommonObjects.Inst.itemDetail.Component.gameObject.SetActive(true);
        CommonObjects.Inst.itemDetail.Component.SetData(itemId, 1);
    }
}
