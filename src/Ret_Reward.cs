/*
 * Reward payload: resource amounts and prop counts, each keyed by id.
 */
using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
[System.Serializable]
public class class_RewardRet_hx
{
    public Dictionary<string, long> resource;
    public Dictionary<string, int> props;
}
