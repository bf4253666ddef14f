using System.Collections;
using M4u;
using UnityEngine;

/// <summary>
/// The plot-events screen: the Mongolian-army event (monglia) and the world boss (gourdin), and the
/// store where plot points buy items.
/// Entering it fetches the plot and world-boss records, then shows the part whose event is on and
/// fetches that event's log.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlotVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Which plot event is on. Idle is 0, so an unset value reads as no event.
    /// </summary>
    public enum PlotStatus
    {
        Idle = 0,
        Mongolia,
        Gourdin,
    }

    public GourdinVC gourdin;

    public MongoliaVC monglia;

    public PlotStoreVC store;

    /// <summary>
    /// Title of the world-boss event, shown as the event name of its rank report.
    /// </summary>
    public string title_gourdin;

    private void Awake()
    {
        if (string.IsNullOrEmpty(title_gourdin))
        {
            title_gourdin = TextRes.Get("WordBoss_Name", null);
        }
    }

    /// <summary>
    /// Both parts stay hidden until the server has sent the current plot and world-boss records;
    /// then the part whose event is on shows, enabled afresh with those records.
    /// </summary>
    private void OnEnable()
    {
        ShowStatus(PlotStatus.Idle);

        if (null == RecordManager.rec)
        {
            return;
        }

        StartCoroutine(Enter());
    }

    /// <summary>
    /// Sends on the frame after the screen shows: a loader that makes the screen and hides it in
    /// the same frame (CityVC asking for the status) stops this before anything is sent.
    /// </summary>
    private IEnumerator Enter()
    {
        yield return null;

        PlotHandler handler = new PlotHandler(PlotHandler.Module.enter, PlotHandler.Exc.none, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                PlotStatus status = UpdateStatus();
                ShowStatus(status);
                if (status != PlotStatus.Idle)
                {
                    RequestLog(status);
                }
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// The Mongolian army's log shows itself when it comes (PlotHandler hands it to monglia); the
    /// world boss's is kept in RecordManager, where its part reads it.
    /// </summary>
    private void RequestLog(PlotStatus status)
    {
        PlotHandler.Module module = status == PlotStatus.Gourdin ? PlotHandler.Module.Boss : PlotHandler.Module.MGJ;
        PlotHandler handler = new PlotHandler(module, PlotHandler.Exc.log, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success && status == PlotStatus.Gourdin)
            {
                gourdin.RefreshLog();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Store()
    {
        store.gameObject.SetActive(true);
    }

    /// <summary>
    /// Works the status out from the records: the world boss is on while its record has a boss
    /// (power, its max HP, above 0), dead or alive; otherwise the Mongolian army is on while the
    /// plot record's boss still has HP; otherwise nothing is on.
    /// </summary>
    public PlotStatus UpdateStatus()
    {
        if (null == RecordManager.rec)
        {
            return PlotStatus.Idle;
        }

        if (null != gourdin && null != gourdin.bossRec && gourdin.bossRec.power > 0)
        {
            return PlotStatus.Gourdin;
        }

        if (null != RecordManager.rec.PlotMap && RecordManager.rec.PlotMap.hp > 0)
        {
            return PlotStatus.Mongolia;
        }

        return PlotStatus.Idle;
    }

    private void ShowStatus(PlotStatus status)
    {
        gourdin.gameObject.SetActive(status == PlotStatus.Gourdin);
        monglia.gameObject.SetActive(status == PlotStatus.Mongolia);
    }
}
