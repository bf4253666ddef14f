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
    public delegate void Delegate(bool success, Ret_Reward reward);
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
        public Ret_Reward reward;
        public Record.JailMap record;
    }

    public JailHandler(Module _module, Delegate _del = null)
    {
        postBody = new PostBody();
        postBody.module = _module.ToString();
        string parameter = Newtonsoft.Json.JsonConvert.SerializeObject(postBody);
        request.RawData = System.Text.Encoding.Default.GetBytes(parameter);
        del = _del;
    }

    public override void Handle(int statusCode, string jsonStr)
    {
        if (statusCode == 1000)
        {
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
                            RecordManager.Inst.SetAddRes(retBody.reward.resource);
                        }
                        if(retBody.reward.props != null)
                        {
                            RecordManager.Inst.SetProps(retBody.reward.props);
                        }
                    }
                    if (retBody.record != null)
                    {
                        RecordManager.Inst.playerRecord.jailMap = retBody.record;
                    }
                    RecordManager.Inst.UpdateRecord();
                    if (del != null)
                    {
                        del.Invoke(true, retBody.reward);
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
