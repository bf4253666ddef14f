/*
 * Base type exposed to Lua through xLua's LuaCallCSharp attribute. It holds an instance property
 * and a static field, starting at 1, which its two methods log.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp]
    public class BaseClass
    {
        public int BMF { get; set; }

        public static int BSF = 1;

        public BaseClass()
        {

        }

        public static void BSFunc()
        {
            Debug.Log("Driven Static Func, BSF = " + BSF);
        }

        public void BMFunc()
        {
            Debug.Log("Driven Member Func, BMF = " + BMF);
        }
    }
}
