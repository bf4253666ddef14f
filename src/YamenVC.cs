/*
 * Root of the yamen screen. It holds the sub-views and the kf mode that other panels read to
 * choose between the yamen and gvg records. Enabling it shows only the main view and hides the
 * battle, result, rank, message, hero list and Rank objects.
 */
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class YamenVC : MonoBehaviour
{
    /// <summary>
    /// 按钮功能视图
    /// </summary>
    public YamenMainVC main;
    /// <summary>
    /// 战斗界面
    /// </summary>
    public YamenBattleVC battle;
    /// <summary>
    /// 结算
    /// </summary>
    public YamenBattleEndVC battleEnd;
    public YamenRankVC rank;
    public YamenMsgVC message;
    public YamenHeroListVC heroList;
    public GameObject Rank;

    public YamenKF kf;

    static YamenHandler.Delegate ahm;

    private void OnEnable()
    {
        main.gameObject.SetActive(true);
        battle.gameObject.SetActive(false);
        battleEnd.gameObject.SetActive(false);
        rank.gameObject.SetActive(false);
        message.gameObject.SetActive(false);
        heroList.gameObject.SetActive(false);
        Rank.SetActive(false);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateYamen()
    {
        // Sends an enter request with empty arguments; the reply callback takes no action.
        YamenHandler msg = new YamenHandler(YamenHandler.Module.enter, string.Empty, string.Empty, string.Empty, string.Empty, (retType, retObj) =>
        {
            if (retType == true)
            {
            }
        });
        msg.func_Send_hx();
    }

    private void OnDisable()
    {
    }
}
