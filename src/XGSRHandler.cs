using System;

/// <summary>
/// XGSR event requests ("xgsr" endpoint). Only the rank data kept in RecordManager is declared so
/// far.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class XGSRHandler : HttpRequestHandler
{
    public override string subAddress { get { return "xgsr"; } }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class XGSRRankInfo
    {
    }
}
