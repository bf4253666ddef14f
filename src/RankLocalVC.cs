/*
 * Shows the local leaderboards, one list per tab. The tab index is cast to RankHandler.Module,
 * which picks the request module, the alloter and the own-row entry. A get request fills the list,
 * and the worship button sends a reward request for the current tab.
 */
using UnityEngine;
using LitJson;
using M4u;
using XLua;

[Hotfix]
public class RankLocalVC : M4uContextMonoBehaviour
{
    public UITab tab;
    /// <summary>
    /// Indexed by module number, so both arrays must follow the RankHandler.Module order.
    /// </summary>
    public UIItemAlloter[] alloters;
    public RankEntryVC[] myInfo;

    bool inited = false;
    /// <summary>
    /// Last get response; OnClick_MoBai indexes its rank list with the index the reward response
    /// returns.
    /// </summary>
    RankHandler.RetBody_Get currentRankInfo;

    public M4uProperty<bool> mobaiEnable = new M4uProperty<bool>();
    public bool MobaiEnable
    {
        get { return mobaiEnable.Value; }
        set { mobaiEnable.Value = value; }
    }

    #region UI Event

    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            // Guarded by inited so Awake and OnEnable register the tab handler once.
            tab.OnValueChanged = OnTabValueChanged;
        }
    }



    void Awake()
    {
        TryInit();
    }


    void OnEnable()
    {
        TryInit();
        // Reloads the current tab every time the view opens.
        OnTabValueChanged(tab.currentTab);
    }

    void OnTabValueChanged(int id)
    {
        // The button is enabled at once and set again when the response arrives; a failed response
        // leaves it enabled.
        MobaiEnable = true;
        GetRank((RankHandler.Module)id);
    }

    #endregion

    #region 基础操作
    void GetRank(RankHandler.Module _module)
    {
        RankHandler rankHandler = new RankHandler(_module,RankHandler.EXC_GET, (success, retBody) =>
        {
            if (!success)
            {
                return;
            }
            currentRankInfo = (RankHandler.RetBody_Get)retBody;

            // A msg of 0 in the response turns the worship button on; any other value turns it
            // off.
            MobaiEnable = currentRankInfo.msg == 0;

            RefreshList(_module, currentRankInfo);
        });
        rankHandler.func_Send_hx();
    }

    void RefreshList(RankHandler.Module _module, RankHandler.RetBody_Get rankInfo)
    {
        UIItemAlloter alloter = alloters[(int)_module];
        alloter.ResetAllItems();
        int count = 1;
        for (int i = 0; i < rankInfo.rank.Count; i++)
        {
            // Skips entries whose name equals their uid. The ranks are rewritten as consecutive
            // numbers so the skipped entries leave no gaps: with A, B skipped and C, A gets 0 and
            // C gets 1. The count only moves when the item has a RankEntryVC.
            if (rankInfo.rank[i].recordName==rankInfo.rank[i].uid)
            {
                continue;
            }
            GameObject item = alloter.MakeNewItem();
            RankEntryVC entry = item.GetComponent<RankEntryVC>();
            if (entry != null)
            {
                rankInfo.rank[i].rank = count - 1;
                entry.SetData(rankInfo.rank[i]);
                count++;
            }
        }

        myInfo[(int)_module].SetData(rankInfo.extension);
    }

    #endregion

    #region UI Operation

    public void OnClick_MoBai()
    {
        RankHandler.Module module = (RankHandler.Module)tab.currentTab;
        RankHandler rankHandler = new RankHandler(module, RankHandler.EXC_REWARD, (success, retBody) =>
        {
            if (success)
            {
                RankHandler.RetBody_Reward ret = (RankHandler.RetBody_Reward)retBody;

                MobaiEnable = false;

                // ret.index points into the full response list, which still includes the entries
                // skipped in RefreshList.
                CommonObjects.Inst.rank.Component.mobai.SetData(currentRankInfo.rank[ret.index], ret);
                CommonObjects.Inst.rank.Component.mobai.gameObject.SetActive(true);
            }
        });
        rankHandler.func_Send_hx();
    }

    #endregion
}
