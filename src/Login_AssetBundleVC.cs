/*
 * Loads asset bundles and startup data in a fixed order, showing progress text, then hands over to
 * server selection. The manifest comes from the server when downloading is enabled. Streaming
 * assets are used whenever no manifest is loaded after that step. The config bundle loads before
 * ConfigManager.Init runs, and the hotfix bundle loads last.
 */
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class Login_AssetBundleVC : MonoBehaviour
{
	public Text text;

	public bool iskai = false;
	private void OnEnable()
	{
	}

	public void StartLoadABs()
	{
		StartCoroutine(LoadABs());
	}

	private IEnumerator LoadABs()
	{
		if (GameManager.Inst.DownloadAssetFromServer)
			yield return StartCoroutine(InitializeFromServer());

		// StreamingAssets下的资源都是打进包里的
		if (AssetBundleManager.m_AssetBundleManifest == null)
			yield return StartCoroutine(InitializeFromStreamingAssets());

		// 加载配置文件
		yield return StartCoroutine(LoadConfig());

		yield return StartCoroutine(LoadHotfix());

		gameObject.SetActive(false);
		// The || skips TryAutoLogin when autoLogin is false. Clearing autoLogin afterwards makes
		// later runs go straight to server selection.
		if (!LoginVC.autoLogin || !CommonObjects.Inst.loginVC.Component.TryAutoLogin())
		{
			CommonObjects.Inst.loginVC.Component.chooseServer.gameObject.SetActive(true);
		}
		LoginVC.autoLogin = false;
	}

	protected IEnumerator InitializeFromServer()
	{
		Debug.Log("Initialize assetBundle from server");
		text.text = "正在检查更新";
		string assetBundleURL = string.Format("http://{0}:{1}/file/{2}/{3}/AssetBundles/", NetConfigManager.Inst.server_address, NetConfigManager.Inst.login_port, NetConfigManager.Inst.channelId, NetConfigManager.Inst.client_version);
		AssetBundleManager.SetSourceAssetBundleURL(assetBundleURL);

		Debug.LogFormat("assetBundleURL: {0}", AssetBundleManager.BaseDownloadingURL);
		var request = AssetBundleManager.Initialize();
		if (request != null)
			yield return StartCoroutine(request);
	}

	protected IEnumerator InitializeFromStreamingAssets()
	{
		Debug.Log("Initialize assetBundle from StreamingAssets");
		text.text = "使用本地配置";
		AssetBundleManager.SetSourceAssetBundleURL(AssetBundleManager.localAssetBundlePath);
		var request = AssetBundleManager.Initialize();
		if (request != null)
			yield return StartCoroutine(request);
	}

	protected IEnumerator LoadConfig()
	{
		text.text = "正在初始化配置文件";
		var request = AssetBundleManager.LoadABAsync("config");
		if (request != null)
			yield return StartCoroutine(request);

		ConfigManager.Inst.Init();
	}

	protected IEnumerator LoadHotfix()
	{
		text.text = "正在初始化Hotfix";
		var request = AssetBundleManager.LoadABAsync("hotfix");
		if (request != null)
			yield return StartCoroutine(request);
	}
}
