using UnityEngine;

/// <summary>
/// The XGSR event subsystem's entry point: makes the entered event current, keeps the event's root
/// screen (XGSRRootVC), loads the event's own assets and counts the player's weapons.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class XGSRHelper : MonoSingleton<XGSRHelper>
{
    /// <summary>
    /// Which folder of an event's assets to load from.
    /// </summary>
    public enum EEventAssetType
    {
        UI,
        Weapon,
    }

    /// <summary>
    /// Asset name of the event's entry button icon.
    /// </summary>
    public const string entry_icon_sprite = "entry_icon";

    /// <summary>
    /// Root screen of the current event; null until an event is entered.
    /// </summary>
    public XGSRRootVC currentXgsrUIRoot;

    /// <summary>
    /// Template the current root screen was made from.
    /// </summary>
    private string uiTemplateId;

    /// <summary>
    /// Makes the event current and, when its template differs from the one the root screen was made
    /// from, replaces the root screen with the new template's. The screen is made inactive under the
    /// UI root; entering the XGSR state shows it.
    /// </summary>
    public void ChangeCurrentEventAndCreateUI(string eventId)
    {
        RecordManager.Inst.currentEventId = eventId;
        string templateId = RecordManager.Inst.currentXGSREvent.event_template_id;
        if (currentXgsrUIRoot != null && uiTemplateId == templateId)
        {
            return;
        }

        if (currentXgsrUIRoot != null)
        {
            Destroy(currentXgsrUIRoot.gameObject);
        }

        // Loaded and mounted as ObjectLoader does; the prefab path ends in the class name.
        GameObject prefab = LoadEventAsset<GameObject>(typeof(XGSRRootVC).Name, EEventAssetType.UI, templateId);
        GameObject go = Instantiate(prefab, CommonObjects.Inst.uiRoot, false);
        go.name = prefab.name;
        go.transform.localScale = prefab.transform.localScale;
        CommonFunctions.CheckActivateBinding(go);
        // Inactive until shown, so XGSRRootVC.OnEnable runs only after the event is current.
        go.SetActive(false);
        RectTransform rt = go.GetComponent<RectTransform>();
        if (rt != null)
        {
            rt.anchoredPosition = prefab.GetComponent<RectTransform>().anchoredPosition;
        }
        else
        {
            go.transform.localPosition = prefab.transform.localPosition;
        }

        currentXgsrUIRoot = go.GetComponent<XGSRRootVC>();
        uiTemplateId = templateId;
    }

    /// <summary>
    /// Loads an asset of an event template from "xgsr/{template}/{type}/{name}", for example
    /// "xgsr/1/weapon/entry_icon". Sprites go through ResourceManager; null when not found.
    /// </summary>
    public T LoadEventAsset<T>(string assetName, EEventAssetType assetType, string eventTemplateId) where T : Object
    {
        string path = string.Format("xgsr/{0}/{1}/{2}", eventTemplateId, assetType.ToString().ToLower(), assetName);
        if (typeof(T) == typeof(Sprite))
        {
            return ResourceManager.Inst.LoadSprite(path) as T;
        }
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// How many of the weapon the player holds in the current event: the weapon_bag slot of the
    /// weapon's index. 0 without a current event or for an unknown weapon.
    /// </summary>
    public int GetWeaponNumber(string weaponId)
    {
        class_Record_XgsrPersonalData_hx data = RecordManager.Inst.currentXGSRPersonalData;
        class_Config_XGSR_Weapons_hx.class_Entry_hx cfg = ConfigManager.Inst.config_xgsr_weapons.FindWeapon(weaponId);
        if (data == null || data.weapon_bag == null || cfg == null || cfg.index >= data.weapon_bag.Length)
        {
            return 0;
        }
        return data.weapon_bag[cfg.index];
    }
}
