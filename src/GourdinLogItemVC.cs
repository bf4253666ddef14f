/*
 * Row view for one entry in the Gourdin damage log: rank number, player, boss, damage and king
 * name are M4u properties, each read and written through a wrapper property over its Value.
 * GourdinLogVC creates and fills one of these rows per ranking entry.
 */
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class GourdinLogItemVC : M4uContextMonoBehaviour {
    
    /// <summary>
    /// Holds the 1-based display rank; GourdinLogVC sets it to entry.rank + 1.
    /// </summary>
    public M4uProperty<int> id = new M4uProperty<int>();
    
    public M4uProperty<string> playerName = new M4uProperty<string>();
    
    public M4uProperty<string> bossName = new M4uProperty<string>();
    
    /// <summary>
    /// A long, so it can hold the entry's score as GourdinLogVC copies it in.
    /// </summary>
    public M4uProperty<long> damage = new M4uProperty<long>();
    
    public M4uProperty<string> kingName = new M4uProperty<string>();
    #region property
    public string KingName
    {
        get { return kingName.Value; }
        set { kingName.Value = value; }
    }
    public int Id
    {
        get { return id.Value; }
        set { id.Value = value; }
    }
    public string PlayerName
    {
        get { return playerName.Value; }
        set { playerName.Value = value; }
    }
    public string BossName
    {
        get { return bossName.Value; }
        set { bossName.Value = value; }
    }
    public long Damage
    {
        get { return damage.Value; }
        set { damage.Value = value; }
    }
    #endregion

    #region life cycle
    #endregion

    #region bus event
    #endregion

    #region function
    #endregion

}
