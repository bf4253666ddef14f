// Stand-in for the AssetBundles manager: a bundle is the folder Assets/AssetBundles/<bundle>/, and an
// asset in it is a file there, loaded as a TextAsset. The load operations finish at once.
using System.Collections;
using System.IO;
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleManifest { }

    /// <summary>A load operation: an IEnumerator that a coroutine waits on.</summary>
    public class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return false; }
        public void Reset() { }
        public bool IsDone() { return true; }
    }

    public static class AssetBundleManager
    {
        public static AssetBundleManifest m_AssetBundleManifest;
        public static string BaseDownloadingURL { get; private set; }
        public static string localAssetBundlePath { get { return Path.Combine(Application.dataPath, "AssetBundles") + "/"; } }

        public static void SetSourceAssetBundleURL(string url)
        {
            BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
        }

        public static AssetBundleLoadOperation Initialize()
        {
            m_AssetBundleManifest = new AssetBundleManifest();
            return new AssetBundleLoadOperation();
        }

        public static AssetBundleLoadOperation LoadABAsync(string assetBundleName)
        {
            return new AssetBundleLoadOperation();
        }

        public static Object LoadAssetSync(string assetBundleName, string assetName)
        {
            string file = Resources.TextFile(Path.Combine(Application.dataPath, "AssetBundles", assetBundleName), assetName);
            if (file == null) return null;
            return new TextAsset(File.ReadAllText(file)) { name = assetName };
        }
    }
}
