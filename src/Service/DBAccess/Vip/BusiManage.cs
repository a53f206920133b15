/*
 * Saves VIP card business records (card top-ups, point-for-goods exchanges, batch VIP and card
 * creation, and annual fees) through an IDataAccess from DbFactory, opened with Open(true) and
 * finished with Complete(). Callers pass a List<object> whose positions carry DataTables, plus
 * sometimes a Hashtable of online payment data; each table is written with TWays.Core.Entity.Save
 * on the shared access object. Before saving, rows are stamped with database sysdate,
 * sequence-drawn ids and a generated sheet code. The online payment steps build SQL from SqlText
 * templates with String.Format, passing text values through EscapeSqlText first. Each public
 * method has an overload that supplies Config's default database type and connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TWays.Core;
using TWays.Data;
using TWays.Redis;
using System.Data;
using System.Collections;

namespace Soldafen.Service.DBAccess.Vip
{
    public class BusiManage
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
       

        /// <summary>
        /// Delegates to the full overload with Config's default database type and connection
        /// string.
        /// </summary>
        public static string CardSavingAdd(List<object> lsData)
        {
            return CardSavingAdd(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string CardSavingAdd(List<object> lsData, string DbType, string DbConn)
        {
            // Expected lsData layout: [0] card info table and [1] card saving flow table, both
            // required; then optional [2] point table, [3] card status flow table and [4] online
            // payment Hashtable. Any exception leaves the using block before Complete is reached;
            // the method always returns "1" otherwise.
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                ada.Open(true);
                #region 保存预约
                // Indexes 0 and 1 are cast without checks, so a list with fewer than two items or
                // items of another type throws here.
                DataTable dtVipCardInfo = (DataTable)lsData[0];
                TWays.Core.Entity entVipCashier = new TWays.Core.Entity(dtVipCardInfo);
                entVipCashier.Save(ada);
                #endregion

                #region 保存卡储值流水
                TWays.Core.Entity entity = new TWays.Core.Entity((DataTable)lsData[1]);
                entity.Save(ada);
                #endregion            

                #region 保存会员消费获得积分
                // Every point row gets the same sheet code of type 10061073, dates from database
                // sysdate, and an ORDER_ID numbered from 1 in row order.
                if (lsData.Count > 2)
                {
                    DataTable dtPoint = (DataTable)lsData[2];
                    if (dtPoint.Rows.Count > 0)
                    {
                        Sequence s = new Sequence();
                        SysDate sysdate = new SysDate(Db.Oracle);
                        string strSheetType = "10061073";
                        // The sheet code is requested for the user in the first point row's
                        // UPDATE_BY column.
                        string strUserId = dtPoint.Rows[0]["UPDATE_BY"].ToString();                        
                        string strDate = sysdate.Value;
                        string strSheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strSheetType, strUserId);
                        // Deleted rows are skipped before the counter increments, so rows A,
                        // deleted B, C get ORDER_ID 1 and 2.
                        int orderId = 0;
                        foreach(DataRow dr in dtPoint.Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted) continue;
                            if (dr.RowState == DataRowState.Added)
                            {
                                dr["CREATE_DATE"] = strDate;
                                dr["UPDATE_DATE"] = strDate;
                            }
                            else if (dr.RowState == DataRowState.Modified)
                            {
                                dr["UPDATE_DATE"] = strDate;
                            }
                            // A new FLOW_ID is drawn from sequence S_VT_SEND_FLOW only when the
                            // row has none, so rows already carrying an id keep it.
                            if (dr["FLOW_ID"] == null || String.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
                            {
                                dr["FLOW_ID"] = s["S_VT_SEND_FLOW"].NextValue;
                            }
                            dr["SHEET_CODE"] = strSheetCode;
                            dr["SHEET_TYPE"] = strSheetType;

                            orderId++;
                            dr["ORDER_ID"] = orderId;
                        }
                        TWays.Core.Entity entPoint = new TWays.Core.Entity(dtPoint);
                        entPoint.Save(ada);
                        // DOZPAudit runs after the save, on the same access object and with the
                        // same stamped table.
                        BusiUtils.DOZPAudit(dtPoint, ada);
                    }
                }
                #endregion

                #region 保存卡状态流水
                // The card status flow table is saved as given, with no date, id or sheet
                // stamping.
                if (lsData.Count > 3)
                {
                    DataTable dt = (DataTable)lsData[3];
                    TWays.Core.Entity ent = new TWays.Core.Entity(dt);
                    ent.Save(ada);
                }
                #endregion

                #region 保存在线流水
                if (lsData.Count > 4)
                {
                    // The Hashtable supplies PAY_AMT, PAY_CODE, NUM1 and the pipe-joined OTHER1,
                    // OTHER2 and OTHER3 values read below.
                    Hashtable ht = (Hashtable)lsData[4];
                    decimal decPayAmt = decimal.Zero;
                    String strPayWayCode = string.Empty;
                    String strStorageId = string.Empty;
                    String strUserId = string.Empty;
                    String strOperType = string.Empty;
                    String strOperDesc = string.Empty;
                    String strStatus = string.Empty;
                    String strFlowId = string.Empty;
                    strPayWayCode =TWays.Utils.ToString( ht["PAY_WAY_CODE"]);
                    // User, storage and flow id come from the first row of the saving flow table
                    // saved above, escaped before going into SQL text.
                    strUserId = EscapeSqlText(TWays.Utils.ToString(entity.EntitySet.Rows[0]["CREATE_BY"]));
                    decPayAmt =  TWays.Utils.ToDecimal( ht["PAY_AMT"]);
                    strStorageId =EscapeSqlText(TWays.Utils.ToString( entity.EntitySet.Rows[0]["NEW_STORAGE_ID"]));
                    strFlowId = EscapeSqlText(TWays.Utils.ToString( entity.EntitySet.Rows[0]["FLOW_ID"]));
                    String strCardNo =EscapeSqlText(TWays.Utils.ToString(ht["OTHER1"]));
                    String strVipCode =EscapeSqlText(TWays.Utils.ToString(ht["OTHER2"]));
                    String strVipName =EscapeSqlText(TWays.Utils.ToString(ht["OTHER3"]));
                    String strPayCode =EscapeSqlText(TWays.Utils.ToString(ht["PAY_CODE"]));
                                          
                    // OTHER1 and OTHER2 hold "code|name" pairs split at the first pipe;
                    // "C001|Gold" gives code C001 and name Gold. Without a pipe IndexOf returns
                    // -1, Substring(0, -1) throws ArgumentOutOfRangeException, and Complete is
                    // never reached.
                    String strCardCode = strCardNo.Substring(0, strCardNo.IndexOf("|"));
                    String strCardName = strCardNo.Substring(strCardNo.IndexOf("|") + 1);
                    String strVipCodeOne = strVipCode.Substring(0, strVipCode.IndexOf("|"));
                    String strVipNameOne = strVipCode.Substring(strVipCode.IndexOf("|") + 1);

                    String strCustomerName = strVipName;
                    decimal decSendQty = Utils.ConvertToDecimal(ht["NUM1"]);
                    strOperType = Constant.CST_UMSPAY_OPER_TYPE_IN;
                    strOperDesc = Constant.UmsPayOperTypeInOperDesc;
                    strStatus = "1";//在线操作结果,1成功,0失败
                     

                    // Online records are written only for a non-zero amount: a pay flow row whose
                    // remark names the card saving flow id, then the online record for this pay
                    // code is copied to the backup table before it is deleted, so the copy must
                    // run first.
                    if (decPayAmt != decimal.Zero)
                    {
                        ada.Execute(String.Format(
                            SqlText.insertLtUmsPayFlowEx,                                       
                            decSendQty, 
                            strStorageId, strStatus, strOperType,
                            "", strPayCode, strCustomerName, 
                            strCardCode, strCardName, decPayAmt, 
                            strOperDesc, strUserId, strVipNameOne, 
                            strVipCodeOne,
                                "卡储值流水ID:" + strFlowId

                        ), null);
                        //脱机流水拷贝到在线表
                        ada.Execute(String.Format(
                            SqlText.insertLtOnlineRecBak,                            
                            strPayCode, strUserId), null);
                        //删除在线表
                        ada.Execute(String.Format(SqlText.deleteLtOnlineRec,                            
                            strPayCode), null);
                    }
                }
                #endregion
                // Reached only when every earlier save and statement has succeeded.
                ada.Complete();
            }
            return "1";
        }

        /// <summary>
        /// 积分兑换商品
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string PointToGoods(List<object> lsData)
        {
            // Delegates to the full overload with Config's default database type and connection
            // string.
            return PointToGoods(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        public static string PointToGoods(List<object> lsData, string DbType, string DbConn)
        {
            // Expected lsData layout: [0] goods exchange rows and [1] point deduction rows. Both
            // tables share one sheet code of type 10061040, requested for the first goods row's
            // UPDATE_BY user, and that sheet code is returned.
            string sheetCode = string.Empty;
            string strSheetType = string.Empty;
            string strUserId = string.Empty;
            string strDate = string.Empty;
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtGoodsInfo = (DataTable)lsData[0];
                DataTable dtPoint = (DataTable)lsData[1];
                Sequence s = new Sequence();
                SysDate sysdate = new SysDate(Db.Oracle);
                strSheetType = "10061040";
                strUserId = dtGoodsInfo.Rows[0]["UPDATE_BY"].ToString();
                strDate = sysdate.Value;
                sheetCode = Soldafen.Service.DBAccess.BusiUtils.GetSheetCode(strSheetType, strUserId);
                // Only goods rows get ORDER_ID, numbered from 1 and skipping deleted rows; point
                // rows receive none.
                int orderId = 0;
                foreach (DataRow dr in dtGoodsInfo.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["CREATE_DATE"] = strDate;
                        dr["UPDATE_DATE"] = strDate;
                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_DATE"] = strDate;
                    }
                    // Missing goods FLOW_IDs are drawn from sequence S_VT_GOODS_FLOW; existing
                    // ones are kept.
                    if (dr["FLOW_ID"] == null || String.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = s["S_VT_GOODS_FLOW"].NextValue;
                    }
                    dr["SHEET_CODE"] = sheetCode;
                    orderId++;
                    dr["ORDER_ID"] = orderId;
                }
                
                foreach (DataRow dr in dtPoint.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr.RowState == DataRowState.Added)
                    {
                        dr["CREATE_DATE"] = strDate;
                        dr["UPDATE_DATE"] = strDate;

                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        dr["UPDATE_DATE"] = strDate;
                    }
                    // Missing point FLOW_IDs are drawn from a separate sequence, S_VT_POINT_FLOW.
                    if (dr["FLOW_ID"] == null || String.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
                    {
                        dr["FLOW_ID"] = s["S_VT_POINT_FLOW"].NextValue;
                    }
                    dr["SHEET_CODE"] = sheetCode;
                    // Every non-deleted point row is forced to IO_TYPE "0" with the goods-exchange
                    // operation type and description, overwriting whatever the caller set.
                    dr["IO_TYPE"] = "0";
                    dr["OPER_TYPE"] = Constant.CST_VIP_POINT_SAVING_TYPE_GOOD_EXCHANGE;
                    dr["OPER_DESC"] = Constant.VipPointSavingTypeGoodsPointDecOperDesc;
                }
                // All stamping happens before Open; goods are saved before points, then DOLPAudit
                // runs on the goods table with the same access object.
                ada.Open(true);

                TWays.Core.Entity entGoods = new TWays.Core.Entity(dtGoodsInfo);
                entGoods.Save(ada);
                TWays.Core.Entity entPoint = new TWays.Core.Entity(dtPoint);
                entPoint.Save(ada);
                BusiUtils.DOLPAudit(dtGoodsInfo, ada);
                ada.Complete();
                entGoods = null;
                entPoint = null;
                dtGoodsInfo = null;
                dtPoint = null;
            }
            lsData = null;
            // Returns the sheet code generated above, shared by every goods and point row of this
            // exchange.
            return sheetCode;
        }

        public static string BatchSaveCard(List<object> lsData)
        {
            // Delegates to the full overload with Config's default database type and connection
            // string.
            return BatchSaveCard(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        public static string BatchSaveCard(List<object> lsData, string DbType, string DbConn)
        {
            // Expected lsData layout: [0] VIP rows and [1] card rows. Missing VIP_IDs come from
            // sequence S_VM_VIP_INFO, missing CARD_IDs from S_VM_CARD_INFO, and each card is then
            // linked to its VIP row; returns "1".
            string sheetCode = string.Empty;
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                DataTable dtTemp = (DataTable)lsData[0];
                DataTable dtTemp2 = (DataTable)lsData[1];


                // The VIP loop must run first so that the card loop below can copy the VIP_IDs it
                // assigns.
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    DataRow dr = dtTemp.Rows[i];
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr["VIP_ID"] == null || String.IsNullOrEmpty(TWays.Utils.ToString(dr["VIP_ID"])))
                    {
                        Sequence s = new Sequence("S_VM_VIP_INFO");
                        dr["VIP_ID"] = s.NextValue;
                    }
                }

                for (int j = 0; j < dtTemp2.Rows.Count; j++)
                {
                    DataRow dr = dtTemp2.Rows[j];
                    if (dr.RowState == DataRowState.Deleted) continue;
                    if (dr["CARD_ID"] == null || String.IsNullOrEmpty(TWays.Utils.ToString(dr["CARD_ID"])))
                    {
                        Sequence s = new Sequence("S_VM_CARD_INFO");
                        dr["CARD_ID"] = s.NextValue;
                    }
                    // A card is linked to the VIP row whose VIP_CODE equals the card's CARD_CODE,
                    // with quotes doubled for the Select filter literal; card code V01 matches
                    // VIP_CODE 'V01'. With no match VIP_ID is left as it was; with several matches
                    // the first row wins.
                    string vipCode = TWays.Utils.ToString(dr["CARD_CODE"]);
                    DataRow[] findRows = dtTemp.Select("VIP_CODE='" + (vipCode ?? string.Empty).Replace("'", "''") + "'");
                    if (findRows.Length > 0)
                    {
                        dr["VIP_ID"] = findRows[0]["VIP_ID"];
                    }
                }

                // VIP rows are saved before card rows.
                ada.Open(true);
                TWays.Core.Entity entVip = new TWays.Core.Entity(dtTemp);
                entVip.Save(ada);
                TWays.Core.Entity entVipCard = new TWays.Core.Entity(dtTemp2);
                entVipCard.Save(ada);
                ada.Complete();
                entVip = null;
                entVipCard = null;
            }
            lsData = null;
            return "1";
        }

        public static string AnnualFeeAdd(List<object> lsData)
        {
            // Delegates to the full overload with Config's default database type and connection
            // string.
            return AnnualFeeAdd(lsData, Config._DefaultDbType, Config._DefaultDbConn);
        }

        /// <summary>
        /// 年费
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        public static string AnnualFeeAdd(List<object> lsData, string DbType, string DbConn)
        {
            // Follows the same steps as CardSavingAdd without the point and card status sections:
            // [0] card info, [1] flow table, optional [2] online payment Hashtable; returns "1".
            using (IDataAccess ada = DbFactory.GetDbAccess(DbType, DbConn))
            {
                ada.Open(true);
                #region 保存预约
                DataTable dtVipCardInfo = (DataTable)lsData[0];
                TWays.Core.Entity entVipCashier = new TWays.Core.Entity(dtVipCardInfo);
                entVipCashier.Save(ada);
                #endregion

                #region 保存卡储值流水
                TWays.Core.Entity entity = new TWays.Core.Entity((DataTable)lsData[1]);
                entity.Save(ada);
                #endregion

                #region 保存在线流水
                // The online payment Hashtable sits at index 2 here, not 4 as in CardSavingAdd.
                if (lsData.Count > 2)
                {
                    Hashtable ht = (Hashtable)lsData[2];
                    decimal decPayAmt = decimal.Zero;
                    String strPayWayCode = string.Empty;
                    String strStorageId = string.Empty;
                    String strUserId = string.Empty;
                    String strOperType = string.Empty;
                    String strOperDesc = string.Empty;
                    String strStatus = string.Empty;
                    String strFlowId = string.Empty;
                    strPayWayCode = TWays.Utils.ToString(ht["PAY_WAY_CODE"]);
                    strUserId = EscapeSqlText(TWays.Utils.ToString(entity.EntitySet.Rows[0]["CREATE_BY"]));
                    decPayAmt = TWays.Utils.ToDecimal(ht["PAY_AMT"]);
                    strStorageId = EscapeSqlText(TWays.Utils.ToString(entity.EntitySet.Rows[0]["NEW_STORAGE_ID"]));
                    strFlowId = EscapeSqlText(TWays.Utils.ToString(entity.EntitySet.Rows[0]["FLOW_ID"]));
                    String strCardNo = EscapeSqlText(TWays.Utils.ToString(ht["OTHER1"]));
                    String strVipCode = EscapeSqlText(TWays.Utils.ToString(ht["OTHER2"]));
                    String strVipName = EscapeSqlText(TWays.Utils.ToString(ht["OTHER3"]));
                    String strPayCode = EscapeSqlText(TWays.Utils.ToString(ht["PAY_CODE"]));

                    // The same "code|name" split as in CardSavingAdd, which throws when OTHER1 or
                    // OTHER2 has no pipe.
                    String strCardCode = strCardNo.Substring(0, strCardNo.IndexOf("|"));
                    String strCardName = strCardNo.Substring(strCardNo.IndexOf("|") + 1);
                    String strVipCodeOne = strVipCode.Substring(0, strVipCode.IndexOf("|"));
                    String strVipNameOne = strVipCode.Substring(strVipCode.IndexOf("|") + 1);

                    String strCustomerName = strVipName;
                    decimal decSendQty = Utils.ConvertToDecimal(ht["NUM1"]);
                    strOperType = Constant.CST_UMSPAY_OPER_TYPE_IN;
                    strOperDesc = Constant.UmsPayOperTypeInOperDesc;
                    strStatus = "1";//在线操作结果,1成功,0失败


                    // For a non-zero amount the same three statements run: insert pay flow, copy
                    // the online record to backup, delete the online record, in that order. The
                    // remark uses a different label but still carries the flow id from the table
                    // at index 1.
                    if (decPayAmt != decimal.Zero)
                    {
                        ada.Execute(String.Format(
                            SqlText.insertLtUmsPayFlowEx,
                            decSendQty,
                            strStorageId, strStatus, strOperType,
                            "", strPayCode, strCustomerName,
                            strCardCode, strCardName, decPayAmt,
                            strOperDesc, strUserId, strVipNameOne,
                            strVipCodeOne,
                                "卡状态流水ID:" + strFlowId

                        ), null);
                        //脱机流水拷贝到在线表
                        ada.Execute(String.Format(
                            SqlText.insertLtOnlineRecBak,
                            strPayCode, strUserId), null);
                        //删除在线表
                        ada.Execute(String.Format(SqlText.deleteLtOnlineRec,
                            strPayCode), null);
                    }
                }
                #endregion
                // Reached only when every earlier save and statement has succeeded.
                ada.Complete();
            }
            return "1";
        }
    }
}
