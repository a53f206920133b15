/*
 * Holds the Oracle SQL statements that the POS service runs when it records third-party payment
 * and coupon flows, handles uploaded sales sheets, moves stock, costs and promotion subsidies, and
 * keeps deposit and online-payment records. Each statement is a static string, and callers fill
 * its positional placeholders (:1, :2, …) with bind values in order. Several member-card updates
 * use string interpolation to build Constant.AmtEncryptKey into the text once, when the type is
 * initialized. The Weixin account query instead keeps a {0} slot for string.Format. Some
 * statements depend on values written by others: promotion-cost steps read sale-flow AVG_COST, and
 * the subsidy price steps act only on rows already marked IS_MAT='1'.
 */
using System.Linq;
using Oracle.DataAccess.Client;
using System.Security.Cryptography;

namespace Soldafen.Service.DBAccess.Pos
{
    /// <summary>
    /// Groups the statements by business area. Many updates use the pattern "set col = (subquery)
    /// where exists (same subquery)", so rows with no match keep their old values instead of being
    /// set to null. The two stock MERGE statements total the sheet's quantities per item, using
    /// NUM2 in place of ITEM_ID when it is present. In the decrease MERGE, rows whose sale_way is
    /// 10211002 count negatively: a sheet with 3 of an item plus one such row of 1 subtracts 3 +
    /// (−1) = 2 from stock. If the item has no it_stock row for the storage, one is inserted with
    /// the negated quantity.
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// Has an empty body. Every statement is a static field, so callers read it through the
        /// type name, and creating an instance sets nothing up. The field initializers, including
        /// the interpolated key text, run once when the type is first used, not in this
        /// constructor.
        /// </summary>
        public SqlText()
        {
        }

        #region 第三方

        /// <summary>
        ///  查询促销礼券表
        /// </summary>
        public static string selectLmGiftCateForPromo = "select * from lm_gift_cate where gift_id = :1";

        /// <summary>
        /// 插入促销礼券信息表
        /// </summary>
        public static string insertLmGiftInfoForPromo = @"insert into lm_gift_info(gift_id,gift_type,gift_code,gift_amt,status,send_org,
                                                              begin_date,end_date,memo,create_date,create_by,update_date,update_by,sale_card_id,limit_amt,sale_sheet_code,use_desc
                                                              ,CUST_PAY_AMT,REAL_AMT,ACCT_AMT)
                                                          select :1,lc.gift_type,:2,lc.gift_amt,1,:3,trunc(sysdate),
                                                               trunc(sysdate + lc.VALID_DAY),'前台礼券赠送',sysdate,:4,sysdate,:5,:6,limit_amt,:7,:8,CUST_PAY_AMT,REAL_AMT,ACCT_AMT
                                                          from lm_gift_cate lc
                                                          where lc.gift_id = :9";

        /// <summary>
        /// 插入促销代金券限额表
        /// </summary>
        public static string insertLmGiftLimitForCateLimit = @"INSERT INTO LM_GIFT_LIMIT
                                                                      (FLOW_ID,
                                                                       GIFT_ID,
                                                                       LIMIT_TYPE,
                                                                       LIMIT_VALUE,
                                                                       STATUS,
                                                                       CREATE_BY,
                                                                       CREATE_DATE,
                                                                       UPDATE_BY,
                                                                       UPDATE_DATE)
                                                                      SELECT S_LM_GIFT_LIMIT.NEXTVAL,
                                                                             :1,
                                                                             LIMIT_TYPE,
                                                                             LIMIT_VALUE,
                                                                             1,
                                                                             :2,
                                                                             SYSDATE,
                                                                             :3,
                                                                             SYSDATE
                                                                        FROM LM_GIFT_TYPE_LIMIT T
                                                                       WHERE T.GIFT_ID = :4";

        /// <summary>
        /// 查询微信支付账户
        /// </summary>
        public static string selectGeneralGmPayAccountWeixinpay = @"SELECT GP.ACCT_ID ACCT_ID,
                                       GP.ACCT_CODE ACCT_CODE,
                                       GP.ACCT_NAME ACCT_NAME,
                                       GP.SELLER_EMAIL SELLER_EMAIL,
                                       GP.PARTNER PARTNER,
                                       GP.AUTH_KEY AUTH_KEY,
                                       GP.SUBJECT SUBJECT,
                                       GP.CRT_SERVICE CRT_SERVICE,
                                       GP.QRY_SERVICE QRY_SERVICE,
                                       GP.RET_SERVICE RET_SERVICE,
                                       GP.CAL_SERVICE CAL_SERVICE,
                                       GP.OTH_SERVICE OTH_SERVICE
                                  FROM GM_PAY_ACCOUNT gp, GR_ORG_PAY_ACCT ga
                                 WHERE     GP.ACCT_ID = GA.ACCT_ID
                                       AND GP.STATUS = 1
                                       AND GP.ACCT_TYPE = 2
                                       AND GA.ACCT_TYPE = 2
                                       AND GA.IS_CHECK = 1
                                       AND GA.ORG_ID = {0}";

        /// <summary>
        /// 插入支付宝交易流水
        /// </summary>
        public static string insertLtAlipayFlow = @"INSERT INTO LT_ALIPAY_FLOW(FLOW_ID,ACCT_ID,ORG_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,PAY_TYPE,SHEET_CODE,
                                    OUT_TRADE_NO,TRADE_NO,DYNAMIC_ID,SEND_PAY_DATE,
                                    BUYER_LOGON_ID,BUYER_USER_ID,SELLER_LOGON_ID,SELLER_USER_ID,CURR_AMT,OPER_DESC,
                                    MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                          SELECT S_LT_ALIPAY_FLOW.nextval,:1,ORG_ID,:2,:3,:4,:5,:6,
                                :7,:8,:9,:10,:11,:12,:13,:14,:15,:16,NULL,:17,sysdate,:18,sysdate
                          FROM BM_STORAGE WHERE STORAGE_ID = :19";

        /// <summary>
        /// 插入微信交易流水
        /// </summary>
        public static string insertLtWeixinPayFlow = @"INSERT INTO LT_WEIXINPAY_FLOW(FLOW_ID,ACCT_ID,ORG_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,SHEET_CODE,
                                    OUT_TRADE_NO,TIME_END,TRANSACTION_ID,IS_SUBSCRIBE,CURR_AMT,OPER_DESC,
                                    MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,PAY_TYPE,OPEN_ID)
                          SELECT S_LT_WEIXINPAY_FLOW.NEXTVAL,:1,ORG_ID,:2,:3,:4,:5,
                                :6,:7,:8,:9,:10,:11,
                                   NULL,:12,SYSDATE,:13,SYSDATE,0,:14
                          FROM BM_STORAGE WHERE STORAGE_ID = :15";
        #endregion

        #region POS订单离线上传

        /// <summary>
        /// 判断当前离线单是否已经被成功被处理过
        /// </summary>
        public static string selectIsExistUploadOfflineCode = @"select count(*) 
                                                        from lt_pos_offline_proc_rec t
                                                        where t.offline_code  = :1";

        /// <summary>
        /// 插入离线单处理记录
        /// </summary>
        public static string insertLtPosOfflineProcRec = @"insert into lt_pos_offline_proc_rec(flow_id,sheet_code,offline_code,status,create_by,create_date,update_by,update_date)
                                                            values(s_lt_pos_offline_proc_rec.nextval,:1,:2,0,:3,sysdate,:4,sysdate)";

        /// <summary>
        /// 插入通用串码处理记录
        /// </summary>
        public static string insertLtPosBatProcRec = @"insert into LT_POS_BAT_PROC_REC(flow_id,SALE_FLOW_ID,status,is_offline,create_by,create_date,update_by,update_date)
                                                          select s_LT_POS_BAT_PROC_REC.nextval,lps.flow_id,0,:1,lps.flow_by,sysdate,lps.flow_by,sysdate from 
                                                                lt_pos_sale_flow lps, bm_item_info bii
                                                            where lps.item_id = bii.item_id and bii.is_batch = 1 and lps.sheet_code = :2";

        /// <summary>
        /// 插入VT_SAVING_FLOW 从POS上传单据
        /// </summary>
        public static string insertVtSavingFlowFromPosSale = @"insert into vt_saving_flow(FLOW_ID,CARD_ID,RANK_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,SHEET_CODE,NEW_CARD_ID,CURR_AMT,CURR_POINT,OPER_DESC,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,ACCT_ORG_ID)
                                                    values(s_vt_saving_flow.nextval,:1,:2,:3,:4,:5,:6,null,:7,:8,:9,null,:10,sysdate,:11,sysdate,:12)";

        /// <summary>
        /// 插入VT_POINT_FLOW从POS上传单据
        /// </summary>
        public static string insertVtPointFlowFromPosSale = @"insert into vt_point_flow(FLOW_ID,CARD_ID,RANK_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,SHEET_CODE,NEW_CARD_ID,CURR_AMT,CURR_POINT,OPER_DESC,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,ACCT_ORG_ID)
                                                    values(s_vt_point_flow.nextval,:1,:2,:3,:4,:5,:6,null,:7,:8,:9,null,:10,sysdate,:11,sysdate,:12)";



        /// <summary>
        /// 更新VIP储值信息表(储值消费)
        /// </summary>
        public static string updateVipSavingFromSavingPay = $@"update vm_card_info 
                                                set sum_amt = sum_amt + :1,
                                                    now_amt = fn_pwdofkey(to_char(to_number(fn_pwdofkey(now_amt,'{Constant.AmtEncryptKey}',1)) + :2, 'fm9999999999999999999999990.000000' ),'{Constant.AmtEncryptKey}',0), CONSUM_AMT = CONSUM_AMT + :3,  CONSUM_COUNT = nvl(CONSUM_COUNT,0) + 1,  first_pay_org = nvl(first_pay_org,(select org_id from bm_storage where storage_id = :4)),  first_pay_date = nvl(first_pay_date,sysdate),   last_pay_org = (select org_id from bm_storage where storage_id = :5),  last_pay_date = sysdate,  update_by = :6,  update_date = sysdate  where card_id = :7";

        /// <summary>
        /// 更新VIP储值信息表(返利储值消费)
        /// </summary>
        public static string updateVipSavingFromRebatePay = $@"update vm_card_info 
                                                set rebate_amt = rebate_amt + :1,
                                                    now_rebate_amt = fn_pwdofkey(to_char(to_number(fn_pwdofkey(now_rebate_amt,'{Constant.AmtEncryptKey}',1)) + :2, 'fm9999999999999999999999990.000000' ),'{Constant.AmtEncryptKey}',0), first_pay_org = nvl(first_pay_org,(select org_id from bm_storage where storage_id = :3)),  first_pay_date = nvl(first_pay_date,sysdate),   last_pay_org = (select org_id from bm_storage where storage_id = :4),  last_pay_date = sysdate,  update_by = :5,  update_date = sysdate  where card_id = :6";
        /// <summary>
        /// 更新VIP储值-返利信息表(返利卡销售切分)
        /// </summary>
        public static string updateVipSavingFromRebateForSale = $@"update vm_card_info 
                                                set rebate_amt = rebate_amt + :1,
                                                    now_rebate_amt = fn_pwdofkey(to_char(to_number(fn_pwdofkey(now_rebate_amt,'{Constant.AmtEncryptKey}',1)) + :2, 'fm9999999999999999999999990.000000' ),'{Constant.AmtEncryptKey}',0), update_by = :3,  update_date = sysdate  where card_id = :4";

        /// <summary>
        /// 更新VIP积分余额(积分)
        /// </summary>
        public static string updateVipPoint = @"update vm_card_info s
                                                set sum_point = sum_point + :1,
                                                    now_point = now_point + :2,
                                                    first_sale_org = nvl(first_sale_org,(select org_id from bm_storage where storage_id = :3)),
                                                    first_sale_date = nvl(first_sale_date,sysdate),
                                                    last_sale_org = (select org_id from bm_storage where storage_id = :4),
                                                    last_sale_date = sysdate,
                                                    update_by = :5,
                                                    update_date = sysdate
                                                where card_id = :6";
        #endregion

        #region POS优惠券销售和使用

        /// <summary>
        /// 更新礼券状态
        /// </summary>
        public static string updateGiftStatus = @"update lm_gift_info 
                                                    set pay_by = :1,
                                                        pay_date = sysdate,
                                                        pay_org = (select org_id from bm_storage where storage_id = :2),
                                                        sheet_code = :3,
                                                        pos_id = :4,
                                                        status = :5,
                                                        update_by = :6,
                                                        update_date = sysdate,
                                                        ACCT_ORG_ID = :7
                                                  where gift_code = :8 ";

        /// <summary>
        /// 插入优惠券全局使用流水表
        /// </summary>
        public static string insertGcouponTotalUse = @"insert into cr_gcoupon_total_use(flow_id,gcoup_id,chan_id,coup_id,oper_type,sheet_code,create_by,create_date, update_by, update_date, other1, other2, other3)
                                                    values(s_cr_gcoupon_total_use.nextval,:1,:2,:3,:4,:5,:6,sysdate,:7,sysdate,:8,:9,:10)";

        /// <summary>
        /// 插入VIP优惠券使用流水表
        /// </summary>
        public static string insertGcouponVipUse = @"insert into cr_gcoupon_vip_use(flow_id,card_id,gcoup_id,chan_id,coup_id,oper_type,sheet_code,create_by,create_date, update_by, update_date, other1, other2, other3)
                                                    values(s_cr_gcoupon_vip_use.nextval,:1,:2,:3,:4,:5,:6,:7,sysdate,:8,sysdate,:9,:10,:11)";

        #endregion




        /// <summary>
        /// 更新优惠券信息
        /// </summary>
        public static string updateOnlyCouponStatus = @"update cm_only_coupon 
                                                    set pay_by = :1,
                                                        pay_date = sysdate,
                                                        pay_org = (select org_id from bm_storage where storage_id = :2),
                                                        sheet_code = :3,
                                                        pos_id = :4,
                                                        status = :5,
                                                        update_by = :6,
                                                        update_date = sysdate
                                                  where ocoup_code = :7 ";

        /// <summary>
        /// 产品成本价格反推成本价
        /// </summary>
        public static string updateSheetCostPrice = @" update lt_pos_sale_flow wsd
                                                              set avg_cost = 
                                                                  (select case when bsp.sale_way = 10051002 
                                                                                then (1 - bii.sup_rate) * wsd.valid_price
                                                                                else its.avg_cost end 
                                                                    from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                   where  (case when wsd.num2 is not null then wsd.num2 else wsd.item_id end)  = its.item_id 
                                                                   and (case when wsd.num2 is not null then wsd.num2 else wsd.item_id end) = bii.item_id
                                                                   and bii.sup_id = bsp.sup_id
                                                                   and its.storage_id = :1) 
                                                            where exists ( select 1 from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                           where  (case when wsd.num2 is not null then wsd.num2 else wsd.item_id end)  = its.item_id 
                                                                           and  (case when wsd.num2 is not null then wsd.num2 else wsd.item_id end)  = bii.item_id
                                                                           and bii.sup_id = bsp.sup_id
                                                                           and its.storage_id = :2)
                                                             and wsd.sheet_code = :3 ";

        /// <summary>
        /// 补供应商信息
        /// </summary>
        public static string updateSheetSupId = @" update lt_pos_sale_flow wsd
                                                              set OTHER1 = 
                                                                (SELECT SUP_ID FROM BM_ITEM_INFO WHERE ITEM_ID=wsd.ITEM_ID)
                                                            where wsd.sheet_code = :1 ";

        /// <summary>
        /// 代垫标记
        /// </summary>
        public static string updateSheetMatFlag = @" 
                                                  UPDATE LT_POS_PROM_FLOW LPSF  --更新代垫标记
                                                     SET IS_MAT = '1'
                                                  WHERE  LPSF.SHEET_CODE = :1 
                                                     AND EXISTS
                                                      (SELECT 1 FROM 
                                                        CT_ACTIVITY_MASTER
                                                        WHERE MASTER_ID=LPSF.PROM_ACTIVITY AND OPER_STATUS=2 AND IS_MAT=1)";

        /// <summary>
        /// 代垫成本价=成本价
        /// </summary>
        public static string updatePromItemCost = @" 
                                                  UPDATE LT_POS_PROM_FLOW LPPF  --从流水中取中成本价

                                                      SET (LPPF.AVG_COST) =
                                                             (SELECT NVL(MAX(LPSF.AVG_COST),0)
                                                                FROM LT_POS_SALE_FLOW LPSF
                                                               WHERE     LPSF.SHEET_CODE = :1 
                                                                     AND LPSF.ORDER_ID=LPPF.ORDER_ID
                                                                     AND LPSF.ITEM_ID = LPPF.ITEM_ID )
                                                    WHERE  LPPF.SHEET_CODE=:1 
                                                           AND LPPF.IS_MAT='1' --仅取代垫商品
                                                           AND  EXISTS
                                                             (SELECT 1
                                                               FROM LT_POS_SALE_FLOW LPSF
                                                               WHERE     LPSF.SHEET_CODE = :1 
                                                                     AND LPSF.ORDER_ID=LPPF.ORDER_ID
                                                                     AND LPSF.ITEM_ID = LPPF.ITEM_ID)";

        /// <summary>
        /// 代垫更新退货品牌超量奖励|品牌超额奖励代垫费用
        /// </summary>
        public static string updatePromMatMlMh = @" 
                                                  UPDATE LT_POS_PROM_FLOW LPPF  --品牌超量奖励、品牌超额奖励,直接取成本价-实售价

                                                      SET LPPF.MAT_PRICE = LPPF.AVG_COST  
                                                  WHERE  LPPF.SHEET_CODE =:1
                                                     AND LPPF.IS_MAT='1' --仅取代垫商品
                                                     AND LPPF.PROM_TYPE  IN ( '10061055','10061043')";

        /// <summary>
        /// 代垫更新品牌阶梯折扣折扣率
        /// </summary>
        public static string updatePromMatMsDisRate = @" 
                                              UPDATE LT_POS_PROM_FLOW LPPF --品牌阶梯折,取折扣率
                                               SET LPPF.DISC_RATE =
                                                   (SELECT NVL(MAX(DISCOUNT),0)
                                                      FROM CT_MODE_DISCOUNT
                                                     WHERE MODE_ID = LPPF.PROM_MODE)
                                              WHERE LPPF.SHEET_CODE = :1
                                                 AND LPPF.IS_MAT = '1' --仅取代垫商品    
                                                 AND LPPF.PROM_TYPE = '10061053'
                                                 AND EXISTS
                                                 (SELECT 1 FROM CT_MODE_DISCOUNT WHERE MODE_ID = LPPF.PROM_MODE)";

        /// <summary>
        /// 代垫更新品牌阶梯折扣折扣折扣费用
        /// </summary>
        public static string updatePromMatMs = @" 
                                              UPDATE LT_POS_PROM_FLOW LPPF  --品牌阶梯折,成本*(1-折后率)
                                                  SET LPPF.MAT_PRICE = LPPF.AVG_COST * (1-LPPF.DISC_RATE)
                                              WHERE  LPPF.SHEET_CODE = :1
                                                 AND LPPF.IS_MAT='1' --仅取代垫商品      
                                                 AND LPPF.PROM_TYPE = '10061053'";

        /// <summary>
        /// 代垫更新品牌超量立减折扣费用
        /// </summary>
        public static string updatePromMatMk = @" 
                                                UPDATE LT_POS_PROM_FLOW LPPF  --品牌超量立减,等于优惠金额
                                                    SET LPPF.MAT_PRICE = (LPPF.PRE_AMT/LPPF.REAL_QTY)
                                                WHERE  LPPF.SHEET_CODE = :1
                                                    AND LPPF.IS_MAT='1' --仅取代垫商品 
                                                    AND LPPF.REAL_QTY<>0
                                                    AND LPPF.PROM_TYPE = '10061054'";

        /// <summary>
        /// 代垫标记及代垫出入存价
        /// </summary>
        public static string updateSheetMatFlagAndPrice = @" 
                                              --反更新至销售流水。

                                                  UPDATE LT_POS_SALE_FLOW  LPSF  
                                                      SET LPSF.IS_MAT=1,LPSF.MAT_PRICE =
                                                             (SELECT SUM(MAT_PRICE)
                                                                FROM LT_POS_PROM_FLOW LPPF
                                                               WHERE     LPPF.SHEET_CODE = :1
                                                                     AND LPPF.ORDER_ID=LPSF.ORDER_ID
                                                                     AND LPPF.ITEM_ID = LPSF.ITEM_ID
                                                                     AND LPPF.IS_MAT='1') --仅取代垫商品 
                                                    WHERE  LPSF.SHEET_CODE=:1 
                                                           AND  EXISTS
                                                             (SELECT 1
                                                              FROM LT_POS_PROM_FLOW LPPF
                                                               WHERE     LPPF.SHEET_CODE = :1
                                                                     AND LPPF.ORDER_ID=LPSF.ORDER_ID
                                                                     AND LPPF.ITEM_ID = LPSF.ITEM_ID
                                                                     AND LPPF.IS_MAT='1')";
        /// <summary>
        /// For rows of sheet :1 that carry a PARENT_FLOW_ID, copies IS_MAT and MAT_PRICE from the
        /// sale-flow row that the parent id points to. The EXISTS clause limits this to parents
        /// with IS_MAT = 1. Rows whose parent is missing or unflagged are left as they are; without
        /// that clause, the subquery would set both columns to null or overwrite them with the
        /// parent's values. Example: if parent FLOW_ID 500 has IS_MAT 1 and MAT_PRICE 4.2, a row in
        /// this sheet with PARENT_FLOW_ID 500 gets 1 and 4.2. A row whose parent has IS_MAT 0 is
        /// not touched. The statement takes only one bind value.
        /// </summary>
        public static string updateSheetMatFlagAndPriceRet = @" 
                                                            UPDATE LT_POS_SALE_FLOW LPSF
                                                            SET (IS_MAT,MAT_PRICE)=
                                                              (SELECT IS_MAT,MAT_PRICE FROM LT_POS_SALE_FLOW  LPSFORG
                                                                 WHERE LPSFORG.FLOW_ID=LPSF.PARENT_FLOW_ID)
                                                            WHERE LPSF.SHEET_CODE=:1
                                                            AND LPSF.PARENT_FLOW_ID IS NOT NULL
                                                            AND EXISTS
                                                               (SELECT 1 FROM LT_POS_SALE_FLOW  LPSFORG
                                                                 WHERE LPSFORG.FLOW_ID=LPSF.PARENT_FLOW_ID
                                                                      AND LPSFORG.IS_MAT=1 )";

        /// <summary>
        /// 代垫更新销售单至退货单
        /// </summary>
        public static string insertSheetPromFlowMatFlagRet = @" 
                                                            INSERT INTO LT_POS_PROM_RET_FLOW
                                                            (FLOW_ID,
                                                             ORDER_ID,
                                                             SHEET_CODE,
                                                             OFFLINE_CODE,
                                                             ITEM_ID,
                                                             ORGI_PRICE,
                                                             VALID_PRICE,
                                                             REAL_PRICE,
                                                             REAL_QTY,
                                                             PRE_WAY,
                                                             PRE_AMT,
                                                             PROM_ACTIVITY,
                                                             PROM_MODE,
                                                             PROM_TYPE,
                                                             PROM_DESC,
                                                             CREATE_BY,
                                                             CREATE_DATE,
                                                             UPDATE_BY,
                                                             UPDATE_DATE,
                                                             FLOW_BY,
                                                             FLOW_DATE,
                                                             AVG_COST,
                                                             DISC_RATE,
                                                             IS_MAT,
                                                             MAT_PRICE,
                                                             MEMO,
                                                             OTHER1,
                                                             OTHER2,
                                                             OTHER3,
                                                             NUM1,
                                                             NUM2,
                                                             NUM3)

                                                            SELECT S_LT_POS_PROM_RET_FLOW.NEXTVAL,
                                                                   LPSF.ORDER_ID,
                                                                   LPSF.SHEET_CODE,
                                                                   LPSF.OFFLINE_CODE,
                                                                   LPSF.ITEM_ID,
                                                                   LPPF.ORGI_PRICE,
                                                                   LPPF.VALID_PRICE,
                                                                   LPPF.REAL_PRICE,
                                                                   LPSF.REAL_QTY,
                                                                   LPSF.PRE_WAY,
                                                                   LPSF.PRE_AMT,
                                                                   LPPF.PROM_ACTIVITY,
                                                                   LPPF.PROM_MODE,
                                                                   LPPF.PROM_TYPE,
                                                                   LPPF.PROM_DESC,
                                                                   LPSF.CREATE_BY,
                                                                   LPSF.CREATE_DATE,
                                                                   LPSF.UPDATE_BY,
                                                                   LPSF.UPDATE_DATE,
                                                                   LPSF.FLOW_BY,
                                                                   LPSF.FLOW_DATE,
                                                                   LPPF.AVG_COST,
                                                                   LPPF.DISC_RATE,
                                                                   LPPF.IS_MAT,
                                                                   LPPF.MAT_PRICE,
                                                                   LPPF.MEMO,
                                                                   LPPF.OTHER1,
                                                                   LPPF.OTHER2,
                                                                   LPPF.OTHER3,
                                                                   LPPF.NUM1,
                                                                   LPPF.NUM2,
                                                                   LPPF.NUM3
                                                              FROM LT_POS_PROM_FLOW LPPF,
                                                                   LT_POS_SALE_FLOW LPSF,
                                                                   LT_POS_SALE_FLOW LPSFORG
                                                             WHERE LPSF.PARENT_FLOW_ID IS NOT NULL
                                                               AND LPSF.SHEET_CODE = :1
                                                               AND LPSF.PARENT_FLOW_ID = LPSFORG.FLOW_ID
                                                               AND LPSFORG.SHEET_CODE = LPPF.SHEET_CODE
                                                               AND LPSFORG.ORDER_ID = LPPF.ORDER_ID
                                                               AND LPSFORG.IS_MAT = 1
                                                             ";




        /// <summary>
        /// 更新面单的实际结算单价
        /// </summary>
        public static string updatePosSheetRealPrice = @"update lt_pos_sale_flow ls set ls.num1 = 
                                                        (select lp.valid_price
                                                         from  
                                                          (select a.flow_id,nvl(b.valid_price,a.valid_price) valid_price
                                                            from lt_pos_sale_flow a
                                                            left join (
                                                            select order_id,sheet_code,round((max(valid_price) * max(real_qty) - sum(pre_amt)) / max(real_qty),6) valid_price
                                                            from lt_pos_prom_flow
                                                            where sheet_code = :1
                                                            and pre_way in (2,3)
                                                            group by order_id,sheet_code
                                                            ) b
                                                            on a.order_id = b.order_id and a.sheet_code = b.sheet_code
                                                            where a.sheet_code = :2
                                                          ) lp
                                                         where ls.flow_id = lp.flow_id
                                                         )
                                                        where ls.sheet_code = :3
                                                        and exists 
                                                        (select 1
                                                         from  
                                                          (select a.flow_id,nvl(b.valid_price,a.valid_price) valid_price
                                                            from lt_pos_sale_flow a
                                                            left join (
                                                            select order_id,sheet_code,round((max(valid_price) * max(real_qty) - sum(pre_amt)) / max(real_qty),6) valid_price
                                                            from lt_pos_prom_flow
                                                            where sheet_code = :4
                                                            and pre_way in (2,3)
                                                            group by order_id,sheet_code
                                                            ) b
                                                            on a.order_id = b.order_id and a.sheet_code = b.sheet_code
                                                            where a.sheet_code = :5
                                                          ) lp
                                                         where ls.flow_id = lp.flow_id
                                                         )";


        /// <summary>
        /// 更新支付流水的实际金额
        /// </summary>
        public static string updatePayFlowRealAmt = @"update lt_pos_pay_flow ls set ls.num4 = 
                                                        (

                                                        select Round(nvl(sum(num1*real_qty),0),2)  from lt_pos_sale_flow
                                                        where sheet_code=:1
                                                        )
                                                        where ls.sheet_code=:2";

        /// <summary>
        /// 减少库存表数据
        /// </summary>
        public static string mergeUpdateDecStock = @" Merge Into it_stock its  Using ( select a.item_id item_id, a.real_qty real_qty, (case b.spec when 0 then a.real_qty else a.real_qty / b.spec end) large_real_qty, b.in_price in_price, b.large_in_price large_in_price
          from (select sheet_code, (case when num2 is not null then num2 else item_id end) item_id, sum(case sale_way when 10211002 then -1 * real_qty else real_qty end) real_qty
                  from lt_pos_sale_flow where sheet_code = :1 group by sheet_code,(case when num2 is not null then num2 else item_id end) ) a, bm_item_info b
           where a.item_id = b.item_id ) wsd

          On ( its.item_id = wsd.item_id and its.storage_id = :2 )

          When Matched Then 
       update set stock_qty = stock_qty - wsd.real_qty ,
                  route_qty = route_qty - wsd.real_qty ,
                  update_by = :3, update_date = sysdate
  When Not Matched Then 
       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, create_by,create_date,update_by,update_date )
       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty * -1, 0, wsd.real_qty * -1, 0, wsd.in_price, 0, :5,sysdate,:6,sysdate)";


        /// <summary>
        /// 增加库存表的数值
        /// </summary>
        public static string mergeUpdateAddStock = @" Merge Into it_stock its  Using ( select a.item_id item_id, a.real_qty real_qty, (case b.spec when 0 then a.real_qty else a.real_qty / b.spec end) large_real_qty, b.in_price in_price, b.large_in_price large_in_price
         from (select sheet_code,(case when num2 is not null then num2 else item_id end) item_id, sum(real_qty) real_qty
                 from lt_pos_sale_flow where sheet_code = :1 group by sheet_code,(case when num2 is not null then num2 else item_id end) ) a, bm_item_info b
          where a.item_id = b.item_id ) wsd

         On ( its.item_id = wsd.item_id and its.storage_id = :2 )

         When Matched Then 
       update set stock_qty = stock_qty + wsd.real_qty ,
                  route_qty = route_qty + wsd.real_qty ,
                  update_by = :3, update_date = sysdate
  When Not Matched Then 
       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, create_by,create_date,update_by,update_date )
       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty, 0, wsd.real_qty, 0, wsd.in_price, 0, :5, sysdate, :6,sysdate)";


        /// <summary>
        /// 更新单据明细表的信息
        /// </summary>
        public static string updateLtSheetDetaiInfoFromItem = @"update lt_pos_sale_flow wsd
                                                                set (PLACE_ID,PURCHASE_TAX,SALES_TAX,SPEC,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,NUM2,update_by,update_date) = 
                                                              (select BII.PLACE_ID,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE,BII.PARENT_ITEM_ID,:1,sysdate   
                                                                 from ( select b.item_id, p.place_id, B.SALE_PRICE, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE ,b.PARENT_ITEM_ID 
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = :2 and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.sheet_code = :3) 
                                                        where exists ( select 1 from 
                                                                        ( select b.item_id, p.place_id, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = :4 and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.sheet_code = :5) and wsd.sheet_code = :6 ";

        /// <summary>
        /// 更新离线单据明细表的信息
        /// </summary>
        public static string updateLtOfflineSheetDetaiInfoFromItem = @"update LT_POS_OFFLINE_SALE_FLOW wsd
                                                                set (PLACE_ID,PURCHASE_TAX,SALES_TAX,SPEC,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,NUM2,update_by,update_date) = 
                                                              (select BII.PLACE_ID,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE,BII.PARENT_ITEM_ID,:1,sysdate   
                                                                 from ( select b.item_id, p.place_id, B.SALE_PRICE, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE ,b.PARENT_ITEM_ID   
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = :2 and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.sheet_code = :3) 
                                                        where exists ( select 1 from 
                                                                        ( select b.item_id, p.place_id, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = :4 and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.sheet_code = :5) and wsd.sheet_code = :6 ";


        /// <summary>
        /// 新增IT_FLOW
        /// </summary>
        public static string insertItFlow = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,sale_way,
                                                                    real_qty,large_real_qty,price,num1,num2,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,sale_price,
                                                                    avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,create_date,update_by,update_date,is_mat,mat_price)
                                                            select s_it_flow.nextval,a.flow_id,0,a.sheet_code,:1,:2,a.create_by,a.create_date,(case when a.num2 is not null then a.num2 else a.item_id end),c.storage_id,a.sale_way,
                                                                 a.real_qty,0,a.num1,a.item_id,a.valid_price,0,a.place_id,A.PURCHASE_TAX ,A.SALES_TAX ,A.SPEC ,A.RETURN_TYPE ,A.RETURN_RATE ,A.SUP_ID ,A.SUP_RATE , b.sale_price,                                                           
                                                                   case when d.sale_way = 10051002 
                                                                        then (1 - b.sup_rate) * a.num1
                                                                        else c.avg_cost end,      
                                                                   case when d.sale_way = 10051002 
                                                                        then (1 - b.sup_rate) * a.num1 * b.spec
                                                                        else c.large_avg_cost end,                                                                   
                                                                   case when d.sale_way = 10051002 
                                                                        then (1 - b.sup_rate) * a.num1
                                                                        else c.avg_cost end,      
                                                                   case when d.sale_way = 10051002 
                                                                        then (1 - b.sup_rate) * a.num1 * b.spec
                                                                        else c.large_avg_cost end,
                                                                   (select bs.org_id from bm_storage bs where bs.storage_id = a.storage_id),
                                                                    c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:3,sysdate,a.flow_by,sysdate,is_mat,mat_price  from lt_pos_sale_flow a
                                                              join bm_item_info b on (case when a.num2 is not null then a.num2 else a.item_id end) = b.item_id
                                                              join bm_supplier d on b.sup_id = d.sup_id
                                                              join it_stock c on (case when a.num2 is not null then a.num2 else a.item_id end) = c.item_id 
                                                             where c.storage_id = :4 and a.sheet_code = :5 ";

        /// <summary>
        /// 获取返利设置
        /// </summary>
        public static string selectVmCardConfigForRebate = @"select config_value from vm_card_config where config_code = :1";


        /// <summary>
        /// 获取门店的组织
        /// </summary>
        public static string selectBmStorageForOrg = @"select org_id from bm_storage where storage_id = :1";

        /// <summary>
        /// 获取会员卡信息
        /// </summary>
        public static string selectVmCardInfoForRebateCard = @"select card_id,
                                                                   card_code,
                                                                   vc.refer_card_id parent_card_id,
                                                                   (select card_type
                                                                      from vm_card_info v
                                                                     where v.card_id = vc.refer_card_id) parent_card_type,
                                                                   (select rank_id
                                                                      from vm_card_info v
                                                                     where v.card_id = vc.refer_card_id) parent_card_rank,
                                                                   (select card_code
                                                                      from vm_card_info v
                                                                     where v.card_id = vc.refer_card_id) parent_card_code,
                                                                   (select v.refer_card_id
                                                                      from vm_card_info v
                                                                     where v.card_id = vc.refer_card_id) grandpa_card_id,
                                                                   (select vp.card_type
                                                                      from vm_card_info v, vm_card_info vp
                                                                     where v.refer_card_id = vp.card_id
                                                                       and v.card_id = vc.refer_card_id) grandpa_card_type,
                                                                   (select vp.rank_id
                                                                      from vm_card_info v, vm_card_info vp
                                                                     where v.refer_card_id = vp.card_id
                                                                       and v.card_id = vc.refer_card_id) grandpa_card_rank,
                                                                   (select vp.card_code
                                                                      from vm_card_info v, vm_card_info vp
                                                                     where v.refer_card_id = vp.card_id
                                                                       and v.card_id = vc.refer_card_id) grandpa_card_code
                                                                  from vm_card_info vc
                                                                 where vc.card_id = :1";


        /// <summary>
        /// 插入同步SAP记录
        /// </summary>
        public static string insertLtPosSyncSap = @"insert into LT_POS_SYNC_SAP(flow_id,SHEET_CODE,create_by,create_date,update_by,update_date)
                                                          values(S_LT_POS_SYNC_SAP.nextval,:1,:2,sysdate,:3,sysdate)";

        /// <summary>
        /// 获取营业单位类型
        /// </summary>
        public static string selectOrgTypeByStorageId = @"SELECT ORG_TYPE
                                                              FROM GM_ORG
                                                             WHERE ORG_ID = (SELECT ORG_ID FROM BM_STORAGE WHERE STORAGE_ID = :1)";

        /// <summary>
        /// 插入存款日志记录
        /// </summary>
        public static string insertLtDepositOrgStatusLog = @"INSERT INTO LT_DEPOSIT_ORG_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_LT_DEPOSIT_ORG_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// 插入存款日志记录-回退
        /// </summary>
        public static string insertLtDepositOrgStatusLogReturn = @"INSERT INTO LT_DEPOSIT_ORG_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_LT_DEPOSIT_ORG_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE,'存款单回退')";

        /// <summary>
        /// 插入存款流水记录
        /// </summary>
        public static string mergeUpdateDepositFlow = @"MERGE INTO LT_DEPOSIT_ORG_FLOW LT
                                                                USING (SELECT OPER_DATE, REAL_AMT, FLOW_ID 
                                                                         FROM LT_DEPOSIT_ORG_DETAIL
                                                                        WHERE MASTER_ID = :1) WSD
                                                                ON (LT.TARGET_ID = :2 AND LT.OPER_DATE = WSD.OPER_DATE)
                                                                WHEN MATCHED THEN
                                                                  UPDATE SET --LT.REAL_AMT       = WSD.REAL_AMT,
                                                                         LT.LAST_MASTER_ID = :3,
                                                                         LT.LAST_PAY_DATE  = SYSDATE,
                                                                         LT.UPDATE_BY      = :4,
                                                                         LT.UPDATE_DATE    = SYSDATE
                                                                WHEN NOT MATCHED THEN
                                                                  INSERT
                                                                    (FLOW_ID,
                                                                     SHEET_MASTER_ID,
                                                                     SHEET_CODE,
                                                                     SHEET_TYPE,
                                                                     TARGET_ID,
                                                                     OPER_DATE,
                                                                     LAST_PAY_DATE,
                                                                     LAST_MASTER_ID,
                                                                     DETAIL_FLOW_ID,
                                                                     REAL_AMT,
                                                                     CREATE_BY,
                                                                     CREATE_DATE,
                                                                     UPDATE_BY,
                                                                     UPDATE_DATE)
                                                                  VALUES
                                                                    (S_LT_DEPOSIT_ORG_FLOW.NEXTVAL,
                                                                     :5,
                                                                     :6,
                                                                     :7,
                                                                     :8,
                                                                     TRUNC(WSD.OPER_DATE),
                                                                     SYSDATE,
                                                                     :9,
                                                                     WSD.FLOW_ID,
                                                                     WSD.REAL_AMT,
                                                                     :10,
                                                                     SYSDATE,
                                                                     :11,
                                                                     SYSDATE)";



        /// <summary>
        /// 删除存款流水记录
        /// </summary>
        public static string deleteLtDepositFlow = @"DELETE FROM LT_DEPOSIT_ORG_FLOW
                                                         WHERE TARGET_ID = :1 
                                                           AND OPER_DATE IN (SELECT OPER_DATE
                                                                               FROM LT_DEPOSIT_ORG_DETAIL DSD
                                                                              WHERE DSD.MASTER_ID = :2)";

        /// <summary>
        /// 联动支付流水
        /// </summary>
        public static string insertLtUmsPayFlow = "INSERT INTO LT_UMSPAY_FLOW(FLOW_ID,ACCT_ID,ORG_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,SHEET_CODE,\r\n                                    OUT_TRADE_NO,REF_NO,DEV_INFO,ORDER_ID,CURR_AMT,OPER_DESC,\r\n                                    MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,PAY_TYPE,THIRD_PARTY_NAME,OTHER2,other5,other6,other7,other8)\r\n                          SELECT SEQ_LT_UMSPAY_FLOW.NEXTVAL,:1,ORG_ID,:2,:3,:4,:5,\r\n                                :6,:7,:8,:9,:10,:11,\r\n                                   NULL,:12,SYSDATE,:13,SYSDATE,0,:14,:15,:16,:17,:18,:19\r\n                          FROM BM_STORAGE WHERE STORAGE_ID = :20";


        /// <summary>
        /// 插入历史表记录
        /// </summary>
        public static string insertLtOnlineRecBak = @"INSERT INTO LT_ONLINE_PAY_REC_BAK
                                                    (FLOW_ID,ORG_ID,POS_ID,OUT_TRADE_NO,PAY_WAY,CURR_AMT,PAY_CODE,STATUS,PAY_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                    SELECT SEQ_LT_ONLINE_PAY_REC_BAK.NEXTVAL,ORG_ID,POS_ID,OUT_TRADE_NO,PAY_WAY,CURR_AMT,PAY_CODE,1,PAY_STATUS,CREATE_BY,CREATE_DATE,:1,SYSDATE,MEMO 
                                                        FROM LT_ONLINE_PAY_REC
                                                        WHERE OUT_TRADE_NO=:2";

        /// <summary>
        /// 删除当前记录
        /// </summary>
        public static string deleteLtOnlineRec = @"DELETE FROM LT_ONLINE_PAY_REC WHERE OUT_TRADE_NO=:1";
    }
}
