using XLua;

/// <summary>
/// The one Lua environment the settings and constant scripts run in.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LuaMgr
{
    static LuaMgr _sInst = null;
    public static LuaMgr Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = new LuaMgr();
            }
            return _sInst;
        }
    }

    public LuaEnv env = new LuaEnv();
}
