/*
 * Rule text panel: ShowText stores the string in the bound property and then activates the object.
 */
using UnityEngine;

using M4u;
using UnityEngine.UI;
using DG.Tweening;
using XLua;

[Hotfix]
public class RuleVC : M4uContextMonoBehaviour
{
    M4uProperty<string> ruleText = new M4uProperty<string>();

    public string RuleText
    {
        get { return ruleText.Value; }
        set { ruleText.Value = value; }
    }

    public void ShowText(string str)
    {
        RuleText = str;
        gameObject.SetActive(true);
    }
}
