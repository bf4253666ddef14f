/// <summary>
/// The campaign chapter table ("chapterlist"). maxChapterId is the highest chapter id in it,
/// worked out by func_Parse_hx.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_ChapterTable_hx
{
    public class_Config_ChapterEntry_hx[] array;
    public int maxChapterId;

    public void func_Parse_hx()
    {
        maxChapterId = 0;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].chapter > maxChapterId)
            {
                maxChapterId = array[i].chapter;
            }
        }
    }
}
