using M4u;
using UnityEngine;

/// <summary>
/// The Mongolian-army part of the plot screen; its loot log window shows the log the server sends.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MongoliaVC : M4uContextMonoBehaviour
{
    public MongoliaLogVC logWindow;

    public void SetLog(PlotHandler.RetBody_Mongolia_Log _log)
    {
        logWindow.SetData(_log);
    }
}
