/*
 * Serializable ranking log row with uid, rank, kingIdc, player name and a long score.
 */
using System;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_GourdinLogEntry_hx
{
    public string uid;
    public int rank;
    public string kingIdc;
    public string recordName;
    public long score;
}
