/*
 * Fills a skill card with a hero's current skill level, its value now and at the next level, and
 * the upgrade price, all read from the hero record and the skill-level config.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;

[Hotfix]
public class SkillCardVC : MonoBehaviour
{
    public Text levelText;
    public Text currentValueText;
    public Text nextValueText;
    public Text upgradePriceText;

    private HeroSkillType heroSkillType;

    public void Init(string heroId, HeroSkillType skillType)
    {
        class_Record_Hero_hx heroRec = RecordManager.Inst.func_FindHeroRecord_hx(heroId);
        int currentSkillLevel = 0;
        // Any type other than debate reads the learn skill.
        if (skillType == HeroSkillType.debate)
        {
            currentSkillLevel = heroRec.skillMap.debate.level;
        }
        else
        {
            currentSkillLevel = heroRec.skillMap.learn.level;
        }
        class_Config_HeroSkillLevelEntry_hx curLevelSkillConfig = ConfigManager.Inst.FindHeroSkillLevel(currentSkillLevel);
        class_Config_HeroSkillLevelEntry_hx nextLevelSkillConfig = ConfigManager.Inst.FindHeroSkillLevel(currentSkillLevel + 1);

        levelText.text = string.Format("Lv{0}", currentSkillLevel);

        // Debate shows crit_change as a percent with two decimals, so 0.0525 shows as 5.25%; the
        // other type shows crit_damage with none, 1.5 as 150%. A missing next level shows "--".
        if (skillType == HeroSkillType.debate)
        {
            currentValueText.text = string.Format("{0:P2}", curLevelSkillConfig.crit_change);
            if (nextLevelSkillConfig != null)
            {
                nextValueText.text = string.Format("{0:P2}", nextLevelSkillConfig.crit_change);
            }
            else
            {
                nextValueText.text = "--";
            }
        }
        else
        {
            currentValueText.text = string.Format("{0:P0}", curLevelSkillConfig.crit_damage);
            if (nextLevelSkillConfig != null)
            {
                nextValueText.text = string.Format("{0:P0}", nextLevelSkillConfig.crit_damage);
            }
            else
            {
                nextValueText.text = "--";
            }
        }
        // The price shown is the current level's exp.
        upgradePriceText.text = curLevelSkillConfig.exp.ToString();
    }
}
