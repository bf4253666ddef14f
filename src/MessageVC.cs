/*
 * Static Show passes text to the shared message component when one exists; ShowText sets the text
 * and toggles the object off and on, so every call re-enables it even while already shown.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class MessageVC : MonoBehaviour
{
    public  Text text;

    public static void Show(string str)
    {
        if(CommonObjects.Inst.message.Component != null)
        {
            CommonObjects.Inst.message.Component.ShowText(str);
        }
    }

    public void ShowText(string str)
    {
        text.text = str;
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}
