using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own extension methods of GameObject.
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public static class GameObjectExtensions
{
    /// <summary>
    /// The components of type T on the active descendants of _self, without those on _self itself.
    /// </summary>
    public static T[] GetComponentsInChildrenWithoutSelf<T>(this GameObject _self) where T : Component
    {
        T[] all = _self.GetComponentsInChildren<T>();
        List<T> result = new List<T>(all.Length);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].gameObject != _self)
            {
                result.Add(all[i]);
            }
        }
        return result.ToArray();
    }
}
