/*
 * Drives wholesale sales and returns through the web service and checks stock, record rows,
 * payment flows and sheet status in the database after each call. Each test sets up its own items
 * and stock under its own numbers. StockOf reads three figures: the middle one moves when a sheet
 * is saved or deleted, and the first only at audit. Save calls return a sheet code, which Id turns
 * into the master id that audit, delete and the queries take.
 */
using System;
using System.Data;
using Xunit;
using static Soldafen.Tests.Client;

namespace Soldafen.Tests
{
    /// <summary>Wholesale sale (SO) and wholesale return (RI).</summary>
    public class WholeSaleTests
    {
        private static DataTable Lines(params object[][] lines)
        {
            return Client.Lines("WT_SHEET_DETAIL", lines);
        }

        /// <summary>
        /// Builds one detail row as alternating column names and values. The three fixed pairs fill
        /// indexes 0 to 5, so any extra pairs are appended from index 6; for example,
        /// PARENT_FLOW_ID and its value become items 6 and 7.
        /// </summary>
        private static object[] Line(int item, decimal qty, decimal price, params object[] more)
        {
            object[] line = { "ITEM_ID", item, "REAL_QTY", qty, "VALID_PRICE", price };
            Array.Resize(ref line, 6 + more.Length);
            more.CopyTo(line, 6);
            return line;
        }

        /// <summary>
        /// Save calls answer with the sheet code, while the other calls key on master_id, so this
        /// looks it up.
        /// </summary>
        private static string Id(string sheetCode)
        {
            return One("select master_id from wt_sheet_master where sheet_code = :1", sheetCode);
        }

        [Fact]
        public void ASaleHoldsRouteStockAsSavedThenTakesStockAndChargesTheCustomer()
        {
            Item(50201, 520, 5, 9);
            Item(50202, 520, 4, 20);
            Stock(520, 50201, 10, 5);
            // Item 50202 gets no Stock call, so saving holds its quantity against zero.
            string so = Ws.SaveSO(Pack(Sheet("WT_SHEET_MASTER", 520, 5201), Lines(Line(50201, 3, 9), Line(50202, 2, 20))));
            Assert.StartsWith(Day("10061006"), so);
            string id = Id(so);
            // Saving only holds stock. With 10 on hand and 3 saved, the middle figure drops to 7
            // and the first stays 10; for 50202 it goes from 0 to -2.
            Assert.Equal("10/7/5", StockOf(520, 50201));
            Assert.Equal("0/-2/4", StockOf(520, 50202));

            // Saved again with 5 instead of 3: route stock moves by the difference only.
            DataTable lines = Load("WT_SHEET_DETAIL", "master_id = :1 order by order_id", id);
            lines.Rows[0]["REAL_QTY"] = 5;
            Assert.Equal(so, Ws.SaveSO(Pack(Open("WT_SHEET_MASTER", id), lines)));
            // The held figure moves from 7 to 5, by the 2 added, not by another full 5.
            Assert.Equal("10/5/5", StockOf(520, 50201));
            // The record table keeps one row per item with its currently saved quantity.
            Assert.Equal("50201 5,50202 2", One("select string_agg(item_id || ' ' || real_qty::float8, ',' order by item_id) from wt_sheet_record where master_id = :1", id));

            // The ORG_ID set on the reopened master before the audit shows up in the payment flow
            // below.
            Assert.Equal("1", Ws.AuditSO(Pack(Open("WT_SHEET_MASTER", id, "ORG_ID", 9))));
            // Audit takes the 5 from the first figure; the middle one, already held at save, stays
            // 5.
            Assert.Equal("5/5/5", StockOf(520, 50201));
            Assert.Equal("-2/-2/4", StockOf(520, 50202));
            Assert.Equal("2 5", One("select oper_status || ' ' || audit_by from wt_sheet_master where master_id = :1", id));
            // Audit clears the sheet's record rows once the stock is taken.
            Assert.Equal("0", One("select count(*) from wt_sheet_record where master_id = :1", id));
            Assert.Equal("5 5 5 520,4 4 -2 520", One("select string_agg(d.avg_cost::float8 || ' ' || d.v_avg_cost::float8 || ' ' || f.pre_stock_qty::float8 || ' ' || f.target_id, ',' order by d.order_id) "
                + "from wt_sheet_detail d join it_flow f on f.item_flow_id = d.flow_id and f.sheet_type = 10061006 where d.master_id = :1", id));
            // The sale price 9 is written as the customer's last, top and bottom price for the
            // item.
            Assert.Equal("9 9 9", One("select last_price::float8 || ' ' || top_price::float8 || ' ' || bottom_price::float8 from bt_item_supcust where item_id = 50201 and target_id = 5201"));
            // The customer owes 5 x 9 + 2 x 20.
            Assert.Equal("1 85 85 5201 9", One("select acct_type || ' ' || sheet_amt::float8 || ' ' || should_amt::float8 || ' ' || target_id || ' ' || org_id from ft_pay_pf_flow where sheet_type = 10061006 and sheet_master_id = :1", id));
        }

        [Fact]
        public void ReturnsAgainstASaleGiveStockBackAndFillTheSale()
        {
            Item(50211, 521, 5, 9);
            Item(50212, 521, 5, 9);
            Stock(521, 50211, 10, 5);
            Stock(521, 50212, 10, 5);
            string so = Id(Ws.SaveSO(Pack(Sheet("WT_SHEET_MASTER", 521, 5211), Lines(Line(50211, 4, 9), Line(50212, 4, 9)))));
            Ws.AuditSO(Pack(Open("WT_SHEET_MASTER", so, "ORG_ID", 9)));
            Assert.Equal("6/6/5", StockOf(521, 50211));
            DataTable soLines = Rows("select flow_id from wt_sheet_detail where master_id = :1 order by order_id", so);
            // Saves a return linked to the sale by VOUCHER_ID, with each line pointing at the
            // matching sale line's flow row, and returns its master id.
            Func<decimal, decimal, string> ret = (qty1, qty2) =>
            {
                string ri = Ws.SaveRI(Pack(Sheet("WT_SHEET_MASTER", 521, 5211, "VOUCHER_ID", so),
                    Lines(Line(50211, qty1, 9, "PARENT_FLOW_ID", soLines.Rows[0][0]), Line(50212, qty2, 9, "PARENT_FLOW_ID", soLines.Rows[1][0]))));
                Assert.StartsWith(Day("10061008"), ri);
                return Id(ri);
            };
            // Reads the sale's work_status and each line's order_qty, which grows with each
            // audited return.
            Func<string> filled = () => One("select m.work_status || ' ' || string_agg(d.order_qty::float8::text, ' ' order by d.order_id) from wt_sheet_master m join wt_sheet_detail d on d.master_id = m.master_id where m.master_id = :1 group by m.master_id", so);

            string first = ret(1, 4);
            // A saved but unaudited return moves no stock.
            Assert.Equal("6/6/5", StockOf(521, 50211));
            Assert.Equal("1", Ws.AuditRI(Pack(Open("WT_SHEET_MASTER", first, "ORG_ID", 9, "VOUCHER_CODE", "X1"))));
            Assert.Equal("7/7/5", StockOf(521, 50211));
            // After returning 1 and 4, the second line is fully returned and the first has 1 of 4,
            // so work_status is 1. After 3 more below, both lines reach 4 and it becomes 2.
            Assert.Equal("1 1 4", filled());
            // The return's flow has acct_type 0 and should_amt (1 + 4) x 9 = 45, and it carries
            // the VOUCHER_CODE set before the audit.
            Assert.Equal("0 45 X1", One("select acct_type || ' ' || should_amt::float8 || ' ' || voucher_code from ft_pay_pf_flow where sheet_type = 10061008 and sheet_master_id = :1", first));

            Assert.Equal("1", Ws.AuditRI(Pack(Open("WT_SHEET_MASTER", ret(3, 0), "ORG_ID", 9))));
            Assert.Equal("2 4 4", filled());

            // The third return is deleted unaudited: oper_status 1 marks it, and stock ends at 6 +
            // 1 + 3 = 10 from the two audited returns.
            string third = ret(1, 1);
            Assert.Equal("1", Ws.DeleteRI(Pack(Open("WT_SHEET_MASTER", third))));
            Assert.Equal("1", One("select oper_status from wt_sheet_master where master_id = :1", third));
            Assert.Equal("10/10/5", StockOf(521, 50211));
        }

        [Fact]
        public void DeletingASaleGivesItsRouteStockBack()
        {
            Item(50221, 522, 5, 9);
            Item(50222, 522, 5, 9);
            Stock(522, 50221, 10, 5);
            // Two lines of 50221 hold 3 + 2 = 5 between them.
            string id = Id(Ws.SaveSO(Pack(Sheet("WT_SHEET_MASTER", 522, 5221), Lines(Line(50221, 3, 9), Line(50221, 2, 9), Line(50222, 1, 9)))));
            Assert.Equal("10/5/5", StockOf(522, 50221));
            Assert.Equal("1", Ws.DeleteSO(Pack(Open("WT_SHEET_MASTER", id))));
            Assert.Equal("10/10/5", StockOf(522, 50221));
            // 50222 had no stock row, and the delete leaves it back at zero.
            Assert.Equal("0/0/5", StockOf(522, 50222));
            // Delete marks the sheet with oper_status 1 and removes its record rows.
            Assert.Equal("1 0", One("select m.oper_status || ' ' || count(r.flow_id) from wt_sheet_master m left join wt_sheet_record r on r.master_id = m.master_id where m.master_id = :1 group by m.oper_status", id));
        }

        [Fact]
        public void ASaleListingAnItemOnTwoLinesTakesTheirSumAtItsAudit()
        {
            Item(50231, 523, 5, 9);
            Stock(523, 50231, 10, 5);
            // Item 50231 appears on two lines, with 3 and 2.
            string id = Id(Ws.SaveSO(Pack(Sheet("WT_SHEET_MASTER", 523, 5231), Lines(Line(50231, 3, 9), Line(50231, 2, 9)))));
            Assert.Equal("1", Ws.AuditSO(Pack(Open("WT_SHEET_MASTER", id, "ORG_ID", 9))));
            // Audit takes 3 + 2 = 5 from the 10 on hand.
            Assert.Equal("5/5/5", StockOf(523, 50231));
        }
    }
}
