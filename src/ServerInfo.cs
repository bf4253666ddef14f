/*
 * Describes game servers and the login reply that lists them, with a location setter that splits
 * host and port.
 */
using System.Collections.Generic;
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ServerInfo
{
    public int id;
    public string inner_ip;
    public string leancloud_world;
    public string name;
    public long open_time;
    public int redis_db;
    public string redis_ip;
    public int redis_port;
    public int server_tp;
    public EServerStatus state;
    public int sum_iap;
    string _location;
    public string location
    {
        get
        {
            return _location;
        }
        set
        {
            // Splits at the last colon, e.g. "host:9000" gives ip "host" and port "9000". A value
            // with no colon leaves ip and port unchanged.
            _location = value;
            if (_location.Contains(":"))
            {
                ip = _location.Substring(0, _location.LastIndexOf(':'));
                port = _location.Substring(_location.LastIndexOf(':') + 1);
            }
        }
    }
    public string ip;
    public string port;
    /// <summary>
    /// Rejoins ip and port; the base handler uses this as the logic server host.
    /// </summary>
    public string combinedLocation 
    {
        get
        {
            return string.Format("{0}:{1}", ip, port);
        }
    }
}

[System.Serializable]
class LoginResponse
{
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [System.Serializable]
    public class Version
    {
        public int id;
        public int state;
        public int vsersion;
        public string name;
        public string content;
    }
    public Version version;
    public Dictionary<string, ServerInfo> servers;
    public string lastId;
    public string eat_method;
    public bool isCdk;
    public Dictionary<string, class_Bulletin_hx> bulletin;
}
