/*
 * Shows a hero model and a contact entry. Start builds a HeroVM from heroID and copies the
 * describe and name of the QQ config entry with id 3 into Qq and Name.
 */
using UnityEngine;
using M4u;

using XLua;
[Hotfix(HotfixFlag.Stateless)]
public class QQGroupVC : M4uContextMonoBehaviour
{
   
	HeroVM hero;
	M4uProperty<string> qq = new M4uProperty<string>();
	M4uProperty<string> name = new M4uProperty<string>();

	public HeroVM Hero { get { return hero; } set { hero = value; } }
	public string Name { get { return name.Value; } set { name.Value = value; } }
	public string Qq { get { return qq.Value; } set { qq.Value = value; } }

	public string heroID = "mk032";
	private void Start()
	{
		Hero = new HeroVM();
		Hero.SetData(heroID);

        if (ConfigManager.Inst.config_qq.array != null)
        {
            foreach (class_Config_QQ_hx.Entry tace in ConfigManager.Inst.config_qq.array)
            {

                // Every entry is scanned, so if several have id 3 the last one wins; if none does,
                // the fields stay unset.
                if (tace.id == 3)
                {
                    Qq = tace.describe;
                    Name = tace.name;
                }
            }
        }
        
	}
}
