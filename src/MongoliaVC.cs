using M4u;
using UnityEngine;

/// <summary>
/// The Mongolian-army part of the plot screen: the wave now attacking (PlotMap.wave, named and sized by
/// the noon table) and its HP left; a fight sends the army's battle and shows what it gained; its
/// loot log window shows the log the server sends.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MongoliaVC : M4uContextMonoBehaviour
{
    public MongoliaLogVC logWindow;

    private M4uProperty<string> waveName = new M4uProperty<string>();
    private M4uProperty<long> hp = new M4uProperty<long>();
    private M4uProperty<long> maxHP = new M4uProperty<long>();
    private M4uProperty<long> addCopper = new M4uProperty<long>();
    private M4uProperty<int> addScore = new M4uProperty<int>();
    private M4uProperty<int> addIntegral = new M4uProperty<int>();

    public string WaveName { get { return waveName.Value; } set { waveName.Value = value; } }
    public long HP { get { return hp.Value; } set { hp.Value = value; } }
    public long MaxHP { get { return maxHP.Value; } set { maxHP.Value = value; } }
    public long AddCopper { get { return addCopper.Value; } set { addCopper.Value = value; } }
    public int AddScore { get { return addScore.Value; } set { addScore.Value = value; } }
    public int AddIntegral { get { return addIntegral.Value; } set { addIntegral.Value = value; } }

    private void OnEnable()
    {
        if (null != RecordManager.rec)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        Record_Plot plot = RecordManager.rec.PlotMap;
        var wave = ConfigManager.Inst.config_PlotNoonTable.FindWave(plot.wave);
        WaveName = null == wave ? string.Empty : wave.name;
        MaxHP = null == wave ? 0L : wave.hp;
        HP = plot.hp;
    }

    /// <summary>
    /// Fights the wave; the reply moves the plot record on and brings the log with it.
    /// </summary>
    public void OnClick_Fight()
    {
        PlotHandler handler = new PlotHandler(PlotHandler.Module.MGJ, PlotHandler.Exc.battle, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success)
            {
                var ret = (PlotHandler.RetBody_Mongolia_Battle)retBody;
                if (null != ret.add)
                {
                    AddCopper = ret.add.copper;
                    AddScore = ret.add.score;
                    AddIntegral = ret.add.integral;
                }
                Refresh();
            }
        });
        handler.func_Send_hx();
    }

    public void SetLog(PlotHandler.RetBody_Mongolia_Log _log)
    {
        logWindow.SetData(_log);
    }
}
