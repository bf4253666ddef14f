/*
 * One exchange item in the union store. SetData stores the config row and purchase limit and fills
 * the item, cost and unlock level. It then calls Refresh, which computes the remaining times from
 * purchases recorded in LMMap.store and checks the union level against the row's level. Refresh
 * also runs on enable and whenever RecordManager raises onUnionRecardChange, which TryInit
 * subscribes to once per item. Buying checks times, contribution and union level in that order
 * before sending the request.
 */
using XLua;
using M4u;
using UnityEngine;
using DG.Tweening;

[Hotfix(HotfixFlag.Stateless)]
public class UnionStoreItemVC : M4uContextMonoBehaviour
{
    bool inited = false;
    public RewardRiser rewardRiser;

    public ItemVM Item
    {
        get;
        set;
    }

    class_Config_UnionStoreTable_hx.class_Entry_hx cfg;
    /// <summary>
    /// The limit passed in by UnionStoreVC for this row.
    /// </summary>
    int maxTimes = 0;

    M4uProperty<int> cost = new M4uProperty<int>();
	public int Cost
	{
		get { return cost.Value; }
		set { cost.Value = value; }
	}

	M4uProperty<int> times = new M4uProperty<int>();
	public int Times
	{
		get { return times.Value; }
		set { times.Value = value; }
	}

	M4uProperty<bool> levelEnough = new M4uProperty<bool>();
	public bool LevelEnough
	{
		get { return levelEnough.Value; }
		set { levelEnough.Value = value; }
	}

	M4uProperty<int> unlockLevel = new M4uProperty<int>();
	public int UnlockLevel
	{
		get { return unlockLevel.Value; }
		set { unlockLevel.Value = value; }
	}
	void TryInit()
	{
		if (!inited)
		{
			inited = true;
            Item = new ItemVM();
			// The inited guard keeps repeated SetData calls from adding the handler more than
			// once.
			RecordManager.Inst.onUnionRecardChange += Refresh;
		}
	}
    public void SetData(class_Config_UnionStoreTable_hx.class_Entry_hx _cfg, int _maxTimes)
    {
		TryInit();
        maxTimes = _maxTimes;
        cfg = _cfg;
        Item.SetData(cfg.item);
        Cost = cfg.cost;
        UnlockLevel = cfg.level;
        Refresh();
    }

	void OnEnable()
	{
		Refresh();
	}

	void Refresh()
	{
		// Refresh can run from OnEnable or the event before any SetData. Without cfg it does
		// nothing.
		if (cfg == null)
		{
			return;
		}
		int hasCount = 0;
		int limitTimes = maxTimes;
		if(RecordManager.rec.LMMap.store != null)
		{
			RecordManager.rec.LMMap.store.TryGetValue(cfg.id, out hasCount);
		}
		// Remaining times are the limit minus recorded purchases, floored at 0. With limit 3, one
		// purchase gives 2 and five give 0. An id missing from store leaves hasCount at 0.
		Times = Mathf.Max(0, limitTimes - hasCount);

		LevelEnough = RecordManager.Inst.unionBaseData.level >= cfg.level ;
	}

	public void OnClick_Buy()
	{
		// Each failing check shows its own message and stops, so only the first unmet condition is
		// reported.
		if (Times <= 0)
		{
			MessageVC.Show("兑换次数已经用完");
			return;
		}

		if (RecordManager.rec.LMMap.gx < Cost)
		{
			MessageVC.Show(string.Format("贡献不足，需要{0}贡献", Cost));
			return;
		}

		if (RecordManager.Inst.unionBaseData.level < cfg.level)
		{
			MessageVC.Show("联盟等级不足");
			return;
		}

		DoBuy();
	}

	void DoBuy()
    {
		UnionHandler.Extension_StoreId extension = new UnionHandler.Extension_StoreId();
		extension.store_id = cfg.id;
		UnionHandler handler = new UnionHandler(UnionHandler.Module.store, extension, delegate(bool success, object retBody)
		{
			if (success)
			{
				// Refresh re-reads LMMap.store for the new count, then the riser shows one of the
				// bought item.
				Refresh();
                MessageVC.Show("购买成功");
                rewardRiser.ClearItems();
                rewardRiser.AddThing(new ThingGroup(cfg.item, 1));
                rewardRiser.Rise();
			}
		});
		handler.func_Send_hx();
    }

    public void OnClick_Detail()
    {
        CommonObjects.Inst.itemDetail.Component.gameObject.SetActive(true);
        CommonObjects.Inst.itemDetail.Component.SetData(Item.itemId, 1);
    }
}
