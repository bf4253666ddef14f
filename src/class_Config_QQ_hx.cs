/// <summary>
/// The customer-service contacts table ("customerservice"): the settings screen shows rows 1 and
/// 2, the QQ group screen row 3.
/// </summary>
[System.Serializable]
[XLua.Hotfix]
public class class_Config_QQ_hx
{
    [System.Serializable]
    [XLua.Hotfix]
    public class Entry
    {
        public int id;
        public string name;
        public string describe;
    }

    public Entry[] array;
}
