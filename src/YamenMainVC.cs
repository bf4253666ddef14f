using M4u;
using UnityEngine;

/// <summary>
/// The yamen screen's main button view (按钮功能视图), shown first each time the yamen screen opens:
/// the score and purse of the yamen map of the current mode (the own server's or the cross-server
/// one), and the ways on: send a hero (join, through the hero list) or go back to the battle in
/// progress, the rank, the messages, and leaving the yamen (out).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenMainVC : M4uContextMonoBehaviour
{
    M4uProperty<long> score = new M4uProperty<long>();
    M4uProperty<int> green = new M4uProperty<int>();
    M4uProperty<bool> inBattle = new M4uProperty<bool>();

    /// <summary>
    /// 积分
    /// </summary>
    public long Score
    {
        get { return score.Value; }
        set { score.Value = value; }
    }

    /// <summary>
    /// 荷包
    /// </summary>
    public int Green
    {
        get { return green.Value; }
        set { green.Value = value; }
    }

    /// <summary>
    /// The map holds a battle in progress.
    /// </summary>
    public bool InBattle
    {
        get { return inBattle.Value; }
        set { inBattle.Value = value; }
    }

    void OnEnable()
    {
        RecordManager.Inst.onRecordChange += Refresh;
        Refresh();
    }

    void OnDisable()
    {
        RecordManager.Inst.onRecordChange -= Refresh;
    }

    public void Refresh()
    {
        if (RecordManager.rec == null)
        {
            return;
        }
        if (CommonObjects.Inst.yamen.Component.kf == YamenKF.KF)//跨服异民
        {
            class_Record_gvgYamenMap_hx map = RecordManager.rec.gvgMap;
            Score = map.score;
            Green = map.green;
            InBattle = map.battle != null;
        }
        else
        {
            class_Record_YamenMap_hx map = RecordManager.rec.yamenMap;
            Score = map.score;
            Green = map.green;
            InBattle = map.battle != null;
        }
    }

    /// <summary>
    /// 出使: back to the battle in progress, or the hero list to pick the hero to send (module join).
    /// </summary>
    public void OnClick_Join()
    {
        Refresh();
        if (InBattle)
        {
            ShowBattle();
        }
        else
        {
            CommonObjects.Inst.yamen.Component.heroList.Show(YamenHandler.Module.join, string.Empty);
        }
    }

    /// <summary>
    /// Shows the battle view in place of this one (and of the message view it was reached from) when
    /// the map holds a battle.
    /// </summary>
    public void ShowBattle()
    {
        Refresh();
        if (InBattle)
        {
            gameObject.SetActive(false);
            CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(false);
            CommonObjects.Inst.yamen.Component.battle.gameObject.SetActive(true);
        }
    }

    public void OnClick_Rank()
    {
        CommonObjects.Inst.yamen.Component.rank.gameObject.SetActive(true);
    }

    public void OnClick_Message()
    {
        CommonObjects.Inst.yamen.Component.message.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves the yamen (module out, KF_out for the cross-server one) for the place it was opened
    /// from: the city, or the cross-server event.
    /// </summary>
    public void OnClick_Out()
    {
        bool kf = CommonObjects.Inst.yamen.Component.kf == YamenKF.KF;
        YamenHandler handler = new YamenHandler(kf ? YamenHandler.Module.KF_out : YamenHandler.Module._out,
            string.Empty, string.Empty, string.Empty, string.Empty, (success, retBody) =>
            {
                if (success)
                {
                    GameStateManager.Inst.ToState(kf ? GameStateEnum.YamenActivity : GameStateEnum.City);
                }
            });
        handler.func_Send_hx();
    }
}
