/*
 * Shows one hero aura and upgrades it. SetData stores the hero and aura ids and calls OnChange,
 * which fills the bound properties from the hero record and the hero and halo config. The Awake
 * subscription to onRecordChange reruns OnChange whenever the record changes, until OnDestroy
 * removes it. OnClick_Upgrade depends on UpgradeItem, which only OnChange creates.
 */
using System;
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class HaloVC : M4uContextMonoBehaviour {
    public M4uProperty<string> name = new M4uProperty<string>();
    public M4uProperty<int> level = new M4uProperty<int>();
    public M4uProperty<Sprite> icon = new M4uProperty<Sprite>();
    public M4uProperty<string> typeText = new M4uProperty<string>();
    public M4uProperty<float> now = new M4uProperty<float>();
    public M4uProperty<float> next = new M4uProperty<float>();
    public M4uProperty<int> use = new M4uProperty<int>();
    public M4uProperty<int> needMates = new M4uProperty<int>();
    public M4uProperty<bool> unlocked = new M4uProperty<bool>();

    public M4uProperty<string> mateTypeName = new M4uProperty<string>();
    public M4uProperty<Color> numberColor = new M4uProperty<Color>();
    private M4uProperty<bool> isMaxLevel = new M4uProperty<bool>();

    public string Name {
        get { return name.Value; }
        set { name.Value = value; }
    }
    public int Level {
        get { return level.Value; }
        set { level.Value = value; }
    }
    public Sprite Icon {
        get { return icon.Value; }
        set { icon.Value = value; }
    }

    public string TypeText {
        get { return typeText.Value; }
        set { typeText.Value = value; }
    }

    public float Now {
        get { return now.Value; }
        set { now.Value = value; }
    }

    public float Next {
        get { return next.Value; }
        set { next.Value = value; }
    }
    public int Use {
        get { return use.Value; }
        set { use.Value = value; }
    }

    public int NeedMates {
        get { return needMates.Value; }
        set { needMates.Value = value; }
    }

    public bool Unlocked {
        get { return unlocked.Value; }
        set { unlocked.Value = value; }
    }

    public string MateTypeName {
        get { return mateTypeName.Value; }
        set { mateTypeName.Value = value; }
    }
    public Color NumberColor {
        get { return numberColor.Value; }
        set { numberColor.Value = value; }
    }

    public bool IsMaxLevel {
        get { return this.isMaxLevel.Value; }
        set { this.isMaxLevel.Value = value; }
    }

    /// <summary>
    /// Indexed by halo_type, so types 0 to 4 have a text.
    /// </summary>
    string[] typeTexts = new string[] {
        "全属性增加",
        "战力增加",
        "采矿增加",
        "培药增加",
        "炼丹增加"
    };


    ItemVM UpgradeItem;
    public string heroId;
    public string haloId;
    public void OnClick_Upgrade() {
        // Sends mk_halo_up only when the held count of the upgrade item covers the cost Use. The
        // callback only shows a message; any refresh comes through onRecordChange.
        if(UpgradeItem.InventoryNumber>=Use){
            HeroHandler handler = new HeroHandler(HeroModule.mk_halo_up, heroId, haloId, (success , retBody) => {
                if (success) {
                    MessageVC.Show("升级成功!");
                }
            });
            handler.func_Send_hx();
        }else{
            MessageVC.Show("道具不足");
        }

    }

    private void Awake() {
        RecordManager.Inst.onRecordChange += OnChange;
    }
    private void OnDestroy() {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    public void SetData(
        string _heroId,
        string _haloId
    ) {
        this.heroId = _heroId;
        this.haloId = _haloId;
        OnChange();
    }

    public void OnChange() {
        class_Record_Hero_hx hero = RecordManager.Inst.func_FindHeroRecord_hx(heroId);
        class_Config_HeroEntry_hx configHero = ConfigManager.Inst.FindHero(heroId);
        RecordHeroAura aura = null;
        // aura stays null if the hero record or this aura id is missing.
        if (hero != null && hero.auraMap.ContainsKey(haloId)) {
            aura = hero.auraMap[haloId];
        }
        Config_HaloEntry configHalo = ConfigManager.Inst.FindHalo(haloId);
        // If any required entry is missing, no property is set and the view keeps its previous
        // values.
        if (aura != null && configHalo != null && !String.IsNullOrEmpty(configHero.halo)) {
            this.Name = configHalo.halo_name;
            this.Level = aura.level;
            this.Icon = configHalo.Icon;
            this.TypeText = typeTexts[configHalo.halo_type];
            this.Now = aura.now;
            this.Next = aura.next;
            this.Use = aura.use;
            this.NeedMates = aura.lockup;
            // Unlocked when more heroes of this hero type are unlocked than the aura level: 3
            // unlocked heroes at level 2 gives true, at level 3 false.
            this.Unlocked = RecordManager.Inst.func_GetUnlockedHeroNumberByHeroType_hx(configHero.hero_type) > aura.level;
            // The max level equals the number of configured heroes of the halo's type; for
            // example, level 4 with 4 such heroes counts as max.
            this.IsMaxLevel = this.Level >= ConfigManager.Inst.config_HeroTable.CountHeroByType(configHalo.halo_type);

            Config_HeroTypeEntry configHeroType = ConfigManager.Inst.FindHeroType(configHero.hero_type);
            MateTypeName = configHeroType.type_name;
            UpgradeItem = new ItemVM();
            UpgradeItem.SetData(configHalo.popsID);

            // The cost number shows green when stock covers Use and red otherwise.
            if (this.UpgradeItem.InventoryNumber >= Use) {
                NumberColor = Color.green;
            } else {
                NumberColor = Color.red;
            }
        }
    }
}
