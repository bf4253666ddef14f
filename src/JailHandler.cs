/// <summary>
/// Sends one jail action to the logic server and applies the returned rewards and jail record. The
/// name of the chosen Module becomes the JSON module field. A successful reply passes the reward
/// resources and props to RecordManager, replaces the jail map, refreshes the record and hands the
/// reward to the callback.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailHandler : HttpRequestHandler
{
    public enum Module
    {
        refresh,
        punish,
        onekey,
    }

    public override string subAddress { get { return "jail"; } }
    public delegate void Delegate(bool success, class_RewardRet_hx reward);
    Delegate del;
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;
    }
    PostBody postBody;
    [System.Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public class_RewardRet_hx reward;
        public RecordJailMap record;
    }

    public JailHandler(Module _module, Delegate _del = null)
    {
        postBody = new PostBody();
        // Enum names are sent as written, e.g. Module.onekey posts {"module":"onekey"}.
        postBody.module = _module.ToString();
        string parameter = Newtonsoft.Json.JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(parameter);
        del = _del;
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // A success code with no body counts as failure.
            if (jsonStr == string.Empty)
            {
                if (del != null)
                {
                    del.Invoke(false, null);
                }
            }
            else
            {
                RetBody retBody = Newtonsoft.Json.JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null)
                {
                    if (retBody.reward != null)
                    {
                        if(retBody.reward.resource != null)
                        {
                            RecordManager.Inst.func_SetAddRes_hx(retBody.reward.resource);
                        }
                        if(retBody.reward.props != null)
                        {
                            RecordManager.Inst.func_SetProps_hx(retBody.reward.props);
                        }
                    }
                    if (retBody.record != null)
                    {
                        RecordManager.Inst.playerRecord.jailMap = retBody.record;
                    }
                    // Runs only after resources, props and the jail map have all been updated.
                    RecordManager.Inst.func_UpdateRecord_hx();
                    if (del != null)
                    {
                        del.Invoke(true, retBody.reward);
                        // Returning here skips the failure call below. Other paths, including a
                        // null retBody or a non-success code, end there with false.
                        return;
                    }
                }
            }
        }
        if (del != null)
        {
            del.Invoke(false, null);
        }
    }

    public override void FakeHandle()
    {
        del.Invoke(true, null);
    }
}
