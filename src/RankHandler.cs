using System;

/// <summary>
/// Rank requests ("rank" endpoint). Only the reply of a rank list is declared so far.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RankHandler : HttpRequestHandler
{
    public override string subAddress { get { return "rank"; } }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Get
    {
        /// <summary>
        /// The player's own place in the list.
        /// </summary>
        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>
            /// Zero-based; negative when not ranked.
            /// </summary>
            public int rank;
            /// <summary>
            /// "1000" while the rank reward can still be taken.
            /// </summary>
            public string code;
        }

        public Extension extension;
    }
}
