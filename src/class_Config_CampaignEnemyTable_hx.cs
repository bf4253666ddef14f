/// <summary>
/// The campaign enemy table ("enemylist"); FightVC picks a row by the battle step.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_CampaignEnemyTable_hx
{
    public class_Config_CampaignEnemyEntry_hx[] array;
}
