/*
 * Asks the throne holder for a speech: Show activates the panel and stores the callback.
 */
using UnityEngine.UI;
using M4u;
using UnityEngine;
using XLua;

///登基的玩家发言
[Hotfix]
public class ThroneInfoVC : M4uContextMonoBehaviour {

    public delegate void Delegate (string text);

    Delegate del;
    public InputField textInputField;

    public void Show (Delegate _del) {
        gameObject.SetActive (true);
        SetData (_del);
    }

    void SetData (Delegate _del) {
        del = _del;
    }

    /// <summary>
    /// With no callback the click is ignored; the text is trimmed, and empty or flagged text only
    /// shows a message and keeps the panel open, otherwise the callback receives it and the panel
    /// closes.
    /// </summary>
    public void OnClick_Yes () {
        if (del != null) {
            string replyWords = textInputField.text.Trim ();
            if (replyWords == string.Empty) {
                MessageVC.Show ("发言不能为空");
            } else {
                if (IllegalWordsHelper.instance.CheckIllegalWords (replyWords)) {
                    MessageVC.Show ("发言中含有敏感词");
                } else {
                    del.Invoke (replyWords);
                    gameObject.SetActive (false);
                }
            }
        }
    }
}
