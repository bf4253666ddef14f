/*
 * Runs the redeem-code panel: the click handler rate-checks and rejects an empty field, then DoIt
 * sends the typed code through a FuliHandler and reports success or failure.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class CDKeyVC : MonoBehaviour
{
    public InputField inputField;

    /// <summary>
    /// Time.time stamp compared against a 5 second cooldown in OnClick_DoIt.
    /// </summary>
    float lastWrongTime;

    void OnEnable()
    {
        // Clears the field each time the panel opens.
        inputField.text = string.Empty;
    }

    public void OnClick_DoIt()
    {
        if (Time.time - lastWrongTime < 5)
        {
            MessageVC.Show("输入太频繁，请稍后再试");
            return;
        }

        if (string.IsNullOrEmpty(inputField.text))
        {
            MessageVC.Show("请输入兑换码");
        }
        else
        {
            DoIt();
        }
    }

    void DoIt()
    {
        // The code text is read here, when the handler is built, so later edits to the field do
        // not change this request. On success the panel hides itself.
        FuliHandler fuliHandler = new FuliHandler(FuliHandler.Module.cdk, 0, (success, ret) =>
        {
            if (success)
            {
                MessageVC.Show("兑换成功");
                CommonFunctions.SetActive(gameObject, false);
            }
            else
            {
                MessageVC.Show("兑换码不存在");
            }
        }, inputField.text);

        fuliHandler.func_Send_hx();
    }
}
