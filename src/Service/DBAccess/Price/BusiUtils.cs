/*
 * Holds the SQL the price sheet operations run, and the audit helpers that carry a sheet's new
 * prices into the organisation and item price tables. Each statement binds positional Oracle
 * placeholders, with the sheet's MASTER_ID first. The helpers read MASTER_ID and UPDATE_BY from
 * row 0 of the master table and run the statements on the caller's IDataAccess, so the writes join
 * the caller's unit of work.
 */
using System.Data;
using System.Linq;
using TWays;
using TWays.Core;
using TWays.Data;
using Soldafen.Service;

namespace Soldafen.Service.DBAccess.Price
{
    /// <summary>
    /// Static SQL texts; the two item-price merges have only a WHEN MATCHED branch, so items
    /// missing from bm_item_info are never inserted.
    /// </summary>
    public class SqlText
    {
        public SqlText() { }

        /// <summary>
        /// Binds :1 MASTER_ID, :2 start status, :3 end status, :4 CREATE_BY, :5 UPDATE_BY; LOG_ID
        /// comes from a sequence and both dates from SYSDATE.
        /// </summary>
        public static string insertJtPriceStatusLog = "INSERT INTO JT_PRICE_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)\r\n"
                                                    + "                                                        VALUES(S_JT_PRICE_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        //manager审核更新jt_org_price
        public static string mergeJtOrgPrice = " Merge Into jt_org_price jop\r\n"
                                             + "                                                      Using ( select b.org_id,c.item_id,c.new_sale_price,a.audit_by from jt_price_master a ,\r\n"
                                             + "                                                        jt_price_org b,\r\n"
                                             + "                                                        jt_price_detail c \r\n"
                                             + "                                                        where a.master_id=b.master_id and a.master_id=c.master_id\r\n"
                                             + "                                                        and a.master_id=:1 ) jpd\r\n"
                                             + "                                                      On ( jop.item_id = jpd.item_id and jop.org_id = jpd.org_id ) "
                                             + " When Matched Then "
                                             + "      update set sale_price = jpd.new_sale_price, "
                                             + "                 update_by = jpd.audit_by, update_date = sysdate "
                                             + " When Not Matched Then "
                                             + "      insert ( flow_id, item_id, org_id,sale_price, create_by,update_by,update_date ) "
                                             + "      values ( S_JT_ORG_PRICE.nextval,jpd.item_id,jpd.org_id,jpd.new_sale_price,:2,:2,sysdate)";

        //销售价格调整单
        public static string mergeBmItemSalesPrice = " Merge Into bm_item_info bii\r\n"
                                                   + "                                                      Using ( select b.org_id,c.item_id,c.new_sale_price,a.audit_by from jt_price_master a ,\r\n"
                                                   + "                                                        jt_price_org b,\r\n"
                                                   + "                                                        jt_price_detail c \r\n"
                                                   + "                                                        where a.master_id=b.master_id and a.master_id=c.master_id\r\n"
                                                   + "                                                        and a.master_id=:1\r\n"
                                                   + "                                                        and org_id in (select org_id from gm_org\r\n"
                                                   + "                                                        where org_type=10011001)) jpd\r\n"
                                                   + "                                                      On ( bii.item_id = jpd.item_id  ) "
                                                   + " When Matched Then "
                                                   + "      update set sale_price = jpd.new_sale_price, "
                                                   + "                 update_by = :2, update_date = sysdate ";

        //定价单
        public static string mergeBmItemPrice = " Merge Into bm_item_info bii\r\n"
                                              + "                                                      Using ( select c.item_id,c.new_sale_price,c.new_in_price,\r\n"
                                              + "                                                        c.new_stand_price,c.new_vip_price,c.new_trans_price,\r\n"
                                              + "                                                        c.new_vip_price1,c.new_vip_price5,a.audit_by from jt_price_master a ,\r\n"
                                              + "                                                        jt_price_detail c \r\n"
                                              + "                                                        where a.master_id=c.master_id\r\n"
                                              + "                                                        and a.master_id=:1) jpd\r\n"
                                              + "                                                      On ( bii.item_id = jpd.item_id  ) "
                                              + " When Matched Then "
                                              + "      update set sale_price = jpd.new_sale_price, "
                                              + "                 in_price = jpd.new_in_price, "
                                              + "                 stand_price = jpd.new_stand_price, "
                                              + "                 vip_price = jpd.new_vip_price, "
                                              + "                 trans_price = jpd.new_trans_price, "
                                              + "                 vip_price1 = jpd.new_vip_price1, "
                                              + "                 vip_price5 = jpd.new_vip_price5, "
                                              + "                 update_by = :2, update_date = sysdate ";

    }

    /// <summary>
    /// Audit helpers that run after the caller has saved the master row, because the merge
    /// statements join jt_price_master on the saved MASTER_ID.
    /// </summary>
    public class BusiUtils
    {
        #region 执行日Do

        public static void DOPxAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Both values go through Utils.ToDecimal so they bind as numbers, whatever type the
            // DataTable columns hold.
            decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // mergeJtOrgPrice sets one price for each organisation and item pair on the sheet,
            // updating rows that exist and inserting missing ones. Its update branch takes
            // audit_by from the stored master row, while the insert branch uses :2. Because :2
            // appears twice, the update-by value is passed twice, one per placeholder occurrence.
            ada.Execute(SqlText.mergeJtOrgPrice, new object[] { decMasterId, decUpdateBy, decUpdateBy });
            // Then copies new_sale_price into bm_item_info, but only for sheet organisations whose
            // gm_org.org_type is 10011001; here :2 appears once, so two values are bound.
            ada.Execute(SqlText.mergeBmItemSalesPrice, new object[] { decMasterId, decUpdateBy });
        }

        //销售-定价单-审核 
        public static void DOPsAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Serves both AuditPS and AuditPE; only row 0 of the master table is read.
            decimal decMasterId = Utils.ToDecimal(dtMaster.Rows[0]["MASTER_ID"]);
            decimal decUpdateBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);

            // Overwrites sale, in, standard, VIP, transfer, vip1 and vip5 prices on bm_item_info
            // for every item in the sheet's detail lines, with no organisation filter.
            ada.Execute(SqlText.mergeBmItemPrice, new object[] { decMasterId, decUpdateBy });
        }

        #endregion
    }
}
