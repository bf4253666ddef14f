/*
 * Collects shared UI and data helpers used across the game: a scene singleton that runs a slider
 * coroutine, and static routines that map resource and item ids to names, icons and counts. Other
 * routines turn Unix-second timestamps into date, clock, countdown and "time ago" strings, and
 * shorten large numbers. Reward and dialogue data are parsed either from delimited strings or from
 * numbered public fields read by reflection. Hide and Show share the static hideObjects table:
 * Hide parks an object off screen and remembers its position, and Show restores it, so only
 * objects that went through Hide get their position, tweens and animators reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;
using Newtonsoft.Json;
using DG.Tweening;
using M4u;
using UnityEngine.UI;


[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CommonFunctions : MonoBehaviour
{
	private static CommonFunctions _sInst = null;
	/// <summary>
	/// Returns the cached instance, else the first CommonFunctions found in the scene, else a new
	/// GameObject carrying one, so callers always get a component to start coroutines on.
	/// </summary>
	public static CommonFunctions Inst
	{
		get
		{
			if ( _sInst == null )
			{
                
				_sInst = FindObjectOfType(typeof(CommonFunctions)) as CommonFunctions;
			}

			if ( _sInst == null )
			{
				GameObject go = new GameObject("CommonFunctions");
				_sInst = go.AddComponent<CommonFunctions>();
				Debug.Log("Could not locate an CommonFunctions object. It was Generated Automaticly.");
			}
			return _sInst;
		}
	}

	/// <summary>
	/// None leaves numbers unshortened; see MakeShortNumberString for the thresholds of the other
	/// two modes.
	/// </summary>
	public enum ShortMode
	{
		None = 0,
		Billion,
		TenThousands,
	}

    /// <summary>
    /// 减少Slider
    /// </summary>
	public  IEnumerator DecHPSlider(TextSlider ts, long fromHP, long toHP, float duration)
	{
		float hp = fromHP;
		float startTime = Time.time;
		float t = 0;
		// Lerp clamps t/duration to 0..1, so the last frame lands on toHP; e.g. going from 100 to
		// 20 over 1 second, 0.25 seconds in gives 80.
		while(true)
		{
			t += Time.deltaTime;
			hp = Mathf.Lerp(fromHP, toHP, t/duration);
			ts.Value = hp;
			if ( t >= duration )
				break;
			yield return new WaitForEndOfFrame();
		}
		// Targets under 5 are snapped to 0 so a nearly empty bar reads as empty, and the value is
		// set once more after the loop so the bar ends exactly on the target.
		if ( toHP < 5 )
		{
			toHP = 0;
		}
		ts.Value = toHP;
	}

    /// <summary>
    /// Returns seconds since the Unix epoch in UTC, or milliseconds when bflag is false;
    /// Convert.ToInt64 rounds the fraction to the nearest whole value rather than truncating.
    /// </summary>
    public static long GetTimeStamp(bool bflag = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds);
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds);
        return ret;
    }


	/// <summary>
	/// 显示错误提示
	/// </summary>
	static public void PrintErrorCode(int statusCode)
	{
		// The code is cast to SERVER_RET only to look up its description; the text
		// "description(code)" is logged and shown through MessageVC.
		SERVER_RET ret = (SERVER_RET)statusCode;
		string text = string.Empty;
		bool showCode = true;
		if(showCode)
			text = string.Format("{0}({1})",NetConfigManager.Inst.FindServerRetDesc(ret),statusCode);
		else
			text = NetConfigManager.Inst.FindServerRetDesc(ret);

		Debug.Log(text);
        MessageVC.Show(text);
    }
	
	/// <summary>
	/// 获取物品的Icon
	/// </summary>
	/// <param name="itemId">物品ID</param>
	static public Sprite GetItemIcon(string itemId)
	{
		// Fixed resource ids use named icons under resIconPath, with the id "1" sharing the gold
		// icon; any other id is looked up in the item config and loaded from itemIconPath.
		string path = PathDef.resIconPath;
		string icon = string.Empty;
		if ( itemId == "copper" )
		{
			icon = "2";
		}
		else if ( itemId == "soldier" ) 
		{
			icon = "1";
		}
		else if ( itemId == "food" )
		{
			icon = "3";
		}
		else if ( itemId == "gold" || itemId == "1")
		{
			icon = "4";
		}
		else if ( itemId == "green" )
		{
			icon="3";
		}
        else if (itemId == "guanzhiExp")
        {
            icon = "5";
        }
		else if ( itemId == "bookExp" )
		{
			icon="skilll";
		}
		else if ( itemId == "skillExp" )
		{
			icon="baojijingyan";
		}
        else
		{
            path = PathDef.itemIconPath;
            class_Config_ItemEntry_hx entry = ConfigManager.Inst.FindItem(itemId);
            if (entry != null)
            {
                icon = entry.icon;
            }
            else
            {
                // With no config entry the icon name stays empty and a sprite is still requested
                // for that path.
                Debug.Log("miss Sprite");
            }
		}

		Sprite sp = ResourceManager.Inst.LoadSprite(PathDef.MakePath(path,icon));
		return sp;
	}

	// 获取资源的名字
	static public string GetResName(ResourceType type)
	{
		// Types without a case return an empty string.
		string text = string.Empty;
		switch(type)
		{
		case ResourceType.copper:
			text = TextRes.Get("ResName_Copper");
			break;
		case ResourceType.food:
			text = TextRes.Get("ResName_Food");
			break;
		case ResourceType.soldier:
			text = TextRes.Get("ResName_Soldier");
			break;
		case ResourceType.gold:
			text = TextRes.Get("ResName_Gold");
			break;
        case ResourceType.guanzhiExp:
            text = TextRes.Get("ResName_GuanzhiExp");
            break;
		}
		return text;
	}

	// 获取资源的数量
	static public long GetResNumber(ResourceType type)
	{
		// Types without a case return 0; guanzhiExp is read through RecordManager.rec, the others
		// from playerRecord.
		long number = 0;
		class_PlayerRecord_Main_hx record = RecordManager.Inst.playerRecord;
		switch(type)
		{
		case ResourceType.copper:
            number = RecordManager.Inst.playerRecord.copper;
            break;
		case ResourceType.food:
			number = RecordManager.Inst.playerRecord.food;
			break;
		case ResourceType.soldier:
			number = RecordManager.Inst.playerRecord.soldier;
			break;
		case ResourceType.gold:
			number = RecordManager.Inst.playerRecord.gold;
			break;
        case ResourceType.guanzhiExp:
            number = RecordManager.rec.guanzhiExp;
            break;
		}
		return number;
	}


	// 获取武将属性的名字
	static public string  GetHeroPropName(HeroPropertyType hpt)
	{
		// Properties without a case give an empty name.
		string name = string.Empty;
		switch(hpt)
		{
		case HeroPropertyType.bookExp: 
			name = TextRes.Get("ResName_BookExp");
			break;
		case HeroPropertyType.charm:
			name = TextRes.Get("PropName_Charm");
			break;
		case HeroPropertyType.force:
			name = TextRes.Get("PropName_Force");
			break;
		case HeroPropertyType.intelligence:
			name = TextRes.Get("PropName_Intelligence");
			break;
		case HeroPropertyType.political:
			name = TextRes.Get("PropName_Political");
			break;
		case HeroPropertyType.skillExp:
			name = TextRes.Get("ResName_SkillExp");
			break;
		}
		return name;
	}

	static public List<DialogueEntry> ParseDialogueEntries(object obj)
	{
		// Reads public fields role1, text1, role2, text2 and so on up to 100, stopping at the
		// first missing or empty roleN: with role1 and role2 set and role3 empty, two entries come
		// back even if role4 exists. A missing textN gives empty text, and a non-string field
		// throws InvalidCastException on the cast.
		List<DialogueEntry> entryList = new List<DialogueEntry>();
		const int MaxCount = 100;
		Type type = obj.GetType();
		for(int index = 1; index <= MaxCount; ++index)
		{
			string roleKey = string.Format("role{0}",index);
			string textKey = string.Format("text{0}",index);
			FieldInfo roleInfo = type.GetField(roleKey);
			FieldInfo textInfo = type.GetField(textKey);
			string role = string.Empty;
			string text = string.Empty;
			if(roleInfo != null)
				role = (string)roleInfo.GetValue(obj);
			if(textInfo != null)
				text = (string)textInfo.GetValue(obj);

			if(roleInfo != null && !string.IsNullOrEmpty(role))
			{
				entryList.Add(new DialogueEntry(role,text,string.Empty,string.Empty,string.Empty));
			}
			else
			{
				break;
			}
		}
		return entryList;
	}

	// 根据秒数转换为时间类型
	static public System.DateTime GetTime(long timeStamp)
	{
		// The epoch is converted to the current time zone first, so adding the seconds yields a
		// local time.
		DateTime dateStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		TimeSpan toNow = new TimeSpan(timeStamp * System.TimeSpan.TicksPerSecond);
		return dateStart.Add(toNow);
	}

	static public string MakeDateString(long timeStamp)
	{
		DateTime dt = GetTime(timeStamp);
		// Year is padded to four digits and month and day to two, followed by the Chinese year,
		// month and day markers.
		string text = string.Format("{0:0000}年{1:00}月{2:00}日",dt.Year,dt.Month,dt.Day);
		return text;
	}


	static public string MakeDataTimeString(long timeStamp)
	{
		DateTime dt = GetTime(timeStamp);
		string text = string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00} ", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second); 

		return text;
	}

	static public string MakeDataTimeString(long timeStamp, string format)
	{
		// Tokens become composite-format slots: yyyy year, mm month, dd day, hh hour, nn minute,
		// ss second; so "yyyy-mm-dd hh:nn" becomes "{0:00}-{1:00}-{2:00} {3:00}:{4:00}".
		format = format.Replace("yyyy","{0:00}");
		format = format.Replace("mm","{1:00}");
		format = format.Replace("dd","{2:00}");
		format = format.Replace("hh","{3:00}");
		format = format.Replace("nn","{4:00}");
		format = format.Replace("ss","{5:00}");

		DateTime dt = GetTime(timeStamp);
		string text = string.Format(format, dt.Year, dt.Month, dt.Day, dt.Hour,dt.Minute,dt.Second);
		return text;
	}

	static public string MakeCountDownStringTo(long time)
	{
		// time is an absolute Unix-second deadline; the seconds left against the simulated server
		// clock are clamped at 0, and hours do not wrap, so 90061 seconds left gives "25:01:01".
		time -= NetConfigManager.Inst.SimServerTime;
		if(time < 0)
			time = 0;

		int h,m,s;
		s = (int)time;
		
		h = s / 3600;
		m = (s % 3600) / 60;
		s = s % 60;
		return string.Format("{0:00}:{1:00}:{2:00}",h,m,s);
	}


	static public string MakeCountDownString(long time)
	{
		
		// Takes a duration in seconds rather than a deadline; negatives show as 00:00:00, and 3725
		// gives 01:02:05.
		if(time < 0)
			time = 0;
		
		int h,m,s;
		s = (int)time;
		
		h = s / 3600;
		m = (s % 3600) / 60;
		s = s % 60;
		return string.Format("{0:00}:{1:00}:{2:00}",h,m,s);
	}

	static public string GetIdcName(int guanzhiLevel, string king)
	{
		string name = string.Empty;
		// A king title from the king table wins; if king is empty or unknown, the name for the
		// guanzhi level is used, and an empty string comes back when neither is found.
		if(! string.IsNullOrEmpty(king))
		{
			class_Config_KingTable_hx.class_Entry_hx entry = ConfigManager.Inst.config_KingTable.FindEntry(king);
			if(entry != null)
				name = entry.name;
		}
		if(name == string.Empty)
		{
			class_Config_PlayerLevelEntry_hx entry = ConfigManager.Inst.FindPlayerLevel(guanzhiLevel);
			if(entry != null)
				name = entry.level_name;
		}
		return name;
	}

    static public string MakeTimeIntervalText(long time)
    {
        long serverNow = NetConfigManager.Inst.SimServerTime;

        // Months and years are fixed at 30 and 365 days.
        const long year = (long)3600 * 24 * 365;
        const long month = (long)3600 * 24 * 30;
        const long week = (long)3600 * 24 * 7;
        const long day = (long)3600 * 24;

        DateTime serverTime = CommonFunctions.GetTime(serverNow);
        DateTime sendTime = CommonFunctions.GetTime(time);

        string text = string.Empty;
        // The coarsest unit that fits wins, using integer division, so a 10-day gap gives "1周前".
        // Under a week, a different day of the month gives whole days plus one, so 3.5 days gives
        // "4天前", while the same calendar day shows the send time as HH:mm.
        if(serverNow - time > year)
        {
            text = string.Format("{0}年前",(serverNow - time) / year);
        }
        else if(serverNow - time > month)
        {
            text = string.Format("{0}个月前",(serverNow - time) / month);
        }
        else if(serverNow - time > week)
        {
            text = string.Format("{0}周前",(serverNow - time) / week);
        }
        else if(serverTime.Day != sendTime.Day)
        {
            long dc =(serverNow - time) / day + 1;
            text = string.Format("{0}天前",dc);
        }
        else
        {
            text = string.Format("{0:00}:{1:00}",sendTime.Hour,sendTime.Minute);
        }

        return text;
    }

    static public string MakeShortNumberString(long number, ShortMode mode)
    {
        string text = string.Empty;

        // TenThousands applies from 100000 and Billion from 100000000; the float quotient shows up
        // to three decimals, so 123456 in TenThousands mode gives "12.346万", and smaller numbers
        // print in full.
        if (mode == ShortMode.TenThousands && number >= 100000)
        {
            text = string.Format("{0:##.###}万", (float)number / 10000);
        }
        else if (mode == ShortMode.Billion && number >= 100000000)
        {
            text = string.Format("{0:##.###}亿", (float)number / 100000000);
        }
        else
        {
            text = number.ToString();
        }
       
        return text;
    }

    static public List<ThingGroup> ParseRewards(object obj, string _prefix)
    {
        // Same numbered-field scan as ParseDialogueEntries, using _prefix plus 1..100 and stopping
        // at the first missing or empty field; each value is parsed as one "id:count" reward.
        List<ThingGroup> listGroup = new List<ThingGroup>();
        const int MaxCount = 100;
        Type type = obj.GetType();
        for (int index = 1; index <= MaxCount; ++index)
        {
            string roleKey = string.Format("{0}{1}", _prefix, index); 
            FieldInfo roleInfo = type.GetField(roleKey);
            string role = string.Empty;
            if (roleInfo != null)
                role = (string)roleInfo.GetValue(obj);

            if (roleInfo != null && !string.IsNullOrEmpty(role))
            {
                listGroup.Add(CommonFunctions.ParseReward(role,":"));
            }
            else
            {
                break;
            }
        }
        return listGroup;
    }

    static public List<ThingGroup> ParseRewards(string _str,string _spliter1 = ",",string _spliter2 = ":")
    {
        List<ThingGroup> listGroup = new List<ThingGroup>();

        // Every character of _spliter1 acts as a separator and each piece becomes one ThingGroup,
        // so "2:500,item_a" gives copper 500 and item_a with count 1.
        string[] strList = _str.Split(_spliter1.ToCharArray());
        for (int index = 0; index < strList.Length; ++index )
        {
            ThingGroup thingGrp = CommonFunctions.ParseReward(strList[index], _spliter2);
            listGroup.Add(thingGrp);
        }

        return listGroup;
    }

    static public ThingGroup ParseReward(string str,string spliter = ":")
    {
        ThingGroup grp = new ThingGroup();
        string[] parts = str.Split(spliter.ToCharArray());
        // Count defaults to 1 without a count part; Convert.ToInt32 throws on a non-numeric or
        // out-of-range count.
        long count = 1;
        if(parts.Length >= 2)
        {
            count = Convert.ToInt32(parts[1]);
        }
        if(parts.Length >= 1)
        {
            // Ids 1 to 4 are resource codes for gold, copper, food and soldier; any other id is
            // kept as an item id.
            if (parts[0] == "1")
            {
                grp = new ThingGroup(ResourceType.gold, count);
            }
            else if (parts[0] == "2")
            {
                grp = new ThingGroup(ResourceType.copper, count);
            }
            else if (parts[0] == "3")
            {
                grp = new ThingGroup(ResourceType.food, count);
            }
            else if (parts[0] == "4")
            {
                grp = new ThingGroup(ResourceType.soldier, count);
            }
            else
            {
                grp = new ThingGroup(parts[0], count);
            }
        }

        return grp;
    }

    static public void CheckActivateBinding(GameObject go)
    {
        // The true argument includes inactive descendants, so every object carrying an
        // M4uActiveBinding is switched on.
        M4uActiveBinding[] actives = go.GetComponentsInChildren<M4uActiveBinding>(true);
        for (int i = 0; i < actives.Length; ++i)
        {
            actives[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// This and MakeFullUID both return their argument unchanged.
    /// </summary>
    static public string TrimUID(string _origin)
    {
        return _origin;
    }

    static public string MakeFullUID(string _short)
    {
        return _short;
    }
    /// <summary>
    /// Maps a GameObject instance id to the local position it had before Hide moved it; a present
    /// key is what IsVisible reports as hidden.
    /// </summary>
    static Dictionary<int,Vector3> hideObjects = new Dictionary<int,Vector3>();
    static Vector3 hidePosition = new Vector3(3000,0,0);

    static public void Show(Component component)
    {
        if (component == null)
            return;
        Show(component.gameObject);
    }

    static public void Show(GameObject go)
    {
        if (go == null)
            return;

        SetActive(go, true);
        // Position, tweens and animators are reset only for objects hidden through Hide; otherwise
        // Show just activates.
        int key = go.GetInstanceID();
        if(hideObjects.ContainsKey(key))
        {
            go.transform.localPosition = hideObjects[key];
            // An object that stayed active while parked gets no OnEnable from Unity on its return,
            // so it is sent below by SendMessage to the scripts on this object, with no receiver
            // required.
            hideObjects.Remove(key);

            // reset doTweenAnimatino
            DOTweenAnimation dta = go.GetComponent<DOTweenAnimation>();
            if (dta != null)
            {
                if (dta.autoPlay)
                {
                    // Autoplay tweens restart from the beginning.
                    dta.DORestart(false);
                }
            }
            // restart anumators
            Animator[] animators = go.GetComponentsInChildren<Animator>();
            for (int i = 0; i < animators.Length; i++)
            {
                // Normalized time 0 restarts each Animator found on active children.
                animators[i].Play("", -1, 0f);
            }
            
            // send message
            go.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
            
        }
    }

    static public void Hide(Component component)
    {
        if (component == null)
            return;
        Hide(component.gameObject);
    }

    static public void Hide(GameObject go)
    {
        if (go == null)
            return;

        int key = go.GetInstanceID();
        // Hide keeps the object active and moves it to hidePosition; a repeated Hide is ignored so
        // the saved position is not overwritten with the parked one.
        if(! hideObjects.ContainsKey(key))
        {
            hideObjects[key] = go.transform.localPosition;
            go.transform.localPosition = hidePosition;
        }
    }

    static public bool IsVisible(GameObject go)
    {
        // Reports only the Hide state, not activeSelf, so a deactivated object that was never
        // hidden counts as visible.
        int key = go.GetInstanceID();
        return ! hideObjects.ContainsKey(key);
    }

    static public void SetActive(GameObject go, bool active)
    {
        if (go == null)
            return;

        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
