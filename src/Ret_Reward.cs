using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
[System.Serializable]
public class Ret_Reward
{
    public Dictionary<string, long> resource;
    public Dictionary<string, int> props;
}
