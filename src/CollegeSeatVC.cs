/*
 * Drives one college seat. It loads the seat record by index, shows its status and hero picture,
 * counts down the study time each frame, and on tap either opens the hero picker or claims the
 * finished reward. When the countdown runs out it marks the record Completed locally and forces a
 * record refresh. Vacant seats register themselves in the college view's collegeSeat list each
 * time data is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;
using XLua;

[Hotfix]
public class CollegeSeatVC : M4uContextMonoBehaviour
{
    public M4uProperty<class_Record_CollegeSeat_hx.CollegeSeatStatus> status = new M4uProperty<class_Record_CollegeSeat_hx.CollegeSeatStatus>();


    public M4uProperty<Sprite> heroImage = new M4uProperty<Sprite>();

    public M4uProperty<string> countDown = new M4uProperty<string>();

    public class_Record_CollegeSeat_hx.CollegeSeatStatus Status
    {
        get
        {
            return status.Value;
        }
        set
        {
            status.Value = value;
        }
    }

    public Sprite HeroImage
    {
        get
        {
            return heroImage.Value;
        }
        set
        {
            heroImage.Value = value;
        }
    }

    public string CountDown
    {
        get
        {
            return countDown.Value;
        }
        set
        {
            countDown.Value = value;
        }
    }

    bool inited = false;
    void TryInit()
    {
        if (!inited)
        {
            inited = true;
        }
    }

    private int seatId;

    public class_Record_CollegeSeat_hx seatRec;//服务器下发的静态数据
    long lastUpdateTime = 0;
    public RewardRiser rewardRiser;

    /// <summary>
    /// Study length in seconds: 3 * 3600 = 10800, counted from seatRec.time.
    /// </summary>
    private int seatUseTime = 3 * 3600;

    private void OnDestroy()
    {

    }

    public void On_Click_OneKey()
    {
        if (Status == class_Record_CollegeSeat_hx.CollegeSeatStatus.Vacant)
        {
            CommonObjects.Inst.college.Component.collegeSeat.Add(this);
        }      
    }
    private void Awake()
    {
        TryInit();
    }

    public void func_SetData_hx(int _seatId)
    {
        seatId = _seatId;
        func_Refresh_hx();

        // Runs after every data set; each call adds a vacant seat to the list again, and the list
        // is only emptied in CollegeVC.OnDisable.
        On_Click_OneKey();
    }

    public void func_Refresh_hx()
    {
        seatRec = RecordManager.Inst.func_FindSeatRec_hx(seatId);

        Status = seatRec.seatStatus;


        //武将
        if (Status != class_Record_CollegeSeat_hx.CollegeSeatStatus.Vacant)
        {
            var hero = ConfigManager.Inst.FindHero(seatRec.id);
            if(hero != null)
            {
                HeroImage = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.heroDrawPath, hero.member_draw));
            }
          
        }

    }

    public void Update()
    {
        long serverTime = NetConfigManager.Inst.SimServerTime;

        long start = seatRec.time;
        long end = start + seatUseTime;
        // Remaining seconds. For example, start 1000 and server time 5000 give end 11800 and span
        // 6800, shown as 01:53:20.
        long span = end - serverTime;
        if(seatRec.seatStatus == class_Record_CollegeSeat_hx.CollegeSeatStatus.InProgress)
        {   //变化                   
            int hour = (int)span / 3600;
            int min = ((int)span % 3600) / 60;
            int seco = (int)span % 60;
            CountDown = string.Format("{0:00}:{1:00}:{2:00}", hour, min, seco);
            // When time is up the local record is switched to Completed so the seat can be claimed
            // right away, and later frames stop counting because the InProgress check above no
            // longer holds.
            if (span <= 0)
            {           
                seatRec.seatStatus = class_Record_CollegeSeat_hx.CollegeSeatStatus.Completed;
                Status = seatRec.seatStatus;
                RecordManager.Inst.func_UpdateRecord_hx();//由于本地陪马上发送完成请求，强制刷新
            }
        }
    }

    public void OnClick()
    {

        if (Status == class_Record_CollegeSeat_hx.CollegeSeatStatus.Vacant)
        {//打开席位
            CommonObjects.Inst.college.Component.heroList.gameObject.SetActive(true);
            CommonObjects.Inst.college.Component.heroList.func_SetData_hx(seatId);
        }
        else if (Status == class_Record_CollegeSeat_hx.CollegeSeatStatus.Completed)
        {   //领取
            // The claim request uses the hero id stored in the seat record.
            CollegeHandler handler = new CollegeHandler(CollegeHandler.Module.complete, seatId, seatRec.id, delegate (bool success, CollegeHandler.class_RetBody_hx ret)
            {
                if (success)
                {
                    if (ret.LuckReward != null)
                    {
                        CommonObjects.Inst.miracleNotice.Component.Show(class_Config_GodSign_hx.GodSignType.College);
                    }
                    // The reward dictionary's values are copied into a list, and only the first
                    // one is shown.
                    List<CollegeHandler.class_RetBody_hx.HeroReward> rewards = new List<CollegeHandler.class_RetBody_hx.HeroReward>(ret.reward.Values);
                    //展示奖励
                    if (rewards.Count > 0)
                    {
                        ShowReward(rewards[0]);
                    }
                    //刷新座位
                    func_Refresh_hx();
                }

            });
            handler.func_Send_hx();
        }
    }



    public void ShowReward(CollegeHandler.class_RetBody_hx.HeroReward reward)
    {
        // Each experience type is added only when it is positive; Rise is called even if neither
        // was added.
        if (reward.bookExp > 0 )
        {
            rewardRiser.AddThing(TextRes.Get("ResName_BookExp"), reward.bookExp);
        }
        if (reward.skillExp > 0)
        {
            rewardRiser.AddThing(TextRes.Get("ResName_SkillExp"), reward.skillExp);
        }
        rewardRiser.Rise();
    }
}
