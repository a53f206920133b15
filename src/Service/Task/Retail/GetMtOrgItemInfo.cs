/*
 * Adds missing per-store item links for the platform's stores in the ERP database, as a scheduled
 * task. Process loads the store list through MtBusiManage.GetMtShop. For each store it opens a
 * separate database handle, runs a brand-correction update and then a merge that adds missing
 * store-item rows, and completes that handle before the next store. A failing store is logged and
 * the loop goes on, and the run counts as successful only when every store succeeds. The outcome
 * goes into Result as a coded response, and the main handle DB is disposed in finally on every
 * path.
 */
using System;
using System.Web.Configuration;
using System.Data;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using Soldafen.OnlineOrder;
using TWays.Data;
using Newtonsoft.Json;

namespace Soldafen.Service.Task.Retail
{
  public class GetMtOrgItemInfo : IApi
    {
        public GetMtOrgItemInfo()
        {
            Result = "";
        }
        #region IApi 成员

        public string Result { get; set; }
        string _LogDir;
        /// <summary>
        /// Reads always return this fixed per-task folder under ApiServiceLog, whatever value was
        /// assigned.
        /// </summary>
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\GetMtOrgItemInfo";
            }
            set
            {
                _LogDir = value;
            }
        }
        string _LogFileName;
        public string LogFileName
        {
            get
            {
                // DateTime.Now is read on every access, so each log call picks the current day's
                // file, and a run that crosses midnight writes into two files.
                return "GetMtOrgItemInfo" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _LogFileName = value;
            }
        }
        string _ErrLogFileName;
        public string ErrLogFileName
        {
            get
            {
                return "ErrGetMtOrgItemInfo" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        public string LogLevel { get; set; }

        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Writes only when LogLevel is not "0", and a null LogLevel also passes. Process below
        /// calls Utils.SaveLog directly, so these levels do not gate its messages.
        /// </summary>
        public void SaveLog(string message)
        {
            if (LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        public void SaveErrLog(string message)
        {
            if (ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        public bool Process(object param)
        {
            string taskCode = Utils.GetParamTaskCode(param);
            bool iResult = false;
            string result = string.Empty;
            IDataAccess DB = null;
            try
            {
                result = "正在生成美团店铺商品信息......";
                Utils.SaveLog(LogDir, LogFileName, result);

                DB = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

                DataSet dsApiTask = DB.Query(SqlText.selectApiTaskFromCode, taskCode);
                // Captured once, so every message of this run carries the start time rather than
                // the time each store was handled.
                string eDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                DataSet dsOrg = new DataSet();
                //获取门店信息
                if (!MtBusiManage.GetMtShop(DB, ref dsOrg, LogDir, LogFileName, ErrLogFileName, ref result, ""))
                {
                    // GetMtShop receives result by reference. This path returns false without
                    // assigning Result, which keeps its earlier value ("" on a fresh instance).
                    iResult = false;
                    return iResult;
                }
                //计算门店
                int count = 0;
                int iOrg = 0;
                // Holds only the most recent store failure. It is appended to the final summary,
                // so earlier failures appear only in the log files.
                string eMessage = string.Empty;
                string orgCode = string.Empty;
                for (int i = 0; i < dsOrg.Tables[0].Rows.Count; i++)
                {
                    string STORE_ID = Utils.ToString(dsOrg.Tables[0].Rows[i]["ORG_ID"]);
                    orgCode = Utils.ToString(dsOrg.Tables[0].Rows[i]["ORG_CODE"]);
                    // Each store gets its own handle, so its two statements and Complete are
                    // issued per store. The using block disposes the handle even when a statement
                    // throws into the catch below, and the loop then carries on with the next
                    // store.
                    try
                    {
                        // i is the zero-based row index, so the first store is logged as 第0条.
                        result = eDate + "开始处理第" + i.ToString() + "条,美团店铺【" + orgCode + "】...";
                        Utils.SaveLog(LogDir, LogFileName, result);
                        //生成商品
                        using (IDataAccess iDB = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            //更新商品不是所属门店商品关联的品牌
                            iDB.Execute(MtSqlText.updateGmMtOrgItemSetBrandNotSame, STORE_ID);
                            //生成所属门店有而美团商品关系不存在的数
                            iDB.Execute(MtSqlText.MergeMtOrgItemFromOrg, STORE_ID);
                            //提交
                            iDB.Complete();
                        }
                        result = eDate + "处理第" + i.ToString() + "条生成美团店铺【" + orgCode + "】商品信息成功";
                        Utils.SaveLog(LogDir, LogFileName, result);
                        // Counts only stores whose block finished without an exception.
                        iOrg++;
                    }
                    catch (Exception ex)
                    {
                        eMessage = eDate + "处理第" + i.ToString() + "条 店铺【" + orgCode + "】系统级别异常" + ex.Message;
                        result = eMessage;
                        Utils.SaveLog(LogDir, LogFileName, result);
                        Utils.SaveLog(LogDir, ErrLogFileName, result);
                    }
                }
                // Example: 5 stores with one throwing gives 共5条店铺,成功4个 followed by that store's
                // exception text, and the check below then picks 2000.
                result = eDate + " 生成美团店铺商品信息结束 共" + dsOrg.Tables[0].Rows.Count.ToString() + "条店铺,成功" + iOrg.ToString() + "个。" + eMessage;
                // An empty store list gives 0 == 0 and is reported as success.
                if (iOrg == dsOrg.Tables[0].Rows.Count)
                    iResult = true;
                else
                    iResult = false;

                Utils.SaveLog(LogDir, LogFileName, result);
                // 0000 marks that every store went through, and 2000 that at least one store
                // failed.
                Result = BusiManage.ResponseResult(iResult ? "0000" : "2000", result);
            }
            catch (Exception ex)
            {
                // Used when anything outside the per-store try throws, such as opening DB or
                // loading the store list, and iResult stays false.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            finally
            {
                if (DB != null)
                    DB.Dispose();
            }
            return iResult;
        }
        /// <summary>
        /// Holds no unmanaged state of its own, because the database handles are released inside
        /// Process.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
