using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Reports that the player has read the story of the current campaign stage (battle, module
/// battle_atk_read); the reply's battle map carries atk_read set, so the story is not shown again.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AtkReadHandler : HttpRequestHandler
{
    public override string subAddress { get { return "battle"; } }

    public delegate void Delegate(int statusCode);

    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public NewBattleHandler.RetBody_Restore.Record record;
    }

    Delegate del;

    public AtkReadHandler(Delegate _del)
    {
        var postBody = new NewBattleHandler.PostBody();
        postBody.module = NewBattleHandler.Module.battle_atk_read.ToString();
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(postBody));
        del = _del;
    }

    /// <summary>
    /// The callback gets the status code whatever it is; the record changes only on success.
    /// </summary>
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
            if (retBody != null && retBody.record != null && retBody.record.battleMap != null)
            {
                RecordManager.rec.battleMap = retBody.record.battleMap;
                RecordManager.Inst.func_UpdateRecord_hx();
            }
        }

        if (del != null)
        {
            del(statusCode);
        }
    }

    public override void FakeHandle()
    {
        if (del != null)
        {
            del((int)ReturnCode.EnumSuccess);
        }
    }
}
