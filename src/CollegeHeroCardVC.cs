/*
 * Shows one hero in the college hero picker and sends that hero to study in a seat. Data arrives
 * through func_SetData_hx, which refreshes the hero view and whether the hero is already in the
 * college. Tapping send issues the study request and, on success, closes the picker and redraws
 * the seats.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

/// <summary>
/// 大学武将列表
/// </summary>
[Hotfix]
public class CollegeHeroCardVC : M4uContextMonoBehaviour
{
    public HeroVM Hero;

    public string heroId;

    public int seatId;

    public M4uProperty<bool> beenSent = new M4uProperty<bool>();

    public bool BeenSent
    {
        get
        {
            return beenSent.Value;
        }
        set
        {
            beenSent.Value = value;
        }
    }

    bool inited = false;

    /// <summary>
    /// One-time lazy setup called from Awake and from both data methods, so the HeroVM exists even
    /// if data is set before Awake has run.
    /// </summary>
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Hero = new HeroVM(string.Empty);
        }
    }

    private void Awake()
    {     
        TryInit();
    }

    /// <summary>
    /// 外部调用设置数据接口
    /// 通过此函数解耦
    /// </summary>
    public void func_SetData_hx(string _heroId, int _seatId)
    {
        TryInit();

        heroId = _heroId;
        seatId = _seatId;
        func_OnChange_hx();
    }

    public void func_OnChange_hx()
    {
        TryInit();

        Hero.UpdateWithHeroId(heroId);

        // BeenSent is rebuilt from the record on every change rather than kept locally.
        BeenSent = RecordManager.Inst.IsHeroInCollege(heroId);
    }

    public void OnClick_Send()
    {
        // The study request carries the seat id and hero id given through func_SetData_hx; a
        // failed reply leaves the picker open.
        CollegeHandler handler = new CollegeHandler(CollegeHandler.Module.study, seatId, heroId, delegate (bool success, CollegeHandler.class_RetBody_hx ret)
        {
            if (success)
            {
                CommonObjects.Inst.college.Component.heroList.gameObject.SetActive(false);  //关闭武将选择列表

                CommonObjects.Inst.college.Component.RefreshSeat();//刷新大学席位
            }
        });
        handler.func_Send_hx();
    }

    public delegate void SendButtonDel(string heroId);
    SendButtonDel sendButtonDel;

}
