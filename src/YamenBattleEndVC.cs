/*
 * A panel shown when a trial run ends. Show activates the object and then fills the win flag, the
 * hero view model, the player name and the kill count. Confirming hides the panel and has the
 * yamen component update itself.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBattleEndVC : M4uContextMonoBehaviour
{
    public delegate void Delegate();
    private Delegate del = null;

    public HeroVM Hero { get; set; }

    public M4uProperty<bool> isWin = new M4uProperty<bool>();
    public bool IsWin
    {
        get
        {
            return isWin.Value;
        }
        set
        {
            isWin.Value = value;
        }
    }

    public M4uProperty<string> playerName = new M4uProperty<string>();
    public string PlayerName
    {
        get
        {
            return playerName.Value;
        }
        set
        {
            playerName.Value = value;
        }
    }
    public M4uProperty<int> kill = new M4uProperty<int>();
    public int Kill
    {
        get
        {
            return kill.Value;
        }
        set
        {
            kill.Value = value;
        }
    }
    private bool inited = false;

    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            // Created once with an empty id and reused; each Show retargets it through
            // UpdateWithHeroId.
            Hero = new HeroVM(string.Empty);
        }
    }
    public void Show(bool _win, string _heroId, string _playerName, int _kill, Delegate _del)
    {
        gameObject.SetActive(true);
        SetData(_win, _heroId, _playerName, _kill, _del);
    }
    private void SetData(bool _win, string _heroId, string _playerName, int _kill, Delegate _del)
    {
        IsWin = _win;
        // This must come before the Hero call below, because Hero is null until the first init.
        TryInit();
        Hero.UpdateWithHeroId(_heroId);
        PlayerName = _playerName;
        del = _del;
        Kill = _kill;
    }

    public void OnClick_Yes()
    {
        // The panel is hidden before UpdateYamen runs.
        gameObject.SetActive(false);
        CommonObjects.Inst.yamen.Component.UpdateYamen();
    }
}
