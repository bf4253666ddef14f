/*
 * Loads JSON text assets from the "config" asset bundle and deserializes them with JsonUtility. It
 * can read a single object or a table, which is wrapped into an object with an array field. Both
 * loaders strip any folder prefix from the path first, and both log and return default(T) when the
 * asset is missing.
 */
using UnityEngine;

/// <summary>
/// 配置表加载器
/// </summary>
[XLua.Hotfix]
public class ConfigLoader
{
	public ConfigLoader() { }

    /// <summary>
    /// 从资源文件夹中加载对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path">获取对象路径</param>
    /// <returns></returns>
    public static T LoadObjectFromResources<T>(string path)
    {
        uint crcCode = 0;

        Debug.Log("crc校验：" + crcCode);

        // Only the last path segment names the asset, so "Config/vip_list" becomes "vip_list".
        if (path.Contains("/"))
        {
            path = path.Substring(path.LastIndexOf('/') + 1);
        }

        TextAsset ta = AssetBundles.AssetBundleManager.LoadAssetSync("config", path) as TextAsset;
        if (ta != null)
        {
            return JsonUtility.FromJson<T>(ta.ToString());
        }
        else
        {
            Debug.Log(string.Format("Load config object from resources {0} failed", path));
            return default(T);
        }
    }

    /// <summary>
    /// 从资源文件夹中加载表格
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public static T LoadTableFromResources<T>(string path)
    {
        if (path.Contains("/"))
        {
            path = path.Substring(path.LastIndexOf('/') + 1);
        }
        TextAsset ta = AssetBundles.AssetBundleManager.LoadAssetSync("config", path) as TextAsset;
        if (ta != null)
        {
            // JsonUtility cannot read a top-level JSON array, so "[{...},{...}]" becomes
            // {"array":[{...},{...}]}, which fills a field named array in T.
            string arrayTag = "{\"array\":";
            return JsonUtility.FromJson<T>(arrayTag + ta.ToString() + "}");
        }
        else
        {
            Debug.Log(string.Format("Load config table from resources {0} failed", path));
            return default(T);
        }
    }
}
