using XLua;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel where the alliance leader sets a new alliance password. It is opened when the player
/// has become the leader (UnionRootVC.HandleCode, UnionHandler code 1483).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ChangeUnionPWVC : MonoBehaviour
{
    public InputField input;

    /// <summary>
    /// Shows (true) or hides (false) the panel; it opens empty.
    /// </summary>
    public void Show(bool _show)
    {
        input.text = string.Empty;
        gameObject.SetActive(_show);
    }

    /// <summary>
    /// An empty password keeps the panel open; a new one is sent and the panel closes once the
    /// server takes it.
    /// </summary>
    public void OnClick_Yes()
    {
        if (input.text.Length == 0)
        {
            MessageVC.Show("密码不能为空");
            return;
        }
        UnionHandler.Extension_PW extension = new UnionHandler.Extension_PW();
        extension.pw = input.text;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.pw, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("密码修改成功");
                Show(false);
            }
        });
        handler.func_Send_hx();
    }
}
