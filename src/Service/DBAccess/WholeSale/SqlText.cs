/*
 * Holds the SQL text run by the wholesale sheet operations, as static strings over
 * wt_sheet_master, wt_sheet_detail, wt_sheet_record, it_stock, bt_item_supcust, it_flow,
 * FT_PAY_PF_FLOW and the status log. The statements use Oracle features (MERGE, sequence NEXTVAL,
 * SYSDATE, GREATEST/LEAST) with positional :n binds. The exception is
 * mergeDeliveryUpdateRouteStock, which takes {n} placeholders filled by string.Format. Quantities
 * are summed per item_id before it_stock is touched, so several lines of one item act as a single
 * change.
 */
using System.Linq;

namespace Soldafen.Service.DBAccess.WholeSale
{
   /// <summary>
   /// updateVoucherWtOrderQty adds each line of sheet :1 to order_qty and large_order_qty of the
   /// voucher line whose flow_id equals its parent_flow_id within voucher :2. Lines without a match
   /// change nothing, and Oracle's MERGE fails if two source lines hit the same voucher line.
   /// updateVoucherWtSheetStatus then sets work_status to 2 when no line of voucher :1 has real_qty
   /// above order_qty, and to 1 otherwise. For example, lines (10,10) and (5,3) give a count of 1
   /// and so status 1.
   /// </summary>
   public class SqlText
    {
       /// <summary>
       /// The six binds are log type, MASTER_ID, start status, end status, CREATE_BY and UPDATE_BY.
       /// LOG_ID comes from S_WT_SHEET_STATUS_LOG and both dates from SYSDATE. Callers uppercase
       /// the text before running it, which leaves binds and the sequence name unchanged.
       /// </summary>
       public static string insertWtSheetStatusLog = "INSERT INTO WT_SHEET_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)\r\n                                                        VALUES(S_WT_SHEET_STATUS_LOG.NEXTVAL,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE)";

       /// <summary>
       /// Keeps price history per item, sheet type and target. The source takes, for each item on
       /// sheet :1, the highest valid_price and large_valid_price over its lines, joined to the
       /// master for sheet_type. A matched row takes that price as its last price and widens its
       /// top/bottom range. For example, stored 8/5 with price 6 stays 8/5 with last 6, while price
       /// 9 makes top 9. An unmatched item gets a new row with all three prices equal. GREATEST and
       /// LEAST yield NULL if the stored value is NULL. Binds: master, target, updater, target,
       /// creator, updater.
       /// </summary>
       public static string mergeBrItemSupCust = " Merge Into bt_item_supcust bis\r\n" +
                                                      "                                                      Using ( select b.item_id item_id, b.valid_price valid_price, b.large_valid_price large_valid_price, a.sheet_type sheet_type\r\n" +
                                                      "                                                                from wt_sheet_master a, \r\n" +
                                                      "                                                                    (select master_id,item_id, max(valid_price) valid_price, max(large_valid_price) large_valid_price \r\n" +
                                                      "                                                                       from wt_sheet_detail \r\n" +
                                                      "                                                                      where master_id = :1 group by master_id,item_id) b  \r\n" +
                                                      "                                                                where a.master_id = b.master_id ) wsd\r\n" +
                                                      "                                                      On ( bis.item_id = wsd.item_id and bis.sheet_type = wsd.sheet_type and bis.target_id = :2 ) " +
                                      " When Matched Then" +
                                      "       update set last_price = wsd.valid_price, large_last_price = wsd.large_valid_price," +
                                      "                  top_price = greatest(top_price, wsd.valid_price)," +
                                      "                  large_top_price = greatest(large_top_price, wsd.large_valid_price)," +
                                      "                  bottom_price = least(bottom_price, wsd.valid_price)," +
                                      "                  large_bottom_price = least(large_bottom_price, wsd.large_valid_price)," +
                                      "                  update_by = :3, update_date = sysdate " +
                                  " When Not Matched Then" +
                                      "       insert ( flow_id, item_id, target_id, sheet_type, last_price, large_last_price, top_price, large_top_price, bottom_price, large_bottom_price, create_by,update_by,update_date )" +
                                      "       values ( S_BT_ITEM_SUPCUST.nextval,wsd.item_id,:4,wsd.sheet_type,wsd.valid_price,wsd.large_valid_price,wsd.valid_price,wsd.large_valid_price,wsd.valid_price,wsd.large_valid_price,:5,:6,sysdate)";

       /// <summary>
       /// Lowers in-transit stock when a sheet is first saved. For each item on sheet :1, real_qty
       /// is summed and subtracted from route_qty at storage :2; large_route_qty is left alone.
       /// Items missing from bm_item_info drop out of the join and are not touched. A missing stock
       /// row is created with route_qty at minus the sum, large_route_qty 0 and avg costs from the
       /// item's in prices. For example, lines of 4 and 6 for one item lower route_qty by 10.
       /// </summary>
       public static string mergeDeliveryInsertRouteStock = " Merge Into it_stock its " +
                                                     " Using ( select a.item_id item_id, a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price " +
                                                     "         from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from wt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b " +
                                                     "          where a.item_id = b.item_id ) wsd " +
                                                     " On ( its.item_id = wsd.item_id and its.storage_id = :2 ) " +
                                 " When Matched Then" +
                                     "       update set route_qty = route_qty - wsd.real_qty ," +
                                     "                  update_by = :3, update_date = sysdate " +
                                 " When Not Matched Then" +
                                     "       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )" +
                                     "       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty * -1 , 0 , wsd.in_price, wsd.large_in_price , :5,:6,sysdate)";

       /// <summary>
       /// Applies only the change since the last save, by diffing summed detail quantities of sheet
       /// {0} against its wt_sheet_record snapshot. Changed items give detail minus snapshot, new
       /// items their detail sum and removed items minus their snapshot sum; unchanged items give
       /// no row. Each result is subtracted from route_qty at storage {1}. For example, A 10→12
       /// lowers route_qty by 2, B 5→gone raises it by 5, and C new at 3 lowers it by 3. The --
       /// comments end at the embedded line breaks, so those must stay, and any literal brace must
       /// be doubled for string.Format.
       /// </summary>
       public static string mergeDeliveryUpdateRouteStock = " \r\n" +
                                                            "                                                            Merge Into it_stock its\r\n" +
                                                            "                                                            Using ( select aa.item_id,sum(aa.real_qty) real_qty,sum(aa.real_qty*bb.spec) large_real_qty,max(bb.in_price) in_price,max(bb.large_in_price) large_in_price from \r\n" +
                                                            "                                                            (\r\n" +
                                                            "                                                            --明细表中与中间表中相同记录(修改的记录)\r\n" +
                                                            "                                                            select t.item_id,sum(real_qty) real_qty\r\n" +
                                                            "                                                            from \r\n" +
                                                            "                                                            (\r\n" +
                                                            "\t                                                            select a.item_id,(a.real_qty - b.real_qty) real_qty\r\n" +
                                                            "\t                                                            from (select item_id,sum(real_qty) real_qty from wt_sheet_detail where master_id = {0} group by item_id) a, \r\n" +
                                                            "\t\t                                                            (select item_id,sum(real_qty) real_qty from wt_sheet_record where master_id = {0} group by item_id) b\r\n" +
                                                            "\t                                                            where a.item_id = b.item_id \r\n" +
                                                            "\t                                                            and a.real_qty <> b.real_qty\r\n" +
                                                            "                                                            ) t\r\n" +
                                                            "                                                            group by t.item_id\r\n" +
                                                            "                                                            union all \r\n" +
                                                            "                                                            --明细表中存在,中间表中不存在的记录(新增记录)\r\n" +
                                                            "                                                            select t.item_id,sum(real_qty) real_qty\r\n" +
                                                            "                                                            from \r\n" +
                                                            "                                                            (\r\n" +
                                                            "\t                                                            select a.item_id,a.real_qty\r\n" +
                                                            "\t                                                            from (select item_id,sum(real_qty) real_qty from wt_sheet_detail where master_id ={0} group by item_id) a\r\n" +
                                                            "\t                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from wt_sheet_record where master_id = {0} group by item_id) b)\r\n" +
                                                            "                                                            ) t\r\n" +
                                                            "                                                            group by t.item_id\r\n" +
                                                            "\r\n" +
                                                            "                                                            union all \r\n" +
                                                            "\t\r\n" +
                                                            "                                                            --明细表中不存在,中间表中存在的记录(删除记录)\r\n" +
                                                            "                                                            select t.item_id,sum(real_qty) * -1 real_qty\r\n" +
                                                            "                                                            from \r\n" +
                                                            "                                                            (\r\n" +
                                                            "\t                                                            select a.item_id,a.real_qty\r\n" +
                                                            "\t                                                            from (select item_id,sum(real_qty) real_qty from wt_sheet_record where master_id = {0} group by item_id) a\r\n" +
                                                            "\t                                                            where a.item_id not in (select b.item_id from (select item_id,sum(real_qty) real_qty from wt_sheet_detail where master_id = {0} group by item_id) b)\r\n" +
                                                            "                                                            ) t\r\n" +
                                                            "                                                            group by t.item_id) aa,bm_item_info bb\r\n" +
                                                            "                                                            where aa.item_id=bb.item_id\r\n" +
                                                            "                                                            group by aa.item_id) wsd\r\n" +
                                                            "                                                            On ( its.item_id = wsd.item_id and its.storage_id = {1} ) \r\n" +
                                                            "                                                            When Matched Then\r\n" +
                                                            "                                                                update set route_qty = route_qty - wsd.real_qty ,\r\n" +
                                                            "                                                                --large_route_qty = large_route_qty - wsd.large_real_qty ,\r\n" +
                                                            "                                                                update_by = {2}, update_date = sysdate \r\n" +
                                                            "                                                            When Not Matched Then \r\n" +
                                                            "                                                                insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date ) \r\n" +
                                                            "                                                                values ( S_IT_STOCK.nextval, wsd.item_id , {1}, wsd.real_qty * -1 , 0 , wsd.in_price, wsd.large_in_price , {2},{2},sysdate)";

       /// <summary>
       /// Adds back, per item, the detail sums of sheet :1 to route_qty at storage :2; a missing
       /// stock row starts at plus the sum. Each save leaves route_qty reduced by the sheet's
       /// current totals, so adding those totals back undoes every save. For example, a sheet saved
       /// at 10, re-saved at 12 and then voided restores 12.
       /// </summary>
       public static string mergeDeliveryDelAddRouteStock = " Merge Into it_stock its " +
                                                     " Using ( select a.item_id item_id,a.real_qty real_qty, a.large_real_qty large_real_qty, b.in_price in_price, b.large_in_price large_in_price " +
                                                     "          from (select master_id,item_id, sum(real_qty) real_qty, sum(large_real_qty) large_real_qty from wt_sheet_detail where master_id = :1 group by master_id,item_id) a, bm_item_info b " +
                                                     "           where a.item_id = b.item_id ) wsd " +
                                                     " On ( its.item_id = wsd.item_id and its.storage_id = :2 ) " +
                                 " When Matched Then" +
                                     "       update set route_qty = route_qty + wsd.real_qty ," +
                                     "                  update_by = :3, update_date = sysdate " +
                                 " When Not Matched Then" +
                                     "       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )" +
                                     "       values ( S_IT_STOCK.nextval, wsd.item_id , :4, wsd.real_qty , 0 , wsd.in_price, wsd.large_in_price , :5,:6,sysdate)";


       /// <summary>
       /// Drops the snapshot of sheet :1. It runs before every snapshot insert, so a sheet never
       /// holds two copies, and also on outbound audit and void.
       /// </summary>
       public static string deleteWholeSheetRecord = " delete from wt_sheet_record where master_id = :1 ";


       /// <summary>
       /// Copies every current detail line of sheet :3 into the snapshot, keeping the line's
       /// flow_id as detail_flow_id along with its quantities; :1 and :2 are creator and updater.
       /// The next edit-path save sums these rows per item for its diff.
       /// </summary>
       public static string insertWholeSheetRecord = "  insert into wt_sheet_record(flow_id,master_id,detail_flow_id,item_id,real_qty,large_real_qty,create_by,update_by,update_date)\r\n" +
                                               "                                                                 select s_wt_sheet_record.nextval,master_id,flow_id,item_id,real_qty,large_real_qty,:1,:2,sysdate\r\n" +
                                               "                                                                  from  wt_sheet_detail where master_id = :3";

       /// <summary>
       /// SO audit: stock_qty is reduced per item by the summed line quantity. A missing stock row is
       /// created with both in-transit and on-hand quantity at minus that quantity.
       /// </summary>
       public static string mergeStorageForWtOut = " Merge Into it_stock its " +
                                                     " Using ( select a.item_id item_id,d.spec,sum(a.real_qty) real_qty, sum(a.large_real_qty) large_real_qty, max(a.valid_price) valid_price, max(a.large_valid_price) large_valid_price " +
                                                     "          from wt_sheet_detail a, wt_sheet_master b,bm_item_info d " +
                                                     "          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 group by a.item_id,d.spec ) isd " +
                                                     " On ( its.item_id = isd.item_id and its.storage_id = :2 ) " +
                                 " When Matched Then" +
                                     "       update set stock_qty = stock_qty - isd.real_qty ," +
                                     "                  update_by = :3, update_date = sysdate " +
                                 " When Not Matched Then" +
                                 "       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )" +
                                 "       values ( S_IT_STOCK.nextval, isd.item_id , :4, -1 * isd.real_qty , 0 , -1 * isd.real_qty , 0 , isd.valid_price, 0, :5,:6,sysdate)";

       /// <summary>
       /// RI audit: both stock_qty and route_qty are raised by the returned quantity. A new row
       /// starts with both set to the item's summed quantity and its highest line price as its cost.
       /// </summary>
       public static string mergeStorageForWtIn = " Merge Into it_stock its " +
                                                     " Using ( select a.item_id item_id,d.spec,sum(a.real_qty) real_qty, sum(a.large_real_qty) large_real_qty, max(a.valid_price) valid_price, max(a.large_valid_price) large_valid_price " +
                                                     "          from wt_sheet_detail a, wt_sheet_master b,bm_item_info d " +
                                                     "          where a.master_id = b.master_id and a.item_id = d.item_id and a.master_id = :1 group by a.item_id,d.spec ) isd " +
                                                     " On ( its.item_id = isd.item_id and its.storage_id = :2 ) " +
                                 " When Matched Then" +
                                     "       update set stock_qty = stock_qty + isd.real_qty ," +
                                     "                  route_qty = route_qty + isd.real_qty ," +
                                     "                  update_by = :3, update_date = sysdate " +
                                 " When Not Matched Then" +
                                     "       insert ( flow_id, item_id, storage_id, route_qty, large_route_qty, stock_qty, large_stock_qty, avg_cost, large_avg_cost, create_by,update_by,update_date )" +
                                     "       values ( S_IT_STOCK.nextval, isd.item_id , :4, isd.real_qty , 0 , isd.real_qty , 0 , isd.valid_price, 0, :5,:6,sysdate)";

       /// <summary>
       /// Copies avg_cost and large_avg_cost from the stock row at storage :2 onto each line of
       /// sheet :4, with :1 as updater. The EXISTS test on :3, the same storage again, leaves lines
       /// with no stock row untouched; otherwise the scalar subquery would set their costs to NULL.
       /// More than one it_stock row per item and storage makes the subquery fail. Because it runs
       /// right after the audit stock merge, a stock row that merge just created carries the
       /// sheet's highest valid_price for the item as avg_cost.
       /// </summary>
       public static string updateSheetCostPriceForWtSheet = " update wt_sheet_detail wsd\r\n" +
                                                             "                                                          set (avg_cost,large_avg_cost,update_by,update_date) = \r\n" +
                                                             "                                                              (select its.avg_cost, its.large_avg_cost,:1,sysdate  \r\n" +
                                                             "                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2) \r\n" +
                                                             "                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :3 ) and wsd.master_id = :4 ";

       /// <summary>
       /// Performs the same copy into v_avg_cost and large_v_avg_cost, without update stamps; the
       /// binds are storage, storage, sheet. Both audit helpers run it directly after the previous
       /// statement, so for those lines the two cost pairs hold the same values.
       /// </summary>
       public static string updateSheetVoucherCostPriceForWtSheet = " update wt_sheet_detail wsd\r\n" +
                                                                     "                                                          set (v_avg_cost,large_v_avg_cost) = \r\n" +
                                                                     "                                                              (select its.avg_cost, its.large_avg_cost  \r\n" +
                                                                     "                                                                 from it_stock its where wsd.item_id = its.item_id and its.storage_id = :1) \r\n" +
                                                                     "                                                        where exists ( select * from it_stock its where wsd.item_id = its.item_id and its.storage_id = :2 ) and wsd.master_id = :3 ";

       /// <summary>
       /// Writes one it_flow row per detail line of sheet :3, joining item info, the master and the
       /// it_stock row at storage :4. Lines whose item has no stock row there, or no bm_item_info
       /// row, produce no flow row. avg_cost takes the stock row's cost, and r_avg_cost takes the
       /// line's own avg_cost. The pre_* quantities read it_stock as it stands when this runs,
       /// which in both audit helpers is after the stock merge. oper_by and oper_date come from the
       /// master's UPDATE_BY and UPDATE_DATE.
       /// </summary>
       public static string insertItFlowWtSheet = " insert into it_flow (flow_id,item_flow_id,master_id,sheet_code,sheet_type,io_type,oper_by,oper_date,item_id,storage_id,d_storage_id,target_id,\r\n" +
                                                                   "                                                                    real_qty,large_real_qty,price,large_price,spec,avg_cost,large_avg_cost,r_avg_cost,large_r_avg_cost,SALE_PRICE,PURCHASE_TAX ,SALES_TAX ,RETURN_TYPE ,RETURN_RATE ,SUP_ID ,SUP_RATE ,\r\n" +
                                                                   "                                                                    pre_route_qty,pre_stock_qty,large_pre_route_qty,large_pre_stock_qty,create_by,update_by,update_date)\r\n" +
                                                           "                                                            select s_it_flow.nextval,a.flow_id,a.master_id,d.sheet_code,d.sheet_type,d.io_type,d.update_by,d.update_date,a.item_id,d.storage_id,d.d_storage_id,d.storage_id,\r\n" +
                                                           "                                                                   a.real_qty,a.large_real_qty,a.valid_price,a.large_valid_price,a.spec,c.avg_cost,c.large_avg_cost,a.avg_cost,a.large_avg_cost,b.SALE_PRICE,b.PURCHASE_TAX ,b.SALES_TAX ,b.RETURN_TYPE ,b.RETURN_RATE ,b.SUP_ID ,b.SUP_RATE ,\r\n" +
                                                           "                                                                  c.route_qty,c.stock_qty,c.large_route_qty,c.large_stock_qty,:1,:2,sysdate from wt_sheet_detail a\r\n" +
                                                           "                                                              join bm_item_info b on a.item_id = b.item_id\r\n" +
                                                           "                                                              join it_stock c on a.item_id = c.item_id \r\n" +
                                                           "                                                              join wt_sheet_master d on a.master_id = d.master_id\r\n" +
                                                           "                                                             where a.master_id = :3 and c.storage_id = :4 ";

       public static string insertPayFlowForWholeSale = "INSERT INTO FT_PAY_PF_FLOW (FLOW_ID,SHEET_MASTER_ID,SHEET_CODE,SHEET_TYPE,VOUCHER_ID,VOUCHER_CODE,\r\n" +
                                                            "\t                                                            ACCT_TYPE,ACCT_DATE,SHEET_AMT,SHOULD_AMT,TARGET_ID,ORG_ID,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)\r\n" +
                                                            "                                                            SELECT s_ft_pay_pf_flow.nextval,MASTER_ID,SHEET_CODE,SHEET_TYPE,VOUCHER_ID,:1, :2,UPDATE_DATE,\r\n" +
                                                                    "                                                                    (SELECT SUM(REAL_QTY * VALID_PRICE) FROM WT_SHEET_DETAIL WHERE MASTER_ID = :3) SHEET_AMT,\r\n" +
                                                                    "                                                                    (SELECT SUM(REAL_QTY * VALID_PRICE) FROM WT_SHEET_DETAIL WHERE MASTER_ID = :4) SHOULD_AMT,\r\n" +
                                                                    "                                                                    TARGET_ID,:5,:6,SYSDATE,:7,SYSDATE \r\n" +
                                                                "                                                                FROM WT_SHEET_MASTER WHERE MASTER_ID = :8";

        //更新ORDER_QTY字段
        public static string updateVoucherWtOrderQty = " Merge Into wt_sheet_detail wsd" +
                              "  Using (" +
                              " select a.item_id item_id, a.real_qty real_qty,a.large_real_qty large_real_qty,parent_flow_id " +
                              "           from wt_sheet_detail a " +
                              "           where a.master_id = :1 " +
                              ") wsdd" +
                              "  On ( wsd.flow_id = wsdd.parent_flow_id and wsd.master_id = :2 ) " +
          " When Matched Then" +
              "       update set order_qty = order_qty + wsdd.real_qty ," +
              "                  large_order_qty = large_order_qty + wsdd.large_real_qty ," +
              "                  update_by = :3, update_date = sysdate ";

        //更新单据审核状态
        public static string updateVoucherWtSheetStatus = " update wt_sheet_master wsm \r\n" +
                                                                "                                                                set work_status = case ( select count(*) from wt_sheet_detail wsd where wsd.real_qty > wsd.order_qty and wsd.master_id = :1 ) \r\n" +
                                                                "                                                                 when 0 then 2 else 1 end,  update_by = :2, update_date = sysdate  where wsm.master_id = :3 ";

    }
}
