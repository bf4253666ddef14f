/*
 * On each enable, refreshes the player view model, copies its promotion availability into a bound
 * flag, and sets the max-title flag from the record's guanzhi level.
 */
using UnityEngine;
using UnityEngine.UI;

using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlayerInfoVC : M4uContextMonoBehaviour
{
    public PlayerVM Player
    {
        get;
        set;
    }

    private M4uProperty<bool> promotionNotice = new M4uProperty<bool>();
    public bool PromotionNotice
    {
        get { return promotionNotice.Value; }
        set { promotionNotice.Value = value; }
    }

    private M4uProperty<bool> isMaxTitle = new M4uProperty<bool>();
    public bool IsMaxTitle
    {
        get { return isMaxTitle.Value; }
        set { isMaxTitle.Value = value; }
    }


    private void Awake()
    {
        Player = new PlayerVM();
    }

    private void OnEnable()
    {
        Player.OnChange();
        PromotionNotice = Player.PromotionAvailable;

        int id = RecordManager.Inst.playerRecord.guanzhiLevel;
        var cfg = ConfigManager.Inst.config_PlayerLevelTable;
        int maxId = cfg.maxPlayerLevel;
        // The flag is true at or above the table's maximum, for example a maximum of 20 marks
        // level 20 as the top title.
        IsMaxTitle = id >= maxId;
    }
}
