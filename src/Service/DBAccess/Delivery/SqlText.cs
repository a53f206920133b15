/*
 * Holds Oracle SQL statement texts for sheet, stock and ledger processing as static string fields;
 * none of them runs anything by itself. Texts with {0}, {1}… placeholders must have their values
 * put into the string before execution. Texts with :1, :2… use positional bind variables supplied
 * by the caller. Many texts work in pairs that must run in order: one changes detail quantities
 * (CHECK_QTY, ORDER_QTY, TRANS_QTY, stock), and a later one re-derives a master status from those
 * quantities. The status becomes 2 when no detail row is still short, and 1 otherwise.
 */
using System.Linq;

namespace Soldafen.Service.DBAccess.Delivery
{
    /// <summary>
    /// Contains only static string fields, grouped by region, and no instance state or methods. The
    /// stock MERGE texts share one weighted-average rule on receipt. For example, with stock_qty 10
    /// at avg_cost 5 and 5 received at 8, the new avg_cost is (10*5 + 5*8)/(10+5) = 6. When
    /// stock_qty is zero or negative, the incoming price is used instead. On outbound MERGEs with
    /// no existing IT_STOCK row, a row is inserted with negative quantities. Log and flow inserts
    /// take their keys from Oracle sequences through NEXTVAL.
    /// </summary>
    public class SqlText
    {
        #region 验收单相关

        /// <summary>
        /// 查询对象
        /// </summary>
        public static string selectBmStorage = @"select * from bm_storage where storage_id = :1";

        /// <summary>
        /// 回更验收单表上的验收状态
        /// </summary>
        public static string updateDtSheetCheckStatus = @"UPDATE DT_SHEET_MASTER  
                                                            SET CHECK_STATUS = (CASE (SELECT COUNT(*) FROM DT_SHEET_DETAIL DSD WHERE DSD.REAL_QTY > DSD.CHECK_QTY AND DSD.MASTER_ID = {0}) 
                                                             WHEN 0 THEN 2 ELSE 1 END),
                                                             UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                            WHERE MASTER_ID = {0}";

        /// <summary>
        /// 更新验收表面上的数量和金额
        /// </summary>
        public static string updateDtSheetQtyAndAmt = @"UPDATE DT_SHEET_MASTER
                                                           SET SHEET_QTY    = NVL((SELECT SUM(REAL_QTY)
                                                                                    FROM DT_SHEET_DETAIL
                                                                                   WHERE MASTER_ID = {0}),
                                                                                  0),
                                                               SHEET_AMT    = NVL((SELECT SUM(REAL_QTY * VALID_PRICE)
                                                                                    FROM DT_SHEET_DETAIL
                                                                                   WHERE MASTER_ID = {0}),
                                                                                  0)
                                                         WHERE MASTER_ID = {0}";

        /// <summary>
        /// [验收入库单]修改后,将每个明细上的验收数量回更到验收明细的验收数量上
        /// </summary>
        public static string updateDtSheetCheckQty = @"UPDATE DT_SHEET_DETAIL A
                                                           SET A.CHECK_QTY   = NVL(A.CHECK_QTY, 0) +
                                                                               (SELECT B.REAL_QTY
                                                                                  FROM DT_SHEET_DETAIL B
                                                                                 WHERE B.MASTER_ID = {1}
                                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID),
                                                               A.UPDATE_BY   = {2},
                                                               A.UPDATE_DATE = SYSDATE
                                                         WHERE A.MASTER_ID = {0}
                                                           AND EXISTS (SELECT 1
                                                                  FROM DT_SHEET_DETAIL B
                                                                 WHERE B.MASTER_ID = {1}
                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID)";

        /// <summary>
        /// [修改后]修改时,修改验收明细的验收数量
        /// </summary>
        public static string updateDtSheetCheckQtyModify = @"UPDATE DT_SHEET_DETAIL A
                                                           SET A.CHECK_QTY   = NVL(A.CHECK_QTY, 0) -
                                                                               (SELECT B.REAL_QTY
                                                                                  FROM DT_SHEET_DETAIL B
                                                                                 WHERE B.MASTER_ID = {1}
                                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID),
                                                               A.UPDATE_BY   = {2},
                                                               A.UPDATE_DATE = SYSDATE
                                                         WHERE A.MASTER_ID = {0}
                                                           AND EXISTS (SELECT 1
                                                                  FROM DT_SHEET_DETAIL B
                                                                 WHERE B.MASTER_ID = {1}
                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID)";

        /// <summary>
        /// Subtracts each child row's REAL_QTY (child rows are in sheet {1}, with PARENT_FLOW_ID
        /// equal to this FLOW_ID) from CHECK_QTY on the rows of sheet {0}. It also stamps UPDATE_BY
        /// with {2}. This reverses updateDtSheetCheckQty, so running both with the same ids leaves
        /// CHECK_QTY as it was. For example, CHECK_QTY 10 with a child REAL_QTY of 4 becomes 6, and
        /// a NULL CHECK_QTY becomes -4 through NVL. The EXISTS clause leaves rows without a child
        /// untouched. More than one child per parent makes the scalar subquery fail. The text is
        /// identical to updateDtSheetCheckQtyModify.
        /// </summary>
        public static string updateDtSheetCheckQtyForBlank = @"UPDATE DT_SHEET_DETAIL A
                                                           SET A.CHECK_QTY   = NVL(A.CHECK_QTY, 0) -
                                                                               (SELECT B.REAL_QTY
                                                                                  FROM DT_SHEET_DETAIL B
                                                                                 WHERE B.MASTER_ID = {1}
                                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID),
                                                               A.UPDATE_BY   = {2},
                                                               A.UPDATE_DATE = SYSDATE
                                                         WHERE A.MASTER_ID = {0}
                                                           AND EXISTS (SELECT 1
                                                                  FROM DT_SHEET_DETAIL B
                                                                 WHERE B.MASTER_ID = {1}
                                                                   AND B.PARENT_FLOW_ID = A.FLOW_ID)";

        /// <summary>
        /// 插入验收表状态变化记录
        /// </summary>
        public static string insertDtSheetStatusLog = @"INSERT INTO DT_SHEET_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_DT_SHEET_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// 插入验收表状态变化记录
        /// </summary>
        public static string insertDtSheetStatusLogEx = @"INSERT INTO DT_SHEET_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,OTHER1)
                                                        VALUES(S_DT_SHEET_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE,:6)";

        /// <summary>
        /// 插入装配表状态变化记录
        /// </summary>
        public static string insertDtPrepareStatusLog = @"INSERT INTO DT_PREPARE_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_DT_PREPARE_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";

        /// <summary>
        /// 查询单据明细信息
        /// </summary>
        public static string selectDtSheetDetail = @"SELECT ITEM_CODE, MAX(VALID_PRICE) VALID_PRICE, SUM(REAL_QTY) REAL_QTY, SUM(SEND_QTY) SEND_QTY, 
                                                            SUM(VALID_PRICE*REAL_QTY)/SUM(REAL_QTY) AVG_VALID_PRICE
                                                    FROM DT_SHEET_DETAIL 
                                                    WHERE MASTER_ID = {0}
                                                    GROUP BY MASTER_ID,ITEM_CODE";


        #endregion

        #region 交货单相关
        /// <summary>
        /// [交货单出库单]修改后,修改对象出库单的已交数量
        /// </summary>
        public static string updateVoucherDtOrderQty = @" 
                                                        Merge Into DT_SHEET_DETAIL dsd
                                                        Using ( SELECT PARENT_FLOW_ID,REAL_QTY FROM DT_SHEET_DETAIL WHERE MASTER_ID = {0} ) dsdVou 
                                                        On (dsd.FLOW_ID = dsdVou.PARENT_FLOW_ID)
                                                        When Matched Then
                                                        update set dsd.ORDER_QTY = dsd.ORDER_QTY + dsdVou.REAL_QTY,
                                                        UPDATE_BY = {2},
                                                        UPDATE_DATE = SYSDATE
                                                        where  dsd.MASTER_ID= {1} ";

        /// <summary>
        /// [交货单入库通知单]修改后,修改对象通知单的订单状态
        /// </summary>
        public static string updateVoucherDtInSheetStatus = @"UPDATE DT_SHEET_MASTER  
                                                             set work_status = case ( select count(*) from dt_sheet_detail wsd where wsd.real_qty > wsd.order_qty and wsd.master_id ={0} ) 
                                                                 when 0 then 2 else 1 end, UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                             WHERE MASTER_ID = {0}";

        /// <summary>
        /// [交货单入库通知单]修改后,修改对象入库通知单的订单状态
        /// </summary>
        public static string updateVoucherDtInSheetStatusForSr = @"UPDATE DT_SHEET_MASTER  
                                                             set work_status = 2,UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                             WHERE MASTER_ID = {0}";

        /// <summary>
        /// [交货单验收单]修改后,修改对象验收单的订单状态
        /// </summary>
        public static string UpdateVoucherDcSheetStatus = @"
                                                            UPDATE DT_SHEET_MASTER SET WORK_STATUS= 2,
                                                            UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                            WHERE MASTER_ID IN (SELECT DC_MASTER_ID FROM DT_SHEET_DC_DTL WHERE MASTER_ID={0})";
        #endregion

        #region 分店调拨

        /// <summary>
        /// [交货单出库单]修改后,修改对象出库单的订单状态
        /// </summary>
        public static string updateVoucherDtSheetStatus = @"UPDATE DT_SHEET_MASTER  
                                                            SET WORK_STATUS = (CASE (SELECT COUNT(*) FROM DT_SHEET_DETAIL DSD WHERE DSD.REAL_QTY > DSD.ORDER_QTY AND DSD.MASTER_ID = {0} ) 
                                                             WHEN 0 THEN 2 ELSE 1 END), UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                            WHERE MASTER_ID = {0}";
        #endregion

        #region 盘点审核
        /// <summary>
        /// [盘点审核单]盘点审核单审核表示后,后添加库存
        /// </summary>
        public static string mergeAuditDIAddStock = @"MERGE INTO IT_STOCK ITS
                                                        USING (SELECT {0} STORAGE_ID, {1} ITEM_ID FROM DUAL) SRC
                                                        ON (ITS.STORAGE_ID = SRC.STORAGE_ID AND ITS.ITEM_ID = SRC.ITEM_ID)
                                                        WHEN MATCHED THEN
	                                                        UPDATE SET
		                                                        STOCK_QTY = STOCK_QTY + ({2} - {5}),
		                                                        AVG_COST = (CASE SIGN(STOCK_QTY-0) WHEN 1 THEN (STOCK_QTY * AVG_COST + ({2} - {5}) * {3})/(STOCK_QTY + ({2} - {5})) WHEN 0 THEN {3} ELSE {3} END), 
		                                                        UPDATE_BY = {4},
		                                                        UPDATE_DATE = SYSDATE
                                                        WHEN NOT MATCHED THEN
	                                                        INSERT (STORAGE_ID,ITEM_ID,STOCK_QTY,AVG_COST,CREATE_DATE,CREATE_BY,UPDATE_DATE,UPDATE_BY)
	                                                        VALUES({0},{1},{2} - {5},{3},SYSDATE,{4},SYSDATE,{4})";

        /// <summary>
        /// [盘点单]审核后插入库存流水(差异数量)
        /// </summary>
        public static string insertDtDiItFlow = @"INSERT INTO IT_FLOW (MASTER_ID,SHEET_CODE,SHEET_TYPE,IO_TYPE,OPER_BY,OPER_DATE,ITEM_FLOW_ID,ITEM_ID,STORAGE_ID,
	                                                    REAL_QTY,PRICE,SPEC,AVG_COST,
	                                                    TARGET_ID,PRE_ROUTE_QTY,PRE_STOCK_QTY,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                SELECT A.MASTER_ID,D.SHEET_CODE,D.SHEET_TYPE,D.IO_TYPE,D.UPDATE_BY,D.UPDATE_DATE,A.FLOW_ID,A.ITEM_ID,D.STORAGE_ID,
	                                                    A.REAL_QTY - A.SEND_QTY,A.VALID_PRICE,A.SPEC,A.VALID_PRICE,
	                                                    D.TARGET_ID,C.ROUTE_QTY,C.STOCK_QTY,{2},SYSDATE,{2},SYSDATE 
                                                FROM DT_SHEET_DETAIL A
                                                JOIN BM_ITEM_INFO B ON A.ITEM_ID = B.ITEM_ID
                                                JOIN IT_STOCK C ON A.ITEM_ID = C.ITEM_ID 
                                                JOIN DT_SHEET_MASTER D ON A.MASTER_ID = D.MASTER_ID
                                                WHERE A.MASTER_ID = {0} AND C.STORAGE_ID = {1} ";

        /// <summary>
        /// [盘点单]审核后插入PDA库存流水
        /// </summary>
        public static string insertDtDoItFlow = @"insert into t_im_flow(voucher_no,oper_date,item_no,real_qty,price,cost_price,sheet_amt,
			                                                    branch_no,trans_no,db_no,oper_id,pre_qnty,acc_date)
                                                    select dsm.sheet_code,SYSDATE,dsd.item_code,dsd.real_qty,dsd.valid_price,tbs.avg_cost,
	                                                    dsd.real_qty * dsd.valid_price,dsm.branch_code,'PD','-','ROOT',tbs.stock_qty,SYSDATE
                                                    from dt_sheet_detail dsd,
		                                                    dt_sheet_master dsm,
		                                                    t_im_branch_stock tbs
                                                    where dsd.master_id = dsm.master_id
                                                    and dsd.item_code = tbs.item_no
                                                    and dsd.master_id = {0} and tbs.branch_no = '{1}'";

        #endregion

        #region 交货单出库单生成预配单
        /// <summary>
        /// 更新采购通知单上的已转化成预配单数量
        /// </summary>
        public static string updateVoucherPtOrderQtyForDt = @"MERGE INTO PT_SHEET_DETAIL PTD
                                                        USING (SELECT PARENT_FLOW_ID,REAL_QTY FROM DT_SHEET_DETAIL WHERE MASTER_ID = {0}) PSD
                                                        ON (PTD.FLOW_ID = PSD.PARENT_FLOW_ID)
                                                        WHEN MATCHED THEN
                                                        UPDATE SET PTD.ORDER_QTY = PTD.ORDER_QTY + PSD.REAL_QTY,
                                                            PTD.UPDATE_BY = {2},
		                                                    PTD.UPDATE_DATE = SYSDATE
                                                        WHERE PTD.MASTER_ID = {1} ";

        /// <summary>
        /// 更新采购通知单的在转化成预配单状态
        /// </summary>
        public static string updateVoucherPtSheetStatusForDt = @"UPDATE PT_SHEET_MASTER  
                                                            SET WORK_STATUS = (CASE (SELECT COUNT(*) FROM PT_SHEET_DETAIL PSD WHERE PSD.REAL_QTY > PSD.ORDER_QTY AND PSD.MASTER_ID = {0} ) 
                                                             WHEN 0 THEN 2 ELSE 1 END), UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                            WHERE MASTER_ID = {0}";
        #endregion

        #region 调差单
        /// <summary>
        /// 查询调差单
        /// </summary>
        public static string selectDtDiffMaster = @" select * from dt_Diff_master where master_id={0}";
        /// <summary>
        /// 查询调差单原单仓库
        /// </summary>
        public static string selectDiVoucherStorage = @"select storage_id from dt_sheet_master where master_id={0}";
        /// <summary>
        /// 更新调差单状态
        /// </summary>
        public static string updateDiffMaster = @"   update dt_diff_master set OPER_STATUS = 2,
                                                    audit_by=update_by,audit_date=update_date,d_storage_id={1}
                                                    where master_id={0}";
        /// <summary>
        /// 查询序列
        /// </summary>
        public static string selectDtDiffMasterID = @" select s_dt_Diff_master.Nextval MasterId from dual";
        /// <summary>
        /// 查询明细条数
        /// </summary>
        public static string selectDiffCount = @"
                                                select count(*) cnt from 
                                                (
                                                select DSD.item_id, (DSD.ORDER_QTY -DSD.REAL_QTY)  REAL_QTY,
                                                DSD.VALID_PRICE, DSD.SPEC,DSD.TAX,dsd.sale_price
                                                from dt_sheet_detail DSD 
                                                where (DSD.ORDER_QTY -DSD.REAL_QTY)<>0
                                                AND master_id=:1
                                                UNION 
                                                select DSD.item_id, -1*DSD.REAL_QTY  REAL_QTY,
                                                DSD.VALID_PRICE, DSD.SPEC,DSD.TAX,dsd.sale_price
                                                from dt_sheet_detail DSD 
                                                where 
                                                DSD.item_id NOT IN (SELECT ITEM_ID FROM dt_sheet_detail WHERE MASTER_ID=:2) 
                                                AND DSD.REAL_QTY<>0
                                                AND DSD.master_id=:3
                                                ) UnionDtl";
        /// <summary>
        /// 插入主表
        /// </summary>
        public static string convertDiToDiffMaster = @"
                                                        insert into dt_diff_master
                                                        (master_id, sheet_code, sheet_type,  encrypt_code,
                                                        org_id, d_org_id, storage_id, 
                                                        voucher_type, voucher_id, voucher_code, target_id, 
                                                        create_org, create_by, create_date,update_by,update_date,
                                                        oper_status,work_status,order_amt,sheet_qty, sheet_amt
                                                        )
                                                        select :1, :2, :3,  dt.encrypt_code,
                                                        vdt.d_storage_id,dt.d_storage_id,dt.storage_id,10061026,:4 ,:5, dt.storage_id,
                                                        vdt.d_storage_id,:6,sysdate,:7,sysdate,
                                                        0,0,0,0,0
                                                        from dt_sheet_master dt,dt_sheet_master vdt
                                                        where dt.voucher_id=vdt.master_id
                                                        and  dt.master_id=:8";
        /// <summary>
        /// 插入明细表
        /// </summary>
        public static string convertDiToDiffDetail = @"
                                                         insert into dt_diff_detail
                                                          (flow_id, order_id, master_id, in_org_id, item_id, io_type,  
                                                          orgi_qty, large_orgi_qty, real_qty,out_org_qty, large_real_qty, orgi_price, large_orgi_price,
                                                            valid_price, large_valid_price, sale_price, large_sale_price,v_avg_cost,  
                                                            tax, spec, create_by, create_date, update_by, update_date
                                                           )
                                                        select s_dt_diff_detail.nextval,rownum,:1,
                                                        (select d_storage_id from dt_sheet_master where master_id=:2) in_org_id,
                                                        item_id,
                                                        case when REAL_QTY>0 then 0 else 1 end io_type,
                                                        abs(REAL_QTY) orgi_qty,
                                                        abs(SPEC*REAL_QTY) large_orgi_qty,
                                                        abs(REAL_QTY) real,
                                                        abs(REAL_QTY) out_org_qty,
                                                        abs(SPEC*REAL_QTY) large_real_qty,
                                                        abs(VALID_PRICE) orgi_price,
                                                        abs(SPEC*VALID_PRICE) large_orgi_price,
                                                        abs(VALID_PRICE) valid_price,
                                                        abs(SPEC*VALID_PRICE) large_valid_price,
                                                        sale_price sale_price,
                                                        abs(SPEC*sale_price) large_sale_price,v_avg_cost,
                                                         tax, spec,:3,sysdate,:4,sysdate
                                                          from 
                                                        (
                                                        select DSD.item_id, (DSD.ORDER_QTY -DSD.REAL_QTY)  REAL_QTY,
                                                        DSD.VALID_PRICE, DSD.SPEC,DSD.TAX,dsd.sale_price,dsd.v_avg_cost
                                                        from dt_sheet_detail DSD 
                                                        where (DSD.ORDER_QTY -DSD.REAL_QTY)<>0
                                                        AND master_id=:5
                                                        UNION 
                                                        select DSD.item_id, DSD.REAL_QTY  REAL_QTY,
                                                        DSD.VALID_PRICE, DSD.SPEC,DSD.TAX,dsd.sale_price,dsd.v_avg_cost
                                                        from dt_sheet_detail DSD 
                                                        where 
                                                        DSD.item_id NOT IN (SELECT ITEM_ID FROM dt_sheet_detail WHERE MASTER_ID=:6)
                                                        AND DSD.REAL_QTY<>0
                                                        AND DSD.master_id=:7
                                                        ) UnionDtl";
        /// <summary>
        /// 插入调差单流水
        /// </summary>
        public static string insertDdSheetStatusLog = @"INSERT INTO DT_DIFF_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_DT_DIFF_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        /// <summary>
        /// 调差单出库调整库存
        /// </summary>
        public static string mergeStorageForDiffOutInOrg = @" Merge Into it_stock its
                                                              Using (
                                                           select a.item_id item_id,d.spec,a.in_org_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.v_avg_cost valid_price, 
                                                                a.v_avg_cost large_valid_price 
                                                           from dt_diff_detail a, dt_diff_master b,v_storage_cost_price c ,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and b.storage_id = c.storage_id 
                                                            and a.item_id = c.item_id 
                                                            and c.item_id = d.item_id 
                                                            and a.io_type=0
                                                            and a.master_id = :1 
                                                            and a.in_org_qty>0) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty - isd.real_qty , 
                                                                 large_stock_qty = large_stock_qty - isd.large_real_qty , 
                                                                 route_qty = route_qty - isd.real_qty , 
                                                                 large_route_qty = (large_route_qty - isd.large_real_qty) , 
                                                                 avg_cost = ( case sign(stock_qty-isd.real_qty) when 1 then 
                                                                   (stock_qty * avg_cost - isd.real_qty * isd.valid_price)/(stock_qty - isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) , 
                                                                 large_avg_cost = ( case sign(stock_qty-isd.real_qty) when 1 then 
                                                                   (stock_qty * avg_cost - isd.real_qty * isd.valid_price)/(stock_qty - isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) * isd.spec , 
                                                                 update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, 
                                                                               isd.item_id , :4,-1* isd.real_qty , -1* isd.large_real_qty , 
                                                                               -1* isd.real_qty , -1* isd.large_real_qty , 
                                                                               isd.valid_price, isd.large_valid_price, 
                                                                               :5,:6,sysdate)";
        /// <summary>
        /// 调差单出库调整库存
        /// </summary>
        public static string mergeStorageForDiffOutOutOrg = @" Merge Into it_stock its
                                                              Using (
                                                           select a.item_id item_id,d.spec,a.out_org_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.v_avg_cost valid_price, 
                                                                a.v_avg_cost large_valid_price 
                                                           from dt_diff_detail a, dt_diff_master b,v_storage_cost_price c ,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and b.storage_id = c.storage_id 
                                                            and a.item_id = c.item_id 
                                                            and c.item_id = d.item_id 
                                                            and a.io_type=0
                                                            and a.master_id = :1 
                                                            and a.out_org_qty>0) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty - isd.real_qty , 
                                                                 large_stock_qty = large_stock_qty - isd.large_real_qty , 
                                                                 route_qty = route_qty - isd.real_qty , 
                                                                 large_route_qty = (large_route_qty - isd.large_real_qty) , 
                                                                 avg_cost = ( case sign(stock_qty-isd.real_qty) when 1 then 
                                                                   (stock_qty * avg_cost - isd.real_qty * isd.valid_price)/(stock_qty - isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) , 
                                                                 large_avg_cost = ( case sign(stock_qty-isd.real_qty) when 1 then 
                                                                   (stock_qty * avg_cost - isd.real_qty * isd.valid_price)/(stock_qty - isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) * isd.spec , 
                                                                 update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, 
                                                                               isd.item_id , :4, -1* isd.real_qty , -1* isd.large_real_qty , 
                                                                               -1*isd.real_qty , -1*isd.large_real_qty , 
                                                                               isd.valid_price, isd.large_valid_price, 
                                                                               :5,:6,sysdate)";
        /// <summary>
        /// 调差单入库调整库存
        /// </summary>
        public static string mergeStorageForDiffInInOrg = @" Merge Into it_stock its
                                                              Using (
                                                           select a.item_id item_id,d.spec,a.in_org_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.v_avg_cost valid_price, 
                                                                a.large_v_avg_cost large_valid_price 
                                                           from dt_diff_detail a, dt_diff_master b,v_storage_cost_price c ,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and b.storage_id = c.storage_id 
                                                            and a.item_id = c.item_id 
                                                            and c.item_id = d.item_id 
                                                            and a.io_type=1
                                                            and a.master_id = :1 
                                                            and a.in_org_qty>0) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty + isd.real_qty , 
                                                                 large_stock_qty = large_stock_qty + isd.large_real_qty , 
                                                                 route_qty = route_qty + isd.real_qty , 
                                                                 large_route_qty = (large_route_qty + isd.large_real_qty) , 
                                                                 avg_cost = ( case sign(stock_qty-0) when 1 then 
                                                                   (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) , 
                                                                 large_avg_cost = ( case sign(stock_qty-0) when 1 then 
                                                                   (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) * isd.spec , 
                                                                 update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, 
                                                                               isd.item_id , :4, isd.real_qty , isd.large_real_qty , 
                                                                               isd.real_qty , isd.large_real_qty , 
                                                                               isd.valid_price, isd.large_valid_price, 
                                                                               :5,:6,sysdate)";
        /// <summary>
        /// 调差单入库调整库存
        /// </summary>
        public static string mergeStorageForDiffInOutOrg = @" Merge Into it_stock its
                                                              Using (
                                                           select a.item_id item_id,d.spec,a.out_org_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.v_avg_cost valid_price, 
                                                                a.large_v_avg_cost large_valid_price 
                                                           from dt_diff_detail a, dt_diff_master b,v_storage_cost_price c ,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and b.storage_id = c.storage_id 
                                                            and a.item_id = c.item_id 
                                                            and c.item_id = d.item_id 
                                                            and a.io_type=1
                                                            and a.master_id = :1 and a.out_org_qty>0) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty + isd.real_qty , 
                                                                 large_stock_qty = large_stock_qty + isd.large_real_qty , 
                                                                 route_qty = route_qty + isd.real_qty , 
                                                                 large_route_qty = (large_route_qty + isd.large_real_qty) , 
                                                                 avg_cost = ( case sign(stock_qty-0) when 1 then 
                                                                   (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) , 
                                                                 large_avg_cost = ( case sign(stock_qty-0) when 1 then 
                                                                   (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) * isd.spec , 
                                                                 update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, 
                                                                               isd.item_id , :4, isd.real_qty , isd.large_real_qty , 
                                                                               isd.real_qty , isd.large_real_qty , 
                                                                               isd.valid_price, isd.large_valid_price, 
                                                                               :5,:6,sysdate)";
        /// <summary>
        /// 跟新明细表成本价
        /// </summary>
        public static string updateSheetCostPriceForDiffSheet = @" update Dt_diff_detail wsd
                                                          set (avg_cost,large_avg_cost) = 
                                                              (select its.avg_cost, its.large_avg_cost  
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :1) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2 )
                                                            and wsd.master_id = :3 
                                                            and wsd.in_org_id = :4";
        /// <summary>
        /// 插入出入库流水
        /// </summary>
        public static string insertItFlowDiffSheetInOrg = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,target_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,a.io_type,d.update_by,d.update_date,a.item_id,c.storage_id,c.storage_id,
                                                                   a.in_org_qty real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from dt_diff_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join dt_diff_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 
                                                                   and a.in_org_qty>0";
        /// <summary>
        /// 插入出入库流水
        /// </summary>
        public static string insertItFlowDiffSheetOutOrg = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,target_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,a.io_type,d.update_by,d.update_date,a.item_id,c.storage_id,c.storage_id,
                                                                   a.out_org_qty real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from dt_diff_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join dt_diff_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 
                                                                   and a.out_org_qty>0";
        /// <summary>
        /// 修改主表数量金额
        /// </summary>
        public static string updateDiffSheetQtyAmt = @"update dt_diff_master set sheet_qty=(select sum(real_qty) from dt_diff_detail where master_id=dt_diff_master.master_id),sheet_amt=
                                                        (select sum(real_qty*valid_price) from dt_diff_detail where master_id=dt_diff_master.master_id)
                                                        where master_id=:1";
        #endregion

        #region 入柜

         /// <summary>
        /// 插入入柜表状态变化记录
        /// </summary>
        public static string insertDtAnnounceStatusLog = @"INSERT INTO DT_ANNOUNCE_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_DT_ANNOUNCE_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        #endregion

        #region 交货单
        /// <summary>
        /// 双店交货单确认发货
        /// </summary>
        public static string mergeStorageForDtDS = @" Merge Into it_stock its
                                                              Using (
                                                            select a.item_id item_id,d.spec,a.real_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.valid_price valid_price, 
                                                                a.large_valid_price large_valid_price 
                                                           from dt_sheet_detail a, dt_sheet_master b,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and a.item_id = d.item_id 
                                                            and a.master_id = :1 ) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty - isd.real_qty , 
                                                                 route_qty = route_qty - isd.real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, isd.item_id , :4, 
                                                                               -1 * isd.real_qty , 0 , -1 * isd.real_qty , 0 , 
                                                                               isd.valid_price, 0, :5,:6,sysdate)";

        /// <summary>
        /// 双店交货单(台账)确认发货
        /// </summary>
        public static string mergeStorageForDtDSByTermianl = @" Merge Into it_stock its
                                                              Using (
                                                            select a.item_id item_id,d.spec,a.real_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.valid_price valid_price, 
                                                                a.large_valid_price large_valid_price
                                                           from dt_sheet_detail a, dt_sheet_master b,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and a.item_id = d.item_id 
                                                            and a.master_id = :1 ) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty + isd.real_qty , 
                                                                 route_qty = route_qty + isd.real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, isd.item_id , :4, 
                                                                               isd.real_qty , 0 , isd.real_qty , 0 , 
                                                                               isd.valid_price, 0, :5,:6,sysdate)";
        /// <summary>
        /// 提交后调库存
        /// </summary>
        public static string mergeStorageForDtOut = @" Merge Into it_stock its
                                                              Using (
                                                            select a.item_id item_id,d.spec,a.real_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.valid_price valid_price, 
                                                                a.large_valid_price large_valid_price
                                                           from dt_sheet_detail a, dt_sheet_master b,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and a.item_id = d.item_id 
                                                            and a.master_id = :1 ) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty - isd.real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, isd.item_id , :4, 
                                                                              -1 * isd.real_qty , 0 , -1 * isd.real_qty , 0 , 
                                                                               isd.valid_price, 0, :5,:6,sysdate)";
        /// <summary>
        /// 交货单交货入库
        /// </summary>
        public static string insertItTransFlowOrg = @"INSERT INTO IT_TRANS_FLOW(FLOW_ID,ORG_ID,ITEM_ID,IO_TYPE,REAL_QTY,MASTER_ID,SHEET_CODE,SHEET_TYPE,ITEM_FLOW_ID,V_ORG_ID,VOUCHER_CODE,MEMO,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_IT_TRANS_FLOW.NEXTVAL, 
                                                                dsm.d_storage_id org_id,
                                                                  dsd.item_id,:1,
                                                                  dsd.real_qty - dsd.order_qty,
                                                                    dsm.MASTER_ID,dsm.SHEET_CODE,dsm.SHEET_TYPE,dsd.flow_id,
                                                                    (select org_id from bm_storage where storage_id = dsm.storage_id),dsm.VOUCHER_CODE,:2,:3,:4,SYSDATE,SYSDATE 
                                                             from dt_sheet_master dsm, dt_sheet_detail dsd,bm_item_info bii
                                                            where dsm.master_id = dsd.master_id
                                                              and dsd.item_id = bii.item_id 
                                                              and dsm.master_id = :5
                                                              and dsm.sheet_type = :6
                                                              and oper_status = :7
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0";

        /// <summary>
        /// 交货单交货入库
        /// </summary>
        public static string mergeItTransOrg = @"merge into it_trans its
                                                    using (select dsm.d_storage_id org_id,
                                                                  dsd.item_id,
                                                                  nvl(bii.in_price, 0) in_price,
                                                                  nvl(bii.sale_price, 0) sale_price,
                                                                  nvl(bii.stand_price, 0) stand_price,
                                                                  sum(dsd.real_qty - dsd.order_qty) trans_qty
                                                             from dt_sheet_master dsm, dt_sheet_detail dsd, bm_item_info bii
                                                            where dsm.master_id = dsd.master_id
                                                              and dsd.item_id = bii.item_id 
                                                              and dsm.master_id = :1
                                                              and dsm.sheet_type = :2
                                                              and oper_status = 2
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0
                                                            group by dsm.d_storage_id,
                                                                     dsd.item_id,
                                                                     bii.in_price,
                                                                     bii.sale_price,
                                                                     bii.stand_price) isd
                                                    on (its.org_id = isd.org_id and its.item_id = isd.item_id and its.org_id = :3)
                                                    when matched then
                                                      update
                                                         set its.real_qty    = its.real_qty + isd.trans_qty,
                                                             its.update_by   = :4,
                                                             its.update_date = sysdate
                                                    when not matched then
                                                      insert
                                                        (flow_id,
                                                         org_id,
                                                         item_id,
                                                         real_qty,
                                                         in_price,
                                                         sale_price,
                                                         stand_price,
                                                         create_by,
                                                         create_date,
                                                         update_by,
                                                         update_date)
                                                      values
                                                        (s_it_trans.nextval,
                                                         isd.org_id,
                                                         isd.item_id,
                                                         isd.trans_qty,
                                                         isd.in_price,
                                                         isd.sale_price,
                                                         isd.stand_price,
                                                         :5,
                                                         sysdate,
                                                         :6,
                                                         sysdate)";

        /// <summary>
        /// 交货单更新最后交易
        /// </summary>
        public static string mergeDtSheetLastRec = @"MERGE INTO DT_SHEET_LAST_REC R
                                                        USING (SELECT DSM.D_STORAGE_ID ORG_ID,
                                                                      DSD.ITEM_ID,
                                                                      DSD.VALID_PRICE,
                                                                      DSD.SALE_PRICE,
                                                                      BII.TRANS_PRICE
                                                                 FROM DT_SHEET_DETAIL DSD, DT_SHEET_MASTER DSM, BM_ITEM_INFO BII
                                                                WHERE DSD.MASTER_ID = DSM.MASTER_ID
                                                                  AND DSD.ITEM_ID = BII.ITEM_ID
                                                                  AND DSM.MASTER_ID = :1) WSD
                                                        ON (R.ORG_ID = WSD.ORG_ID AND R.ITEM_ID = WSD.ITEM_ID)
                                                        WHEN MATCHED THEN
                                                          UPDATE
                                                             SET R.VALID_PRICE = WSD.VALID_PRICE,
                                                                 R.SALE_PRICE  = WSD.SALE_PRICE,
                                                                 R.TRANS_PRICE = WSD.TRANS_PRICE,
                                                                 R.UPDATE_BY   = :2,
                                                                 R.UPDATE_DATE = SYSDATE
                                                        WHEN NOT MATCHED THEN
                                                          INSERT
                                                            (FLOW_ID,
                                                             ORG_ID,
                                                             ITEM_ID,
                                                             VALID_PRICE,
                                                             SALE_PRICE,
                                                             TRANS_PRICE,
                                                             CREATE_BY,
                                                             CREATE_DATE,
                                                             UPDATE_BY,
                                                             UPDATE_DATE)
                                                          VALUES
                                                            (S_DT_SHEET_LAST_REC.NEXTVAL,
                                                             WSD.ORG_ID,
                                                             WSD.ITEM_ID,
                                                             WSD.VALID_PRICE,
                                                             WSD.SALE_PRICE,
                                                             WSD.TRANS_PRICE,
                                                             :3,
                                                             SYSDATE,
                                                             :4,
                                                             SYSDATE)";

        /// <summary>
        /// 更新交货单的修改数量
        /// </summary>
        public static string updateBeforeModifyQty = "update dt_sheet_detail t set t.BEFORE_MODIFY_QTY = t.real_qty where master_id = :1";

        /// <summary>
        /// 更新商品的最后交货日期(根据过账日期)
        /// </summary>
        public static string mergeBmItemInfoForLastOutDate = @"MERGE INTO BM_ITEM_INFO BII
                                                                USING (SELECT D.ITEM_ID FROM DT_SHEET_DETAIL D WHERE D.MASTER_ID = :1) WSD
                                                                ON (BII.ITEM_ID = WSD.ITEM_ID)
                                                                WHEN MATCHED THEN
                                                                  UPDATE
                                                                     SET BII.LAST_OUT_DATE = TO_CHAR(SYSDATE, 'YYYY-MM-DD'),
                                                                         BII.UPDATE_DATE   = SYSDATE ";

        /// <summary>
        /// 确认发货业务流水(应收)
        /// </summary>
        public static string insertFtPayOrgFlow = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                            SHEET_AMT, SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_FT_PAY_ORG_FLOW.NEXTVAL, T.MASTER_ID, T.SHEET_CODE, T.SHEET_TYPE, {0}, NVL(T.PAY_DATE,SYSDATE),
                                                               (SELECT SUM(REAL_QTY * VALID_PRICE) FROM DT_SHEET_DETAIL WHERE MASTER_ID = {1}) SHEET_AMT,
                                                               (SELECT SUM(REAL_QTY * VALID_PRICE) FROM DT_SHEET_DETAIL WHERE MASTER_ID = {1}) SHOULD_AMT,
                                                               T.D_STORAGE_ID, 
                                                               {2},
                                                               {3}, {3}, SYSDATE, SYSDATE
                                                        FROM DT_SHEET_MASTER T
                                                        WHERE T.MASTER_ID = {1}";

        /// <summary>
        /// 确认发货业务流水(应付)(差异账-总部的异动账)
        /// </summary>
        public static string insertFtPayOrgFlowDiffHDPay = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                            SHEET_AMT, SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_FT_PAY_ORG_FLOW.NEXTVAL, T.MASTER_ID, T.SHEET_CODE || '_1', T.SHEET_TYPE, {0}, SYSDATE,
                                                               (SELECT SUM(D.IN_ORG_QTY * D.VALID_PRICE) FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.IN_ORG_QTY > 0) SHEET_AMT,
                                                               (SELECT SUM(D.IN_ORG_QTY * D.VALID_PRICE) FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.IN_ORG_QTY > 0) SHOULD_AMT,
                                                               T.D_ORG_ID, 
                                                               T.ORG_ID,
                                                               {2}, {2}, SYSDATE, SYSDATE
                                                        FROM DT_DIFF_MASTER T
                                                        WHERE T.MASTER_ID = {1}
                                                        AND T.MASTER_ID IN(SELECT MASTER_ID FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.IN_ORG_QTY > 0)";

        /// <summary>
        /// 确认发货业务流水(应收)(差异账-门店的异动账)
        /// </summary>
        public static string insertFtPayOrgFlowDiffShopPay = @"INSERT INTO FT_PAY_ORG_FLOW(FLOW_ID,SHEET_MASTER_ID, SHEET_CODE, SHEET_TYPE, ACCT_TYPE, ACCT_DATE,
                                                            SHEET_AMT, SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_FT_PAY_ORG_FLOW.NEXTVAL, T.MASTER_ID, T.SHEET_CODE || '_2', T.SHEET_TYPE, {0}, SYSDATE,
                                                               (SELECT SUM(D.OUT_ORG_QTY * D.VALID_PRICE) FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.OUT_ORG_QTY > 0) SHEET_AMT,
                                                               (SELECT SUM(D.OUT_ORG_QTY * D.VALID_PRICE) FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.OUT_ORG_QTY > 0) SHOULD_AMT,
                                                               T.ORG_ID, 
                                                               T.D_ORG_ID,
                                                               {2}, {2}, SYSDATE, SYSDATE
                                                        FROM DT_DIFF_MASTER T
                                                        WHERE T.MASTER_ID = {1} 
                                                        AND T.MASTER_ID IN(SELECT MASTER_ID FROM DT_DIFF_DETAIL D WHERE D.MASTER_ID = {1} AND D.IO_TYPE = 1 AND D.OUT_ORG_QTY > 0)";

        /// <summary>
        /// 双店交货单交货入库
        /// </summary>
        public static string mergeItTransOrgByDSTermianl = @"merge into it_trans its
                                                    using (select dsm.d_storage_id org_id,
                                                                  dsd.item_id,
                                                                  nvl(bii.in_price, 0) in_price,
                                                                  nvl(bii.sale_price, 0) sale_price,
                                                                  nvl(bii.stand_price, 0) stand_price,
                                                                  sum(dsd.real_qty - dsd.order_qty) trans_qty
                                                             from dt_sheet_master dsm, dt_sheet_detail dsd, bm_item_info bii
                                                            where dsm.master_id = dsd.master_id
                                                              and dsd.item_id = bii.item_id 
                                                              and dsm.master_id = :1
                                                              and dsm.sheet_type = :2
                                                              and oper_status = 4 
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0
                                                            group by dsm.d_storage_id,
                                                                     dsd.item_id,
                                                                     bii.in_price,
                                                                     bii.sale_price,
                                                                     bii.stand_price) isd
                                                    on (its.org_id = isd.org_id and its.item_id = isd.item_id and its.org_id = :3)
                                                    when matched then
                                                      update
                                                         set its.real_qty    = its.real_qty - isd.trans_qty,
                                                             its.update_by   = :4,
                                                             its.update_date = sysdate
                                                    when not matched then
                                                      insert
                                                        (flow_id,
                                                         org_id,
                                                         item_id,
                                                         real_qty,
                                                         in_price,
                                                         sale_price,
                                                         stand_price,
                                                         create_by,
                                                         create_date,
                                                         update_by,
                                                         update_date)
                                                      values
                                                        (s_it_trans.nextval,
                                                         isd.org_id,
                                                         isd.item_id,
                                                          -1 * isd.trans_qty,
                                                         isd.in_price,
                                                         isd.sale_price,
                                                         isd.stand_price,
                                                         :5,
                                                         sysdate,
                                                         :6,
                                                         sysdate)";

        /// <summary>
        /// 交货单交差异异账流水(差异账-总部的异动账)
        /// </summary>
        public static string insertItTransFlowOrgForDI = @"INSERT INTO IT_TRANS_FLOW(FLOW_ID,ORG_ID,ITEM_ID,IO_TYPE,REAL_QTY,MASTER_ID,SHEET_CODE,SHEET_TYPE,ITEM_FLOW_ID,V_ORG_ID,VOUCHER_CODE,MEMO,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_IT_TRANS_FLOW.NEXTVAL, 
                                                                bs.org_id,
                                                                  dsd.item_id,:1,
                                                                  dsd.real_qty - dsd.order_qty,
                                                                    dsm.MASTER_ID,dsm.SHEET_CODE,dsm.SHEET_TYPE,dsd.flow_id,
                                                                    dsm.d_storage_id,dsm.VOUCHER_CODE,:2,:3,:4,SYSDATE,SYSDATE 
                                                             from dt_sheet_master dsm, dt_sheet_detail dsd, bm_item_info bii,bm_storage bs
                                                            where dsm.master_id = dsd.master_id
                                                              and dsm.storage_id = bs.storage_id 
                                                              and dsd.item_id = bii.item_id
                                                              and dsm.master_id = :5
                                                              and dsm.sheet_type = :6
                                                              and oper_status = :7
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0";

        /// <summary>
        /// 交货单交货差异账(差异账-总部的异动账)
        /// </summary>
        public static string mergeItTransOrgForDI = @"merge into it_trans its
                                                    using (select bs.org_id,
                                                                  dsd.item_id,
                                                                  nvl(bii.in_price, 0) in_price,
                                                                  nvl(bii.sale_price, 0) sale_price,
                                                                  nvl(bii.stand_price, 0) stand_price,
                                                                  sum(dsd.real_qty - dsd.order_qty) trans_qty
                                                             from dt_sheet_master dsm, dt_sheet_detail dsd, bm_item_info bii,bm_storage bs
                                                            where dsm.master_id = dsd.master_id
                                                              and dsm.storage_id = bs.storage_id 
                                                              and dsd.item_id = bii.item_id
                                                              and dsm.master_id = :1
                                                              and dsm.sheet_type = :2
                                                              and oper_status = 2
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0
                                                            group by bs.org_id,
                                                                     dsd.item_id,
                                                                     bii.in_price,
                                                                     bii.sale_price,
                                                                     bii.stand_price) isd
                                                    on (its.org_id = isd.org_id and its.item_id = isd.item_id and its.org_id = :3)
                                                    when matched then
                                                      update
                                                         set its.real_qty    = its.real_qty - isd.trans_qty,
                                                             its.update_by   = :4,
                                                             its.update_date = sysdate
                                                    when not matched then
                                                      insert
                                                        (flow_id,
                                                         org_id,
                                                         item_id,
                                                         real_qty,
                                                         in_price,
                                                         sale_price,
                                                         stand_price,
                                                         create_by,
                                                         create_date,
                                                         update_by,
                                                         update_date)
                                                      values
                                                        (s_it_trans.nextval,
                                                         isd.org_id,
                                                         isd.item_id,
                                                         -1 * isd.trans_qty,
                                                         isd.in_price,
                                                         isd.sale_price,
                                                         isd.stand_price,
                                                         :5,
                                                         sysdate,
                                                         :6,
                                                         sysdate)";

        /// <summary>
        /// 交货单交差异异账流水(差异账-门店的异动账)
        /// </summary>
        public static string insertItTransFlowOrgForDD = @"INSERT INTO IT_TRANS_FLOW(FLOW_ID,ORG_ID,ITEM_ID,IO_TYPE,REAL_QTY,MASTER_ID,SHEET_CODE,SHEET_TYPE,ITEM_FLOW_ID,V_ORG_ID,VOUCHER_CODE,MEMO,CREATE_BY,UPDATE_BY,CREATE_DATE,UPDATE_DATE)
                                                        SELECT S_IT_TRANS_FLOW.NEXTVAL, 
                                                                dsm.org_id,
                                                                  dsd.item_id,:1,
                                                                  (case
                                                                        when dsd.io_type = 1 then
                                                                         (dsd.real_qty - dsd.order_qty)
                                                                        else
                                                                         -1 * (dsd.real_qty - dsd.order_qty)
                                                                      end),
                                                                    dsm.MASTER_ID,dsm.SHEET_CODE,dsm.SHEET_TYPE,dsd.flow_id,
                                                                    dsm.d_org_id,dsm.VOUCHER_CODE,:2,:3,:4,SYSDATE,SYSDATE 
                                                             from dt_diff_master dsm, dt_diff_detail dsd,bm_item_info bii
                                                            where dsm.master_id = dsd.master_id
                                                              and dsd.item_id = bii.item_id 
                                                              and dsm.master_id = :5
                                                              and dsm.sheet_type = :6
                                                              and oper_status = :7
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0";

        /// <summary>
        /// 交货单交货差异账(差异账-门店的异动账)
        /// </summary>
        public static string mergeItTransOrgForDD = @"merge into it_trans its
                                                    using (select dsm.org_id,
                                                                  dsd.item_id,
                                                                  nvl(bii.in_price, 0) in_price,
                                                                  nvl(bii.sale_price, 0) sale_price,
                                                                  nvl(bii.stand_price, 0) stand_price,
                                                                  sum((case
                                                                        when dsd.io_type = 1 then
                                                                         (dsd.real_qty - dsd.order_qty)
                                                                        else
                                                                         -1 * (dsd.real_qty - dsd.order_qty)
                                                                      end)) trans_qty
                                                             from dt_diff_master dsm, dt_diff_detail dsd, bm_item_info bii
                                                            where dsm.master_id = dsd.master_id
                                                              and dsd.item_id = bii.item_id
                                                              and dsm.master_id = :1
                                                              and dsm.sheet_type = :2
                                                              and oper_status = 2
                                                              and work_status in (0, 1)
                                                              and (dsd.real_qty - dsd.order_qty) > 0
                                                            group by dsm.org_id,
                                                                     dsd.item_id,
                                                                     bii.in_price,
                                                                     bii.sale_price,
                                                                     bii.stand_price) isd
                                                    on (its.org_id = isd.org_id and its.item_id = isd.item_id and its.org_id = :3)
                                                    when matched then
                                                      update
                                                         set its.real_qty    = its.real_qty - isd.trans_qty,
                                                             its.update_by   = :4,
                                                             its.update_date = sysdate
                                                    when not matched then
                                                      insert
                                                        (flow_id,
                                                         org_id,
                                                         item_id,
                                                         real_qty,
                                                         in_price,
                                                         sale_price,
                                                         stand_price,
                                                         create_by,
                                                         create_date,
                                                         update_by,
                                                         update_date)
                                                      values
                                                        (s_it_trans.nextval,
                                                         isd.org_id,
                                                         isd.item_id,
                                                         -1 * isd.trans_qty,
                                                         isd.in_price,
                                                         isd.sale_price,
                                                         isd.stand_price,
                                                         :5,
                                                         sysdate,
                                                         :6,
                                                         sysdate)";

        /// <summary>
        /// 交货单入库调整库存
        /// </summary>
        public static string mergeStorageForDtIn = @" Merge Into it_stock its
                                                              Using (
                                                            select a.item_id item_id,d.spec,a.real_qty real_qty, 
                                                                a.large_real_qty large_real_qty, a.v_avg_cost valid_price, 
                                                                a.large_v_avg_cost large_valid_price 
                                                           from dt_sheet_detail a, dt_sheet_master b,bm_item_info d 
                                                          where a.master_id = b.master_id 
                                                            and a.item_id = d.item_id 
                                                            and a.master_id = :1 ) isd  
                                                               On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set stock_qty = stock_qty + isd.real_qty , 
                                                                 route_qty = route_qty + isd.real_qty , 
                                                                 avg_cost = ( case sign(stock_qty-0) when 1 then 
                                                                   (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) 
                                                                   when 0 then isd.valid_price else isd.valid_price end) , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, 
                                                                   stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, isd.item_id , :4, 
                                                                               isd.real_qty , 0 , isd.real_qty , 0 , 
                                                                               isd.valid_price, 0, :5,:6,sysdate)";

        /// <summary>
        /// 修改明细表的成本价
        /// </summary>
        public static string updateSheetCostPriceForDtSheet = @" update Dt_sheet_detail wsd
                                                          set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost,:1,sysdate  
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";

        /// <summary>
        /// 修改明细表的成本价--取保定价
        /// </summary>
        public static string updateSheetVCostPriceByValidPrice = @" update Dt_sheet_detail wsd
                                                          set v_avg_cost=valid_price
                                                        where PARENT_FLOW_ID IS NULL AND wsd.master_id = :1 ";

        /// <summary>
        /// 修改明细表的成本价
        /// </summary>
        public static string updateSheetVCostPriceForDtSheet = @" update Dt_sheet_detail wsd
                                                          set (v_avg_cost,large_v_avg_cost) = 
                                                              (select its.avg_cost, its.large_avg_cost  
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id in
                                                                        (select storage_id from dt_sheet_master 
                                                                        where master_id =:1))
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id in
                                                                        (select storage_id from dt_sheet_master 
                                                                        where master_id =:2))
                                                              and PARENT_FLOW_ID IS NULL AND wsd.master_id = :3 ";
        /// <summary>
        /// 交货单修改成本价
        /// </summary>
        public static string updateSheetVoucherCostPriceForDtSheet = @" update Dt_sheet_detail wsd
                                                          set (v_avg_cost,large_v_avg_cost) = 
                                                              (select its.avg_cost, its.large_avg_cost  
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :1) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2 ) and wsd.master_id = :3 ";
        /// <summary>
        /// 插入库存流水
        /// </summary>
        public static string insertItFlowDtSheet = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,target_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,PAY_DATE)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,d.d_storage_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate,D.PAY_DATE from dt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join dt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 双店交货单的插入库存流水
        /// </summary>
        public static string insertItFlowDtSheetByDSTerminal = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,target_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,1,d.update_by,d.update_date,a.item_id,d.storage_id,d.d_storage_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from dt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join dt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 交货单入库调整库存(有修改的时候是跟新成本价 ,没改的时候是订单上的成本价,否则会出现验收与订单不相等的现象)
        /// </summary>
        public static string insertItFlowDtSheetForIn = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,target_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,d.d_storage_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.v_avg_cost,a.large_v_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from dt_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join dt_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 成功以后删除交货单的交货单出库单的验收表
        /// </summary>
        public static string deleteVoucherDeliverySheetRecord = @" 
                                                                delete from dt_sheet_record
                                                                where master_id in 
                                                                (select voucher_id from dt_sheet_voucher_dtl where master_id= :1) ";

        /// <summary>
        /// 删除验收表
        /// </summary>
        public static string deleteDeliverySheetRecord = @" delete from dt_sheet_record where master_id = :1 ";

        /// <summary>
        /// 创建验收表
        /// </summary>
        public static string insertDeliverySheetRecord = @"  insert into dt_sheet_record(flow_id,master_id,DETAIL_FLOW_ID,real_qty,large_real_qty,create_by,update_by,update_date,item_id)
                                                                 select s_dt_sheet_record.nextval,master_id,flow_id,real_qty,large_real_qty,:1,:2,sysdate,item_id
                                                                  from  dt_sheet_detail where master_id = :3";

        /// <summary>
        /// 交货单修改确认后在途库存增加
        /// </summary>
        public static string mergeDeliveryDelAddRouteStock = @" Merge Into it_stock its
                                                              Using (select a.item_id item_id,a.real_qty real_qty,
                                                                        a.large_real_qty large_real_qty, b.in_price in_price,
                                                                        b.large_in_price large_in_price
                                                           from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from dt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b
                                                            where a.item_id = b.item_id ) wsd  
                                                               On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set route_qty = route_qty + wsd.real_qty , 
                                                                 large_route_qty = large_route_qty + wsd.large_real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty,  
                                                                   avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :4, 
                                                                               wsd.real_qty , wsd.large_real_qty , 
                                                                                wsd.in_price, wsd.large_in_price , 
                                                                              :5,:6,sysdate)";

        /// <summary>
        /// 交货单修改确认后在途库存增加
        /// </summary>
        public static string mergeDeliveryInsertRouteStock = @" Merge Into it_stock its
                                                              Using (select a.item_id item_id, a.real_qty real_qty,a.large_real_qty large_real_qty, 
                                                                    b.in_price in_price, b.large_in_price large_in_price 
                                                           from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from dt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b 
                                                          where a.item_id = b.item_id ) wsd  
                                                               On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                                             When Matched Then 
                                                                  update set route_qty = route_qty - wsd.real_qty , 
                                                                 large_route_qty = large_route_qty - wsd.large_real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty,  
                                                                    avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :4, 
                                                                               wsd.real_qty * -1 , wsd.large_real_qty * -1 , 
                                                                               wsd.in_price, wsd.large_in_price , 
                                                                              :5,:6,sysdate)";

        /// <summary>
        /// 查询明细的
        /// </summary>
        public static string selectDtSheetDetailQtyForNew = @"select a.item_id        item_id,
                                                                    b.item_code       item_code,
                                                                   a.real_qty         real_qty,
                                                                   a.large_real_qty   large_real_qty,
                                                                   b.in_price         in_price,
                                                                   b.large_in_price   large_in_price
                                                              from (select master_id,
                                                                           item_id,
                                                                           sum(real_qty) real_qty,
                                                                           sum(large_real_qty) large_real_qty
                                                                      from dt_sheet_detail
                                                                     where master_id = :1 
                                                                     group by master_id, item_id) a,
                                                                   bm_item_info b
                                                             where a.item_id = b.item_id";

        /// <summary>
        /// 查询修改后的增减
        /// </summary>
        public static string selectDtSheetDetailQtyForUpdate = @"select aa.item_id,
                                                                        bb.item_code,
                                                                           sum(aa.real_qty) real_qty,
                                                                           sum(aa.real_qty * bb.spec) large_real_qty,
                                                                           max(bb.in_price) in_price,
                                                                           max(bb.large_in_price) large_in_price
                                                                      from (
                                                                            --明细表中与中间表中相同记录(修改的记录)
                                                                            select t.item_id, sum(real_qty) real_qty
                                                                              from (select a.item_id, (a.real_qty - b.real_qty) real_qty
                                                                                       from (select item_id, sum(real_qty) real_qty
                                                                                               from dt_sheet_detail
                                                                                              where master_id = {0}
                                                                                              group by item_id) a,
                                                                                            (select item_id, sum(real_qty) real_qty
                                                                                               from dt_sheet_record
                                                                                              where master_id = {0}
                                                                                              group by item_id) b
                                                                                      where a.item_id = b.item_id
                                                                                        and a.real_qty <> b.real_qty) t
                                                                             group by t.item_id
                                                                            union all
                                                                            --明细表中存在,中间表中不存在的记录(新增记录)
                                                                            select t.item_id, sum(real_qty) real_qty
                                                                              from (select a.item_id, a.real_qty
                                                                                      from (select item_id, sum(real_qty) real_qty
                                                                                              from dt_sheet_detail
                                                                                             where master_id = {0}
                                                                                             group by item_id) a
                                                                                     where a.item_id not in
                                                                                           (select b.item_id
                                                                                              from (select item_id, sum(real_qty) real_qty
                                                                                                      from dt_sheet_record
                                                                                                     where master_id = {0}
                                                                                                     group by item_id) b)) t
                                                                             group by t.item_id
        
                                                                            union all
        
                                                                            --明细表中不存在,中间表中存在的记录(删除记录)
                                                                            select t.item_id, sum(real_qty) * -1 real_qty
                                                                              from (select a.item_id, a.real_qty
                                                                                      from (select item_id, sum(real_qty) real_qty
                                                                                              from dt_sheet_record
                                                                                             where master_id = {0}
                                                                                             group by item_id) a
                                                                                     where a.item_id not in
                                                                                           (select b.item_id
                                                                                              from (select item_id, sum(real_qty) real_qty
                                                                                                      from dt_sheet_detail
                                                                                                     where master_id = {0} 
                                                                                                     group by item_id) b)) t
                                                                             group by t.item_id) aa,
                                                                           bm_item_info bb
                                                                     where aa.item_id = bb.item_id
                                                                     group by aa.item_id,bb.item_code";

        /// <summary>
        /// 查询in库存
        /// </summary>
        public static string selectItStock = @"select * from it_stock t where t.storage_id = :1 and item_id = :2 ";

        /// <summary>
        /// 查询主状态
        /// </summary>
        public static string selectDtSheetMasterWorkStatus = @"select * from dt_sheet_master where master_id = :1";

        /// <summary>
        /// 快捷在途减库存
        /// </summary>
        public static string updateItStock = @"update it_stock its
                                                   set its.route_qty = route_qty - {0},
                                                       update_by     = :1,
                                                       update_date   = sysdate
                                                 where storage_id = :2
                                                   and item_id = :3";

        /// <summary>
        /// 交货单修改确认后在途库存增加(单个货号)
        /// </summary>
        public static string mergeDeliveryInsertItemRouteStock = @" Merge Into it_stock its
                                                              Using (select a.item_id item_id, a.real_qty real_qty,a.large_real_qty large_real_qty, 
                                                                    b.in_price in_price, b.large_in_price large_in_price 
                                                           from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from dt_sheet_detail where master_id = :1 and item_id = :2 group by master_id,item_id) a, bm_item_info b 
                                                          where a.item_id = b.item_id ) wsd  
                                                               On ( its.item_id = wsd.item_id and its.storage_id = :3 ) 
                                                             When Matched Then 
                                                                  update set route_qty = route_qty - wsd.real_qty , 
                                                                 large_route_qty = large_route_qty - wsd.large_real_qty , 
                                                                update_by = :4, update_date = sysdate 
                                                             When Not Matched Then 
                                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty,  
                                                                    avg_cost, large_avg_cost, 
                                                                   create_by,update_by,update_date ) 
                                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :5, 
                                                                               wsd.real_qty * -1 , wsd.large_real_qty * -1 , 
                                                                               wsd.in_price, wsd.large_in_price , 
                                                                              :6,:7,sysdate)";

        /// <summary>
        /// 更新修改过后删除的和新增的库存(单个，必须确保sql最后执行有单据的提交的记录，再进行删除操作，保证卡判断的true)
        /// </summary>
        public static string mergeDeliveryUpdateItemRouteStock = @" 
                                                            Merge Into it_stock its
                                                            Using ( select aa.item_id,sum(aa.real_qty) real_qty,sum(aa.real_qty*bb.spec) large_real_qty,max(bb.in_price) in_price,max(bb.large_in_price) large_in_price from 
                                                            (
                                                            --明细表中与中间表中相同记录(修改的记录)
                                                            select t.item_id,sum(real_qty) real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,(a.real_qty - b.real_qty) real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id = {0} group by item_id) a, 
		                                                            (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) b
	                                                            where a.item_id = b.item_id 
	                                                            and a.real_qty <> b.real_qty
                                                            ) t
                                                            group by t.item_id
                                                            union all 
                                                            --明细表中存在,中间表中不存在的记录(新增记录)
                                                            select t.item_id,sum(real_qty) real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,a.real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id ={0} group by item_id) a
	                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) b)
                                                            ) t
                                                            group by t.item_id

                                                            union all 
	
                                                            --明细表中不存在,中间表中存在的记录(删除记录)
                                                            select t.item_id,sum(real_qty) * -1 real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,a.real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) a
	                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id = {0} group by item_id) b)
                                                            ) t
                                                            group by t.item_id) aa,bm_item_info bb
                                                            where aa.item_id=bb.item_id
                                                            group by aa.item_id) wsd
                                                            On ( its.item_id = wsd.item_id and its.storage_id = {1} ) 
                                                            When Matched Then
                                                                update set route_qty = route_qty - wsd.real_qty ,
                                                                large_route_qty = large_route_qty - wsd.large_real_qty ,
                                                                update_by = {2}, update_date = sysdate 
                                                            When Not Matched Then 
                                                                insert ( flow_id, item_id, storage_id, route_qty, large_route_qty,  avg_cost, large_avg_cost, 
                                                                 create_by,update_by,update_date ) 
                                                                values ( S_IT_STOCK.nextval, wsd.item_id , {1}, 
                                                                           wsd.real_qty * -1 , wsd.large_real_qty * -1 , 
                                                                           wsd.in_price, wsd.large_in_price , 
                                                                          {2},{2},sysdate)";

        /// <summary>
        /// 交货单修改确认后在途库存增加(、修改明细表+中间表)
        /// </summary>
        public static string mergeDeliveryUpdateRouteStock = @" 
                                                            Merge Into it_stock its
                                                            Using ( select aa.item_id,sum(aa.real_qty) real_qty,sum(aa.real_qty*bb.spec) large_real_qty,max(bb.in_price) in_price,max(bb.large_in_price) large_in_price from 
                                                            (
                                                            --明细表中与中间表中相同记录(修改的记录)
                                                            select t.item_id,sum(real_qty) real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,(a.real_qty - b.real_qty) real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id = {0} group by item_id) a, 
		                                                            (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) b
	                                                            where a.item_id = b.item_id 
	                                                            and a.real_qty <> b.real_qty
                                                            ) t
                                                            group by t.item_id
                                                            union all 
                                                            --明细表中存在,中间表中不存在的记录(新增记录)
                                                            select t.item_id,sum(real_qty) real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,a.real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id ={0} group by item_id) a
	                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) b)
                                                            ) t
                                                            group by t.item_id

                                                            union all 
	
                                                            --明细表中不存在,中间表中存在的记录(删除记录)
                                                            select t.item_id,sum(real_qty) * -1 real_qty
                                                            from 
                                                            (
	                                                            select a.item_id,a.real_qty
	                                                            from (select item_id,sum(real_qty) real_qty from dt_sheet_record where master_id = {0} group by item_id) a
	                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from dt_sheet_detail where master_id = {0} group by item_id) b)
                                                            ) t
                                                            group by t.item_id) aa,bm_item_info bb
                                                            where aa.item_id=bb.item_id
                                                            group by aa.item_id) wsd
                                                            On ( its.item_id = wsd.item_id and its.storage_id = {1} ) 
                                                            When Matched Then
                                                                update set route_qty = route_qty - wsd.real_qty ,
                                                                large_route_qty = large_route_qty - wsd.large_real_qty ,
                                                                update_by = {2}, update_date = sysdate 
                                                            When Not Matched Then 
                                                                insert ( flow_id, item_id, storage_id, route_qty, large_route_qty,  avg_cost, large_avg_cost, 
                                                                 create_by,update_by,update_date ) 
                                                                values ( S_IT_STOCK.nextval, wsd.item_id , {1}, 
                                                                           wsd.real_qty * -1 , wsd.large_real_qty * -1 , 
                                                                           wsd.in_price, wsd.large_in_price , 
                                                                          {2},{2},sysdate)";

        /// <summary>
        /// 生成出库单
        /// </summary>
        public static string insertSdDtlFlow = @"insert into dt_sheet_detail
                                                                  (flow_id,
                                                                   order_id,
                                                                   master_id,
                                                                   item_id,
                                                                   orgi_qty,
                                                                   large_orgi_qty,
                                                                   real_qty,
                                                                   large_real_qty,
                                                                   before_modify_qty,
                                                                   valid_price,
                                                                   spec,
                                                                   tax,
                                                                   trans_price,
                                                                   sale_price,
                                                                   create_by,
                                                                   update_by,
                                                                   update_date,MEMO)
                                                                  select s_dt_sheet_detail.nextval,
                                                                         rownum,
                                                                         :1,
                                                                         t1.item_id,
                                                                         orgi_qty,
                                                                         large_orgi_qty,
                                                                         real_qty,
                                                                         large_real_qty,
                                                                         real_qty,
                                                                         valid_price,
                                                                         spec,
                                                                         tax,
                                                                         trans_price,
                                                                         sale_price,
                                                                         :2,
                                                                         :2,
                                                                         sysdate,MEMO
                                                                    from (select a.item_id,
                                                                               0,
                                                                               0, 
                                                                               sum(real_qty) orgi_qty,
                                                                               sum(real_qty) large_orgi_qty,
                                                                               (case j.rank_code
                                                                                     when '1001' then max(c.in_price)
                                                                                     when '1002' then max(c.base_price)
                                                                                     when '1003' then max(c.sale_price)
                                                                                     when '1004' then max(c.vip_price)
                                                                                     when '1005' then max(c.trans_price)
                                                                                     else max(c.trans_price) end) valid_price, 
                                                                               sum(real_qty) real_qty,
                                                                               sum(real_qty) large_real_qty,
                                                                               max(c.spec) spec,
                                                                               max(c.trans_price) trans_price,
                                                                               max(c.sale_price) sale_price,
                                                                               max(c.sales_tax) tax,
                                                                               listagg(A.MEMO, ',') within
                                                                         group(
                                                                         order by A.MEMO) as MEMO
                                                                          from dt_sheet_detail      a,
                                                                               dt_sheet_master      b,
                                                                               bm_item_info         c,
                                                                               dt_sheet_voucher_dtl d,
                                                                               gm_org               g,
                                                                               jm_org_rank          j
                                                                         where a.master_id = b.master_id
                                                                           and a.item_id = c.item_id
                                                                           and d.voucher_id = b.master_id
                                                                           and b.d_storage_id = g.org_id
                                                                           and g.org_rank = j.rank_id 
                                                                           and d.master_id = :1
                                                                         group by a.item_id,j.rank_code) t1";

        /// <summary>
        /// 更新交货单状态
        /// </summary>
        public static string updateDeliveryOutVoucherStatus = @"update dt_sheet_master set work_status=2,
                                                                UPDATE_BY = :1, UPDATE_DATE = SYSDATE
                                                                where master_id in 
                                                                (select voucher_id from dt_sheet_voucher_dtl where master_id=:2)
                                                                and sheet_type=10061027";

        /// <summary>
        /// 更新单头
        /// </summary>
        public static string updateDeliverySheetAmt = @"update dt_sheet_master set sheet_qty=(select sum(real_qty) from dt_sheet_detail where master_id=dt_sheet_master.master_id),sheet_amt=
                                                        (select sum(real_qty*valid_price) from dt_sheet_detail where master_id=dt_sheet_master.master_id)
                                                        where master_id=:1";
        #endregion

        #region 装发提报生成采购订配单
        /// <summary>
        /// 根据单据ID查询单头
        /// </summary>
        public static string selectDtPrepareMaster = @"select * from dt_prepare_master where master_id = :1 ";

        /// <summary>
        /// 查询装发提报的明细(采购订配单用)
        /// </summary>
        public static string selectDtPrepareDetailOfPur = @"SELECT T.ITEM_ID,
                                                                   BII.SALE_PRICE,
                                                                   BII.IN_PRICE,
                                                                   BII.SPEC,
                                                                   BII.SUP_ID,
                                                                   SUM(REAL_QTY - TRANS_QTY) REAL_QTY
                                                              FROM DT_PREPARE_DETAIL T, BM_ITEM_INFO BII
                                                             WHERE T.ITEM_ID = BII.ITEM_ID
                                                               AND T.MASTER_ID = :1 
                                                               AND (REAL_QTY - TRANS_QTY) > 0
                                                             GROUP BY T.ITEM_ID, BII.SALE_PRICE,BII.IN_PRICE, BII.SPEC, BII.SUP_ID, BII.ITEM_CODE
                                                             ORDER BY BII.ITEM_CODE";

        /// <summary>
        /// 查询供应商
        /// </summary>
        public static string selectBmSupplier = @"    SELECT BS.SUP_ID, JSR.RANK_ID, JSR.RANK_CODE
                                                     FROM BM_SUPPLIER BS, JM_SUP_RANK JSR
                                                    WHERE BS.RANK_ID = JSR.RANK_ID
                                                      AND BS.SUP_ID = :1 ";

        /// <summary>
        /// 查询商品最新价格
        /// </summary>
        public static string selectItemLastPrice = @"SELECT T.*, SYSDATE CURR_DATE,
                                                        (CASE WHEN  TRUNC(SYSDATE) BETWEEN TRUNC(BEGIN_DATE) AND TRUNC(END_DATE) THEN 1 ELSE 0 END) IS_VALID 
                                                   FROM BT_ITEM_SUPCUST T
                                                    WHERE T.TARGET_ID={0} 
                                                    AND T.ITEM_ID={1}
                                                    AND T.SHEET_TYPE={2}";

        /// <summary>
        /// 查询对应分店的库存
        /// </summary>
        public static string selectDtPrepareDetailOfStock = @"SELECT DSD.ITEM_ID,
                                                                   (SELECT MAX(ROUTE_QTY)
                                                                      FROM IT_STOCK ITS
                                                                     WHERE ITS.STORAGE_ID = DSM.STORAGE_ID
                                                                       AND ITS.ITEM_ID = DSD.ITEM_ID) ROUTE_QTY
                                                              FROM DT_PREPARE_DETAIL DSD, DT_PREPARE_MASTER DSM
                                                             WHERE DSD.MASTER_ID = DSM.MASTER_ID
                                                               AND DSD.MASTER_ID = :1 
                                                             GROUP BY DSM.STORAGE_ID, DSD.ITEM_ID ";

        /// <summary>
        /// 查询装配提报的明细
        /// </summary>
        public static string selectDtPrepareDetail = @" select dt.*,
                                                            bii.SALE_PRICE,
                                                            bii.IN_PRICE,bii.BASE_PRICE,bii.TRANS_PRICE,bii.VIP_PRICE,
                                                            bii.spec,
                                                            (SELECT RATE FROM JM_ORG_RANK WHERE RANK_ID = GOR.ORG_RANK) RATE,
                                                            (SELECT LEVEL_CODE
                                                               FROM JM_ACCT_LEVEL
                                                              WHERE LEVEL_ID = (SELECT LEVEL_ID
                                                                                  FROM JM_ORG_RANK
                                                                                 WHERE RANK_ID = gor.ORG_RANK)) LEVEL_CODE
                                                       from dt_prepare_detail dt, gm_org gor, bm_item_info bii
                                                      where dt.org_id = gor.org_id
                                                        and dt.item_id = bii.item_id
                                                        and master_id = :1 
                                                        and dt.num1 = 1 
                                                      order by dt.org_id,dt.order_id ";

        /// <summary>
        /// 插入单据主表
        /// </summary>
        public static string insertDtSheetMaster = @"INSERT INTO DT_SHEET_MASTER(MASTER_ID,SHEET_CODE,SHEET_TYPE,IO_TYPE,STORAGE_ID,D_STORAGE_ID,TARGET_ID,
                                                                    CREATE_ORG,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,OPER_STATUS,MEMO,AUDIT_BY,AUDIT_DATE,OTHER1)
                                                        VALUES(:1,:2,:3,:4,:5,:6,:7,:8,:9,SYSDATE,:10,SYSDATE,:11,:12,:13,SYSDATE,'预配单自动生成')";

        /// <summary>
        /// [采购订单]修改数量和金额
        /// </summary>
        public static string updateDtSheetMasterForSheetQty = @"UPDATE DT_SHEET_MASTER SET SHEET_QTY=:1,SHEET_AMT = :2,UPDATE_DATE=SYSDATE WHERE MASTER_ID=:3  ";

        /// <summary>
        /// 插入采购订单明细
        /// </summary>
        public static string insertDtSheetDetail = @"INSERT INTO DT_SHEET_DETAIL(FLOW_ID,ORDER_ID,MASTER_ID,ITEM_ID,REAL_QTY,ORGI_PRICE,VALID_PRICE,SALE_PRICE,TRANS_PRICE,
                                                                  SPEC,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                    VALUES(S_DT_SHEET_DETAIL.NEXTVAL,:1,:2,:3,:4,:5,:6,:7,:8,:9,:10,SYSDATE,:11,SYSDATE) ";

        /// <summary>
        /// 生成预配单更新装发明细的已转化数量
        /// </summary>
        public static string updateDtPrepareDetailTransQty = @" 
                                                        Merge Into DT_PREPARE_DETAIL dsd
                                                        Using ( SELECT NUM2 PARENT_FLOW_ID,REAL_QTY FROM DT_SHEET_DETAIL WHERE MASTER_ID = {0} ) dsdVou 
                                                        On (dsd.FLOW_ID = dsdVou.PARENT_FLOW_ID)
                                                        When Matched Then
                                                        update set dsd.TRANS_QTY = dsd.TRANS_QTY + dsdVou.REAL_QTY,
                                                        UPDATE_BY = {2},
                                                        UPDATE_DATE = SYSDATE
                                                        where  dsd.MASTER_ID= {1} ";


        /// <summary>
        /// 生成预配单更新装发提报的状态
        /// </summary>
        public static string updateDtPrepareMasterTransStatus = @"UPDATE DT_PREPARE_MASTER  
                                                            SET TRANS_STATUS = (CASE (SELECT COUNT(*) FROM DT_PREPARE_DETAIL DSD WHERE DSD.REAL_QTY > DSD.TRANS_QTY AND DSD.MASTER_ID = {0} ) 
                                                             WHEN 0 THEN 2 ELSE 1 END), UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                            WHERE MASTER_ID = {0}";


        /// <summary>
        /// 生成采购订单更新装发提报的状态
        /// </summary>
        public static string updateDtPrepareMasterPurchaseStatus = @"UPDATE DT_PREPARE_MASTER  SET IS_BUILD_PUR = 1,UPDATE_BY = {1}, UPDATE_DATE = SYSDATE
                                                                    WHERE MASTER_ID = {0}";


        /// <summary>
        /// [装发提报]更新是否选中的状态
        /// </summary>
        public static string updateDtPrepareDetailForNum1 = @"UPDATE DT_PREPARE_DETAIL SET NUM1 = 1 WHERE FLOW_ID = {0}";

        /// <summary>
        /// [装发提报]更新是否选中的状态
        /// </summary>
        public static string updateDtPrepareDetailForNum1Null = @"UPDATE DT_PREPARE_DETAIL SET NUM1 = NULL WHERE MASTER_ID = {0}";
        #endregion
    }
}
