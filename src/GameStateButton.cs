/*
 * Button that moves the game to targetState and exposes a bindable Unlocked flag, refreshed on
 * each enable. A click on a locked target shows its unlock tip, unless a nonzero local-save debug
 * key bypasses the check. States flagged needRequest send their request first and switch only when
 * OnRequestDone receives true.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameStateButton : M4uContextMonoBehaviour {
    public GameStateEnum targetState = GameStateEnum.GSInvalid;
    private Button button;

    private M4uProperty<bool> unlocked = new M4uProperty<bool>();
    public bool Unlocked {
        get { return this.unlocked.Value; }
        set { this.unlocked.Value = value; }
    }

    void Awake() {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    void OnEnable() {
        CheckUnlock();
    }

    void CheckUnlock() {
        // Stays unlocked when no state is found for targetState.
        bool unlock = true;
        GameState targetS = GameStateManager.Inst.func_FindState_hx(this.targetState);
        if (targetS != null) {
            unlock = targetS.IsUnlocked();
        }
        this.Unlocked = unlock;
    }

    void OnClick() {
        if (targetState == GameStateEnum.Yamen) {
            // A Yamen target also sets the yamen view's kf to YamenKF.Yamen before switching.
            CommonObjects.Inst.yamen.Component.kf = YamenKF.Yamen;
            
        }
        if (targetState != GameStateEnum.GSInvalid) {
            GameState targetS = GameStateManager.Inst.func_FindState_hx(targetState);
            bool debugBypass = (LocalSaveManager.Inst.GetInt(LocalSaveManager.UNLOCK_ALL_MODULES_KEY, 0) != 0);
            if (!debugBypass && !targetS.IsUnlocked()) {
                MessageVC.Show(string.Format("解锁条件：{0}", targetS.UnlockTip()));
            } else {
                if (targetS.needRequest) {
                    targetS.onRequestDone = OnRequestDone;
                    targetS.SendRequest();
                } else {
                    GameStateManager.Inst.ToState(targetState);
                }
            }
        }
    }

    void OnRequestDone(bool enable) {
        if (enable) {
            GameStateManager.Inst.ToState(targetState);
        }
    }
}
