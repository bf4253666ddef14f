using UnityEngine;

/// <summary>
/// One mode of the game: entering it shows its screen and leaving it hides it. A state with a
/// request fetches its data first (SendRequest) and reports the outcome through onRequestDone.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameState
{
    public delegate HttpRequestHandler RequestMaker(System.Action<bool> done);

    public GameStateEnum type;
    public ObjectLoaderBase screen;
    /// <summary>Makes the request that fetches the state's data; null when it needs none.</summary>
    public RequestMaker request;
    /// <summary>The unlock rule; null means always unlocked.</summary>
    public System.Func<bool> unlockRule;
    public string unlockTip = string.Empty;
    /// <summary>Extra work on entering, after the screen is shown, and on leaving.</summary>
    public System.Action onEnter;
    public System.Action onExit;
    public System.Action<bool> onRequestDone;

    public GameState(GameStateEnum _type, ObjectLoaderBase _screen)
    {
        type = _type;
        screen = _screen;
    }

    public bool needRequest
    {
        get { return request != null; }
    }

    public bool IsUnlocked()
    {
        return unlockRule == null || unlockRule();
    }

    public string UnlockTip()
    {
        return unlockTip;
    }

    public void SendRequest()
    {
        request(success =>
        {
            if (onRequestDone != null)
            {
                onRequestDone(success);
            }
        }).func_Send_hx();
    }

    public void Enter()
    {
        if (screen != null)
        {
            if (screen.instance == null)
            {
                screen.Instantiate();
            }
            screen.instance.SetActive(true);
        }
        if (onEnter != null)
        {
            onEnter();
        }
    }

    public void Exit()
    {
        if (screen != null && screen.instance != null)
        {
            screen.instance.SetActive(false);
        }
        if (onExit != null)
        {
            onExit();
        }
    }
}
