/*
 * Shows a campaign fight point as either in progress or passed by switching between its two child
 * nodes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class FightPointVC : MonoBehaviour
{
	public GameObject fightingNode;
	public GameObject passedNode;
	public Button button;

	public enum State
	{
		Fighting,
		Passed
	}

	void Awake()
	{
		// Replaces any button set in the inspector with this object's own Button, which is null if
		// there is none; CampaignVC checks for null.
		button = GetComponent<Button>();
	}

	public void SetState(State state)
	{
		// Exactly one of the two nodes is active for either state.
		fightingNode.SetActive(state == State.Fighting);
		passedNode.SetActive(state == State.Passed);
	}
}
