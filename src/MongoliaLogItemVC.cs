/*
 * Row view for one entry in the Mongolia log: rank number, player, boss, item and king names are
 * M4u properties, each read and written through a wrapper property over its Value. MongoliaLogVC
 * creates and fills one of these rows per rank entry.
 */
using M4u;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MongoliaLogItemVC : M4uContextMonoBehaviour {
    
    /// <summary>
    /// Holds the 1-based display rank; MongoliaLogVC sets it to entry.rank + 1.
    /// </summary>
    public M4uProperty<int> id = new M4uProperty<int>();
    
    public M4uProperty<string> playerName = new M4uProperty<string>();
    
    public M4uProperty<string> bossName = new M4uProperty<string>();
    
    /// <summary>
    /// Filled straight from the entry's itemName, with no config lookup.
    /// </summary>
    public M4uProperty<string> itemName = new M4uProperty<string>();
    
    public M4uProperty<string> kingName = new M4uProperty<string>();
    #region property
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
    public string ItemName
    {
        get { return itemName.Value; }
        set { itemName.Value = value; }
    }
    public string KingName
    {
        get { return kingName.Value; }
        set { kingName.Value = value; }
    }
    #endregion

    #region life cycle
    #endregion

    #region bus event
    #endregion
    #region function
    #endregion

}
