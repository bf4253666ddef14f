/*
 * Lazily provides a single LoginRecordManager component. The first access reuses one found in the
 * scene, or else creates a new GameObject carrying it, and caches the result in a static field.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class LoginRecordManager : MonoBehaviour 
{
    static LoginRecordManager _sInst = null;
    public static LoginRecordManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(LoginRecordManager)) as LoginRecordManager;
            }
            if (_sInst == null)
            {
                GameObject obj = new GameObject("LoginRecordManager");
                _sInst = obj.AddComponent<LoginRecordManager>();
                Debug.Log("Could not locate an LoginRecordManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }
}
