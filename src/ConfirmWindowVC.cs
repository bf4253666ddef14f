/*
 * Runs one shared confirm dialog held by CommonObjects. Show activates it and SetData stores the
 * text, callback and style; a yes or no click hides the window, then reports the choice to the
 * stored callback.
 */
using System;
using M4u;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ConfirmWindowVC : M4uContextMonoBehaviour
{
    ConfirmWindowVC.Delegate del;
    public enum Style
    {
        YesAndNo,
        Yes
    }

    public delegate void Delegate(bool yes);

    private M4uProperty<string> text = new M4uProperty<string>();

    public string Text
    {
        get
        {
            return text.Value;
        }
        set
        {
            text.Value = value;
        }
    }
    public Button closeButton;

    #region 外部接口
    /// <summary>
    /// Does nothing when CommonObjects has no confirm window, in which case the callback never
    /// runs.
    /// </summary>
    public static void Show(string _text, ConfirmWindowVC.Delegate _del, 
        ConfirmWindowVC.Style _style = ConfirmWindowVC.Style.YesAndNo)
    {
        if (CommonObjects.Inst.confirm != null)
        {
            CommonObjects.Inst.confirm.Component.gameObject.SetActive(true);
            CommonObjects.Inst.confirm.Component.SetData(_text, _del, _style);
        }
    }
    #endregion

    /// <summary>
    /// Hides the window without calling the delegate, so the caller gets neither yes nor no.
    /// </summary>
    public void OnClick_close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The Yes style hides the No button, and each call replaces the previous callback.
    /// </summary>
    public void SetData(string _text, ConfirmWindowVC.Delegate _del,
        ConfirmWindowVC.Style _style = ConfirmWindowVC.Style.YesAndNo)
    {
        Text = _text;
        del = _del;
        style = _style;
        if(_style == Style.Yes)
        {
            ShowNoButton = false;
        }
        else
        {
            ShowNoButton = true;
        }
    }

    public void OnClick_Yes()
    {
        // The window hides before the callback runs, so a callback that opens another confirm
        // keeps it shown.
        this.gameObject.SetActive(false);
        if (del != null)
            del(true);
    }

    public void OnClick_No()
    {
        gameObject.SetActive(false);
        if (del != null)
            del(false);
    }

    private ConfirmWindowVC.Style style;
    private ConfirmWindowVC.Style style1;
    private M4uProperty<bool> showNoButton = new M4uProperty<bool>();

    public bool ShowNoButton
    {
        get
        {
            return showNoButton.Value;
        }
        set
        {
            showNoButton.Value = value;
        }
    }
}
