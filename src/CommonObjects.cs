using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shared screens and windows, each loaded on first use from its prefab and mounted under one UI
/// root.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CommonObjects : MonoBehaviour
{
    /// <summary>Every screen object made by a loader.</summary>
    public static List<GameObject> allObjects = new List<GameObject>();

    private static CommonObjects _sInst = null;
    public static CommonObjects Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(CommonObjects)) as CommonObjects;
            }
            if (_sInst == null)
            {
                _sInst = new GameObject("CommonObjects").AddComponent<CommonObjects>();
            }
            return _sInst;
        }
    }

    public Transform uiRoot;
    public AudioSource mainAudioSource;

    public ObjectLoader<LoginVC> loginVC;
    public ObjectLoader<RectTransform> loadingUI;
    public ObjectLoader<MessageVC> message;
    public ObjectLoader<AlertVC> alert;
    public ObjectLoader<ConfirmWindowVC> confirm;

    void Awake()
    {
        _sInst = this;
        uiRoot = new GameObject("UIRoot").transform;
        uiRoot.SetParent(transform);
        mainAudioSource = gameObject.AddComponent<AudioSource>();

        loginVC = new ObjectLoader<LoginVC>(uiRoot, "UI/LoginVC");
        loadingUI = new ObjectLoader<RectTransform>(uiRoot, "UI/LoadingUI");
        message = new ObjectLoader<MessageVC>(uiRoot, "UI/MessageVC");
        alert = new ObjectLoader<AlertVC>(uiRoot, "UI/AlertVC");
        confirm = new ObjectLoader<ConfirmWindowVC>(uiRoot, "UI/ConfirmWindowVC");
    }
}
