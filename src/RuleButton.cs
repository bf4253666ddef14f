/*
 * Makes a button show a rule text chosen by a resource key, after closing the hero detail.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;


[Hotfix]
public class RuleButton : MonoBehaviour
{
    public string ruleTextKey;


    void Awake()
    {
        // Needs a Button component on the same object.
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        //disable hero detail
        CommonObjects.Inst.heroes.Component.heroDetail.Cancel();
        // ruleTextKey is looked up in TextRes at click time.
        CommonObjects.Inst.rule.Component.ShowText( TextRes.Get(ruleTextKey) );

        
    }
}
