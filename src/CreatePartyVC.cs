/*
 * Creates a PlayerVM once, on the first enable; later enables keep the same instance.
 */
using XLua;
using M4u;

///-创建宴会界面
[Hotfix]
public class CreatePartyVC : M4uContextMonoBehaviour {
    public PlayerVM Player { get; set; }

    bool inited = false;

    void TryInit () {
        if (inited) {
            return;
        }
        inited = true;
        Player = new PlayerVM ();
    }

    void OnEnable () {
        TryInit ();
    }

}
