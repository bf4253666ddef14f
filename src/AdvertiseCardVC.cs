/*
 * Shows one matchmaking advertisement card and forwards clicks, with its key and record, to the
 * marry component's advertise window; TryInit builds the view model from whichever of OnEnable or
 * SetData runs first.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AdvertiseCardVC : M4uContextMonoBehaviour
{
    private long cancelMatchTime; // 发起求亲后X秒，自动撤回求亲
    private bool inited;
    private class_Record_OthersChild_hx rec;
    private string key = string.Empty;

    public OthersChildVM OChild { get; set; }

    private void TryInit()
    {
        if (!inited) 
        {
            inited = true;
            OChild = new OthersChildVM();
            cancelMatchTime = ConstantConfigManager.Inst.GetValue<long>("DF_MARRY_REFRENSH");
        }
    }

    void OnEnable()
    {
        TryInit();
    }

    public void SetData(string _key, class_Record_OthersChild_hx _rec)
    {
        TryInit();
        key = _key;

        rec = _rec;
        OChild.SetData(key, rec);
    }

    public void OnClick()
    {
        CommonObjects.Inst.marry.Component.advertiseWindow.OnClick_MakeMatch(key, rec);
    }

    void Update()
    {
        long curTime = NetConfigManager.Inst.SimServerTime;
        // Age is measured on the simulated server clock, e.g. a record time of 1000 with a
        // lifetime of 300 hides the card from 1300 on.
        if (curTime - rec.time >= cancelMatchTime)
        {
            gameObject.SetActive(false);
        }
    }
}
