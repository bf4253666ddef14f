/*
 * Handles both creating a new player (name plus head) and changing the head with an item, as
 * chosen by Style. Head buttons and ids are paired by index, and the chosen head is previewed on
 * sampleBust. OnClick_OK sends a create-role or item-use request and changes game state when it
 * succeeds.
 */
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CreatePlayerVC : M4uContextMonoBehaviour
{
	public InputField nameIF;
	private List<Button> headButtons = new List<Button>();
	private List<string> headIDs = new List<string>();
	/// <summary>
	/// The item that OnClick_OK_ChangeIcon spends.
	/// </summary>
	public string itemId;
	public UITab buttonTab;
	public BustVC sampleBust;

	public enum EStyle
	{
		NewPlayer,
		ChangeIcon
	}

	private M4uProperty<EStyle> style = new M4uProperty<EStyle>();

	public EStyle Style
	{
		get
		{
			return style.Value;
		}
		set
		{
			style.Value = value;
		}
	}

	string currentHeadId = string.Empty;
	string currentName = string.Empty;

	void Awake()
	{
		buttonTab.OnValueChanged = OnChange;
		// Builds the ids head_1 to head_20; headIDs[i] is the head for button i.
		for(var i = 1; i <= 20; ++i)
		{
			headIDs.Add(string.Format("head_{0}", i));
		}

		// View 1's buttons come before view 0's, so that order sets which head each button gets.
		// More than 20 buttons would index past headIDs.
		headButtons.AddRange(buttonTab.views[1].GetComponentsInChildren<Button>());
		headButtons.AddRange(buttonTab.views[0].GetComponentsInChildren<Button>());
		for(var i = 0; i < headButtons.Count; ++i)
		{
            // Copied into a local inside the loop so each listener keeps its own button.
            GameObject go = headButtons[i].gameObject;
			headButtons[i].onClick.AddListener(() => OnClick_HeadButton(go));

			var bust = headButtons[i].GetComponentInChildren<BustVC>();
			if(bust != null)
			{
				bust.SetData(headIDs[i], 1, string.Empty);
			}
		}
	}

	public void OnChange(int a)
	{
		if(a == 0)
		{
			// Tab 0 selects head_11 and any other tab selects head_1.
			SetHeadId("head_11");
		}
		else
		{
			SetHeadId("head_1");
		}
	}

	void OnEnable()
	{
		if(Style == EStyle.NewPlayer)
		{
			SetRandomName();
			// Index 10 is head_11, the same default as tab 0.
			SetHeadId(this.headIDs[10]);
		}
		else if(Style == EStyle.ChangeIcon)
		{
			SetHeadId(RecordManager.rec.iconId);
		}
	}

	void OnClick_HeadButton(GameObject go)
	{
		for(var i = 0; i < headButtons.Count; ++i)
		{
			if(headButtons[i].gameObject == go)
			{
				SetHeadId(headIDs[i]);
			}
		}
	}

	void SetHeadId(string _headId)
	{
		currentHeadId = _headId;
		sampleBust.SetData(_headId, 1, string.Empty);
	}

	public void OnClick_RandomName()
	{
		SetRandomName();
	}

	void SetRandomName()
	{
		var firstNames = ConfigManager.Inst.config_NameTable.firstNames;
		var lastNames = ConfigManager.Inst.config_NameTable.lastNames;
		// The upper bound is exclusive, so any name can be picked. Both name lists must be
		// non-empty.
		var firstNameIndex = UnityEngine.Random.Range(0, firstNames.Count);
		var lastNameIndex = UnityEngine.Random.Range(0, lastNames.Count);
		var firstName = firstNames[firstNameIndex];
		var lastName = lastNames[lastNameIndex];
		currentName = string.Format("{0}{1}", firstName, lastName);
		nameIF.text = currentName;
	}

	public void OnClick_OK()
	{
		if(Style == EStyle.NewPlayer)
		{
			OnClick_OK_NewPlayer();
		}
		else if(Style == EStyle.ChangeIcon)
		{
			OnClick_OK_ChangeIcon();
		}
	}

	public void OnClick_OK_NewPlayer()
	{
		currentName = nameIF.text;
		// Names are checked in order: empty, then banned words. Only a name that passes both is
		// sent.
		if(currentName == string.Empty)
		{
			MessageVC.Show("名字不能为空");
		}
		else if(MonoSingleton<IllegalWordsHelper>.instance.CheckIllegalWords(currentName))
		{
			MessageVC.Show("名字中含有敏感字符");
		}
		else
		{
			var handler = new CreateRoleHandler(currentName, 0, currentHeadId, delegate(bool success)
			{
				// On success the name and head are stored in the record, chat logs in, and the
				// tutorial and initial story flags are set before going to Home.
				if(success)
				{
					TalkingDataGA.OnEvent("CreateRole_Success");
					RecordManager.Inst.playerRecord.recordName = currentName;
					RecordManager.Inst.playerRecord.iconId = currentHeadId;
					MonoSingleton<ChatManager>.instance.Login();
					RecordManager.Inst.needTutorial = true;
					GameStateManager.Inst.ToState(GameStateEnum.Home);

					LocalSaveManager.Inst.needPlayInitialStory = true;
					
					SDkManager.Inst.CreatRole();
				}
			});
			handler.func_Send_hx();
		}
	}

	public void OnClick_OK_ChangeIcon()
	{
		// An unchanged head returns to the inventory without spending the item.
		if(currentHeadId == RecordManager.rec.iconId)
		{
			GameStateManager.Inst.ToState(GameStateEnum.Inventory);
			return;
		}

		var handler = new PropsUseHandler(itemId, string.Empty, string.Empty, 1, string.Empty,
			currentHeadId, (success, ret) =>
			{
				if(success)
				{
					MessageVC.Show("使用成功");
					GameStateManager.Inst.ToState(GameStateEnum.Inventory);
				}
			});

		handler.func_Send_hx();
	}
}
