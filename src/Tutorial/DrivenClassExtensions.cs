/*
 * Extension methods exposed to Lua that log and return DrivenClass's DMF or BaseClass's BMF.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp]
    public static class DrivenClassExtensions
    {
        public static int GetSomeData(this DrivenClass obj)
        {
            Debug.Log("GetSomeData ret = " + obj.DMF);
            return obj.DMF;
        }

        public static int GetSomeBaseData(this BaseClass obj)
        {
            Debug.Log("GetSomeBaseData ret = " + obj.BMF);
            return obj.BMF;
        }

        /// <summary>
        /// Closes GenericMethod over string so callers get a non-generic method they can call.
        /// </summary>
        public static void GenericMethodOfString(this DrivenClass obj)
        {
            obj.GenericMethod<string>();
        }
    }
}
