/*
 * Holds head and cloth sprites as bindable properties, each paired with a plain property that
 * reads and writes the bound value.
 */
using M4u;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class PlayerBustVM : M4uContextMonoBehaviour
{
    public M4uProperty<Sprite> head = new M4uProperty<Sprite>();
    public Sprite Head
    {
        get { return head.Value; }
        set { head.Value = value; }
    }

    public M4uProperty<Sprite> cloth = new M4uProperty<Sprite>();
    public Sprite Cloth
    {
        get { return cloth.Value; }
        set { cloth.Value = value; }
    }

    void SetData(string headId)
    {
        
    }
}
