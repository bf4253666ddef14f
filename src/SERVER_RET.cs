/// <summary>
/// Server status codes; the name of a code is its text key in the text table.
/// </summary>
public enum SERVER_RET
{
    RET_UNION_CODE_DISBAND = 1481,  // the union was disbanded
    RET_UNION_CODE_ADMIN = 1483,    // the player became the union's leader
}
