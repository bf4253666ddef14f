using XLua;
using UnityEngine;

/// <summary>
/// The alliance screen shown to a player who belongs to one: holds the log bar and fetches the
/// alliance's base data (name, level, members, applies ...) into RecordManager.unionBaseData.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class InUnionMainVC : MonoBehaviour
{
    public UnionLogBarVC logBar;

    /// <summary>
    /// Requests the base data of the player's own alliance; on success it replaces
    /// RecordManager.unionBaseData and tells the alliance listeners.
    /// </summary>
    public void SendRequest()
    {
        UnionHandler.Extension_UnionId extension = new UnionHandler.Extension_UnionId();
        extension.unionId = RecordManager.rec.LMMap.id;
        UnionHandler handler = new UnionHandler(UnionHandler.Module._base, extension, delegate(bool success, object retBody)
        {
            if (success)
            {
                RecordManager.Inst.unionBaseData = (class_Record_UnionBase_hx)retBody;
                RecordManager.Inst.func_UpdateUnionRecord_hx();
            }
        });
        handler.func_Send_hx();
    }
}
