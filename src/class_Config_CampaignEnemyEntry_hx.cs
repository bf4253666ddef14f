/// <summary>
/// One campaign foot-soldier enemy: its name, images and four bark lines.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_CampaignEnemyEntry_hx
{
    public string enemy_name;
    public string enemy_icon;
    public string enemy_draw;
    public string enemy_text1;
    public string enemy_text2;
    public string enemy_text3;
    public string enemy_text4;
}
