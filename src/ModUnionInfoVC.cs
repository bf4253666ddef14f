using XLua;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The management view's panel that edits the alliance's info: its QQ, WeChat, notice and
/// declaration (update), and its name (name).
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class ModUnionInfoVC : MonoBehaviour
{
    public InputField nameInput;
    public InputField qqInput;
    public InputField wxInput;
    public InputField notifyInput;
    public InputField decInput;

    /// <summary>
    /// Opens with the alliance's info as the shared record holds it.
    /// </summary>
    void OnEnable()
    {
        class_Record_UnionBase_hx data = RecordManager.Inst.unionBaseData;
        if (data == null)
        {
            return;
        }
        nameInput.text = data.name;
        qqInput.text = data.qq;
        wxInput.text = data.wx;
        notifyInput.text = data.notify;
        decInput.text = data.xuanyan;
    }

    /// <summary>
    /// The reply's handler writes the sent info into the shared record.
    /// </summary>
    public void OnClick_Save()
    {
        UnionHandler.Extension_CreateUnion extension = new UnionHandler.Extension_CreateUnion();
        extension.qq = qqInput.text;
        extension.wx = wxInput.text;
        extension.notify = notifyInput.text;
        extension.dec = decInput.text;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.update, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("修改成功");
                gameObject.SetActive(false);
            }
        });
        handler.func_Send_hx();
    }

    public void OnClick_Rename()
    {
        string name = nameInput.text;
        if (string.IsNullOrEmpty(name))
        {
            MessageVC.Show("联盟名字不能为空");
            return;
        }
        UnionHandler.Extension_Name extension = new UnionHandler.Extension_Name();
        extension.name = name;
        UnionHandler handler = new UnionHandler(UnionHandler.Module.name, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                MessageVC.Show("改名成功");
                RecordManager.Inst.unionBaseData.name = name;
                RecordManager.Inst.func_UpdateUnionRecord_hx();
            }
        });
        handler.func_Send_hx();
    }
}
