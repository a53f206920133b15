/*
 * Holds the Oracle SQL text used to move purchase sheets from intent sheets into orders, batches,
 * stock, payables and logs. Callers fill `{n}` holes by composite formatting and `:n` slots by
 * positional binding. Every statement is keyed by a master id, often taken from
 * `selectPtSheetMasterID`. The tables carry state from one statement to the next, so order
 * matters. In the batch chain, `insertPtSheetBatDetail` creates rows, then
 * `insertItBatItemForPurchase` and `updatePtSheetBatDetailBat` give them `BAT_ID`.
 * `insertItBatStockForPurchase` reads that `BAT_ID`, `updatePtSheetBatDetailBatStockId` writes
 * back `BAT_STOCK_ID`, and `insertItBatFlowForPurchase` reads it.
 */
namespace Soldafen.Service.DBAccess.Purchase
{
    /// <summary>
    /// All members are static string fields, so callers read the SQL through the class name and
    /// never need an instance. The fields are not readonly, so assigning to one changes the text
    /// for every later caller in the process.
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// Does nothing. Nothing else in the class reads instance state, so an instance adds
        /// nothing over the static fields.
        /// </summary>
        public SqlText()
        { }
        //采购管理
        /// <summary>
        /// 获取单据主表ID
        /// </summary>
        public static string selectPtSheetMasterID = @" select s_pt_sheet_master.Nextval MasterId from dual";

        /// <summary>
        /// 采购意向单转采购订单主表
        ///  :1 单据主表ID
        ///  :2 单据编号
        ///  :3 单据类型
        ///  :4 意向单主表ID
        /// </summary>
        public static string convertYdToOrderMaster = @"
                                                        insert into pt_sheet_master
                                                          (master_id, sheet_code, sheet_type, io_type, encrypt_code, storage_id, 
                                                          d_storage_id, voucher_type, voucher_id, voucher_code, target_id, orderman_id, 
                                                          pay_way, pay_date, create_org, create_by, create_date, save_by, save_date, audit_by, audit_date, 
                                                          oper_status, work_status, is_lock, lock_by, lock_date, valid_date, order_amt, 
                                                          sheet_qty, sheet_amt, print_num, update_by, update_date, memo, other1, other2,
                                                           other3, num1, num2, num3)
                                                     
                                                        select :1, :2, :3, io_type, encrypt_code, storage_id, 
                                                        d_storage_id, sheet_type, master_id, sheet_code, target_id, orderman_id,
                                                         pay_way, pay_date, create_org, create_by, create_date, update_by, update_date, audit_by, audit_date, 
                                                         oper_status, work_status, is_lock, lock_by, lock_date, valid_date, order_amt, 
                                                         sheet_qty, sheet_amt, print_num, update_by, update_date, memo, other1, other2,
                                                         other3, num1, num2, num3
                                                         from pt_yd_master
                                                         where master_id=:4";
        /// <summary>
        /// 采购意向单转采购订单及采购订单明细
        /// flow_id 流水号 master_id 主表id 
        /// </summary>
        public static string convertYdToOrderDetail = @"
                                                    insert into pt_sheet_detail
                                                        (flow_id, order_id, master_id, item_id, place_id, order_qty, large_order_qty,
                                                        orgi_qty, large_orgi_qty, real_qty, large_real_qty, check_qty, large_check_qty,
                                                        send_qty, large_send_qty, orgi_price, large_orgi_price, valid_price,
                                                        large_valid_price, sale_price, large_sale_price, parent_flow_id, spec,
                                                        return_rate, avg_cost, large_avg_cost, valid_date, batch_code,  create_by,
                                                        create_date, update_by, update_date, other1, other2, other3, num1, num2, num3,sup_id)
                                                    select   s_pt_sheet_detail.Nextval, pd.order_id, :1, pd.item_id, pd.place_id, pd.order_qty, pd.large_order_qty,
                                                        pd.orgi_qty, pd.large_orgi_qty, pd.real_qty, pd.large_real_qty, pd.check_qty, pd.large_check_qty,
                                                        pd.send_qty, pd.large_send_qty, pd.orgi_price, pd.large_orgi_price, pd.valid_price,
                                                        pd.large_valid_price, pd.sale_price, pd.large_sale_price, pd.parent_flow_id, pd.spec,
                                                        pd.return_rate, pd.avg_cost, pd.large_avg_cost, pd.valid_date, pd.batch_code,  pd.create_by,
                                                        pd.create_date, pd.update_by, pd.update_date, pd.other1, pd.other2, pd.other3, pd.num1, pd.num2, pd.num3,bii.sup_id
                                                    from pt_yd_detail pd,bm_item_info bii
                                                    where pd.item_id = bii.item_id and pd.master_id=:2";

        /// <summary>
        /// Adds one batch line for a purchase master from caller-supplied values, where
        /// `insertPtSheetBatDetail` copies whole detail rows instead. It takes 14 holes, `{0}` to
        /// `{13}`. `{13}` fills both `CREATE_BY` and `UPDATE_BY`. `{10}` is the only hole already
        /// wrapped in quotes, so it receives the bare text of the batch code. `{8}`, `{9}`, `{10}`
        /// and `{11}` line up with the `BAT_STOCK_ID`, `BAT_ID`, `BAT_CODE` and `USE_ORDER` columns
        /// returned by `selectBatStockForPurchase`. `FLOW_ID` comes from the sequence. `SEND_QTY`
        /// and `PARENT_BAT_ID` are fixed at 0, and the make, valid and memo columns are left NULL.
        /// </summary>
        public static string insertPtSheetBatDetailValue = @"
                    INSERT INTO PT_SHEET_BAT_DETAIL
                            ( FLOW_ID ,
                              IO_TYPE ,
                              ORDER_ID ,
                              MASTER_ID ,
                              DETAIL_FLOW_ID ,
                              ITEM_ID ,
                              REAL_QTY ,
                              SEND_QTY ,
                              VALID_PRICE ,
                              ACCT_PRICE ,
                              PARENT_FLOW_ID ,
                              BAT_STOCK_ID ,
                              BAT_ID ,
                              BAT_CODE ,
                              MAKE_DATE ,
                              VALID_DATE ,
                              USE_ORDER ,
                              PARENT_BAT_ID ,
                              AUTO_BAT ,
                              MEMO ,
                              CREATE_BY ,
                              CREATE_DATE ,
                              UPDATE_BY ,
                              UPDATE_DATE
                              )
                    VALUES ( S_PT_SHEET_BAT_DETAIL.NEXTVAL ,
                              {0} , -- IO_TYPE - numeric
                              {1} , -- ORDER_ID - numeric 
                              {2} , -- MASTER_ID - numeric
                              {3} , -- DETAIL_FLOW_ID - numeric
                              {4} , -- ITEM_ID - numeric
                              {5} , -- REAL_QTY - numeric
                              0 , -- SEND_QTY - numeric
                              {6} , -- VALID_PRICE - numeric
                              {7} , -- ACCT_PRICE - numeric
                              NULL , -- PARENT_FLOW_ID - numeric
                              {8} , -- BAT_STOCK_ID - numeric
                              {9} , -- BAT_ID - numeric
                              '{10}' , -- BAT_CODE - varchar(100)
                              NULL , -- MAKE_DATE - datetime
                              NULL , -- VALID_DATE - datetime
                              {11} , -- USE_ORDER - numeric
                              0 , -- PARENT_BAT_ID - numeric
                              {12} , -- AUTO_BAT - numeric
                              NULL , -- MEMO - varchar(200)
                              {13} , -- CREATE_BY - numeric
                              SYSDATE , -- CREATE_DATE - datetime
                              {13} , -- UPDATE_BY - numeric
                              SYSDATE   -- UPDATE_DATE - datetime
                            )";

        /// <summary>
        /// 查询采购订单详细表数据、含批次商品
        /// </summary>
        public static string selectPtSheetDetailInfo = @"SELECT D.*, B.ITEM_CODE,B.ITEM_NAME 
                                                    FROM PT_SHEET_DETAIL D, BM_ITEM_INFO B
                                                    WHERE D.ITEM_ID = B.ITEM_ID AND MASTER_ID = {0} AND B.IS_BATCH = 1";

        /// <summary>
        ///  查询批次库存、非已存在的批次商品
        /// </summary>
        public static string selectBatStockForPurchase = @"
                                        SELECT  IBS.FLOW_ID BAT_STOCK_ID,IBS.ITEM_ID,IBS.USE_ORDER,IBS.BAT_ID,IBI.BAT_CODE,
                                                IBS.REAL_ROUTE_QTY,IBS.USE_ROUTE_QTY,IBS.REAL_STOCK_QTY,IBS.USE_STOCK_QTY 
                                        FROM    IT_BAT_STOCK IBS, IT_BAT_ITEM IBI
                                        WHERE   IBS.STORAGE_ID = {0}
                                                AND IBS.BAT_ID = IBI.BAT_ID
                                                AND IBS.REAL_ROUTE_QTY > IBS.USE_ROUTE_QTY
                                                AND IBS.ITEM_ID IN ( SELECT D.ITEM_ID
                                                                 FROM   PT_SHEET_DETAIL D, BM_ITEM_INFO B
                                                                 WHERE  D.ITEM_ID = B.ITEM_ID AND MASTER_ID = {1} AND B.IS_BATCH = 1)
                                                AND IBS.FLOW_ID NOT IN ( SELECT  BAT_STOCK_ID
                                                                    FROM    PT_SHEET_BAT_DETAIL
                                                                    WHERE   MASTER_ID = {1} )";

        /// <summary>
        /// 查询批次商品详细信息
        /// </summary>
        public static string selectPtSheetBatDetailInfo = @"SELECT  *
                                        FROM    PT_SHEET_BAT_DETAIL
                                        WHERE   MASTER_ID = {0}";

        /// <summary>
        /// 更新采购订单明细上的商品用户自定义映射字段，采购税、销售税、订单货位、存储ID
        /// </summary>
        public static string updatePtSheetDetaiInfoFromItem = @"update pt_sheet_detail wsd
                                                                set (PLACE_ID,SALE_PRICE,PURCHASE_TAX,SALES_TAX,SPEC,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,update_by,update_date) = 
                                                              (select BII.PLACE_ID,BII.SALE_PRICE,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE,{2},sysdate   
                                                                 from ( select b.item_id, p.place_id, B.SALE_PRICE, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.master_id = {0}) 
                                                        where exists ( select 1 from 
                                                                        ( select b.item_id, p.place_id, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.master_id = {0}) and wsd.master_id = {0} ";

        /// <summary>
        /// 重计采购 订单主表单据数量、金额、实际金额等
        /// </summary>
        public static string updatePtSheetMasterSheetQtyAmt = @"update pt_sheet_master 
											                            set sheet_qty = (select sum(real_qty) from pt_sheet_detail where master_id = {0}),
											                                sheet_amt = (select sum(real_qty * valid_price) from pt_sheet_detail where master_id = {0}),
											                                acct_amt = (select sum(real_qty * acct_price) from pt_sheet_detail where master_id = {0})
											                            where master_id = {0}";

        /// <summary>
        /// 新增付款记录
        /// </summary>
        public static string insertPtSheetPayRecord = @"INSERT INTO PT_SHEET_PAY_RECORD(FLOW_ID,MASTER_ID,SHEET_CODE,PAY_AMT,CHARGE_MST_ID,CHARGE_SHEET_CODE,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,DELIV_AMT)
                                                        SELECT S_PT_SHEET_PAY_RECORD.NEXTVAL,MASTER_ID,SHEET_CODE,{0},{1},'{2}',{3},SYSDATE,{3},SYSDATE,{4} FROM PT_SHEET_MASTER WHERE MASTER_ID = {5}";

        /// <summary>
        /// 生成预付款单--根据订单主表数据生成预付款单主表数据
        /// </summary>
        public static string insertFtChargeMaster = @"INSERT INTO FT_CHARGE_GX_MASTER(MASTER_ID,SHEET_CODE,SHEET_TYPE,TARGET_ID,ACCT_TYPE,VOUCHER_TYPE,VOUCHER_ID,VOUCHER_CODE,CREATE_ORG,SHEET_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO,OPER_STATUS,AUDIT_BY,AUDIT_DATE,IS_ADVANCE)
                                                    SELECT {0},'{1}',{2},TARGET_ID,0,SHEET_TYPE,MASTER_ID,SHEET_CODE,{3},{4},{5},SYSDATE,{5},SYSDATE,'采购预付款生成',2,{5},SYSDATE,1 FROM PT_SHEET_MASTER WHERE MASTER_ID = {6}";

        /// <summary>
        /// 生成预付款冲抵单--根据订单主表数据生成预付款单主表数据
        /// </summary>
        public static string insertFtChargeMasterCompensar = @"INSERT INTO FT_CHARGE_GX_MASTER(MASTER_ID,SHEET_CODE,SHEET_TYPE,TARGET_ID,ACCT_TYPE,VOUCHER_TYPE,VOUCHER_ID,VOUCHER_CODE,CREATE_ORG,SHEET_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO,OPER_STATUS,AUDIT_BY,AUDIT_DATE,IS_ADVANCE)
                                                    SELECT {0},'{1}',{2},TARGET_ID,1,SHEET_TYPE,MASTER_ID,SHEET_CODE,{3},{4},{5},SYSDATE,{5},SYSDATE,'采购预付款冲抵',2,{5},SYSDATE,1 FROM PT_SHEET_MASTER WHERE MASTER_ID = {6}";
        /// <summary>
        /// 预付款单明细 
        /// </summary>
        public static string insertFtChargeDetail = @"INSERT INTO FT_CHARGE_GX_DETAIL(FLOW_ID,ORDER_ID,MASTER_ID,CHARGE_ID,CHARGE_AMT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        SELECT S_FT_CHARGE_GX_DETAIL.NEXTVAL,1,MASTER_ID,
                                                               (SELECT BBC.CODE_ID FROM BM_BASE_CODE BBC,BM_BASE_CODE_TYPE BBT
                                                                       WHERE BBC.TYPE_ID = BBT.TYPE_ID
                                                                       AND BBT.TYPE_CODE = '1005'
                                                                       AND BBC.CODE_CODE = '1001'),
                                                               SHEET_AMT,{0},SYSDATE,{0},SYSDATE 
                                                        FROM FT_CHARGE_GX_MASTER WHERE MASTER_ID = {1}";

        /// <summary>
        /// 新增预付款状态变化日志
        /// </summary>
        public static string insertFtChargeGxStatusLog = @"INSERT INTO FT_CHARGE_GX_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_CHARGE_GX_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// 应付款单生成
        /// </summary>
        public static string insertFtPayGxMaster = @"INSERT INTO FT_PAY_GX_MASTER
                                                                  (MASTER_ID,
                                                                   SHEET_CODE,
                                                                   SHEET_TYPE,
                                                                   TARGET_ID,
                                                                   CREATE_ORG,
                                                                   ACCT_AMT,
                                                                   IS_ADVANCE,
                                                                   OPER_STATUS,
                                                                   CREATE_BY,
                                                                   CREATE_DATE,
                                                                   UPDATE_BY,
                                                                   UPDATE_DATE,VOUCHER_TYPE,VOUCHER_ID,VOUCHER_CODE,
                                                                   MEMO)
                                                                  SELECT {0},
                                                                         '{1}',
                                                                         {2},
                                                                         TARGET_ID,
                                                                         {3},
                                                                         SHEET_AMT,
                                                                         1,
                                                                         2,
                                                                         {4},
                                                                         SYSDATE,
                                                                         {4},
                                                                         SYSDATE,VOUCHER_TYPE,VOUCHER_ID,VOUCHER_CODE,
                                                                         '采购预付款生成'
                                                                    FROM FT_CHARGE_GX_MASTER
                                                                   WHERE MASTER_ID = {5}";

        /// <summary>
        /// 生成应付款单明细
        /// </summary>
        public static string insertFtPayGxDetail = @"INSERT INTO FT_PAY_GX_DETAIL
                                                                  (FLOW_ID,
                                                                   ORDER_ID,
                                                                   MASTER_ID,
                                                                   PAY_FLOW_ID,
                                                                   REAL_AMT,
                                                                   IS_ADVANCE,
                                                                   CREATE_BY,
                                                                   CREATE_DATE,
                                                                   UPDATE_BY,
                                                                   UPDATE_DATE)
                                                                  SELECT S_FT_PAY_GX_DETAIL.NEXTVAL,
                                                                         1,
                                                                         {0},
                                                                         FLOW_ID,
                                                                         SHOULD_AMT,
                                                                         1,
                                                                         {1},
                                                                         SYSDATE,
                                                                         {1},
                                                                         SYSDATE
                                                                    FROM FT_PAY_GX_FLOW
                                                                   WHERE SHEET_MASTER_ID = {2}
                                                                     AND SHEET_CODE = '{3}'";

        /// <summary>
        /// 新增应付款状态变化日志
        /// </summary>
        public static string insertFtPayGxStatusLog = @"INSERT INTO FT_PAY_GX_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_FT_PAY_GX_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// 更新应付款流水已付款
        /// </summary>
        public static string updatePayFlowForGxSupBal = @" Merge Into ft_pay_gx_flow fpf  Using ( select a.pay_flow_id flow_id, a.master_id, a.real_amt real_amt,a.other_amt other_amt
            from ft_pay_gx_detail a
            where a.master_id = {0} ) fpd  On ( fpf.flow_id = fpd.flow_id )  When Matched Then       update set fpf.already_amt = fpf.already_amt + fpd.real_amt ,
                  fpf.other_amt = fpf.other_amt + fpd.other_amt ,
                  fpf.last_pay_date = sysdate,
                  fpf.pay_master_id = {0},
                  fpf.update_by = {1}, fpf.update_date = sysdate";
        /// <summary>
        /// 生成应付款流水
        /// </summary>
        public static string insertPayFlowForSupCharge = @"INSERT INTO FT_PAY_GX_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                                SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                           SELECT S_FT_PAY_GX_FLOW.Nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,ACCT_TYPE,UPDATE_DATE,SHEET_AMT,TARGET_ID,CREATE_ORG,UPDATE_BY,UPDATE_BY,SYSDATE,SYSDATE  FROM FT_CHARGE_GX_MASTER WHERE MASTER_ID = {0}";

        /// <summary>
        /// 更新采购订单单据的记财状态 acct_status 1 已记财 、acct_by、acct_date
        /// </summary>
        public static string updatePtSheetMasterAcctStatus = @"UPDATE PT_SHEET_MASTER
                                                    SET ACCT_STATUS = {2},
                                                        ACCT_BY = {1},
														ACCT_DATE = SYSDATE
                                                    WHERE MASTER_ID = {0}";

        /// <summary>
        /// 更新采购订单明细的记账价格 ACCT_PRICE = VALID_PRICE
        /// </summary>
        public static string updatePtSheetDetailAcctPrice = @"UPDATE PT_SHEET_DETAIL 
                                                    SET ACCT_PRICE = VALID_PRICE,
                                                        UPDATE_BY = {1},
														UPDATE_DATE = SYSDATE
                                                    WHERE MASTER_ID = {0}";

        /// <summary>
        /// 从采购订单明细更新批次商品的采购价和记账价格 
        /// </summary>
        public static string updatePtSheetBatDetailInfo = @"UPDATE PT_SHEET_BAT_DETAIL B
                                                   SET (VALID_PRICE,
                                                        ACCT_PRICE,
                                                        UPDATE_BY,
                                                        UPDATE_DATE) =
                                                          (SELECT D.VALID_PRICE, D.ACCT_PRICE, {1}, SYSDATE
                                                                            FROM PT_SHEET_DETAIL D
                                                                            WHERE B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND B.MASTER_ID = {0}
                                                                            AND D.MASTER_ID = {0}
                                                                            )
                                                                WHERE EXISTS (SELECT 1
                                                                            FROM PT_SHEET_DETAIL D
                                                                            WHERE B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND B.MASTER_ID = {0}
                                                                            AND D.MASTER_ID = {0}
                                                                            )  AND B.MASTER_ID = {0}";

        /// <summary>
        /// 更新批次商品记账价到批次商品明细
        /// </summary>
        public static string updateItBatItemAcctForPurchase = @"UPDATE IT_BAT_ITEM B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                     FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL D
                                                    WHERE     M.MASTER_ID = D.MASTER_ID
                                                          AND B.BAT_ID = D.BAT_ID
                                                          AND M.MASTER_ID = {0}
                                                          AND B.MASTER_ID = {0})
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                         FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL D
                                                        WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_ID = D.BAT_ID
                                                              AND M.MASTER_ID = {0}
                                                              AND B.MASTER_ID = {0})
                                               AND B.MASTER_ID = {0}";

        /// <summary>
        /// 更新批次商品记账价到批次商品流水
        /// </summary>
        public static string updateItBatFlowAcctForPurchase = @"UPDATE IT_BAT_FLOW B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                     FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL D
                                                    WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_FLOW_ID = D.FLOW_ID
                                                          AND M.MASTER_ID = {0}
                                                          AND B.MASTER_ID = {0})
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                         FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL D
                                                        WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_FLOW_ID = D.FLOW_ID
                                                              AND M.MASTER_ID = {0}
                                                              AND B.MASTER_ID = {0})
                                               AND B.MASTER_ID = {0}";

        /// <summary>
        /// 生成批次商品对象
        /// </summary>
        public static string insertPtSheetBatDetail = @"
                    INSERT INTO PT_SHEET_BAT_DETAIL
                            ( FLOW_ID ,
                              IO_TYPE ,
                              ORDER_ID ,
                              MASTER_ID ,
                              DETAIL_FLOW_ID ,
                              ITEM_ID ,
                              REAL_QTY ,
                              SEND_QTY ,
                              VALID_PRICE ,
                              ACCT_PRICE ,
                              PARENT_FLOW_ID ,
                              BAT_STOCK_ID ,
                              BAT_ID ,
                              BAT_CODE ,
                              MAKE_DATE ,
                              VALID_DATE ,
                              USE_ORDER ,
                              PARENT_BAT_ID ,
                              AUTO_BAT ,
                              MEMO ,
                              CREATE_BY ,
                              CREATE_DATE ,
                              UPDATE_BY ,
                              UPDATE_DATE
                              )
                    SELECT   S_PT_SHEET_BAT_DETAIL.NEXTVAL ,
                              {3} , -- IO_TYPE - numeric
                              1 , -- ORDER_ID - numeric --默认1对1
                              D.MASTER_ID , -- MASTER_ID - numeric
                              D.FLOW_ID , -- DETAIL_FLOW_ID - numeric
                              D.ITEM_ID , -- ITEM_ID - numeric
                              D.REAL_QTY , -- REAL_QTY - numeric
                              D.SEND_QTY , -- SEND_QTY - numeric
                              D.VALID_PRICE , -- VALID_PRICE - numeric
                              D.ACCT_PRICE , -- ACCT_PRICE - numeric
                              NULL , -- PARENT_FLOW_ID - numeric
                              0 , -- BAT_STOCK_ID - numeric
                              0 , -- BAT_ID - numeric
                              ' ' , -- BAT_CODE - varchar(100)
                              NULL , -- MAKE_DATE - datetime
                              NULL , -- VALID_DATE - datetime
                              {4} , -- USE_ORDER - numeric
                              0 , -- PARENT_BAT_ID - numeric
                              {2} , -- AUTO_BAT - numeric
                              NULL , -- MEMO - varchar(200)
                              {1} , -- CREATE_BY - numeric
                              SYSDATE , -- CREATE_DATE - datetime
                              {1} , -- UPDATE_BY - numeric
                              SYSDATE   -- UPDATE_DATE - datetime
                    FROM PT_SHEET_DETAIL D, BM_ITEM_INFO I
                    WHERE D.MASTER_ID = {0} AND D.ITEM_ID = I.ITEM_ID AND I.IS_BATCH = 1";

        /// <summary>
        /// 生成批次商品中间表
        /// </summary>
        public static string insertItBatItemForPurchase = @"INSERT INTO IT_BAT_ITEM
                                        ( BAT_ID ,
                                          BAT_CODE ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          VALID_PRICE ,
                                          ACCT_PRICE ,
                                          MAKE_DATE ,
                                          VALID_DATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_ITEM.NEXTVAL , -- BAT_ID - numeric
                                          M.SHEET_CODE || TO_CHAR (S_BAT_CODE.NEXTVAL), -- BAT_CODE - varchar(100) --批次号生成为单据号加6位顺序号，6位顺序号通过S_BAT_CODE实现
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                          M.MASTER_ID , -- MASTER_ID - numeric
                                          M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.VALID_PRICE , -- VALID_PRICE - numeric
                                          B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                          B.MAKE_DATE , -- MAKE_DATE - datetime
                                          B.VALID_DATE , -- VALID_DATE - datetime
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL B
                                WHERE M.MASTER_ID = B.MASTER_ID AND M.MASTER_ID = {0}";

        /// <summary>
        /// 更新采购订单批次商品详细表 BAT_ID,BAT_CODE
        /// </summary>
        public static string updatePtSheetBatDetailBat = @"
                            UPDATE PT_SHEET_BAT_DETAIL WSD
                               SET (BAT_ID,
                                    BAT_CODE,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_ID, IBS.BAT_CODE, {2}, SYSDATE
                                         FROM (SELECT BAT_ID, BAT_CODE, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_ITEM
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  BAT_ID ,
                                                BAT_CODE ,
                                                BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_ITEM
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1}) AND WSD.MASTER_ID = {1}";

        /// <summary>
        /// 更新采购订单批次商品详细表 bat_stock_id
        /// </summary>
        public static string updatePtSheetBatDetailBatStockId = @"
                            UPDATE PT_SHEET_BAT_DETAIL WSD
                               SET (BAT_STOCK_ID,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_STOCK_ID, {2}, SYSDATE
                                         FROM (SELECT FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_STOCK
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_STOCK
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1}) AND WSD.MASTER_ID = {1}";

        /// <summary>
        /// 生成 批次商品库存表
        /// </summary>
        public static string insertItBatStockForPurchase = @"
                            INSERT INTO IT_BAT_STOCK
                                        ( FLOW_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          REAL_ROUTE_QTY ,
                                          REAL_STOCK_QTY ,
                                          USE_ROUTE_QTY ,
                                          USE_STOCK_QTY ,
                                          LAST_USE_DATE ,
                                          USE_ORDER ,
                                          PARENT_BAT_ID ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_STOCK.NEXTVAL , -- FLOW_ID - numeric
                                          B.BAT_ID , -- BAT_ID - numeric
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                          M.MASTER_ID , -- MASTER_ID - numeric
                                          M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.REAL_QTY , -- REAL_ROUTE_QTY - numeric
                                          B.REAL_QTY , -- REAL_STOCK_QTY - numeric
                                          0 , -- USE_ROUTE_QTY - numeric
                                          0 , -- USE_STOCK_QTY - numeric
                                          NULL , -- LAST_USE_DATE - numeric
                                          B.USE_ORDER , -- USE_ORDER - numeric
                                          B.PARENT_BAT_ID , -- PARENT_BAT_ID - numeric
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM PT_SHEET_MASTER M, PT_SHEET_BAT_DETAIL B
                                WHERE M.MASTER_ID = B.MASTER_ID AND M.MASTER_ID = {0}";

        /// <summary>
        /// 生成 批次商品流水
        /// </summary>
        public static string insertItBatFlowForPurchase = @"
                            INSERT  INTO IT_BAT_FLOW
                                        ( FLOW_ID ,
                                          BAT_STOCK_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          IO_TYPE ,
                                          SALE_WAY ,
                                          OPER_BY ,
                                          OPER_DATE ,
                                          TARGET_ID ,
                                          D_STORAGE_ID ,
                                          PLACE_ID ,
                                          REAL_QTY ,
                                          PRICE ,
                                          ACCT_PRICE ,
                                          SALE_PRICE ,
                                          PRE_ROUTE_QTY ,
                                          PRE_STOCK_QTY ,
                                          ADJUST_QTY ,
                                          ADJUST_PRICE ,
                                          PURCHASE_TAX ,
                                          SALES_TAX ,
                                          SPEC ,
                                          RETURN_TYPE ,
                                          RETURN_RATE ,
                                          SUP_ID ,
                                          SUP_RATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                        SELECT  S_IT_BAT_FLOW.NEXTVAL , -- FLOW_ID - numeric
                                                B.BAT_STOCK_ID , -- BAT_STOCK_ID - numeric
                                                B.BAT_ID , -- BAT_ID - numeric
                                                B.ITEM_ID , -- ITEM_ID - numeric
                                                M.STORAGE_ID , -- STORAGE_ID - numeric
                                                M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                                M.MASTER_ID , -- MASTER_ID - numeric
                                                M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                                B.DETAIL_FLOW_ID , -- ITEM_FLOW_ID - numeric
                                                B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                                B.IO_TYPE , -- IO_TYPE - numeric
                                                NULL , -- SALE_WAY - numeric
                                                {1} , -- OPER_BY - numeric
                                                M.AUDIT_DATE , -- OPER_DATE - datetime
                                                M.TARGET_ID , -- TARGET_ID - numeric
                                                M.D_STORAGE_ID , -- D_STORAGE_ID - numeric
                                                D.PLACE_ID , -- BAT_CODE - varchar(100)
                                                B.REAL_QTY , -- REAL_QTY - numeric
                                                B.VALID_PRICE , -- PRICE - numeric
                                                B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                D.SALE_PRICE , -- SALE_PRICE - numeric
                                                0 , -- PRE_ROUTE_QTY - numeric
                                                0 , -- PRE_STOCK_QTY - numeric
                                                0 , -- ADJUST_QTY - numeric
                                                0 , -- ADJUST_PRICE - numeric
                                                D.PURCHASE_TAX , -- PURCHASE_TAX - numeric
                                                D.SALES_TAX , -- SALES_TAX - numeric
                                                D.SPEC , -- SPEC - numeric
                                                D.RETURN_TYPE , -- AVG_COST - numeric
                                                D.RETURN_RATE , -- AVG_COST - numeric
                                                D.SUP_ID , -- AVG_COST - numeric
                                                D.SUP_RATE , -- SUP_ID - numeric
                                                {1} , -- CREATE_BY - numeric
                                                SYSDATE , -- CREATE_DATE - datetime
                                                {1} , -- UPDATE_BY - numeric
                                                SYSDATE , -- UPDATE_DATE - datetime
                                                NULL  -- MEMO - varchar(200)
                                        FROM    PT_SHEET_MASTER M ,
                                                PT_SHEET_DETAIL D ,
                                                PT_SHEET_BAT_DETAIL B 
                                        WHERE   M.MASTER_ID = D.MASTER_ID
                                                AND D.FLOW_ID = B.DETAIL_FLOW_ID
                                                AND M.MASTER_ID = {0}
                                                AND B.MASTER_ID = {0}";


        /// <summary>
        ///  生成审批日志
        /// </summary>
        public static string insertYdSheetStatusLog = @"INSERT INTO PT_YD_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_PT_YD_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE)";

        /// <summary>
        ///  生成采购 审批日志
        /// </summary>
        public static string insertPtSheetStatusLog = @"INSERT INTO PT_SHEET_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_PT_SHEET_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";

        /// <summary>
        /// 采购单 根据商品 最大采购价、平均采购价 汇总，以用于采购入库单页面的展示
        /// </summary>
        public static string selectPtSheetDetail = @"SELECT ITEM_ID, MAX(VALID_PRICE) VALID_PRICE, SUM(REAL_QTY) REAL_QTY, SUM(SEND_QTY) SEND_QTY,
                                                            SUM(VALID_PRICE*REAL_QTY)/SUM(REAL_QTY) AVG_VALID_PRICE
                                                    FROM PT_SHEET_DETAIL 
                                                    WHERE MASTER_ID = {0} 
                                                    GROUP BY MASTER_ID,ITEM_ID";

        /// <summary>
        /// Posts a received purchase into `it_stock` for storage `:2`. Detail lines are first
        /// summed per item, with a weighted price. Lines of 10 at 5 and 30 at 7 give 40 at
        /// (50+210)/40 = 6.5. In Oracle the right side of SET sees the pre-update `stock_qty`. So
        /// stock 10 at cost 5 receiving 40 at 6.5 gives (50+260)/50 = 6.2. Zero or negative prior
        /// stock takes the incoming price instead. A missing row is inserted with both quantities
        /// set to the received amount. Bind slots are positional, so the storage id fills both `:2`
        /// and `:4`. An item whose lines sum to zero quantity makes the division raise an error.
        /// </summary>
        public static string mergeAuditPIAddStock = @" Merge Into it_stock its 
                                                      Using ( select a.item_id item_id, b.spec spec, a.real_qty real_qty,a.valid_price valid_price 
                                                             from (select master_id,item_id, sum(real_qty) real_qty,sum(valid_price*real_qty)/sum(real_qty) valid_price
                                                                   from pt_sheet_detail 
                                                                   where master_id = :1 group by master_id,item_id) a, 
                                                                   bm_item_info b           where a.item_id = b.item_id ) wsd  On ( its.item_id = wsd.item_id and its.storage_id = :2 )  When Matched Then       update set stock_qty = stock_qty + wsd.real_qty ,
                  route_qty = route_qty + wsd.real_qty ,
                  avg_cost = ( case sign(stock_qty-0) when 1 then (stock_qty* avg_cost + wsd.real_qty* wsd.valid_price)/(stock_qty+wsd.real_qty) when 0 then wsd.valid_price else wsd.valid_price end) ,
                  update_by = :3, update_date = sysdate  When Not Matched Then       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty, 0, wsd.real_qty, 0, wsd.valid_price, 0, :5,:6,sysdate)";

        /// <summary>
        /// 更新采购订单到 采购订单的成本价
        /// </summary>
        public static string updatePtCostPriceForInStock = @"update pt_sheet_detail wsd
                                                                set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost,:1,sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";
        /// <summary>
        /// 更新采购订单到 采购订单的成本价
        /// </summary>
        public static string updatePtCostPriceForOutStock = @"update pt_sheet_detail wsd
                                                                set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost,:1,sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";

        /// <summary>
        /// Takes a purchase return out of `it_stock` for storage `:2`, using the same per-item sum
        /// and weighted price as `mergeAuditPIAddStock`. On a match only `stock_qty` falls, and
        /// `route_qty` is left as it was. The new cost removes the returned value from the old
        /// stock value, using pre-update values. Stock 40 at 6.5 returning 10 at 5 gives
        /// (260-50)/30 = 7. When stock would reach zero or go below it, the returned price becomes
        /// the cost: stock 10 returning 10 gives 5. With no matching row, a row is inserted with
        /// `route_qty` 0 and `stock_qty` at minus the returned amount.
        /// </summary>
        public static string mergeAuditROMinusStock = @" Merge Into it_stock its 
                                                      Using ( select a.item_id item_id, b.spec spec, a.real_qty real_qty,a.valid_price valid_price 
                                                             from (select master_id,item_id, sum(real_qty) real_qty,sum(valid_price*real_qty)/sum(real_qty) valid_price
                                                                   from pt_sheet_detail 
                                                                   where master_id = :1 group by master_id,item_id) a, 
                                                                   bm_item_info b           where a.item_id = b.item_id ) wsd  On ( its.item_id = wsd.item_id and its.storage_id = :2 )  When Matched Then       update set stock_qty = stock_qty - wsd.real_qty ,                  avg_cost = ( case sign(stock_qty-wsd.real_qty) when 1 then (stock_qty* avg_cost - wsd.real_qty* wsd.valid_price)/(stock_qty-wsd.real_qty) when 0 then wsd.valid_price else wsd.valid_price end) ,                  update_by = :3, update_date = sysdate  When Not Matched Then       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost,large_avg_cost,create_by,update_by,update_date )       values ( S_IT_STOCK.nextval, wsd.item_id , :4, 0, 0, wsd.real_qty * -1 , 0, wsd.valid_price, 0,:5,:6,sysdate)";

        /// <summary>
        /// 插入库存流水 先建立临时数据表再连接查询
        /// </summary>
        public static string insertPtItFlowForPI = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,sale_price,
                                                                    avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,memo)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.place_id,A.PURCHASE_TAX ,A.SALES_TAX ,A.SPEC ,A.RETURN_TYPE ,A.RETURN_RATE ,A.SUP_ID ,A.SUP_RATE ,b.sale_price,
                                                                    c.avg_cost,c.large_avg_cost,a.valid_price,a.large_valid_price,
                                                                   d.target_id,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate,batch_code from pt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join pt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 插入库存流水 先建立临时数据表再连接查询
        /// </summary>
        public static string insertPtItFlowForPIMat = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,sale_price,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,memo,is_mat,mat_price)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.place_id,A.PURCHASE_TAX ,A.SALES_TAX ,A.SPEC ,A.RETURN_TYPE ,A.RETURN_RATE ,A.SUP_ID ,A.SUP_RATE ,b.sale_price,c.avg_cost,c.large_avg_cost,a.valid_price,a.large_valid_price,
                                                                   d.target_id,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate,batch_code,d.is_mat,a.valid_price from pt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join pt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";


        /// <summary>
        /// Writes one `it_flow` row per return detail line. The pre-quantity columns copy
        /// `it_stock` as it stands when this runs, so running it after `mergeAuditROMinusStock`
        /// records post-merge figures. The inner join to `it_stock` for storage `:4` skips any line
        /// whose item has no row there. Unlike `insertPtItFlowForPI`, `r_avg_cost` takes the line's
        /// own `avg_cost`, which `updatePtCostPriceForOutStock` fills from `it_stock`, rather than
        /// `valid_price`. No memo is written. The operator and operation date come from the
        /// master's `update_by` and `update_date`, while `:1` and `:2` set the creator and updater.
        /// </summary>
        public static string insertPtItFlowForRO = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,sale_price,
                                                                    avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.place_id,A.PURCHASE_TAX ,A.SALES_TAX ,A.SPEC ,A.RETURN_TYPE ,A.RETURN_RATE ,A.SUP_ID ,A.SUP_RATE ,b.sale_price,
                                                                    c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,
                                                                   d.target_id,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from pt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join pt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";
        /// <summary>
        /// 插入支付流水 先建立临时数据表再连接查询
        /// </summary>
        public static string insertPayFlowForPurchase = @" insert into ft_pay_gx_flow ( flow_id, sheet_master_id, sheet_code,sheet_type,org_id,acct_type, acct_date,sheet_amt,
                                                        should_amt,target_id,pay_way, create_by,update_by,update_date,voucher_id,voucher_code )
                                                select S_FT_PAY_GX_FLOW.nextval,master_id,sheet_code,sheet_type, :1 ,:2, acct_date,ACCT_AMT,ACCT_AMT, target_id,pay_way, :3,:4,sysdate,voucher_id,voucher_code from pt_sheet_master where master_id = :5 ";

        /// <summary>
        /// 查询订单详细 关联 商品资料表中的首次入库日期FIRST_IN_DATE
        /// </summary>
        public static string selectPtSheetDetailAndItemInDate = @"SELECT PSD.*, BII.FIRST_IN_DATE
                                                                      FROM PT_SHEET_DETAIL PSD, BM_ITEM_INFO BII
                                                                     WHERE PSD.ITEM_ID = BII.ITEM_ID
                                                                       AND PSD.MASTER_ID = {0}";

        /// <summary>
        /// 更新商品资料中首次入库日期
        /// </summary>
        public static string updateBmItemInfoForFirstInDate = @"UPDATE BM_ITEM_INFO SET FIRST_IN_DATE = TO_CHAR(SYSDATE,'YYYY-MM-DD'),UPDATE_DATE = SYSDATE WHERE ITEM_ID = {0}";

        /// <summary>
        /// 更新商品资料中最后入库日期
        /// </summary>
        public static string updateBmItemInfoForLastInDate = @"UPDATE BM_ITEM_INFO SET LAST_IN_DATE = TO_CHAR(SYSDATE,'YYYY-MM-DD'),UPDATE_DATE = SYSDATE WHERE ITEM_ID = {0}";

        /// <summary>
        /// 更新商品资料表中商品的入库价格
        /// </summary>
        public static string updateItemInPrice = @" Merge Into bm_item_info wsd  Using ( select a.item_id,a.valid_price,a.large_valid_price
            from pt_sheet_detail a
            where a.master_id = :1 ) wsdd  On ( wsd.item_id = wsdd.item_id)  When Matched Then       update set in_price = wsdd.valid_price ,
                  large_in_price = wsdd.large_valid_price ,
                  update_by = :2, update_date = sysdate ";
        /// <summary>
        /// 更新商品资料最后供应商
        /// </summary>
        public static string updateItemLastSupId = @" Merge Into bm_item_info wsd  Using ( select a.item_id,b.target_id
            from pt_sheet_detail a,pt_sheet_master b
           where a.master_id=b.master_id and a.master_id = :1 ) wsdd  On ( wsd.item_id = wsdd.item_id)  When Matched Then       update set last_sup_id = wsdd.target_id ,
                  update_by = :2, update_date = sysdate ";

        /// <summary>
        /// Records the detail lines of master `:3` whose item has never appeared in
        /// `pt_sheet_item_record` under any master, so an item is recorded for the first sheet that
        /// carries it. The NOT IN subquery sees the table as it was before this statement. Two
        /// lines of the same new item on one master are therefore both inserted. A later master
        /// with that item adds nothing. `detail_flow_id` keeps the detail line's `flow_id`. `:1`
        /// and `:2` are the creating and updating user, bound separately because slots are
        /// positional.
        /// </summary>
        public static string insertPtSheetItemRecord = @"insert into pt_sheet_item_record
                                                              (flow_id,
                                                               master_id,
                                                               detail_flow_id,
                                                               item_id,
                                                               real_qty,
                                                               create_by,
                                                               create_date,
                                                               update_by,
                                                               update_date)
                                                              select s_pt_sheet_item_record.nextval,
                                                                     master_id,
                                                                     flow_id,
                                                                     item_id,
                                                                     real_qty,
                                                                     :1,
                                                                     sysdate,
                                                                     :2,
                                                                     sysdate
                                                                from pt_sheet_detail d
                                                               where d.master_id = :3 
                                                                 and d.item_id not in
                                                                     (select distinct item_id from pt_sheet_item_record)";
        /// <summary>
        /// 更新订单 order_qty 已关联数量
        /// </summary>
        public static string updateVoucherPtOrderQty = @" Merge Into pt_sheet_detail wsd  Using ( select a.item_id item_id, a.real_qty real_qty,a.large_real_qty large_real_qty,parent_flow_id
            from pt_sheet_detail a
            where a.master_id = :1 ) wsdd  On ( wsd.flow_id = wsdd.parent_flow_id and wsd.master_id = :2 )  When Matched Then       update set order_qty = order_qty + wsdd.real_qty ,
                  large_order_qty = large_order_qty + wsdd.large_real_qty ,
                  update_by = :3, update_date = sysdate ";

        /// <summary>
        /// 更新采购订单主表 work_status 作业状态
        /// </summary>
        public static string updateVoucherPtSheetStatus = @" update pt_sheet_master wsm 
                                                                set work_status = case ( select count(*) from pt_sheet_detail wsd where wsd.real_qty > wsd.order_qty and wsd.master_id = :1 ) 
                                                                 when 0 then 2 else 1 end,  update_by = :2, update_date = sysdate  where wsm.master_id = :3 ";

        /// <summary>
        /// 删除原有 系统退货信息
        /// </summary>
        public static string deletePurchaseSheetRecord = @" delete from pt_sheet_record where master_id = :1 ";

        /// <summary>
        /// 保存系统退货数据
        /// </summary>
        public static string insertPurchaseSheetRecord = @"  insert into pt_sheet_record(flow_id,master_id,DETAIL_FLOW_ID,real_qty,large_real_qty,create_by,update_by,update_date,item_id)
                                                                 select s_pt_sheet_record.nextval,master_id,flow_id,real_qty,large_real_qty,:1,:2,sysdate,item_id
                                                                  from  pt_sheet_detail where master_id = :3";

        /// <summary>
        /// 删除系统退货时调整路由库存
        /// </summary>
        public static string mergePurchaseDelAddRouteStock = @" Merge Into it_stock its  Using ( select a.item_id item_id,a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price
           from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from pt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b
            where a.item_id = b.item_id ) wsd  On ( its.item_id = wsd.item_id and its.storage_id = :2 )  When Matched Then       update set route_qty = route_qty + wsd.real_qty ,
                  large_route_qty = large_route_qty + wsd.large_real_qty ,
                  update_by = :3, update_date = sysdate  When Not Matched Then       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty , wsd.large_real_qty , wsd.in_price, wsd.large_in_price , :5,:6,sysdate)";

        /// <summary>
        /// 保存系统退货时调整路由库存
        /// </summary>
        public static string mergePurchaseInsertRouteStock = @" Merge Into it_stock its  Using ( select a.item_id item_id, a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price
          from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from pt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b
           where a.item_id = b.item_id ) wsd  On ( its.item_id = wsd.item_id and its.storage_id = :2 )  When Matched Then       update set route_qty = route_qty - wsd.real_qty ,
                  large_route_qty = large_route_qty - wsd.large_real_qty ,
                  update_by = :3, update_date = sysdate  When Not Matched Then       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty * -1 , wsd.large_real_qty * -1 , wsd.in_price, wsd.large_in_price , :5,:6,sysdate)";

        /// <summary>
        /// 更新系统退货时调整路由库存
        /// </summary>
        public static string mergePurchaseUpdateRouteStock = @" Merge Into it_stock its  Using ( select item_id,sum(real_qty) real_qty,sum(large_real_qty) large_real_qty,max(in_price) in_price,max(large_in_price) large_in_price from 
                                                ( 
                                                    ( select a.item_id item_id , a.real_qty - b.real_qty real_qty, a.large_real_qty - b.large_real_qty large_real_qty, c.in_price in_price, c.large_in_price large_in_price 
                                                      from pt_sheet_detail a, pt_sheet_record b, bm_item_info c
                                                     where a.master_id = :1 and a.master_id = b.master_id and a.FLOW_ID = b.DETAIL_FLOW_ID  and a.real_qty <> b.real_qty and a.item_id = c.item_id  ) 
                                                 union all 
                                                    ( select a.item_id item_id,a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price 
                                                      from pt_sheet_detail a, bm_item_info b
                                                     where a.master_id = :2 and  a.item_id = b.item_id  and 
                                                           a.FLOW_ID not in ( select DETAIL_FLOW_ID from pt_sheet_record where master_id = :3 ) ) 
                                                  union all 
                                                    ( select a.item_id item_id,a.real_qty * -1 real_qty, a.large_real_qty * -1 large_real_qty, b.in_price in_price, b.large_in_price large_in_price 
                                                      from pt_sheet_record a, bm_item_info b
                                                     where a.item_id = b.item_id and a.master_id = :4 and 
                                                           a.DETAIL_FLOW_ID not in ( select FLOW_ID from pt_sheet_detail where master_id = :5 ) )
                                                 ) group by item_id ) wsd  On ( its.item_id = wsd.item_id and its.storage_id = :6 )  When Matched Then       update set route_qty = route_qty - wsd.real_qty ,
                  large_route_qty = large_route_qty - wsd.large_real_qty ,
                  update_by = :7, update_date = sysdate  When Not Matched Then       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )       values ( S_IT_STOCK.nextval, wsd.item_id , :8, wsd.real_qty * -1 , wsd.large_real_qty * -1 , wsd.in_price, wsd.large_in_price , :9,:10,sysdate)";

        /// <summary>
        /// 新增采购订单主表
        /// MASTER_ID,
        /// SHEET_CODE,
        /// SHEET_TYPE,
        /// IO_TYPE,
        /// STORAGE_ID,
        /// TARGET_ID,
        /// CREATE_ORG,
        /// CREATE_BY,
        /// CREATE_DATE,
        /// UPDATE_BY,
        /// UPDATE_DATE,
        /// SAVE_BY,
        /// SAVE_DATE,
        /// AUDIT_BY,
        /// AUDIT_DATE,
        /// OPER_STATUS,
        /// INIT_AUDIT_STATUS,
        /// INIT_AUDIT_BY,
        /// INIT_AUDIT_DATE,
        /// VALID_DATE,
        /// MEMO,
        /// OTHER1(厂家直发订单生成),
        /// NUM1
        /// </summary>
        public static string insertPtSheetMaster = @"INSERT INTO PT_SHEET_MASTER
                                                                  (MASTER_ID,
                                                                   SHEET_CODE,
                                                                   SHEET_TYPE,
                                                                   IO_TYPE,
                                                                   STORAGE_ID,
                                                                   TARGET_ID,
                                                                   CREATE_ORG,
                                                                   CREATE_BY,
                                                                   CREATE_DATE,
                                                                   UPDATE_BY,
                                                                   UPDATE_DATE,
                                                                   SAVE_BY,
                                                                   SAVE_DATE,
                                                                   AUDIT_BY,
                                                                   AUDIT_DATE,
                                                                   OPER_STATUS,
                                                                   INIT_AUDIT_STATUS,
                                                                   INIT_AUDIT_BY,
                                                                   INIT_AUDIT_DATE,
                                                                   VALID_DATE,
                                                                   MEMO,
                                                                   OTHER1,
                                                                   NUM1)
                                                                VALUES
                                                                  ({0},
                                                                   '{1}',
                                                                   {2},
                                                                   1,
                                                                   {3},
                                                                   {4},
                                                                   {5},
                                                                   {6},
                                                                   TO_DATE('{7}', 'YYYY-MM-DD HH24:MI:SS'),
                                                                   {6},
                                                                   TO_DATE('{7}', 'YYYY-MM-DD HH24:MI:SS'),
                                                                   {6},
                                                                   TO_DATE('{7}', 'YYYY-MM-DD HH24:MI:SS'),
                                                                   {6},
                                                                   TO_DATE('{7}', 'YYYY-MM-DD HH24:MI:SS'),
                                                                   2,
                                                                   1,
                                                                   {6},
                                                                   TO_DATE('{7}', 'YYYY-MM-DD HH24:MI:SS'),
                                                                   TRUNC(SYSDATE + 7),
                                                                   '{8}',
                                                                   '厂家直发订单生成',
                                                                   1)";

        /// <summary>
        /// Adds one line to a master made by `insertPtSheetMaster`: `{1}` must be that statement's
        /// `{0}`, such as a value from `selectPtSheetMasterID`. `{0}` is the line order, `{2}` the
        /// item and `{3}` the quantity. `{4}` and `{5}` are the original and effective prices, and
        /// `{8}` is the supplier. `{6}` is used as both creator and updater. `{7}` is one date-time
        /// text written to both date columns. `FLOW_ID` comes from `S_PT_SHEET_DETAIL`, so
        /// inserting the same values twice makes two lines. `OTHER1` gets the same fixed marker
        /// text as the master's `OTHER1`.
        /// </summary>
        public static string insertPtSheetDetail = @"INSERT INTO PT_SHEET_DETAIL
                                                                      (FLOW_ID,
                                                                       ORDER_ID,
                                                                       MASTER_ID,
                                                                       ITEM_ID,
                                                                       REAL_QTY,
                                                                       ORGI_PRICE,
                                                                       VALID_PRICE,
                                                                       CREATE_BY,
                                                                       CREATE_DATE,
                                                                       UPDATE_BY,
                                                                       UPDATE_DATE,
                                                                       SUP_ID,
                                                                       OTHER1)
                                                                    VALUES
                                                                      (S_PT_SHEET_DETAIL.NEXTVAL,
                                                                       {0},
                                                                       {1},
                                                                       {2},
                                                                       {3},
                                                                       {4},
                                                                       {5},
                                                                       {6},
                                                                       TO_DATE('{7}', 'YYYY-MM-DD HH24:MI;SS'),
                                                                       {6},
                                                                       TO_DATE('{7}', 'YYYY-MM-DD HH24:MI;SS'),
                                                                       {8},
                                                                       '厂家直发订单生成')";
    }
}
