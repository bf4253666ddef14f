/*
 * Holds a killer name and a player count as M4u bindable properties, each read and written through
 * a wrapper property over its Value.
 */
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GourdinDeadReportVC : M4uContextMonoBehaviour {
    
    /// <summary>
    /// A public field so M4u bindings can reach it; Killer is only a typed accessor over its Value.
    /// </summary>
    public M4uProperty<string> killer = new M4uProperty<string>();
    
    public M4uProperty<int> playerNumber = new M4uProperty<int>();
    #region property
    public string Killer
    {
        get { return killer.Value; }
        set { killer.Value = value; }
    }
    public int PlayerNumber
    {
        get { return playerNumber.Value; }
        set { playerNumber.Value = value; }
    }
    #endregion

    #region life cycle
    #endregion

    #region bus event
    #endregion

    #region function
    #endregion

}
