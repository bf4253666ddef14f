/*
 * Builds and handles the battle requests for stages and bosses. The constructor sends the module
 * name and an optional hero id. When the reply comes back, routing uses the stored enum. Only
 * restore_boss_hero has a typed reply, which updates items and the battle state. Every successful
 * reply, restore or not, is followed by func_UpdateRecord_hx before the delegate is called.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;


//【restore_boss_hero】  boss使用小药（只能回复当前选择门客的生命）
//	{
//		"module": "restore_boss_hero",
//		"extension": {
//			"hero_id": 2018022740000001

//		}
//	}
//【enter_stage】  进入关卡
//	{
//		"module": "enter_stage"
//	}

//【battle_atk_read】  攻击关卡怪物
//	{
//		"module": "battle_atk_read",
//		"extension": {
//			"hero_id": "2018022740000001"
//		}
//	}

//【battle_stage】  战斗结束主动验证子关卡是否过关
//	{
//		"module": "battle_stage"
//	}


//【battle_boss】  攻击boss验证  不需要hero_id
//	{
//		"module": "battle_boss"
//	}

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class NewBattleHandler : HttpRequestHandler
{
    public override string subAddress => "battle";

    public enum Module
    {
        restore_boss_hero,      //boss使用小药
        enter_stage,        //进入关卡
        battle_atk_read,        //关卡攻击
        battle_stage,       //自动战斗验证
        battle_boss,        //自动战斗boss攻击验证
    }

    public delegate void Delegate(bool success, object retBody);

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class PostBody
    {
        public string module;
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Extension
        {
            /// <summary>
            /// Modules that need no hero still send this field, as null, because the body is
            /// serialized as a whole.
            /// </summary>
            public string hero_id;
        }
        public Extension extension = new Extension();
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody_Restore
    {
        public Dictionary<string, int> props;

        [Serializable]
        [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
        public class Record
        {
            public RecordBattle battleMap;
        }


        public Record record;

        /// <summary>
        /// Applies items first, then replaces battleMap only when both record and its battleMap are
        /// present, so a partial reply keeps the current battle state.
        /// </summary>
        public void Set()
        {
            if (props != null)
            {
                RecordManager.Inst.func_SetProps_hx(props);
            }
            if(record!=null)
            {
                if(record.battleMap!=null)
                {
                    RecordManager.rec.battleMap = record.battleMap;
                }
            }
        }
    }

    [Serializable]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class RetBody
    {
        public void Set()
        {
        }
    }

    Delegate del;

    Module module;
    PostBody postBody;
    /// <summary>
    /// The request body is the serialized postBody, encoded with Encoding.Default. A missing
    /// callback is replaced with a no-op so func_Handle_hx can always call it.
    /// </summary>
    public NewBattleHandler(Module _module, string _heroId, Delegate _del = null)
    {
        this.module = _module;
        postBody = new PostBody();
        postBody.module = _module.ToString();
        postBody.extension.hero_id = _heroId;
        string jsonStr = JsonConvert.SerializeObject(postBody);
        request.RawData = Encoding.Default.GetBytes(jsonStr);
        this.del = _del ?? new Delegate((success, retBody) => { });
    }

    public override void func_Handle_hx(int statusCode, string jsonStr)
    {
        if (statusCode == (int)ReturnCode.EnumSuccess)
        {
            // Every module other than restore_boss_hero deserializes to the empty RetBody. The
            // record is still refreshed whenever that object is non-null.
            if (module == Module.restore_boss_hero)
            {
                var retBody = JsonConvert.DeserializeObject<RetBody_Restore>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
            else
            {
                var retBody = JsonConvert.DeserializeObject<RetBody>(jsonStr);
                if (retBody != null)
                {
                    retBody.Set();
                    RecordManager.Inst.func_UpdateRecord_hx();
                }
                del(true, retBody);
            }
        }
        else
        {
            // Failure skips parsing and passes a null result.
            del(false, null);
        }
    }

    /// <summary>
    /// Reports success with no reply and leaves the record unchanged.
    /// </summary>
    public override void FakeHandle()
    {
        del(true, null);
    }
}
