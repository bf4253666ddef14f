/*
 * A popup for the outcome of one yamen battle. It shows the win flag, the score, book exp and
 * green gains, the streak, and each side's damage and crit. Two SetData overloads take the normal
 * and the cross-server battle reply and copy the same fields, while both damages, the enemy name
 * and the streak come from the caller. Clicking runs the stored callback and then hides the popup;
 * YamenBattleVC uses that callback to chain its follow-up windows.
 */
using M4u;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenBattleResultVC : M4uContextMonoBehaviour
{
    public delegate void Delegate();
    private Delegate del = null;
    public GameObject content;
    public M4uProperty<bool> isWin = new M4uProperty<bool>();
    public bool IsWin
    {
        get
        {
            return isWin.Value;
        }
        set
        {
            isWin.Value = value;
        }
    }

    /// <summary>
    /// Score, BookExp and Blood show the gains in ret.add; Blood is taken from add.green.
    /// </summary>
    public M4uProperty<int> score = new M4uProperty<int>();
    public int Score
    {
        get
        {
            return score.Value;
        }
        set
        {
            score.Value = value;
        }
    }
    public M4uProperty<int> bookExp = new M4uProperty<int>();
    public int BookExp
    {
        get
        {
            return bookExp.Value;
        }
        set
        {
            bookExp.Value = value;
        }
    }
    public M4uProperty<int> blood = new M4uProperty<int>();
    public int Blood
    {
        get
        {
            return blood.Value;
        }
        set
        {
            blood.Value = value;
        }
    }
    public M4uProperty<int> streak = new M4uProperty<int>();
    public int Streak
    {
        get
        {
            return streak.Value;
        }
        set
        {
            streak.Value = value;
        }
    }

    public M4uProperty<string> playerName = new M4uProperty<string>();
    public string PlayerName
    {
        get
        {
            return playerName.Value;
        }
        set
        {
            playerName.Value = value;
        }
    }
    public M4uProperty<long> playerDamage = new M4uProperty<long>();
    public long PlayerDamage
    {
        get
        {
            return playerDamage.Value;
        }
        set
        {
            playerDamage.Value = value;
        }
    }
    public M4uProperty<int> playerCrit = new M4uProperty<int>();
    public int PlayerCrit
    {
        get
        {
            return playerCrit.Value;
        }
        set
        {
            playerCrit.Value = value;
        }
    }

    public M4uProperty<string> enemyName = new M4uProperty<string>();
    public string EnemyName
    {
        get
        {
            return enemyName.Value;
        }
        set
        {
            enemyName.Value = value;
        }
    }
    public M4uProperty<long> enemyDamage = new M4uProperty<long>();
    public long EnemyDamage
    {
        get
        {
            return enemyDamage.Value;
        }
        set
        {
            enemyDamage.Value = value;
        }
    }
    public M4uProperty<int> enemyCrit = new M4uProperty<int>();
    public int EnemyCrit
    {
        get
        {
            return enemyCrit.Value;
        }
        set
        {
            enemyCrit.Value = value;
        }
    }

    /// <summary>
    /// In YamenBattleVC, ADMG is the damage dealt to the enemy (its full HP on a win) and BDMG is
    /// the HP the player lost, both derived from HP before and after the battle.
    /// </summary>
    public void SetData(YamenHandler.class_RetBody_Battle_hx ret, long ADMG, long BDMG, string _enemyName, Delegate _del, int _streak)
    {
        IsWin = ret.isWin;
        Score = ret.add.score;
        BookExp = ret.add.bookExp;
        Blood = ret.add.green;
        // The caller passes 0 on a loss and the new streak count on a win.
        Streak = _streak;
        // The player's name comes from the local record, not from the reply.
        PlayerName = RecordManager.rec.recordName;
        PlayerDamage = ADMG;
        // Abj feeds the player's crit count and Bbj the enemy's.
        PlayerCrit = ret.Abj;
        EnemyName = _enemyName;
        EnemyDamage = BDMG;
        EnemyCrit = ret.Bbj;
        // Each SetData replaces the callback, so only the latest battle's follow-up runs.
        del = _del;
    }
    /// <summary>
    /// This mirrors the overload above field for field, for the cross-server reply type.
    /// </summary>
    public void SetData(YamenHandler.class_gvgRetBody_Battle_hx ret, long ADMG, long BDMG, string _enemyName, Delegate _del, int _streak)
    {
        IsWin = ret.isWin;
        Score = ret.add.score;
        BookExp = ret.add.bookExp;
        Blood = ret.add.green;
        Streak = _streak;
        PlayerName = RecordManager.rec.recordName;
        PlayerDamage = ADMG;
        PlayerCrit = ret.Abj;
        EnemyName = _enemyName;
        EnemyDamage = BDMG;
        EnemyCrit = ret.Bbj;
        del = _del;
    }

    void OnEnable()
    {
        enableTime = Time.time;
    }

    float enableTime = 0;

    public void OnClick()
    {
        // The callback is optional; with none set, the click only hides the popup.
        if (del != null)
        {
            // The callback runs while this object is still active, so any check of
            // battleResult.gameObject.activeSelf made during it sees the popup as open.
            del();
        }
        gameObject.SetActive(false);
    }
}
