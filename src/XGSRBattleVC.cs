/*
 * Runs the boss-attack screen: a boss HP bar, the equipped weapon, an attack button, and personal
 * and union rank lists. Init must run first because it loads cfg, which RefreshHP, RefreshWeapon
 * and PrepareAnim all read. An attack goes from OnClick_Attack to SendRequest, then on server
 * success to DoAttack. DoAttack fills the reward riser and the report, and then either triggers
 * the animator or finishes directly through AnimEnd. AnimEnd reloads the record and redraws HP and
 * weapon. The weapon index lives in the shared personal data, so other panels can change it and
 * then call RefreshWeapon.
 */
using DG.Tweening;
using M4u;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRBattleVC : M4uContextMonoBehaviour
{
    public ItemVC currentWeaponItem;
    public TextSlider slider;
    public GameObject attackButton;
    public Animator animator;
    public RewardRiser rewardRiser;
    public XGSRBattle_ReportVC report;
    public AudioClip welcomeAudio;

    /// <summary>
    /// Event template entry, looked up in Init from the current event's template id.
    /// </summary>
    private class_Config_XGSR_Main_hx.class_Entry_hx cfg;
    private AudioSource audioSource;

    //排名
    public UIItemAlloter pRankAlloter;
    public RankEntryVC myPRank;
    public UIItemAlloter uRankAlloter;
    public RankEntryVC myURank;

    /// <summary>
    /// If the selected slot is empty, falls back to AutoChooseWeapon. If every slot is empty, that
    /// returns 0, the check below still fails, and the item is cleared.
    /// </summary>
    public void RefreshWeapon()
    {
        int index = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;
        if (RecordManager.Inst.currentXGSRPersonalData.weapon_bag[index] <= 0)
        {
            index = AutoChooseWeapon();
        }

        if (RecordManager.Inst.currentXGSRPersonalData.weapon_bag[index] <= 0)
            currentWeaponItem.SetData(string.Empty, 0);
        else
        {
            currentWeaponItem.SetData(new ThingGroup(cfg.weaponIds[index], 1L));
        }
    }

    /// <summary>
    /// Picks the last slot with a positive count, not the first. For example, bag [0,2,0,5] gives
    /// 3, and an all-zero bag gives 0. It writes the choice back to the personal data.
    /// </summary>
    private int AutoChooseWeapon()
    {
        int targetIndex = 0;
        for (int i = 0; i < cfg.weaponIds.Count; i++)
        {
            if (RecordManager.Inst.currentXGSRPersonalData.weapon_bag[i] > 0)
            {
                targetIndex = i;
            }
        }

        RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex = targetIndex;
        return targetIndex;
    }

    public void OnClick_ChooseWeapon()
    {
        CommonFunctions.Show(XGSRHelper.instance.currentXgsrUIRoot.weapon);
    }

    public void OnClick_Attack()
    {
        if (!RecordManager.Inst.currentXGSREvent.is_open)
        {
            MessageVC.Show("活动已经结束了");
            return;
        }

        int index = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;
        // A negative index or an empty slot ends the click without any request.
        if (index < 0 || RecordManager.Inst.currentXGSRPersonalData.weapon_bag[index] <= 0) return;
        SendRequest();
        // The button stays hidden until AnimEnd shows it again, which blocks repeated attacks
        // while one is in flight.
        CommonFunctions.Hide(attackButton);
    }

    void SendRequest()
    {
        XGSRHandler.PostBody.Extension body = new XGSRHandler.PostBody.Extension();
        body.key = RecordManager.Inst.currentEventId;
        body.index = RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex;
        // arg1 is the success flag and arg2 the reply body; a failed reply does nothing here.
        XGSRHandler handler = new XGSRHandler(XGSRHandler.Module.attack, body, (arg1, arg2) =>
        {
            if (arg1)
            {
                DoAttack(arg2 as XGSRHandler.RetBody_Attack);
            }
        });
        handler.func_Send_hx();
    }

    void DoAttack(XGSRHandler.RetBody_Attack attackResult)
    {
        PrepareAnim(attackResult);
        SetRankData(attackResult.rank);
        // Only the branch without an animator calls Rise and AnimEnd from this method.
        if (animator != null)
        {
            animator.SetTrigger("attack");
        }
        else
        {
            if (rewardRiser != null)
            {
                rewardRiser.Rise();
            }

            AnimEnd();
        }
    }

    void PrepareAnim(XGSRHandler.RetBody_Attack attackResult)
    {
        //飘奖励
        rewardRiser.ClearItems();
        // The weapon's damage is shown as a negative amount with an empty id; damage 50 rises as
        // -50.
        rewardRiser.AddThing(string.Empty,
            cfg.weaponCfgs[RecordManager.Inst.currentXGSRPersonalData.currentWeaponIndex].damage * -1
        );
        report.SetData(attackResult);
    }

    public void Init()
    {
        cfg = ConfigManager.Inst.config_xgsr_main.Find(RecordManager.Inst.currentXGSREvent.event_template_id);
        RefreshHP();
        RefreshWeapon();
    }

    void OnEnable()
    {
        RefreshHP();
        RefreshWeapon();
        CommonFunctions.Hide(report);
        CommonFunctions.Show(attackButton);

        // The AudioSource is fetched on each enable, and OnDisable and PlayAudio use this cached
        // reference.
        audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            if (welcomeAudio != null)
            {
                audioSource.PlayOneShot(welcomeAudio);
            }
        }
    }

    private void OnDisable()
    {
        if (audioSource != null)
        {
            audioSource.Stop();
        }
    }

    public void PlayAudio(AudioClip _ac)
    {
        if (audioSource != null)
        {
            audioSource.Stop();
            if (_ac != null)
            {
                audioSource.PlayOneShot(_ac);
            }
        }
    }

    #region 显示血条

    /// <summary>
    /// The bar's maximum is the configured boss HP and its value is the event's current boss HP,
    /// for example 10000 and 7500.
    /// </summary>
    void RefreshHP()
    {
        if (slider != null)
        {
            slider.maxValue = cfg.boss_hp;
            slider.Value = RecordManager.Inst.currentXGSREvent.boss_hp;
        }
    }

    #endregion

    #region 战斗动画和结算

    /// <summary>
    /// Reloads the record before redrawing, so HP and weapon counts reflect the attack.
    /// </summary>
    void AnimEnd()
    {
        RecordManager.Inst.func_UpdateRecord_hx();
        RefreshHP();
        RefreshWeapon();
        CommonFunctions.Show(attackButton);
        CommonFunctions.Show(report);
    }

    #endregion

    #region 排名

    public void SetRankData(XGSRHandler.XGSRRankInfo _data)
    {
        SetRankDataToUI(_data.pranking, pRankAlloter);
        SetRankDataToUI(_data.uranking, uRankAlloter);
        // my_prank and my_urank hold a rank in slot 0 and a second value in slot 1, which is
        // passed after the name and id.
        myPRank.SetData(_data.my_prank[0], RecordManager.rec.recordName, RecordManager.rec.uid, _data.my_prank[1]);
        myURank.entityType = RankEntryVC.EEntityType.Person;
        myURank.SetData(_data.my_urank[0], _data.union_name, RecordManager.rec.LMMap.id.ToString(), _data.my_urank[1]);
        myURank.entityType = RankEntryVC.EEntityType.Union;
    }

    void SetRankDataToUI(RankHandler.RetBody_Get.RankEntry[] _data, UIItemAlloter _alloter)
    {
        // Clears the list before adding one entry per element, so the list shows only the latest
        // reply.
        _alloter.ResetAllItems();
        for (int i = 0; i < _data.Length; i++)
        {
            RankEntryVC rev = _alloter.MakeNewItemAndGetComponent<RankEntryVC>();
            rev.SetData(_data[i]);
        }
    }

    #endregion
}
