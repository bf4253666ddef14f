/*
 * Bridges the game to the QuickSDK channel SDK: the public on* methods send login, logout,
 * payment, role reporting, toolbar and exit requests, and the overridden listener methods receive
 * the SDK's results. Start registers this component as the SDK listener, so the callbacks below
 * are routed here only after Start has run. onPay stores the product ID in a field that
 * onPaySuccess reads back to find the config entry for analytics, so a second onPay before the
 * first result replaces it. GameRole builds the role record sent with payment, role creation,
 * enter-game and update calls. Login success passes the uid to the login screen, while logout and
 * account switching return the game to the Login state.
 */
using quicksdk;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
public class QuickMsg : QuickSDKListener
{

    /// <summary>
    /// Set to true only by onInitSuccess and reset to false in Awake and onInitFailed; WaitSdkInit
    /// polls it.
    /// </summary>
    bool isInit = false;
    public System.Action<string, string> OnloginSuc;
    public System.Action<int> OnpaySuc;
    static ConfirmWindowVC.Delegate pv;

    static private QuickMsg _sInst = null;
    private string productId;

    /// <summary>
    /// Resolves the instance lazily: it uses the cached field first, then searches the scene, and
    /// as a last resort creates a new GameObject carrying the component and caches it.
    /// </summary>
    public static QuickMsg Inst
    {
        get
        {
            if (_sInst == null)
            {
                _sInst = FindObjectOfType(typeof(QuickMsg)) as QuickMsg;
            }
            if (_sInst == null)
            {
                var go = new GameObject("QuickMsg");
                _sInst = go.AddComponent<QuickMsg>();
                Debug.Log("Could not locate an IAPManager " +
                "object. It was Generated Automaticly.");
            }
            return _sInst;
        }
    }

    void showLog(string title, string message)
    {
        Debug.Log("title: " + title + ", message: " + message);
    }


    void Awake()
    {
        isInit = false;
    }
    void Start()
    {
        Debug.Log("xyz  start ");
        StartCoroutine(WaitSdkInit());
        // Registers this object as the receiver of the SDK callbacks that are overridden below.
        QuickSDK.getInstance().setListener(this);
    }

    /// <summary>
    /// Yields one frame at a time until isInit becomes true, so the coroutine keeps running for as
    /// long as initialization has not succeeded.
    /// </summary>
    IEnumerator WaitSdkInit()
    {
        while (!isInit)
        {
            yield return new WaitForEndOfFrame();
        }
    }
    //登录
    public void onLogin(System.Action<string, string> cb = null)
    {
        Debug.Log("Quick onLogin");
        // The login result arrives later through onLoginSuccess or onLoginFailed; a null cb leaves
        // any previously stored callback in place.
        QuickSDK.getInstance().login();
        if (cb != null)
        {
            // userid, token
            OnloginSuc = cb;
        }
    }
    //注销
    public void onLogout()
    {
        QuickSDK.getInstance().logout();
    }
    //支付
    public void onPay(string productId_, System.Action<int> cb)
    {
        // Kept in a field because onPaySuccess receives no product ID and looks the entry up again
        // with this value.
        productId = productId_;
        OrderInfo orderInfo = new OrderInfo();
        OnpaySuc = cb;
        // The entry supplies the name, the description and pay; pay is used as both the amount and
        // the unit price because count is 1.
        class_Config_IAPTable_hx.Entry entry = ConfigManager.Inst.config_IAPTable.FindGoods(productId_);
        //商品ID
        orderInfo.goodsID = productId_;
        //商品名称
        orderInfo.goodsName = entry.goodsName;
        //产品介绍
        orderInfo.goodsDesc = entry.goodsDesc;
        //商品单位
        orderInfo.quantifier = "个";
        string uid = RecordManager.Inst.playerRecord.uid;
        string serverid = NetConfigManager.Inst.currentServerIdx.ToString();
        string servername = NetConfigManager.Inst.logicServerInfo.location;
        string channelid = NetConfigManager.Inst.channelId;
        //用户ID|区服ID|区服名称|商品ID|渠道ID
        orderInfo.extrasParams = string.Format("#{0}#{1}#{2}#{3}#{4}", uid, serverid, servername, productId_, channelid);
        //数量
        orderInfo.count = 1;
        //充值金额
        orderInfo.amount = entry.pay;
        //购买单价 
        orderInfo.price = entry.pay;
        orderInfo.callbackUrl = string.Empty;
        orderInfo.cpOrderID = "cporderidzzw";
        Debug.Log("Quick,extrasParams:" + orderInfo.extrasParams);

        // GameRole is built at call time, so it reflects the current player record.
        QuickSDK.getInstance().pay(orderInfo, GameRole());
    }
    //创建角色
    public void onCreatRole()
    {
        QuickSDK.getInstance().createRole(GameRole());
    }
    //进入游戏（游戏角色登录）
    public void onEnterGame()
    {
        QuickSDK.getInstance().enterGame(GameRole());
    }
    //角色登录完进行角色信息上报
    public void onUpdateRoleInfo()
    {
        QuickSDK.getInstance().updateRole(GameRole());
    }

    /// <summary>
    /// Builds a fresh role object on each call from RecordManager and NetConfigManager; partyName
    /// is empty when there is no union data.
    /// </summary>
    GameRoleInfo GameRole()
    {
        GameRoleInfo roleInfo = new GameRoleInfo();

        //角色余额
        roleInfo.gameRoleBalance = RecordManager.Inst.playerRecord.gold.ToString();
        //角色ID
        roleInfo.gameRoleID = RecordManager.Inst.playerRecord.uid;
        //角色等级
        roleInfo.gameRoleLevel = RecordManager.Inst.playerRecord.guanzhiLevel.ToString();
        //角色名称
        roleInfo.gameRoleName = RecordManager.Inst.playerRecord.recordName;
        //角色所属帮派名称
        if (RecordManager.Inst.unionBaseData == null)
        {
            roleInfo.partyName = string.Empty;
        }
        else
        {
            roleInfo.partyName = RecordManager.Inst.unionBaseData.name;
        }
        //服务器ID
        roleInfo.serverID = NetConfigManager.Inst.currentServerIdx.ToString();
        //服务器名称
        roleInfo.serverName = NetConfigManager.Inst.FindServerById(NetConfigManager.Inst.currentServerIdx).name;
        //角色VIP等级 
        roleInfo.vipLevel = RecordManager.Inst.playerRecord.vipLevel.ToString();
        //角色创建时间
        roleInfo.roleCreateTime = string.Empty;
        //其他参数
        roleInfo.gameRoleGender = "男";

        roleInfo.gameRolePower = "38";

        roleInfo.partyId = "1100";

        roleInfo.professionId = "11";

        roleInfo.profession = "法师";

        roleInfo.partyRoleId = "1";

        roleInfo.partyRoleName = "帮主";

        roleInfo.friendlist = "无";

        return roleInfo;
    }

    //切换账号
    public void onNext()
    {
    }
    //退出游戏
    public void onExit()
    {
        // When the channel supplies its own exit dialog, exit is called directly; otherwise the
        // game's confirm window asks first, and only a yes answer exits the SDK and quits the
        // application.
        if (QuickSDK.getInstance().isChannelHasExitDialog())
        {
            QuickSDK.getInstance().exit();
        }
        else
        {
            ConfirmWindowVC.Show("是否要退出游戏", (bool yes) =>
            {
                if (yes)
                {
                    QuickSDK.getInstance().exit();
                    Application.Quit();
                }
            }, ConfirmWindowVC.Style.Yes);
        }

    }
    //退出取消
    public void onExitCancel()
    {
    }
    //退出确认
    public void onExitConfirm()
    {
        QuickSDK.getInstance().exit();
    }

    //显示工具栏
    public void onShowToolbar()
    {
        QuickSDK.getInstance().showToolBar(ToolbarPlace.QUICK_SDK_TOOLBAR_BOT_LEFT);
    }
    //隐藏工具栏
    public void onHideToolbar()
    {
        QuickSDK.getInstance().hideToolBar();
    }

    //进入用户中心
    public void onEnterUserCenter()
    {
        QuickSDK.getInstance().callFunction(FuncType.QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER);
    }
    //进入论坛
    public void onEnterBBS()
    {
        QuickSDK.getInstance().callFunction(FuncType.QUICK_SDK_FUNC_TYPE_ENTER_BBS);
    }
    //进入客服
    public void onEnterCustomer()
    {
        QuickSDK.getInstance().callFunction(FuncType.QUICK_SDK_FUNC_TYPE_ENTER_CUSTOMER_CENTER);
    }

    //获取用户ID
    public void onUserId()
    {
        string userId = QuickSDK.getInstance().userId();
        showLog("userId", userId);
    }

    //获取渠道类型
    public void onChannelType()
    {
        int channelType = QuickSDK.getInstance().channelType();
        showLog("channelType", "" + channelType);
    }
    //判断接口是否支持
    public void onFuctionSupport(int type)
    {
        bool isSupported = QuickSDK.getInstance().isFunctionSupported((FuncType)type);
        showLog("fuctionSupport", isSupported ? "yes" : "no");
    }
    //获取扩展字段
    public void onGetConfigValue(string key)
    {
        string value = QuickSDK.getInstance().getConfigValue(key);
        showLog("onGetConfigValue", key + ": " + value);
    }
    public void onOk()
    {
    }
    //暂停游戏
    public void onPauseGame()
    {
        // Setting the time scale to 0 halts scaled time; onResumeGame restores it to 1 but makes
        // no SDK call.
        Time.timeScale = 0;
        QuickSDK.getInstance().callFunction(FuncType.QUICK_SDK_FUNC_TYPE_PAUSED_GAME);
    }
    //继续游戏
    public void onResumeGame()
    {
        Time.timeScale = 1;
    }

    //-----------------------------------------------SDK监听实现-----------------------------------------------//
    public override void onInitSuccess()
    {
        // Lets the WaitSdkInit loop finish.
        isInit = true;
        Debug.Log("onInitSuccess");
    }
    public override void onInitFailed(ErrorMsg errMsg)
    {
        Debug.Log("onInitFailed");
        isInit = false;
    }

    public override void onLoginSuccess(UserInfo userInfo)
    {
        Debug.Log("OnloginSuc:" + userInfo.uid);
        // Only the uid is forwarded, tagged "QC"; the token in userInfo is not passed on.
        CommonObjects.Inst.loginVC.Component.QuickLogin(userInfo.uid, "QC");
        onShowToolbar();
    }

    public override void onSwitchAccountSuccess(UserInfo userInfo)
    {
        // Returns to the Login state first, then logs in again with the new account's uid.
        GameStateManager.Inst.ToState(GameStateEnum.Login);
        CommonObjects.Inst.loginVC.Component.QuickLogin(userInfo.uid, "QC");
    }
    public override void onLoginFailed(ErrorMsg errMsg)
    {
        // Retries by calling onLogin with no callback, so the stored OnloginSuc is kept; each
        // failure triggers another login request.
        onLogin();
    }

    public override void onLogoutSuccess()
    {
        // Hides the toolbar that onLoginSuccess showed.
        onHideToolbar();
        GameStateManager.Inst.ToState(GameStateEnum.Login);
    }


    public override void onPaySuccess(PayResult payResult)
    {
        // Notifies IAPManager first. The charge request is reported only if productId from the
        // last onPay is still found in the config, while the success event is reported in every
        // case.
        IAPManager.Inst.BTsdkPay(1);
        class_Config_IAPTable_hx.Entry entry = ConfigManager.Inst.config_IAPTable.FindGoods(productId);
        if (entry != null)
        {
            MonoSingleton<DataStatistics>.instance.OnChargeRequest(
                payResult.orderId, // 订单编号
                productId,
                entry.pay, //充值金额
                "CNY", //货币类型
                entry.normal, //货币数量
                NetConfigManager.Inst.channelId //渠道名称
            );
        }
        MonoSingleton<DataStatistics>.instance.OnChargeSuccess(payResult.orderId);//订单号
    }
    public override void onPayCancel(PayResult payResult)
    {
        MessageVC.Show("取消支付");
        // The cancel and failure handlers log the same IAP_Failed event with the same mapping of
        // PayResult fields; only the message shown differs.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("productId", payResult.extraParam);// 商品ID
        dict.Add("description", payResult.orderId);// 描述
        dict.Add("code", payResult.cpOrderId);// 原因编码
        TalkingDataGA.OnEvent("IAP_Failed", dict);
    }

    public override void onPayFailed(PayResult payResult)
    {
        MessageVC.Show("支付失败");
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("productId", payResult.extraParam);// 商品ID
        dict.Add("description", payResult.orderId);// 描述
        dict.Add("code", payResult.cpOrderId);// 原因编码
        TalkingDataGA.OnEvent("IAP_Failed", dict);
    }

    public override void onExitSuccess()
    {
        // Once the SDK reports a successful exit, the game is closed through exitGame.
        QuickSDK.getInstance().exitGame();
    }

}
