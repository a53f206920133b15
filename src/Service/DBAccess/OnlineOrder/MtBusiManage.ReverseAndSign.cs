/*
 * Builds reversal flows for a POS sheet and supports the Meituan integration: shop lookup, MD5
 * signing, sorted-parameter strings and order refresh. OrderReverse reads the sheet's pay and sale
 * rows, copies them under a new sheet code with the sale way switched, and saves both sets through
 * the caller's IDataAccess. StortJson and UrlEncode turn a JSON body into a key-sorted, encoded
 * query string, and GetSign or GetMd5 hash such text into a 32-character lowercase hex string. The
 * refresh methods resolve app credentials through GetApp before calling the order fetchers, and
 * they turn any exception into a JSON error reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using TWays.Data;
using System.Data;
using TWays.Core;
using System.Web;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RestSharp;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        /// <summary>
        /// 生成反向销售/退单流水
        /// </summary>
        /// <param name="reason">退单原因</param>
        private static bool OrderReverse(IDataAccess ada, string sheetCode, string reason, out string strSheetCode)
        {
            // OrderReverse returns true only when both pay and sale rows exist and both saves run.
            // On every other path strSheetCode stays empty.
            string logModule = "OrderReverse";//日志模块
            strSheetCode = string.Empty;
            bool result = false;
            // Single quotes are doubled because the sheet code is placed inside string-built SQL
            // literals below, so O'1 becomes O''1.
            string sqlSheetCode = (sheetCode ?? string.Empty).Replace("'", "''");
            // The LTD_ tables are read first.
            DataSet payData = ada.Query(string.Format("SELECT * FROM LTD_POS_PAY_FLOW WHERE SHEET_CODE='{0}'", sqlSheetCode));
            DataSet saleData = ada.Query(string.Format("SELECT * FROM LTD_POS_SALE_FLOW WHERE SHEET_CODE='{0}'", sqlSheetCode));

            // The LT_ tables are tried only when both LTD_ queries found nothing. If just one LTD_
            // query has rows, the code stays on LTD_ and fails the both-non-empty check below.
            if (payData.Tables[0].Rows.Count == 0 && saleData.Tables[0].Rows.Count == 0)
            {
                payData = ada.Query(string.Format("SELECT * FROM LT_POS_PAY_FLOW WHERE SHEET_CODE='{0}'", sqlSheetCode));
                saleData = ada.Query(string.Format("SELECT * FROM LT_POS_SALE_FLOW WHERE SHEET_CODE='{0}'", sqlSheetCode));
            }
            // Both flows must have rows; a sheet with payments but no sale lines, or the reverse,
            // goes to the error log instead.
            if (payData.Tables[0].Rows.Count > 0 && saleData.Tables[0].Rows.Count > 0)
            {
                // One database timestamp is taken and reused for every CREATE, UPDATE and FLOW
                // date on every new row.
                SysDate now = new SysDate(Db.Oracle);
                string createDate = now.Value;

                string saleWay = string.Empty;//销售方式
                string memo = string.Empty;

                // The switch is decided only by the SALE_WAY column of the first pay row, and the
                // result is applied to all pay and sale rows.
                string payWay = Utils.ToString(payData.Tables[0].Rows[0][LtPosPayFlow.SALE_WAY]);
                // The two codes swap: 10211001 becomes 10211002 with the return memo, and 10211002
                // becomes 10211001 with the sale memo. Any other value leaves saleWay and memo
                // empty, and the rows are still written.
                if (payWay == "10211001")
                {
                    saleWay = "10211002";
                    memo = MtConstant.MSG_MT_BUILD_RETURN_PAY_MEMO + "-" + reason;
                }
                if (payWay == "10211002")
                {
                    saleWay = "10211001";
                    memo = MtConstant.MSG_MT_BUILD_SALE_PAY_MEMO + "-" + reason;
                }
                // The creator and POS of the first pay row become the operator of every new row
                // and the input for the new sheet code.
                string empId = Utils.ToString(payData.Tables[0].Rows[0][LtPosPayFlow.CREATE_BY]);
                string posId = Utils.ToString(payData.Tables[0].Rows[0][LtPosPayFlow.POS_ID]);

                LtPosSaleFlow entitySale = new LtPosSaleFlow();
                LtPosPayFlow entityPay = new LtPosPayFlow();
                // The new sheet code and its encrypt code are generated once and shared by all
                // rows, so pay and sale rows stay grouped under one sheet.
                strSheetCode = BusiUtils.GetPosSheetCode(posId, empId);
                string encyptCode = BusiUtils.GetPosEncryptCode(strSheetCode);

                for (int i = 0; i < payData.Tables[0].Rows.Count; i++)
                {
                    System.Data.DataRow drData = payData.Tables[0].Rows[i];
                    entityPay.Add();
                    // Each row takes its own value from the shared static sequence. The doubled
                    // semicolon is an empty statement.
                    entityPay.CurrentRow[LtPosPayFlow.FLOW_ID] = seq["SEQ_LT_POS_PAY_FLOW"].NextValue; ;
                    entityPay.CurrentRow[LtPosPayFlow.SHEET_CODE] = strSheetCode;
                    entityPay.CurrentRow[LtPosPayFlow.ENCRYPT_CODE] = encyptCode;
                    entityPay.CurrentRow[LtPosPayFlow.ORDER_ID] = drData[LtPosPayFlow.ORDER_ID];
                    entityPay.CurrentRow[LtPosPayFlow.POS_ID] = drData[LtPosPayFlow.POS_ID];
                    entityPay.CurrentRow[LtPosPayFlow.STORAGE_ID] = drData[LtPosPayFlow.STORAGE_ID];
                    entityPay.CurrentRow[LtPosPayFlow.PAY_WAY] = drData[LtPosPayFlow.PAY_WAY];
                    // Amounts are copied unchanged below, so the reversal shows only in SALE_WAY
                    // and the memo, not in the sign of SALE_AMT or PAY_AMT.
                    entityPay.CurrentRow[LtPosPayFlow.SALE_WAY] = saleWay;
                    entityPay.CurrentRow[LtPosPayFlow.SALE_AMT] = drData[LtPosPayFlow.SALE_AMT];
                    entityPay.CurrentRow[LtPosPayFlow.PAY_AMT] = drData[LtPosPayFlow.PAY_AMT];
                    entityPay.CurrentRow[LtPosPayFlow.PAY_CODE] = drData[LtPosPayFlow.PAY_CODE];
                    entityPay.CurrentRow[LtPosPayFlow.IS_POINT] = drData[LtPosPayFlow.IS_POINT];
                    entityPay.CurrentRow[LtPosPayFlow.SALE_POINT] = drData[LtPosPayFlow.SALE_POINT];
                    entityPay.CurrentRow[LtPosPayFlow.SALE_ID] = drData[LtPosPayFlow.SALE_ID];
                    entityPay.CurrentRow[LtPosPayFlow.CREATE_BY] = empId;
                    entityPay.CurrentRow[LtPosPayFlow.CREATE_DATE] = createDate;
                    entityPay.CurrentRow[LtPosPayFlow.UPDATE_BY] = empId;
                    entityPay.CurrentRow[LtPosPayFlow.UPDATE_DATE] = createDate;
                    entityPay.CurrentRow[LtPosPayFlow.FLOW_BY] = empId;
                    entityPay.CurrentRow[LtPosPayFlow.FLOW_DATE] = createDate;
                    entityPay.CurrentRow[LtPosPayFlow.MEMO] = memo;
                    entityPay.CurrentRow[LtPosPayFlow.NUM3] = drData[LtPosPayFlow.NUM3];
                    entityPay.CurrentRow[LtPosPayFlow.NUM4] = drData[LtPosPayFlow.NUM4];
                    // VOUCHER_CODE keeps the original, unescaped sheet code, which ties each new
                    // pay row back to its source sheet.
                    entityPay.CurrentRow[LtPosPayFlow.VOUCHER_CODE] = sheetCode;
                }

                for (int i = 0; i < saleData.Tables[0].Rows.Count; i++)
                {
                    System.Data.DataRow drData = saleData.Tables[0].Rows[i];
                    entitySale.Add();
                    // Sale rows follow the same copy pattern and draw from their own sequence.
                    entitySale.CurrentRow[LtPosSaleFlow.FLOW_ID] = seq["SEQ_LT_POS_SALE_FLOW"].NextValue; ;
                    entitySale.CurrentRow[LtPosSaleFlow.SHEET_CODE] = strSheetCode;
                    entitySale.CurrentRow[LtPosSaleFlow.ENCRYPT_CODE] = encyptCode;
                    entitySale.CurrentRow[LtPosSaleFlow.ORDER_ID] = drData[LtPosSaleFlow.ORDER_ID];
                    entitySale.CurrentRow[LtPosSaleFlow.ITEM_ID] = drData[LtPosSaleFlow.ITEM_ID];
                    entitySale.CurrentRow[LtPosSaleFlow.AVG_COST] = drData[LtPosSaleFlow.AVG_COST];
                    entitySale.CurrentRow[LtPosSaleFlow.SPEC] = drData[LtPosSaleFlow.SPEC];
                    entitySale.CurrentRow[LtPosSaleFlow.TAX] = drData[LtPosSaleFlow.TAX];
                    entitySale.CurrentRow[LtPosSaleFlow.RETURN_RATE] = drData[LtPosSaleFlow.RETURN_RATE];
                    entitySale.CurrentRow[LtPosSaleFlow.POS_ID] = drData[LtPosSaleFlow.POS_ID];
                    entitySale.CurrentRow[LtPosSaleFlow.STORAGE_ID] = drData[LtPosSaleFlow.STORAGE_ID];
                    entitySale.CurrentRow[LtPosSaleFlow.ORGI_PRICE] = drData[LtPosSaleFlow.ORGI_PRICE];
                    entitySale.CurrentRow[LtPosSaleFlow.VALID_PRICE] = drData[LtPosSaleFlow.VALID_PRICE];
                    entitySale.CurrentRow[LtPosSaleFlow.DYNA_COST] = drData[LtPosSaleFlow.DYNA_COST];
                    entitySale.CurrentRow[LtPosSaleFlow.REAL_QTY] = drData[LtPosSaleFlow.REAL_QTY];
                    entitySale.CurrentRow[LtPosSaleFlow.CREATE_BY] = empId;
                    entitySale.CurrentRow[LtPosSaleFlow.UPDATE_BY] = empId;
                    entitySale.CurrentRow[LtPosSaleFlow.FLOW_BY] = empId;
                    entitySale.CurrentRow[LtPosSaleFlow.CREATE_DATE] = createDate;
                    entitySale.CurrentRow[LtPosSaleFlow.UPDATE_DATE] = createDate;
                    entitySale.CurrentRow[LtPosSaleFlow.FLOW_DATE] = createDate;
                    entitySale.CurrentRow[LtPosSaleFlow.SALE_WAY] = saleWay;
                    entitySale.CurrentRow[LtPosSaleFlow.NUM3] = drData[LtPosSaleFlow.NUM3];
                    entitySale.CurrentRow[LtPosSaleFlow.MEMO] = memo;
                    // PARENT_FLOW_ID links each new sale row to the FLOW_ID of the row it
                    // reverses.
                    entitySale.CurrentRow[LtPosSaleFlow.PARENT_FLOW_ID] = drData[LtPosSaleFlow.FLOW_ID];
                }

                // Sale rows are saved before pay rows, both on the caller's ada; any transaction
                // around the two saves belongs to the caller.
                Entity entitySaleSave = new Entity(entitySale.EntitySet);
                entitySaleSave.Save(ada);

                Entity entityPaySave = new Entity(entityPay.EntitySet);
                entityPaySave.Save(ada);

                // The success log records the source sheet, the new sheet and the memo that was
                // applied.
                string strError = "[" + sheetCode + "]生成销售/退单:" + strSheetCode + "," + memo;
                SaveMtOrderLog(logModule, strError, sheetCode);
                result = true;
            }
            else
            {
                // The failure log includes both row counts, so a sheet missing only one of the two
                // flows can be told apart.
                SaveMtOrderErrLog("OrderReverseErr", "[" + sheetCode + "]退单失败，付款流水条数:" + payData.Tables[0].Rows.Count.ToString() +
                    "销售流水条数：" + saleData.Tables[0].Rows.Count.ToString(), sheetCode, sheetCode);
            }
            return result;
        }


        /// <summary>
        /// A single static Sequence is shared by every caller in this class.
        /// </summary>
        private static TWays.Core.Sequence seq = new TWays.Core.Sequence();//序列

        private static string AppSecret = string.Empty;

        private static DateTime lastTime = new DateTime(2023, 1, 1);


        /// <summary>
        /// 获取门店信息
        /// </summary>
        private static DataSet GetMtShop(string orgCodes)
        {
            // Shop org codes come from a join of Meituan accounts to orgs by brand, limited to
            // orgs present in GM_MT_ONLINE_ORG.
            string strSql = @"SELECT GOR.ORG_CODE
  FROM GM_MT_ACCT ACCT, GM_ORG GOR, GM_MT_ONLINE_ORG OT
 WHERE ACCT.BRAND_ID = GOR.BRAND_ID
   AND OT.ORG_ID = GOR.ORG_ID";

            if (!string.IsNullOrEmpty(orgCodes))//组织集
            {
                string orgStr = string.Empty;
                // Commas and pipes both separate codes, and empty pieces are dropped. For
                // "A01,B02|" the filter becomes AND ORG_CODE IN ( 'A01','B02' ).
                string[] arrOrgCodes = orgCodes.Split(new string[] { ",", "|" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string org in arrOrgCodes)
                {
                    orgStr += string.Format("'{0}',", org.Replace("'", "''"));
                }
                // If only separators were passed, orgStr stays empty and no org filter is added.
                if (orgStr.Length > 0)
                    orgStr = " AND ORG_CODE IN ( " + orgStr.Substring(0, orgStr.Length - 1) + " ) ";
                strSql += orgStr;
            }

            strSql += " ORDER BY GOR.ORG_CODE ASC";
            // The connection is opened just for this query and disposed on return, while the
            // DataSet is a detached copy the caller can still read.
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {

                return ada.Query(strSql);
            }

        }


        /// <summary>
        /// 拼接Sign
        /// </summary>
        private static string GetSign(string content)
        {
            // The signature is the MD5 of the given text alone; any sorting or secret
            // concatenation must already be in content.
            string result = GetMd5(content);
            return result;
        }

        /// <summary>
        /// 进行MD5加密
        /// </summary>
        private static string GetMd5(string content)
        {
            // GetMd5 returns the 16-byte MD5 of the UTF-8 bytes as hex.
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] t = Encoding.UTF8.GetBytes(content);
            t = md5.ComputeHash(t);
            md5.Clear();
            string destString = "";
            for (int i = 0; i < t.Length; i++)
            {
                // Each byte becomes lowercase hex padded to two digits, so 0x0A gives "0a" and not
                // "a".
                destString += Convert.ToString(t[i], 16).PadLeft(2, '0');
            }
            // Sixteen bytes always give 32 characters and the hex is already lowercase, so PadLeft
            // and ToLower leave the value as it is.
            return destString.PadLeft(32, '0').ToLower();
        }

        /// <summary>
        /// StortJson builds a sign string from the JSON's top-level keys, sorted by
        /// SortedDictionary's default string comparer and without the "sig" key. Nested objects and
        /// arrays are written as their JSON text.
        /// </summary>
        public static string StortJson(string json)
        {
            //反序列化：创建一个按key排序的字典 
            var json1 = Newtonsoft.Json.JsonConvert.DeserializeObject<SortedDictionary<string, object>>(json);
            //定义一个my_dic用于筛选值
            var my_dic = new SortedDictionary<string, object>(json1);
            //删除Json字符串中的sig，因为根据美团文件，生成sign不包含该字段参数
            my_dic.Remove("sig");

            //StringBuilder：创建一个动态字符串来存储Json里各个key和对应的value进行加拼凑成新的字符串
            var sb = new StringBuilder("");
            // Keys are visited in sorted order, so the output does not depend on field order in
            // the input JSON.
            foreach (string k in my_dic.Keys)
            {
                // Null values become empty strings and are then skipped along with empty keys, so
                // {"a":"1","b":null} gives just a=1.
                string vv = my_dic[k] == null ? string.Empty : my_dic[k].ToString();
                if (!string.IsNullOrEmpty(k) && !string.IsNullOrEmpty(vv))
                {

                    //先对value值进行低级编码
                    vv = UrlEncode(vv, Encoding.UTF8, true);
                    //再进行字符串拼接
                    sb.Append(k).Append("=").Append(vv).Append("&");

                }
            }
            //将拼接好的字符串赋给data并移除data最后一位
            string data = sb.Length > 0 ? sb.ToString().Substring(0, sb.Length - 1) : string.Empty;
            var res = data;
            return res;
        }

        /// <summary>
        /// 编码 
        /// </summary>
        /// <param name="text">要编码的字符串</param>
        /// <param name="encod">编码</param>
        /// <param name="cap">大小写转换：默认为true大写，false为小写</param>
        /// <returns></returns>
        public static string UrlEncode(string text, Encoding encod, bool cap = true)
        {
            // With cap true, encoding works one character at a time: a character is replaced only
            // when HttpUtility returns more than one character, and the escape is uppercased. So
            // "/" becomes "%2F", while a space, which encodes to the single character "+", is kept
            // as a raw space.
            if (cap)
            {
                StringBuilder builder = new StringBuilder();
                foreach (char ch in text)
                {
                    if (HttpUtility.UrlEncode(ch.ToString(), encod).Length > 1)
                    {
                        builder.Append(HttpUtility.UrlEncode(ch.ToString(), encod).ToUpper());
                    }
                    else
                    {
                        builder.Append(ch);
                    }
                }
                return builder.ToString();
            }
            else
            {
                // With cap false, the whole string goes through HttpUtility at once, so escapes
                // stay lowercase and a space becomes "+".
                string text1 = HttpUtility.UrlEncode(text, encod);
                return text1;
            }
        }
        /// <summary>
        /// 再次拉取订单
        /// </summary>
        public static string RefreshOrderDetail(string orgId, string orderId)
        {
            // Any exception, including GetApp's missing-account error, comes back as JSON with
            // code -1 and the exception message instead of being thrown.
            try
            {
                string mtAppId = string.Empty, mtAppSecret = string.Empty;
                GetApp(orgId, out mtAppId, out mtAppSecret);
                string retStr = GetSaveOrder(mtAppId, mtAppSecret, orderId);
                return retStr;
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new
                {
                    code = -1,
                    msg = ex.Message
                });
            }
        }

        /// <summary>
        /// 刷新售后流程节点信息
        /// </summary>
        public static string RefreshOrderAfterSale(string orgId, string orderId)
        {
            try
            {
                string mtAppId = string.Empty, mtAppSecret = string.Empty;
                GetApp(orgId, out mtAppId, out mtAppSecret);
                // The same credential lookup then calls the refund fetcher with the order id.
                string retStr = GetSaveOrderRefund(mtAppId, mtAppSecret, orderId);
                return retStr;
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new
                {
                    code = -1,
                    msg = ex.Message
                });
            }
        }

        /// <summary>
        /// 获取美团应用信息
        /// </summary>
        private static void GetApp(string orgId, out string appId, out string appSecret)
        {
            using (IDataAccess ada = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
            {

                // Credentials come from MtSqlText.selectMtAcctByOrgId with orgId as its only
                // parameter.
                DataSet mtData = ada.Query(MtSqlText.selectMtAcctByOrgId, new string[] { orgId });
                // With no account row, the exception stops the caller before any remote call is
                // made.
                if (mtData.Tables[0].Rows.Count == 0)
                {
                    throw new Exception("ERP美团应用信息未设置");
                }
                // If several rows match, only the first row's APP_ID and APP_SECRET are used.
                DataRow drMt = mtData.Tables[0].Rows[0];
                appId = Utils.ToString(drMt["APP_ID"]);
                appSecret = Utils.ToString(drMt["APP_SECRET"]);
            }
        }
    }
}
