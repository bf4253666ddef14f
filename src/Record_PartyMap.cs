/*
 * Holds the party feature's records as plain serializable data: a party entity summary, the
 * player's overall party state (Record_PartyMap), and single party instances with their seat
 * lists. Record_PartyMap keeps the refresh time, the player's own instances, opening info,
 * counters, store entries and visitors keyed by string. Its only behaviour is ChangeStoreStatus,
 * which overwrites one store entry's status by list index. class_Record_PartyInst_hx adds
 * IsPublic, which reads its show flag. Its nested seat type is also reused by
 * class_Record_PartyEnd_hx for end-of-party results.
 */
using System;
using System.Collections.Generic;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_PartyEntity_hx
{
    //共有欄位
    public long uid;    //唯一Id    
    public string name;   //創建者 recordName
    public int show;
    public int up;
    public int score;     //場次最大積分
    public long time;
}

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Record_PartyMap
{
    // 場次刷新時間 
    public long refresh;

    // 我的場次資訊
    public List<class_Record_PartyInst_hx> myparty;

    // 場次開局資訊   
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_Open_hx
    {
        public long time;
        public int up;
        public int show;
    }
    public class_Open_hx open;

    // 聚义次数
    public int times;

    // 聚義積分  
    public int score;

    // 個人積分   
    public int integral;
    public int rtimes; // 聚义刷新次数
    public long day;   // 当前的一天

    // 聚义商店
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_StoreItem_hx
    {
        public int status;      //购买状态
        public string id;       //对应聚义商店的配表Id
        public int per;         //对应限购次数
    }
    public List<class_StoreItem_hx> store;
    public void ChangeStoreStatus(int _cfgIdx, int _newValue)
    {
        // The index goes straight into the list, so it must lie in 0..store.Count-1 or an
        // ArgumentOutOfRangeException is thrown. The entry is a class and is changed in place, so
        // every holder of that entry sees the new status.
        store[_cfgIdx].status = _newValue;
    }

    //访客列表entry
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_VisitorEntry_hx
    {
        public string recordName;   //玩家名来源
        public string iconId;       //头像来源
        public int score;           //聚义中获得的个人积分
        public int guanzhiLevel;    //玩家官职等级
        public long time;           //发起聚义的时间 result.time
    }
    /// <summary>
    /// Keyed by string, so there is at most one visitor entry per key.
    /// </summary>
    public Dictionary<string, class_VisitorEntry_hx> visitor;

}

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_PartyInst_hx
{
    // 個人場次

    public string uid;    // 唯一Id
    public string name;   // 創建者 
    public int show;
    public int foes;
    public int integral;
    public int up;
    public int score;    // 場次積分
    public long time;

    public bool IsPublic
    {
        // Only the exact value 1 counts as public; 0, 2 or any negative value reads as not public.
        get { return show == 1; }
    }

    // 玩家列表
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_SeatInfo_hx
    {
        public string cost;            //额外金币或铜码花费
        public int add;                 //新加入
        public int guanzhiLevel;       //官位等级
        public string iconId;          //人物头像
        public string recordName;      //创建名称
        public int score;               //当前分数     
        public long time;              //最后更新时间 
        public string uid;
    }

    public Dictionary<string, int> joinUid;

    /// <summary>
    /// Seat entries for this instance; the same seat type is used for the joinMap of
    /// class_Record_PartyEnd_hx.
    /// </summary>
    public List<class_SeatInfo_hx> joinMap;   // 玩家列表
    public int joins;
}
