/*
 * Builds the JSON body for a "union" request and turns the server's reply into local record
 * updates plus a callback. The constructor serializes a module name and an extension object into
 * UTF-8 request bytes, and keeps the PostBody. func_Handle_hx first checks the reply's code field
 * against four special values, then on a success status picks a response type by module,
 * deserializes it and calls its Set to write into RecordManager. Several Set(PostBody) methods
 * cast the stored extension back to one specific Extension_ type, so the extension passed in must
 * match the module. The callback receives the success flag and the parsed object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using XLua;


[Hotfix]
public class UnionHandler : HttpRequestHandler
{
	
	/// <summary>
	/// Caller's callback; func_Handle_hx calls it at most once per reply, and FakeHandle calls it
	/// with a null body.
	/// </summary>
	private Delegate del;
	
	/// <summary>
	/// Chooses the response type in func_Handle_hx and, through its enum name, the module string
	/// sent to the server.
	/// </summary>
	private Module module;

	/// <summary>
	/// Kept after construction because update, group, kicked, changeAdmin, build and open read the
	/// request's extension back when applying the reply.
	/// </summary>
	private PostBody postBody;
	
	public UnionHandler(Module _module,object extension,Delegate _del = null)
	{
		module = _module;
		postBody = new PostBody();
		// Leading underscores are trimmed, so Module._base is sent as "base" and every other
		// member goes out under its own name.
		postBody.module = _module.ToString().TrimStart('_');
		if (extension != null)
		{
			postBody.extension = extension;
		}
		else
		{
			// An empty object serializes as {}, so the body always carries an extension object
			// instead of null.
			postBody.extension = new EmptyExtension();
		}
		// The bytes are fixed here, so later changes to postBody affect only the Set methods that
		// read it, not what was sent.
		string str = JsonConvert.SerializeObject(postBody);
		Debug.Log("str:" + postBody.module);
		request.RawData = Encoding.UTF8.GetBytes(str);
		del = _del;
	}

	public override string subAddress {
		get { return "union"; }
	}

	/// <summary>
	/// Reads just the "code" field of any reply. A null result, a non-numeric code such as "abc",
	/// or invalid JSON all give 0, and a missing code gives 0 through Convert.ToInt32(null). For
	/// example {"code":"1481"} gives 1481.
	/// </summary>
	private int GetUnionMsgCode(string jsonStr)
	{
		try
		{
			var msg = JsonConvert.DeserializeObject<UnionMsgCodeClass>(jsonStr);
			if (msg == null)
			{
				return 0;
			}

			var code = Convert.ToInt32(msg.code);
			return code;

		}
		catch (Exception)
		{
			return 0;
		}
	}


	[Serializable]
	class UnionMsgCodeClass
	{
		public string code;
	}
	/// <summary>
	/// The four special codes are tested before statusCode, so they apply whatever the status is.
	/// They return without calling del, so the requester's callback does not fire for these
	/// replies.
	/// </summary>
	public override void func_Handle_hx(int statusCode, string jsonStr)
	{
		int code = GetUnionMsgCode(jsonStr);
		if (code == 1481)
		{
			// The reply's record replaces RecordManager.rec.LMMap before the notice is shown and
			// the state changes.
			var msg = JsonConvert.DeserializeObject<RetBody_UnionMsg>(jsonStr);
			if (msg != null)
			{
				msg.Set();
			}
			
			ConfirmWindowVC.Show("你的联盟已经解散", null, ConfirmWindowVC.Style.Yes);
			// Moving to the Union state happens after the record is stored, so that state starts
			// from the record the server sent.
			GameStateManager.Inst.ToState(GameStateEnum.Union);
			return;
		}
		if (code == 1480)
		{
			var msg = JsonConvert.DeserializeObject<RetBody_UnionMsg>(jsonStr);
			if (msg != null)
			{
				msg.Set();
			}

			ConfirmWindowVC.Show("你已经被踢出联盟", null, ConfirmWindowVC.Style.Yes);
			GameStateManager.Inst.ToState(GameStateEnum.Union);
			return;
		}
		if (code == 1482)
		{
			var msg = JsonConvert.DeserializeObject<RetBody_UnionMsg>(jsonStr);
			if (msg != null)
			{
				msg.Set();
			}

			ConfirmWindowVC.Show("你的权限已经改变", null, ConfirmWindowVC.Style.Yes);
			GameStateManager.Inst.ToState(GameStateEnum.Union);
			return;
		}
		if (code == 1483)
		{
			var msg = JsonConvert.DeserializeObject<UnionHandler.RetBody_UnionMsg>(jsonStr);
			if (msg != null)
			{
				msg.Set();
			}

			ConfirmWindowVC.Show("你成为了新的盟主", null, ConfirmWindowVC.Style.Yes);
			// Unlike the other three codes, this one stays in the current state and opens the
			// changePW panel instead.
			CommonObjects.Inst.union.Component.changePW.Show(true);
			return;
		}

		// Each branch below deserializes the same jsonStr into the type for this module. Set runs
		// only on a non-null result, but del is called either way.
		if (statusCode == (int)ReturnCode.EnumSuccess)
		{
			if (module == Module.enter)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Enter>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();

				}
				del(true, retBody);
			}
			else if (module == Module.random)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Random>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();

				}
				del(true, retBody);
			}
			else if (module == Module.create)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Create>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();

				}
				del(true, retBody);
			}else if (module == Module.join)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Join>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
				}
			
				del(true, retBody);
			}
			else if (module == Module.name)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Name>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
					
				}
				del(true, retBody);
			}else if (module == Module.dealApply)
			{
				var retBody = JsonConvert.DeserializeObject<Retbody_DealApply>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
					
				}
				del(true, retBody);
			}else if (module == Module._base)
			{
				// The base record is passed to the callback without being stored locally.
				var retBody = JsonConvert.DeserializeObject<class_Record_UnionBase_hx>(jsonStr);
				del(true, retBody);
			}else if (module == Module.group)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Group>(jsonStr);
				if (retBody != null)
				{
					retBody.Set(postBody);
					
				}
				del(true, retBody);
			}else if (module == Module.rank)
			{
				// Rank, CAdminList and storeup results are only forwarded to the callback; nothing
				// is written to RecordManager.
				var retBody = JsonConvert.DeserializeObject<RetBody_Rank>(jsonStr);

				del(true, retBody);
			}else if (module == Module.detailed)
			{
				// The reply here is a JSON array, and the request extension must be an
				// Extension_UnionId or the cast throws.
				var retBody = JsonConvert.DeserializeObject<List<class_Record_UnionMember_Detail_hx>>(jsonStr);
				var extension = (Extension_UnionId) postBody.extension;
				// The list is stored only when the requested union is the player's own. For
				// example, 12 entries set unionBaseData.sn to 12. Viewing another union just
				// passes the list on.
				if (extension.unionId == RecordManager.rec.LMMap.id )
				{
					RecordManager.Inst.unionMemberDetailData = retBody;
					RecordManager.Inst.unionBaseData.sn = retBody.Count;
					RecordManager.Inst.func_UpdateUnionRecord_hx();
				}
				del(true, retBody);
			}else if (module == Module.CAdminList)
			{
				var retBody = JsonConvert.DeserializeObject<Dictionary<string,RetBody_CAdminListEntry>>(jsonStr);
				
				del(true, retBody);
			}else if (module == Module.bossInfo)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_BossMap>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
				}
				del(true, retBody);
			}else if (module == Module.storeup)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_StoreUp>(jsonStr);
				del(true, retBody);
			}
			else if (module == Module.kicked)
			{
				// RetBody_Kick has no fields. It is built locally and works entirely from the
				// request's user_id, so the reply text is not parsed.
				var retBody = new RetBody_Kick();
				retBody.Set(postBody);
				del(true, retBody);
			}
			else if (module == Module.changeAdmin)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_ChangeAdmin>(jsonStr);
				if (retBody != null)
				{
					retBody.Set(postBody);
				}
				del(true, retBody);
			}else if (module == Module.update)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Update>(jsonStr);
				if (retBody != null)
				{
					retBody.Set(postBody);
				}
				del(true, retBody);
			}else if (module == Module.build)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Build>(jsonStr);
				if (retBody != null)
				{
					retBody.Set(postBody);
				}
				del(true, retBody);
			}
			else if (module == Module.store)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Store>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
				}

				del(true, retBody);
			}
			else if (module == Module.battle)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Battle>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
				}

				del(true, retBody);
			}
			else if (module == Module.restore)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_Restore>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
				}

				del(true, retBody);
			}
			else if (module == Module.open)
			{
				var retBody = JsonConvert.DeserializeObject<RetBody_OpenBoss>(jsonStr);
				if (retBody != null)
				{
					retBody.Set(postBody);
				}

				del(true, retBody);
			}
			else
			{
				// Catches modules without their own branch: off, onekey, delete, pw and exit.
				// RetBody.Set does nothing, so the only effect is saving the record when the reply
				// parsed.
				var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
				if (retBody != null)
				{
					retBody.Set();
					RecordManager.Inst.func_UpdateRecord_hx();
				}
				del(true, retBody);
			}
			
			return;
		}
		
		// Any other status skips parsing and reports failure with a null body.
		del(false,null);
	}

	public override void FakeHandle()
	{
		// Reports success with no body, so callbacks must accept a null retBody.
		del(true, null);

	}

	#region body
	
	/// <summary>
	/// Member names are the module strings on the wire (after trimming leading underscores), so
	/// renaming a member changes the request. Their order does not matter, because ToString is
	/// used.
	/// </summary>
	public enum Module
	{
		enter,
		rank,
		create,
		update,
		name,
		off,
		_base,
		detailed,
		join,
		random,
		dealApply,
		onekey,
		open,
		battle,
		changeAdmin,
		CAdminList,
		build,
		store,
		group,
		kicked,
		delete,
		pw,
		storeup,
		bossInfo,
		restore,
		exit
	}
	
	/// <summary>
	/// retBody is typed object. Callers cast it to the type func_Handle_hx uses for their module,
	/// or read null on failure.
	/// </summary>
	public delegate void Delegate(bool success, object retBody);
	
	[Serializable]
	[Hotfix]
	public class PostBody
	{
		public string module;

		/// <summary>
		/// Declared as object, so Newtonsoft writes the fields of whatever runtime type is
		/// assigned. Set methods cast it back to one specific type.
		/// </summary>
		public object extension;
	}
	
	[Serializable]
	[Hotfix]
	public class EmptyExtension
	{
	}
	
	[Serializable]
	[Hotfix]
	public class Extension_CreateUnion
	{
		public string name;
		public string pw;
		public int show;
		public string qq;
		public string wx;
		public string notify;
		public string dec;
	}

	[Serializable]
	[Hotfix]
	public class Extension_UnionId
	{
		public int unionId;
	}

	[Serializable]
	[Hotfix]
	public class Extension_UserId
	{
		public string user_id;
	}
	[Serializable]
	[Hotfix]
	public class Extension_Key
	{
		public string key;
	}

	[Serializable]
	[Hotfix]
	public class Extension_DealApply
	{
		public string user_id;
		public int exc_mode;
	}
	
	[Serializable]
	[Hotfix]
	public class Extension_Group
	{
		public string user_id;
		public int auth;
	}

	[Serializable]
	[Hotfix]
	public class Extension_PW
	{
		public bool check;
		/// <summary>
		/// Defaults to an empty string, so an unset password is sent as "" rather than null.
		/// </summary>
		public string pw = string.Empty;
	}
	
	[Serializable]
	[Hotfix]
	public class Extension_ChangeAdmin
	{
		public string user_id;

		public string pw;
	}
	
	[Serializable]
	[Hotfix]
	public class Extension_Name
	{
		public string name;
	}

	[Serializable]
	[Hotfix]
	public class Extension_StoreId
	{
		public string store_id;
	}

	[Serializable]
	[Hotfix]
	public class Extension_OpenBoss
	{
		public string bossId;
		public string exc;
	}

	[Serializable]
	[Hotfix]
	public class Extension_Battle
	{
		public string bossId;
		public string hero_id;
	}

	[Serializable]
	[Hotfix]
	public class Extension_Show
	{
		public int show;
	}
	#endregion
	
	#region ret
	
	[Serializable]
	[Hotfix]
	public class RetBody_Enter
	{
		public string msg;
		
		public Record_Union_hx record;

		public string code;

		public Extension extension;
		/// <summary>
		/// Replaces the whole union record. Log and bossMap are replaced only when the reply has an
		/// extension; otherwise the previous ones stay.
		/// </summary>
		public void Set()
		{
			RecordManager.rec.LMMap = record;
			if (extension != null)
			{
				RecordManager.Inst.unionLog = extension.Log;
				RecordManager.Inst.unionBossMap = extension.bossMap;
			}
		}

		[Serializable]
		[Hotfix]
		public class Extension
		{
			public List<class_Record_UnionLogEntry_hx> Log;
			public Dictionary<string, class_Record_UnionBossMapEntry_hx> bossMap;
		}

	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Name
	{
		public Dictionary<string,long> resource;
		public void Set()
		{
			if (resource != null)
			{
				RecordManager.Inst.func_SetRes_hx(resource);
			}
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_BossMap
	{
		public Dictionary<string,class_Record_UnionBossMapEntry_hx> bossMap;
		public void Set()
		{
			// Assigned without a null check, so a reply without bossMap clears the stored map.
			RecordManager.Inst.unionBossMap = bossMap;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class Retbody_DealApply
	{
		public Extension extension;
		public void Set()
		{
			if (extension != null)
			{
				// Replaces the stored apply dictionary with the one from the reply.
				RecordManager.Inst.unionBaseData.apply = extension.apply;
			}
		}

		[Serializable]
		[Hotfix]
		public class Extension
		{
			public Dictionary<string, class_Record_UnionBase_hx.class_ApplyEntry_hx> apply = new Dictionary<string, class_Record_UnionBase_hx.class_ApplyEntry_hx>();
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Random
	{
		public Record record;
		public void Set()
		{
			if (record != null)
			{
				// Only the id is copied into the existing LMMap; its other fields keep their
				// values.
				RecordManager.rec.LMMap.id = record.id;
			}
		}
		
		[Serializable]
		[Hotfix]
		public class Record
		{
			public int id;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Join
	{
		public Record record;
		public void Set()
		{
			if (record != null)
			{
				RecordManager.rec.LMMap = record.LMMap;
			}
		}
		
		[Hotfix]
		public class Record
		{
			public Record_Union_hx LMMap;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Create
	{
		public Dictionary<string,long> resource;
		public Record record;
		public void Set()
		{
			// Only the id is copied into the existing LMMap, and resources are updated separately
			// when present.
			if (record != null)
			{
				RecordManager.rec.LMMap.id = record.id;
			}
			if (resource != null)
			{
				RecordManager.Inst.func_SetRes_hx(resource);
			}
		}
		
		[Serializable]
		[Hotfix]
		public class Record
		{
			public int id;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Update
	{
		/// <summary>
		/// The reply content is ignored. The new contact fields come from the request's
		/// Extension_CreateUnion, with dec stored as xuanyan, and nothing is written when
		/// unionBaseData is null.
		/// </summary>
		public void Set(PostBody postBody)
		{
			var extension = (Extension_CreateUnion) postBody.extension;
			if (RecordManager.Inst.unionBaseData != null)
			{
				RecordManager.Inst.unionBaseData.qq = extension.qq;
				RecordManager.Inst.unionBaseData.wx = extension.wx;
				RecordManager.Inst.unionBaseData.notify = extension.notify;
				RecordManager.Inst.unionBaseData.xuanyan = extension.dec;
				RecordManager.Inst.func_UpdateUnionRecord_hx();
			}
		}
	}

	[Serializable]
	[Hotfix]
	public class RetBody_StoreUp
	{
		public Dictionary<string, int> store;
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody
	{
		public void Set()
		{
		}
	}
	
	
	[Serializable]
	[Hotfix]
	public class RetBody_Group
	{
		/// <summary>
		/// Writes the requested auth value into both the base and the detail entry for the member
		/// whose user_id was sent.
		/// </summary>
		public void Set(PostBody postBody)
		{
			var extension = (Extension_Group) postBody.extension;

			var baseInfo = RecordManager.Inst.func_FindUnionMemberBaseInfo_hx(extension.user_id);
			var detailInfo = RecordManager.Inst.func_FindUnionMemberDetailData_hx(extension.user_id);
			baseInfo.group = extension.auth;
			detailInfo.group = extension.auth;
		}
	}

	[Serializable]
	[Hotfix]
	public class RetBody_Kick
	{
		/// <summary>
		/// Removes the member from both lists and lowers the count by one, for example sn 12 to 11,
		/// then saves the union record.
		/// </summary>
		public void Set(PostBody postBody)
		{
			var extension = (Extension_UserId) postBody.extension;

			var baseInfo = RecordManager.Inst.func_FindUnionMemberBaseInfo_hx(extension.user_id);
			var detailInfo = RecordManager.Inst.func_FindUnionMemberDetailData_hx(extension.user_id);
			RecordManager.Inst.unionBaseData.palyerInfo.Remove(baseInfo);
			RecordManager.Inst.unionBaseData.sn--;
			RecordManager.Inst.unionMemberDetailData.Remove(detailInfo);

			RecordManager.Inst.func_UpdateUnionRecord_hx();
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_OpenBoss
	{
		public Dictionary<string,long> resource;
		
		public void Set(PostBody postBody)
		{
			if (resource != null)
			{
				RecordManager.Inst.func_SetRes_hx(resource);
			}
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_CAdminListEntry
	{
		public int gxLast;
		public int group;
		public string build;
		public int gxSn;
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Build
	{
		public Record record;
		public Dictionary<string,long> resource;
		public Dictionary<string,int> props;
		
		/// <summary>
		/// After applying resources, gx and props, this appends a local log entry so the log bar
		/// shows the build without a refetch. The entry has tp 1, the player's name, the simulated
		/// server time and the key from the request's Extension_Key.
		/// </summary>
		public void Set(PostBody pb)
		{
			if (resource != null)
			{
				RecordManager.Inst.func_SetRes_hx(resource);
			}
			if (record != null)
			{
				RecordManager.rec.LMMap.gx = record.gx;
			}
			if (props != null)
			{
				RecordManager.Inst.func_SetProps_hx(props);
			}
			
			var log = new class_Record_UnionLogEntry_hx();
			log.name = RecordManager.rec.recordName;
			log.time = NetConfigManager.Inst.SimServerTime;
			log.tp = 1;
			var extension = (Extension_Key) pb.extension;
			log.extra = extension.key;
			RecordManager.Inst.unionLog.Add(log);
			CommonObjects.Inst.union.Component.inUnion.logBar.Refresh();
			RecordManager.Inst.func_UpdateRecord_hx();
		}

		[Serializable]
		[Hotfix]
		public class Record
		{
			public int gx;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_ChangeAdmin
	{
		/// <summary>
		/// The member whose user_id was sent gets group 1, and the current player (rec.uid) gets
		/// group 2 in both lists and in their own LMMap. Lookups that return null are skipped.
		/// </summary>
		public void Set(PostBody postBody)
		{
			var extension = (Extension_ChangeAdmin) postBody.extension;

			var oldAdmin = RecordManager.Inst.func_FindUnionMemberBaseInfo_hx(extension.user_id);
			var oldAdmin_detail = RecordManager.Inst.func_FindUnionMemberDetailData_hx(extension.user_id);

			var newAdmin = RecordManager.Inst.func_FindUnionMemberBaseInfo_hx(RecordManager.rec.uid);
			var newAdmin_detail = RecordManager.Inst.func_FindUnionMemberDetailData_hx(RecordManager.rec.uid);

			RecordManager.rec.LMMap.group = 2;
			if (oldAdmin != null)
			{
				oldAdmin.group = 1;
			}
			
			if (oldAdmin_detail != null)
			{
				oldAdmin_detail.group = 1;
			}
			
			if (newAdmin != null)
			{
				newAdmin.group = 2;
			}
			
			if (newAdmin_detail != null)
			{
				newAdmin_detail.group = 2;
			}
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Rank
	{
		public Extension extension;

		public RankEntry[] rank;

		[Hotfix]
		public class Extension
		{
			public long score;

			public int rank;
		}

		[Hotfix]
		public class RankEntry
		{
			/// <summary>
			/// Ranking rows as delivered by the server; they are not stored locally.
			/// </summary>
			public int member;//部落成员数
			public string adminName;
			public long score;
			public string name;
			public long power;//战力
			public int level;//等级
			public int up;
			public string id;
			public int rank;//名次
			public string uid;
		}
	}

	[Serializable]
	[Hotfix]
	public class RetBody_Store
	{
		public Record record;
		public Dictionary<string, int> props;

		/// <summary>
		/// LMMap is replaced and saved only when a record is present, and props are applied
		/// separately when present.
		/// </summary>
		public void Set()
		{
			if (record != null)
			{
				RecordManager.rec.LMMap = record.LMMap;
				RecordManager.Inst.func_UpdateUnionRecord_hx();

			}
			if (props != null)
			{
				RecordManager.Inst.func_SetProps_hx(props);
			}
		}
		
		[Hotfix]
		public class Record
		{
			public Record_Union_hx LMMap;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Battle
	{
		public Record record;
		public Add add;

		public List<ThingGroup> rewardItems = new List<ThingGroup>();

		public long lave;
		public long attack;

		public string code;
		public bool isWin
		{
			// Compares the code string with "1200", so a missing code gives false.
			get { return this.code == 1200.ToString(); }
		}

		/// <summary>
		/// rewardItems starts empty and gets one ThingGroup per key/count pair of add.props. The gx
		/// field of add is not read here.
		/// </summary>
		public void Set()
		{
			if (record != null)
			{
				RecordManager.rec.LMMap = record.LMMap;
				
			}

			if (add != null && add.props != null)
			{
				foreach (var item in add.props)
				{
					rewardItems.Add(new ThingGroup(item.Key,item.Value));
				}
			}
			
			// The remaining value is written to the current boss on every call, whether or not
			// record or add were present.
			RecordManager.Inst.currentUnionBoss.lave = lave;
		}
		
		[Serializable]
		[Hotfix]
		public class Add
		{
			public int gx;//获得贡献
			public Dictionary<string, int> props;//获得物品
		}

		[Serializable]
		[Hotfix]
		public class Record
		{
			public Record_Union_hx LMMap;
		}
	}
	
	[Serializable]
	[Hotfix]
	public class RetBody_Restore
	{
		public Record record;
		public Dictionary<string,int> props;
		public void Set()
		{
			if (record != null)
			{
				// The reply's battleMap field, not a field named LMMap, becomes the player's union
				// record.
				RecordManager.rec.LMMap = record.battleMap;
			}
			RecordManager.Inst.func_SetProps_hx(props);

		}
		
		[Serializable]
		[Hotfix]
		public class Record
		{
			public Record_Union_hx battleMap;
		}
	}

	[Serializable]
	[Hotfix]
	public class RetBody_UnionMsg
	{
		public string msg;
		
		public Record_Union_hx record;

		public string code;
		
		/// <summary>
		/// Used only for the four special codes in func_Handle_hx. It replaces LMMap when the reply
		/// includes a record.
		/// </summary>
		public void Set()
		{
			if (record != null)
			{
				RecordManager.rec.LMMap = record;
			}
		}

	}
	
	#endregion
}
