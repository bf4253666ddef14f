/*
 * Reward card that reuses ActivityDetailRewardCardVC unchanged.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class XGSRRankRewardItemVC : ActivityDetailRewardCardVC
{
}
