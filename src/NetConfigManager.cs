/*
 * Holds the network settings: server addresses, ports, client version and channel data. They are
 * read once from a Lua config chunk the first time Inst is accessed. The login, pay and chat
 * addresses join the local or global host with their ports. A per-server time offset gives the
 * simulated server clock. It also keeps the server list and the current server index used to look
 * servers up.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Net;
using System.Net.Sockets;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class NetConfigManager : MonoBehaviour {
    public bool online
    {
        get
        {
            return true;
        }
        set
        {
        }
    }

    /// <summary>
    /// Never set by the code shown here.
    /// </summary>
    static bool isIPv6 = false;

    [HideInInspector]
    public string channelId;

    /// <summary>
    /// 全局服务器 可以登录 充值 聊天
    /// </summary>
    public string global_server_ipv4;
    public string global_server_ipv6;
    /// <summary>
    /// Empty until CheckIPV6 runs, so server_address returns an empty host before that when
    /// localMode is off.
    /// </summary>
    string current_global_server = string.Empty;
    /// <summary>
    /// 本地、ip服务器
    /// </summary>
    public string local_server_ipv4;

    [HideInInspector]
    public string serverAddress = string.Empty;

    public string lastUsedServerId = string.Empty;
    /// <summary>
    /// 发现当前账号的服务器
    /// </summary>
    [HideInInspector]
    public ServerInfo logicServerInfo;

    /// <summary>
    /// 功能端口
    /// </summary>
    public string login_port;
    public string pay_port;
    public string chat_port;

    public string channel;

    [HideInInspector]
    public bool debugMode = true;
    //是否使用本地服务器
    public bool localMode = false;

    //上线之前修改这个大版本号 PHP服务器认为比他小的版本客户端不可再登录 小版本可以更选中返回小于该数字的小版本资料文件
    //先改热更表的版本 再改大版本
    public int client_version = 0;

    /// <summary>
    /// Matched against ServerInfo.id, not used as a list index.
    /// </summary>
    public int currentServerIdx = 0;

    public ServerInfo currentServerInfo
    {
        get
        {
            return FindServerById(currentServerIdx);
        }
    }

    //存储所有的服务器列表
    public List<ServerInfo> serverList = new List<ServerInfo>();

    /// <summary>
    /// Linear search by id that returns the first match, or null when none matches.
    /// </summary>
    public ServerInfo FindServerById(int _id)
    {
        for (int i = 0; i < serverList.Count; i++)
        {
            if (serverList[i].id == _id)
            {
                return serverList[i];
            }
        }
        return null;
    }
    //账号
    public string ac;
    //密码
    public string pw;
    public static void TestIsIPV6()
    {
        Debug.Log(IsIpv6Only());
    }
    /// <summary>
    /// Copies the IPv4 global host and wraps it in brackets when it contains a colon. For example,
    /// an IPv6 literal "::1" becomes "[::1]", which keeps the later host:port joins unambiguous.
    /// </summary>
    public void CheckIPV6()
    {
        current_global_server = global_server_ipv4;

        if(current_global_server.Contains(":"))
        {
            //IPV6需要在外层加[]  
            current_global_server = string.Format("[{0}]", current_global_server);
        }
    }
    /// <summary>
    /// Carrier data always counts as not IPv6-only. Otherwise a DNS lookup is made, and a failed or
    /// empty lookup also returns false. The result depends only on the family of the first address
    /// returned.
    /// </summary>
    private static bool IsIpv6Only()
    {
        Debug.Log("IsIpv6Only");
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("In CarrierDataNetwork");
            return false;
        }

        string hostname = "www.baidu.com";
        IPAddress[] hostadds = new IPAddress[0];
        try
        {
            hostadds = System.Net.Dns.GetHostAddresses(hostname);
        }
        catch (Exception)
        {

        }
        if (hostadds == null || hostadds.Length == 0)
        {
            Debug.LogErrorFormat("GetHostAddress Error");
            return false;
        }

        foreach (var i in hostadds)
        {
            Debug.LogFormat("address: {0}", i.ToString()); 
        }

        if (hostadds[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
        {
            return false;
        }
        else
        {
            return true;
        }   
    }

    /// <summary>
    /// localMode picks the local IPv4 host; otherwise the bracketed or plain global host from
    /// CheckIPV6 is used.
    /// </summary>
    public string server_address
    {
        get
        {
            if(localMode)
            {
                return local_server_ipv4;
            }
            return current_global_server;
        }
    }

    public string login_server
    {
        get
        {
            return $"{server_address}:{login_port}";
        }
    }
    public string pay_server
    {
        get
        {
            return string.Format("{0}:{1}", server_address, pay_port);
        }
    }
    public string chat_server
    {
        get
        {
            return string.Format("{0}:{1}", server_address, chat_port);
        }
    }

    public string deviceInfo
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
    [HideInInspector]
    public string app_id;

    /// <summary>
    /// Runs the server_config text asset as Lua, then reads each setting from the Lua globals.
    /// debug_mode is read as an int and any nonzero value turns it on.
    /// </summary>
    public void LoadConfig()
    {
        TextAsset _txt = Resources.Load("config/server_config") as TextAsset;
        LuaMgr.Inst.env.DoString(_txt.text, "chunk", null);

        global_server_ipv4 = LuaMgr.Inst.env.Global.Get<string>("global_server_ipv4");
        global_server_ipv6 = LuaMgr.Inst.env.Global.Get<string>("global_server_ipv6");
        local_server_ipv4 = LuaMgr.Inst.env.Global.Get<string>("local_server_ipv4");
        login_port = LuaMgr.Inst.env.Global.Get<string>("login_port");
        pay_port = LuaMgr.Inst.env.Global.Get<string>("pay_port");
        chat_port = LuaMgr.Inst.env.Global.Get<string>("chat_port");
        debugMode = LuaMgr.Inst.env.Global.Get<string, int>("debug_mode") != 0;

        client_version = LuaMgr.Inst.env.Global.Get<string, int>("client_version");
        channel = LuaMgr.Inst.env.Global.Get<string, string>("channel");
        channelId = LuaMgr.Inst.env.Global.Get<string, string>("channelid");
        app_id = LuaMgr.Inst.env.Global.Get<string, string>("app_id");
    }

    bool inited = false;

    //成功之后由逻辑调用
    public void Init()
    {
        if(!inited)
        {
            inited = true;
            LoadConfig();
        }
    }
    private static NetConfigManager _sInst = null;

    //由服务器返回计算,秒级,东八区
	public long serverTimeOffset;

	/// <summary>
	/// Local timestamp plus the offset returned by the server.
	/// </summary>
	public long SimServerTime
	{
        get
        {
            return CommonFunctions.GetTimeStamp(true) + serverTimeOffset;
        }
	}

    /// <summary>
    /// Shifts the time by eight hours and takes it modulo 86400, giving seconds into the day, not
    /// hours. For example, 57600 gives (57600 + 28800) % 86400 = 0.
    /// </summary>
    public long SimServerTime_BJ24Hours
    {
        get
        {
            long timestamp = SimServerTime;
            long bj_hour = (timestamp + 8 * 3600) % 86400;
            return bj_hour;
        }
    }

    public Dictionary<SERVER_RET, string> serverRetDesc;

    /// <summary>
    /// Looks up localized text keyed by the enum name and falls back to a fixed message when the
    /// text is null or empty.
    /// </summary>
    public string FindServerRetDesc(SERVER_RET ret)
    {
        string txtKey = ret.ToString();
        string txtValue = TextRes.Get(txtKey, null);
        if (!string.IsNullOrEmpty(txtValue))
        {
            return txtValue;
        }
        return "未知错误";
    }

	/// <summary>
	/// Finds a scene instance or creates one on a new GameObject, then makes sure the config is
	/// loaded before returning it.
	/// </summary>
	public static NetConfigManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(NetConfigManager)) as NetConfigManager;
            }

            if (_sInst == null)
            {
                GameObject obj = new GameObject("NetConfigManager");
                _sInst = obj.AddComponent<NetConfigManager>();
                Debug.Log("Could not locate an NetConfigManager object. It was Generated Automaticly.");
            }
            _sInst.Init();
            return _sInst;
        }
    }
}
