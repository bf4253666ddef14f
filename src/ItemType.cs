/// <summary>
/// The kind of an item, cast from the item table's type column. No value is named by the game.
/// </summary>
public enum ItemType
{
}
