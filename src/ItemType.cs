/// <summary>
/// The kind of an item, cast from the item table's type column.
/// </summary>
public enum ItemType
{
    /// <summary>The head-change item: using it opens the head picker.</summary>
    ChangeIcon = 5,
}
