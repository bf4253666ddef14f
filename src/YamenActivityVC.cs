/*
 * Lists the current cross-server event: on enable, unless the game is still in its Blank start
 * state, it clears the alloter and makes one card when the record holds a GVG.
 */
using M4u;
using UnityEngine;

public class YamenActivityVC : MonoBehaviour
{
    public UIItemAlloter alloter;

    void OnEnable()
    {
        if (GameStateManager.Inst.curGameStateType == GameStateEnum.Blank)//游戏刚启动
        {
            return;
        }
        Refresh();
    }
    
    private void Refresh()
    {
        // With no record loaded, the existing cards are left untouched.
        if (RecordManager.rec == null)
        {
            return;
        }
        GVG gvg = RecordManager.Inst.gvg;
        alloter.ResetAllItems();
        if (gvg != null)
        {
            GameObject item = alloter.MakeNewItem();
            YamenActivityCardVC vc = item.GetComponent<YamenActivityCardVC>();
            vc.SetData(gvg);
        }
    }
}
