/*
 * Runs a Lua constant script from the asset bundle in the shared Lua environment and reads global
 * values back from it by path. Inst runs Init only when it has to create the component, and Init
 * caches two party settings. Load2TimeStamps turns a two-element list of [hours, minutes, seconds]
 * triples into second counts.
 */
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ConstantConfigManager : MonoBehaviour
{
	/// <summary>
	/// An instance found in the scene is returned without Init; only a newly created one is
	/// initialised here.
	/// </summary>
	public static ConstantConfigManager Inst
	{
		get
		{
			if (_sInst == null)
			{
				_sInst = FindObjectOfType(typeof(ConstantConfigManager)) as ConstantConfigManager;
			}

			if (_sInst == null)
			{
				var go = new GameObject("ConstantConfigManager");
				_sInst = go.AddComponent<ConstantConfigManager>();
				Debug.Log("Could not locate an ConstantConfigManager object. It was Generated Automaticly.");

				// _sInst is already set, so the Inst calls inside Init return this same object.
				_sInst.Init();
			}

			return _sInst;
		}
	}

	public int partyDuration { get; private set; }
	public int partyStoreAutoRefreshInterval { get; private set; }

	private static ConstantConfigManager _sInst = null;

	public void Init()
	{
		var txt = (AssetBundleManager.LoadAssetSync("config", "constant") as TextAsset);
		LuaMgr.Inst.env.DoString(txt.text);

		partyDuration = ConstantConfigManager.Inst.GetValue<int>("DF_PARTY_OPEN");
		partyStoreAutoRefreshInterval = ConstantConfigManager.Inst.GetValue<int>("DF_PARTY_REFRESH");
	}

	public T GetValue<T>(string name)
	{
		return LuaMgr.Inst.env.Global.GetInPath<T>(name);
	}

	/// <summary>
	/// Returns the script's first result cast to T, or default(T) when it returns nothing; a
	/// mismatched type makes the cast throw.
	/// </summary>
	public T DoString<T>(string _str)
	{
		object[] o = LuaMgr.Inst.env.DoString(_str);
		if(o.Length>0)
			return (T)o[0];
		return default(T);
	}

	/// <summary>
	/// Both outputs are 0 unless the list has exactly two entries.
	/// </summary>
	public void Load2TimeStamps(string path, out long ts1, out long ts2)
	{
		var listListInt = ConstantConfigManager.Inst.GetValue<List<List<int>>>(path);
		if (listListInt.Count == 2)
		{
			ts1 = ListInt2TimeStamp(listListInt[0]);
			ts2 = ListInt2TimeStamp(listListInt[1]);
		}
		else
		{
			ts1 = 0;
			ts2 = 0;
		}
	}

	/// <summary>
	/// Hours, minutes and seconds to a second count: [1,30,15] gives 5415; any other list length
	/// gives 0.
	/// </summary>
	private long ListInt2TimeStamp(List<int> list)
	{
		long ts = 0;
		if (list.Count == 3)
		{
			ts = list[0] * 3600 + list[1] * 60 + list[2];
		}
		return ts;
	}
}
