/*
 * Holds an inclusive id range for one group button in the server picker; clicking shows the
 * servers from startIdx to endIdx in the server list window.
 */
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerGroupButtonVC : M4uContextMonoBehaviour
{
    private int startIdx;
    private int endIdx;

    private M4u.M4uProperty<int> startId = new M4u.M4uProperty<int>();

	public int StartId
	{
		get { return startId.Value; }
		set { startId.Value = value; }
	}

    private M4u.M4uProperty<int> endId = new M4u.M4uProperty<int>();

	public int EndId
	{
		get { return endId.Value; }
		set { endId.Value = value; }
	}

    public void SetData(int _startIdx, int _endIdx) 
    {
        startIdx = _startIdx;
        endIdx = _endIdx;
        // The same pair is exposed for display, e.g. 11 and 20 for the group 11-20.
        StartId = startIdx;
        EndId = endIdx;
    }

    public void OnClick()
    {
        CommonObjects.Inst.loginVC.Component.chooseServer.serverList.ShowServerList(startIdx, endIdx);
    }
}
