/*
 * Turns one union log record into display text. SetData sets the id and name, formats the time,
 * clears title and log text, then picks a message by tp. Types 1 to 3 look up the config row named
 * by extra in the build or boss table. Type 4 parses extra as a UnionGroup. Any other tp shows the
 * raw tp and extra.
 */
using XLua;
using M4u;
using UnityEngine;

[Hotfix(HotfixFlag.Stateless)]
public class UnionLogEntryVM : M4uContext
{
    M4uProperty<int> id = new M4uProperty<int>();
    public int Id
    {
        get { return id.Value; }
        set { id.Value = value; }
    }
    M4uProperty<string> playerTitle = new M4uProperty<string>();
    public string PlayerTitle
    {
        get { return playerTitle.Value; }
        set { playerTitle.Value = value; }
    }
    M4uProperty<string> playerName = new M4uProperty<string>();
    public string PlayerName
    {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }
    M4uProperty<string> logText = new M4uProperty<string>();
    public string LogText
    {
        get { return logText.Value; }
        set { logText.Value = value; }
    }
    M4uProperty<string> timeText = new M4uProperty<string>();
    public string TimeText
    {
        get { return timeText.Value; }
        set { timeText.Value = value; }
    }

    public void SetData(int _id, class_Record_UnionLogEntry_hx _logEntry)
    {
        Id = _id;
        PlayerTitle = string.Empty;
        PlayerName = _logEntry.name;
        TimeText = CommonFunctions.MakeDataTimeString(_logEntry.time);
        // LogText starts empty, so a type 1 to 3 record whose extra matches no config row shows no
        // text rather than a stale message.
        LogText = string.Empty;
        if (_logEntry.tp == 1)
        {
            class_Config_UnionBuildTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBuildTable.Find(_logEntry.extra);
            if (entry != null)
            {
                // The build row's name and score are formatted into the message.
                LogText = string.Format("进行了{0}, 获得联盟经验+{1}、联盟财富+{2}、个人贡献+{3}", entry.name, entry.score, entry.score, entry.score);
            }
        }
        else if (_logEntry.tp == 2)
        {
            class_Config_UnionBossTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBossTable.Find(_logEntry.extra);
            if (entry != null)
            {
                LogText = string.Format("击杀了 {0}", entry.name);
            }
        }
        else if (_logEntry.tp == 3)
        {
            class_Config_UnionBossTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_UnionBossTable.Find(_logEntry.extra);
            if (entry != null)
            {
                // Type 3 shows the boss row's level rather than its name.
                LogText = string.Format("开启了{0}级副本", entry.level);
            }
        }
        else if (_logEntry.tp == 4)
        {
            // group starts as member, so an extra that Enum.Parse rejects is logged and the text
            // falls back to the member group's name. Enum.Parse also accepts numeric strings: "1"
            // becomes the UnionGroup value 1 even if no member has that name.
            UnionGroup group = UnionGroup.member;
            try
            {
                group = (UnionGroup)System.Enum.Parse(typeof(UnionGroup), _logEntry.extra);
            }
            catch (System.Exception)
            {
                Debug.LogErrorFormat("exceptional value : {0}", _logEntry.extra);
            }
            string groupName = ConfigManager.Inst.GetUnionGroupName(group);
            LogText = string.Format("成为了{0}", groupName);
        }
        else
        {
            // Unhandled types still produce a line, showing tp and extra as they are.
            LogText = string.Format("未知日志 tp={0}, extra={1}", _logEntry.tp, _logEntry.extra);
        }
    }

}
