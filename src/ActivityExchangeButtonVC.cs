/*
 * Passes its inspector-set heroType to the shared exchange view, then switches to the
 * ActivityExchange state.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityExchangeButtonVC : MonoBehaviour
{
    public int heroType;

    public void OnClick()
    {
        CommonObjects.Inst.activityExchange.Component.SetData(heroType);
        GameStateManager.Inst.ToState(GameStateEnum.ActivityExchange);
    }
}
