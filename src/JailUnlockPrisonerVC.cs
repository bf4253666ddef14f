/*
 * SetData looks up the prisoner's table entry and copies its name, description and drawing into
 * bound properties for the panel to show. Close only hides the object, so the next SetData reuses
 * the same panel.
 */
using M4u;
using UnityEngine;

/// <summary>
/// The panel that shows a prisoner newly brought into the jail.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class JailUnlockPrisonerVC : M4uContextMonoBehaviour
{
    private M4uProperty<string> prisonerName = new M4uProperty<string>();
    public string PrisonerName
    {
        get { return prisonerName.Value; }
        set { prisonerName.Value = value; }
    }

    private M4uProperty<string> description = new M4uProperty<string>();
    public string Description
    {
        get { return description.Value; }
        set { description.Value = value; }
    }

    private M4uProperty<Sprite> prisonerDraw = new M4uProperty<Sprite>();
    public Sprite PrisonerDraw
    {
        get { return prisonerDraw.Value; }
        set { prisonerDraw.Value = value; }
    }

    public void SetData(string prisonerId)
    {
        // The entry is used without a null check, so the id must exist in the prisoner table.
        class_Config_PrisonerTable_hx.Entry cfg = ConfigManager.Inst.FindPrisoner(prisonerId);
        PrisonerName = cfg.name;
        Description = cfg.des;
        PrisonerDraw = cfg.drawSprite;
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
