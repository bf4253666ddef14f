/*
 * Loads configuration tables from resources into public fields of one scene-wide component and
 * answers lookups against them. Inst finds or creates the component, and Init or LoadConfig must
 * run before any Find method, because those read the tables directly and a table that is still
 * null throws. LoadConfig reads all tables first, then runs the parse step on a subset of them and
 * builds the item and battle dictionaries. Most lookups scan a table's array in order and return
 * the first matching entry or null, while items and battles go through dictionaries keyed by id.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class ConfigManager : MonoBehaviour
{
	/// <summary>
	/// The one field filled through LoadObjectFromResources instead of LoadTableFromResources, so
	/// it holds a single object rather than a table.
	/// </summary>
	public class_Config_GuanZhi_hx config_GuanZhi;
	public class_Config_GuanZhiLevelTable_hx config_GuanZhiLevelTable;
	public class_Config_ChapterTable_hx config_ChapterTable;
	public class_Config_PlayerLevelTable_hx config_PlayerLevelTable;
	public class_Config_CampaignEnemyTable_hx config_CampaignEnemyTable;
	public class_Config_RoleTable_hx config_RoleTable;
	public class_Config_StageTable_hx config_StageTable;
	public class_Config_MagicTable_hx config_MagicTable;
	public class_Config_HeroTable_hx config_HeroTable;
	public class_Config_TutorEntry_hx config_TutorTable;
	public Config_HeroBookTable config_HeroBookTable;
	public Config_HeroLevelTable config_HeroLevelTable;
	public class_Config_HeroSkillLevelTable_hx config_HeroSkillLevelTable;
	public class_Config_LevelLimitTable_hx config_LevelLimitTable;
	public class_Config_HaloTable_hx config_HaloTable;
	public class_Config_HeroTypeTable_hx config_HeroTypeTable;
	public class_Config_EventTable_hx config_EventTable;
	public class_Config_NameTable_hx config_NameTable;
	public class_Config_PrisonerTable_hx config_PrisonerTable;
	public class_Config_CollegeSeatTable_hx config_CollegeSeatTable;
	public Config_WifeTable config_WifeTable;
	public class_Config_WifePlotTable_hx config_WifePlotTable;
	public Config_WifeSkillTable config_WifeSkillTable;
	public class_Config_WifeSkillLevelTable_hx config_WifeSkillLevelTable;
	public class_Config_TravelBuildingTable_hx config_buildingTable;
	public ConfigTravelTable config_visitTable;
	public class_Config_StoryTable_hx config_storyTable;
	/// <summary>
	/// Built by MakeItemDict from the item table, which is not kept as a field; when an id appears
	/// more than once, the entry nearer the start of the table wins.
	/// </summary>
	public Dictionary<string, class_Config_ItemEntry_hx> config_ItemDict;
	/// <summary>
	/// Keyed by the combined number chapter*100 + stage*10 + step that FindBattle computes, built
	/// from a battle table that is not kept as a field.
	/// </summary>
	public Dictionary<int, class_Config_BattleEntry_hx> config_BattleDict;	
	public class_Config_ChildPickTable_hx config_childPickTable;
	public class_Config_ChildSeatTable_hx config_childSeatTable;
	public class_Config_IAPTable_hx config_IAPTable;
	public class_Config_PrisonSpeakTable_hx config_PrisonSpeakTable;
	public class_Config_PlotNoonTable_hx config_PlotNoonTable;
	public class_Config_KingTable_hx config_KingTable;
	public class_Config_YamenBoostTable_hx config_YamenBoostTable;
	public class_Config_YamenRewardTable_hx			config_YamenRewardTable;
	public Config_Yamen					config_YamenReward;
	public class_Config_PlotStoreTable_hx           config_PlotStoreTable;
	public class_Config_UnionBuildTable_hx          config_UnionBuildTable;
	public class_Config_UnionLevelTable_hx          config_UnionLevelTable;
	public class_Config_UnionStoreTable_hx config_UnionStoreTable;
	public class_Config_MainMissionTable_hx			config_MainMissionTable;
	public class_Config_TaskIdxTable_hx				config_TaskIdxTable;
	public class_Config_UnionBossTable_hx config_UnionBossTable;
	public Config_DailyList				config_DailyList;
	public Config_LivenessTable			config_LivenessTable;
	public class_Config_AchievementGroup_hx			config_AchievementGroup;
    public class_Config_Achievement_hx              config_Achievement;
    public class_Config_RAList_hx					config_RAList;			// 限时活动页签列表
	public class_Config_RankList_hx					config_RankList;		// 限时活动排行榜奖励有序表
	public class_Config_YamenRankList_hx			config_YamenRankList;	// 衙门排行榜奖励有序表
	public class_Config_Predict_hx				    config_Predict;             // 预知情报
	public class_Config_ActivityTaskRewardList_hx	config_ActivityTaskRewardList;	// 活动任务奖励表
	public class_Config_ActivityTaskName_hx			config_ActivityTaskName;		// 活动任务名称表
	public class_Config_HaloHero_hx					config_HaloHero;	// 光环英雄表
    public class_Config_VipList_hx                 config_VipList;             // VIP表
	public Config_MallList_hx				config_MallList;            // 商城表
	public class_Config_ChargeDayReward_hx			config_ChargeDayReward;     // 充值天数礼包奖励
    public class_Config_ChargeDayGold_hx           config_ChargeDayGold;       // 充值钻石天数奖励
	public class_Config_SignList_hx					config_SignList;			// 签到表
	public class_Config_GodSign_hx					config_GodSign;				// 大神签到表
	public class_Config_TextRes_hx					config_TextRes;				// 文本表
	public class_Config_BanquetList_hx				config_banquetList;			// 宴会活动表
	public class_Config_BanquetStore_hx				config_banquetStore;		// 宴会兑换表
	public class_Config_XGSR_Main_hx				config_xgsr_main;
	public class_Config_XGSR_Weapons_hx				config_xgsr_weapons;
	/// <summary>
	/// Reuses the same table type as config_RankList, so both reward lists share one row layout and
	/// parse step.
	/// </summary>
	public class_Config_RankList_hx					config_xgsr_rank_reward;
	public class_Config_XGSR_TokenExchange_hx		config_xgsr_token_exchange;
	public class_Config_QQ_hx config_qq;											// 客服聊天配置
	/// <summary>
	/// Returns the cached component, else the first one found in the loaded scenes, else a new
	/// GameObject carrying one; it never loads tables itself, so a freshly created instance has all
	/// tables null until Init or LoadConfig is called.
	/// </summary>
	public static ConfigManager Inst
	{
		get
		{
			if (_sInst == null)
			{
				// FindObjectOfType searches the scene each time the cache is empty, which only
				// happens until an instance has been found or made.
				_sInst = FindObjectOfType(typeof(ConfigManager)) as ConfigManager;
			}

			if (_sInst == null)
			{
				var go = new GameObject("ConfigManager");
				_sInst = go.AddComponent<ConfigManager>();
				Debug.Log("Could not locate an ConfigManager object. It was Generated Automaticly.");
			}

			return _sInst;
		}
	}
	private static ConfigManager _sInst = null;
	
	public const int CHAPTER_NUMBER		= 26;
	public const int STAGE_NUMBER		= 5;
	public const int STEP_NUMBER		= 2;
	public const int CHILD_IMAGE_NUMBER = 4;

	public List<string> itemKeys = new List<string>();

	private void Awake()
	{
	}

	/// <summary>
	/// Entry point for callers; the tables are filled only by the LoadConfig step.
	/// </summary>
	public void Init()
	{
		InitAssetBundle();
		LoadConfig();
	}

	private void InitAssetBundle()
	{
		string text = string.Empty;
	}

	/// <summary>
	/// Assigns every table field and the two dictionaries; calling it again reloads all tables and
	/// replaces the previous objects.
	/// </summary>
	public void LoadConfig()
	{
		// 初始化客服聊天配置
		config_qq = ConfigLoader.LoadTableFromResources<class_Config_QQ_hx>("customerservice");
		
		config_TutorTable		= ConfigLoader.LoadTableFromResources<class_Config_TutorEntry_hx>("guide");
		// Read as a single object, unlike the table loads around it.
		config_GuanZhi = ConfigLoader.LoadObjectFromResources<class_Config_GuanZhi_hx>("guanzhi");
		config_GuanZhiLevelTable = ConfigLoader.LoadTableFromResources<class_Config_GuanZhiLevelTable_hx>("guanzhi_level_table");
		config_ChapterTable		= ConfigLoader.LoadTableFromResources<class_Config_ChapterTable_hx>("chapter/chapterlist");
		config_PlayerLevelTable	= ConfigLoader.LoadTableFromResources<class_Config_PlayerLevelTable_hx>("players/playerlvlist");
		config_MagicTable		= ConfigLoader.LoadTableFromResources<class_Config_MagicTable_hx>("chapter/magiclist");
		config_HeroBookTable	= ConfigLoader.LoadTableFromResources<Config_HeroBookTable>("hero/booklist");
		config_HeroLevelTable	= ConfigLoader.LoadTableFromResources<Config_HeroLevelTable>("hero/lvuplist");
		config_HeroSkillLevelTable	= ConfigLoader.LoadTableFromResources<class_Config_HeroSkillLevelTable_hx>("hero/critlist");
		config_HeroTable		= ConfigLoader.LoadTableFromResources<class_Config_HeroTable_hx>("hero/teamlist");
		// Kept in a local because only the dictionary built from it below is stored.
		var ItemTable			= ConfigLoader.LoadTableFromResources<class_Config_ItemTable_hx>("itemlist");
		// Also local; its rows survive only inside config_BattleDict.
		var config_BattleTable	= ConfigLoader.LoadTableFromResources<class_Config_BattleTable_hx>("chapter/battlelist");
		config_LevelLimitTable	= ConfigLoader.LoadTableFromResources<class_Config_LevelLimitTable_hx>("hero/levellimitlist");
		config_HaloTable		= ConfigLoader.LoadTableFromResources<class_Config_HaloTable_hx>("hero/halolist");
		config_HeroTypeTable	= ConfigLoader.LoadTableFromResources<class_Config_HeroTypeTable_hx>("hero/herotypelist");
		config_EventTable		= ConfigLoader.LoadTableFromResources<class_Config_EventTable_hx>("master/eventlist");
		config_NameTable		= ConfigLoader.LoadTableFromResources<class_Config_NameTable_hx>("namelist");
		config_PrisonerTable	= ConfigLoader.LoadTableFromResources<class_Config_PrisonerTable_hx>("prison/prisonlist");
		config_CollegeSeatTable	= ConfigLoader.LoadTableFromResources<class_Config_CollegeSeatTable_hx>("library/librarylist");
		config_WifeSkillTable	= ConfigLoader.LoadTableFromResources<Config_WifeSkillTable>("wife/wifeskilllist");
		config_WifeTable		= ConfigLoader.LoadTableFromResources<Config_WifeTable>("wife/wifelist");
		config_WifeSkillLevelTable	= ConfigLoader.LoadTableFromResources<class_Config_WifeSkillLevelTable_hx>("wife/wkexplist");
		config_CampaignEnemyTable	= ConfigLoader.LoadTableFromResources<class_Config_CampaignEnemyTable_hx>("chapter/enemylist");
		config_RoleTable		= ConfigLoader.LoadTableFromResources<class_Config_RoleTable_hx>("chapter/rolelist");
		config_StageTable		= ConfigLoader.LoadTableFromResources<class_Config_StageTable_hx>("chapter/stagelist");
		config_WifePlotTable	= ConfigLoader.LoadTableFromResources<class_Config_WifePlotTable_hx>("wife/wifeplotlist");
		config_buildingTable	= ConfigLoader.LoadTableFromResources<class_Config_TravelBuildingTable_hx>("meet/buildinglist");
		config_visitTable		= ConfigLoader.LoadTableFromResources<ConfigTravelTable>("meet/travellist");
		config_childPickTable	= ConfigLoader.LoadTableFromResources<class_Config_ChildPickTable_hx>("child/childpicklist");
		config_childSeatTable   = ConfigLoader.LoadTableFromResources<class_Config_ChildSeatTable_hx>("child/childarealist");
		config_storyTable		= ConfigLoader.LoadTableFromResources<class_Config_StoryTable_hx>("initiallist");
		config_IAPTable			= ConfigLoader.LoadTableFromResources<class_Config_IAPTable_hx>("vip/rechargelist");
		config_PrisonSpeakTable	= ConfigLoader.LoadTableFromResources<class_Config_PrisonSpeakTable_hx>("prison/prisonspeaklist");
		config_PlotNoonTable	= ConfigLoader.LoadTableFromResources<class_Config_PlotNoonTable_hx>("plot/plotnoonlist");
		config_KingTable        = ConfigLoader.LoadTableFromResources<class_Config_KingTable_hx>("players/kinglist");
		config_YamenBoostTable	= ConfigLoader.LoadTableFromResources<class_Config_YamenBoostTable_hx>("pvp/pvptemplist");
		config_YamenRewardTable	= ConfigLoader.LoadTableFromResources<class_Config_YamenRewardTable_hx>("pvp/pvpreward");
		// Separate from config_YamenRewardTable above: different type and a different resource
		// path in the same pvp folder.
		config_YamenReward		= ConfigLoader.LoadTableFromResources<Config_Yamen>("pvp/pvprankraward");
		config_PlotStoreTable	= ConfigLoader.LoadTableFromResources<class_Config_PlotStoreTable_hx>("plot/plotstorelist");
		config_UnionBuildTable  = ConfigLoader.LoadTableFromResources<class_Config_UnionBuildTable_hx>("union/unionbuildlist");
		config_UnionLevelTable  = ConfigLoader.LoadTableFromResources<class_Config_UnionLevelTable_hx>("union/unionlevellist");
		config_UnionStoreTable	= ConfigLoader.LoadTableFromResources<class_Config_UnionStoreTable_hx>("union/unionstorelist");
		config_TaskIdxTable		= ConfigLoader.LoadTableFromResources<class_Config_TaskIdxTable_hx>("task/taskidx");
		config_MainMissionTable	= ConfigLoader.LoadTableFromResources<class_Config_MainMissionTable_hx>("task/mainmission");
		config_UnionBossTable	= ConfigLoader.LoadTableFromResources<class_Config_UnionBossTable_hx>("union/unionbosslist");
		config_DailyList		= ConfigLoader.LoadTableFromResources<Config_DailyList>("task/dailylist");
		config_LivenessTable	= ConfigLoader.LoadTableFromResources<Config_LivenessTable>("task/Liveness");
        config_Achievement      = ConfigLoader.LoadTableFromResources<class_Config_Achievement_hx>("task/achievement");
        config_AchievementGroup	= ConfigLoader.LoadTableFromResources<class_Config_AchievementGroup_hx>("task/achievementgroup");
		config_Predict			= ConfigLoader.LoadTableFromResources<class_Config_Predict_hx>("predict/foreknowledge");
        config_RAList			= ConfigLoader.LoadTableFromResources<class_Config_RAList_hx>("activity/ralist");
		config_RankList			= ConfigLoader.LoadTableFromResources<class_Config_RankList_hx>("activity/ranklist");
		config_YamenRankList	= ConfigLoader.LoadTableFromResources<class_Config_YamenRankList_hx>("pvp/gvgrankraward");
		config_ActivityTaskRewardList	= ConfigLoader.LoadTableFromResources<class_Config_ActivityTaskRewardList_hx>("activity/rewardlist");
		config_ActivityTaskName	= ConfigLoader.LoadTableFromResources<class_Config_ActivityTaskName_hx>("activity/rewardname");
		config_HaloHero			= ConfigLoader.LoadTableFromResources<class_Config_HaloHero_hx>("hero/halohero");
        config_VipList          = ConfigLoader.LoadTableFromResources<class_Config_VipList_hx>("vip/viplist");
		config_MallList			= ConfigLoader.LoadTableFromResources<Config_MallList_hx>("activity/malllist");
		config_ChargeDayReward  = ConfigLoader.LoadTableFromResources<class_Config_ChargeDayReward_hx>("activity/chargedayreward");
        config_ChargeDayGold    = ConfigLoader.LoadTableFromResources<class_Config_ChargeDayGold_hx>("activity/chargedaygold");
		config_SignList         = ConfigLoader.LoadTableFromResources<class_Config_SignList_hx>("sign/signlist");
		config_GodSign			= ConfigLoader.LoadTableFromResources<class_Config_GodSign_hx>("sign/godsign");
		config_TextRes			= ConfigLoader.LoadTableFromResources<class_Config_TextRes_hx>("textres");
		config_banquetList		= ConfigLoader.LoadTableFromResources<class_Config_BanquetList_hx>("banquet/banquetlist");
		config_banquetStore		= ConfigLoader.LoadTableFromResources<class_Config_BanquetStore_hx>("banquet/banquetstore");
		config_xgsr_main		= ConfigLoader.LoadTableFromResources<class_Config_XGSR_Main_hx>("xgsr/xgsr_main");
		config_xgsr_weapons		= ConfigLoader.LoadTableFromResources<class_Config_XGSR_Weapons_hx>("xgsr/xgsr_weapons");
		// Loaded with the same type as config_RankList but from its own resource.
		config_xgsr_rank_reward	= ConfigLoader.LoadTableFromResources<class_Config_RankList_hx>("xgsr/xgsr_rank_reward");
		config_xgsr_token_exchange = ConfigLoader.LoadTableFromResources<class_Config_XGSR_TokenExchange_hx>("xgsr/xgsr_token_exchange");

		// Parse steps run only after every table above is loaded; tables that never appear in this
		// list are used exactly as loaded.
		config_TextRes.func_Parse_hx();
		// Keep this order: the item table goes through its parse step before MakeItemDict copies
		// its entries.
		ItemTable.func_Parse_hx();
		config_ItemDict         = MakeItemDict(ItemTable);
        // The battle table has no parse call before its dictionary is built.
        config_BattleDict       = MakeBattleDict(config_BattleTable);
		config_ChapterTable.func_Parse_hx();
		config_PlayerLevelTable.func_Parse_hx();
		config_HeroTable.func_Parse_hx();
		config_EventTable.func_Parse_hx();
		config_NameTable.func_Parse_hx();
		config_PrisonerTable.func_Parse_hx();
		config_WifeSkillTable.func_Parse_hx();
		config_WifeTable.func_Parse_hx();
		config_WifeSkillLevelTable.func_Parse_hx();
		config_RoleTable.func_Parse_hx();
		config_StageTable.func_Parse_hx();
		config_WifePlotTable.func_Parse_hx();
		config_buildingTable.func_Parse_hx();
		config_visitTable.func_Parse_hx();
		config_childPickTable.func_Parse_hx();
		config_IAPTable.func_Parse_hx();
		config_PlotNoonTable.func_Parse_hx();
		config_KingTable.func_Parse_hx();
		config_YamenBoostTable.func_Parse_hx();
		config_YamenRewardTable.func_Parse_hx();
		config_YamenReward.func_Parse_hx();
		config_UnionBuildTable.func_Parse_hx();
		config_TaskIdxTable.func_Parse_hx();
		config_MainMissionTable.func_Parse_hx();
		config_UnionBossTable.func_Parse_hx();
		config_DailyList.func_Parse_hx();
		config_LivenessTable.func_Parse_hx();
        config_Achievement.func_Parse_hx();
        config_AchievementGroup.func_Parse_hx();
		config_RAList.func_Parse_hx();
		config_RankList.func_Parse_hx();
		config_YamenRankList.func_Parse_hx();
        config_VipList.func_Parse_hx();
		config_ActivityTaskRewardList.func_Parse_hx();
		config_MallList.func_Parse_hx();
		config_ChargeDayReward.func_Parse_hx();
		config_SignList.func_Parse_hx();
		config_GodSign.func_Parse_hx();
		config_LevelLimitTable.func_Parse_hx();
		config_banquetList.func_Parse_hx();
		config_banquetStore.func_Parse_hx();
		config_xgsr_rank_reward.func_Parse_hx();
		config_xgsr_main.func_Parse_hx();

		// Runs last, after all tables are loaded and parsed.
		MonoSingleton<IllegalWordsHelper>.instance.Init();
	}

	/// <summary>
	/// Linear scan in array order; returns the first entry whose chapter equals id, or null when
	/// none does. The other single-key Find methods below follow the same pattern on their own
	/// table and column.
	/// </summary>
	public class_Config_ChapterEntry_hx FindChapterById(int id)
	{
		for (int i = 0; i < config_ChapterTable.array.Length; ++i)
		{
			if (config_ChapterTable.array[i].chapter == id)
			{
				return config_ChapterTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same first-match scan on player_level; null when the level is missing from the table.
	/// </summary>
	public class_Config_PlayerLevelEntry_hx FindPlayerLevel(int level)
	{
		for (int i = 0; i < config_PlayerLevelTable.array.Length; ++i)
		{
			if (config_PlayerLevelTable.array[i].player_level == level)
			{
				return config_PlayerLevelTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Compares role_id with string equality, so the match is exact and case-sensitive.
	/// </summary>
	public Config_RoleEntry FindRole(string roleId)
	{
		for (int i = 0; i < config_RoleTable.array.Length; ++i)
		{
			if (config_RoleTable.array[i].role_id == roleId)
			{
				return config_RoleTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Derives the stage from the player's saved battle map position rather than taking an
	/// argument.
	/// </summary>
	public class_Config_StageEntry_hx FindCurrentStage()
	{
		// The saved chapter and stage are one less than the table's chapter and level columns: a
		// saved chapter 0 and stage 2 look up chapter 1, level 3.
		int chapter = RecordManager.Inst.playerRecord.battleMap.chapter + 1;
		int stage = RecordManager.Inst.playerRecord.battleMap.stage + 1;
		return FindStage(chapter, stage);
	}

	/// <summary>
	/// Decodes a packed stage number: 1234 gives chapter 12 and stage 3; the last digit is dropped.
	/// </summary>
	public class_Config_StageEntry_hx FindStage(int id)
	{
		int chapter = id / 100;
		// Taking id % 100 first strips the chapter, then / 10 keeps the tens digit, so stage is
		// always 0 to 9 here.
		int stage = id % 100 / 10;
		return FindStage(chapter, stage);
	}

	/// <summary>
	/// Both chapter and level must match; the first such row in array order is returned, or null.
	/// </summary>
	public class_Config_StageEntry_hx FindStage(int chapter, int stage)
	{
		for (int i = 0; i < config_StageTable.array.Length; ++i)
		{
			if (config_StageTable.array[i].chapter == chapter && config_StageTable.array[i].level == stage)
			{
				return config_StageTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches member_id exactly; null when no row has that id.
	/// </summary>
	public class_Config_HeroEntry_hx FindHero(string heroId)
	{
		for (int i = 0; i < config_HeroTable.array.Length; ++i)
		{
			if (config_HeroTable.array[i].member_id == heroId)
			{
				return config_HeroTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Scans the hero book table by book_id; null when absent.
	/// </summary>
	public class_Config_HeroBookEntry_hx FindBook(string bookId)
	{
		for (int i = 0; i < config_HeroBookTable.array.Length; ++i)
		{
			if (config_HeroBookTable.array[i].book_id == bookId)
			{
				return config_HeroBookTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the row whose level equals heroLv, or null for levels outside the table.
	/// </summary>
	public class_Config_HeroLevelEntry_hx FindHeroLevel(int heroLv)
	{
		for (int i = 0; i < config_HeroLevelTable.array.Length; ++i)
		{
			if (config_HeroLevelTable.array[i].level == heroLv)
			{
				return config_HeroLevelTable.array[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Same scan on the hero skill level table's level column.
	/// </summary>
	public class_Config_HeroSkillLevelEntry_hx FindHeroSkillLevel(int heroSkillLv)
	{
		for (int i = 0; i < config_HeroSkillLevelTable.array.Length; ++i)
		{
			if (config_HeroSkillLevelTable.array[i].level == heroSkillLv)
			{
				return config_HeroSkillLevelTable.array[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Copies table rows into a dictionary by id; the ContainsKey check keeps the first row for a
	/// repeated id instead of letting Add throw.
	/// </summary>
	private Dictionary<string,class_Config_ItemEntry_hx> MakeItemDict(class_Config_ItemTable_hx config_ItemTable)
	{
		Dictionary<string,class_Config_ItemEntry_hx> dic = new Dictionary<string,class_Config_ItemEntry_hx>();
		for (int i = 0; i < config_ItemTable.array.Length; ++i)
		{
			if(!dic.ContainsKey(config_ItemTable.array[i].id))
				dic.Add(config_ItemTable.array[i].id,config_ItemTable.array[i]);
		}
		return dic;
	}

	/// <summary>
	/// Dictionary lookup; returns null both before LoadConfig has built the dictionary and when the
	/// id is not present.
	/// </summary>
	public class_Config_ItemEntry_hx FindItem(string _itemId)
	{
		if (null != config_ItemDict)
		{
			if (config_ItemDict.ContainsKey(_itemId))
			{
				var it = config_ItemDict[_itemId];
				return it;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Same first-wins rule as MakeItemDict, keyed on the integer battle id.
	/// </summary>
	private Dictionary<int,class_Config_BattleEntry_hx>  MakeBattleDict(class_Config_BattleTable_hx table)
	{
		Dictionary<int,class_Config_BattleEntry_hx> dic = new Dictionary<int,class_Config_BattleEntry_hx>();
		for (int i = 0; i < table.array.Length; ++i)
		{
			if(!dic.ContainsKey(table.array[i].id))
				dic.Add(table.array[i].id,table.array[i]);
		}
		return dic;
	}

	/// <summary>
	/// Packs the three parts into one key: chapter 3, stage 2, step 1 gives 321. Stage and step
	/// each need to be 0 to 9, since a larger value carries into the next digit and can land on
	/// another battle's key.
	/// </summary>
	public class_Config_BattleEntry_hx FindBattle(int chapter, int stage, int step)
	{
		int bid = chapter * 100 + stage * 10 + step;
		// ContainsKey before the indexer avoids KeyNotFoundException and yields null for unknown
		// battles.
		if(config_BattleDict.ContainsKey(bid))
			return config_BattleDict[bid];
		
		return null;
	}
	/// <summary>
	/// Matches halo_id exactly; null when absent.
	/// </summary>
	public Config_HaloEntry FindHalo(string haloId)
	{
		for (int i = 0; i < config_HaloTable.array.Length; ++i)
		{
			if (config_HaloTable.array[i].halo_id == haloId)
			{
				return config_HaloTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Scans on the integer hero_type column; null when absent.
	/// </summary>
	public Config_HeroTypeEntry FindHeroType(int heroType)
	{
		for (int i = 0; i < config_HeroTypeTable.array.Length; ++i)
		{
			if (config_HeroTypeTable.array[i].hero_type == heroType)
			{
				return config_HeroTypeTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Picks one event of the given type by position, wrapping serialId around the number of such
	/// events; null when the type has none.
	/// </summary>
	public class_Config_EventEntry_hx FindEvent(int type,int serialId)
	{
		// Collected in table order, so the same serialId always selects the same row for a given
		// table.
		var similarEventList = new List<class_Config_EventEntry_hx>();
		for (int i = 0; i < config_EventTable.array.Length; ++i)
		{
			if (config_EventTable.array[i].type == type)
			{
				similarEventList.Add(config_EventTable.array[i]);
			}
		}

		if(similarEventList.Count > 0)
		{
			// With 3 matching events, serialId 7 selects index 1. serialId must be non-negative,
			// because C#'s % keeps the sign and a negative index throws.
			serialId %= similarEventList.Count;
			return similarEventList[serialId];
		}
		return null;
	}

	/// <summary>
	/// Matches prisoner_id exactly; null when absent.
	/// </summary>
	public class_Config_PrisonerTable_hx.Entry FindPrisoner(string id)
	{
		for (int i = 0; i < config_PrisonerTable.array.Length; ++i)
		{
			if (config_PrisonerTable.array[i].prisoner_id == id)
			{
				return config_PrisonerTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches the wife table's id column; null when absent.
	/// </summary>
	public Config_WifeTable.Entry FindWife(string id)
	{
		for (int i = 0; i < config_WifeTable.array.Length; ++i)
		{
			if (config_WifeTable.array[i].id == id)
			{
				return config_WifeTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Scans the wife plot table by id; null when absent.
	/// </summary>
	public class_Config_WifePlotTable_hx.Entry FindWifePlot(string id)
	{
		for (int i = 0; i < config_WifePlotTable.array.Length; ++i)
		{
			if (config_WifePlotTable.array[i].id == id)
			{
				return config_WifePlotTable.array[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Matches wife_skill_id exactly; null when absent.
	/// </summary>
	public Config_WifeSkillTable.Entry FindWifeSkill(string id)
	{
		for (int i = 0; i < config_WifeSkillTable.array.Length; ++i)
		{
			if (config_WifeSkillTable.array[i].wife_skill_id == id)
			{
				return config_WifeSkillTable.array[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Maps each of the four groups to its display title; any other enum value returns the empty
	/// string.
	/// </summary>
	public string GetUnionGroupName(UnionGroup group)
	{
		string name = string.Empty;
		switch (group)
		{
			case UnionGroup.admin:
				name = "盟主";
				break;
			case UnionGroup.master:
				name = "副盟主";
				break;
			case UnionGroup.elite:
				name = "精英";
				break;
			case UnionGroup.member:
				name = "成员";
				break;
		}
		return name;
	}

	/// <summary>
	/// Only master (2000) and elite (1000) have a requirement; admin, member and any other value
	/// return 0.
	/// </summary>
	public int GetUnionGroupGXRequired(UnionGroup group)
	{
		int gx = 0;
		switch (group)
		{
			case UnionGroup.master:
				gx = 2000;
				break;
			case UnionGroup.elite:
				gx = 1000;
				break;
		}
		return gx;
	}
}
