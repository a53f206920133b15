/*
 * Generates shop items for each Elm shop returned by ElmBusiManage.GetElmShop. For each shop, the
 * code opens a fresh connection and runs updateGmElmOrgItemSetBrandNotSame and then
 * MergeElmOrgItemFromOrg, both with that shop's ORG_ID. Each shop runs inside its own try block,
 * so a shop that fails is logged and the loop moves on to the next. The run succeeds (0000) only
 * when every shop succeeded, gives 2000 when some failed, and gives 1009 if loading the connection
 * or the shops throws.
 */
using System;
using System.Data;
using System.Linq;
using Soldafen.Api;
using Soldafen.Api.Task;
using Soldafen.Service.DBAccess;
using Soldafen.Service.DBAccess.OnlineOrder;
using TWays.Data;

namespace Soldafen.Service.Task.Retail
{
    public class GetElmOrgItemInfo : IApi, IDisposable
    {
        public string Result { get; set; }
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;


        public GetElmOrgItemInfo()
        {
            this.Result = "";
        }

        public string LogDir
        {
            get { return "ApiServiceLog\\GetElmOrgItemInfo"; }
            set { this._LogDir = value; }
        }
        public string LogFileName
        {
            // Recomputed on each read as the prefix plus today's yyyy-MM-dd, so a run crossing
            // midnight writes into two files.
            get { return "GetElmOrgItemInfo" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._LogFileName = value; }
        }
        public string ErrLogFileName
        {
            get { return "ErrGetElmOrgItemInfo" + DateTime.Now.ToString("yyyy-MM-dd"); }
            set { this._ErrLogFileName = value; }
        }
        public string LogLevel { get; set; }
        public string ErrLogLevel { get; set; }

        /// <summary>
        /// Logs unless LogLevel is exactly "0"; Process bypasses this gate by calling Utils.SaveLog
        /// directly.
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

        /// <summary>
        /// 生成饿了么组织对应第三方店铺的商品
        /// </summary>
        /// <returns></returns>
        public bool Process(object param)
        {

            string taskCode = Utils.GetParamTaskCode(param);
            bool bResult = false;
            string operMessage = string.Empty;
            IDataAccess db = null;
            try
            {
                operMessage = "正在生成饿了么店铺商品信息......";
                Utils.SaveLog(LogDir, LogFileName, operMessage);

                //获取数据库连接
                db = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn);

                //获取ERP任务中心任务
                DataSet dsTask = db.Query(SqlText.selectApiTaskFromCode, taskCode);
                // Taken once, so every per-shop message and the summary show the start time of the
                // run.
                string curTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                //查Erp饿了么平台店铺
                DataSet orgDs = new DataSet();

                // On failure this returns false at once and sets no Result here; the only record
                // is what GetElmShop logged and wrote into operMessage.
                if (!ElmBusiManage.GetElmShop(db, ref orgDs, LogDir,LogFileName, ErrLogFileName, ref operMessage,""))
                {
                    bResult = false;
                    return bResult;
                }

                int iSuccessNumber = 0;
                int itemCnt = 0;
                string sErr = string.Empty;
                string org_code = string.Empty;
                // With an empty shop table the loop does not run, 0 equals 0, and the result is
                // 0000.
                for (int j = 0; j < orgDs.Tables[0].Rows.Count; j++)
                {
                    string orgID = Utils.ToString(orgDs.Tables[0].Rows[j]["ORG_ID"]);
                    org_code = Utils.ToString(orgDs.Tables[0].Rows[j]["ORG_CODE"]);

                    try
                    {
                        // j is zero-based, so the first shop is logged as item 0.
                        operMessage = curTime + "开始处理第" + j.ToString() + "条,饿了么店铺【" + org_code + "】...";
                        Utils.SaveLog(LogDir, LogFileName, operMessage);

                        // One connection per shop, disposed at the end of each iteration. The
                        // brand statement always runs before the merge for the same org ID.
                        using (IDataAccess dbMut = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                        {
                            dbMut.Execute(ElmSqlText.updateGmElmOrgItemSetBrandNotSame, orgID);

                            //生成商品
                            dbMut.Execute(ElmSqlText.MergeElmOrgItemFromOrg, orgID);

                            // Reached only when both statements succeed. An exception skips it,
                            // skips the success count and goes to the inner catch.
                            dbMut.Complete();
                        }

                        operMessage = curTime + "处理第" + j.ToString() + "条生成饿了么店铺【" + org_code + "】商品信息成功";
                        Utils.SaveLog(LogDir, LogFileName, operMessage);

                        iSuccessNumber += 1;
                    }
                    catch (Exception ex)
                    {
                        // sErr keeps only the latest shop failure, and that one is appended to the
                        // summary.
                        sErr = curTime + "处理第" + j.ToString() + "条 店铺【" + org_code + "】系统级别异常" + ex.Message;
                        operMessage = sErr;
                        Utils.SaveLog(LogDir, LogFileName, operMessage);
                        Utils.SaveLog(LogDir, ErrLogFileName, operMessage);
                    }
                }

                // For example, 3 shops with 1 failure give 共3条店铺,成功2个 followed by that error, and
                // the result is 2000.
                operMessage = curTime + "，生成饿了么店铺商品信息结束 共" + orgDs.Tables[0].Rows.Count.ToString() + "条店铺,成功" + iSuccessNumber.ToString() + "个。" + sErr;
                if (iSuccessNumber == orgDs.Tables[0].Rows.Count)
                    bResult = true;
                else
                    bResult = false;

                Utils.SaveLog(LogDir, LogFileName, operMessage);
                Result = BusiManage.ResponseResult(bResult ? "0000" : "2000", operMessage);

            }
            catch (Exception ex)
            {
                // Catches failures outside the per-shop loop, such as the connection, the task
                // query or the shop load; bResult stays false.
                Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message);
                Utils.SaveLog(LogDir, LogFileName, Result);
                Utils.SaveLog(LogDir, ErrLogFileName, Result);
            }
            finally
            {
                if (db != null)
                    db.Dispose();
            }


            return bResult;

        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
