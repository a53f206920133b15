/*
 * Audits two kinds of sheet against stock, and both kinds follow the same path. The audit method
 * reads the storage, sheet code and updating user from the first row of the given table. It runs
 * fixed SQL statements through the shared data access object and then calls the matching batch
 * method. The batch method loads the sheet's detail lines and the batch stock once, spends each
 * line's quantity across that item's batches in use order, and writes one batch flow row per batch
 * used. A line the batches cannot cover raises an exception naming the item code, and the second
 * kind also runs a point update keyed by card id.
 */
using System;
using System.Linq;
using TWays.Core;
using TWays.Data;
using TWays.Redis;
using System.Data;

namespace Soldafen.Service.DBAccess.Vip
{
    /// <summary>
    /// Holds no state: every method works only on the table and data access object passed in, so
    /// both must come from the caller.
    /// </summary>
    public class BusiUtils
    {
        /// <summary>
        ///  正配审核
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ada"></param>
        public static void DOZPAudit(DataTable dt, IDataAccess ada)
        {
            // Only the first row is read, so dt must hold at least one row; every header value
            // below comes from that row.
            decimal decStockId = TWays.Utils.ToDecimal(dt.Rows[0]["STORAGE_ID"]);
            decimal decCardId = TWays.Utils.ToDecimal(dt.Rows[0]["CARD_ID"]);
            String strSheetCode = TWays.Utils.ToString(dt.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dt.Rows[0]["UPDATE_BY"]);

            // Each template is upper-cased before formatting, so only the inserted values keep
            // their case, and the arguments must match the placeholder indexes in that template.
            ada.Execute(string.Format(SqlText.mergeAuditZPMinusStock.ToUpper(),
               strSheetCode, decStockId, decUserId
               ), null);

            ada.Execute(string.Format(SqlText.updateZpSheetCostPrice.ToUpper(),
                decStockId, strSheetCode
                ), null);

            // The fixed code passed here is the same one written into every batch flow row by
            // DOZPBatAudit.
            ada.Execute(string.Format(SqlText.insertZpItFlow.ToUpper(),
                strSheetCode, "10061073", decStockId, decUserId
                ), null);           

            // The batch pass runs after the three statements above and reads its header values
            // again from the same table.
            DOZPBatAudit(dt, ada);
        }

        /// <summary>
        /// 正配 审核批次处理
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ada"></param>
        public static void DOZPBatAudit(DataTable dt, IDataAccess ada)
        {

            decimal decStockId = TWays.Utils.ToDecimal(dt.Rows[0]["STORAGE_ID"]);
            decimal decCardId = TWays.Utils.ToDecimal(dt.Rows[0]["CARD_ID"]);
            String strSheetCode = TWays.Utils.ToString(dt.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dt.Rows[0]["UPDATE_BY"]);
            // Turned into sortable date-time text because it is bound as a value in the batch flow
            // insert; a DBNull value makes Convert.ToDateTime throw.
            String strUpdateDate = Convert.ToDateTime(dt.Rows[0]["UPDATE_DATE"]).ToString("yyyy-MM-dd HH:mm:ss");
            decimal itemId = decimal.Zero;
            decimal itemQty = decimal.Zero;

            DataSet dtItems = ada.Query(String.Format(SqlText.selectZpSheetDetailInfo.ToUpper(),strSheetCode, decStockId), null);
            // With no detail lines the method returns without querying batch stock or writing
            // anything.
            if (dtItems.Tables[0].Rows.Count > 0)
            {
                // Batch stock is loaded once for the whole sheet and then filtered in memory for
                // each item.
                DataSet dtBatStock = ada.Query(String.Format(SqlText.selectBatStockForZP.ToUpper(), decStockId, strSheetCode), null);

                int orderId = 0;
                foreach (DataRow dr in dtItems.Tables[0].Rows)
                {
                    orderId = 0;
                    itemId = Convert.ToDecimal(dr["ITEM_ID"]);
                    itemQty = Convert.ToDecimal(dr["ITEM_QTY"]);
                    decimal decFlowId = Convert.ToDecimal(dr["FLOW_ID"]);

                    string strItemCode = TWays.Utils.ToString(dr["ITEM_CODE"]);
                    string strItemName = TWays.Utils.ToString(dr["ITEM_NAME"]);

                    // Lines with zero or negative quantity skip allocation and also pass the
                    // shortage check at the end.
                    if (itemQty > decimal.Zero)
                    {

                        // Picks this item's batches with the lowest USE_ORDER first, and
                        // BAT_STOCK_ID breaks ties, so batches are consumed in that order.
                        DataRow[] drArrItem = dtBatStock.Tables[0].Select("ITEM_ID=" + itemId.ToString(),
                          "USE_ORDER ASC, BAT_STOCK_ID ASC");

                        foreach (DataRow draItem in drArrItem)
                        {
                            decimal decBatStockId = Convert.ToDecimal(draItem["BAT_STOCK_ID"]);
                            decimal decBatId = Convert.ToDecimal(draItem["BAT_ID"]);
                            string strBatCode = TWays.Utils.ToString(draItem["BAT_CODE"]);
                            decimal decRealRouteQty = Convert.ToDecimal(draItem["REAL_ROUTE_QTY"]);
                            decimal decUseRouteQty = Convert.ToDecimal(draItem["USE_ROUTE_QTY"]);
                            // What this batch still has, real minus used: 50 real and 20 used
                            // leaves 30.
                            decimal decCanSaleQty = decRealRouteQty - decUseRouteQty;
                            decimal actQty;

                            // Takes the lesser of the remaining need and the batch's available
                            // quantity. Needing 45 from a batch with 30 takes 30 and leaves 15 for
                            // the next batch, while needing 10 takes 10 and ends the loop.
                            if (itemQty <= decCanSaleQty)
                            {
                                actQty = itemQty;
                            }
                            else
                            {
                                actQty = decCanSaleQty;
                            }                            
                            
                            orderId++;

                            // actQty fills two placeholders of the batch stock update, followed by
                            // the user id.
                            ada.Execute(String.Format(
                                Soldafen.Service.DBAccess.SqlText.updateBatStock.ToUpper(),
                                decBatStockId, actQty, actQty, decUserId
                                ), null);
                            #region 批次明细
                            // Values are bound by position, so this array's order must match the
                            // insert's parameters. Prices, taxes, supplier and return fields come
                            // straight from the detail line, and the detail row's IO_TYPE is used
                            // here.
                            ada.Execute(SqlText.insertItBatFlowValue.ToUpper(), new object[] {
                                    decBatStockId, decBatId,
                                    dr["ITEM_ID"], decStockId, "10061073", "0",strSheetCode,
                                    decFlowId,
                                    decFlowId, dr["IO_TYPE"],
                                    decUserId, strUpdateDate,
                                    decStockId, dr["PLACE_ID"],
                                    actQty, 0, 0,
                                    dr["SALE_PRICE"], dr["PURCHASE_TAX"], dr["SALES_TAX"],
                                    dr["SPEC"], dr["RETURN_TYPE"], dr["RETURN_RATE"],
                                    dr["SUP_ID"], dr["SUP_RATE"],
                                    decUserId, decUserId, 1, decUserId, strUpdateDate });
                            #endregion
                            
                            // Lowers the remaining need; once it is covered, later batches of this
                            // item are left untouched.
                            itemQty -= actQty;
                            if (itemQty <= decimal.Zero)
                            {
                                break;
                            }
                        }
                    }


                    
                    // A positive remainder here means the item's batches ran out or none matched.
                    // The exception stops the loop, so later detail lines get no batch updates.
                    if (itemQty > decimal.Zero)
                    {
                        throw new Exception(
                             string.Format(MessageText.MSG_BAT_STOCK_LESS, strItemCode)
                            );
                    }
                }
            }
        }

        /// <summary>
        ///  零配审核
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ada"></param>
        public static void DOLPAudit(DataTable dt, IDataAccess ada)
        {
            // Same header read as DOZPAudit: the first row of dt must exist and supplies every
            // value, including the card id used below.
            decimal decStockId = TWays.Utils.ToDecimal(dt.Rows[0]["STORAGE_ID"]);
            decimal decCardId = TWays.Utils.ToDecimal(dt.Rows[0]["CARD_ID"]);
            String strSheetCode = TWays.Utils.ToString(dt.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dt.Rows[0]["UPDATE_BY"]);

            // Same statement order as the other audit, but with the templates for this sheet kind.
            ada.Execute(string.Format(SqlText.mergeAuditLPMinusStock.ToUpper(),
               strSheetCode, decStockId, decUserId
               ), null);

            ada.Execute(string.Format(SqlText.updateLpSheetCostPrice.ToUpper(),
                decStockId, strSheetCode
                ), null);

            // This flow insert takes an extra "0" argument after the fixed code, which shifts
            // storage and user to the fourth and fifth placeholders.
            ada.Execute(string.Format(SqlText.insertLpItFlow.ToUpper(),
                strSheetCode, "10061040", "0",
                decStockId, decUserId
                ), null);

            // Runs only for this sheet kind; it is keyed by the sheet code and the card id from
            // the header row.
            ada.Execute(string.Format(SqlText.updateVipPointFromLp.ToUpper(),
                strSheetCode, decCardId, decUserId
                ), null);

            // The batch pass comes last, after the point update, and reads the header again from
            // the same table.
            DOLPBatAudit(dt, ada);
        }

        /// <summary>
        /// 零配 审核批次处理
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ada"></param>
        public static void DOLPBatAudit(DataTable dt, IDataAccess ada)
        {

            decimal decStockId = TWays.Utils.ToDecimal(dt.Rows[0]["STORAGE_ID"]);
            decimal decCardId = TWays.Utils.ToDecimal(dt.Rows[0]["CARD_ID"]);
            String strSheetCode = TWays.Utils.ToString(dt.Rows[0]["SHEET_CODE"]);
            decimal decUserId = TWays.Utils.ToDecimal(dt.Rows[0]["UPDATE_BY"]);
            // Same conversion as in DOZPBatAudit: a DBNull value throws before any detail is
            // queried.
            String strUpdateDate = Convert.ToDateTime(dt.Rows[0]["UPDATE_DATE"]).ToString("yyyy-MM-dd HH:mm:ss");
            decimal itemId = decimal.Zero;
            decimal itemQty = decimal.Zero;

            // Detail lines come from this sheet kind's own query; an empty result skips all batch
            // work.
            DataSet dtItems = ada.Query(String.Format(SqlText.selectLpSheetDetailInfo.ToUpper(),strSheetCode, decStockId), null);
            if (dtItems.Tables[0].Rows.Count > 0)
            {
                // Batch stock for this kind is loaded once and filtered per item below.
                DataSet dtBatStock = ada.Query(String.Format(SqlText.selectBatStockForLP.ToUpper(), decStockId, strSheetCode), null);

                int orderId = 0;
                foreach (DataRow dr in dtItems.Tables[0].Rows)
                {
                    orderId = 0;
                    itemId = Convert.ToDecimal(dr["ITEM_ID"]);
                    itemQty = Convert.ToDecimal(dr["ITEM_QTY"]);
                    decimal decFlowId =Convert.ToDecimal( dr["FLOW_ID"]);

                    string strItemCode = TWays.Utils.ToString(dr["ITEM_CODE"]);
                    string strItemName = TWays.Utils.ToString(dr["ITEM_NAME"]);

                    if (itemQty > decimal.Zero)
                    {

                        // Same order as the other batch pass: lowest USE_ORDER first, then
                        // BAT_STOCK_ID.
                        DataRow[] drArrItem = dtBatStock.Tables[0].Select("ITEM_ID=" + itemId.ToString(),
                          "USE_ORDER ASC, BAT_STOCK_ID ASC");

                        foreach (DataRow draItem in drArrItem)
                        {
                            decimal decBatStockId = Convert.ToDecimal(draItem["BAT_STOCK_ID"]);
                            decimal decBatId = Convert.ToDecimal(draItem["BAT_ID"]);
                            string strBatCode = TWays.Utils.ToString(draItem["BAT_CODE"]);
                            decimal decRealRouteQty = Convert.ToDecimal(draItem["REAL_ROUTE_QTY"]);
                            decimal decUseRouteQty = Convert.ToDecimal(draItem["USE_ROUTE_QTY"]);
                            decimal decCanSaleQty = decRealRouteQty - decUseRouteQty;
                            decimal actQty;

                            // Same rule as before: with a need of 45 and 30 available on the
                            // batch, 30 is taken and 15 carries over.
                            if (itemQty <= decCanSaleQty)
                            {
                                actQty = itemQty;
                            }
                            else
                            {
                                actQty = decCanSaleQty;
                            }                            
                            
                            orderId++;

                            ada.Execute(String.Format(
                                Soldafen.Service.DBAccess.SqlText.updateBatStock.ToUpper(),
                                decBatStockId, actQty, actQty, decUserId
                                ), null);
                            #region 批次明细
                            // Same positional layout as the other batch flow insert, except that
                            // the IO type is the fixed "0" instead of the detail row's IO_TYPE,
                            // and the fixed code differs.
                            ada.Execute(SqlText.insertItBatFlowValue.ToUpper(), new object[] {
                                    decBatStockId, decBatId,
                                    dr["ITEM_ID"], decStockId, "10061040", "0",strSheetCode,
                                    decFlowId,
                                    decFlowId, "0",
                                    decUserId, strUpdateDate,
                                    decStockId, dr["PLACE_ID"],
                                    actQty, 0, 0,
                                    dr["SALE_PRICE"], dr["PURCHASE_TAX"], dr["SALES_TAX"],
                                    dr["SPEC"], dr["RETURN_TYPE"], dr["RETURN_RATE"],
                                    dr["SUP_ID"], dr["SUP_RATE"],
                                    decUserId, decUserId, 1, decUserId, strUpdateDate });
                            #endregion

                            // Stops at the first batch that covers the remaining need.
                            itemQty -= actQty;
                            if (itemQty <= decimal.Zero)
                            {
                                break;
                            }
                        }
                    }


                    
                    // Any shortfall left after the batches raises the same exception with the item
                    // code, ending the pass for the remaining lines.
                    if (itemQty > decimal.Zero)
                    {
                        throw new Exception(
                             string.Format(MessageText.MSG_BAT_STOCK_LESS, strItemCode)
                            );
                    }
                }
            }
        }
    }
}
