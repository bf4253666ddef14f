using XLua;
using UnityEngine;

/// <summary>
/// The panel where the alliance leader sets a new alliance password. It is opened when the player
/// has become the leader (UnionRootVC.HandleCode, UnionHandler code 1483).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChangeUnionPWVC : MonoBehaviour
{
    /// <summary>
    /// Shows (true) or hides (false) the panel.
    /// </summary>
    public void Show(bool _show)
    {
        gameObject.SetActive(_show);
    }
}
