// Stand-in for the QuickSDK sign-in and pay SDK (the parts src/quicksdk/QuickSDK.cs lacks): sign-in
// answers with the account named by the setting BT185_ACCOUNT, every payment fails ("not paid"; only a
// test's own call sets Paid otherwise), and the other calls are only logged.
using UnityEngine;

namespace quicksdk
{
    public enum ToolbarPlace { QUICK_SDK_TOOLBAR_TOP_LEFT = 1, QUICK_SDK_TOOLBAR_TOP_RIGHT, QUICK_SDK_TOOLBAR_MID_LEFT, QUICK_SDK_TOOLBAR_MID_RIGHT, QUICK_SDK_TOOLBAR_BOT_LEFT, QUICK_SDK_TOOLBAR_BOT_RIGHT }
    public enum FuncType { QUICK_SDK_FUNC_TYPE_UNDEFINED = 0, QUICK_SDK_FUNC_TYPE_ENTER_BBS, QUICK_SDK_FUNC_TYPE_ENTER_USER_CENTER, QUICK_SDK_FUNC_TYPE_SHOW_TOOLBAR, QUICK_SDK_FUNC_TYPE_HIDE_TOOLBAR, QUICK_SDK_FUNC_TYPE_ENTER_CUSTOMER_CENTER, QUICK_SDK_FUNC_TYPE_PAUSED_GAME }

    public class OrderInfo
    {
        public string goodsID, goodsName, goodsDesc, quantifier, extrasParams, callbackUrl, cpOrderID;
        public int count;
        public double amount, price;
    }

    public class GameRoleInfo
    {
        public string serverName, serverID, gameRoleName, gameRoleID, gameRoleBalance, vipLevel, gameRoleLevel, partyName, roleCreateTime, gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId, partyRoleName, friendlist;
    }

    public abstract class QuickSDKListener : MonoBehaviour
    {
        public abstract void onInitSuccess();
        public abstract void onInitFailed(ErrorMsg errMsg);
        public abstract void onLoginSuccess(UserInfo userInfo);
        public abstract void onSwitchAccountSuccess(UserInfo userInfo);
        public abstract void onLoginFailed(ErrorMsg errMsg);
        public abstract void onLogoutSuccess();
        public abstract void onPaySuccess(PayResult payResult);
        public abstract void onPayCancel(PayResult payResult);
        public abstract void onPayFailed(PayResult payResult);
        public abstract void onExitSuccess();
    }

    public class QuickSDK
    {
        static readonly QuickSDK inst = new QuickSDK();
        QuickSDKListener listener;
        public static QuickSDK getInstance() { return inst; }
        /// <summary>Whether payments go through: false unless a test sets it.</summary>
        public static bool Paid;

        public void setListener(QuickSDKListener l) { listener = l; if (l != null) l.onInitSuccess(); }
        public void login()
        {
            string ac = BT185SDKManager.Account;
            if (listener != null) listener.onLoginSuccess(new UserInfo { uid = ac, userName = ac, token = "quick-" + ac });
        }
        public void logout() { if (listener != null) listener.onLogoutSuccess(); }
        public void pay(OrderInfo order, GameRoleInfo role)
        {
            Debug.Log("QuickSDK pay " + order.goodsID + (Paid ? ": paid" : ": not paid"));
            var result = new PayResult { orderId = Paid ? "quick" + System.DateTime.UtcNow.Ticks : string.Empty, cpOrderId = order.cpOrderID, extraParam = order.extrasParams };
            if (listener == null) return;
            if (Paid) listener.onPaySuccess(result); else listener.onPayFailed(result);
        }
        public void createRole(GameRoleInfo role) { Debug.Log("QuickSDK createRole " + role.gameRoleID); }
        public void enterGame(GameRoleInfo role) { Debug.Log("QuickSDK enterGame " + role.gameRoleID); }
        public void updateRole(GameRoleInfo role) { Debug.Log("QuickSDK updateRole " + role.gameRoleID); }
        /// <summary>
        /// These give fixed answers where the real SDK asks the channel's native layer: no exit
        /// dialog, channel type 0, no supported functions and empty config values.
        /// </summary>
        public bool isChannelHasExitDialog() { return false; }
        public void exit() { if (listener != null) listener.onExitSuccess(); }
        public void exitGame() { Application.Quit(); }
        public void showToolBar(ToolbarPlace place) { Debug.Log("QuickSDK toolbar shown " + place); }
        public void hideToolBar() { Debug.Log("QuickSDK toolbar hidden"); }
        public void callFunction(FuncType type) { Debug.Log("QuickSDK " + type); }
        public string userId() { return BT185SDKManager.Account; }
        public int channelType() { return 0; }
        public bool isFunctionSupported(FuncType type) { return false; }
        public string getConfigValue(string key) { return string.Empty; }
    }
}
