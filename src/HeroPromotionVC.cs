/*
 * Shows what a hero's next promotion costs. OnChange finds the level-limit table row whose level
 * equals the hero's level, binds its three items with a count of 1, and exposes the next row's
 * level and name. It reruns on every record change while the window is enabled.
 * OnClick_DoPromition requires at least one of each item before sending the request. On success it
 * hides itself and shows the promotion report owned by the hero detail screen.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix]
public class HeroPromotionVC : M4uContextMonoBehaviour
{
    private bool inited = false;

    public HeroVM Hero
    {
        get;
        set;
    }

    [HideInInspector]
    public ItemVC Item1;

    [HideInInspector]
    public ItemVC Item2;

    [HideInInspector]
    public ItemVC Item3;
    /// <summary>
    /// Left at its previous value when the matching row is the table's last.
    /// </summary>
    public M4uProperty<int> nextLevelLimit = new M4uProperty<int>();

    public string heroId;
    public int NextLevelLimit
    {
        get
        {
            return this.nextLevelLimit.Value;
        }

        set
        {
            this.nextLevelLimit.Value = value;
        }
    }

    M4uProperty<string> nextTitle = new M4uProperty<string>();

    public string NextTitle {
        get {
            return this.nextTitle.Value;
        }

        set {
            this.nextTitle.Value = value;
        }
    }
    private void TryInit()
    {
        if (!this.inited)
        {
            this.inited = true;
            this.Hero = new HeroVM(string.Empty);
        }
    }

    /// <summary>
    /// Subscribes on each enable and unsubscribes on disable, so only one handler is registered at a
    /// time.
    /// </summary>
    private void OnEnable()
    {
        RecordManager.Inst.onRecordChange += OnChange;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    /// <summary>
    /// Removing a handler that is no longer attached has no effect on a C# event, so this is fine
    /// after OnDisable.
    /// </summary>
    void OnDestroy(){
        RecordManager.Inst.onRecordChange -= OnChange;
    }

    public void SetData(string _heroId){
        this.heroId = _heroId;
        this.OnChange();
    }

    /// <summary>
    /// The loop does not break, but levels are compared for equality. If the hero's level matches
    /// no row, the items and next values keep what they showed before.
    /// </summary>
    public void OnChange(){
        this.TryInit();
        Hero.UpdateWithHeroId(this.heroId);
        class_Config_LevelLimitTable_hx levelLimitTable = ConfigManager.Inst.config_LevelLimitTable;
        for(int i = 0; i < levelLimitTable.array.Length; ++i){
            if (Hero.Level == levelLimitTable.array[i].level){
                Config_LevelLimitEntry entry = levelLimitTable.array[i];
                Item1.SetData(entry.item1, 1);
                Item2.SetData(entry.item2, 1);
                Item3.SetData(entry.item3, 1);
                if (i < levelLimitTable.array.Length - 1) {
                    this.NextLevelLimit = levelLimitTable.array[i+1].level;
                    this.NextTitle = levelLimitTable.array[i+1].name;
                }
            }
        }
    }

    public void OnClick_DoPromition(){
        // Each item needs a stock of one, matching the count passed to SetData.
        if (Item1.Item.InventoryNumber >= 1 && Item2.Item.InventoryNumber >= 1 && Item3.Item.InventoryNumber >= 1){
            HeroHandler h = new HeroHandler(HeroModule.mk_tb, this.heroId, string.Empty, (success, retBody) => {
                if (success){
                    MessageVC.Show("提拔成功！");
					CommonFunctions.Hide(gameObject);
					HeroPromotionReportVC hpr =CommonObjects.Inst.heroes.Component.heroDetail.promotionReport;
					hpr.SetData(heroId);
					CommonFunctions.Show(hpr.gameObject);
                }
            });
            h.func_Send_hx();
        }
        else {
            MessageVC.Show("升级道具不足");
        }
    }
}
