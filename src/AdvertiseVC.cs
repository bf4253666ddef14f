/*
 * Runs the matchmaking advertisement screen for one child: it shows a cached target list, counts
 * down to the next free server refresh, and offers a paid gold refresh and a match request per
 * card. SetData must come first, since it sets the child id that keys the PlayerPrefs cache and
 * every request. Each successful refresh response is both written to PlayerPrefs and rebuilt into
 * cards, so reopening the screen shows the last list without a request. The doUpdate flag gates
 * Update so that only one free refresh is sent per expired interval.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M4u;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class AdvertiseVC : M4uContextMonoBehaviour
{
    public UIItemAlloter alloter;
    private int goldRefreshPrice;
    private string childId;
    private long freeRefreshInterval; // 自动刷新列表的间隔（秒）
    public M4uProperty<string> countDown = new M4uProperty<string>();
    private bool inited;
    /// <summary>
    /// Turns the per-frame countdown on; it is cleared when a free refresh is sent and set again
    /// after a successful refresh or a new SetData.
    /// </summary>
    private bool doUpdate;

	public string CountDown
	{
		get { return countDown.Value; }
		set { countDown.Value = value; }
	}

    public PlayerVM Player { get; set; }

    public ChildVM Child { get; set; }

    private void TryInit()
    {
        if (!inited)
        {
            inited = true;
            Player = new PlayerVM();
            Child = new ChildVM();
            goldRefreshPrice = ConstantConfigManager.Inst.GetValue<int>("DF_MARRY_REFRENSH_MARRY_COST_GLOD");
            // Read as an int and widened to long, then added to the child's last advertise time in
            // Update.
            freeRefreshInterval = ConstantConfigManager.Inst.GetValue<int>("BC_MARRY_SERER_REFRESH");
        }
    }

    void OnEnable()
    {
        TryInit();
    }

    public void SetData(string _childId)
    {
        TryInit();
        childId = _childId;
        Child.SetData(childId);

        // The cached list is loaded before the countdown is enabled, so cards appear even if the
        // first Update sends a refresh straight away.
        LoadTargetList();
        doUpdate = true;
    }

    private string MakeSaveKey()
    {
        // One cache entry per child, e.g. child id abc gives the key advertiseList_abc.
        return $"advertiseList_{childId}";
    }
    private void SaveTargetList(Dictionary<string, class_Record_OthersChild_hx> targetList)
    {
        if (targetList == null)
        {
            // A null list is not saved, which leaves the previous cache in place.
            return;
        }
        string jsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(targetList);
        PlayerPrefs.SetString(MakeSaveKey(), jsonContent);
    }
    private void LoadTargetList()
    {
        // With no saved entry the default "{}" deserializes to an empty dictionary, so
        // SetTargetList clears the cards and builds none.
        string jsonContent = PlayerPrefs.GetString(MakeSaveKey(), "{}");
        var targetList = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, class_Record_OthersChild_hx>>(jsonContent);
        SetTargetList(targetList);
    }

    // 到达间隔时间后自动刷新一次招亲列表
    private void FreeRefresh()
    {
        // The success handler caches and displays the returned list and re-arms the countdown; on
        // failure doUpdate stays false, so no further free refresh is tried until SetData runs
        // again.
        MarryHandler handler = new MarryHandler(MarryHandler.Module.refresh_server, childId, string.Empty, 0, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                MarryHandler.RetBody_Advertise body = (MarryHandler.RetBody_Advertise)retBody;
                SaveTargetList(body.msg);
                SetTargetList(body.msg);
                doUpdate = true;
            }
        });
        handler.func_Send_hx();
    }

    private void SetTargetList(Dictionary<string, class_Record_OthersChild_hx> targetList)
    {
        // Existing cards are reset first, so the display matches only the given dictionary; a null
        // item from the alloter or an item without AdvertiseCardVC is skipped.
        alloter.ResetAllItems();
        foreach (var target in targetList)
        {
            GameObject targetObj = alloter.MakeNewItem();
            if (targetObj == null)
            {
                continue;
            }
            
            AdvertiseCardVC card = targetObj.GetComponent<AdvertiseCardVC>();
            if (card != null)
            {
                card.SetData(target.Key, target.Value);
            }
        }
    }

    public void OnClick_GoldRefresh()
    {
        // Gold is checked locally before any dialog; a short balance offers a jump to the purchase
        // state instead of the refresh.
        if (RecordManager.rec.gold < goldRefreshPrice)
        {
            ConfirmWindowVC.Show("仙玉不足，是否充值", (yes) => 
            {
                if (yes)
                {
                    GameStateManager.Inst.ToState(GameStateEnum.IAP);
                }
            }, ConfirmWindowVC.Style.Yes);
        }
        else
        {
            UseItemSingleVC.Show(ResourceType.gold, goldRefreshPrice, "刷新招亲", (yes, useNumber) => 
            {
                if (yes)
                {
                    // The chosen useNumber is not used; DoGoldRefresh sends the request without an
                    // amount.
                    DoGoldRefresh();
                }
            });
        }
    }

    private void DoGoldRefresh()
    {
        MarryHandler handler = new MarryHandler(MarryHandler.Module.glod, childId, string.Empty, 0, string.Empty, string.Empty, (bool success, object retBody) =>
        {
            if (success)
            {
                MessageVC.Show("刷新成功");

                MarryHandler.RetBody_Advertise body = (MarryHandler.RetBody_Advertise)retBody;
                SaveTargetList(body.msg);
                SetTargetList(body.msg);
                doUpdate = true;
            }
        });
        handler.func_Send_hx();
    }

    public void Update()
    {
        if (!doUpdate)
        {
            return;
        }

        long curTime = NetConfigManager.Inst.SimServerTime;
        long lastAdvertiseTime = Child.LastAdvertiseTime;
        // Seconds left until the free refresh, e.g. last advertise 1000, interval 3600 and now
        // 4000 give 600.
        long nextRefreshTime = lastAdvertiseTime + freeRefreshInterval - curTime; // 距离下次自动刷新的时间还有多久（秒）
        if (nextRefreshTime <= 0)
        {
            // Sent once: doUpdate goes false so later frames return early until a successful
            // response re-arms it.
            CountDown = "00:00:00";
            FreeRefresh();
            doUpdate = false;
        }
        else
        {
            // Splits the remaining seconds into fields; 600 gives 00:10:00 and 3725 gives
            // 01:02:05.
            int hour = (int)nextRefreshTime / 3600;
            int minute = ((int)nextRefreshTime % 3600) / 60;
            int second = (int)nextRefreshTime % 60;
            CountDown = $"{hour:00}:{minute:00}:{second:00}";
        }
    }

    public void OnClick_MakeMatch(string key, class_Record_OthersChild_hx target)
    {
        // An empty key or a null target returns without opening any window.
        if (string.IsNullOrEmpty(key) || target == null)
        {
            return;
        }

        class_Record_Child_hx myChild = RecordManager.Inst.func_FindChild_hx(childId);
        // The child record is found by the stored childId; its pick-table entry supplies the item
        // and gold cost shown by the chooser window.
        class_Config_ChildPickTable_hx.Entry childCfg = ConfigManager.Inst.config_childPickTable.FindEntryByIDC(myChild.IDC);
        if (childCfg == null)
        {
            return;
        }
        
        CommonObjects.Inst.marry.Component.chooseMatchItemWindow.gameObject.SetActive(true);
        // The chooser reports whether gold was picked; DoMakeMatch turns that into the "gold" or
        // "props" cost type.
        CommonObjects.Inst.marry.Component.chooseMatchItemWindow.SetData(childCfg.marry_item, childCfg.marry_cost, (useGold) => 
        {
            DoMakeMatch(key, target, useGold);
        });
    }

    private void DoMakeMatch(string key, class_Record_OthersChild_hx target, bool useGold)
    {
        // Sends the card's key with a count of 1 and the chosen cost type; on success the marry
        // windows are cleared before the celebrate window is filled and shown.
        MarryHandler handler = new MarryHandler(MarryHandler.Module.servermarry, childId, string.Empty, 1, key, useGold ? "gold" : "props", (bool success, object retBody) =>
        {
            if (success)
            {
                MarryHandler.RetBody_MatchAdvertise body = (MarryHandler.RetBody_MatchAdvertise)retBody;
                CommonObjects.Inst.marry.Component.CleanWindows();

                // 碰运气结果页
                CommonObjects.Inst.marry.Component.celebrateWindow.SetData(new MarryCelebrateVC.CelebrateInfo(childId, body.add.props));
                CommonObjects.Inst.marry.Component.celebrateWindow.gameObject.SetActive(true);
            }
        });
        handler.func_Send_hx();
    }
}
