/*
 * Holds the payment module's SQL as public static strings, grouped by ledger: flow inserts copied
 * from charge masters, MERGE statements that add detail amounts onto flow rows, status-log
 * inserts, VIP account flow inserts, and charge offset master and detail inserts. Most strings are
 * string.Format templates whose numbered braces the caller fills. In the balance updates {0} is a
 * payment master id and {1} an operator id, while insertFtChargeDetail takes the operator in {0}
 * and the master id in {1}. Filled values become literal SQL text, so ids must already be numeric,
 * and insertFtChargeMaster wraps its sheet code slot {1} in quotes. The log inserts use Oracle
 * positional binds :1 to :5 instead.
 */
namespace Soldafen.Service.DBAccess.Payment
{
    /// <summary>
    /// 通用SQL类
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// All members are static, so an instance carries no state; the empty constructor only
        /// allows new SqlText().
        /// </summary>
        public SqlText()
        {
        }


        #region 金额台帐-采购预付款
        /// <summary>
        /// 更新Pay_Gx台账已还余额
        /// </summary>
        public static string updatePayFlowForGxSupBal = @" Merge Into ft_pay_gx_flow fpf 
 Using ( select a.pay_flow_id flow_id, a.master_id, a.real_amt real_amt,a.other_amt other_amt
            from ft_pay_gx_detail a
            where a.master_id = {0} ) fpd 
 On ( fpf.flow_id = fpd.flow_id ) 
 When Matched Then 
      update set fpf.already_amt = fpf.already_amt + fpd.real_amt , 
                  fpf.other_amt = fpf.other_amt + fpd.other_amt , 
                  fpf.last_pay_date = sysdate,
                  fpf.pay_master_id = {0},
                  fpf.update_by = {1}, fpf.update_date = sysdate";
        #endregion

        /// <summary>
        /// 更新Pay_Ch台账已还余额
        /// </summary>
        public static string updatePayFlowForChCusBal = @"UPDATE FT_PAY_CH_FLOW
                                                            SET ALREADY_AMT   = FT_PAY_CH_FLOW.ALREADY_AMT + FPD.REAL_AMT,
                                                                OTHER_AMT     = FT_PAY_CH_FLOW.OTHER_AMT + FPD.OTHER_AMT,
                                                                LAST_PAY_DATE = SYSDATE,
                                                                UPDATE_BY     = {1},
                                                                UPDATE_DATE   = SYSDATE
                                                            FROM (SELECT A.PAY_FLOW_ID FLOW_ID,
                                                                        A.MASTER_ID,
                                                                        A.REAL_AMT REAL_AMT,
                                                                        A.OTHER_AMT OTHER_AMT
                                                                    FROM FT_PAY_CH_DETAIL A
                                                                WHERE A.MASTER_ID = {0}) FPD
                                                            WHERE FT_PAY_CH_FLOW.FLOW_ID = FPD.FLOW_ID";

        #region 预付、预收款台账
        /// <summary>
        /// 添加Gx采购预付款台账
        /// </summary>
        public static string insertPayFlowForSupCharge = @"INSERT INTO FT_PAY_GX_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                           SELECT S_FT_PAY_GX_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,ACCT_TYPE,UPDATE_DATE,SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE  FROM FT_CHARGE_GX_MASTER WHERE MASTER_ID = {0}";
        /// <summary>
        /// 添加Charge_PF预收款台账
        /// </summary>
        public static string insertPayFlowForCusCharge = @"INSERT INTO FT_PAY_PF_FLOW(FLOW_ID,  SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                           SELECT S_FT_PAY_PF_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,ACCT_TYPE,UPDATE_DATE,SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE  FROM FT_CHARGE_PF_MASTER WHERE MASTER_ID = {0}";
        /// <summary>
        /// 更新Pay_PF台账已还余额
        /// </summary>
        public static string updatePayFlowForPfCusBal = @" Merge Into FT_PAY_PF_FLOW fpf 
 Using ( select a.pay_flow_id flow_id, a.master_id, a.real_amt real_amt,a.other_amt other_amt
            from FT_PAY_PF_DETAIL a
            where a.master_id = {0} ) fpd 
 On ( fpf.flow_id = fpd.flow_id ) 
 When Matched Then 
      update set fpf.already_amt = fpf.already_amt + fpd.real_amt , 
                  fpf.other_amt = fpf.other_amt + fpd.other_amt , 
                  fpf.last_pay_date = sysdate,
                  fpf.pay_master_id = {0},
                  fpf.update_by = {1}, fpf.update_date = sysdate";


        #endregion

        #region 日志表

        /// <summary>
        /// Records a status change for a GX charge sheet. Binds :1 to :5 fill MASTER_ID,
        /// START_OPER_STATUS, END_OPER_STATUS, CREATE_BY and UPDATE_BY in that order, while LOG_ID
        /// comes from the table's own sequence and both dates from SYSDATE. Because the string has
        /// no braces, string.Format leaves it unchanged, and running it without five bound values
        /// fails.
        /// </summary>
        public static string insertFtChargeGxStatusLog = @"INSERT INTO FT_CHARGE_GX_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_GX_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// Uses the same bind order as the GX charge log but writes to the GX payment-sheet log
        /// with its own sequence. Charge and payment changes for a MASTER_ID therefore land in
        /// separate tables, and the string chosen must match the sheet kind.
        /// </summary>
        public static string insertFtPayGxStatusLog = @"INSERT INTO FT_PAY_GX_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_PAY_GX_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// CH charge-sheet log. The payment side of the CH ledger, whose balance update reads
        /// FT_PAY_CH_DETAIL, logs through insertFtPayChStatusLog further down.
        /// </summary>
        public static string insertFtChargeChStatusLog = @"INSERT INTO FT_CHARGE_CH_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_CH_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// IN charge-sheet log. No flow insert or balance update for an IN ledger appears in this
        /// class, so this string has no partner statement here.
        /// </summary>
        public static string insertFtChargeInStatusLog = @"INSERT INTO FT_CHARGE_IN_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_IN_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// CH payment-sheet log, pairing with updatePayFlowForChCusBal. Its five binds keep the
        /// same order as every other log insert in the class, so one routine that fills the
        /// parameters fits all of them.
        /// </summary>
        public static string insertFtPayChStatusLog = @"INSERT INTO FT_PAY_CH_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_PAY_CH_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// ORG charge-sheet log. Its payment-side counterpart, insertFtPayOrgStatusLog, sits with
        /// the ORG ledger statements rather than in this region.
        /// </summary>
        public static string insertFtChargeOrgStatusLog = @"INSERT INTO FT_CHARGE_ORG_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_ORG_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// PF charge-sheet log, for the sheets whose audit copies a row into FT_PAY_PF_FLOW through
        /// insertPayFlowForCusCharge.
        /// </summary>
        public static string insertFtChargePfStatusLog = @"INSERT INTO FT_CHARGE_PF_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_PF_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// PF payment-sheet log, for the settlement sheets whose detail amounts
        /// updatePayFlowForPfCusBal adds onto FT_PAY_PF_FLOW. Since START_OPER_STATUS and
        /// END_OPER_STATUS are both bound, each row records a change from one status to another,
        /// not a single state.
        /// </summary>
        public static string insertFtPayPfStatusLog = @"INSERT INTO FT_PAY_PF_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_PAY_PF_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        #endregion

        #region 往来账台帐表

        /// <summary>
        /// 添加Org往来账台账
        /// </summary>
        public static string insertPayFlowForOrgCharge = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                           SELECT S_FT_PAY_ORG_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,ACCT_TYPE,NVL(PAY_DATE,UPDATE_DATE),SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE  FROM FT_CHARGE_ORG_MASTER WHERE MASTER_ID = {0}";


        /// <summary>
        /// 往来账状态日志
        /// </summary>
        public static string insertFtPayOrgStatusLog = @"INSERT INTO FT_PAY_ORG_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_PAY_ORG_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        /// <summary>
        /// 更新Pay_Org台账已还余额
        /// </summary>
        public static string updatePayFlowForOrgBal = @" Merge Into ft_pay_org_flow fpf 
 Using ( select a.pay_flow_id flow_id, a.master_id, a.real_amt real_amt,a.other_amt other_amt
            from ft_pay_org_detail a
            where a.master_id = {0} ) fpd 
 On ( fpf.flow_id = fpd.flow_id ) 
 When Matched Then 
      update set fpf.already_amt = fpf.already_amt + fpd.real_amt , 
                  fpf.other_amt = fpf.other_amt + fpd.other_amt , 
                  fpf.last_pay_date = sysdate,
                  fpf.pay_master_id = {0},
                  fpf.update_by = {1}, fpf.update_date = sysdate";

        /// <summary>
        /// 审核VIP出入账
        /// </summary>
        public static string insertFtPayOrgFlowMemo = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE,MEMO)
                                                           SELECT S_FT_PAY_ORG_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,(case when sheet_amt > 0 then 1 else 0 end) ACCT_TYPE,NVL(PAY_DATE,UPDATE_DATE),SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE,MEMO  FROM FT_ORG_VIP_ACCT_MASTER WHERE MASTER_ID = {0}";

        /// <summary>
        /// 审核VG、VS出入账
        /// </summary>
        public static string insertFtPayOrgFlowMemovVGVS = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE,MEMO)
                                                           SELECT S_FT_PAY_ORG_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,(case when sheet_amt > 0 then 1 else 0 end) ACCT_TYPE,NVL(PAY_DATE,UPDATE_DATE),ABS(SHEET_AMT) SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE,MEMO  FROM FT_ORG_VIP_ACCT_MASTER WHERE MASTER_ID = {0}";

        #endregion


        #region 应收款冲抵
        /// <summary>
        /// 添加应收账款冲扣主表
        /// </summary>
        public static string insertFtChargeMaster = @"INSERT INTO FT_CHARGE_GX_MASTER
                                                                      (MASTER_ID,
                                                                       SHEET_CODE,
                                                                       SHEET_TYPE,
                                                                       TARGET_ID,
                                                                       ACCT_TYPE,
                                                                       VOUCHER_TYPE,
                                                                       VOUCHER_ID,
                                                                       VOUCHER_CODE,
                                                                       CREATE_ORG,
                                                                       SHEET_AMT,
                                                                       CREATE_BY,
                                                                       CREATE_DATE,
                                                                       UPDATE_BY,
                                                                       UPDATE_DATE,
                                                                       MEMO,
                                                                       OPER_STATUS,
                                                                       AUDIT_BY,
                                                                       AUDIT_DATE,
                                                                       IS_ADVANCE)
                                                                      SELECT {0},
                                                                             '{1}',
                                                                             {2},
                                                                             TARGET_ID,
                                                                             1,
                                                                             T.VOUCHER_TYPE,
                                                                             T.VOUCHER_ID,
                                                                             T.VOUCHER_CODE,
                                                                             {3},
                                                                             T.REAL_AMT,
                                                                             {4},
                                                                             SYSDATE,
                                                                             {4},
                                                                             SYSDATE,
                                                                             '采购预付款冲抵',
                                                                             2,
                                                                             {4},
                                                                             SYSDATE,
                                                                             1
                                                                        FROM (SELECT PSM.TARGET_ID,
                                                                                     PSM.VOUCHER_TYPE,
                                                                                     PSM.VOUCHER_ID,
                                                                                     PSM.VOUCHER_CODE,
                                                                                     PSD.REAL_AMT
                                                                                FROM FT_PAY_GX_DETAIL PSD, FT_PAY_GX_MASTER PSM
                                                                               WHERE PSD.MASTER_ID = PSM.MASTER_ID
                                                                                 AND PSM.MASTER_ID = {5}
                                                                                 AND PSD.IS_ADVANCE = 1) T";
        /// <summary>
        ///  添加冲抵单子Detail
        /// </summary>
        public static string insertFtChargeDetail = @"INSERT INTO FT_CHARGE_GX_DETAIL(FLOW_ID,ORDER_ID,MASTER_ID,CHARGE_ID,CHARGE_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        SELECT S_FT_CHARGE_GX_DETAIL.NEXTVAL,1,MASTER_ID,
                                                               (SELECT BBC.CODE_ID FROM BM_BASE_CODE BBC,BM_BASE_CODE_TYPE BBT
                                                                       WHERE BBC.TYPE_ID = BBT.TYPE_ID
                                                                       AND BBT.TYPE_CODE = '1005'
                                                                       AND BBC.CODE_CODE = '1001'),
                                                               SHEET_AMT,{0},SYSDATE,{0},SYSDATE 
                                                        FROM FT_CHARGE_GX_MASTER WHERE MASTER_ID = {1}";

        #endregion
    }
}
