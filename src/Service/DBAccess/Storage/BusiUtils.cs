/*
 * Applies stock-sheet business rules by reading one master row from a DataTable and running a
 * fixed sequence of SQL statements from SqlText through the supplied IDataAccess. Each public
 * method handles one sheet action: save, delete or audit for the OO, JC and IO sheets, and init,
 * save, delete or audit for stocktakes. Most statements receive their values as an object array
 * passed to Execute. Others are built with String.Format on an uppercased template and then
 * executed as plain text. The order of statements in each method matters, because later statements
 * work on rows that earlier ones merge, reset or back up.
 */
using System;
using System.Data;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using TWays;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Storage
{
    /// <summary>
    /// Stateless helpers; every method depends only on its arguments and on the static SqlText
    /// templates, so calls can be made in any order per sheet, but the statements inside each
    /// method must keep their sequence.
    /// </summary>
    public class BusiUtils
    {
        /// <summary>
        /// Only IO_TYPE 0 sheets are processed; for any other value the method returns without
        /// executing anything. boolIsNew picks the merge used for a new sheet or for an edit of an
        /// existing one.
        /// </summary>
        public static void DOOOSave(Boolean boolIsNew, DataTable dtMaster, IDataAccess ada)
        {
            // Only the first row of dtMaster is read; an empty table makes Rows[0] throw
            // IndexOutOfRangeException before any SQL runs.
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);

            if (decIoType == Utils.ToDecimal("0"))
            {
                // The edit merge takes ten positional values, with MASTER_ID repeated five times
                // before storage and user, while the new-sheet merge takes six; the arrays must
                // match the placeholder order in each template.
                if (boolIsNew == false)
                {
                    ada.Execute(
                        SqlText.mergeStorageUpdateRouteStock,
                        new object[] { decMasterId, decMasterId, decMasterId, decMasterId, decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                }
                else
                {
                    ada.Execute(
                        SqlText.mergeStorageInsertRouteStock,
                        new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                }
                // Sheet records for this master are removed before being reinserted, so a repeated
                // save rebuilds them from the current sheet instead of adding to the old ones.
                ada.Execute(SqlText.deleteStorageSheetRecord,
                    new object[] { decMasterId });
                ada.Execute(SqlText.insertStorageSheetRecord,
                    new object[] { decUpdateBy, decUpdateBy, decMasterId });
            }
        }

        /// <summary>
        /// Same IO_TYPE 0 gate as DOOOSave: the stock merge for deletion runs first, while the
        /// sheet records it may rely on still exist, and only then are those records removed.
        /// </summary>
        public static void DOOODelete(DataTable dtMaster, IDataAccess ada)
        {
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);

            if (decIoType == Utils.ToDecimal("0"))
            {
                ada.Execute(
                    SqlText.mergeStorageDelAddRouteStock,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });

                ada.Execute(SqlText.deleteStorageSheetRecord,
                    new object[] { decMasterId });
            }
        }

        /// <summary>
        /// Audits an OO sheet in three stages: refresh detail info, move stock by direction, then
        /// write the flow record.
        /// </summary>
        public static void DOOoAudit(DataTable dtMaster, IDataAccess ada)
        {
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);

            // This template is uppercased and the three values are formatted into the SQL text
            // rather than passed as parameters; uppercasing also affects any literals inside the
            // template.
            ada.Execute(
                String.Format(SqlText.updateItSheetDetaiInfoFromItem.ToUpper(),
                new object[] { decMasterId, decStorageId, decUpdateBy }));

            // IO_TYPE 0 runs the outbound stock merge; every other value, not just 1, takes the
            // inbound branch. Both branches then update cost price with the same four values.
            if (decIoType == Utils.ToDecimal("0"))
            {
                ada.Execute(
                    SqlText.mergeStorageOutStock,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                ada.Execute(
                    SqlText.updateItSheetCostPrice,
                    new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });
            }
            else
            {
                ada.Execute(
                    SqlText.mergeStorageInStockForOO,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                ada.Execute(
                    SqlText.updateItSheetCostPrice,
                    new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });
            }

            // Runs for every IO_TYPE, after stock and cost have been updated.
            ada.Execute(
                    SqlText.insertItFlowOo,
                    new object[] { decUpdateBy, decUpdateBy, decMasterId, decStorageId });
        }


        /// <summary>
        /// Two independent IO_TYPE checks select the statements. For example, IO_TYPE 0 runs
        /// mergeItStoreStockEx and then the outbound custom-store merge. IO_TYPE 1 runs
        /// mergeItStoreStock and then the inbound merge. A value such as 2 runs the Ex merge and
        /// the inbound merge.
        /// </summary>
        public static void DOJcAudit(DataTable dtMaster, IDataAccess ada)
        {
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);
            // VOUCHER_ID is read as a string; a null or empty result skips the voucher updates at
            // the end.
            String strVId = Utils.ToString(dtMaster.Rows[0]["VOUCHER_ID"]);
            
            
            if (decIoType == Utils.ToDecimal("1"))
            {
                ada.Execute(
                        SqlText.mergeItStoreStock,
                        new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            }
            else
            {
                ada.Execute(
                        SqlText.mergeItStoreStockEx,
                        new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            }
            if (decIoType == Utils.ToDecimal("0"))
            {
                ada.Execute(
                    SqlText.mergeStorageOutCustomStore,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                ada.Execute(
                    SqlText.updateCustomStoreSheetCostPrice,
                    new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });
            }
            else
            {
                ada.Execute(
                    SqlText.mergeStorageInCustomStore,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
                ada.Execute(
                    SqlText.updateCustomStoreSheetCostPrice,
                    new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });
            }
            ada.Execute(
                    SqlText.insertItFlowCustomStore,
                    new object[] { decUpdateBy, decUpdateBy, decMasterId, decStorageId }); 

            // The voucher order quantity is updated before the voucher status, so the status
            // statement can see the new quantity; strVId is supplied twice because the status
            // template uses it in two places.
            if (!String.IsNullOrEmpty(strVId))
            {
                ada.Execute(
                        SqlText.updateVoucherJcOrderQty,
                        new object[] { decMasterId, strVId, decUpdateBy });

                ada.Execute(
                        SqlText.updateVoucherJcSheetStatus,
                        new object[] { strVId, decUpdateBy, strVId });
            }
        }

        /// <summary>
        /// Works like DOOOSave but has no IO_TYPE check, so every IO sheet goes through the merge
        /// and the sheet-record rebuild.
        /// </summary>
        public static void DOIoSave(Boolean boolIsNew, DataTable dtMaster, IDataAccess ada)
        {
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // Edits use the ten-value merge and new sheets the six-value one; the argument order
            // must match each template.
            if (boolIsNew == false)
            {
                ada.Execute(
                    SqlText.mergeStorageUpdateRouteStock,
                    new object[] { decMasterId, decMasterId, decMasterId, decMasterId, decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            }
            else
            {
                ada.Execute(
                    SqlText.mergeStorageInsertRouteStock,
                    new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            }
            ada.Execute(SqlText.deleteStorageSheetRecord,
                new object[] { decMasterId });
            ada.Execute(SqlText.insertStorageSheetRecord,
                new object[] { decUpdateBy, decUpdateBy, decMasterId });
        }

        /// <summary>
        /// Unlike DOOODelete, this runs for every IO_TYPE.
        /// </summary>
        public static void DOIoDelete(DataTable dtMaster, IDataAccess ada)
        {
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);


            // The stock merge runs before the sheet records for MASTER_ID are deleted.
            ada.Execute(
                SqlText.mergeStorageDelAddRouteStock,
                new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            ada.Execute(SqlText.deleteStorageSheetRecord,
                new object[] { decMasterId });
        }


        /// <summary>
        /// Audits a transfer between two storages: stock and cost are handled for the source,
        /// STORAGE_ID, and then for the destination, D_STORAGE_ID, before one flow record is
        /// written for each side.
        /// </summary>
        public static void DOIoAudit(DataTable dtMaster, IDataAccess ada)
        {
            string strSql = string.Empty;
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decTargetOrgId = Utils.ToDecimal(dtMaster.Rows[0]["TARGET_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            // A null or missing D_STORAGE_ID value is passed on as whatever Utils.ToDecimal
            // returns, and the inbound statements below use it as their storage.
            Decimal decStorageIdD = Utils.ToDecimal(dtMaster.Rows[0]["D_STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            Decimal decIoType = Utils.ToDecimal(dtMaster.Rows[0]["IO_TYPE"]);

            ada.Execute(
                String.Format(SqlText.updateItSheetDetaiInfoFromItem.ToUpper(),
                new object[] { decMasterId, decStorageId, decUpdateBy }));

            // The outbound merge and its cost update both use STORAGE_ID; the next pair uses
            // D_STORAGE_ID in the same argument positions.
            ada.Execute(SqlText.mergeStorageOutStockIO,
                new object[] { decMasterId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });
            
            ada.Execute(SqlText.updateItSheetCostPrice,
                new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });
            
            ada.Execute(SqlText.mergeStorageInStock,
                new object[] { decMasterId, decStorageIdD, decUpdateBy, decStorageIdD, decUpdateBy, decUpdateBy });
            
            ada.Execute(SqlText.updateItSheetVCostPrice,
                new object[] { decUpdateBy, decStorageIdD, decStorageIdD, decMasterId });
            
            // The outbound flow text is formatted with "0" as the first value and source before
            // destination. The inbound flow below uses "1" and the storages swapped, so the two
            // rows mirror each other. Both are executed as finished text with null arguments.
            strSql = string.Format(SqlText.insertItFlowIoOut, "0", decStorageId, decStorageIdD, decUpdateBy, decUpdateBy, decMasterId, decStorageId, decStorageId);
            
            int result = ada.Execute(strSql, null);
            
            strSql = string.Format(SqlText.insertItFlowIoIn, "1", decStorageIdD, decStorageId, decUpdateBy, decUpdateBy, decMasterId, decStorageIdD, decStorageIdD);
            
            result = ada.Execute(strSql, null);
        }

        /// <summary>
        /// 盘点审核
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOPCAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Stocktake audit: stock cost is merged first, sheet stock quantities are updated
            // next, and the flow record is written last, using the values just set.
            Decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            Decimal decSheetType = Utils.ToDecimal(dtMaster.Rows[0]["SHEET_TYPE"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            ada.Execute(
                        SqlText.mergeStorageStockCost,
                        new object[] { decMasterId, decStorageId, decUpdateBy});

            ada.Execute(
                    SqlText.updateSheetStockQty,
                    new object[] { decUpdateBy, decStorageId, decStorageId, decMasterId });

            // The flow insert takes STORAGE_ID twice, after the user twice and the master id.
            ada.Execute(
                    SqlText.insertItFlowPc,
                    new object[] { decUpdateBy, decUpdateBy, decMasterId, decStorageId, decStorageId });
        }


        /// <summary>
        /// Prepares a stocktake according to CHECK_RANGE, compared as the strings "1" to "4". Range
        /// 4 backs up by category and every other value uses the plain backup. A summary is then
        /// built only for ranges 1, 3 and 4, so range 2 gets a backup and no summary.
        /// </summary>
        public static void DOCheckInit(DataTable dtPd, IDataAccess ada)
        {
            Decimal decCheckId = Utils.ToDecimal(dtPd.Rows[0]["CHECK_ID"]);
            Decimal decStorageId = Utils.ToDecimal(dtPd.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtPd.Rows[0]["UPDATE_BY"]);
            string strCheckRange = Utils.ToString(dtPd.Rows[0]["CHECK_RANGE"]);
            if (strCheckRange == "4")
            {
                ada.Execute(
                String.Format(SqlText.insertCheckBakByCate.ToUpper(),
                new object[] { decCheckId, decStorageId, decUpdateBy }));
            }
            else
            {
                ada.Execute(
                String.Format(SqlText.insertCheckBak.ToUpper(),
                new object[] { decCheckId, decStorageId, decUpdateBy }));
            }


            if (strCheckRange == "1")//全部商品
            {
                ada.Execute(
                String.Format(SqlText.insertCheckSum.ToUpper(),
                new object[] { decCheckId, decStorageId, decUpdateBy }));

            }
            // For range 3 the existing summary is updated in place with only check id and storage,
            // instead of new summary rows being inserted.
            if (strCheckRange == "3")//当前商品
            {
                ada.Execute(
                String.Format(SqlText.updateCheckSum.ToUpper(),
                new object[] { decCheckId, decStorageId }));
            }

            if (strCheckRange == "4")//按大类盘点
            {
                ada.Execute(
                String.Format(SqlText.insertCheckSumByCate.ToUpper(),
                new object[] { decCheckId, decStorageId, decUpdateBy }));
            }
        }


        /// <summary>
        /// 保存盘点
        /// </summary>
        /// <param name="dtPd"></param>
        /// <param name="ada"></param>
        public static void DOSaveCR(DataTable dtPd, IDataAccess ada)
        {
            Decimal decCheckId = Utils.ToDecimal(dtPd.Rows[0]["CHECK_ID"]);
            // CHECK_RANGE and STORAGE_ID come from the stored check record, not from dtPd, through
            // the static DataAdapter.Query rather than ada. If no row matches, Rows[0] throws
            // before any update runs.
            DataSet ds = TWays.Core.DBAccess.DataAdapter.Query(
                            String.Format(
                            SqlText.selectCheckInit.ToUpper(), new object[] { decCheckId })
                            );
            // STORAGE_ID is kept as a string here and formatted straight into the merge text.
            string strCheckRange = Utils.ToString(ds.Tables[0].Rows[0]["CHECK_RANGE"]);
            string strStorageId = Utils.ToString(ds.Tables[0].Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtPd.Rows[0]["UPDATE_BY"]);
            //数据合并
            if (strCheckRange == "1")//全部商品
            {
                // Each range first merges the entered detail into the summary. It then runs the
                // same three updates in order: reset quantities, set check quantities, then
                // compute differences. A CHECK_RANGE outside 1 to 4 changes nothing.
                ada.Execute(
                String.Format(
                SqlText.mergeCheckSumPdDetail.ToUpper(), new object[] { decCheckId, strStorageId, decUpdateBy })
                );
                //日志重置
                ada.Execute(
                String.Format(
                SqlText.UpdateCheckSumQtyZero.ToUpper(), new object[] { decCheckId })
                );
                //更新实盘金额
                ada.Execute(String.Format(
                 SqlText.UpdateCheckSumCheckQty.ToUpper(), new object[] { decCheckId }));
                //更新差异数量
                ada.Execute(String.Format(
                  SqlText.UpdateCheckSumDifferQty.ToUpper(), new object[] { decCheckId }));

            }
            // Range 2 goes through the backup table: the detail is merged into it, the summary is
            // merged from it, and after the quantity updates the summary rows with no matching
            // detail are deleted.
            if (strCheckRange == "2")//当前商品
            {
                ada.Execute(
                String.Format(
                SqlText.mergeCheckBakPdDetail.ToUpper(), new object[] { decCheckId, strStorageId, decUpdateBy })
                );
                ada.Execute(
                String.Format(
                SqlText.mergeCheckSumCheckBak.ToUpper(), new object[] { decCheckId, strStorageId, decUpdateBy })
                );
                //日志重置
                ada.Execute(
                String.Format(
                SqlText.UpdateCheckSumQtyZero.ToUpper(), new object[] { decCheckId })
                );
                //更新实盘金额
                ada.Execute(String.Format(
                 SqlText.UpdateCheckSumCheckQty.ToUpper(), new object[] { decCheckId }));
                //更新差异数量
                ada.Execute(String.Format(
                  SqlText.UpdateCheckSumDifferQty.ToUpper(), new object[] { decCheckId }));

                ada.Execute(
               String.Format(
               SqlText.DeleteCheckSumNoExistPdDetail.ToUpper(), new object[] { decCheckId })
               );
            }
            if (strCheckRange == "3")//指定商品
            {
                ada.Execute(
                String.Format(
                SqlText.mergeCheckSumPdDetail.ToUpper(), new object[] { decCheckId, strStorageId, decUpdateBy })
                );
                //日志重置
                ada.Execute(
                String.Format(
                SqlText.UpdateCheckSumQtyZero.ToUpper(), new object[] { decCheckId })
                );
                //更新实盘金额
                ada.Execute(String.Format(
                 SqlText.UpdateCheckSumCheckQty.ToUpper(), new object[] { decCheckId }));
                //更新差异数量
                ada.Execute(String.Format(
                  SqlText.UpdateCheckSumDifferQty.ToUpper(), new object[] { decCheckId }));
            }
            // Category stocktakes differ only in the first merge; the reset and quantity updates
            // match the other ranges.
            if (strCheckRange == "4")//按大类盘点
            {
                ada.Execute(
                String.Format(
                SqlText.mergeCheckSumPdDetailByCate.ToUpper(), new object[] { decCheckId, strStorageId, decUpdateBy })
                );
                ada.Execute(
                String.Format(
                SqlText.UpdateCheckSumQtyZero.ToUpper(), new object[] { decCheckId })
                );
                //更新实盘金额
                ada.Execute(String.Format(
                 SqlText.UpdateCheckSumCheckQty.ToUpper(), new object[] { decCheckId }));
                //更新差异数量
                ada.Execute(String.Format(
                  SqlText.UpdateCheckSumDifferQty.ToUpper(), new object[] { decCheckId }));
            }
        }


        /// <summary>
        /// 删除盘点
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOPDDelete(DataTable dtMaster, IDataAccess ada)
        {
            // Both decOrgId and decStorageId are read from STORAGE_ID.
            Decimal decCheckId = Utils.ToDecimal(dtMaster.Rows[0]["CHECK_ID"]);
            Decimal decOrgId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // The master is marked deleted first. The backup rows are then copied with the user id
            // before being deleted, so the copy must run before the delete.
            ada.Execute(String.Format(
                SqlText.updateCheckMasterOperStatusDelete.ToUpper(),
                new object[] { decCheckId }));

            ada.Execute(
                String.Format(SqlText.backupITCheckBak.ToUpper(),
                new object[] { decCheckId ,decUpdateBy }));
            ada.Execute(String.Format(
                   SqlText.deleteITCheckBak.ToUpper(),
                   new object[] { decCheckId }));
        }



        /// <summary>
        /// 审核盘点
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOPDAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Completes a stocktake: refresh summary info, adjust stock, fill cost, sale,
            // promotion and remaining prices, mark the master audited, write the flow, and finally
            // archive and clear the backup rows.
            Decimal decCheckId = Utils.ToDecimal(dtMaster.Rows[0]["CHECK_ID"]);
            Decimal decOrgId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decStorageId = Utils.ToDecimal(dtMaster.Rows[0]["STORAGE_ID"]);
            Decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            string strParentOrgId = string.Empty;
            // Finds the org id for the storage through the static adapter. If no row is returned,
            // strParentOrgId stays string.Empty and that empty value reaches the sale and
            // promotion price updates.
            DataSet ds = TWays.Core.DBAccess.DataAdapter.Query(SqlText.selectOrgIdByStorage.ToUpper(), new object[] { decStorageId });
            if (ds.Tables[0].Rows.Count > 0)
            {
                strParentOrgId = Utils.ToString(ds.Tables[0].Rows[0]["ORG_ID"]);
            }

            // Summary info is refreshed before the stock update so that the following statements
            // use current values.
            ada.Execute(String.Format(
                SqlText.updateItCheckSumInfoFromItem.ToUpper(), 
                new object[] { decCheckId, decStorageId, decUpdateBy }));

            ada.Execute(
                SqlText.updateItStockPd,
                new object[] { decCheckId, decStorageId, decUpdateBy, decStorageId, decUpdateBy, decUpdateBy });

            // Cost price uses storage id twice. The promotion update uses the org id and check id
            // twice each, matching its template.
            ada.Execute(
                SqlText.updatePdSheetCostPrice,
                new object[] { decUpdateBy, decStorageId, decStorageId, decCheckId });
            ada.Execute(
                SqlText.updatePdSheetSalePrice,
                new object[] { decUpdateBy, strParentOrgId, decCheckId });
            ada.Execute(
                SqlText.updatePdSheetPromPrice,
                new object[] { decUpdateBy, strParentOrgId, decCheckId, strParentOrgId, decCheckId });
            ada.Execute(
                SqlText.updatePdSheetRestPrice,
                new object[] { decUpdateBy, decCheckId });

            // The audit status is set before the flow is inserted. The backup copy and delete come
            // last, in the same pair as DOPDDelete, so the backup rows remain available to every
            // earlier statement.
            ada.Execute(String.Format(SqlText.updateCheckMasterOperStatusAudit.ToUpper(), new object[] { decCheckId, decUpdateBy }));
 
            ada.Execute(String.Format(
                SqlText.insertPdItFlow.ToUpper(),
                new object[] { decCheckId, decStorageId, decUpdateBy }));

            ada.Execute(
                String.Format(SqlText.backupITCheckBak.ToUpper(),
                new object[] { decCheckId, decUpdateBy }));
            ada.Execute(String.Format(
                SqlText.deleteITCheckBak.ToUpper(),
                new object[] { decCheckId }));
        }
    }
}
