/*
 * Holds the text of SQL statements as public static strings for an Oracle-style database: they use
 * sequences via .Nextval, SYSDATE, MERGE INTO and CONNECT BY, and read and write stock, flow,
 * sheet, price and stocktake tables. Placeholders of the form :1..:n are positional binds that the
 * caller supplies in order when the statement runs. Placeholders of the form {0}..{n} are filled
 * with string.Format first, and the value becomes part of the SQL text. The flow inserts copy the
 * current it_stock route and stock quantities into their pre_* columns, so what they record
 * depends on whether they run before or after the matching stock merge.
 */
namespace Soldafen.Service.DBAccess.Storage
{
    /// <summary>
    /// Every member is static, so callers reach each statement through the class name. The fields
    /// are ordinary static strings, not readonly, so assigning one replaces that text for every
    /// later caller in the process. string.Format returns a new string and leaves the field itself
    /// unchanged. Statements with :n binds expect one value per number, given in order. For
    /// example, mergeStorageOutStock takes six values, and :2 and :4 both carry the storage id
    /// because each occurrence has its own position.
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// The parameterless constructor does nothing. Nothing in the class reads instance state,
        /// so creating a SqlText gives no access that the static fields do not already give.
        /// </summary>
        public SqlText() { }
        /// <summary>
        /// 插入it_sheet_status_log表
        /// </summary>
        public static string insertItSheetStatusLog = @"INSERT INTO IT_SHEET_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_SHEET_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";
        /// <summary>
        /// 插入it_price_status_log表
        /// </summary>
        public static string insertItPriceStatusLog = @"INSERT INTO IT_PRICE_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_PRICE_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";
        /// <summary>
        /// 插入it_check_init_status_log表
        /// </summary>
        public static string insertItCheckInitStatusLog = @"INSERT INTO IT_CHECK_INIT_STATUS_LOG (LOG_ID,LOG_TYPE,CHECK_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_CHECK_INIT_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";
        /// <summary>
        /// 插入it_check_status_log表
        /// </summary>
        public static string insertItCheckStatusLog = @"INSERT INTO IT_CHECK_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_CHECK_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";
        /// <summary>
        /// 插入it_item_store_status_log表
        /// </summary>
        public static string insertItItemStoreStatusLog = @"INSERT INTO IT_ITEM_STORE_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_IT_ITEM_STORE_STATUS_LOG.Nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        /// <summary>
        /// 获取出入库单明细数据
        /// </summary>
        public static string selectIoSheetDetail = @"SELECT ITEM_ID, MAX(VALID_PRICE) VALID_PRICE, SUM(REAL_QTY) REAL_QTY, 
                                                            SUM(VALID_PRICE*REAL_QTY)/SUM(REAL_QTY) AVG_VALID_PRICE
                                                    FROM IT_SHEET_DETAIL 
                                                    WHERE MASTER_ID = {0} 
                                                    GROUP BY MASTER_ID,ITEM_ID";
        /// <summary>
        /// 插入入库明细项流水表
        /// </summary>
        public static string insertOoItFlow = @"INSERT INTO IT_FLOW (MASTER_ID,SHEET_CODE,SHEET_TYPE,IO_TYPE,OPER_BY,OPER_DATE,ITEM_FLOW_ID,ITEM_ID,STORAGE_ID,
	                                                    REAL_QTY,PRICE,SPEC,AVG_COST,
	                                                    TARGET_ID,PRE_ROUTE_QTY,PRE_STOCK_QTY,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                SELECT A.MASTER_ID,D.SHEET_CODE,D.SHEET_TYPE,D.IO_TYPE,D.UPDATE_BY,D.UPDATE_DATE,A.FLOW_ID,A.ITEM_ID,D.STORAGE_ID,
	                                                    A.REAL_QTY,A.VALID_PRICE,A.SPEC,A.VALID_PRICE,
	                                                    D.TARGET_ID,C.ROUTE_QTY,C.STOCK_QTY,{2},SYSDATE,{2},SYSDATE 
                                                FROM IT_SHEET_DETAIL A
                                                JOIN BM_ITEM_INFO B ON A.ITEM_ID = B.ITEM_ID
                                                JOIN IT_STOCK C ON A.ITEM_ID = C.ITEM_ID 
                                                JOIN IT_SHEET_MASTER D ON A.MASTER_ID = D.MASTER_ID
                                                WHERE A.MASTER_ID = {0} AND C.STORAGE_ID = {1} ";
        /// <summary>
        /// 插入出入库明细项流水表
        /// </summary>
        public static string insertIoItFlow = @"INSERT INTO IT_FLOW (MASTER_ID,SHEET_CODE,SHEET_TYPE,IO_TYPE,OPER_BY,OPER_DATE,ITEM_FLOW_ID,ITEM_ID,STORAGE_ID,D_STORAGE_ID,
	                                                    REAL_QTY,PRICE,SPEC,AVG_COST,
	                                                    TARGET_ID,PRE_ROUTE_QTY,PRE_STOCK_QTY,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                SELECT A.MASTER_ID,D.SHEET_CODE,D.SHEET_TYPE,{3},D.UPDATE_BY,D.UPDATE_DATE,A.FLOW_ID,A.ITEM_ID,{1},{4},
	                                                    A.REAL_QTY,A.VALID_PRICE,A.SPEC,A.VALID_PRICE,
	                                                    D.TARGET_ID,C.ROUTE_QTY,C.STOCK_QTY,{2},SYSDATE,{2},SYSDATE 
                                                FROM IT_SHEET_DETAIL A
                                                JOIN BM_ITEM_INFO B ON A.ITEM_ID = B.ITEM_ID
                                                JOIN IT_STOCK C ON A.ITEM_ID = C.ITEM_ID 
                                                JOIN IT_SHEET_MASTER D ON A.MASTER_ID = D.MASTER_ID
                                                WHERE A.MASTER_ID = {0} AND C.STORAGE_ID = {1} ";
        /// <summary>
        /// 出入库出库库存处理
        /// </summary>
        public static string mergeStorageOutStock = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,sum(a.real_qty) real_qty, sum(a.large_real_qty) large_real_qty, max(a.valid_price) valid_price, max(a.large_valid_price) large_valid_price
                                                           from it_sheet_detail a, it_sheet_master b, bm_item_info d
                                                          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 group by a.item_id,d.spec ) wsd 
                                                 On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                               When Matched Then 
                                                      update set stock_qty = stock_qty - wsd.real_qty , 
                                                      route_qty = route_qty - wsd.real_qty , 
                                                 
                                                      update_by = :3, update_date = sysdate 
                                                    When Not Matched Then 
                                                      insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                create_by,update_by,update_date ) 
                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :4, -1*wsd.real_qty, 0, -1*wsd.real_qty, 0 , wsd.valid_price, 0 , :5,:6,sysdate)";
 
        /// <summary>
        /// 出入库出库库存处理
        /// </summary>
        public static string mergeStorageOutStockIO = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,sum(a.real_qty) real_qty, sum(a.large_real_qty) large_real_qty, max(a.valid_price) valid_price, max(a.large_valid_price) large_valid_price
                                                          from it_sheet_detail a, it_sheet_master b, bm_item_info d
                                                          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 group by a.item_id,d.spec ) wsd 
                                                 On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                               When Matched Then 
                                                      update set stock_qty = stock_qty - wsd.real_qty , 
                                                 
                                                      update_by = :3, update_date = sysdate 
                                                    When Not Matched Then 
                                                      insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                create_by,update_by,update_date ) 
                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :4, 0, 0, -1*wsd.real_qty, 0 , wsd.valid_price, 0 , :5,:6,sysdate)";

        /// <summary>
        /// 出入库入库库存处理
        /// </summary>
        public static string mergeStorageInStock = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,a.real_qty real_qty, a.large_real_qty large_real_qty, a.avg_cost valid_price, a.large_avg_cost large_valid_price
                                                          from it_sheet_detail a, it_sheet_master b,bm_item_info d
                                                          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 ) isd 
                                                 On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                When Matched Then 
                                                     update set stock_qty = stock_qty + isd.real_qty , 
                                                                route_qty = route_qty + isd.real_qty , 
                                                                avg_cost = ( case sign(stock_qty-0) when 1 then (stock_qty * avg_cost + isd.real_qty * isd.valid_price)/(stock_qty + isd.real_qty) when 0 then isd.valid_price else isd.valid_price end) , 
                                                                update_by = :3, update_date = sysdate 
                                                   When Not Matched Then 
                                                     insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost,
                                            create_by,update_by,update_date ) 
                                                     values ( S_IT_STOCK.nextval, isd.item_id , :4, isd.real_qty , 0, isd.real_qty , 0, isd.valid_price, 0, :5,:6,sysdate)";

        /// <summary>
        /// 出入库入库库存处理
        /// </summary>
        public static string mergeStorageInStockForOO = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,sum(a.real_qty) real_qty, sum(a.large_real_qty) large_real_qty, max(a.valid_price) valid_price, max(a.large_valid_price) large_valid_price
                                                          from it_sheet_detail a, it_sheet_master b,bm_item_info d
                                                          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 group by a.item_id,d.spec ) isd 
                                                 On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                When Matched Then 
                                                     update set stock_qty = stock_qty + isd.real_qty , 
                                                                route_qty = route_qty + isd.real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                   When Not Matched Then 
                                                     insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost,
                                            create_by,update_by,update_date ) 
                                                     values ( S_IT_STOCK.nextval, isd.item_id , :4, isd.real_qty , 0, isd.real_qty , 0, isd.valid_price, 0, :5,:6,sysdate)";
        
        /// <summary>
        /// 出入库更新单项均价
        /// </summary>
        public static string updateItSheetCostPrice = @" update it_sheet_detail wsd
                                                          set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost, :1, sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";
        /// <summary>
        /// 出入库更新单项均价
        /// </summary>
        public static string updateItSheetVCostPrice = @" update it_sheet_detail wsd
                                                          set (v_avg_cost,large_v_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost, :1, sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";
        /// <summary>
        /// 出入库单回写流水表删除反核审
        /// </summary>
        public static string deleteStorageSheetRecord = @" delete from it_sheet_record where master_id = :1 ";

        /// <summary>
        /// 出入库删除未审核状态->草稿枯状态
        /// </summary>
        public static string mergeStorageInsertRouteStock = @" Merge Into it_stock its 
                                              Using ( select a.item_id item_id, a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price
                                                       from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from it_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b
                                                       where a.item_id = b.item_id ) wsd 
                                              On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                            When Matched Then 
                                                  update set route_qty = route_qty - wsd.real_qty , 
                                                             update_by = :3, update_date = sysdate 
                                                When Not Matched Then 
                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )
                                                  values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty * -1 , 0 , wsd.in_price, 0 , :5,:6,sysdate)";

        /// <summary>
        /// 出入库按回写流水更新在途库存
        /// </summary>
        public static string mergeStorageUpdateRouteStock = @" Merge Into it_stock its 
                                              Using ( select item_id,sum(real_qty) real_qty,sum(large_real_qty) large_real_qty,max(in_price) in_price,max(large_in_price) large_in_price from (
                                                      ( select a.item_id item_id , a.real_qty - b.real_qty real_qty, a.large_real_qty - b.large_real_qty large_real_qty, c.in_price in_price, c.large_in_price large_in_price
                                                      from it_sheet_detail a, it_sheet_record b, bm_item_info c
                                                     where a.master_id = :1 and a.master_id = b.master_id and a.FLOW_ID = b.DETAIL_FLOW_ID 
                                                           and a.real_qty <> b.real_qty and a.item_id = c.item_id 
                                                      ) 
                                                      union all 
                                                      ( select a.item_id item_id,a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price
                                                      from it_sheet_detail a, bm_item_info b
                                                     where a.master_id = :2 and  a.item_id = b.item_id 
                                                           and a.FLOW_ID not in ( select DETAIL_FLOW_ID from it_sheet_record where master_id = :3 ) 
                                                      ) 
                                                      union all 
                                                      ( select a.item_id item_id,a.real_qty * -1 real_qty, a.large_real_qty * -1 large_real_qty, b.in_price in_price, b.large_in_price large_in_price
                                                      from it_sheet_record a, bm_item_info b
                                                     where a.item_id = b.item_id and a.master_id = :4 
                                                           and a.DETAIL_FLOW_ID not in ( select FLOW_ID from it_sheet_detail where master_id = :5 ) 
                                                      ) 
                                                    ) group by item_id ) wsd 
                                              On ( its.item_id = wsd.item_id and its.storage_id = :6 ) 
                                            When Matched Then 
                                                  update set route_qty = route_qty - wsd.real_qty , 
                                                             update_by = :7, update_date = sysdate 
                                                When Not Matched Then 
                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )
                                                  values ( S_IT_STOCK.nextval, wsd.item_id , :8, wsd.real_qty * -1 , 0 , wsd.in_price, 0 , :9,:10,sysdate)";

        /// <summary>
        /// 出入库单回写流水表
        /// </summary>
        public static string insertStorageSheetRecord = @"  insert into it_sheet_record(flow_id,master_id,detail_flow_id,real_qty,large_real_qty,create_by,update_by,update_date,item_id)
                                                                 select s_it_sheet_record.nextval,master_id,flow_id,real_qty,large_real_qty,:1,:2,sysdate,item_id
                                                                  from  it_sheet_detail where master_id = :3";

        /// <summary>
        /// 出入库删除明细干的动作
        /// </summary>
        public static string mergeStorageDelAddRouteStock = @" Merge Into it_stock its 
                                              Using ( select a.item_id item_id,a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price
                                                       from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from it_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b
                                                       where a.item_id = b.item_id ) wsd 
                                              On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                            When Matched Then 
                                                  update set route_qty = route_qty + wsd.real_qty , 
                                                             large_route_qty = large_route_qty + wsd.large_real_qty , 
                                                             update_by = :3, update_date = sysdate 
                                                When Not Matched Then 
                                                  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )
                                                  values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty , wsd.large_real_qty , wsd.in_price, wsd.large_in_price , :5,:6,sysdate)";

        /// <summary>
        /// 出入库更新数量项均价为入库的均价
        /// </summary>
        public static string updateSheetCostPriceForInStock = @" update it_sheet_detail wsd
                                                                 set avg_cost = wsd.valid_price,
                                                                     large_avg_cost = wsd.large_valid_price
                                                                   where wsd.master_id = :1 ";

        /// <summary>
        /// 调价流水
        /// </summary>
        public static string insertItFlowOo = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,PLACE_ID,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,SPEC ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,
                                                                    avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    target_id,pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,PAY_DATE)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,A.PLACE_ID,A.SALE_PRICE,A.PURCHASE_TAX ,A.SALES_TAX ,A.SPEC ,A.RETURN_TYPE ,A.RETURN_RATE ,A.SUP_ID ,A.SUP_RATE ,
                                                                    c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,
                                                                   d.target_id,c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate,D.PAY_DATE from it_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join it_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 报损更新破损商品库存
        /// </summary>
        public static string mergeAuditDOMinusStock = @"if exists(select 1 from t_im_branch_stock where branch_no = '{0}' and item_no = '{1}')
                                                              update t_im_branch_stock set 
                                                                    stock_qty = stock_qty - {2},
                                                                    route_qty = route_qty - {2},
                                                                    cost_amt = (stock_qty - {2} ) * avg_cost,
                                                                    oper_date = getdate()
                                                              where branch_no = '{0}' and item_no = '{1}'
                                                        else
                                                             insert into t_im_branch_stock(branch_no,item_no,stock_qty,avg_cost,oper_date)
                                                             values('{0}','{1}',{2} * -1,{3},SYSDATE)";

        /// <summary>
        /// 调成本审核时合并库存
        /// </summary>
        public static string mergeStorageStockCost = @" Merge Into it_stock its 
                                              Using ( select a.item_id item_id,a.new_cost_price new_avg_cost, a.new_cost_price * b.spec new_large_avg_cost, b.in_price in_price, b.large_in_price large_in_price
                                                       from it_price_detail a, bm_item_info b 
                                                       where a.item_id = b.item_id and a.master_id = :1 ) jpd 
                                              On ( its.item_id = jpd.item_id and its.storage_id = :2 ) 
                                            When Matched Then 
                                                  update set avg_cost = jpd.new_avg_cost , 
                                                             update_by = :3, update_date = sysdate ";

        /// <summary>
        /// 调成本审核时更新明细项库存
        /// </summary>
        public static string updateSheetStockQty = @" update it_price_detail wsd
                                                          set (route_qty,stock_qty,update_by,update_date) = 
                                                              (select its.route_qty, its.stock_qty, :1, sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";
        /// <summary>
        /// 调成本审核时生成流水
        /// </summary>
        public static string insertItFlowPc = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,adjust_qty,large_adjust_qty,adjust_price,large_adjust_price,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,target_id)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,(case when a.new_cost_price - a.old_cost_price < 0 then 0 else 1 end),d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   0,0,0,0,b.spec,c.avg_cost,c.large_avg_cost,a.stock_qty,0,abs(a.new_cost_price - a.old_cost_price),0,
                                                                   c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate,:5 from it_price_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join it_price_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 出入库插入流水
        /// </summary>
        public static string insertItFlowIoOut = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,PLACE_ID,SALE_PRICE,PURCHASE_TAX,SALES_TAX,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,target_id)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,{0},d.update_by,d.update_date,a.item_id,{1},{2},
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,
                                                                   c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,{3},{4},sysdate,a.PLACE_ID,a.SALE_PRICE,a.PURCHASE_TAX,a.SALES_TAX,a.RETURN_TYPE,a.RETURN_RATE,a.SUP_ID,a.SUP_RATE, {7}  from it_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join it_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = {5} and c.storage_id = {6} ";

        /// <summary>
        /// The text is the same as insertItFlowIoOut. The format slots are {0} io_type, {1}
        /// storage_id, {2} d_storage_id, {3} create_by, {4} update_by, {5} master_id, {6} the
        /// it_stock storage and {7} target_id. The statement writes one flow row per sheet detail
        /// line that has both a bm_item_info row and an it_stock row at storage {6}; the inner
        /// joins drop any other line. Example: a line with real_qty 3 against a stock row with
        /// route 7 and stock 7 gives real_qty 3, pre_route_qty 7 and pre_stock_qty 7. Values go in
        /// as bare SQL text, so a text value must already be quoted.
        /// </summary>
        public static string insertItFlowIoIn = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date,PLACE_ID,SALE_PRICE,PURCHASE_TAX,SALES_TAX,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,target_id)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,{0},d.update_by,d.update_date,a.item_id,{1},{2},
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,
                                                                   c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,{3},{4},sysdate,a.PLACE_ID,a.SALE_PRICE,a.PURCHASE_TAX,a.SALES_TAX,a.RETURN_TYPE,a.RETURN_RATE,a.SUP_ID,a.SUP_RATE, {7}  from it_sheet_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join it_sheet_master d on a.master_id = d.master_id
                                                             where a.master_id = {5} and c.storage_id = {6} ";
        #region 常量
        /// <summary>
        /// 查询盘点信息
        /// </summary>
        public static string selectCheckInit = @"select * from IT_CHECK_INIT where CHECK_ID={0}";

        /// <summary>
        /// 插入盘点初始明细
        /// </summary>
        public static string insertCheckBak = @"insert into  it_check_bak
                                                (FLOW_ID,CHECK_ID, ITEM_ID, STOCK_QTY, ROUTE_QTY, 
                                                 SPEC, AVG_COST, SALE_PRICE,  PURCHASE_TAX, SALES_TAX,
                                                 CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,NUM1)
                                                select  S_IT_CHECK_BAK.nextval,{0},bii.ITEM_ID,nvl(ITS.STOCK_QTY,0),nvl(ITS.ROUTE_QTY,0),
                                                       bii.SPEC,nvl(ITS.AVG_COST,0) AVG_COST,
                                                       nvl((SELECT SALE_PRICE
                                                             FROM JT_ORG_PRICE T 
                                                            WHERE T.ORG_ID =
                                                                  (SELECT MAX(ORG_ID)
                                                                     FROM BM_STORAGE BS
                                                                    WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                              AND T.ITEM_ID = ITS.ITEM_ID),
                                                           bii.sale_price), 
                                                       BII.PURCHASE_TAX, BII.SALES_TAX,
                                                       {2},SYSDATE,{2}, SYSDATE,  BII.STAND_PRICE 
                                                from BM_ITEM_INFO bii 
                                                left join IT_STOCK its on (bii.item_id = its.item_id and ITS.STORAGE_ID = {1})
                                                where ITS.ITEM_ID is not null and bii.is_visible = 1 and bii.is_check = 1 ";

        /// <summary>
        /// 插入盘点初始化汇总
        /// </summary>
        public static string insertCheckSum = @"
                                                INSERT INTO  it_check_sum
                                                (FLOW_ID, CHECK_ID, ITEM_ID, CHECK_QTY, COST_PRICE, 
                                                STOCK_QTY, ROUTE_QTY, DIFFER_QTY, SPEC, SALE_PRICE, SUP_ID,
                                                CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE, NUM1)
                                                SELECT S_IT_CHECK_SUM.nextval,{0},BII.ITEM_ID,0,nvl(ITS.AVG_COST,0) AVG_COST,
                                                nvl(ITS.STOCK_QTY,0) STOCK_QTY,nvl(ITS.ROUTE_QTY,0),0-nvl(ITS.STOCK_QTY,0) Diff_QTY, BII.SPEC, 
                                                nvl((SELECT SALE_PRICE
                                                     FROM JT_ORG_PRICE T 
                                                    WHERE T.ORG_ID =
                                                          (SELECT MAX(ORG_ID)
                                                             FROM BM_STORAGE BS
                                                            WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                      AND T.ITEM_ID = ITS.ITEM_ID),
                                                   bii.sale_price),
                                                BII.SUP_ID,
                                                '{2}',SYSDATE,'{2}',SYSDATE,  BII.STAND_PRICE 
                                                FROM BM_ITEM_INFO BII
                                                left join IT_STOCK ITS on (BII.ITEM_ID=ITS.ITEM_ID and ITS.STORAGE_ID={1}) 
                                                WHERE ITS.ITEM_ID is not null and BII.is_visible = 1 and bii.is_check = 1 ";

        /// <summary>
        /// 插入盘点明细
        /// </summary>
        public static string insertCheckBakByCate = @"insert into  it_check_bak
                                                (FLOW_ID,CHECK_ID, ITEM_ID, STOCK_QTY, ROUTE_QTY, 
                                                 SPEC, AVG_COST, SALE_PRICE,  PURCHASE_TAX, SALES_TAX,
                                                 CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,NUM1)
                                                select  S_IT_CHECK_BAK.nextval,{0},bii.ITEM_ID,nvl(ITS.STOCK_QTY,0),nvl(ITS.ROUTE_QTY,0),
                                                        bii.SPEC,nvl(ITS.AVG_COST,0) AVG_COST,
                                                        nvl((SELECT SALE_PRICE
                                                         FROM JT_ORG_PRICE T 
                                                        WHERE T.ORG_ID =
                                                              (SELECT MAX(ORG_ID)
                                                                 FROM BM_STORAGE BS
                                                                WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                          AND T.ITEM_ID = ITS.ITEM_ID),
                                                       bii.sale_price),
                                                        BII.PURCHASE_TAX, BII.SALES_TAX,
                                                       {2},SYSDATE,{2}, SYSDATE, BII.STAND_PRICE 
                                                from BM_ITEM_INFO bii 
                                                left join IT_STOCK its on (bii.item_id = its.item_id and ITS.STORAGE_ID = {1})
                                                where ITS.ITEM_ID is not null and bii.is_visible = 1 and bii.is_check = 1 
                                                    and bii.cate_id in (
                                                    SELECT CATE_ID FROM bm_item_cate
                                                    START WITH CATE_ID IN (select cate_id from it_check_cate where check_id = {0})
                                                   CONNECT BY PRIOR CATE_ID = PARENT_CATE_ID)";

        /// <summary>
        /// 插入盘点初始化汇总
        /// </summary>
        public static string insertCheckSumByCate = @"
                                                INSERT INTO  it_check_sum
                                                (FLOW_ID, CHECK_ID, ITEM_ID, CHECK_QTY, COST_PRICE, 
                                                STOCK_QTY, ROUTE_QTY, DIFFER_QTY, SPEC, SALE_PRICE, SUP_ID,
                                                CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE, NUM1)
                                                SELECT S_IT_CHECK_SUM.nextval,{0},BII.ITEM_ID,0,nvl(ITS.AVG_COST,0) AVG_COST,
                                                nvl(ITS.STOCK_QTY,0) STOCK_QTY,nvl(ITS.ROUTE_QTY,0),0-nvl(ITS.STOCK_QTY,0) Diff_QTY, BII.SPEC,
                                                nvl((SELECT SALE_PRICE
                                                     FROM JT_ORG_PRICE T 
                                                    WHERE T.ORG_ID =
                                                          (SELECT MAX(ORG_ID)
                                                             FROM BM_STORAGE BS
                                                            WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                      AND T.ITEM_ID = ITS.ITEM_ID),
                                                   bii.sale_price),
                                                BII.SUP_ID,
                                                '{2}',SYSDATE,'{2}',SYSDATE,  BII.STAND_PRICE 
                                                FROM BM_ITEM_INFO BII
                                                left join IT_STOCK ITS on (BII.ITEM_ID=ITS.ITEM_ID and ITS.STORAGE_ID={1}) 
                                                WHERE ITS.ITEM_ID is not null and BII.is_visible = 1 and bii.is_check = 1  
                                                and bii.cate_id in (
                                                    SELECT CATE_ID FROM bm_item_cate
                                                    START WITH CATE_ID IN (select cate_id from it_check_cate where check_id = {0})
                                                   CONNECT BY PRIOR CATE_ID = PARENT_CATE_ID) ";

        /// <summary>
        /// 更新汇总
        /// </summary>
        public static string updateCheckSum = @"
                                                update  it_check_sum
                                                set (COST_PRICE,STOCK_QTY,DIFFER_QTY,SALE_PRICE,NUM1)=
                                                (SELECT nvl(ITS.AVG_COST,BII.IN_PRICE) AVG_COST,
                                                nvl(ITS.STOCK_QTY,0) STOCK_QTY,-1*nvl(ITS.STOCK_QTY,0) DIFFER_QTY,
                                                nvl((SELECT SALE_PRICE
                                                     FROM JT_ORG_PRICE T 
                                                    WHERE T.ORG_ID =
                                                          (SELECT MAX(ORG_ID)
                                                             FROM BM_STORAGE BS
                                                            WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                      AND T.ITEM_ID = ITS.ITEM_ID),
                                                   bii.sale_price), BII.STAND_PRICE 
                                                FROM BM_ITEM_INFO BII
                                                left join IT_STOCK ITS on (BII.ITEM_ID=ITS.ITEM_ID and ITS.STORAGE_ID={1})
                                                where bii.item_id=it_check_sum.item_id)

                                                where check_id={0}";
        /// <summary>
        /// 盘点开盘时添加盘点单中新增的商品
        /// </summary>
        public static string mergeCheckSumPdDetail = @"INSERT INTO  it_check_sum
                                                        (FLOW_ID, CHECK_ID, ITEM_ID, CHECK_QTY, COST_PRICE, 
                                                        STOCK_QTY, ROUTE_QTY, DIFFER_QTY, SPEC, SALE_PRICE, 
                                                        CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,SUP_ID,NUM1)
                                                        SELECT  S_IT_CHECK_SUM.nextval,icm.check_id,icd.ITEM_ID,0,nvl(ITS.AVG_COST,BII.IN_PRICE) AVG_COST,
                                                        nvl(ITS.STOCK_QTY,0) STOCK_QTY,nvl(ITS.ROUTE_QTY,0),0-nvl(ITS.STOCK_QTY,0) Diff_QTY, BII.SPEC,
                                                        nvl((SELECT SALE_PRICE
                                                                 FROM JT_ORG_PRICE T 
                                                                WHERE T.ORG_ID =
                                                                      (SELECT MAX(ORG_ID)
                                                                         FROM BM_STORAGE BS
                                                                        WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                                  AND T.ITEM_ID = ITS.ITEM_ID),
                                                               bii.sale_price),
                                                        '{2}',SYSDATE,'{2}',SYSDATE,BII.SUP_ID , BII.STAND_PRICE  
                                                        from it_check_master icm
                                                        left join it_check_detail icd on (icm.master_id = icd.master_id )
                                                        left join IT_CHECK_INIT ICI on (icm.check_id=ICI.check_id) 
                                                        left join IT_STOCK ITS on (ICI.STORAGE_ID=ITS.STORAGE_ID and icd.Item_id=ITS.item_id)
                                                        left join  BM_ITEM_INFO BII on (icd.Item_id=BII.item_id)
                                                        where icm.check_id={0}
                                                        and icm.oper_status='0'
                                                        and icd.item_id not in (select item_id from IT_CHECK_SUM where check_id={0})";

        /// <summary>
        /// 添加审核后新增商品记录到初始备份
        /// </summary>
        public static string mergeCheckBakPdDetail = @"                                               
                                                    insert into  it_check_bak
                                                    (FLOW_ID,CHECK_ID, ITEM_ID, STOCK_QTY, ROUTE_QTY, 
                                                    SPEC, AVG_COST, SALE_PRICE,   PURCHASE_TAX, SALES_TAX,
                                                    CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE, NUM1)
                                                    select S_IT_CHECK_BAK.nextval, ici.check_id,bii.ITEM_ID,nvl(ITS.STOCK_QTY,0),nvl(ITS.ROUTE_QTY,0),
                                                    bii.SPEC,nvl(ITS.AVG_COST,BII.In_Price) AVG_COST,
                                                    nvl((SELECT SALE_PRICE
                                                         FROM JT_ORG_PRICE T 
                                                        WHERE T.ORG_ID =
                                                              (SELECT MAX(ORG_ID)
                                                                 FROM BM_STORAGE BS
                                                                WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                          AND T.ITEM_ID = ITS.ITEM_ID),
                                                       bii.sale_price),
                                                    bii.PURCHASE_TAX, bii.SALES_TAX,
                                                    '{2}',SYSDATE,'{2}',SYSDATE,  BII.STAND_PRICE 
                                                    from it_check_master icm
                                                    left join it_check_detail icd on (icm.master_id = icd.master_id )
                                                    left join IT_CHECK_INIT ICI on (icm.check_id=ICI.check_id)
                                                    left join IT_STOCK ITS on (ICI.STORAGE_ID=ITS.STORAGE_ID and icd.Item_id=ITS.item_id)
                                                    left join BM_ITEM_INFO BII on (icd.Item_id=BII.item_id)
                                                    where icm.check_id={0}
                                                    and icm.oper_status='0'
                                                    and icd.item_id not in (select item_id from IT_CHECK_BAK where check_id={0})";
        /// <summary>
        /// 添加审核后新增商品到盘点汇总
        /// </summary>
        public static string mergeCheckSumCheckBak = @"INSERT INTO  it_check_sum
                                                        ( FLOW_ID,CHECK_ID, ITEM_ID, CHECK_QTY, COST_PRICE, 
                                                        STOCK_QTY, ROUTE_QTY, DIFFER_QTY, SPEC, SALE_PRICE, SUP_ID,
                                                        CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE, NUM1)
                                                        SELECT  S_IT_CHECK_SUM.nextval,icm.check_id,icd.ITEM_ID,0,nvl(ICB.AVG_COST,0) AVG_COST,
                                                        nvl(ICB.STOCK_QTY,0) STOCK_QTY,nvl(ICB.ROUTE_QTY,0),0-nvl(ICB.STOCK_QTY,0) Diff_QTY, ICB.SPEC,ICB.SALE_PRICE,bii.sup_id,
                                                        '{2}',SYSDATE,'{2}',SYSDATE,  BII.STAND_PRICE 
                                                        from it_check_master icm, it_check_detail icd,IT_CHECK_BAK ICB,bm_item_info bii
                                                        where icm.master_id = icd.master_id 
                                                        and icm.check_id=ICB.check_id
						                                and icd.item_id=ICB.item_id
                                                        and icd.item_id = bii.item_id 
                                                        and icm.check_id={0}
                                                        and icm.oper_status='0'
                                                        and icd.item_id not in (select item_id from IT_CHECK_SUM where check_id={0})";

        /// <summary>
        /// 审核后新增商品记录到盘点汇总&按品类盘点汇总
        /// </summary>
        public static string mergeCheckSumPdDetailByCate = @"INSERT INTO  it_check_sum
                                                        (FLOW_ID, CHECK_ID, ITEM_ID, CHECK_QTY, COST_PRICE, 
                                                        STOCK_QTY, ROUTE_QTY, DIFFER_QTY, SPEC, SALE_PRICE, 
                                                        CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,SUP_ID,NUM1)
                                                        SELECT  S_IT_CHECK_SUM.nextval,icm.check_id,icd.ITEM_ID,0,nvl(ITS.AVG_COST,BII.IN_PRICE) AVG_COST,
                                                        nvl(ITS.STOCK_QTY,0) STOCK_QTY,nvl(ITS.ROUTE_QTY,0),0-nvl(ITS.STOCK_QTY,0) Diff_QTY, BII.SPEC,
                                                        nvl((SELECT SALE_PRICE
                                                             FROM JT_ORG_PRICE T 
                                                            WHERE T.ORG_ID =
                                                                  (SELECT MAX(ORG_ID)
                                                                     FROM BM_STORAGE BS
                                                                    WHERE BS.STORAGE_ID = ITS.STORAGE_ID)
                                                              AND T.ITEM_ID = ITS.ITEM_ID),
                                                           bii.sale_price),
                                                        '{2}',SYSDATE,'{2}',SYSDATE,BII.SUP_ID, BII.STAND_PRICE 
                                                        from it_check_master icm
                                                        left join it_check_detail icd on (icm.master_id = icd.master_id )
                                                        left join IT_CHECK_INIT ICI on (icm.check_id=ICI.check_id) 
                                                        left join IT_STOCK ITS on (ICI.STORAGE_ID=ITS.STORAGE_ID and icd.Item_id=ITS.item_id)
                                                        left join  BM_ITEM_INFO BII on (icd.Item_id=BII.item_id)
                                                        where icm.check_id={0}
                                                        and icm.oper_status='0'
                                                        and icd.item_id not in (select item_id from IT_CHECK_SUM where check_id={0})
                                                        and bii.cate_id in (
                                                    SELECT CATE_ID FROM bm_item_cate
                                                    START WITH CATE_ID IN (select cate_id from it_check_cate where check_id = {0})
                                                   CONNECT BY PRIOR CATE_ID = PARENT_CATE_ID)";
        /// <summary>
        /// 开盘和审核时更新盘点单中记录为空的盘点数量
        /// </summary>
        public static string UpdateCheckSumQtyZero = @"   
                                                        update it_check_sum set check_qty=0,differ_qty=0
                                                        where  check_id={0}";

        /// <summary>
        /// 盘点确认时汇总盘点单中的盘点数量
        /// </summary>
        public static string UpdateCheckSumCheckQty = @"   
                                                        update it_check_sum set check_qty=
                                                        nvl((
                                                        select sum(CHECK_QTY) from it_check_master icm, it_check_detail icd
                                                        where icm.master_id = icd.master_id 
                                                        and check_id={0}
                                                        and oper_status='0'and icd.item_id=it_check_sum.item_id
                                                        group by item_id
                                                        ),0)
                                                        where  check_id={0}";
        /// <summary>
        /// 更新盘点汇总的差异数量
        /// </summary>
        public static string UpdateCheckSumDifferQty = @"   
                                                        update it_check_sum set differ_qty=check_qty-stock_qty
                                                        where  check_id={0}";

        /// <summary>
        /// 删除盘点单中不存在的商品汇总记录
        /// </summary>
        public static string DeleteCheckSumNoExistPdDetail = @"   
                                                        delete from it_check_sum
                                                        where check_id={0} 
                                                        and item_id not in 
                                                        (select distinct item_id from it_check_master icm, it_check_detail icd
                                                        where icm.master_id = icd.master_id 
                                                        and check_id={0}
                                                        and oper_status='0')
                                                        and check_id={0}";


        /// <summary>
        /// The statement lists every it_check_sum row of one check with display columns from
        /// bm_item_info, ordered by FLOW_ID. FLOW_ID comes from S_IT_CHECK_SUM, so the rows come
        /// back in the order the summary inserts created them. A summary row whose item has no
        /// bm_item_info row is dropped by the join in the where clause. Here {0} sits inside
        /// quotes, so the check id is compared as a string literal, while selectCheckInit and most
        /// other check statements put {0} in bare.
        /// </summary>
        public static string selectItCheckProcessSum = @"select ics.*,bii.item_code,bii.item_name,bii.item_size,bii.unit,bii.custom_code,bii.barcode,bii.sup_item_code
                                                    from It_check_sum ics, bm_item_info bii
                                                    where ics.item_id = bii.item_id 
                                                      and ics.CHECK_ID = '{0}' 
                                                      order by ics.FLOW_ID ";
        /// <summary>
        /// 审核修改单据为已审核
        /// </summary>
        public static string updateCheckMasterOperStatusAudit = @"update IT_CHECK_MASTER set Oper_status='2',
                                                             audit_by={1} ,audit_date=sysdate, update_by = {1}, update_date = sysdate 
                                                             where CHECK_ID = {0} and  Oper_status<>1";

        /// <summary>
        /// The merge applies the processed stocktake differences of check :1 to it_stock at storage
        /// :2, using only summary rows with is_process = 1. On a match, both stock_qty and
        /// route_qty are shifted by differ_qty. Example: book stock 10, counted 8, so
        /// UpdateCheckSumDifferQty gives -2; stock goes from 10 to 8 and route from 12 to 10. With
        /// no match, the new row gets differ_qty as both quantities and cost_price as avg_cost, and
        /// the large columns get 0. The binds are six values in order: check, storage, update_by,
        /// storage again for the insert, create_by and update_by. insertPdItFlow reads the same
        /// rows, so its pre_* values depend on whether it runs before or after this merge.
        /// </summary>
        public static string updateItStockPd = @"Merge Into it_stock its
                                                          Using ( select ics.* from it_check_sum ics where ics.is_process = 1 and ics.check_id = :1 ) ics  On (its.item_id = ics.item_id and its.storage_id = :2)
                                                    When Matched Then
                                                         update set its.stock_qty = its.stock_qty + ics.differ_qty,
                                                                    its.route_qty = ( its.route_qty + ics.differ_qty ),
                                                                     update_by = :3, update_date = sysdate 
                                                  When Not Matched Then  insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost,  create_by,update_by,update_date )  values ( S_IT_STOCK.nextval, ics.item_id , :4, ics.differ_qty, 0, ics.differ_qty, 0, ics.cost_price, 0, :5,:6,sysdate)";
        /// <summary>
        /// 更新盘点汇总的成本价
        /// </summary>
        public static string updatePdSheetCostPrice = @" update it_check_sum wsd
                                                          set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost,:1,sysdate  
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select 1 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.check_id = :4 ";

        /// <summary>
        /// 更新盘点汇总的售价
        /// </summary>
        public static string updatePdSheetSalePrice = @" update it_check_sum wsd
                                                          set (sale_price,PROMO_PRICE,update_by,update_date) = 
                                                              (
                                                                select round(nvl(JOP.SALE_PRICE,BII.SALE_PRICE),2) SALE_PRICE,
                                                                round(nvl(JOP.SALE_PRICE,BII.SALE_PRICE),2) PROMO_PRICE,
                                                                :1,sysdate  
                                                                from BM_ITEM_INFO BII
                                                                LEFT JOIN JT_ORG_PRICE JOP
                                                                ON ( BII.ITEM_ID = JOP.ITEM_ID
                                                                AND JOP.ORG_ID = :2)
                                                                where wsd.item_id=bii.item_id) 
                                                                where wsd.check_id = :3";

        /// <summary>
        /// The query returns the org_id of storage :1, or no row if that storage does not exist. An
        /// org id is the kind of value that updatePdSheetSalePrice takes as :2 and
        /// updatePdSheetPromPrice takes as :2 and :4.
        /// </summary>
        public static string selectOrgIdByStorage = @" select org_id from bm_storage where storage_id= :1";

        /// <summary>
        /// 更新盘点汇总的促销价
        /// </summary>
        public static string updatePdSheetPromPrice = @" update it_check_sum wsd
                                                          set (PROMO_PRICE,update_by,update_date) = 
                                                              (
                                                                select min(cmis.spec_price) spec_price,:1,sysdate
                                                                from ct_activity_master cam,ct_activity_detail cad,
                                                                ct_activity_org cao,v_prom_mode vpm,
                                                                ct_mode_special cmis
                                                                where cam.master_id=cad.master_id 
                                                                and cam.master_id=cao.master_id 
                                                                and cad.mode_id=vpm.MODE_ID
                                                                and vpm.mode_id=cmis.mode_id
                                                                and cam.oper_status=2
                                                                and vpm.status=1
                                                                and vpm.mode_type=10061022
                                                                and cao.org_id=:2
                                                                and cam.begin_date<=trunc(sysdate)
                                                                and cam.end_date>=trunc(sysdate)
                                                                and cmis.item_id=wsd.item_id ) 
                                                                where wsd.check_id = :3
                                                                and exists ( select 1 from ct_activity_master cam,ct_activity_detail cad,
                                                                            ct_activity_org cao,v_prom_mode vpm,
                                                                            ct_mode_special cmis
                                                                            where cam.master_id=cad.master_id 
                                                                            and cam.master_id=cao.master_id 
                                                                            and cad.mode_id=vpm.MODE_ID
                                                                            and vpm.mode_id=cmis.mode_id
                                                                            and cam.oper_status=2
                                                                            and vpm.status=1
                                                                            and vpm.mode_type=10061022
                                                                            and cao.org_id=:4
                                                                            and cam.begin_date<=trunc(sysdate)
                                                                            and cam.end_date>=trunc(sysdate)
                                                                            and cmis.item_id=wsd.item_id and  check_id = :5)";
        /// <summary>
        /// 更新保留价
        /// </summary>
        public static string updatePdSheetRestPrice = @" update it_check_sum wsd
                                                           set rest_price  = LEAST((NVL(NUM1, 0) *
                                                                                   (select nvl(bib.num1, 0.35)
                                                                                       from bm_item_info bii, bm_item_brand bib
                                                                                      where bii.brand_id = bib.brand_id
                                                                                        and bii.item_id = wsd.item_id)),
                                                                                   SALE_PRICE),
                                                               update_by   = :1,
                                                               update_date = SYSDATE
                                                         where wsd.check_id = :2
                                                           and wsd.DIFFER_QTY <> 0 ";
        /// <summary>
        /// 备份it_check_bak数据
        /// </summary>
        public static string backupITCheckBak = @"
                                                insert into IT_CHECK_BAK_RECORD 
                                                (FLOW_ID,FLOW_ID_BAK, CHECK_ID, ITEM_ID, STOCK_QTY, ROUTE_QTY, SPEC,
                                                AVG_COST, SALE_PRICE,PURCHASE_TAX,SALES_TAX, MEMO, CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,
                                                RECORD_BY, RECORD_DATE)
                                                select S_IT_CHECK_BAK_RECORD.nextval,FLOW_ID, CHECK_ID, ITEM_ID, STOCK_QTY, ROUTE_QTY, SPEC, 
                                                AVG_COST, SALE_PRICE, PURCHASE_TAX, SALES_TAX, MEMO, CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE,
                                                {1},SYSDATE
                                                from IT_CHECK_BAK
                                                where CHECK_ID={0} ";
        /// <summary>
        /// 删除it_check_bak数据
        /// </summary>
        public static string deleteITCheckBak = @"delete from  IT_CHECK_BAK where CHECK_ID = '{0}' ";
        /// <summary>
        /// 插入盘点流水
        /// </summary>
        public static string insertPdItFlow = "INSERT INTO IT_FLOW (FLOW_ID,MASTER_ID,SHEET_CODE,SHEET_TYPE,IO_TYPE,OPER_BY,OPER_DATE,ITEM_FLOW_ID,ITEM_ID,STORAGE_ID,\r\n\t                                                    REAL_QTY,PRICE,SPEC,AVG_COST,R_AVG_COST,\r\n\t                                                    TARGET_ID,PRE_ROUTE_QTY,PRE_STOCK_QTY,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,PLACE_ID,SALE_PRICE,PURCHASE_TAX,SALES_TAX,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE)\r\n                                                        SELECT S_IT_FLOW.nextval,A.CHECK_ID,D.CHECK_CODE,'10061009',Case when A.DIFFER_QTY>0 then 1 else 0 end,D.UPDATE_BY,D.UPDATE_DATE,A.FLOW_ID,A.ITEM_ID,D.STORAGE_ID,\r\n\t                                                    Abs(A.DIFFER_QTY),A.COST_PRICE,A.SPEC,C.AVG_COST,A.COST_PRICE,\r\n\t                                                    D.STORAGE_ID,C.ROUTE_QTY,C.STOCK_QTY,{2},SYSDATE,{2},SYSDATE,A.PLACE_ID,A.SALE_PRICE,A.PURCHASE_TAX,A.SALES_TAX,A.RETURN_TYPE,A.RETURN_RATE,A.SUP_ID,A.SUP_RATE\r\n                                                FROM It_check_sum A\r\n                                                JOIN BM_ITEM_INFO B ON A.ITEM_ID = B.ITEM_ID\r\n                                                JOIN IT_STOCK C ON A.ITEM_ID = C.ITEM_ID \r\n                                                JOIN IT_CHECK_INIT D ON A.CHECK_ID = D.CHECK_ID\r\n                                                WHERE A.CHECK_ID = {0} AND C.STORAGE_ID = {1} and DIFFER_QTY<>0 AND IS_PROCESS=1 ";
        /// <summary>
        /// 反审核修改单据为已开盘
        /// </summary>
        public static string updateCheckMasterOperStatusDelete = @"update IT_CHECK_MASTER set Oper_status='1'
                                                             where CHECK_ID = '{0}' ";
        #endregion
        /// <summary>
        /// 自定义仓出库库存处理
        /// </summary>
        public static string mergeStorageOutCustomStore = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,a.real_qty real_qty, a.large_real_qty large_real_qty, a.valid_price valid_price, a.large_valid_price large_valid_price
                                                           from it_item_store_detail a, it_item_store_master b, bm_item_info d
                                                           where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 ) wsd 
                                                 On ( its.item_id = wsd.item_id and its.storage_id = :2 ) 
                                               When Matched Then 
                                                      update set stock_qty = stock_qty - wsd.real_qty , 
                                                      route_qty = route_qty - wsd.real_qty , 
                                                 
                                                      update_by = :3, update_date = sysdate 
                                                    When Not Matched Then 
                                                      insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, 
                                                create_by,update_by,update_date ) 
                                                      values ( S_IT_STOCK.nextval, wsd.item_id , :4, -1*wsd.real_qty, 0, -1*wsd.real_qty, 0 , wsd.valid_price, 0 , :5,:6,sysdate)";


        /// <summary>
        /// 自定义仓入库库存处理
        /// </summary>
        public static string mergeStorageInCustomStore = @" Merge Into it_stock its 
                                                 Using ( select a.item_id item_id,d.spec,a.real_qty real_qty, a.large_real_qty large_real_qty, a.valid_price valid_price, a.large_valid_price large_valid_price
                                                          from it_item_store_detail a, it_item_store_master b,bm_item_info d
                                                          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 ) isd 
                                                 On ( its.item_id = isd.item_id and its.storage_id = :2 ) 
                                                When Matched Then 
                                                     update set stock_qty = stock_qty + isd.real_qty , 
                                                                route_qty = route_qty + isd.real_qty , 
                                                                update_by = :3, update_date = sysdate 
                                                   When Not Matched Then 
                                                     insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost,
                                            create_by,update_by,update_date ) 
                                                     values ( S_IT_STOCK.nextval, isd.item_id , :4, isd.real_qty , 0, isd.real_qty , 0, isd.valid_price, 0, :5,:6,sysdate)";

        /// <summary>
        /// 自定义仓更新单项均价
        /// </summary>
        public static string updateCustomStoreSheetCostPrice = @" update it_item_store_detail wsd
                                                          set (avg_cost,large_avg_cost,update_by,update_date) = 
                                                              (select its.avg_cost, its.large_avg_cost, :1, sysdate   
                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) 
                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";

        /// <summary>
        /// 自定义仓流水
        /// </summary>
        public static string insertItFlowCustomStore = @" insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,
                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,
                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)
                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,
                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,
                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from it_item_store_detail a
                                                              join bm_item_info b on a.item_id = b.item_id
                                                              join it_stock c on a.item_id = c.item_id 
                                                              join it_item_store_master d on a.master_id = d.master_id
                                                             where a.master_id = :3 and c.storage_id = :4 ";

        /// <summary>
        /// 自定义仓库存入库处理
        /// </summary>
        public static string mergeItStoreStock = @"Merge Into it_store_stock its 
                                                    Using ( select a.item_id item_id,d.spec,a.real_qty real_qty, a.large_real_qty large_real_qty, a.valid_price valid_price,a.large_valid_price large_valid_price
                                                      from it_item_store_detail a, it_item_store_master b, bm_item_info d
                                                      where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 ) wsd 
                                                      On ( its.item_id = wsd.item_id and its.storage_id = :2 )
                                                    When Matched Then 
                                                   update set stock_qty = stock_qty + wsd.real_qty , 
                                                     avg_cost = ( case sign(stock_qty+wsd.real_qty) when 1 then (stock_qty* avg_cost + wsd.real_qty* wsd.valid_price)/(stock_qty+wsd.real_qty) when 0 then wsd.valid_price else wsd.valid_price end) , 
                                                      update_by = :3, update_date = sysdate 
                                                         When Not Matched Then
                                                        insert ( flow_id, item_id, storage_id,  stock_qty, large_stock_qty, avg_cost, large_avg_cost,  create_by,update_by,update_date ) 
                                              values ( S_IT_STORE_STOCK.nextval, wsd.item_id , :4, wsd.real_qty, 0 , wsd.valid_price, 0 , :5,:6,sysdate)";

        /// <summary>
        /// 自定义仓库存出库处理
        /// </summary>
        public static string mergeItStoreStockEx = @"Merge Into it_store_stock its 
                                                    Using ( select a.item_id item_id,d.spec,a.real_qty real_qty, a.large_real_qty large_real_qty, a.valid_price valid_price, a.large_valid_price large_valid_price
                                                      from it_item_store_detail a, it_item_store_master b, bm_item_info d
                                                      where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 ) wsd 
                                                      On ( its.item_id = wsd.item_id and its.storage_id = :2 )
                                                    When Matched Then 
                                                   update set stock_qty = stock_qty - wsd.real_qty ,  
                                                     avg_cost = ( case sign(stock_qty-wsd.real_qty) when 1 then (stock_qty* avg_cost - wsd.real_qty* wsd.valid_price)/(stock_qty-wsd.real_qty) when 0 then wsd.valid_price else wsd.valid_price end) , 
                                                    update_by = :3, update_date = sysdate 
                                                         When Not Matched Then
                                                        insert ( flow_id, item_id, storage_id,  stock_qty, large_stock_qty, avg_cost, large_avg_cost,  create_by,update_by,update_date ) 
                                              values ( S_IT_STORE_STOCK.nextval, wsd.item_id , :4, -1*wsd.real_qty, 0 , wsd.valid_price, 0 , :5,:6,sysdate)";
        /// <summary>
        /// 更新领取单已下单数量
        /// </summary>
        public static string updateVoucherJcOrderQty = @"Merge Into it_item_store_detail isd  Using ( select a.item_id item_id, a.real_qty real_qty,a.large_real_qty large_real_qty,parent_flow_id
                       from it_item_store_detail a
                      where a.master_id = :1 ) wsdd  On ( isd.flow_id = wsdd.parent_flow_id and isd.master_id = :2 )  When Matched Then 
                             update set order_qty = order_qty + wsdd.real_qty , 
                                        large_order_qty = large_order_qty + wsdd.large_real_qty , 
                                        update_by = :3, update_date = sysdate ";
        /// <summary>
        /// 更新领取单单据状态
        /// </summary>
        public static string updateVoucherJcSheetStatus = @" update it_item_store_master wsm 
                                                                 set work_status = case ( select count(*) from it_item_store_detail wsd where wsd.real_qty > wsd.order_qty and wsd.master_id = :1 ) 
                                                                  when 0 then 2 else 1 end,  update_by = :2, update_date = sysdate 
                                                                    where wsm.master_id = :3 ";
        /// <summary>
        /// 更新账面调价单明细项从商品基础资料
        /// </summary>
        public static string updateItSheetDetaiInfoFromItem = @"update it_sheet_detail wsd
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
        /// The statement refreshes one check's summary rows ({0}) from item master data for storage
        /// {1}, and stamps update_by with {2}. The sale price is the JT_ORG_PRICE price for the
        /// highest ORG_ID of storage {1}, falling back to bm_item_info.sale_price. Place comes from
        /// a left join on that storage's places, so an item with no place gets null. More than one
        /// place row, or more than one org price row, for an item makes the scalar subquery fail.
        /// NUM1 takes STAND_PRICE, which updatePdSheetRestPrice uses later: STAND_PRICE 20 with a
        /// brand ratio of 0.35 gives 7, and LEAST(7, sale price 10) is 7.
        /// </summary>
        public static string updateItCheckSumInfoFromItem = @"update it_check_sum wsd
                                                                set (PLACE_ID,SALE_PRICE,PURCHASE_TAX,SALES_TAX,SPEC,RETURN_TYPE,RETURN_RATE,SUP_ID,SUP_RATE,update_by,update_date,NUM1) = 
                                                              (select BII.PLACE_ID,BII.SALE_PRICE,bii.PURCHASE_TAX,bii.SALES_TAX,bii.SPEC,bii.RETURN_TYPE,bii.RETURN_RATE,bii.SUP_ID,bii.SUP_RATE,{2},sysdate, BII.STAND_PRICE    
                                                                 from ( select b.item_id, p.place_id, 
                                                                            nvl((SELECT SALE_PRICE
                                                                             FROM JT_ORG_PRICE T 
                                                                            WHERE T.ORG_ID =
                                                                            (SELECT MAX(ORG_ID)
                                                                                 FROM BM_STORAGE BS
                                                                                WHERE BS.STORAGE_ID = {1})
                                                                                AND T.ITEM_ID = b.item_id),
                                                                             b.sale_price) sale_price, 
                                                                            b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE,b.STAND_PRICE 
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.check_id = {0}) 
                                                        where exists ( select 1 from 
                                                                        ( select b.item_id, p.place_id, b.PURCHASE_TAX,b.SALES_TAX,b.SPEC,b.RETURN_TYPE,b.RETURN_RATE,b.SUP_ID,b.SUP_RATE, b.STAND_PRICE 
                                                                            from bm_item_info b 
                                                                            left join 
                                                                            ( select BPI.PLACE_ID,bpi.item_id from bm_place bp, br_place_item bpi 
                                                                                where bp.storage_id = {1} and BP.PLACE_ID = bpi.place_id
                                                                            ) p on b.item_id = p.item_id
                                                                        ) bii where wsd.item_id = bii.item_id and wsd.check_id = {0}) and wsd.check_id = {0} ";
    }
}
