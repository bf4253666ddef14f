using XLua;
using M4u;
using UnityEngine;

/// <summary>
/// The alliance screen shown to a player who belongs to one: holds the log bar, the header of the
/// player's own alliance, and the panels its views open (members, management, boss ...). It fetches
/// the alliance's base data (name, level, members, applies ...) into RecordManager.unionBaseData.
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class InUnionMainVC : M4uContextMonoBehaviour
{
    public UnionLogBarVC logBar;
    public UnionMemberListVC memberList;
    public UnionBossVC boss;
    public UnionApplyVC apply;
    public ChangeAdminVC changeAdmin;
    public ModUnionInfoVC modUnionInfo;
    public ChangeGroupVC changeGroup;

    bool inited;

    /// <summary>The player's own alliance, following the shared record.</summary>
    public UnionBaseVM Union { get; set; }

    void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Union = new UnionBaseVM(true);
        }
    }

    void Awake()
    {
        TryInit();
    }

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
                memberList.SendRequest();
            }
        });
        handler.func_Send_hx();
    }
}
