/*
 * Turns a ThingGroup into bindable display data. SetData looks up the name, description and icons
 * in the config table for the group's type: props, resources, heroes, XGSR weapons or wives.
 * OnChange then fills the stock count from the record source for that type. A weak handler
 * subscribed in the constructor reruns OnChange on every record change for as long as the model
 * lives. Number shows the group's own count and InventoryNumberText the stock, both shortened in
 * ten-thousands mode.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物品数据模型
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ItemVM : M4uContext
{
    /// <summary>
    /// Holds this model only weakly; see the constructor.
    /// </summary>
    WeakRecordHandler<ItemVM> recordHandler;

    public ItemVM()
    {
        // The long-lived event holds only a weak handler, so this model can be collected; the
        // handler then removes itself.
        recordHandler = new WeakRecordHandler<ItemVM>(this, vm => vm.OnChange());
        RecordManager.Inst.onRecordChange += recordHandler.Invoke;
    }

    M4uProperty<string> name = new M4uProperty<string>();
    M4uProperty<string> describe = new M4uProperty<string>();
    M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    M4uProperty<Sprite> iconTexture = new M4uProperty<Sprite>();
    /// <summary>
    /// Raw stock count; ItemVC compares it with its needed number.
    /// </summary>
    M4uProperty<int> inventoryNumber = new M4uProperty<int>();
    M4uProperty<string> inventoryNumberText = new M4uProperty<string>();
    M4uProperty<ItemType> typeEnum = new M4uProperty<ItemType>();
    M4uProperty<string> number = new M4uProperty<string>();
    M4uProperty<ThingType> type = new M4uProperty<ThingType>();

    public string Name
    {
        get
        {
            return name.Value;
        }
        set
        {
            name.Value = value;
        }
    }

    public string Describe
    {
        get
        {
            return describe.Value;
        }
        set
        {
            describe.Value = value;
        }
    }

    public Sprite Icon
    {
        get
        {
            return icon.Value;
        }
        set
        {
            icon.Value = value;
        }
    }

    public Sprite IconTexture
    {
        get
        {
            return iconTexture.Value;
        }
        set
        {
            iconTexture.Value = value;
        }
    }

    /// <summary>
    /// 数量
    /// </summary>
    public int InventoryNumber
    {
        get
        {
            return inventoryNumber.Value;
        }
        set
        {
            inventoryNumber.Value = value;
        }
    }

    public string InventoryNumberText
    {
        get
        {
            return inventoryNumberText.Value;
        }
        set
        {
            inventoryNumberText.Value = value;
        }
    }

    public ItemType TypeEnum
    {
        get
        {
            return typeEnum.Value;
        }
        set
        {
            typeEnum.Value = value;
        }
    }

    /// <summary>
    /// 需要的数量
    /// </summary>
    public string Number
    {
        get
        {
            return number.Value;
        }
        set
        {
            number.Value = value;
        }
    }

    /// <summary>
    /// 物品类型
    /// </summary>
    public ThingType Type
    {
        get
        {
            return type.Value;
        }
        set
        {
            type.Value = value;
        }
    }

    /// <summary>
    /// Current group set by SetData; itemId reads its id.
    /// </summary>
    private ThingGroup tg;

    public string itemId
    {
        get
        {
            return tg.id;
        }
    }

    /// <summary>
    /// 物品配置
    /// </summary>
    public class_Config_ItemEntry_hx itemConfig;

    /// <summary>
    /// 数量变化
    /// </summary>
    private void OnChange()
    {
        // With no id or no loaded record there is nothing to count, and the numbers keep their
        // earlier values.
        if (string.IsNullOrEmpty(itemId) || RecordManager.rec == null)
        {
            return;
        }
        if (tg.type == ThingType.Props)
        {
            // Props missing from the player's map count as 0.
            if (RecordManager.Inst.playerRecord.propsMap.ContainsKey(itemId))
            {
                InventoryNumber = RecordManager.Inst.playerRecord.propsMap[itemId];
            }
            else
            {
                InventoryNumber = 0;
            }
        }
        else if (tg.type == ThingType.Resource)
        {
            // The id must be the name of a ResourceType member, since Enum.Parse throws otherwise;
            // the stock is cast to int.
            ResourceType resourceType = (ResourceType)System.Enum.Parse(typeof(ResourceType), itemId);
            InventoryNumber = (int)CommonFunctions.GetResNumber(resourceType);
        }
        else if (tg.type == ThingType.XGSRWeapon)
        {
            InventoryNumber = XGSRHelper.instance.GetWeaponNumber(itemId);
        }
        else if (tg.type == ThingType.Wife)
        {
        }

        // Number reflects the group's own count, which is 0 when set by id alone;
        // InventoryNumberText shows the current stock.
        Number = CommonFunctions.MakeShortNumberString(tg.number, CommonFunctions.ShortMode.TenThousands);
        InventoryNumberText = CommonFunctions.MakeShortNumberString(InventoryNumber, CommonFunctions.ShortMode.TenThousands);
    }

    /// <summary>
    /// 设置物品数据
    /// </summary>
    /// <param name="_itemId"></param>
    public void SetData(string _itemId)
    {
        // Wraps the id in a group with a count of 0.
        SetData(new ThingGroup(_itemId, 0));
    }

    public void SetData(ThingGroup _tg)
    {
        tg = _tg;

        // An empty id or "0" clears the text and icons, while TypeEnum and Type keep their earlier
        // values.
        if (string.IsNullOrEmpty(tg.id) || tg.id == "0")
        {
            Name = string.Empty;
            Describe = string.Empty;
            Icon = null;
            IconTexture = null;
        }
        else if (tg.type == ThingType.Props)
        {
            itemConfig = ConfigManager.Inst.FindItem(tg.id);
            // When the props config is missing, every field keeps its earlier value.
            if (itemConfig != null)
            {
                Name = itemConfig.name;
                Describe = itemConfig.describe;
                Icon = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.itemIconPath, itemConfig.icon));
                // Icon and IconTexture are loaded from the same path.
                IconTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.itemIconPath, itemConfig.icon));
                TypeEnum = itemConfig.itemType;
                Type = ThingType.Props;
            }
        }
        else if (tg.type == ThingType.Resource)
        {
            ResourceType resourceType = (ResourceType)System.Enum.Parse(typeof(ResourceType), itemId);
            Name = CommonFunctions.GetResName(resourceType);
            Describe = TextRes.GetResIntro(resourceType);
            Icon = CommonFunctions.GetItemIcon(itemId);
            IconTexture = CommonFunctions.GetItemIcon(itemId);
            Type = ThingType.Resource;
        }
        else if (tg.type == ThingType.Hero)
        {
            class_Config_HeroEntry_hx entry = ConfigManager.Inst.FindHero(tg.id);
            if (entry != null)
            {
                Name = entry.member_name;
                Describe = entry.personal;
                IconTexture = entry.iconTexture;
                // Heroes use one texture for both icons.
                Icon = IconTexture;
                Type = ThingType.Hero;
            }
        }
        else if (tg.type == ThingType.XGSRWeapon)
        {
            class_Config_XGSR_Weapons_hx.class_Entry_hx weaponEntry = ConfigManager.Inst.config_xgsr_weapons.FindWeapon(itemId);
            if (weaponEntry != null)
            {
                Name = weaponEntry.name;
                Describe = weaponEntry.introduction;
                Type = ThingType.XGSRWeapon;
                Sprite icon = XGSRHelper.instance.LoadEventAsset<Sprite>(weaponEntry.icon, XGSRHelper.EEventAssetType.Weapon,
                    weaponEntry.event_template_id);
                IconTexture = icon;
                Icon = icon;
            }
        }
        else if(tg.type == ThingType.Wife)
        {
            Config_WifeTable.Entry wifeEntry = ConfigManager.Inst.config_WifeTable.func_Find_hx(itemId);
            Name = wifeEntry.name;
            Describe = wifeEntry.introduce;
            Type = ThingType.Wife;
            IconTexture = wifeEntry.iconTexture;
            Icon = wifeEntry.iconTexture;
        }

        // Stock and number strings are refreshed at once rather than waiting for the next record
        // change.
        OnChange();
    }
}
