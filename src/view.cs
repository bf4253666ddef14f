/*
 * Connects buttons assigned in the Inspector to calls on one MsgCenter instance, covering init,
 * login, exit, role creation and upgrade, event reporting, the user center, account switching, the
 * floating menu and fixed-amount payment. Awake creates the MsgCenter and Start registers the
 * click listeners, so every handler finds it already set. Some buttons pass hard-coded sample
 * arguments through lambdas. OnDestroy hands the shared instance to MsgCenter.OnDestory, and
 * LoginC2S only logs the login string it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class view : MonoBehaviour
{
    [SerializeField]
    private Button btnInit;
    [SerializeField]
    private Button btnLogin;
    [SerializeField]
    private Button btnExit;
    [SerializeField]
    private Button btnCreateRole;
    [SerializeField]
    private Button btnUpgradeRole;
    [SerializeField]
    private Button btnReportOptData;
    [SerializeField]
    private Button btnUserCenter;
    [SerializeField]
    private Button btnChangeAccount;
    [SerializeField]
    private Button btnShowFloatMenu;
    [SerializeField]
    private Button btnHideFloatMenu;
    [SerializeField]
    private Button btnPayFixed;
    [SerializeField]
    private Button btnPayUnFixed;
    [SerializeField]
    private Button btnSubmitExtendData;
    
    /// <summary>
    /// This is the single MsgCenter used by every handler. Awake assigns it, button clicks use it
    /// after Start, and OnDestroy uses it last.
    /// </summary>
    private MsgCenter center;

    void Awake()
    {
        // Unity runs Awake before Start, so center is assigned before any listener is registered
        // or clicked.
        center = new MsgCenter();
    }
    void Start()
    {
        //初始化
        btnInit.onClick.AddListener(init);
        btnExit.onClick.AddListener(exit);
        // 登录
        btnLogin.onClick.AddListener(login);
        // 创建角色
        btnCreateRole.onClick.AddListener(createRole);
        // 升级角色
        btnUpgradeRole.onClick.AddListener(()=>upgradeRole("123","23","desc","extendStr"));
        // 打点上报
        btnReportOptData.onClick.AddListener(()=>reportOptData("角色名称","角色id", "1", "1", string.Empty, string.Empty));
        // 打开个人中心
        btnUserCenter.onClick.AddListener(userCenter);
        // 切换账号
        btnChangeAccount.onClick.AddListener(changeAccount);
        // 显示悬浮窗
        btnShowFloatMenu.onClick.AddListener(showFloatMenu);
        // 隐藏悬浮窗
        btnHideFloatMenu.onClick.AddListener(hideFloatMenu);
        // 固定金额支付
        btnPayFixed.onClick.AddListener(()=>payFixed("大宝剑", System.DateTime.Now.Millisecond + string.Empty, 100, 1, "透传字段"));
    }
    void init(){
        center.initWithConfig();
    }
    #region 请求SDK
    void login()
    {
        center.login();
    }
    void exit()
    {
        center.exit();
    }
    /// <summary>
    /// 创建角色
    /// </summary>
    void createRole()
    {
        center.createRole("chuxin",string.Empty, string.Empty);
    }

    /// <summary>
    /// 上报扩展数据
    /// </summary>
    /// <param name="_roleData"></param>
    void submitExtendData(Dictionary<string,string> _roleData)
    {
        // Each dictionary pair is added to center one at a time. An empty dictionary adds nothing
        // but still reaches the submit and clean calls below.
        foreach (var item in _roleData)
        {
            center.addExtenData(item.Key, item.Value);
        }
        center.submitExtendData();
        // Clearing happens only after submitExtendData, so every added pair is still present when
        // the data is submitted.
        center.cleanExtenData();
    }

    /// <summary>
    /// 升级角色
    /// </summary>
    /// <param name="roleName"></param>
    /// <param name="level"></param>
    /// <param name="desc"></param>
    /// <param name="extendStr"></param>
    void upgradeRole(string roleName, string level, string desc, string extendStr)
    {
        center.upgradeRole(roleName, level, desc, extendStr);
    }

    /// <summary>
    /// 打点上报
    /// </summary>
    /// <param name="roleName">角色名称</param>
    /// <param name="roleId">角色ID</param>
    /// <param name="level">角色等级</param>
    /// <param name="type">类型</param>
    /// <param name="desc">相关描述</param>
    /// <param name="extendStr">扩展字段</param>
    void reportOptData(string roleName, string roleId, string level, string type, string desc, string extendStr)
    {
        center.reportOptData(roleName,roleId,level,type,desc,extendStr);
    }

    /// <summary>
    /// 进入个人中心
    /// </summary>
    void userCenter()
    {
        center.userCenter();
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    void changeAccount()
    {
        center.changeAccount();
    }

    /// <summary>
    /// 显示悬浮窗
    /// </summary>
    void showFloatMenu()
    {
        center.showFloatMenu();
    }
    /// <summary>
    /// 隐藏悬浮窗
    /// </summary>
    void hideFloatMenu()
    {
        center.hideFloatMenu();
    }

    /// <summary>
    /// 固定金额支付
    /// </summary>
    void payFixed(string itemName, string itemId, int amount, int count, string callBackInfo)
    {
        center.payFixed(itemName, itemId, amount, count, callBackInfo);
    }
    #endregion



    #region 回调监听
    /// <summary>
    /// 登录成功监听
    /// </summary>
    /// <param name="_data"></param>
    public void LoginC2S(string _data)
    {
        // The string is only logged here. It is not parsed or stored.
        Debug.Log("jar返回的登录数据：" + _data);
    }
    #endregion

    void OnDestroy()
    {
        // center is not null here because Awake always assigns it.
        center.OnDestory();
    }
}
