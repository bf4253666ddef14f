/*
 * Shows the current chapter's title, background and introduction each time it is enabled; clicking
 * its button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class ChapterStoryVC : MonoBehaviour
{
	public Image chapterBG;
	public Text chapterTitle;
	public Text chapterStory;
	public Button button;

	void Awake()
	{
		button.onClick.AddListener(OnClick);
	}

	void OnEnable()
	{
		InitWithCurrentChapter();
	}

	public void InitWithCurrentChapter()
	{
		var entry = ConfigManager.Inst.FindChapterById(RecordManager.Inst.playerRecord.battleMap.chapter + 1);
		// With no config entry, the content from the last time it was shown stays in place.
		if(entry != null)
		{
			chapterTitle.text = entry.name;
			chapterBG.sprite = ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.chapterBGPath, entry.background));
			chapterStory.text = entry.introduce;
		}
	}

	void OnClick()
	{
		gameObject.SetActive(false);
	}
}
