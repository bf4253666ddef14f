/*
 * Serializable activity task map: an array of tasks, each with start, end and type, plus the map's
 * own finish, open and id values.
 */
using System;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_ActivityTaskMap_hx
{
    public class_Task_hx[] list;
    public long finish;
    public long open;
    public string id;

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class class_Task_hx
    {
        public long start;
        public long end;
        public int type;
    }
}
