using M4u;
using UnityEngine.UI;

/// <summary>
/// One card of the streak reward (连胜奖励) card flip. It lies face down until the pick; then it
/// shows a reward of the yamen reward table. YamenStreakRewardVC numbers the cards (cardId), fills
/// them and turns them.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class YamenCardVC : M4uContextMonoBehaviour
{
    /// <summary>
    /// The card's index among the cards of YamenStreakRewardVC.
    /// </summary>
    public int cardId;
    public Button button;

    M4uProperty<string> text = new M4uProperty<string>();
    M4uProperty<bool> isFaceUp = new M4uProperty<bool>();
    M4uProperty<bool> isSelect = new M4uProperty<bool>();

    /// <summary>
    /// 奖励描述: the text of the reward the card holds.
    /// </summary>
    public string Text
    {
        get { return text.Value; }
        set { text.Value = value; }
    }

    public bool IsFaceUp
    {
        get { return isFaceUp.Value; }
        set { isFaceUp.Value = value; }
    }

    /// <summary>
    /// True on the card the player picked.
    /// </summary>
    public bool IsSelect
    {
        get { return isSelect.Value; }
        set { isSelect.Value = value; }
    }

    /// <summary>
    /// Puts the reward of the given id of the reward table on the card; an unknown id leaves the
    /// text empty.
    /// </summary>
    public void SetData(string rewardId)
    {
        class_Config_YamenRewardTable_hx.Entry entry = ConfigManager.Inst.config_YamenRewardTable.Find(rewardId);
        Text = entry != null ? entry.text : string.Empty;
    }

    /// <summary>
    /// Turns the card face up (true) or face down (false). Turning it face down readies it for the
    /// next pick: not selected and pickable again.
    /// </summary>
    public void Flip(bool faceUp)
    {
        IsFaceUp = faceUp;
        if (!faceUp)
        {
            SetSelect(false);
            SetInteractable(true);
        }
    }

    public void SetSelect(bool select)
    {
        IsSelect = select;
    }

    public void SetInteractable(bool interactable)
    {
        button.interactable = interactable;
    }
}
