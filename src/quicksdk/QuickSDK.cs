/*
 * Plain data holders for SDK callback results: ErrorMsg carries a message, UserInfo adds account
 * fields, and PayResult holds order IDs.
 */
namespace quicksdk
{
    public class ErrorMsg
    {
        public string errMsg;
    }

    public class UserInfo : ErrorMsg
    {
        public string uid;
        public string userName;
        public string token;
    }

    public class PayResult
    {
        public string orderId; //渠道订单号
        public string cpOrderId; //游戏订单号
        public string extraParam;
    }
}
