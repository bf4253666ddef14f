using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state machine: one GameState per mode, one of them current.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameStateManager : MonoBehaviour
{
    private static GameStateManager _sInst = null;
    public static GameStateManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(GameStateManager)) as GameStateManager;
            }
            if (_sInst == null)
            {
                _sInst = new GameObject("GameStateManager").AddComponent<GameStateManager>();
            }
            return _sInst;
        }
    }

    Dictionary<GameStateEnum, GameState> states;
    GameState current;
    GameState next;

    public GameStateEnum curGameStateType
    {
        get { return current == null ? GameStateEnum.None : current.type; }
    }

    void Awake()
    {
        var objs = CommonObjects.Inst;
        states = new Dictionary<GameStateEnum, GameState>();
        // The login screen loads the asset bundles on each entry; in debug mode the developer login
        // screen opens over it.
        var login = Add(GameStateEnum.Login, objs.loginVC);
        login.onEnter = () =>
        {
            objs.loginVC.Component.assetbundle.StartLoadABs();
            if (NetConfigManager.Inst.debugMode)
            {
                objs.loginViewController.Inst.SetActive(true);
            }
        };
        login.onExit = objs.loginViewController.HideInst;
        Add(GameStateEnum.CreatePlayer, objs.createPlayer);
        Add(GameStateEnum.Home, objs.homeUI).request = done => new HomeInfoHandler(done);
        Add(GameStateEnum.City, objs.cityUI);
        Add(GameStateEnum.Manage, objs.manageVC);
        // The union opens at the rank where the home screen shows its unlock hint.
        var union = Add(GameStateEnum.Union, objs.union);
        union.unlockRule = () => RecordManager.rec != null && RecordManager.rec.guanzhiLevel >= 6;
        union.unlockTip = "官职达到6级";
        Add(GameStateEnum.Heroes, objs.heroes);
        Add(GameStateEnum.Child, objs.child);
        // The marriage screen opens once the enter request has filled the marriage record.
        Add(GameStateEnum.Marry, objs.marry).request = done => new MarryHandler(MarryHandler.Module.enter,
            string.Empty, string.Empty, 0, string.Empty, string.Empty, (success, retBody) => done(success));
        // The campaign's chapter map; its stage fights open over it, its chapter boss is a state.
        Add(GameStateEnum.Campaign, objs.campaignVC);
        Add(GameStateEnum.Boss, objs.bossVC);
        Add(GameStateEnum.Affair, objs.master);
        Add(GameStateEnum.College, objs.college);
        // The jail fetches its prisoners first.
        Add(GameStateEnum.Jail, objs.jail).request = done => new JailHandler(JailHandler.Module.refresh, (success, reward) => done(success));
        // The banquets fetch the open banquets and the player's own (enter) before their screen opens.
        Add(GameStateEnum.Party, objs.partyRoot).request = done =>
            new PartyHandler(PartyHandler.Module.enter, null, (success, ret) => done(success));
        Add(GameStateEnum.ActivityExchange, objs.activityExchange);
        Add(GameStateEnum.Wives, objs.wives);
        Add(GameStateEnum.Visit, objs.visit);
        // The yamen fetches its map first (module enter), from the own server's yamen or the
        // cross-server one as the yamen screen's mode says.
        Add(GameStateEnum.Yamen, objs.yamen).request = done => new YamenHandler(YamenHandler.Module.enter,
            string.Empty, string.Empty, string.Empty, string.Empty, (success, retBody) => done(success));
        Add(GameStateEnum.YamenActivity, objs.yamenActivity);
        // The limited event: its screen is the entered event's root, made by XGSRHelper on entering.
        var xgsr = Add(GameStateEnum.XGSR, null);
        xgsr.onEnter = () => XGSRHelper.instance.currentXgsrUIRoot.gameObject.SetActive(true);
        xgsr.onExit = () => XGSRHelper.instance.currentXgsrUIRoot.gameObject.SetActive(false);
        // Player info, inventory and ranks; the city fetches the mailbox first, the palace its kings
        // and whether today's salary is still there.
        Add(GameStateEnum.PlayerInfo, objs.playerInfo);
        Add(GameStateEnum.Inventory, objs.inventory);
        Add(GameStateEnum.Rank, objs.rank);
        states[GameStateEnum.City].request = done =>
            new MailHandler(MailHandler.Module.refresh, "userinfo", (success, ret) => done(success));
        Add(GameStateEnum.Palace, objs.palace).request = done =>
            new PalaceHandler(PalaceHandler.Module.list, (success, ret) =>
            {
                if (success)
                {
                    var list = (PalaceHandler.RetBody_List)ret;
                    objs.palace.Component.kingList = list.record;
                    objs.palace.Component.SalaryAvailable = list.salaryAvailable;
                }
                done(success);
            });
        // Welfare, the limited mall, recharge and the charge rewards.
        Add(GameStateEnum.Fuli, objs.fuli);
        Add(GameStateEnum.Shop, objs.shop);
        Add(GameStateEnum.IAP, objs.iap);
        Add(GameStateEnum.ChargeReward, objs.chargeReward);
        // The plot events' screen asks for the current event itself when it shows.
        Add(GameStateEnum.Plot, objs.plot);
    }

    GameState Add(GameStateEnum type, ObjectLoaderBase screen)
    {
        var state = new GameState(type, screen);
        states[type] = state;
        return state;
    }

    /// <summary>The state of that mode, or null when the game has none.</summary>
    public GameState func_FindState_hx(GameStateEnum type)
    {
        GameState state;
        states.TryGetValue(type, out state);
        return state;
    }

    /// <summary>
    /// Asks for the given state: the switch happens on this object's next Update, so what the caller
    /// sets after asking is in place when the new screen opens. Asking for the current state does
    /// nothing.
    /// </summary>
    public void ToState(GameStateEnum type)
    {
        var state = func_FindState_hx(type);
        if (state == null)
        {
            Debug.LogWarningFormat("No game state {0}", type);
            return;
        }
        next = state;
    }

    void Update()
    {
        if (next == null)
        {
            return;
        }
        var state = next;
        next = null;
        if (state == current)
        {
            return;
        }
        if (current != null)
        {
            current.Exit();
        }
        current = state;
        Debug.LogFormat("Game state {0}", state.type);
        state.Enter();
    }
}
