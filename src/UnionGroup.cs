/// <summary>
/// A member's rank in a union (guild); the numbers are the group ids the server sends.
/// </summary>
public enum UnionGroup
{
    admin = 1,      // 盟主
    master = 2,     // 副盟主
    elite = 3,      // 精英
    member = 4,     // 成员
}
