using UnityEngine;

/// <summary>
/// Runs the beginner tutorial: its steps are shown one at a time, from the first, once it is asked
/// to start; doTutorial stays set until the last step is done.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class TutorialMgr : MonoSingleton<TutorialMgr>
{
    /// <summary>True while the tutorial is running.</summary>
    public bool doTutorial = false;

    /// <summary>The step objects (a hint or highlight each), in tutorial order.</summary>
    public GameObject[] items = new GameObject[0];

    /// <summary>Index of the step being shown.</summary>
    public int currentItem = 0;

    /// <summary>Goes back to the first step and hides every step.</summary>
    public void InitTutorial()
    {
        currentItem = 0;
        HideAllItems();
    }

    /// <summary>
    /// Shows the current step while the tutorial runs; past the last step the tutorial ends.
    /// </summary>
    public void TryRunCurrentItem()
    {
        if (!doTutorial)
        {
            return;
        }

        if (items == null || currentItem >= items.Length)
        {
            EndTutorial();
            return;
        }

        HideAllItems();
        if (items[currentItem] != null)
        {
            items[currentItem].SetActive(true);
        }
    }

    /// <summary>The current step is done: moves on to the next one.</summary>
    public void OnClick_Next()
    {
        if (!doTutorial)
        {
            return;
        }
        currentItem++;
        TryRunCurrentItem();
    }

    private void EndTutorial()
    {
        HideAllItems();
        doTutorial = false;
        Debug.Log("Tutorial finished");
    }

    private void HideAllItems()
    {
        if (items == null)
        {
            return;
        }
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].SetActive(false);
            }
        }
    }
}
