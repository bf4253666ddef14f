using UnityEngine;
using XLua;

/// <summary>
/// The wives mode: the list of wives or one wife's detail, and the popups both open: the card flip
/// of a random call, the call's result (DoLoveVC), a child born and the one-key report.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class WifeRootVC : MonoBehaviour
{
	public WifeListVC wifeList;
	public WifeDetailVC wifeDetail;
	public FanPaiZiVC fanpaizi;
	public DoLoveVC doLove;
	public HaveBabyVC haveBaby;
	public WifeOneKeyReportVC onekeyReport;

	/// <summary>
	/// Each opening starts at the list with the popups closed.
	/// </summary>
	void OnEnable()
	{
		fanpaizi.gameObject.SetActive(false);
		doLove.gameObject.SetActive(false);
		haveBaby.gameObject.SetActive(false);
		onekeyReport.gameObject.SetActive(false);
		ToWifeList();
	}

	public void ToWifeList()
	{
		wifeDetail.gameObject.SetActive(false);
		wifeList.gameObject.SetActive(true);
	}

	public void ToWifeDetail(string wifeId)
	{
		wifeList.gameObject.SetActive(false);
		wifeDetail.gameObject.SetActive(true);
		wifeDetail.SetData(wifeId);
	}

	/// <summary>
	/// Opens the flip panel over the list with a copy of the called wife's card.
	/// </summary>
	public void ShowFanpaizi(GameObject card)
	{
		fanpaizi.gameObject.SetActive(true);
		fanpaizi.Show(card);
	}

	/// <summary>
	/// Opens the result of a call: the wife's line and the intimacy and exp rising. The child born,
	/// if any, is shown when the result closes.
	/// </summary>
	public void ShowDoLove(string wifeId, int intimacy, int exp, string babyIdc)
	{
		doLove.gameObject.SetActive(true);
		doLove.SetData(wifeId, intimacy, exp, babyIdc);
		doLove.rewardRiser.Rise();
	}

	public void ShowHaveBaby(string babyIdc)
	{
		haveBaby.ChildIDC = babyIdc;
		haveBaby.gameObject.SetActive(true);
	}
}
