using M4u;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reward tier of a ranking: the places it covers and what they get.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ActivityDetailRewardCardVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;

    M4uProperty<string> rankText = new M4uProperty<string>();
    public string RankText { get { return rankText.Value; } set { rankText.Value = value; } }

    /// <summary>
    /// The rows of one tier share their places (1-based, as the table writes them); the rewards of
    /// every row are shown.
    /// </summary>
    public void SetData(List<class_Config_RankList_hx.Entry> _entries)
    {
        class_Config_RankList_hx.Entry first = _entries[0];
        RankText = first.startRank == first.endRank
            ? string.Format("第{0}名", first.startRank)
            : string.Format("第{0}-{1}名", first.startRank, first.endRank);

        alloter.ResetAllItems();
        for (int i = 0; i < _entries.Count; i++)
        {
            for (int j = 0; j < _entries[i].rewards.Count; j++)
            {
                GameObject item = alloter.MakeNewItem();
                item.GetComponent<ItemVC>().SetData(_entries[i].rewards[j]);
            }
        }
    }
}
