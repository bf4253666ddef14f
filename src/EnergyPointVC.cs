/*
 * Exposes one bindable on/off flag, which ChildVC sets on each energy pip so that the first Energy
 * pips show lit.
 */
using M4u;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class EnergyPointVC : M4uContextMonoBehaviour
{
    public M4uProperty<bool> isOn = new M4uProperty<bool>();

    public bool IsOn
    {
        get
        {
            return isOn.Value;
        }
        set
        {
            isOn.Value = value;
        }
    }
}
