/*
 * Shows a notice with a GodSign type's name and introduction text, taken from the GodSign config
 * entry for that type.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class MiracleNoticeVC : M4uContextMonoBehaviour
{
    M4uProperty<string> miracleName = new M4uProperty<string>();

    M4uProperty<string> miracleIntroduce = new M4uProperty<string>();

    public string MiracleName
    {
        get
        {
            return miracleName.Value;
        }
        set
        {
            miracleName.Value = value;
        }
    }

    public string MiracleIntroduce
    {
        get
        {
            return miracleIntroduce.Value;
        }
        set
        {
            miracleIntroduce.Value = value;
        }
    }

    private class_Config_GodSign_hx.GodSignType type;

    private class_Config_GodSign_hx.class_Entry_hx cfg;

    public void Show(class_Config_GodSign_hx.GodSignType _type)
    {
        type = _type;

        // The entry is read without a null check, so the type needs a config entry.
        cfg = ConfigManager.Inst.config_GodSign.Find(_type);

        MiracleName = cfg.name;
        MiracleIntroduce = cfg.text;

        // Turning the object off and on again fires its disable and enable callbacks even when the
        // notice is already visible, so anything driven by enabling runs again on each call.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        
    }
}
