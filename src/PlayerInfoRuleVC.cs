/*
 * Shows a rule text panel: ShowText stores the string in the bound property and activates the
 * object.
 */
using UnityEngine;

using M4u;
using UnityEngine.UI;
using DG.Tweening;


public class PlayerInfoRuleVC : M4uContextMonoBehaviour {


    M4uProperty<string> ruleText = new M4uProperty<string>();

    public string RuleText
    {
        get { return ruleText.Value; }
        set { ruleText.Value = value; }
    }

    public void On_Click()
    {
        // Looks up the "Rule_Level" resource text.
        ShowText(TextRes.Get("Rule_Level"));
    }


    public void ShowText(string str)
    {
        RuleText = str;
        gameObject.SetActive(true);
    }
}
