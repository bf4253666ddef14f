using UnityEngine;

/// <summary>
/// The boot object the scene holds: it loads the settings, enters the Login state and steps the
/// player record's timers every frame.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameManager : MonoBehaviour
{
    public static GameManager Inst { get; private set; }

    /// <summary>Screens show test data instead of sending their requests.</summary>
    public bool UITest = false;
    /// <summary>Logins ask the login server for the test servers.</summary>
    public bool LoginToTestServer = false;
    /// <summary>Asset bundles come from the login server instead of StreamingAssets.</summary>
    public bool DownloadAssetFromServer = false;
    /// <summary>Set while the loading screen instantiates the screens.</summary>
    public bool isLoading = false;

    void Awake()
    {
        Inst = this;
    }

    void Start()
    {
        NetConfigManager.Inst.Init();
        NetConfigManager.Inst.CheckIPV6();
        GameStateManager.Inst.ToState(GameStateEnum.Login);
    }

    void Update()
    {
        if (RecordManager.rec != null)
        {
            RecordManager.rec.Update();
        }
    }
}
