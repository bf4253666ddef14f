/*
 * Draws a player portrait from a head sprite and a cloth sprite. The cloth comes from the king
 * table when a king id is given, otherwise from the player-level table. With isSelf set in play
 * mode it follows the player record and redraws on every record change. Because of
 * ExecuteInEditMode, the pivot and layout are also applied in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[ExecuteInEditMode]
[Hotfix]
public class BustVC : MonoBehaviour
{
	/// <summary>
	/// When set, the portrait shows the local player's record instead of data passed in.
	/// </summary>
	public bool isSelf;
	/// <summary>
	/// Forces the level-based cloth even when a king id is supplied.
	/// </summary>
	public bool ignoreKingCloth;
	[HideInInspector]
	public bool isKing;
	public Image head;
	public Image cloth;

	readonly Vector2 headPivot = new Vector2(0.52f, 0.25f);
	readonly Vector2 clothPivot = new Vector2(0.52f, 0.96f);
	readonly Vector2 kingClothPivot = new Vector2(0.5f, 0.741f);

	readonly Vector3 kingClothScale = new Vector3(0.85f, 0.85f, 1f);

	void OnEnable()
	{
		SetPivotAndPosition();

		// Because OnEnable also runs in edit mode, the record subscription is limited to play
		// mode. OnDisable removes the same handler.
		if(Application.isPlaying && isSelf)
		{
			Refresh();
			RecordManager.Inst.onRecordChange += Refresh;
		}
	}

	void OnDisable()
	{
		if(Application.isPlaying && isSelf)
		{
			RecordManager.Inst.onRecordChange -= Refresh;
		}
	}

	protected virtual void Refresh()
	{
		if(isSelf)
		{
			var kingId = string.Empty;
			var currentClothId = RecordManager.rec.Clothes;
			if(!string.IsNullOrEmpty(currentClothId))
			{
				// Finds the clothes entry whose element 2 equals the worn cloth id and takes its
				// element 3; if several match, the last one wins.
				foreach(var pair in RecordManager.rec.clothesMap)
				{
					if(pair.Value[2] == currentClothId)
					{
						kingId = pair.Value[3];
					}
				}
			}
			SetData(RecordManager.rec.iconId, RecordManager.rec.guanzhiLevel, kingId);
		}
	}

	public void SetData(string headId, int guanzhiLevel, string clothId)
	{
		var king = ConfigManager.Inst.config_KingTable.FindEntryByClothId(clothId);
		// A cloth id with no king table entry is passed on unchanged as the king id.
		var kingId = king != null ? king.id : clothId;
		DoSetData(headId, guanzhiLevel, kingId);
	}

	private void DoSetData(string headId, int guanzhiLevel, string kingIdc)
	{
		// An empty head id or "0" leaves the current sprites and layout as they are.
		if(string.IsNullOrEmpty(headId) || headId == "0")
		{
			return;
		}

		if(ignoreKingCloth)
		{
			kingIdc = string.Empty;
		}

		var headTexture = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.playerHeadPath, headId));
		Sprite clothTexture = null;
		isKing = !string.IsNullOrEmpty(kingIdc);
		if(isKing)
		{
			var pam = ConfigManager.Inst.config_KingTable.FindEntry(kingIdc);
			if(pam != null)
			{
				clothTexture = pam.clothTexture;
			}
		}
		else
		{
			var guanzhi = ConfigManager.Inst.FindPlayerLevel(guanzhiLevel);
			if(guanzhi != null)
			{
				clothTexture = guanzhi.clothTexture;
			}
		}

		if(head != null)
		{
			head.sprite = headTexture;
		}
		if(cloth != null)
		{
			cloth.sprite = clothTexture;
		}

		// Runs again because isKing may have changed, which changes the cloth pivot and scale.
		SetPivotAndPosition();
	}

	void SetPivotAndPosition()
	{
		if(head != null)
		{
			head.GetComponent<RectTransform>().pivot = headPivot;
			head.transform.localPosition = Vector3.zero;
			// The cloth gets sibling index 0 and the head index 1, so the cloth draws behind the
			// head.
			head.transform.SetSiblingIndex(1);
			head.SetNativeSize();
		}

		if(cloth != null)
		{
			// King cloths use their own pivot and are scaled to 0.85; any other cloth uses the
			// normal pivot and scale 1.
			cloth.GetComponent<RectTransform>().pivot = isKing ? kingClothPivot : clothPivot;
			cloth.transform.localScale = isKing ? kingClothScale : Vector3.one;
			cloth.transform.SetSiblingIndex(0);
			cloth.SetNativeSize();
		}
	}
}
