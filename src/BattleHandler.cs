using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// One fight of the current campaign stage step (battle, module battle_stage). The reply tells
/// whether the player won, the player's soldiers left, the battle map after the fight (the enemy's
/// soldiers left, or the next step or stage after a win) and the rewards, which are added to the
/// record.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BattleHandler : HttpRequestHandler
{
    public override string subAddress { get { return "battle"; } }

    public delegate void BattleHandlerDelegate(int statusCode, bool win, class_RewardRet_hx reward);

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        /// <summary>"1200" when the player won.</summary>
        public string code;
        /// <summary>The player's resource totals after the fight (soldier).</summary>
        public Dictionary<string, long> resource;
        public class_RewardRet_hx reward;
        public NewBattleHandler.RetBody_Restore.Record record;

        public bool win { get { return code == "1200"; } }

        public void Set()
        {
            RecordManager.Inst.func_SetRes_hx(resource);
            if (reward != null)
            {
                RecordManager.Inst.func_SetAddRes_hx(reward.resource);
                RecordManager.Inst.func_SetProps_hx(reward.props);
            }
            if (record != null && record.battleMap != null)
            {
                RecordManager.rec.battleMap = record.battleMap;
            }
            RecordManager.Inst.func_UpdateRecord_hx();
        }
    }

    BattleHandlerDelegate del;

    public BattleHandler(BattleHandlerDelegate _del)
    {
        var postBody = new NewBattleHandler.PostBody();
        postBody.module = NewBattleHandler.Module.battle_stage.ToString();
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// Only a fight the server has run reaches the callback; a refused one leaves the screen as it
    /// was (the error code is shown by the base handler).
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            return;
        }

        var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
        if (retBody != null)
        {
            retBody.Set();
            if (del != null)
            {
                del(statusCode, retBody.win, retBody.reward);
            }
        }
    }
}
