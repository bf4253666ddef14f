/*
 * Shared naming dialog. Show stores the callback and activates the window, and each enable fills
 * the input with a random first name plus last name from the name table. Yes rejects empty text,
 * illegal words and names of one character before calling back with true and closing. No calls
 * back with false and an empty string and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class NameWindowVC : MonoBehaviour
{
    public delegate void Delegate(bool yes, string name);

    public InputField nameIF;

    public Delegate del;

    public static void Show(Delegate _del)
    {
        if(CommonObjects.Inst.nameWindow != null)
        {
            CommonObjects.Inst.nameWindow.Component.del = _del;
            CommonObjects.Inst.nameWindow.Component.gameObject.SetActive(true);
        }
    }

    public void OnClick_RandomName()
    {
        SetRandomName();
    }

    public void OnClick_Yes()
    {
        if (nameIF.text == string.Empty)
        {
            MessageVC.Show("名字不能为空");
        }
        else if(MonoSingleton<IllegalWordsHelper>.instance.CheckIllegalWords(nameIF.text))
        {
            MessageVC.Show("名字中含有敏感字符");
        }
        else if(nameIF.text.Length <= 1)
        {
            // The length check is at most one, so a one-character name is rejected and two
            // characters pass.
            MessageVC.Show("名字必须包含两个以上的字符");
        }
        else
        {
            if (del != null)
            {
                del(true, nameIF.text);
            }
            gameObject.SetActive(false);
        }
    }

    public void OnClick_No()
    {
        if (del != null)
        {
            del(false, string.Empty);
        }
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {

        SetRandomName();
    }

    private void SetRandomName()
    {
        List<string> firstNames = ConfigManager.Inst.config_NameTable.firstNames;
        List<string> lastNames = ConfigManager.Inst.config_NameTable.lastNames;

        // Int Random.Range excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked.
        string newFirst = firstNames[UnityEngine.Random.Range(0, firstNames.Count)];
        string newLast = lastNames[UnityEngine.Random.Range(0, lastNames.Count)];

        nameIF.text = string.Format("{0}{1}", newFirst, newLast);
    }
}
