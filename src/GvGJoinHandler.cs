/*
 * Handles the "join" reply: on the success code it stores the deserialized gvg record in
 * playerRecord and copies its isget into playerRecord.id; other codes are ignored, and there is no
 * callback.
 */
using Newtonsoft.Json;

public class GvGJoinHandler : HttpRequestHandler
{
    public override string subAddress
    {
        get { return "join"; }
    }
    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            var retBody = JsonConvert.DeserializeObject<class_Record_gvgYamenMap_hx>(jsonStr);
            RecordManager.Inst.playerRecord.id = retBody.isget;
            RecordManager.Inst.playerRecord.gvgMap = retBody;
        }
    }
}
