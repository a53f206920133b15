/*
 * Shared helpers for API tasks: finding the application root and writing log files under it,
 * checking and updating sheet sync state, and validating request codes against the database. The
 * validation helpers share one pattern: query by code, and when no row is found, put a
 * ResponseResult error envelope into result and set isCanNext to false; otherwise return a value
 * from the first row. They never set isCanNext back to true, so a caller can run several checks
 * and test the flag once. Most lookups come in pairs, one using the caller's open IDataAccess and
 * one going through DataAdapter. Sheet codes, ids and log text formatted into SQL text pass
 * through EscapeSqlValue first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using TWays.Core;
using TWays.Core.DBAccess;
using TWays.Data;

namespace Soldafen.Service
{
    public class BusiUtils
    {
        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="dir"></param>
        public static void CreateDirectory(string dir)
        {
            // A relative dir is created under the root; Path.Combine lets an absolute dir replace
            // the root. An existing directory is left as it is.
            string curPath = GetRootPath();
            curPath = Path.Combine(curPath, dir);
            if (!System.IO.Directory.Exists(curPath))
                System.IO.Directory.CreateDirectory(curPath);
        }

        #region 记录日志
        /// <summary>
        /// 获取根路径
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath()
        {
            string curPath = string.Empty;
            // Inside a web request this is the site root from MapPath("~/"); without an
            // HttpContext, for example on a background thread, it is the AppDomain base directory.
            if (HttpContext.Current != null)
                curPath = HttpContext.Current.Server.MapPath("~/");
            else
                curPath = AppDomain.CurrentDomain.BaseDirectory;
            return curPath;
        }

        /// <summary>
        /// Appends to &lt;root&gt;/&lt;dir&gt;/&lt;yyyy-MM-dd&gt;.log, one file per day, creating
        /// the directory when needed. A failure is written to SysError.log in the root, and a
        /// failure of that is swallowed, so this method never throws to its caller.
        /// </summary>
        public static void SaveLog(string dir, string message)
        {
            try
            {
                string curPath = GetRootPath();
                curPath = Path.Combine(curPath, dir);
                if (!System.IO.Directory.Exists(curPath))
                    System.IO.Directory.CreateDirectory(curPath);
                Loger.LogMessage(curPath + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", message, true);
            }
            catch (Exception ex)
            {
                try
                {
                    string curPath = GetRootPath();
                    Loger.LogMessage(curPath + "//SysError.log", "记录本地日志出错" + ex.Message, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Same flow as the daily form, but the caller picks the file name and ".log" is appended;
        /// the fallback to SysError.log is the same.
        /// </summary>
        public static void SaveLog(string dir, string fileName, string message)
        {
            try
            {
                string curPath = GetRootPath();
                curPath = Path.Combine(curPath, dir);
                if (!System.IO.Directory.Exists(curPath))
                    System.IO.Directory.CreateDirectory(curPath);
                Loger.LogMessage(curPath + "\\" + fileName + ".log", message, true);
            }
            catch (Exception ex)
            {
                try
                {
                    string curPath = GetRootPath();
                    Loger.LogMessage(curPath + "//SysError.log", "记录本地日志出错" + ex.Message, true);
                }
                catch { }
            }
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 通过单据是否需要同步到Cient端
        /// <summary>
        /// 通过单据是否需要同步到Cient端
        /// </summary>
        /// <param name="strErpSheetCode"></param>
        /// <returns></returns>
        public static bool IsSyncClient(string strErpSheetCode)
        {
            // Uses DT_SHEET_MASTER as the table when none is given.
            return IsSyncClient("DT_SHEET_MASTER", strErpSheetCode);
        }
        /// <summary>
        /// 通过单据是否需要同步到Cient端
        /// </summary>
        /// <param name="strTableName"></param>
        /// <param name="strErpSheetCode"></param>
        /// <returns></returns>
        public static bool IsSyncClient(string strTableName, string strErpSheetCode)
        {
            string strSheetType = string.Empty;
            string strSheetCode = string.Empty;
            // Passes throwaway refs when the caller wants only the yes/no answer.
            return IsSyncClient(strTableName, strErpSheetCode, ref strSheetType, ref strSheetCode);
        }

        /// <summary>
        /// 通过单据是否需要同步到Cient端
        /// </summary>
        /// <param name="strErpSheetCode"></param>
        /// <param name="strSheetType"></param>
        /// <param name="strSheetCode"></param>
        /// <returns></returns>
        public static bool IsSyncClient(string strErpSheetCode, ref string strSheetType, ref string strSheetCode)
        {
            return IsSyncClient("DT_SHEET_MASTER", strErpSheetCode, ref strSheetType, ref strSheetCode);
        }

        /// <summary>
        /// 通过单据是否需要同步到Cient端
        /// </summary>
        /// <param name="strTableName">查询的单据表名</param>
        /// <param name="strErpSheetCode"></param>
        /// <param name="strSheetType"></param>
        /// <param name="strSheetCode"></param>
        /// <returns></returns>
        public static bool IsSyncClient(string strTableName, string strErpSheetCode, ref string strSheetType, ref string strSheetCode)
        {
            // The SQL template is upper-cased before formatting, so the inserted table name and
            // escaped code keep their own case. When a row is found, its SHEET_TYPE and SHEET_CODE
            // come back through the refs and the result is true; otherwise the refs keep the
            // caller's values.
            bool bResult = false;
            DataSet dsResult = DataAdapter.Query(string.Format(SqlText.selectSyncClientForSheet.ToUpper(), strTableName, EscapeSqlValue(strErpSheetCode)));
            if (dsResult != null && dsResult.Tables[0].Rows.Count > 0)
            {
                strSheetType = Utils.ToString(dsResult.Tables[0].Rows[0]["SHEET_TYPE"]);
                strSheetCode = Utils.ToString(dsResult.Tables[0].Rows[0]["SHEET_CODE"]);
                bResult = true;
            }

            return bResult;
        }
        #endregion
        #region 记录单据同步日志
        /// <summary>
        /// 记录单据同步日志
        /// </summary>
        /// <param name="strSheetType"></param>
        /// <param name="strSheetCode"></param>
        /// <param name="strStatus"></param>
        /// <param name="strRemark"></param>
        /// <returns></returns>
        public static int SaveSheetSyncLog(string strSheetType, string strSheetCode, string strStatus, string strRemark)
        {
            // -1 means the insert threw, and the exception message goes to the daily ApiServiceLog
            // file instead of propagating. Otherwise this is DataAdapter.Execute's return value.
            int count = -1;
            try
            {
                count = DataAdapter.Execute(string.Format(SqlText.insertGmPosSyncSapLog, EscapeSqlValue(strSheetType), EscapeSqlValue(strSheetCode), EscapeSqlValue(strStatus), EscapeSqlValue(strRemark), "10000001"));
            }
            catch (Exception ex)
            {
                BusiUtils.SaveLog("ApiServiceLog", ex.Message);
            }

            return count;
        }
        /// <summary>
        /// 更新单据同步状态
        /// </summary>
        /// <param name="strMasterId"></param>
        /// <returns></returns>
        public static int UpdateSheetSyncInfo(string strMasterId)
        {
            // Uses DT_SHEET_MASTER as the table by default.
            return UpdateSheetSyncInfo("DT_SHEET_MASTER", strMasterId);
        }
        /// <summary>
        /// 更新单据同步状态
        /// </summary>
        /// <param name="strMasterId"></param>
        /// <returns></returns>
        public static int UpdateSheetSyncInfo(string strTableName, string strMasterId)
        {
            // Formats one update for the given table with "1" as its second argument and the
            // escaped master id, runs it through the array form of DataAdapter.Execute and returns
            // that result.
            int iResult = 0;
            List<string> strSqlList = new List<string>();
            strSqlList.Add(string.Format(SqlText.updateSheetSyncInfo, strTableName, "1", EscapeSqlValue(strMasterId)));
            if (strSqlList.Count > 0)
            {
                iResult = DataAdapter.Execute(strSqlList.ToArray());
            }

            return iResult;
        }
        /// <summary>
        /// 更新单据同步状态
        /// </summary>
        /// <param name="strMasterId"></param>
        /// <returns></returns>
        public static int UpdateSheetSyncInfo(string strTableName, string strMasterId, string strErpSheetCode)
        {
            int iResult = 0;
            List<string> strSqlList = new List<string>();
            // The ERP sheet code is inserted before the master id, matching this template's
            // argument order; both are escaped.
            strSqlList.Add(string.Format(SqlText.updateSheetSyncInfoSyncSheet, strTableName, "1", EscapeSqlValue(strErpSheetCode), EscapeSqlValue(strMasterId)));
            if (strSqlList.Count > 0)
            {
                iResult = DataAdapter.Execute(strSqlList.ToArray());
            }

            return iResult;
        }
        /// <summary>
        /// 更新单据同步状态
        /// </summary>
        /// <param name="sheetCode"></param>
        /// <returns></returns>
        public static int UpdateSheetSyncInfoTwo(string strTableName, string sheetCode, string strErpSheetCode)
        {
            int iResult = 0;
            List<string> strSqlList = new List<string>();
            // Keyed by the sheet code instead of a master id, with the ERP sheet code as the third
            // argument; both are escaped.
            strSqlList.Add(string.Format(SqlText.updateSheetSyncInfoTwo, strTableName, "1", EscapeSqlValue(strErpSheetCode), EscapeSqlValue(sheetCode)));
            if (strSqlList.Count > 0)
            {
                iResult = DataAdapter.Execute(strSqlList.ToArray());
            }

            return iResult;
        }
        #endregion
        #region 基础数据为NULL验证
        /// <summary>
        /// Acts only on null or empty input, setting result to an envelope with the given code and
        /// message and isCanNext to false. Otherwise both refs are left unchanged.
        /// </summary>
        public static void CheckIsNullInput(string input, string code, string msg, ref string result, ref bool isCanNext)
        {
            if (string.IsNullOrEmpty(input))
            {
                result = BusiManage.ResponseResult(code, msg, "");
                isCanNext = false;
            }
        }

        public static void CheckIsNullDetails(string details, ref string result, ref bool isCanNext)
        {
            // Reports a missing details value with code 1001 and a fixed message.
            CheckIsNullInput(details, "1001", string.Format("参数[明细|details]不能为空", details), ref result, ref isCanNext);
        }

        /// <summary>
        /// Runs on the caller's open connection and passes the code as a query argument. It returns
        /// the first row's ORG_ID, or an empty string with a 1010 envelope.
        /// </summary>
        public static string CheckOrgCode(IDataAccess ada, string orgCode,ref string result, ref bool isCanNext)
        {
            string orgId = string.Empty;
            DataSet dsResult = ada.Query(SqlText.selectOrgIdFromCode.ToUpper(), orgCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1010", "组织代码|orgCode[" + orgCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                orgId = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_ID"]);
            }
            return orgId;
        }

        /// <summary>
        /// Same lookup and 1010 error as the connection-taking form, but through DataAdapter
        /// outside any caller transaction.
        /// </summary>
        public static string CheckOrgCode(string orgCode,ref string result, ref bool isCanNext)
        {
            string orgId = string.Empty;
            DataSet dsResult = DataAdapter.Query(SqlText.selectOrgIdFromCode.ToUpper(), orgCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1010", "组织代码|orgCode[" + orgCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                orgId = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_ID"]);
            }
            return orgId;
        }

        /// <summary>
        /// Returns the charge item's CODE_ID; an unknown code gives 1010, the same status as an
        /// unknown organization.
        /// </summary>
        public static string CheckOrgChargeCode(IDataAccess ada, string chargeCode, ref string result, ref bool isCanNext)
        {
            string chargeId = string.Empty;
            DataSet dsResult = ada.Query(SqlText.selectOrgChargeCodeFromCode.ToUpper(), chargeCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1010", "组织费用项目|chargeCode[" + chargeCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                chargeId = Utils.ToString(dsResult.Tables[0].Rows[0]["CODE_ID"]);
            }
            return chargeId;
        }

        /// <summary>
        /// Returns the first row's STORAGE_ID; an unknown storage code gives 1013.
        /// </summary>
        public static string CheckStorageCode(IDataAccess ada, string storageCode, ref string result, ref bool isCanNext)
        {
            string storageId = string.Empty;
            DataSet dsResult = ada.Query(SqlText.selectStorageInfo.ToUpper(), storageCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1013", "仓库代码|storageCode[" + storageCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                storageId = Utils.ToString(dsResult.Tables[0].Rows[0]["STORAGE_ID"]);
            }
            return storageId;
        }

        /// <summary>
        /// DataAdapter form of the storage lookup, with the same 1013 error.
        /// </summary>
        public static string CheckStorageCode(string storageCode,ref string result, ref bool isCanNext)
        {
            string storageId = string.Empty;
            DataSet dsResult = DataAdapter.Query(SqlText.selectStorageInfo.ToUpper(), storageCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1013", "仓库代码|storageCode[" + storageCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                storageId = Utils.ToString(dsResult.Tables[0].Rows[0]["STORAGE_ID"]);
            }
            return storageId;
        }

        /// <summary>
        /// Returns the whole DataSet even when it is empty, so callers must check isCanNext before
        /// reading rows; an unknown item code gives 1017.
        /// </summary>
        public static DataSet CheckItemCodeToDataSet(IDataAccess ada, string itemCode, ref string result, ref bool isCanNext)
        {
            DataSet dsResult = ada.Query(SqlText.selectItemInfo.ToUpper(), itemCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1017", "商品货号|itemCode[" + itemCode + "]在POS不存在", "");
                isCanNext = false;
            }

            return dsResult;
        }

        /// <summary>
        /// DataAdapter form of the item lookup, returning the DataSet in every case.
        /// </summary>
        public static DataSet CheckItemCodeToDataSet(string itemCode, ref string result, ref bool isCanNext)
        {
            DataSet dsResult = DataAdapter.Query(SqlText.selectItemInfo.ToUpper(), itemCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1017", "商品货号|itemCode[" + itemCode + "]在POS不存在", "");
                isCanNext = false;
            }

            return dsResult;
        }

        /// <summary>
        /// Uses a different query from CheckStorageCode and returns the storage's ORG_ID; an
        /// unknown storage code gets the same 1013 error.
        /// </summary>
        public static string CheckStorageCodeOrgId(IDataAccess ada, string storageCode, ref string result, ref bool isCanNext)
        {
            string orgId = string.Empty;
            DataSet dsResult = ada.Query(SqlText.selectStorageOrgInfo.ToUpper(), storageCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1013", "仓库代码|storageCode[" + storageCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                string orgType = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_TYPE"]);
                orgId = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_ID"]);
            }
            return orgId;
        }

        /// <summary>
        /// DataAdapter form of the storage-to-organization lookup.
        /// </summary>
        public static string CheckStorageCodeOrgId(string storageCode, ref string result, ref bool isCanNext)
        {
            string orgId = string.Empty;
            DataSet dsResult = DataAdapter.Query(SqlText.selectStorageOrgInfo.ToUpper(), storageCode);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1013", "仓库代码|storageCode[" + storageCode + "]在POS中不存在", "");
                isCanNext = false;
            }
            else
            {
                string orgType = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_TYPE"]);
                orgId = Utils.ToString(dsResult.Tables[0].Rows[0]["ORG_ID"]);
            }
            return orgId;
        }

        /// <summary>
        /// Queries by storageId and uses storageCode only in the message. Callers therefore first
        /// obtain the id, for example from CheckStorageCode, and pass both; when no user is found
        /// the result is 1010.
        /// </summary>
        public static string CheckStorageUserId(IDataAccess ada, string storageCode, string storageId, ref string result, ref bool isCanNext)
        {
            string userId = string.Empty;
            DataSet dsResult = ada.Query(SqlText.selectUserIdFromStorageId.ToUpper(), storageId);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1010", string.Format("在POS中没有设置仓库|storageCode[{0}]的用户", storageCode), "");
                isCanNext = false;
            }
            else
            {
                userId = Utils.ToString(dsResult.Tables[0].Rows[0]["USER_ID"]);
            }
            return userId;
        }

        /// <summary>
        /// DataAdapter form of the storage user lookup, with the same argument roles and 1010
        /// error.
        /// </summary>
        public static string CheckStorageUserId(string storageCode, string storageId, ref string result, ref bool isCanNext)
        {
            string userId = string.Empty;
            DataSet dsResult = DataAdapter.Query(SqlText.selectUserIdFromStorageId.ToUpper(), storageId);
            if (dsResult.Tables[0].Rows.Count <= 0)
            {
                result = BusiManage.ResponseResult("1010", string.Format("在POS中没有设置仓库|storageCode[{0}]的用户", storageCode), "");
                isCanNext = false;
            }
            else
            {
                userId = Utils.ToString(dsResult.Tables[0].Rows[0]["USER_ID"]);
            }
            return userId;
        }
        #endregion
    }
}
