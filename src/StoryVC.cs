/*
 * Plays the opening story: each row of the story table becomes a dialogue line in array order, and
 * the skip button records an analytics event, ends the dialogue and hides the panel.
 */
using UnityEngine;
using LitJson;
using XLua;

[Hotfix]
public class StoryVC : MonoBehaviour
{
    public DialogueVC dialogue;

    public void PlayInitialStory(System.Action onStoryEnd = null)
    {
        // Clears the dialogue first so an earlier run adds no lines twice.
        dialogue.ClearDialogue();
        foreach (var i in ConfigManager.Inst.config_storyTable.array)
        {
            dialogue.AddDialogue(i.role, i.text, i.bg, i.bgm, i.plot_id);
        }
        // onStoryEnd may be null.
        dialogue.StartDialogue(onStoryEnd, true);
    }

    public void OnClick_Skip()
    {
        TalkingDataGA.OnEvent("SkipInitialStory", null);
        // Ends the dialogue before the object is deactivated.
        dialogue.DialogueEnd();
        gameObject.SetActive(false);
    }
}
