/*
 * Serializable start, close and end timestamps for an event, each starting at 0.
 */
using System;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_XgsrEventTime_hx
{
    public long start_ts = 0;
    public long close_ts = 0;
    public long end_ts = 0;
};
