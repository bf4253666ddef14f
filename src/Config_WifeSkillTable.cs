/*
 * Wife skill rows that boost a hero. Parsing fills two display fields: the influenced hero's
 * member_name, looked up through ConfigManager, and a property name chosen by add_hero_type.
 */
using System;

[System.Serializable]
[XLua.Hotfix]
public class Config_WifeSkillTable
{
    [System.Serializable]
    [XLua.Hotfix]
	public class Entry
	{
        public string wife_skill_id;
        public string wife_skill_name;
        public string influence_hero;
        public int add_hero_type;
        public int add_hero_sum;
        public float add_hero_rate;
        public int intimacy;

        //=======lua extend field========
        public string heroName;
        public string heroPropName;

        /// <summary>
        /// heroName stays unset when FindHero returns null, so the hero config must be available to
        /// ConfigManager before this runs. add_hero_type 1 uses a fixed literal. Values 2 to 5 use
        /// the force, intelligence, political and charm names from CommonFunctions, in that order.
        /// Any other value leaves heroPropName unchanged.
        /// </summary>
        public void func_Parse_hx()
        {
            var heroConfig = ConfigManager.Inst.FindHero(influence_hero);
            if(heroConfig!=null)
            {
                heroName = heroConfig.member_name;
            }
            switch(add_hero_type)
            {
                case 1:
                    heroPropName = "全属性";
                    break;
                case 2:
                    heroPropName = CommonFunctions.GetHeroPropName( HeroPropertyType.force );
                    break;
                case 3:
                    heroPropName = CommonFunctions.GetHeroPropName( HeroPropertyType.intelligence );
                    break;
                case 4:
                    heroPropName = CommonFunctions.GetHeroPropName( HeroPropertyType.political );
                    break;
                case 5:
                    heroPropName = CommonFunctions.GetHeroPropName( HeroPropertyType.charm );
                    break;
            }
        }
	}

	public Entry[] array;

    public void func_Parse_hx()
    {
        foreach(var e in array)
        {
            e.func_Parse_hx();
        }
    }
}
