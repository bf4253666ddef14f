/*
 * Gives a scene-level singleton, reached through Inst, that loads assets from Unity's Resources
 * folders. Load<T> passes the path straight to Resources.Load, while LoadSprite loads a prefab
 * under AtlasPrefabs/ and returns the sprite of its SpriteRenderer. When that load fails,
 * LoadSprite logs a warning and returns null instead of throwing.
 */
using UnityEngine;
using System;

[XLua.Hotfix]
public class ResourceManager : MonoBehaviour
{
    private static ResourceManager _sInst = null;

    public static ResourceManager Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
            }
            if (_sInst == null)
            {
                GameObject go = new GameObject("ResourceManager");

                _sInst = go.AddComponent<ResourceManager>();

                Debug.Log("Could not locate an ResourceManager object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    public T Load<T>(string path) where T : UnityEngine.Object
    {
        return Resources.Load<T>(path);
    }

    public Sprite LoadSprite(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        try
        {
            // A missing prefab, or one without a SpriteRenderer, leads to a NullReferenceException
            // here, and the catch below turns it into a warning and null.
            return Resources.Load<GameObject>("AtlasPrefabs/" + path).GetComponent<SpriteRenderer>().sprite;
        }
        catch (Exception)
        {
            Debug.LogWarningFormat("Cannot load sprite from {0}", path);
			return null;
        }
    }
}
