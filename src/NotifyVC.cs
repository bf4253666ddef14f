/*
 * Builds the notice panel. NotifyVC sorts notify records and bulletins from RecordManager newest
 * first and makes one NotifyItemVC per entry through a shared UIItemAlloter. It then expands the
 * first entry's content. A NotifyItemVC holds either record type and exposes Title, Content and
 * ShowContent for its bound view. ShowConentFor walks the alloter's live items and sets
 * ShowContent only where the id matches, and a title click routes back into it through
 * CommonObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using M4u;

[Hotfix(HotfixFlag.Stateless)]
public class NotifyItemVC : M4uContextMonoBehaviour
{
    public class_Record_Notify_hx data;
    public class_Bulletin_hx Bulletindata;

    /// <summary>
    /// Each public property reads and writes its M4uProperty field, which is what the M4u context
    /// binds to the view.
    /// </summary>
    private M4uProperty<bool> showContent = new M4uProperty<bool>();
    public bool ShowContent
    {
        get { return showContent.Value; }
        set
        {
            showContent.Value = value;
        }
    }

    private M4uProperty<string> title = new M4uProperty<string>();
    public string Title
    {
        get { return title.Value; }
        set
        {
            title.Value = value;
        }
    }

    private M4uProperty<string> content = new M4uProperty<string>();
    public string Content
    {
        get { return content.Value; }
        set
        {
            content.Value = value;
        }
    }

    private void OnEnable()
    {

    }

    public void SetData(class_Record_Notify_hx _data)
    {
        this.data = _data;
        this.Title = data.name;
        this.Content = data.msg;
    }

    public void SetData(class_Bulletin_hx _data)
    {
        this.Bulletindata = _data;
        this.Title = Bulletindata.name;
        this.Content = Bulletindata.msg;
    }

    public void OnClick_Title()
    {
        // Only a stored notify record is acted on; Bulletindata is not checked here.
        if (data != null)
        {
            CommonObjects.Inst.notify.Component.ShowConentFor(data.id);
        }
    }
}

[Hotfix(HotfixFlag.Stateless)]
public class NotifyVC : MonoBehaviour
{

    public UIItemAlloter alloter;

    private bool appendBulletins;

    /// <summary>
    /// Notifies are laid out first, then bulletins. Both share one alloter; the bulletin pass keeps
    /// the notify items when they were laid out just before it.
    /// </summary>
    void OnEnable()
    {
        if(RecordManager.Inst.notifyData != null)
        {
            SetData(RecordManager.Inst.notifyData);
        }
        if(RecordManager.Inst.bulletin != null)
        {
            // True only when notifies were just laid out, so the bulletin pass appends instead of
            // resetting the alloter. It is cleared again afterwards, so a later public SetData
            // call starts from an empty alloter.
            appendBulletins = RecordManager.Inst.notifyData != null;
            SetData(RecordManager.Inst.bulletin);
            appendBulletins = false;
        }

    }
    private void SetData(Dictionary<string, class_Record_Notify_hx> _data)
    {
        if (_data == null)
        {
            return;
        }
        List<class_Record_Notify_hx> _list = new List<class_Record_Notify_hx>(_data.Values);
        _list.Sort(SortNotify);
        alloter.ResetAllItems();
        for (int i = 0; i < _list.Count; i++)
        {
            GameObject _itemObj = alloter.MakeNewItem();
            NotifyItemVC _item = _itemObj.GetComponent<NotifyItemVC>();
            _item.SetData(_list[i]);
        }

        if (_list.Count > 0)
        {
            // Expands the newest notify; when bulletins follow, their own call moves the expansion
            // to the newest bulletin.
            this.ShowConentFor(_list[0].id);
        }
    }
    public void SetData(Dictionary<string, class_Bulletin_hx> _data)
    {
        if (_data == null)
        {
            return;
        }
        List<class_Bulletin_hx> _list2 = new List<class_Bulletin_hx>(_data.Values);
        _list2.Sort(SortBulletin);
        if (!appendBulletins)
        {
            alloter.ResetAllItems();
        }
        for (int i = 0; i < _list2.Count; i++)
        {
            GameObject _itemObj = alloter.MakeNewItem();
            NotifyItemVC _item = _itemObj.GetComponent<NotifyItemVC>();
            _item.SetData(_list2[i]);
        }

        if (_list2.Count > 0)
        {
            this.ShowConentFor(_list2[0].id);
        }
    }
    int SortNotify(class_Record_Notify_hx a, class_Record_Notify_hx b)
    {
        // Descending by startTime: returning 1 when a is earlier puts later entries first. Times
        // 100 and 200 sort as 200, 100, so index 0 is the newest.
        if (a.startTime < b.startTime)
        {
            return 1;
        }
        else if (a.startTime == b.startTime)
        {
            return 0;
        }
        else return -1;
    }
    int SortBulletin(class_Bulletin_hx a, class_Bulletin_hx b)
    {
        if (a.startTime < b.startTime)
        {
            return 1;
        }
        else if (a.startTime == b.startTime)
        {
            return 0;
        }
        else return -1;
    }
    public void ShowConentFor(string _id)
    {
        List<GameObject> _list = alloter.GetAvailableItems();
        for (int i = 0; i < _list.Count; i++)
        {
            var _item = _list[i].GetComponent<NotifyItemVC>();
            // Notify items match on data.id and the others on Bulletindata.id, so every
            // non-matching item is collapsed and only matching ones stay expanded.
            _item.ShowContent = _item.data != null ? (_item.data.id == _id) : (_item.Bulletindata != null && _item.Bulletindata.id == _id);
        }
    }
}
