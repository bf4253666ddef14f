/// <summary>
/// The item detail window: name, icon, description and the number held of one item, opened from an
/// item cell with SetData(itemId, number).
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class ItemDetailVC : ItemVC
{
    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
