/*
 * Shows one hero that can be exchanged for items during an activity: the hero, the item cost, the
 * hero's books, the activity dates and a countdown. Two flags say whether the player has enough
 * items and whether they already own the hero. Hero and Item view models are created lazily by
 * TryInit, which SetData and Update both call. The flags are refreshed again on every record
 * change while the card is enabled, and after a successful exchange. The exchange asks for
 * confirmation first, then sends an unlock request tagged with an activity id that FindActivityId
 * finds by matching hero type.
 */
using M4u;
using UnityEngine;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityExchangeItemVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Guards the one-time creation of the Hero and Item view models.
    /// </summary>
    bool inited = false;


    public UIItemAlloter bookAlloter;


    M4uProperty<string> countDown = new M4uProperty<string>();
    M4uProperty<string> startTime = new M4uProperty<string>();
    M4uProperty<string> endTime = new M4uProperty<string>();
    M4uProperty<int> heroType = new M4uProperty<int>();
    M4uProperty<bool> canExchange = new M4uProperty<bool>();
    M4uProperty<bool> alreadyHave = new M4uProperty<bool>();


    class_Config_HaloHero_hx.class_Entry_hx cfg;
    class_Record_ActivityDetail_hx activityRec;



    public HeroVM Hero { get; set; }
    public ItemVM Item { get; set; }
    public string CountDown { get { return countDown.Value; } set { countDown.Value = value; } }
    public string StartTime { get { return startTime.Value; } set { startTime.Value = value; } }
    public string EndTime { get { return endTime.Value; } set { endTime.Value = value; } }
    public int HeroType { get { return heroType.Value; } set { heroType.Value = value; } }
    public bool CanExchange { get { return canExchange.Value; } set { canExchange.Value = value; } }
    public bool AlreadyHave { get { return alreadyHave.Value; } set { alreadyHave.Value = value; } }


    /// <summary>
    /// Called from both SetData and Update, so the view models exist whichever of the two runs
    /// first.
    /// </summary>
    private void TryInit()
    {
        if (!inited)
        {
            inited = true;

            this.Hero = new HeroVM();
            this.Item = new ItemVM();
        }
    }



    public void SetData(class_Config_HaloHero_hx.class_Entry_hx _cfg)
    {
        TryInit();

        cfg = _cfg;

        Hero.SetData(cfg.hero);
        Item.SetData(new ThingGroup(cfg.item, cfg.number));
        HeroType = cfg.type;
        // The record is looked up through the current activity map id; a Dictionary indexer throws
        // if that id is not in the run log.
        activityRec = RecordManager.Inst.activityRunLog.list[RecordManager.rec.activityMap.activityId];
        StartTime = CommonFunctions.MakeDataTimeString(activityRec.start, "yyyy年mm月dd日");
        EndTime = CommonFunctions.MakeDataTimeString(activityRec.end, "yyyy年mm月dd日");
        Refresh();
        MakeBooks();
        UpdateCountDown();
    }

    /// <summary>
    /// The subscription follows the enabled state, so a hidden card does not refresh on record
    /// changes.
    /// </summary>
    private void OnEnable()
    {
        RecordManager.Inst.onRecordChange += Refresh;
    }

    private void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void Refresh()
    {
        // For example, with 3 items held and a cost of 5 this gives false, and once 5 or more are
        // held it gives true.
        CanExchange = Item.InventoryNumber >= cfg.number;
        AlreadyHave = RecordManager.Inst.func_FindHeroRecord_hx(cfg.hero) != null;
    }

    void MakeBooks()
    {
        bookAlloter.ResetAllItems();
        // Creates one book card for each entry in the hero's member_book_list, in array order.
        for (int i = 0; i < Hero.cfg.member_book_list.Length; i++)
        {
            GameObject go = bookAlloter.MakeNewItem();
            ExchangeHeroBookVC vc = go.GetComponent<ExchangeHeroBookVC>();
            vc.SetData(Hero.cfg.member_book_list[i]);
        }
    }

    private void Update()
    {
        TryInit();
        UpdateCountDown();
    }

    void UpdateCountDown()
    {
        long interval = activityRec.end - NetConfigManager.Inst.SimServerTime;
        CountDown = CommonFunctions.MakeCountDownString(interval);
    }


    public void OnClick_Exchange()
    {
        // The dialog's useNumber is ignored; only the confirm flag matters, and the exchange
        // always spends cfg.number.
        UseItemSingleVC.Show(Item.itemId, cfg.number, "兑换", delegate (bool yes, int useNumber)
        {
            if (yes)
            {
                DoExchange();
            }
        });
    }


    /// <summary>
    /// Returns the key of the first run-log activity whose config hero field equals this entry's
    /// type, or an empty string if none match; the order follows the Dictionary enumeration.
    /// </summary>
    string FindActivityId()
    {
        foreach (var kv in RecordManager.Inst.activityRunLog.list)
        {
            class_Config_RAList_hx.class_Entry_hx cfgAct = ConfigManager.Inst.config_RAList.Find(kv.Key);
            if (cfgAct != null && cfgAct.hero == cfg.type)
            {
                return kv.Key;
            }
        }
        return string.Empty;
    }


    /// <summary>
    /// On success, this shows a message, refreshes the flags, then queues the hero in newUnlockHero
    /// before asking the unlock popup to show.
    /// </summary>
    void DoExchange()
    {
        ActivityHandler handler = new ActivityHandler(ActivityHandler.Module.unlockHero, 0, 0, cfg.id, 0, FindActivityId(), delegate (bool success, object ret)
        {
            if (success)
            {
                MessageVC.Show("兑换成功");
                Refresh();
                RecordManager.Inst.newUnlockHero.Add(cfg.hero);
                CommonObjects.Inst.unlockNewHero.Component.TryShow();
            }
        }, string.Empty);
        handler.func_Send_hx();
    }
}
