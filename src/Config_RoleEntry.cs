using UnityEngine;

/// <summary>
/// One story role (ids starting "ro"): its name, icon and full drawing.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class Config_RoleEntry
{
    public string role_id;
    public string name;
    public string icon;
    public string draw;

    public Sprite iconSprite
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.roleIconPath, icon));
        }
    }

    public Sprite drawSprite
    {
        get
        {
            return ResourceManager.Inst.LoadSprite(PathDef.MakePath(PathDef.roleDrawPath, draw));
        }
    }

    /// <summary>
    /// The same drawing as drawSprite.
    /// </summary>
    public Sprite drawTexture
    {
        get
        {
            return drawSprite;
        }
    }
}
