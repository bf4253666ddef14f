/*
 * Password prompt for union actions. Show stores the callback, clears the input and opens the
 * panel. Yes closes it and passes the text only when it is non-empty. No closes it and reports
 * false.
 */
using XLua;
using UnityEngine;
using UnityEngine.UI;

[Hotfix(HotfixFlag.Stateless)]
public class VerifyUnionPWVC : MonoBehaviour
{
    public InputField input;
    public static VerifyUnionPWVC Inst
    {
        get
        {
            // Resolves to the verifyPW panel held by the union root, not to a separate instance.
            return CommonObjects.Inst.union.Component.verifyPW;
        }
    }

    public delegate void Delegate(bool yes, string pw);
    Delegate del;
    public void Show(Delegate _del)
    {
        del = _del;
        input.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void OnClick_Yes()
    {
        if(input.text.Length > 0)
        {
            gameObject.SetActive(false);
            // The panel is hidden before the callback runs.
            del(true, input.text);
        }
        else
        {
            MessageVC.Show("密码不能为空");
        }
    }

    public void OnClick_No()
    {
        gameObject.SetActive(false);
        del(false, input.text);
    }

}
