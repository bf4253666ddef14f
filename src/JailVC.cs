/*
 * Drives the jail screen. On enable it fills the prisoner navigation from the record's jail list,
 * copies fame, prisoner count, HP and name into bound properties, and opens the unlock panel if a
 * current prisoner config was found. A punish click checks the prisoner count and the fame cost,
 * then masks the buttons and sends a request in normal or one-key mode. The reply's rewards become
 * name/amount pairs for the hit animation. When the animation ends, the mask is lifted and the
 * state is re-read, and a changed prisoner name reopens the unlock panel.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// Awake hooks its end callback to OnAnimEnd, so every punish animation ends by refreshing this
    /// screen.
    /// </summary>
    public JailHitAnimController animController;
    public JailNavController nav;

    //逗趣显示
    public GameObject enemyBark;
    public GameObject hitTip;

    public JailUnlockPrisonerVC unlockPrisoner;
    public JailPrisonerDetailVC prisonerDetail;
    /// <summary>
    /// Blocks further punish clicks from the moment a request is sent until OnAnimEnd hides it; it
    /// is also hidden on each enable.
    /// </summary>
    public GameObject buttonMask;

    /// <summary>
    /// Chooses between the one-key and the single punish module when sending; it is reset to off on
    /// each enable.
    /// </summary>
    public Toggle onekeyToggle;

    public UIItemAlloter buttonAlloter;

    #region 属性
    //最大犯人数量
    public M4uProperty<int> maxPrisonerNumber = new M4uProperty<int>();
    public int MaxPrisonerNumber
    {
        get
        {
            return maxPrisonerNumber.Value;
        }
        set
        {
            maxPrisonerNumber.Value = value;
        }
    }

    //当前犯人数量
    public M4uProperty<int> prisonerNumber = new M4uProperty<int>();
    public int PrisonerNumber
    {
        get
        {
            return prisonerNumber.Value;
        }
        set
        {
            prisonerNumber.Value = value;
        }
    }

    //犯人说话
    public M4uProperty<string> prisonerBark = new M4uProperty<string>();
    public string PrisonerBark
    {
        get { return prisonerBark.Value; }
        set { prisonerBark.Value = value; }
    }


    //犯人HP
    public M4uProperty<int> prisonerHP = new M4uProperty<int>();
    public int PrisonerHP
    {
        get { return prisonerHP.Value; }
        set { prisonerHP.Value = value; }
    }

    //犯人最大HP
    public M4uProperty<int> prisonerMaxHP = new M4uProperty<int>();
    public int PrisonerMaxHP
    {
        get { return prisonerMaxHP.Value; }
        set { prisonerMaxHP.Value = value; }
    }


    //煞气
    public M4uProperty<int> fame = new M4uProperty<int>();
    public int Fame
    {
        get { return fame.Value; }
        set { fame.Value = value; }
    }

    //煞气上限 
    public M4uProperty<int> maxFame = new M4uProperty<int>();
    public int MaxFame
    {
        get { return maxFame.Value; }
        set { maxFame.Value = value; }
    }

    //煞气增长
    public M4uProperty<int> fameProduce = new M4uProperty<int>();
    public int FameProduce
    {
        get { return fameProduce.Value; }
        set { fameProduce.Value = value; }
    }


    //犯人名字
    public M4uProperty<string> prisonerName = new M4uProperty<string>();
    public string PrisonerName
    {
        get { return prisonerName.Value; }
        set { prisonerName.Value = value; }
    }

    //是否显示犯人
    private M4uProperty<bool> showLivePrisoner = new M4uProperty<bool>();
    public bool ShowLivePrisoner
    {
        get { return showLivePrisoner.Value; }
        set { showLivePrisoner.Value = value; }
    }

    //是否显示一键
    private M4uProperty<bool> showOneKey = new M4uProperty<bool>();
    public bool ShowOneKey
    {
        get { return showOneKey.Value; }
        set { showOneKey.Value = value; }
    }
    #endregion

    private void Awake()
    {
        animController.onAnimEnd = OnAnimEnd;

    }

    private void OnDestroy()
    {
    }

    private void ShowTip()
    {
        if(hitTip != null)
            hitTip.SetActive(true);
    }

    private void OnEnable()
    {
        enemyBark.gameObject.SetActive(false);
        prisonerDetail.gameObject.SetActive(false);
        buttonMask.SetActive(false);
        nav.InitPrisonerList(
            RecordManager.rec.jailMap.List
            );

        // The one-key option appears only when the jail list holds four or more entries, for
        // example 4 entries shows it and 3 hides it.
        ShowOneKey = RecordManager.rec.jailMap.List.Count >= 4;
        onekeyToggle.isOn = false;

        //Refresh对prisonerCfg进行赋值,需要先加上这一行
        Refresh();

        if(prisonerCfg != null)
        {
            unlockPrisoner.SetData(prisonerCfg.prisoner_id);
            unlockPrisoner.gameObject.SetActive(true);
        }
    }

    // 添加随机犯人对话
    private string RandomPrisonSpeak()
    {
        class_Config_PrisonSpeakTable_hx.Entry[] speaks = ConfigManager.Inst.config_PrisonSpeakTable.array;
        string speakStr = string.Empty;
        if (speaks != null && speaks.Length > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so the index stays within 0
            // to Length - 1; an empty or missing table yields an empty string.
            speakStr = speaks[UnityEngine.Random.Range(0, speaks.Length)].speak;
        }
        return speakStr;
    }

    /// <summary>
    /// Set by Refresh to the config of the prisoner at the check index, or to null when none is
    /// left; the punish cost check and the unlock panel read it.
    /// </summary>
    private class_Config_PrisonerTable_hx.Entry prisonerCfg;

    /// <summary>
    /// Returns true only when the record has a non-empty jail list and the resulting PrisonerName
    /// differs from the one before the call; with no record it changes nothing and returns false.
    /// </summary>
    bool Refresh()
    {
        bool hasNewPrisoner = false;
        if (RecordManager.Inst.playerRecord == null)
        {
            return hasNewPrisoner;
        }

        string oldPrisonerName = PrisonerName;
        RecordJailMap jail = RecordManager.Inst.playerRecord.jailMap;
        if (jail != null && jail.List.Count > 0)
        {
            Fame = jail.fame;
            MaxFame = jail.fameUp;
            // Integer division, so a fameUp of 15 shows a production of 7.
            FameProduce = jail.fameUp / 2;
            MaxPrisonerNumber = jail.List.Count;
            //犯人索引位置检查
            int leftNumber = jail.List.Count - jail.check;
            if (jail.hp <= 0)
            {
                leftNumber--;
            }

            if (leftNumber > 0)
            {
                // The check value doubles as the list index of the current prisoner.
                string prisonerId = jail.List[jail.check];
                prisonerCfg = ConfigManager.Inst.FindPrisoner(prisonerId);
                PrisonerNumber = leftNumber;
                PrisonerBark = RandomPrisonSpeak();
                PrisonerHP = jail.hp;
                PrisonerMaxHP = jail.up;
                PrisonerName = prisonerCfg.name;
                ShowLivePrisoner = true;
                nav.SetCurrent(jail.check);
            }
            else
            {
                // PrisonerName is left as it was here, so emptying the jail never reports a new
                // prisoner.
                prisonerCfg = null;
                PrisonerNumber = 0;
                ShowLivePrisoner = false;
                nav.SetCurrent(-1);
            }

            // New prisoners are detected by name alone, so two prisoners in a row with the same
            // name are not reported.
            if (PrisonerName != oldPrisonerName)
            {
                hasNewPrisoner = true;
            }
        }
        return hasNewPrisoner;
    }

    private void Update()
    {

    }

    public void OnClick_Punish()
    {
        if (PrisonerNumber <= 0)
        {
            MessageVC.Show("已经没有犯人了");
            return;
        }

        //煞气不足  执行下一次惩罚需要消耗煞气  
        //当前煞气值 必须不小于 执行需要消耗的煞气值
        if (Fame < prisonerCfg.use) {
            MessageVC.Show("煞气不足!");
            return;
        }
        // The mask stays up until the animation end callback, so a reply that never reaches the
        // animation leaves it up.
        buttonMask.SetActive(true);
        // The callback ignores the success flag and plays whenever animController exists; the
        // reward list passed on is null when the reply carries no reward.
        JailHandler hr = new JailHandler(onekeyToggle.isOn ? JailHandler.Module.onekey : JailHandler.Module.punish, (success, reward) =>
        {
            if (animController != null)
            {
                List<KeyValuePair<string, int>> getRewards = ParseReward(reward);
                

                hitTip.gameObject.SetActive(false);
                animController.Play(false, getRewards);
            }
        });
        hr.func_Send_hx();
        
    }

    private void OnAnimEnd()
    {
        buttonMask.SetActive(false);

        if(Refresh())
        {
            unlockPrisoner.SetData(prisonerCfg.prisoner_id);
            unlockPrisoner.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns null for a null reward; otherwise resources with positive amounts come first, cast
    /// from long to int, followed by every prop entry as given.
    /// </summary>
    private List<KeyValuePair<string,int>> ParseReward(class_RewardRet_hx reward)
    {
        List<KeyValuePair<string, int>> list = new List<KeyValuePair<string, int>>();
        if(reward == null)
        {
            return null;
        }

        if(reward.resource != null)
        {
            foreach(KeyValuePair<string, long> res in reward.resource)
            {
                AddResource(ref list, res.Key, (int)res.Value);
            }
        }

        if(reward.props != null)
        {
            foreach(KeyValuePair<string, int> prop in reward.props)
            {
                list.Add(new KeyValuePair<string, int>(prop.Key, prop.Value));
            }
        }

        return list;
    }

    /// <summary>
    /// Drops zero and negative amounts, so a resource of 0 never reaches the animation list.
    /// </summary>
    private void AddResource(ref List<KeyValuePair<string,int>> list, string name, int value)
    {
        if(value > 0)
        {
            list.Add(new KeyValuePair<string, int>(name, value));
        }
    }
}
