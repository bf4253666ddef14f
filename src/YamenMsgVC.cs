using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The yamen screen's message view, hidden when the yamen screen opens: one text line per message of
/// the tab chosen, the attacks on the player's heroes (defend), the yamen's battle log (log) or the
/// player's foes (foe). A line's player can be fought back (fuchou) or hunted (zhuisha), and a
/// player found by id (search) challenged (tiaozhan), with a hero picked from the hero list.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenMsgVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    public InputField searchInput;

    /// <summary>
    /// The uid of the player of each line shown.
    /// </summary>
    List<string> uids = new List<string>();
    string foundUid = string.Empty;

    M4uProperty<string> foundName = new M4uProperty<string>();

    /// <summary>
    /// The name of the player the search found.
    /// </summary>
    public string FoundName
    {
        get { return foundName.Value; }
        set { foundName.Value = value; }
    }

    void OnEnable()
    {
        OnClick_Defend();
    }

    void Send(YamenHandler.Module module, string userId, YamenHandler.Delegate del)
    {
        if (RecordManager.rec == null)
        {
            return;
        }
        YamenHandler handler = new YamenHandler(module, string.Empty, userId, string.Empty, string.Empty, (success, retBody) =>
        {
            if (success && retBody != null)
            {
                del(success, retBody);
            }
        });
        handler.func_Send_hx();
    }

    void AddLine(string uid, string text)
    {
        uids.Add(uid);
        alloter.MakeNewItemAndGetComponent<Text>().text = text;
    }

    void AddLine(YamenHandler.class_RetBody_DefenseMsg_hx msg)
    {
        AddLine(msg.uid, string.Format("{0} 击败{1}人 积分{2}", msg.name, msg.kill, msg.score));
    }

    void ClearLines()
    {
        uids.Clear();
        alloter.ResetAllItems();
    }

    public void OnClick_Defend()
    {
        Send(YamenHandler.Module.defend, string.Empty, (success, retBody) =>
        {
            ClearLines();
            foreach (YamenHandler.class_RetBody_DefenseMsg_hx msg in ((Dictionary<string, YamenHandler.class_RetBody_DefenseMsg_hx>)retBody).Values)
            {
                AddLine(msg);
            }
        });
    }

    public void OnClick_Log()
    {
        Send(YamenHandler.Module.log, string.Empty, (success, retBody) =>
        {
            ClearLines();
            foreach (YamenHandler.class_RetBody_DefenseMsg_hx msg in (List<YamenHandler.class_RetBody_DefenseMsg_hx>)retBody)
            {
                AddLine(msg);
            }
        });
    }

    public void OnClick_Foe()
    {
        Send(YamenHandler.Module.foe, string.Empty, (success, retBody) =>
        {
            ClearLines();
            foreach (YamenHandler.class_RetBody_EnemyMsg_hx foe in ((Dictionary<string, YamenHandler.class_RetBody_EnemyMsg_hx>)retBody).Values)
            {
                AddLine(foe.uid, string.Format("{0} 势力{1} 积分{2}", foe.name, foe.power, foe.score));
            }
        });
    }

    /// <summary>
    /// 复仇: fights back the player of the line at index.
    /// </summary>
    public void OnClick_Revenge(int index)
    {
        CommonObjects.Inst.yamen.Component.heroList.Show(YamenHandler.Module.fuchou, uids[index]);
    }

    /// <summary>
    /// 追杀: hunts the player of the line at index.
    /// </summary>
    public void OnClick_Hunt(int index)
    {
        CommonObjects.Inst.yamen.Component.heroList.Show(YamenHandler.Module.zhuisha, uids[index]);
    }

    /// <summary>
    /// Looks up the player whose id is typed in.
    /// </summary>
    public void OnClick_Search()
    {
        Send(YamenHandler.Module.search, searchInput.text, (success, retBody) =>
        {
            YamenHandler.class_RetBody_HuntSearch_hx found = (YamenHandler.class_RetBody_HuntSearch_hx)retBody;
            foundUid = found.uid;
            FoundName = found.recordName;
        });
    }

    /// <summary>
    /// 挑战: challenges the player the search found.
    /// </summary>
    public void OnClick_Challenge()
    {
        CommonObjects.Inst.yamen.Component.heroList.Show(YamenHandler.Module.tiaozhan, foundUid);
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
