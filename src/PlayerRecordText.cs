/*
 * Label that shows one chosen field of the player record, optionally through a format string. It
 * subscribes to record changes from Awake until OnDestroy, so it updates even while inactive, and
 * it also updates on each enable. Copper, gold, food and soldier counts are shortened with the
 * billion mode, and the title comes from the level table.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlayerRecordText : MonoBehaviour
{
    Text text;

    public enum RecordItem
    {
        RecordId,
        RecordName,
        GuanZhi,
        Power,
        Force,
        Intelligence,
        Political,
        Charm,
        Copper,
        Gold,
        Food,
        Soldier,
        HeroNumber,
    }

    /// <summary>
    /// Selects which record field this label shows; a value with no case leaves the text empty.
    /// </summary>
    public RecordItem recordItem;

    /// <summary>
    /// Used with string.Format and the value as {0}; an empty format shows the value as is.
    /// </summary>
    public string format;


	// Use this for initialization
	void Awake () {
        text = GetComponent<Text>();
        RecordManager.Inst.onRecordChange += UpdateText;
	}

    private void OnDestroy()
    {
        RecordManager.Inst.onRecordChange -= UpdateText;
    }

    private void OnEnable()
    {
        UpdateText();
	}

    private void UpdateText()
    {
        string str = string.Empty;
        class_PlayerRecord_Main_hx rec = RecordManager.Inst.playerRecord;

        // With no record the label keeps whatever text it already had.
        if(rec == null)
        {
            return;
        }

        // Looked up on every update, but only the GuanZhi case reads it.
        class_Config_PlayerLevelEntry_hx cfgPlayerLevel = ConfigManager.Inst.FindPlayerLevel(rec.guanzhiLevel);

        switch (recordItem)
        {
            case RecordItem.RecordId:
                str = rec.recordId;
                break;
            case RecordItem.RecordName:
                str = rec.recordName;
                break;
            case RecordItem.GuanZhi:
                
                str = cfgPlayerLevel.level_name;
                break;
            case RecordItem.Force:
                str = rec.force.ToString();
                break;
            case RecordItem.Intelligence:
                str = rec.intelligence.ToString();
                break;
            case RecordItem.Political:
                str = rec.political.ToString();
                break;
            case RecordItem.Charm:
                str = rec.charm.ToString();
                break;
            case RecordItem.Power:
                str = rec.power.ToString();
                break;
            case RecordItem.Soldier:
                str = CommonFunctions.MakeShortNumberString(rec.soldier, CommonFunctions.ShortMode.Billion);
                break;
            case RecordItem.Copper:
                str = CommonFunctions.MakeShortNumberString(rec.copper, CommonFunctions.ShortMode.Billion);
                break;
            case RecordItem.Gold:
                str = CommonFunctions.MakeShortNumberString(rec.gold, CommonFunctions.ShortMode.Billion);
                break;
            case RecordItem.Food:
                str = CommonFunctions.MakeShortNumberString(rec.food, CommonFunctions.ShortMode.Billion);
                break;
            case RecordItem.HeroNumber:
                str = rec.heroMap.Count.ToString();
                break;
            default:
                break;
        }

        if (format != string.Empty)
        {
            text.text = string.Format(format, str);

        }
        else
        {
            text.text = str;

        }
    }
}
