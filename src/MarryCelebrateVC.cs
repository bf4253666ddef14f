/*
 * Plays a queue of marriage celebrations, one screen per married child, showing the couple, the
 * player's name, their combined power and the reward items rising in. SetData takes one entry or a
 * list and shows the first. Each click hides the window and, while entries remain, fills in the
 * next one and activates the window again. Clicks within one second of enabling do nothing.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MarryCelebrateVC : M4uContextMonoBehaviour
{
    public RewardRiser riser;

    private bool inited = false;
    /// <summary>
    /// Holds Time.time at the last enable; reactivating for the next entry resets it, so the
    /// one-second guard applies to every screen.
    /// </summary>
    private float enableTime;
    
    public ChildVM Child { get; set; }
    public OthersChildVM OChild { get; set; }

    private M4uProperty<string> myName = new M4uProperty<string>();
    public string MyName
    {
        get
        {
            return myName.Value;
        }
        set
        {
            myName.Value = value;
        }
    }

    public M4uProperty<long> addPower = new M4uProperty<long>();
    public long AddPower
    {
        get
        {
            return addPower.Value;
        }
        set
        {
            addPower.Value = value;
        }
    }

    /// <summary>
    /// One queued celebration: the child id and the reward items, mapped from id to count, which
    /// the riser shows.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    public class CelebrateInfo
    {
        public string childId;
        public Dictionary<string, int> props;
        public CelebrateInfo(string _childId,Dictionary<string,int> _props)
        {
            childId = _childId;
            props = _props;
        }
    }

    private List<CelebrateInfo> needCelebrate = new List<CelebrateInfo>();

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Child = new ChildVM();
            OChild = new OthersChildVM();
        }
    }

    private void OnEnable()
    {
        enableTime = Time.time;
    }

    private void SetContent(CelebrateInfo info)
    {
        TryInit();
        Child.SetData(info.childId);
        var rc_child = RecordManager.Inst.func_FindChild_hx(info.childId);
        OChild.SetData(string.Empty, rc_child.marryInfo);
        MyName = RecordManager.rec.recordName;

        riser.ClearItems();
        riser.AddThings(info.props);

        // The power shown is the child's Power plus the spouse's Power, so 1200 and 800 give 2000.
        AddPower = Child.Power + OChild.Power;
    }

    public void SetData(CelebrateInfo celebrateInfo)
    {
        List<CelebrateInfo> celebrateList = new List<CelebrateInfo>();
        celebrateList.Add(celebrateInfo);
        SetData(celebrateList);
    }

    public void SetData(List<CelebrateInfo> celebrateList)
    {
        // The list is kept as passed, not copied; an empty list leaves both the content and the
        // index from before.
        needCelebrate = celebrateList;
        if (celebrateList.Count > 0)
        {
            SetContent(celebrateList[0]);
            id = 0;
        }
    }

    /// <summary>
    /// Index in needCelebrate of the entry on screen.
    /// </summary>
    private int id;
    public void OnClick()
    {
        if (Time.time - enableTime<1.0f)
        {
            return;
        }
        gameObject.SetActive(false);
        // With three entries, clicks move id from 0 to 1 to 2, and the third click leaves the
        // window hidden.
        if (id < needCelebrate.Count - 1)
        {
            id++;
            SetContent(needCelebrate[id]);
            gameObject.SetActive(true);
        }
    }
}
