/*
 * Runs the database side of auditing payment sheets: each public method reads the first row of the
 * audited sheet's DataTable, turns MASTER_ID (and for settlement audits UPDATE_BY) into numeric
 * text, fills a SqlText template with string.Format and executes it through the IDataAccess it is
 * given. Charge audits copy one ledger row from the charge master. Settlement audits add the
 * sheet's detail amounts onto the ledger rows those details reference. The VIP, VG and VS audit
 * picks its statements by SHEET_TYPE.
 */
using System;
using System.Data;
using System.Globalization;
using TWays;
using TWays.Data;

namespace Soldafen.Service.DBAccess.Payment
{
    /// <summary>
    /// 业务工具类
    /// </summary>
    public class BusiUtils
    {
        /// <summary>
        /// 将单据中的数值字段规范为SQL数值文本
        /// </summary>
        private static string ToSqlNumber(object value)
        {
            // Parses the value as a decimal under the invariant culture and prints it back, so
            // only numeric text reaches the SQL and the decimal point is always '.'. For example
            // "1,234.50" becomes "1234.50". A non-numeric value throws FormatException before any
            // statement runs.
            return Convert.ToDecimal(Utils.ToString(value), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        #region 采购预付款

        /// <summary>
        /// 生成预付款台帐 
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOFGAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Only the first row is read, so an empty table throws before any SQL runs. If no
            // FT_CHARGE_GX_MASTER row has this id, the INSERT ... SELECT adds nothing and raises
            // no error.
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            //Charge_Gx台账
            ada.Execute(string.Format(SqlText.insertPayFlowForSupCharge, paymentId));
        }

        /// <summary>
        /// 采购预付款冲扣
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOCPAudit(DataTable dtMaster, IDataAccess ada)
        {
            // The MERGE adds each FT_PAY_GX_DETAIL row's REAL_AMT and OTHER_AMT onto the matching
            // flow row. A flow with ALREADY_AMT 300 and a detail of 200 ends at 500. Each
            // execution adds the amounts again. Detail rows whose flow id has no ledger row are
            // skipped.
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            // UPDATE_BY fills slot {1} without quotes, so it must be numeric.
            String createBy = ToSqlNumber(dtMaster.Rows[0]["UPDATE_BY"]);
            String isAdvance = Utils.ToString(dtMaster.Rows[0]["IS_ADVANCE"]);
            String createOrg = Utils.ToString(dtMaster.Rows[0]["CREATE_ORG"]);
            //更新Pay_Gx台账已还余额
            ada.Execute(string.Format(SqlText.updatePayFlowForGxSupBal, paymentId, createBy));
        }

        #endregion

        #region 销售预收款

        /// <summary>
        /// 生成预收款台帐 
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOFCAudit(DataTable dtMaster, IDataAccess ada)
        {
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            //Charge_PF台账
            ada.Execute(string.Format(SqlText.insertPayFlowForCusCharge, paymentId));
        }

        /// <summary>
        /// 销售预收款冲扣
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DORPAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Accumulates the same way on the PF ledger. PAY_MASTER_ID on each flow row it touches
            // is overwritten with this sheet's id.
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            String createBy = ToSqlNumber(dtMaster.Rows[0]["UPDATE_BY"]);
            //更新Pay_PF台账已还余额
            ada.Execute(string.Format(SqlText.updatePayFlowForPfCusBal, paymentId, createBy));
        }
        #endregion

        #region 往来款

        /// <summary>
        /// 生成往来帐台帐 
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOFOAudit(DataTable dtMaster, IDataAccess ada)
        {
            // Unlike the GX and PF copies, ACCT_DATE takes PAY_DATE and falls back to UPDATE_DATE
            // only when PAY_DATE is null.
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            //Charge_Org台账
            ada.Execute(string.Format(SqlText.insertPayFlowForOrgCharge, paymentId)); 
        }

        /// <summary>
        /// 往来款支付
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOOPAudit(DataTable dtMaster, IDataAccess ada)
        {
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            String createBy = ToSqlNumber(dtMaster.Rows[0]["UPDATE_BY"]);
            //更新Pay_Org台账已还余额
            ada.Execute(string.Format(SqlText.updatePayFlowForOrgBal, paymentId, createBy));
        }

        #endregion


        #region VG,VS,VIP账户出入账

        
        /// <summary>
        /// vip,vg,vs审核
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DOVPGSAudit(DataTable dtMaster, IDataAccess ada)
        {
            String paymentId = ToSqlNumber(dtMaster.Rows[0]["MASTER_ID"]);
            String paymentType = Utils.ToString(dtMaster.Rows[0]["SHEET_TYPE"]);
            

            // A SHEET_TYPE other than these three codes matches no branch, and nothing is
            // executed. Each branch inserts a flow row from FT_ORG_VIP_ACCT_MASTER, then sets
            // ACCT_STATUS = 1 on the records listed in FT_ORG_VIP_ACCT_DETAIL under PAY_FLOW_TYPE
            // 0, 1 or 2.
            if (paymentType == "10061088")
            {
                // This template keeps SHEET_AMT signed, while the VG and VS template stores
                // ABS(SHEET_AMT). Both set ACCT_TYPE to 1 for a positive amount and 0 otherwise,
                // so -50 is stored as -50 here and as 50 for VG or VS.
                ada.Execute(string.Format(SqlText.insertFtPayOrgFlowMemo, paymentId));//添加vip资金流水表
                ada.Execute(string.Format(@"UPDATE VT_POINT_FLOW
                                               SET ACCT_STATUS = 1
                                             WHERE FLOW_ID IN (SELECT PAY_FLOW_ID
                                                                 FROM FT_ORG_VIP_ACCT_DETAIL
                                                                WHERE PAY_FLOW_TYPE = 0
                                                                  AND MASTER_ID = {0})", paymentId));//审核出入账登记vip的台账状态为已领取
            }
            else if (paymentType == "10061089")
            {
                ada.Execute(string.Format(SqlText.insertFtPayOrgFlowMemovVGVS, paymentId));//添加vg资金流水表
                ada.Execute(string.Format(@"UPDATE LM_GIFT_INFO
                                               SET ACCT_STATUS = 1
                                             WHERE GIFT_ID IN (SELECT PAY_FLOW_ID
                                                                 FROM FT_ORG_VIP_ACCT_DETAIL
                                                                WHERE PAY_FLOW_TYPE = 1
                                                                  AND MASTER_ID = {0})", paymentId));//审核出入账登记的礼品台账状态为领取
            }
            else if (paymentType == "10061090")
            {
                ada.Execute(string.Format(SqlText.insertFtPayOrgFlowMemovVGVS, paymentId));//添加vs资金流水表
                ada.Execute(string.Format(@"UPDATE VT_SAVING_FLOW
                                               SET ACCT_STATUS = 1
                                             WHERE FLOW_ID IN (SELECT PAY_FLOW_ID
                                                                 FROM FT_ORG_VIP_ACCT_DETAIL
                                                                WHERE PAY_FLOW_TYPE = 2
                                                                  AND MASTER_ID = {0})", paymentId));//审核出入账登记vs的台账状态为领取
            }
        }
        #endregion
    }
}
