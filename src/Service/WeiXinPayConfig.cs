/*
 * Holds payment account settings and service addresses as static properties over private static
 * fields, so one set of values is shared by the whole process and any setter changes it for every
 * caller.
 */
namespace Soldafen.Service
{
    public class WeiXinPayConfig
    {
        public static string AcctId
        {
            get { return acctId; }
            set { acctId = value; }
        }
        public static string Mch_id
        {
            get { return mch_id; }
            set { mch_id = value; }
        }
        public static string Appid
        {
            get { return appid; }
            set { appid = value; }
        }
        public static string Device_info
        {
            get { return device_info; }
            set { device_info = value; }
        }
        public static string Key
        {
            get { return key; }
            set { key = value; }
        }
        public static string Subject
        {
            get { return subject; }
            set { subject = value; }
        }
        public static string CreatePayService
        {
            get { return createPayService; }
            set { createPayService = value; }
        }
        public static string QueryPayService
        {
            get { return queryPayService; }
            set { queryPayService = value; }
        }
        public static string CreateRefundService
        {
            get { return createRefundService; }
            set { createRefundService = value; }
        }

        /// <summary>
        /// The field initializers run first, and the static constructor then overwrites them before
        /// any property is first read.
        /// </summary>
        private static string mch_id = "";
        private static string appid = "";
        private static string device_info = "";
        private static string key = "";
        private static string subject = "";
        private static string createPayService = "";
        private static string queryPayService = "";
        private static string createRefundService = "";
        /// <summary>
        /// acctId is not assigned in the static constructor, so AcctId stays "" until something
        /// sets it.
        /// </summary>
        private static string acctId = "" ;


        /// <summary>
        /// Runs once, before the first access to any member; the three addresses it assigns are the
        /// values returned by CreatePayService, QueryPayService and CreateRefundService.
        /// </summary>
        static WeiXinPayConfig()
        {
            mch_id = "YOUR_MCH_ID";
            appid = "YOUR_APP_ID";
            device_info = "1000";
            key = "YOUR_API_KEY";
            subject = "母婴用品";
            createPayService = "https://api.mch.weixin.qq.com/pay/micropay";
            queryPayService = "https://api.mch.weixin.qq.com/pay/orderquery";
            createRefundService = "https://api.mch.weixin.qq.com/secapi/pay/refund";
        }

    }
}
