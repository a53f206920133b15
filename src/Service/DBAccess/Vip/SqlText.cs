/*
 * Holds Oracle SQL templates that apply a sheet identified by its code, in parallel sets reading
 * vt_send_flow and vt_goods_flow. In each set a MERGE subtracts per-item sheet quantities from
 * it_stock, an UPDATE copies it_stock.avg_cost onto the sheet rows, and an INSERT…SELECT writes
 * it_flow rows whose pre_* columns read it_stock as it stands when run, so running it after the
 * merge records the adjusted quantities. Shared queries fetch batch-managed lines and open batch
 * stock, and one statement fills IT_BAT_FLOW through bind variables. The backup copy of
 * LT_ONLINE_PAY_REC must run before the delete by the same OUT_TRADE_NO, or nothing is copied.
 */
using System.Linq;
using Newtonsoft.Json;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Vip
{
    /// <summary>
    /// Values go into {n} items by composite formatting, and templates that compare text already
    /// wrap the item in single quotes, so a sheet code is passed bare. Item order differs between
    /// statements: the merges take sheet code, storage id and user id as {0}, {1}, {2}, while the
    /// cost-price updates take storage id as {0} and sheet code as {1}. In the vt_send_flow merge,
    /// decode maps io_type 0 to +1 and 1 to -1, and other values give NULL, which sum skips. For
    /// example, a line of 5 at type 0 and one of 2 at type 1 net to 3, which takes a matched
    /// stock_qty of 10 down to 7. With no it_stock row, the merge inserts one with route_qty and
    /// stock_qty of -3 and avg_cost taken from in_price.
    /// </summary>
    public class SqlText
    {

        /// <summary>
        /// Nothing is initialised here; every template is a static field, so it is reachable
        /// through the type without an instance.
        /// </summary>
        public SqlText()
        { }

        #region ZP

        /// <summary>
        /// 会员在线盘点审核，库存合并
        /// </summary>
        public static string mergeAuditZPMinusStock = @"Merge Into it_stock its 
                                                        Using (select a.item_id,a.item_qty,b.in_price,b.spec
                                                                from (
                                                                        select item_id,sum(decode(io_type,0,1,1,-1)*item_qty) item_qty 
                                                                        from vt_send_flow where sheet_code = '{0}' group by item_id
                                                                      ) a,
                                                                      bm_item_info b 
                                                                where a.item_id = b.item_id ) vg
                                                        On ( its.item_id = vg.item_id and its.storage_id = {1} ) 
	                                                    When Matched Then 
                                                            update set route_qty = route_qty - vg.item_qty,
		                                                        stock_qty = stock_qty - vg.item_qty,
		                                                        UPDATE_BY = {2},
		                                                        UPDATE_DATE = sysdate
                                                       When Not Matched Then 
	                                                        insert ( flow_id, item_id, storage_id, route_qty, stock_qty, avg_cost, create_by,create_date,update_by,update_date )
	                                                        VALUES(S_IT_STOCK.nextval,vg.item_id,{1},vg.item_qty * -1,vg.item_qty * -1,vg.in_price,{2},sysdate,{2},sysdate)";

        /// <summary>
        /// 会员在线盘点审核，更新vt_send_flow里的成本价格
        /// </summary>
        public static string updateZpSheetCostPrice = @" update vt_send_flow wsd
                                                              set avg_cost = 
                                                                  (select its.avg_cost
                                                                    from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                   where wsd.item_id = its.item_id 
                                                                   and wsd.item_id = bii.item_id
                                                                   and bii.sup_id = bsp.sup_id
                                                                   and its.storage_id = {0}) 
                                                            where exists ( select 1 from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                           where wsd.item_id = its.item_id 
                                                                           and wsd.item_id = bii.item_id
                                                                           and bii.sup_id = bsp.sup_id
                                                                           and its.storage_id = {0})
                                                             and wsd.sheet_code = '{1}' ";

        /// <summary>
        /// 会员在线盘点审核，向数据流水表插入数据
        /// </summary>
        public static string insertZpItFlow = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,sale_price,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,create_date,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,0,a.sheet_code,{1},a.io_type,a.update_by,a.update_date,a.item_id,{2},
                                                                   a.item_qty,0,0,0,b.place_id,b.PURCHASE_TAX ,b.SALES_TAX ,b.SPEC ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE, b.sale_price,c.avg_cost,c.large_avg_cost,c.avg_cost,c.large_avg_cost,
                                                                   a.create_org,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,{3},sysdate,{3},sysdate from vt_send_flow a
                                                              join ( select bi.item_id, p.place_id, bi.SALE_PRICE, bi.PURCHASE_TAX,bi.SALES_TAX,bi.SPEC,bi.RETURN_TYPE,bi.RETURN_RATE,bi.SUP_ID,bi.SUP_RATE  
                                                                            from bm_item_info bi
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {2} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on bi.item_id = p.item_id 
                                                                    ) b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                             where a.sheet_code = '{0}' and c.storage_id = {2}";

        #endregion

        #region LossProfit

        /// <summary>
        /// 会员在线盘点审核，库存合并
        /// </summary>
        public static string mergeAuditLPMinusStock = @"Merge Into it_stock its 
                                                        Using (select a.item_id,a.item_qty,b.in_price,b.spec
                                                                from (
                                                                        select item_id,sum(item_qty) item_qty 
                                                                        from vt_goods_flow where sheet_code = '{0}' group by item_id
                                                                      ) a,
                                                                      bm_item_info b 
                                                                where a.item_id = b.item_id ) vg
                                                        On ( its.item_id = vg.item_id and its.storage_id = {1} ) 
	                                                    When Matched Then 
                                                            update set route_qty = route_qty - vg.item_qty,
		                                                        stock_qty = stock_qty - vg.item_qty,
		                                                        UPDATE_BY = {2},
		                                                        UPDATE_DATE = sysdate
                                                       When Not Matched Then 
	                                                        insert ( flow_id, item_id, storage_id, route_qty, stock_qty, avg_cost, create_by,create_date,update_by,update_date )
	                                                        VALUES(S_IT_STOCK.nextval,vg.item_id,{1},vg.item_qty * -1,vg.item_qty * -1,vg.in_price,{2},sysdate,{2},sysdate)";

        /// <summary>
        /// 会员在线盘点审核，向数据流水表插入数据
        /// </summary>
        public static string insertLpItFlow = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,place_id,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE, sale_price,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,create_date,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,0,a.sheet_code,{1},{2},a.update_by,a.update_date,a.item_id,{3},
                                                                   a.item_qty,0,0,0,b.place_id,b.PURCHASE_TAX ,b.SALES_TAX ,b.SPEC ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE, b.sale_price,c.avg_cost,c.large_avg_cost,c.avg_cost,c.large_avg_cost,
                                                                   a.create_org,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,{4},sysdate,{4},sysdate from vt_goods_flow a
                                                              join ( select bi.item_id, p.place_id, bi.SALE_PRICE, bi.PURCHASE_TAX,bi.SALES_TAX,bi.SPEC,bi.RETURN_TYPE,bi.RETURN_RATE,bi.SUP_ID,bi.SUP_RATE  
                                                                            from bm_item_info bi
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {3} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on bi.item_id = p.item_id 
                                                                    ) b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                             where a.sheet_code = '{0}' and c.storage_id = {3}";

        /// <summary>
        /// 会员在线盘点审核，更新会员积分表
        /// </summary>
        public static string updateVipPointFromLp = @"update vm_card_info 
                                                set now_point = now_point - (select sum(item_qty * item_point) from vt_goods_flow where sheet_code = '{0}'),
                                                    update_date = sysdate,
                                                    update_by = {2}
                                                 where card_id = {1}";

        /// <summary>
        /// 会员在线盘点审核，更新vt_goods_flow里的成本价格
        /// </summary>
        public static string updateLpSheetCostPrice = @" update vt_goods_flow wsd
                                                              set avg_cost = 
                                                                  (select its.avg_cost
                                                                    from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                   where wsd.item_id = its.item_id 
                                                                   and wsd.item_id = bii.item_id
                                                                   and bii.sup_id = bsp.sup_id
                                                                   and its.storage_id = {0}) 
                                                            where exists ( select 1 from it_stock its,bm_item_info bii,bm_supplier bsp
                                                                           where wsd.item_id = its.item_id 
                                                                           and wsd.item_id = bii.item_id
                                                                           and bii.sup_id = bsp.sup_id
                                                                           and its.storage_id = {0})
                                                             and wsd.sheet_code = '{1}' ";

        #endregion

        #region common

        /// <summary>
        /// 查询明细单中的物资信息
        /// </summary>
        public static string selectZpSheetDetailInfo = @"SELECT D.*, BII.ITEM_CODE,BII.ITEM_NAME,BII.PLACE_ID,BII.SALE_PRICE,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE 
                                                    FROM VT_SEND_FLOW D, ( select b.is_batch,B.ITEM_CODE,B.ITEM_NAME, b.item_id, p.place_id, B.SALE_PRICE, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id where b.is_batch = 1
                                                                        ) BII
                                                    WHERE D.ITEM_ID = BII.ITEM_ID AND D.SHEET_CODE = '{0}' AND BII.IS_BATCH = 1";


        /// <summary>
        /// Same shape as the vt_send_flow detail query but over VT_GOODS_FLOW: {0} is the sheet
        /// code and {1} the storage id whose bm_place rows supply PLACE_ID. Only items with
        /// is_batch = 1 come back, so non-batch lines of the sheet are absent from the result. The
        /// left join keeps an item that has no place in that storage, leaving PLACE_ID null, while
        /// an item mapped to two places there yields two rows for each of its sheet lines. D.*
        /// returns every sheet column alongside the item fields.
        /// </summary>
        public static string selectLpSheetDetailInfo = @"SELECT D.*, BII.ITEM_CODE,BII.ITEM_NAME,BII.PLACE_ID,BII.SALE_PRICE,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE 
                                                    FROM VT_GOODS_FLOW D, ( select b.is_batch,B.ITEM_CODE,B.ITEM_NAME, b.item_id, p.place_id, B.SALE_PRICE, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE  
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id where b.is_batch = 1
                                                                        ) BII
                                                    WHERE D.ITEM_ID = BII.ITEM_ID AND D.SHEET_CODE = '{0}' AND BII.IS_BATCH = 1";


        /// <summary>
        /// 查询批次库存表
        /// </summary>
        public static string selectBatStockForZP = @"
                                        SELECT  IBS.FLOW_ID BAT_STOCK_ID,IBS.ITEM_ID,IBS.USE_ORDER,IBS.BAT_ID,IBI.BAT_CODE,
                                                IBS.REAL_ROUTE_QTY,IBS.USE_ROUTE_QTY,IBS.REAL_STOCK_QTY,IBS.USE_STOCK_QTY 
                                        FROM    IT_BAT_STOCK IBS, IT_BAT_ITEM IBI
                                        WHERE   IBS.STORAGE_ID = {0}
                                                AND IBS.BAT_ID = IBI.BAT_ID
                                                AND IBS.REAL_ROUTE_QTY > IBS.USE_ROUTE_QTY
                                                AND IBS.ITEM_ID IN ( SELECT D.ITEM_ID
                                                                 FROM   VT_SEND_FLOW D, BM_ITEM_INFO B
                                                                 WHERE  D.ITEM_ID = B.ITEM_ID AND D.SHEET_CODE = '{1}' AND B.IS_BATCH = 1)";

        /// <summary>
        /// The item order here is the reverse of the detail queries: {0} is the storage id and {1}
        /// the sheet code. It returns batch stock rows in that storage for the sheet's
        /// batch-managed items, and only where REAL_ROUTE_QTY exceeds USE_ROUTE_QTY. A row with 8
        /// real and 8 used is left out, while one with 8 and 5 is kept with 3 still open. The IN
        /// subquery means an item listed on several sheet lines still matches each of its batch
        /// rows once. IBS.FLOW_ID comes back as BAT_STOCK_ID, the name of the IT_BAT_FLOW column.
        /// No ORDER BY is given, so any sequencing by USE_ORDER has to happen where the rows are
        /// consumed.
        /// </summary>
        public static string selectBatStockForLP = @"
                                        SELECT  IBS.FLOW_ID BAT_STOCK_ID,IBS.ITEM_ID,IBS.USE_ORDER,IBS.BAT_ID,IBI.BAT_CODE,
                                                IBS.REAL_ROUTE_QTY,IBS.USE_ROUTE_QTY,IBS.REAL_STOCK_QTY,IBS.USE_STOCK_QTY 
                                        FROM    IT_BAT_STOCK IBS, IT_BAT_ITEM IBI
                                        WHERE   IBS.STORAGE_ID = {0}
                                                AND IBS.BAT_ID = IBI.BAT_ID
                                                AND IBS.REAL_ROUTE_QTY > IBS.USE_ROUTE_QTY
                                                AND IBS.ITEM_ID IN ( SELECT D.ITEM_ID
                                                                 FROM   VT_GOODS_FLOW D, BM_ITEM_INFO B
                                                                 WHERE  D.ITEM_ID = B.ITEM_ID AND D.SHEET_CODE = '{1}' AND B.IS_BATCH = 1)";

        /// <summary>
        /// 插入批次流水表
        /// </summary>
        public static string insertItBatFlowValue = @"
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
                                          MEMO,
                                          ACCT_STATUS ,
                                          ACCT_BY ,
                                          ACCT_DATE 
                                        )
                                        VALUES( S_IT_BAT_FLOW.NEXTVAL , -- FLOW_ID - numeric
                                                :1 , -- BAT_STOCK_ID - numeric
                                                :2 , -- BAT_ID - numeric
                                                :3 , -- ITEM_ID - numeric
                                                :4 , -- STORAGE_ID - numeric
                                                :5 , -- SHEET_TYPE - numeric
                                                :6 , -- MASTER_ID - numeric
                                                :7 , -- SHEET_CODE - varchar(50)
                                                :8 , -- DETAIL_FLOW_ID - numeric
                                                :9 , -- BAT_FLOW_ID - numeric
                                                :10 , -- IO_TYPE - numeric
                                                NULL , -- SALE_WAY - numeric
                                                :11 , -- OPER_BY - numeric
                                                TO_DATE(:12,'yyyy-mm-dd hh24:mi:ss') , -- OPER_DATE - datetime
                                                :13 , -- TARGET_ID - numeric
                                                NULL , -- D_STORAGE_ID - numeric
                                                :14 , -- PLACE_ID - varchar(100)
                                                :15 , -- REAL_QTY - numeric
                                                :16 , -- PRICE - numeric
                                                :17 , -- ACCT_PRICE - numeric
                                                :18 , -- SALE_PRICE - numeric
                                                0 , -- PRE_ROUTE_QTY - numeric
                                                0 , -- PRE_STOCK_QTY - numeric
                                                0 , -- ADJUST_QTY - numeric
                                                0 , -- ADJUST_PRICE - numeric
                                                :19 , -- PURCHASE_TAX - numeric
                                                :20 , -- SALES_TAX - numeric
                                                :21 , -- SPEC - numeric
                                                :22 , -- RETURN_TYPE - numeric
                                                :23 , -- RETURN_RATE - numeric
                                                :24 , -- SUP_ID - numeric
                                                :25 , -- SUP_RATE - numeric
                                                :26 , -- CREATE_BY - numeric
                                                SYSDATE , -- CREATE_DATE - datetime
                                                :27 , -- UPDATE_BY - numeric
                                                SYSDATE , -- UPDATE_DATE - datetime
                                                NULL ,  -- MEMO - varchar(200)
                                                :28 , -- ACCT_STATUS - numeric
                                                :29 , -- ACCT_BY - numeric
                                                TO_DATE(:30,'yyyy-mm-dd hh24:mi:ss')  -- ACCT_DATE - numeric
                                            )";

        #endregion
        #region 插入联动订单表
        /// <summary>
        /// Takes fifteen items, {0} to {14}. {0} is ACCT_ID, {1} the storage id, {2} IO_TYPE and
        /// {3} OPER_TYPE. {4} to {8} are the quoted SHEET_CODE, OUT_TRADE_NO, REF_NO, DEV_INFO and
        /// ORDER_ID, and {9} is the unquoted CURR_AMT. {10} is OPER_DESC, {11} is the user written
        /// to both CREATE_BY and UPDATE_BY, and the last three fill THIRD_PARTY_NAME, OTHER2 and
        /// OTHER3. Because the statement selects from BM_STORAGE, ORG_ID comes from that storage
        /// row, and no row is inserted when {1} matches no storage. PAY_TYPE is fixed at 0 and MEMO
        /// at NULL.
        /// </summary>
        public static string insertLtUmsPayFlowEx = @"INSERT INTO LT_UMSPAY_FLOW(FLOW_ID,ACCT_ID,ORG_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,SHEET_CODE,
                                                                                    OUT_TRADE_NO,REF_NO,DEV_INFO,ORDER_ID,CURR_AMT,OPER_DESC,
                                                                                    MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,PAY_TYPE,THIRD_PARTY_NAME,OTHER2,OTHER3)
                                                                          SELECT SEQ_LT_UMSPAY_FLOW.NEXTVAL,{0},ORG_ID,{1},{2},{3},'{4}',
                                                                                '{5}','{6}','{7}','{8}',{9},'{10}',
                                                                                   NULL,{11},SYSDATE,{11},SYSDATE,0,'{12}','{13}','{14}'
                                                                          FROM BM_STORAGE WHERE STORAGE_ID = {1}";
        /// <summary>
        /// WX-WORD双屏订单支付时插入订单记录表。
        /// </summary>
        public static string insertLtOnlineRecBak = @"INSERT INTO LT_ONLINE_PAY_REC_BAK
                                                    (FLOW_ID,ORG_ID,POS_ID,OUT_TRADE_NO,PAY_WAY,CURR_AMT,PAY_CODE,STATUS,PAY_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                    SELECT SEQ_LT_ONLINE_PAY_REC_BAK.NEXTVAL,ORG_ID,POS_ID,OUT_TRADE_NO,PAY_WAY,CURR_AMT,PAY_CODE,1,PAY_STATUS,CREATE_BY,CREATE_DATE,{1},SYSDATE,MEMO 
                                                        FROM LT_ONLINE_PAY_REC
                                                        WHERE OUT_TRADE_NO='{0}'";
        /// <summary>
        /// WX-WORD双屏订单支付时删除订单记录表。
        /// </summary>
        public static string deleteLtOnlineRec = @"DELETE FROM LT_ONLINE_PAY_REC WHERE OUT_TRADE_NO='{0}'";
        #endregion 插入联动订单表
    }
}
