/// <summary>
/// Which yamen the yamen screen is showing: the own server's (0) or the cross-server one.
/// </summary>
public enum YamenKF
{
    Yamen = 0,
    KF = 1,         // 跨服
}
