/*
 * Nav entry for one king in the palace tab list; SetData stores the king id and looks up the
 * displayed title from the king table.
 */
using M4u;
using XLua;

///王分页item中的单元
[Hotfix]
public class PalaceNavItemVC : M4uContextMonoBehaviour {
    public string kingId;
    public M4uProperty<string> kingTitle = new M4uProperty<string> ();

    public string KingTitle {
        get { return kingTitle.Value; }
        set { kingTitle.Value = value; }
    }

    public void SetData (string _kingId) {
        kingId = _kingId;
        class_Config_KingTable_hx.class_Entry_hx kingEntry = ConfigManager.Inst.config_KingTable.FindEntry (kingId);
        KingTitle = kingEntry.name;
    }

    public void OnClick () {
    }
}
