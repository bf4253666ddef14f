using M4u;
using UnityEngine;

/// <summary>
/// The yamen screen's rank view, hidden when the yamen screen opens: the rank of the yamen of the
/// current mode (module rank) with the player's own entry, and the claim of the rank reward (module
/// reward) and of the cross-server event's end reward (module finishget).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenRankVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public RankEntryVC myRank;
    public RewardRiser rewardRiser;

    void OnEnable()
    {
        if (RecordManager.rec == null)
        {
            return;
        }
        YamenHandler handler = new YamenHandler(YamenHandler.Module.rank, string.Empty, string.Empty, string.Empty, string.Empty, (success, retBody) =>
        {
            YamenHandler.class_RetBody_Rank_hx ret = retBody as YamenHandler.class_RetBody_Rank_hx;
            if (success && ret != null)
            {
                alloter.ResetAllItems();
                foreach (YamenHandler.class_RetBody_Rank_hx.class_RankEntry_hx entry in ret.rank)
                {
                    alloter.MakeNewItemAndGetComponent<RankEntryVC>().SetData(entry);
                }
                myRank.SetData(ret.extension);
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Reward()
    {
        GetReward(YamenHandler.Module.reward);
    }

    public void OnClick_FinishGet()
    {
        GetReward(YamenHandler.Module.finishget);
    }

    void GetReward(YamenHandler.Module module)
    {
        YamenHandler handler = new YamenHandler(module, string.Empty, string.Empty, string.Empty, string.Empty, (success, retBody) =>
        {
            YamenHandler.class_RetBody_Rankreward_hx ret = retBody as YamenHandler.class_RetBody_Rankreward_hx;
            if (success && ret != null)
            {
                rewardRiser.ClearItems();
                rewardRiser.AddThings(ret.reward);
                rewardRiser.Rise();
                MessageVC.Show("领取成功");
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
