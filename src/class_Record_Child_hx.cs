using System;
using UnityEngine;
using UnityEngine.Networking;
using XLua;

[Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class class_Record_Child_hx
{
    /// <summary>
    /// name starts as an empty string and marryInfo as a new object, so a child created with new
    /// has neither set to null.
    /// </summary>
    public string name = string.Empty;
    public string mom; // 母亲
    public int sex; // 性别
    public int mode; // 状态
    public string IDC; // 继承ID
    public long property; // 属性值
    public long force; // 武力值
    public long intelligence; // 智力值
    public long political; // 政治值
    public long charm; // 魅力值
    public string marryId; // 婚姻情况
    public long marryTime; // 婚姻时间
    public int marryTp; // 婚姻方式
    public class_Record_OthersChild_hx marryInfo = new class_Record_OthersChild_hx(); // 他人情报
    public long marryReresh; // 刷新时间

    // 婚姻方式
    public MatchTypeDef matchType
    {
        // matchType, childMode and sexType cast the stored ints straight to enums. A value with no
        // named member still casts without an error.
        get { return (MatchTypeDef)marryTp; }
    }

    #region 状态
    public ChildMode childMode
    {
        get { return (ChildMode)mode; }
    }
    #endregion
    // 性别
    public SexType sexType
    {
        get { return (SexType)sex; }
    }
}
