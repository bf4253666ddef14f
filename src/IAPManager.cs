using UnityEngine;

/// <summary>
/// In-app purchase manager: holds the payment method the login server names. The purchase flow
/// itself is not here yet.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class IAPManager : MonoBehaviour
{
    /// <summary>
    /// Parsed by name from the login reply's eat_method; an unknown name falls back to Apple.
    /// </summary>
    public enum EatMethod
    {
        Apple
    }

    public EatMethod eatMethod = EatMethod.Apple;

    private static IAPManager _sInst = null;
    public static IAPManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(IAPManager)) as IAPManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("IAPManager");
                _sInst = go.AddComponent<IAPManager>();
                Debug.Log("Could not locate an IAPManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    /// <summary>
    /// Called each time the activity data arrives with the home info. Nothing is prepared here
    /// yet.
    /// </summary>
    public void Init()
    {
    }
}
