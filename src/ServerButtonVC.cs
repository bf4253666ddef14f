/*
 * Shows one server entry in the login server picker and selects it on click unless it is under
 * maintenance. SetData clears name and status first, so an id with no matching server shows an
 * empty entry with status None, which can still be clicked.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerButtonVC : M4uContextMonoBehaviour
{
    private int serverIdx;

    private M4uProperty<string> serverName = new M4uProperty<string>();

	public string ServerName
	{
		get { return serverName.Value; }
		set { serverName.Value = value; }
	}

	private M4uProperty<ServerButtonVC.EServerStatusForUser> serverStatus = new M4uProperty<ServerButtonVC.EServerStatusForUser>();

	public ServerButtonVC.EServerStatusForUser ServerStatus
	{
		get { return serverStatus.Value; }
		set { serverStatus.Value = value; }
	}

    private M4uProperty<int> iap = new M4uProperty<int>();

	public int Iap
	{
		get { return iap.Value; }
		set { iap.Value = value; }
	}

    private M4uProperty<int> rank = new M4uProperty<int>();

	public int Rank
	{
		get { return rank.Value; }
		set { rank.Value = value; }
	}

	public void SetData(int _idx, int _rank)
    {
        // The index is kept even when the lookup fails, so a click still selects this id.
        serverIdx = _idx;
        ServerName = string.Empty;
        ServerStatus = EServerStatusForUser.None;

        ServerInfo server = NetConfigManager.Inst.FindServerById(_idx);
        if (server == null)
        {
            return;
        }

        ServerName = server.name;
        Iap = server.sum_iap;
        Rank = _rank;

        // Maps the server state to a user-facing status: Maintain stays Maintain, Recommend shows
        // as New and every other state as Normal.
        switch (server.state)
        {
            case EServerStatus.Maintain:
                ServerStatus = ServerButtonVC.EServerStatusForUser.Maintain;
                break;
            case EServerStatus.Recommend:
                ServerStatus = ServerButtonVC.EServerStatusForUser.New;
                break;
            default:
                ServerStatus = ServerButtonVC.EServerStatusForUser.Normal;
                break;
        }
    }

    public void OnClick()
    {
        if (ServerStatus == EServerStatusForUser.Maintain)
        {
            MessageVC.Show("服务器维护中...请稍后登陆...");
        }
        else
        {
            // Hides the server list before setting the chosen server on the choose-server view.
            CommonFunctions.Hide(CommonObjects.Inst.loginVC.Component.chooseServer.serverList.gameObject);
            CommonObjects.Inst.loginVC.Component.chooseServer.SetCurrentServer(serverIdx);
        }
    }

    public enum EServerStatusForUser
    {
        None,
        Normal,
        New,
        Maintain
    }
}
