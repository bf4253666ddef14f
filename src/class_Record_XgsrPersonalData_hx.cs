using System;
using System.Collections.Generic;
using XLua;

//weapon bag and weapon status
[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_XgsrPersonalData_hx
{
    public string event_id; //后端协议中无这个key，by client自定义
    public long shop_refresh;   //商店刷新时间
    public long token;          //玩家当前token值
    public Dictionary<string, int> token_buy_times;      //玩家购买token统计，以及玩家购买道具统计
    /// <summary>
    /// Index i is weapon slot i+1.
    /// </summary>
    public int[] weapon_bag;    //array index represent weapon positions (index+1)
    public int[] weapon_buy_times;
    public int got_prank_reward;
    public int got_urank_reward;
    public long event_start_ts;
    public int currentWeaponIndex;
    /// <summary>
    /// Four slots by default, which sets the expected size of the weapon arrays.
    /// </summary>
    public int weapon_number = 4;//number of weapon slots
};
