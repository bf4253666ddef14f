/*
 * Bindable breakdown of one hero attribute into four integer parts. HeroVM keeps one instance for
 * each attribute and fills it from the record through SetData.
 */
using UnityEngine;
using M4u;

[XLua.Hotfix]
public class HeroPropVM : M4uContextMonoBehaviour
{
    public M4uProperty<int> talent = new M4uProperty<int>();

    public int Talent
    {
        get
        {
            return this.talent.Value;
        }
        set
        {
            this.talent.Value = value;
        }
    }

    public M4uProperty<int> wife = new M4uProperty<int>();

    public int Wife
    {
        get
        {
            return this.wife.Value;
        }
        set
        {
            this.wife.Value = value;
        }
    }

    public M4uProperty<int> elixir = new M4uProperty<int>();

    public int Elixir
    {
        get
        {
            return this.elixir.Value;
        }
        set
        {
            this.elixir.Value = value;
        }
    }

    public M4uProperty<int> aura = new M4uProperty<int>();

    public int Aura
    {
        get
        {
            return this.aura.Value;
        }
        set
        {
            this.aura.Value = value;
        }
    }

    /// <summary>
    /// Each setter updates its M4u property, so bound views refresh immediately.
    /// </summary>
    public void SetData(RecordHeroProperty prop){
        this.Talent = prop.talent;
        this.Wife = prop.wife;
        this.Elixir = prop.elixir;
        this.Aura = prop.aura;
    }
}
