/*
 * Builds the login server picker: a button for the last used server, one group button per block of
 * ten ids, and the server buttons of the first group. A negative first id in the server list gets
 * its own group, which is built and shown before the blocks. Blocks run from the highest down, so
 * the newest servers appear first.
 */
using System;
using System.Collections.Generic;
using M4u;
using UnityEngine;
using UnityEngine.UI;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerListWindowVC : M4uContextMonoBehaviour 
{
    public ServerButtonVC lastServerBtn;
    public UIItemAlloter groupAlloter;
    public UIItemAlloter serverAlloter;

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        if (lastServerBtn != null)
        {
            if (String.IsNullOrEmpty(NetConfigManager.Inst.lastUsedServerId))
            {
                CommonFunctions.SetActive(lastServerBtn.gameObject, false);
            }
            else
            {
                int idx = 0;
                try
                {
                    // A non-numeric saved id falls back to 0.
                    idx = Convert.ToInt32(NetConfigManager.Inst.lastUsedServerId);
                }
                catch (Exception)
                {
                    idx = 0;
                }
                lastServerBtn.SetData(idx, 0);
                CommonFunctions.SetActive(lastServerBtn.gameObject, true);
            }
        }

        bool isFirst = true;
        groupAlloter.ResetAllItems();
        List<ServerInfo> list = NetConfigManager.Inst.serverList;

        if (list.Count == 0)
        {
            return;
        }

        // 先判断有没有推荐（叩仙）服，整一个特殊分组给叩仙服
        if (list[0].id < 0)
        {
            ServerGroupButtonVC vc = groupAlloter.MakeNewItemAndGetComponent<ServerGroupButtonVC>();
            int recommendId = list[0].id;
            // The group spans from the negative id up to 0, so ShowServerList tries every id in
            // that range, e.g. 0, -1 and -2 for an id of -2.
            vc.SetData(recommendId, 0);
            if (isFirst)
            {
                ShowServerList(recommendId, 0);
                isFirst = false;
            }
        }
       
        // 再生成普通服区间
        int group = 10;
        if (list[list.Count - 1].id > 0)
        {
            // Rounds the highest id up to a multiple of ten, e.g. a last id of 23 gives 30 and
            // groups 21-30, 11-20 and 1-10.
            int maxIdx = (int)Math.Ceiling((float)list[list.Count - 1].id / group) * group;
            for (int i = maxIdx; i >= group; i -= group)
            {
                int startId = i - group + 1;
                int endId = i;
                ServerGroupButtonVC vc = groupAlloter.MakeNewItemAndGetComponent<ServerGroupButtonVC>();
                vc.SetData(startId, endId);
                if (isFirst)
                {
                    ShowServerList(startId, endId);
                    isFirst = false;
                }
            }    
        }
    }

    public void ShowServerList(int startIdx, int endIdx)
    {
        serverAlloter.ResetAllItems();
        // Walks ids from high to low and skips ids with no server, so a partly filled block shows
        // only existing servers, newest first.
        for (int i = endIdx; i >= startIdx; i--)
        {
            ServerInfo server = NetConfigManager.Inst.FindServerById(i);
            if (server == null)
            {
                continue;
            }

            ServerButtonVC vc = serverAlloter.MakeNewItemAndGetComponent<ServerButtonVC>();
            vc.SetData(i, 1);
        }
    }
}
