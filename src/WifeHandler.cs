using System;
using System.Collections.Generic;

/// <summary>
/// Requests of the wife module (subAddress "wife"). Only the part the home reply carries is here so
/// far: which wives are unlocked.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class WifeHandler : HttpRequestHandler
{
    public override string subAddress { get { return "wife"; } }

    /// <summary>
    /// The wives whose unlock state the server reports, keyed by wife id.
    /// </summary>
    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_islock
    {
        public Dictionary<string, Record_Wife> wifeMap;

        /// <summary>
        /// Writes the wives into the record. A wife that becomes unlocked here (islock 1 where the
        /// record had her locked or missing) is saved as unlockWife, so the home screen plays her
        /// story once.
        /// </summary>
        public void Set()
        {
            if (wifeMap == null)
            {
                return;
            }
            foreach (KeyValuePair<string, Record_Wife> wife in wifeMap)
            {
                if (wife.Value == null)
                {
                    continue;
                }
                Record_Wife old;
                RecordManager.rec.wifeMap.TryGetValue(wife.Key, out old);
                if (wife.Value.islock == 1 && (old == null || old.islock != 1))
                {
                    LocalSaveManager.Inst.unlockWife = wife.Key;
                }
                RecordManager.rec.wifeMap[wife.Key] = wife.Value;
            }
        }
    }
}
