/*
 * The IAP shop screen. OnEnable creates the PlayerVM once, hides the local loading object,
 * rebuilds the goods cards and VIP progress, logs an analytics event, and subscribes Refresh to
 * record changes. OnDisable removes that subscription, so the pair keeps exactly one handler while
 * the screen is active. Update separately watches the shared IAP loading overlay and closes it
 * with a message after waitTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class IAPVC : M4uContextMonoBehaviour
{
    private bool inited;

    public PlayerVM Player { get; set; }

    public GameObject loading;

    public UIItemAlloter alloter;

    M4u.M4uProperty<int> progress = new M4u.M4uProperty<int>();
    public int Progress { get => progress.Value; set => progress.Value = value; }

    M4u.M4uProperty<int> target = new M4u.M4uProperty<int>();
    public int Target { get => target.Value; set => target.Value = value; }

    M4u.M4uProperty<int> nextVipLevel = new M4u.M4uProperty<int>();
    public int NextVipLevel { get => nextVipLevel.Value; set => nextVipLevel.Value = value; }

    M4u.M4uProperty<int> needCharge = new M4u.M4uProperty<int>();
    public int NeedCharge { get => needCharge.Value; set => needCharge.Value = value; }

   

    void Start()
    {
    }

    void TryInit()
    {
        // Guards the PlayerVM creation so it runs on the first enable only and the same instance
        // is reused afterwards.
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();
        }
    }

    float elapse = 0.0f;
    public float waitTime = 15.0f;
    bool iskai = false;
    void Update()
    {
       

        if (CommonObjects.Inst.iapLoading.Component.gameObject.activeSelf)
        {
            // Time builds up only while the overlay is visible. With the default waitTime of 15,
            // the overlay closes on the first frame after 15 seconds have passed.
            elapse += Time.deltaTime;

            if (elapse > waitTime)
            {
                CommonObjects.Inst.iapLoading.Component.gameObject.SetActive(false);

                MessageVC.Show("网络波动");

                // Also reset whenever the loading object is hidden elsewhere, so each wait starts
                // from zero.
                elapse = 0f;
            }
        }
        else
        {
            elapse = 0f;
        }
    }


    void OnEnable()
    {
        TryInit();

        loading.gameObject.SetActive(false);

        Refresh();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("productId", Player.RecordId);
        TalkingDataGA.OnEvent("IAP_Enable", dict);

        // Subscribes after the first Refresh; the handler removed in OnDisable is the same method,
        // so disable/enable cycles don't add duplicates.
        RecordManager.Inst.onRecordChange += Refresh;
    }

    void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    void Refresh()
    {
        RefreshGoodsList();
        UpdateVIP();
    }

    void RefreshGoodsList()
    {
        alloter.ResetAllItems();

        // Rows with no icon are skipped. A null item from the alloter, or an item without a
        // GoodsCardVC, is also skipped without error.
        foreach (var item in ConfigManager.Inst.config_IAPTable.array)
        {
            if (null == item.icon)
            {
                continue;
            }

            var rect = alloter.MakeNewItem();

            if (null == rect)
            { 
                continue;
            }

            GoodsCardVC vc = rect.GetComponent<GoodsCardVC>();

            if (null == vc)
            {
                continue;
            }

            vc.SetData(item.id);
        }

    }

    void UpdateVIP()
    {
        class_Config_VipList_hx.class_Entry_hx entry = null;

        // Below level 10, the target is the next level's entry; at 10 or above, the current
        // level's entry is used instead. For example, level 3 with cost 500 and paySn 320 gives
        // NextVipLevel 4 and NeedCharge 180.
        if (RecordManager.rec.vipLevel < 10)
        {
            entry = ConfigManager.Inst.config_VipList.Find(RecordManager.rec.vipLevel + 1);
        }
        else 
        {
            entry = ConfigManager.Inst.config_VipList.Find(RecordManager.rec.vipLevel);
        }

        Progress = RecordManager.rec.chargeMap.paySn;
        // Find must return an entry for the chosen level, since its fields are read here without a
        // check.
        Target = entry.cost;
        NextVipLevel = entry.lv;
        NeedCharge = Target - Progress;
    }
}
