/*
 * Shows floating "name +number" labels for hero properties. SetItems copies a dictionary into an
 * ordered list, Rise starts a coroutine that shows one label per entry with a 0.1 second gap, and
 * each label is an item taken from the allocator. Disabling the component releases all labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 侠客属性飘升效果
/// </summary>
[XLua.Hotfix]
public class HeroPropRewardRiser : MonoBehaviour
{
    public UIItemAlloter itemAlloter;
    #region 序列化测试数据
    /// <summary>
    /// Read in order by the coroutine; SetItems clears and refills it.
    /// </summary>
    [HideInInspector]
    private List<KeyValuePair<HeroPropertyType, int>> items = new List<KeyValuePair<HeroPropertyType, int>>();

    [ContextMenu("RiseTen")]
    private void Test_ThrowTen()
    {
        this.items.Clear();
        for (int i = 0; i < 10; ++i)
        {
            this.items.Add(new KeyValuePair<HeroPropertyType, int>(HeroPropertyType.charm, 10));
        }
        // Context-menu helper that queues ten charm +10 entries.
        this.StartCoroutine(this.DoRise());
    }

    [ContextMenu("RiseOne")]
    private void Test_ThrowOne()
    {
        this.RiseItem(HeroPropertyType.charm, 10);
    }
    #endregion 序列化测试数据

    #region MonoBehaviour

    private void OnDisable()
    {
        this.itemAlloter.ReleaseAllItems(true);
    }
    #endregion MonoBehaviour

    /// <summary>
    /// 执行飘升
    /// </summary>
    private IEnumerator DoRise()
    {
        int i = 0;
        // Count is read on every pass, so if SetItems runs during a rise the coroutine continues
        // over the new list from its current index.
        while (i < this.items.Count)
        {
            this.RiseItem(this.items[i].Key, this.items[i].Value);

            // With 10 entries, about 0.9 seconds pass between the first and last label.
            yield return new WaitForSeconds(0.1f);
            ++i;
        }
    }

    /// <summary>
    /// 设置展示项
    /// </summary>
    public void SetItems(Dictionary<HeroPropertyType, int> itemDict)
    {
        this.items.Clear();
        foreach (var item in itemDict)
        {
            this.items.Add(new KeyValuePair<HeroPropertyType, int>(item.Key, item.Value));
        }
    }  

    /// <summary>
    /// 飘升
    /// </summary>
    public void Rise()
    {
        this.StartCoroutine(this.DoRise());
    }

    /// <summary>
    /// 抛出一个奖励
    /// </summary>
    public void RiseItem(HeroPropertyType hpt, int number)
    {
        GameObject goTop = this.itemAlloter.FindAvailableItem();
        // With no free item, this entry shows nothing.
        if(goTop != null)
        {
            goTop.gameObject.SetActive(true);
            Text rewardText = goTop.GetComponentInChildren<Text>();
            string propName = CommonFunctions.GetHeroPropName(hpt);
            rewardText.text = string.Format("{0} +{1}", propName, number);
        }
    }
}
