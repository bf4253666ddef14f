/*
 * Preview rows for the activity panel hold only display fields, with no parse step, and iconSprite
 * loads the icon from the predict background path each time it is read.
 */
using UnityEngine;
using XLua;

/// <summary>
/// 活动台界面预览表
/// </summary>
[Hotfix]
[System.Serializable]
public class class_Config_Predict_hx
{
    public Entry[] array;
    [Hotfix]
    [System.Serializable]
    public class Entry
    {
        public int id;
        public string name;
        public string description;
        public string condition;
        public string icon;
        public string type;
        public int level;
        public Sprite iconSprite
        {
            get { return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.predictBGPath, icon)); }
        }
    }
}
