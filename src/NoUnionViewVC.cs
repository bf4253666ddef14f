using XLua;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alliance screen shown to a player who belongs to none: create an alliance, join a random
/// one, or open the alliance ranking to join or look at one. UnionRootVC switches it on and off.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class NoUnionViewVC : MonoBehaviour
{
    public InputField nameInput;
    public InputField pwInput;

    /// <summary>
    /// A name and a password are needed; the rest of the alliance's info is edited once it exists.
    /// </summary>
    public void OnClick_Create()
    {
        if (string.IsNullOrEmpty(nameInput.text))
        {
            MessageVC.Show("联盟名字不能为空");
            return;
        }
        if (string.IsNullOrEmpty(pwInput.text))
        {
            MessageVC.Show("密码不能为空");
            return;
        }
        UnionHandler.Extension_CreateUnion extension = new UnionHandler.Extension_CreateUnion();
        extension.name = nameInput.text;
        extension.pw = pwInput.text;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.create, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("创建成功");
                CommonObjects.Inst.union.Component.Refresh();
            }
        });
        handler.func_Send_hx();
    }

    /// <summary>
    /// The server picks the alliance; the root view then reloads as after any join.
    /// </summary>
    public void OnClick_Random()
    {
        UnionHandler handler = new UnionHandler(UnionHandler.Module.random, null, delegate(bool success, object retBody)
        {
            if (success)
            {
                CommonObjects.Inst.union.Component.Refresh();
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Rank()
    {
        CommonObjects.Inst.union.Component.rank.gameObject.SetActive(true);
    }
}
