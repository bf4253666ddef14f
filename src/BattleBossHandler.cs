using System.Text;
using Newtonsoft.Json;

/// <summary>
/// One attack of a hero on the chapter boss (battle, module battle_boss). The reply's code is "1202"
/// when the boss fell; it carries the battle map after the attack (the boss's HP left and the
/// heroes that have fought, or the next chapter), the rewards and the prisoner the win unlocks.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class BattleBossHandler : HttpRequestHandler
{
    public override string subAddress { get { return "battle"; } }

    public delegate void Delegate(bool success, object retBody);

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class Ret
    {
        [System.Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>The prisoner id the win unlocks; empty when none.</summary>
            public string unlock_prisoners;
        }

        public string code;
        public Extension extension = new Extension();
        public class_RewardRet_hx reward;
        public NewBattleHandler.RetBody_Restore.Record record;

        public void Set()
        {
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

    Delegate del;

    public BattleBossHandler(string _heroId, Delegate _del)
    {
        var postBody = new NewBattleHandler.PostBody();
        postBody.module = NewBattleHandler.Module.battle_boss.ToString();
        postBody.extension.hero_id = _heroId;
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// Only an attack the server has run reaches the callback, with the reply; a refused one leaves
    /// the fight as it was (the error code is shown by the base handler).
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode != (int)ReturnCode.EnumSuccess)
        {
            return;
        }

        var ret = JsonConvert.DeserializeObject<Ret>(jsonStr);
        if (ret != null)
        {
            ret.Set();
            if (del != null)
            {
                del(true, ret);
            }
        }
    }
}
