/*
 * Handles the logic server's reply to the "LYpay" request. Only status 1000 with a body that
 * deserializes counts as success. In that case the body is applied to the player record and passed
 * to the callback given at construction. Any other status, or a null body, reports false with
 * null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class LYpayHandler:HttpRequestHandler
{
	public delegate void Delegate(bool success,object retBody);

	private LYpayHandler.Delegate del;

	public LYpayHandler(LYpayHandler.Delegate _del)
	{
		del = _del;
	}

	public override ServerType serverType
	{
		get
		{
			return ServerType.LogicServer;
		}
	}

	public override string subAddress
	{
		get
		{
			return "LYpay";
		}
	}

	[Serializable]
	[Hotfix]
	public class LYRetBody
	{
		[Hotfix]
		public class Record
		{
			public int fistPayReward;

            public int vipLevel;

			public class_Record_ChargeMap_hx chargeMap;

		}
		public Record record;
		public Dictionary<string, long> resource;

		/// <summary>
		/// Record fields are copied only when the server sent a record, but resource is passed on
		/// every time; the record refresh runs last so it sees the new values.
		/// </summary>
		public void Set()
		{
			if (record != null)
			{
				RecordManager.rec.chargeMap = record.chargeMap;
				RecordManager.rec.fuliMap.fistPayReward = record.fistPayReward;
                RecordManager.rec.vipLevel = record.vipLevel;
			}
			RecordManager.Inst.func_SetRes_hx(resource);
			RecordManager.Inst.func_UpdateRecord_hx();
		}
	}

	public override void func_Handle_hx(int statusCode, string jsonStr)
	{
		if (statusCode == 1000)
		{
			LYRetBody retBody = JsonConvert.DeserializeObject<LYRetBody>(jsonStr);
			if (retBody != null)
			{
				retBody.Set ();
				del(true, retBody);
				return;
			}
		}

		del(false, null);
	}
}
