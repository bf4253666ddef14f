/*
 * Panel for a reward bundle, either the first-payment bonus or a VIP level bonus. SetData chooses
 * the role art and reward list: first-payment data comes from constant config parsed once in
 * TryInit, VIP data from the VIP list entry for the requested level. It then fills the hero and/or
 * wife view models, builds one ItemVC per reward, and Refresh reads the claim status from the
 * record. OnClick_GetReward sends a claim request for the current style and, on success, floats
 * the rewards and marks them received; it relies on rewards set by an earlier SetData.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 男朋友送礼物、首充礼包与Vip
/// </summary>
[XLua.Hotfix]
public class RoleBonusVC : M4uContextMonoBehaviour
{
    #region 数据绑定属性

    private M4uProperty<bool> bt = new M4uProperty<bool>();

    // 需要绑定的属性：礼包类型（首充还是Vip）
    private M4uProperty<RoleBonusVC.PayStyleEnum> payStyle = new M4uProperty<RoleBonusVC.PayStyleEnum>();

    // 需要绑定的属性：角色カット种类（男还是女）
    private M4uProperty<RoleBonusVC.RoleStyleEnum> roleStyle = new M4uProperty<RoleBonusVC.RoleStyleEnum>();

    // 需要绑定的属性：Vip等级
    private M4uProperty<int> vipLevel = new M4uProperty<int>();

    /// <summary>
    /// Set to the entry's cost minus the record's paySn.
    /// </summary>
    private M4uProperty<int> vipTipValue = new M4uProperty<int>();

    // 需要绑定的属性：领取状态
    private M4uProperty<TaskStatus> status = new M4uProperty<TaskStatus>();

    /// <summary>
    /// True only when the shown VIP level is exactly one above the player's, with level 0 counted
    /// as 1.
    /// </summary>
    private M4uProperty<bool> showVipTip = new M4uProperty<bool>();

    /// <summary>
    /// True when the player's VIP level is above the shown entry's lv.
    /// </summary>
    private M4uProperty<bool> vipTip = new M4uProperty<bool>();

    private M4uProperty<string> vipName = new M4uProperty<string>();

    public HeroVM Hero { get; set; }

    public WifeVM Wifec { get; set; }

    public WifeVM Wife { get; set; }

    public bool BT
    {
        get
        {
            return this.bt.Value;
        }
        set
        {
            this.bt.Value = value;
        }
    }

    /// <summary>
    /// 需要绑定的属性：礼包类型（首充还是Vip）
    /// </summary>
    public RoleBonusVC.PayStyleEnum PayStyle
    {
        get
        {
            return this.payStyle.Value;
        }
        set
        {
            this.payStyle.Value = value;
        }
    }

    /// <summary>
    /// 需要绑定的属性：角色カット种类（男还是女）
    /// </summary>
    public RoleBonusVC.RoleStyleEnum RoleStyle
    {
        get
        {
            return this.roleStyle.Value;
        }
        set
        {
            this.roleStyle.Value = value;
        }
    }

    /// <summary>
    /// Vip等级数据绑定属性
    /// </summary>
    public int VipLevel
    {
        get
        {
            return this.vipLevel.Value;
        }
        set
        {
            this.vipLevel.Value = value;
        }
    }

    // Vip数量差
    public int VipTipValue
    {
        get
        {
            return this.vipTipValue.Value;
        }
        set
        {
            this.vipTipValue.Value = value;
        }
    }

    /// <summary>
    /// 需要绑定的属性：领取状态
    /// </summary>
    public TaskStatus Status
    {
        get
        {
            return this.status.Value;
        }
        set
        {
            this.status.Value = value;
        }
    }

    public bool ShowVipTip
    {
        get
        {
            return this.showVipTip.Value;
        }
        set
        {
            this.showVipTip.Value = value;
        }
    }

    public bool VipTip
    {
        get
        {
            return this.vipTip.Value;
        }
        set
        {
            this.vipTip.Value = value;
        }
    }

    public string VipName
    {
        get
        {
            return this.vipName.Value;
        }
        set
        {
            this.vipName.Value = value;
        }
    }

    #endregion 数据绑定属性

    // 是否已初始化
    private bool inited = false;

    // Vip目录
    private class_Config_VipList_hx.class_Entry_hx vipcfg;

    // 角色ID
    private string roleId = string.Empty;

    // 角色ID
    private string wifeId = string.Empty;

    // 首充数据
    private FirstPayBonus firstPayBonus;

    // 奖励数据
    private List<ThingGroup> rewards;

    // 奖励分配器
    public UIItemAlloter rewardsAlloter;

    // 奖励飘浮
    public RewardRiser rewardRiser;

    // 玩家当前Vip等级
    private int playervipLevel;

    /// <summary>
    /// 尝试初始化
    /// </summary>
    private void TryInit()
    {
        if (!this.inited)
        {
            this.inited = true;
            this.Hero = new HeroVM();
            this.Wife = new WifeVM();
            // Parsed once; later SetData calls reuse the same result.
            this.firstPayBonus = this.ParseFirstPayBonus();
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(PayStyleEnum _payStyle, int _vipLevel = 0)
    {
        this.TryInit();

        this.PayStyle = _payStyle;

        if (this.PayStyle == PayStyleEnum.FirstPay)
        {
            // First payment always shows a hero; VipLevel, VipName and the other VIP values keep
            // whatever an earlier call set.
            this.roleId = this.firstPayBonus.heroId;
            this.rewards = this.firstPayBonus.rewards;
            this.RoleStyle = RoleStyleEnum.Hero;
            this.ShowVipTip = false;
        }
        else 
        {
            vipcfg = ConfigManager.Inst.config_VipList.Find(_vipLevel);
            // Role choice: only menke gives Hero, only wife gives Wife, both give BT with the hero
            // from menke and the wife from wife; if both are empty, RoleStyle and roleId keep
            // their earlier values.
            if (!string.IsNullOrEmpty(vipcfg.menke) && string.IsNullOrEmpty(vipcfg.wife))
            {
                RoleStyle = RoleStyleEnum.Hero;
                roleId = vipcfg.menke;
            }
            else if (!string.IsNullOrEmpty(vipcfg.wife) && string.IsNullOrEmpty(vipcfg.menke))
            {
                RoleStyle = RoleStyleEnum.Wife;
                roleId = vipcfg.wife;
            }
            else if (!string.IsNullOrEmpty(vipcfg.wife) && !string.IsNullOrEmpty(vipcfg.menke))
            {
                RoleStyle = RoleStyleEnum.BT;
                roleId = vipcfg.menke;
                wifeId = vipcfg.wife;
            }

            VipLevel = _vipLevel;
            VipName = ConfigManager.Inst.config_VipList.GetNameByLevel(_vipLevel);
            // e.g. cost 300 with paySn 120 gives 180.
            VipTipValue = vipcfg.cost - RecordManager.rec.chargeMap.paySn;
            rewards = vipcfg.rewards;
            VipTip = RecordManager.rec.vipLevel > vipcfg.lv;

            playervipLevel = RecordManager.rec.vipLevel;
            // Level 0 is treated as 1 here, so a player at 0 and one at 1 both see the tip on the
            // level-2 entry.
            if (playervipLevel == 0)
            {
                playervipLevel = 1;
            }
            if (playervipLevel + 1 == vipcfg.lv)
            {
                ShowVipTip = true;
            }
            else 
            {
                ShowVipTip = false;
            }
        }

        // The final branch covers BT, where both models are filled.
        if (this.RoleStyle == RoleStyleEnum.Hero)
        {
            this.Hero.SetData(this.roleId);
        }
        else if (this.RoleStyle   == RoleStyleEnum.Wife)
        {
            this.Wife.SetData(this.roleId);
        }
        else 
        {
            this.Hero.SetData(this.roleId);
            this.Wife.SetData(wifeId);
        }

        // Earlier items are reset, then one ItemVC is made per reward.
        this.rewardsAlloter.ResetAllItems();
        for (int i = 0; i < this.rewards.Count; i++)
        {
            GameObject go = this.rewardsAlloter.MakeNewItem();
            ItemVC itemVC = go.GetComponent<ItemVC>();
            itemVC.SetData(this.rewards[i]);
        }

        // Status is read last, after PayStyle and VipLevel are set, since Refresh depends on both.
        this.Refresh();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    private void Refresh()
    {
        if (this.PayStyle == PayStyleEnum.FirstPay)
        {
            this.Status = RecordManager.Inst.func_CheckFirstPayFuliAvailable_hx();
        }
        else if(this.PayStyle == PayStyleEnum.VIP)
        {
            this.Status = RecordManager.Inst.func_CheckVIPFuliAvailable_hx(VipLevel);
        }
    }

    /// <summary>
    /// 解析首充数据
    /// </summary>
    private FirstPayBonus ParseFirstPayBonus()
    {
        FirstPayBonus ret = new FirstPayBonus();
        // The constant config evaluates "return DF_FULI_FIST_PAY_REWARD[1]"; slot 1 holds the hero
        // id.
        string strHeroScript = string.Format("return {0}[1]", "DF_FULI_FIST_PAY_REWARD");
        ret.heroId = ConstantConfigManager.Inst.DoString<string>(strHeroScript);
        // 2到6
        for (int i = 2; i <= 6; i++)
        {
            // Slots 2 to 6 each hold an item id and a count, e.g. i = 3 reads [3][1] and [3][2]; a
            // slot with an empty id is skipped, so there are at most five rewards.
            string strItemIdScript = string.Format("return {0}[{1}][1]", "DF_FULI_FIST_PAY_REWARD", i);
            string strNumberScript = string.Format("return {0}[{1}][2]", "DF_FULI_FIST_PAY_REWARD", i);
            string itemId = ConstantConfigManager.Inst.DoString<string>(strItemIdScript);
            if (!string.IsNullOrEmpty(itemId))
            {
                long number = ConstantConfigManager.Inst.DoString<long>(strNumberScript);
                ret.rewards.Add(new ThingGroup(itemId, number));
            }
        }
        return ret;
    }

    #region 数据响应

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void OnClick_GetReward()
    {
        if (this.PayStyle == PayStyleEnum.FirstPay)
        {
            // 首充礼包
            FuliHandler handler = new FuliHandler(FuliHandler.Module.fistChargeReward, 0, (bool success, object ret)=>
            {
                // Only a successful reply changes anything; on failure the status stays as it was.
                if(success)
                {
                    // Cleared first so items from an earlier claim are not floated again.
                    this.rewardRiser.ClearItems();
                    this.rewardRiser.AddThings(this.rewards);
                    this.rewardRiser.Rise();
                    this.Status = TaskStatus.RewardReceived;
                }
            },string.Empty);
            // The callback runs later, when the reply arrives.
            handler.func_Send_hx();
        }
        else if(this.PayStyle == PayStyleEnum.VIP)
        {
            // VIP礼包
            FuliHandler handler = new FuliHandler(FuliHandler.Module.vipReward, this.VipLevel, (bool success, object ret) =>
            {
                if(success)
                {
                    this.rewardRiser.ClearItems();
                    this.rewardRiser.AddThings(this.rewards);
                    this.rewardRiser.Rise();
                    this.Status = TaskStatus.RewardReceived;
                }
            },string.Empty);
            handler.func_Send_hx();
        }
    }

    #endregion 数据响应

    /// <summary>
    /// 首充赠送项
    /// </summary>
    [XLua.Hotfix]
    public class FirstPayBonus
    {
        // 宠物ID
        public string heroId = string.Empty;

        // 剑灵Id
        public string Wifec = string.Empty;

        // 奖励列表
        public List<ThingGroup> rewards = new List<ThingGroup>();
    }

    public enum PayStyleEnum
    {
        FirstPay = 0,
        VIP
    }

    public enum RoleStyleEnum
    {
        Hero = 0,
        Wife,
        /// <summary>
        /// Shows both a hero and a wife.
        /// </summary>
        BT,
    }
}
