/*
 * Shows the player's Gourdin rank report each time it is enabled: rank and event title from shared
 * objects, score and integral gains from the stored rank reward, and a reward list in pooled item
 * slots. OnEnable fills the bindable properties and copies the reward's guanzhiExp into the
 * resource map, then MakeRewardList clears the alloter and adds one ItemVC per prop and per
 * resource.
 */
using System.ComponentModel;
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GourdinRankReportVC : M4uContextMonoBehaviour {
    
    public UIItemAlloter rewardAlloter;

    public M4uProperty<int> rank = new M4uProperty<int>();

    public M4uProperty<int> addScore = new M4uProperty<int>();

    public M4uProperty<int> addIntegral = new M4uProperty<int>();

    public M4uProperty<string> eventName = new M4uProperty<string>();

    public class_RewardRet_hx reward = new class_RewardRet_hx();
    #region property
    public int Rank
    {
        get { return rank.Value; }
        set { rank.Value = value; }
    }
    public int AddScore
    {
        get { return addScore.Value; }
        set { addScore.Value = value; }
    }
    public int AddIntegral
    {
        get { return addIntegral.Value; }
        set { addIntegral.Value = value; }
    }
    public string EventName
    {
        get { return eventName.Value; }
        set { eventName.Value = value; }
    }
    #endregion

    #region life cycle
    private void OnEnable()
    {
        // Without a loaded record there is nothing to show, so the view keeps whatever it showed
        // before.
        if(null == RecordManager.rec)
        {
            return;
        }

        Rank = RecordManager.Inst.gourdianRank;
        EventName = CommonObjects.Inst.plot.Component.title_gourdin;

        var enter = RecordManager.Inst.gourdinRankReward;

        if (null != enter)
        {
            AddScore = enter.score;
            AddIntegral = enter.integral;

            // reward is a field, not a local, so this resource entry stays in it across later
            // enables of the view.
            reward.resource["guanzhiExp"] = enter.guanzhiExp;
        }

        MakeRewardList(reward);
    }

    private void MakeReward(string itemId, long itemNumber)
    {
        // When FindAvailableItem returns null, this reward is skipped without error.
        var item = rewardAlloter.FindAvailableItem();
        if (null != item)
        {
            item.SetActive(true);
            var itemVC = item.GetComponent<ItemVC>();
            if (null != itemVC)
            {
                // itemNumber arrives as a long but ItemVC takes an int, hence the cast.
                itemVC.SetData(itemId, (int)itemNumber);
            }
        }
    }

    private void MakeRewardList(class_RewardRet_hx reward)
    {
        rewardAlloter.ResetAllItems();

        // Props are added before resources, which sets their order in the list.
        foreach (var entry in reward.props)
        {
            MakeReward(entry.Key, entry.Value);
        }

        foreach (var entry in reward.resource)
        {
            MakeReward(entry.Key, entry.Value);
        }
    }
    #endregion

    #region bus event
    #endregion

    #region function
    #endregion

}
