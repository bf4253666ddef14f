/*
 * Sends a union bossInfo request, with no extension data, each time the object is enabled.
 */
using M4u;
using XLua;

[Hotfix]
public class UnionBossListVC : M4uContextMonoBehaviour
{
    void OnEnable()
    {
        SendRequest();

    }

    void SendRequest()
    {

        var h = new UnionHandler(UnionHandler.Module.bossInfo, null,
            (success, retBody) =>
            {
                if (success)
                {
                }
            });
        h.func_Send_hx();
    }
}
