using System.Collections.Generic;
using M4u;
using UnityEngine;

/// <summary>
/// A dialogue screen that steps through a list of dialogue entries: each click shows the next one,
/// and after the last (or on skip) it hides itself and calls onDialogueEnd.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class DialogueVC : M4uContextMonoBehaviour
{
    public List<DialogueEntry> dialogueList = new List<DialogueEntry>();

    /// <summary>Called once when the dialogue ends, whether it ran to its end or was skipped.</summary>
    public System.Action onDialogueEnd;

    private int currentIndex = -1;
    private bool playing = false;
    /// <summary>When set, the end also hides the screen this dialogue sits in (the opening story).</summary>
    private bool closeParentOnEnd = false;

    private M4uProperty<string> roleName = new M4uProperty<string>();
    private M4uProperty<string> content = new M4uProperty<string>();
    private M4uProperty<Sprite> roleTexture = new M4uProperty<Sprite>();
    private M4uProperty<bool> showRole = new M4uProperty<bool>();
    private M4uProperty<Sprite> bgTexture = new M4uProperty<Sprite>();

    public string RoleName
    {
        get { return roleName.Value; }
        set { roleName.Value = value; }
    }

    public string Content
    {
        get { return content.Value; }
        set { content.Value = value; }
    }

    public Sprite RoleTexture
    {
        get { return roleTexture.Value; }
        set { roleTexture.Value = value; }
    }

    /// <summary>False for the narrator and the player, who show no portrait.</summary>
    public bool ShowRole
    {
        get { return showRole.Value; }
        set { showRole.Value = value; }
    }

    public Sprite BgTexture
    {
        get { return bgTexture.Value; }
        set { bgTexture.Value = value; }
    }

    public void AddDialogue(string _roleId, string _text, string _bg = "", string _bgm = "", string _entryId = "")
    {
        dialogueList.Add(new DialogueEntry(_roleId, _text, _bg ?? string.Empty, _bgm ?? string.Empty, _entryId ?? string.Empty));
    }

    public void ClearDialogue()
    {
        dialogueList.Clear();
        currentIndex = -1;
    }

    /// <summary>
    /// Fills the list with the story of a stage: the role1/text1, role2/text2 ... columns of its row
    /// in the stage table (chapter and stage are one-based, as in the table). The entries are made
    /// now, so a hero's portrait follows the hero's current look.
    /// </summary>
    public void InitWithStage(int _chapter, int _stage)
    {
        ClearDialogue();
        class_Config_StageEntry_hx stage = ConfigManager.Inst.FindStage(_chapter, _stage);
        if (stage != null)
        {
            dialogueList.AddRange(CommonFunctions.ParseDialogueEntries(stage));
        }
    }

    /// <summary>
    /// Fills the list with the story before a chapter's boss: the role/text columns of the
    /// chapter's row in the chapter table (the chapter is one-based).
    /// </summary>
    public void InitWithChapterBoss(int _chapter)
    {
        ClearDialogue();
        class_Config_ChapterEntry_hx chapter = ConfigManager.Inst.FindChapterById(_chapter);
        if (chapter != null)
        {
            dialogueList.AddRange(CommonFunctions.ParseDialogueEntries(chapter));
        }
    }

    /// <summary>
    /// Shows this screen and the first entry. An empty list ends at once.
    /// </summary>
    public void StartDialogue()
    {
        gameObject.SetActive(true);
        playing = true;
        currentIndex = -1;
        ShowNext();
    }

    /// <summary>
    /// StartDialogue with the end callback; with _closeParentOnEnd the screen holding this dialogue
    /// is hidden too when it ends.
    /// </summary>
    public void StartDialogue(System.Action _onDialogueEnd, bool _closeParentOnEnd)
    {
        onDialogueEnd = _onDialogueEnd;
        closeParentOnEnd = _closeParentOnEnd;
        StartDialogue();
    }

    public void OnClick_Next()
    {
        if (playing)
        {
            ShowNext();
        }
    }

    public void OnClick_Skip()
    {
        DialogueEnd();
    }

    /// <summary>
    /// Ends the dialogue: hides the screen (and its parent when asked) and calls onDialogueEnd. A
    /// second call before the next start does nothing.
    /// </summary>
    public void DialogueEnd()
    {
        if (!playing)
        {
            return;
        }
        playing = false;

        gameObject.SetActive(false);
        if (closeParentOnEnd && transform.parent != null)
        {
            transform.parent.gameObject.SetActive(false);
        }
        closeParentOnEnd = false;

        if (onDialogueEnd != null)
        {
            onDialogueEnd();
        }
    }

    /// <summary>
    /// Moves to the next entry that has a role, or ends after the last.
    /// </summary>
    private void ShowNext()
    {
        currentIndex++;
        while (currentIndex < dialogueList.Count && !dialogueList[currentIndex].CheckValid())
        {
            currentIndex++;
        }

        if (currentIndex >= dialogueList.Count)
        {
            DialogueEnd();
            return;
        }

        ShowEntry(dialogueList[currentIndex]);
    }

    private void ShowEntry(DialogueEntry entry)
    {
        // The player's lines carry the player's own name, which the entry does not hold.
        if (entry.roleType == DialogueEntry.RoleType.Player && RecordManager.rec != null)
        {
            RoleName = RecordManager.rec.recordName;
        }
        else
        {
            RoleName = entry.roleName;
        }
        Content = entry.text;
        RoleTexture = entry.roleTexture;
        ShowRole = entry.roleType != DialogueEntry.RoleType.VoiceOver && entry.roleType != DialogueEntry.RoleType.Player;

        // An entry without a background keeps the one shown before.
        if (entry.bgTexture != null)
        {
            BgTexture = entry.bgTexture;
        }
        if (entry.bgmAC != null)
        {
            UISoundHelper.Inst.TryPlayBGM(entry.bgmAC);
        }
    }
}
