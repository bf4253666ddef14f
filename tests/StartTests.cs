// The start: boot to the login screen with the settings, design tables and Lua
// constants loaded, and the table-loading rules the boot rests on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : LoggedTest
{
    /// <summary>
    /// Clears the assets folder that CopyAssets set in GAME_ASSETS_DIR, after the base class stops
    /// collecting log lines, so an altered copy does not carry into later tests, which in this
    /// assembly run one at a time.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", null);
    }

    [Fact]
    public void BootShowsTheLoginScreenWithTablesAndConstantsLoaded()
    {
        TestGame.Boot();
        // Half a second of simulated frames lets the boot reach the login state before anything is
        // checked.
        TestGame.Wait(0.5f);

        var login = TestGame.Get<LoginVC>("LoginVC");
        Assert.Equal("1.00", login.Version);
        Assert.Equal(GameStateEnum.Login, GameStateManager.Inst.curGameStateType);
        Assert.Equal("127.0.0.1", NetConfigManager.Inst.server_address);
        Assert.Contains("李", ConfigManager.Inst.config_NameTable.firstNames);
        Assert.Equal(3600, ConstantConfigManager.Inst.partyDuration);
        Assert.Contains("LoginVC [LoginVC version=\"1.00\"]", TestGame.Run("show LoginVC"));
    }

    [Fact]
    public void AnAbsentTableLogsItsLoadFailureAndLeavesTheFieldEmpty()
    {
        string assets = CopyAssets();
        // Only the per-test copy loses these files; the folder under Application.dataPath keeps
        // them.
        File.Delete(Path.Combine(assets, "AssetBundles", "config", "customerservice.json"));
        File.Delete(Path.Combine(assets, "AssetBundles", "config", "guanzhi.json"));

        Assert.Null(ConfigLoader.LoadTableFromResources<class_Config_QQ_hx>("customerservice"));
        // The object loader takes a path, but its failure line names only the last part, guanzhi,
        // as the assertion below expects.
        Assert.Null(ConfigLoader.LoadObjectFromResources<class_Config_GuanZhi_hx>("cfg/guanzhi"));
        Assert.Contains("Load config table from resources customerservice failed", log);
        Assert.Contains("Load config object from resources guanzhi failed", log);
        // A missing file fails only its own table: one whose file is still there loads after the
        // two failures.
        Assert.NotNull(ConfigLoader.LoadTableFromResources<class_Config_NameTable_hx>("cfg/namelist"));
    }

    [Fact]
    public void ItemAndBattleLookupsKeepTheFirstRowAndGiveNullForAMissingKey()
    {
        string assets = CopyAssets();
        string config = Path.Combine(assets, "AssetBundles", "config");
        File.WriteAllText(Path.Combine(config, "itemlist.json"),
            "[{\"id\":\"t1\",\"name\":\"first\"},{\"id\":\"t1\",\"name\":\"second\"}]");
        File.WriteAllText(Path.Combine(config, "battlelist.json"),
            "[{\"id\":111,\"chapter\":1},{\"id\":111,\"chapter\":2}]");

        var configs = new GameObject("ConfigManager").AddComponent<ConfigManager>();
        // A fresh component reads the rewritten files, each holding two rows that share one id.
        configs.LoadConfig();

        Assert.Equal("first", configs.FindItem("t1").name);
        Assert.Null(configs.FindItem("absent"));
        // The arguments 1, 1, 1 reach the rows with id 111, and the first of them (chapter 1) wins
        // over the later duplicate (chapter 2).
        Assert.Equal(1, configs.FindBattle(1, 1, 1).chapter);
        Assert.Null(configs.FindBattle(9, 9, 9));
    }

    static string CopyAssets()
    {
        string from = Application.dataPath;
        // A new GUID folder for each call keeps copies from different tests apart, so File.Copy
        // never meets an existing file.
        string to = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "Assets");
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            // Creates the file's folder, nested as under the source, before copying into it.
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Environment.SetEnvironmentVariable("GAME_ASSETS_DIR", to);
        return to;
    }
}
