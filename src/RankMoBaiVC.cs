/*
 * Shows the worship result: SetData fills in the worshipped player and queues the gold rewards on
 * the riser, and a two-step click sequence first plays the rise and then closes the panel.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
using M4u;
using XLua;

[Hotfix]
public class RankMoBaiVC : M4uContextMonoBehaviour
{
    public RewardRiser riser;
    public BustVC bust;
    float showTime;

    public M4uProperty<string> idc = new M4uProperty<string>();
    public M4uProperty<string> name = new M4uProperty<string>();
    public M4uProperty<long> goldNumber = new M4uProperty<long>();

    public string Idc
    {
        get { return idc.Value; }
        set { idc.Value = value; }
    }

    public string Name
    {
        get { return name.Value; }
        set { name.Value = value; }
    }

    public long GoldNumber
    {
        get { return goldNumber.Value; }
        set { goldNumber.Value = value; }
    }

    public void SetData(RankHandler.RetBody_Get.RankEntry entry, RankHandler.RetBody_Reward retReward)
    {
        Idc = entry.idcText;
        Name = entry.recordName;
        GoldNumber = retReward.add.gold;
        bust.SetData(entry.iconId, entry.guanzhiLevel, entry.kingIdc);
        riser.items.Clear();
        riser.items.Add(new RiseItemDef(new ThingGroup("gold", retReward.add.gold)));

        // A positive luck reward adds a second gold item and triggers the worship miracle notice.
        if (retReward.LuckReward > 0)
        {
            riser.items.Add(new RiseItemDef(new ThingGroup("gold", retReward.LuckReward)));
            CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.Mobai);
        }
    }

    /// <summary>
    /// Click stage: 1 means the rewards have not risen yet, 2 means they have and the next click
    /// closes the panel.
    /// </summary>
    int step = 1;
    void OnEnable()
    {
        step = 1;
        showTime = Time.time;
    }

    public void OnClick()
    {
        // Each stage ignores clicks during the first second after it started: clicking at 0.5 s
        // does nothing, at 1.2 s it rises and restarts the timer.
        if (step == 1 && Time.time - showTime >= 1)
        {
            riser.Rise();
            step = 2;
            showTime = Time.time;
        }
        else if (step == 2 && Time.time - showTime >= 1)
        {
            gameObject.SetActive(false);
        }
    }
}
