using UnityEngine;
using XLua;

namespace Tutorial
{
    /// <summary>
    /// The derived class of the Lua-export sample: its own property and a generic method beside the
    /// base class's.
    /// </summary>
    [LuaCallCSharp]
    public class DrivenClass : BaseClass
    {
        public int DMF { get; set; }

        public void GenericMethod<T>()
        {
            Debug.Log("GenericMethod<" + typeof(T) + ">");
        }
    }
}
