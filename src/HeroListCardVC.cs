/*
 * A single hero card in the list: SetData stores the hero id, the property rows and the select
 * callback, then rebinds the Hero view model and rebuilds one text row per property through the
 * item allocator. TryInit is called from both Awake and SetData, so whichever runs first creates
 * the Hero model and looks up the child riser. A click passes the stored hero id to the callback,
 * and RisePropReward hands a reward dictionary to the riser to float it.
 */
using M4u;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 侠客展示卡片，与 HeroListVC 配合使用
/// 卡片自身作为 Card 上下文，HeroVM 应展示于 Card上下文 上
/// </summary>
[XLua.Hotfix]
public class HeroListCardVC : M4uContextMonoBehaviour
{
    #region 数据绑定属性

    public HeroVM Hero { get; set; }
    #endregion 数据绑定属性

    // 是否已初始化
    private bool inited = false;

    // 选择时的委托方法
    public SelectDelegate onSelect;

    public string heroId = string.Empty;

    public List<HeroPropItem> propList = new List<HeroPropItem>();

    /// <summary>
    /// 属性列表分配器
    /// </summary>
    public UIItemAlloter propAlloter;

    private HeroPropRewardRiser heroPropRewardRiser;

    #region MonoBehviour 相关

    private void TryInit()
    {
        if (!this.inited)
        {
            this.inited = true;

            // Created once with an empty id; every later OnChange updates this same instance
            // through UpdateWithHeroId instead of replacing it.
            Hero = new HeroVM(string.Empty);
            // If no riser exists among the children, the field stays null and RisePropReward does
            // nothing.
            heroPropRewardRiser = this.GetComponentInChildren<HeroPropRewardRiser>();
        }
    }

    #endregion MonoBehviour

    /// <summary>
    /// 飘浮侠客属性
    /// </summary>
    public void RisePropReward(Dictionary<HeroPropertyType, int> reward)
    {
        if (this.heroPropRewardRiser != null)
        {
            this.heroPropRewardRiser.SetItems(reward);
            this.heroPropRewardRiser.Rise();
        }
    }

    #region MonoBehaviour 相关

    // Awake 的时候需要绑定 Hero 数据
    private void Awake()
    {
        this.TryInit();
    }

    private void OnEnable()
    {

    }

    #endregion MonoBehaviour 相关

    #region 按钮响应方法 

    /// <summary>
    /// 选择按钮点击响应
    /// </summary>
    public void OnClick_Select()
    {
        if (this.onSelect != null)
        {
            // The id passed is the one given by the last SetData call.
            this.onSelect.Invoke(this.heroId);
        }
    }

    #endregion 按钮响应方法

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(string _heroId, List<HeroPropItem> _props, SelectDelegate _del)
    {
        // Guarded again here so SetData works even if Awake has not run yet.
        this.TryInit();

        this.heroId = _heroId;
        // Stored by reference, not copied; HeroListVC hands the same list to every card.
        this.propList = _props;
        this.onSelect = _del;

        this.OnChange();
    }

    #region 私有方法
    /// <summary>
    /// 响应变化
    /// </summary>
    public void OnChange()
    {
        // Hero 数据绑定
        this.Hero.UpdateWithHeroId(heroId);

        // 设置属性
        this.SetProps();
    }

    /// <summary>
    /// 设置属性展示
    /// </summary>
    private void SetProps()
    {
        // Rows from the previous data are released before new ones are allocated.
        this.propAlloter.ReleaseAllItems(true);
        for (int i = 0; i < this.propList.Count; i++)
        {
            GameObject propItem = this.propAlloter.FindAvailableItem();
            // When the allocator has no free item, that property is skipped, so fewer rows can
            // show than propList holds.
            if (propItem != null)
            {
                this.SetProp(propItem, this.propList[i]);
                propItem.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置单个的属性（会重置 M4uTextBinding 中属性）
    /// </summary>
    private void SetProp(GameObject go, HeroPropItem propItem)
    {
        M4uTextBinding textBinding = go.GetComponent<M4uTextBinding>();

        textBinding.Path = propItem.propPath;
        // Appends a literal "{0}" to the name text, e.g. "Force: " becomes "Force: {0}", and the
        // binding fills that placeholder with the value found at propPath.
        textBinding.Format = string.Format("{0}{1}", propItem.propNameText, "{0}");
        // Awake and Start are called by hand so the binding picks up the Path and Format just
        // assigned.
        textBinding.Awake();
        textBinding.Start();
    }

    /// <summary>
    /// 侠客属性
    /// </summary>
    [XLua.Hotfix]
    public class HeroPropItem
    {
        /// <summary>
        /// 属性名称文本
        /// </summary>
        public string propNameText;

        /// <summary>
        /// 属性路径
        /// </summary>
        public string propPath;

        /// <summary>
        /// 构造方法
        /// </summary>
        public HeroPropItem(string _nameText, string _path)
        {
            this.propNameText = _nameText;
            this.propPath = _path;
        }
    }

    #endregion 私有方法
    public delegate void SelectDelegate(string _heroId);
}
