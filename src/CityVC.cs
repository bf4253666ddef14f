/*
 * Runs the city screen. On enable it joins the server chat channel if needed, sets the plot flag
 * and moves the scroll view for the tutorial. Each frame it checks the mailbox for unclaimed
 * rewards.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CityVC : M4uContextMonoBehaviour
{
	public ScrollRect scroll;

	private M4uProperty<bool> newMail = new M4uProperty<bool>();

	public bool NewMail
	{
		get
		{
			return newMail.Value;
		}
		set
		{
			newMail.Value = value;
		}
	}
	
	private M4uProperty<bool> plotEnable = new M4uProperty<bool>();

	public bool PlotEnable
	{
		get
		{
			return plotEnable.Value;
		}
		set
		{
			plotEnable.Value = value;
		}
	}
	
	void Awake()
	{

	}

	void OnClick_Home()
	{
	}

	void OnEnable()
	{
		if(MonoSingleton<ChatManager>.instance.serverStatus == ChatManager.LoginStatus.Success)
		{
			// Joins only after server login has succeeded, and only when no channel is logged in
			// or the current one is not the server channel.
			if(MonoSingleton<ChatManager>.instance.channelStatus == ChatManager.LoginStatus.None
			   || MonoSingleton<ChatManager>.instance.currentChannel != ChatManager.ChatChannel.ServerChannel)
			{
				MonoSingleton<ChatManager>.instance.LoginChannel(ChatManager.ChatChannel.ServerChannel);
			}
		}

		// PlotEnable is true for any plot status other than Idle.
		PlotEnable = !(CommonObjects.Inst.plot.Component.UpdateStatus() == PlotVC.PlotStatus.Idle);

		if(MonoSingleton<TutorialMgr>.instance.doTutorial)
		{
			scroll.content.localPosition = new Vector3(-760f, 0f, 0f);
		}
	}

	void Update()
	{
		// The mailbox is checked every frame, so NewMail follows the mailbox with no event needed.
		Refresh();
	}

	public void Refresh()
	{
		NewMail = CheckNewMail();
	}

	bool CheckNewMail()
	{
		var mailbox = RecordManager.Inst.mailbox;
		if(mailbox != null)
		{
			for(int i = 0; i < mailbox.Count; ++i)
			{
				// A mail counts only if it has at least one reward and that reward has not been
				// claimed.
				if(!mailbox[i].hasGetReward && mailbox[i].rewards.Count > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	public void OnClick_Setting()
	{
		CommonObjects.Inst.setting.Component.gameObject.SetActive(true);
	}

	public void OnClick_Mail()
	{
		CommonObjects.Inst.mailbox.Component.gameObject.SetActive(true);
	}

	public void OnClick_Help()
	{
		var url = TextRes.Get("WEB");
		Application.OpenURL(TextRes.Get("WEB"));
	}
}
