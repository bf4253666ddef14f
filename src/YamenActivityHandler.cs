using System;
using XLua;

/// <summary>
/// Cross-server (KF) yamen activity requests. Only the defence message kept in RecordManager is
/// declared so far; it has the shape of YamenHandler's.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class YamenActivityHandler : HttpRequestHandler
{
    public override string subAddress { get { return "yamenactivity"; } }

    [Serializable]
    [Hotfix(HotfixFlag.Stateless)]
    public class class_RetBody_DefenseMsg_hx
    {
        public string hero = string.Empty;
        public string uid = string.Empty;
        public string name = string.Empty;
        public int all;
        public int mode;
        public long score;
        public int kill;
        public string result;
        public long time;
    }
}
