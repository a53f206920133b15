/*
 * Exercises the VIP card methods of the web service: batch issue of members and cards,
 * stored-value top-up with gifts, point exchange for goods including batch stock, and the paid
 * card's annual fee with its online payment. Setup seeds a storage, two items, stock and a card
 * all numbered by the test's id, and the private builders make the client tables that are packed
 * and sent. Card and Saving feed SavingAdd and AnnualFeeAdd, Payment adds the fee's payment
 * fields, and Goods and Points feed PointToGoods. Each test then compares stock, points and flow
 * rows through Scalar queries.
 */
using System;
using System.Collections;
using System.Data;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;
using static Soldafen.Tests.Db;

namespace Soldafen.Tests
{
    /// <summary>VIP cards: issue, top-up, points for goods and the paid card's annual fee.</summary>
    public class VipTests
    {
        /// <summary>
        /// This test class has its own WebService instance.
        /// </summary>
        private readonly WebService ws = new WebService();
        /// <summary>
        /// The text is taken once, when the class is first used, and serves as the gift rows'
        /// UPDATE_DATE.
        /// </summary>
        private static readonly string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>Storage, supplier, two items of it with 100 in stock at cost 5, and a card with 1000 points.</summary>
        private static void Setup(int id)
        {
            // Storage, supplier, items and stock share the id, with the second item at id+1. Each
            // stock row starts at 100 in stock and in route with cost 5, so exchanging 2 leaves
            // 98/98. The card starts with 1000 points and no balance.
            Sql($"insert into bm_storage (storage_id, storage_code, org_id) values ({id}, 'S{id}', {id})",
                $"insert into bm_supplier (sup_id, sup_code) values ({id}, 'G{id}')",
                $"insert into bm_item_info (item_id, item_code, sup_id, in_price, sale_price, spec, purchase_tax, sales_tax, return_type, return_rate, sup_rate, is_batch) values ({id}, 'V{id}', {id}, 5, 20, 1, 13, 13, 0, 0, 0, 0), ({id + 1}, 'V{id + 1}', {id}, 5, 20, 1, 13, 13, 0, 0, 0, 0)",
                $"insert into it_stock (flow_id, item_id, storage_id, route_qty, stock_qty, avg_cost, large_avg_cost, large_route_qty, large_stock_qty) values ({id}, {id}, {id}, 100, 100, 5, 5, 100, 100), ({id + 1}, {id + 1}, {id}, 100, 100, 5, 5, 100, 100)",
                $"insert into vm_card_info (card_id, card_code, now_point, now_amt) values ({id}, 'C{id}', 1000, 0)");
        }

        private static DataTable Goods(int id, params object[][] itemQtyPoint)
        {
            DataTable dt = Table("VT_GOODS_FLOW", "FLOW_ID,SHEET_CODE,ORDER_ID,CARD_ID,STORAGE_ID,ITEM_ID,ITEM_QTY,ITEM_POINT,CREATE_ORG,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE");
            // Each entry is item, quantity and points. Card, storage and CREATE_ORG are the id,
            // and both creator and updater are 3.
            foreach (object[] r in itemQtyPoint) dt.Rows.Add(null, null, null, id, id, r[0], r[1], r[2], id, 3, null, 3, null);
            return dt;
        }

        private static DataTable Points(int id, int points)
        {
            // This is a single point flow row of the given points, leaving IO and operation types
            // to the service.
            return Table("VT_POINT_FLOW", "FLOW_ID,SHEET_CODE,CARD_ID,STORAGE_ID,IO_TYPE,OPER_TYPE,OPER_DESC,CURR_POINT,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE", R(null, null, id, id, null, null, null, points, 3, null, 3, null));
        }

        /// <summary>The card as the counter loads it, with its balance raised.</summary>
        private static DataTable Card(int id, int amount)
        {
            // NOW_AMT is set to the balance after the top-up, not to the amount added, and the
            // updater to 3.
            DataTable dt = Load("vm_card_info", "card_id = :1", id);
            dt.Rows[0]["NOW_AMT"] = amount;
            dt.Rows[0]["UPDATE_BY"] = 3;
            return dt;
        }

        private static DataTable Saving(int flow, int card, int amount)
        {
            // The chosen FLOW_ID lets tests find the row and is quoted in the annual fee's
            // operation note. Card, storage and new storage all use the card id.
            return Table("VT_SAVING_FLOW", "FLOW_ID,CARD_ID,STORAGE_ID,NEW_STORAGE_ID,IO_TYPE,OPER_TYPE,CURR_AMT,CREATE_BY,UPDATE_BY", R(flow, card, card, card, 1, 1, amount, 3, 3));
        }

        private static Hashtable Payment(string code, int amount)
        {
            // OTHER1 and OTHER2 each join two values with a bar. PAY_CODE is the trade number that
            // must match an online payment row.
            return new Hashtable { { "PAY_WAY_CODE", "UMS" }, { "PAY_AMT", amount }, { "OTHER1", "C" + code + "|金卡" }, { "OTHER2", "V" + code + "|张三" }, { "OTHER3", "王五" }, { "PAY_CODE", "P" + code }, { "NUM1", 2 } };
        }

        /// <summary>
        /// Gives stock/route per item of the storage in item order, such as 98/98 99/99.
        /// </summary>
        private static string Stock(int id) { return Scalar($"select string_agg(stock_qty || '/' || route_qty, ' ' order by item_id) from it_stock where storage_id = {id}"); }

        [Fact]
        public void CardsAreIssuedToppedUpPaidForAndExchangePointsForGoods()
        {
            Setup(4801);
            // The cards are sent without VIP_ID and end up tied to the members whose VIP_CODE
            // equals their CARD_CODE.
            Assert.Equal("1", ws.BatchSaveCard(Pack(Table("VM_VIP_INFO", "VIP_ID,VIP_CODE,VIP_NAME", R(null, "C4811", "甲"), R(null, "C4812", "乙")),
                Table("VM_CARD_INFO", "CARD_ID,CARD_CODE,VIP_ID,NOW_POINT", R(null, "C4811", null, 0), R(null, "C4812", null, 0)))));
            Assert.Equal("C4811=甲 C4812=乙", Scalar("select string_agg(c.card_code || '=' || v.vip_name, ' ' order by c.card_code) from vm_card_info c join vm_vip_info v on v.vip_id = c.vip_id where c.card_code in ('C4811', 'C4812')"));

            // The card table brings the balance of 100, and saving flow 4801 records the 100
            // added.
            Assert.Equal("1", ws.SavingAdd(Pack(Card(4801, 100), Saving(4801, 4801, 100))));
            Assert.Equal("100 100", Scalar("select c.now_amt || ' ' || s.curr_amt from vm_card_info c, vt_saving_flow s where c.card_id = 4801 and s.flow_id = 4801"));

            // This takes 2 of item 4801 at 100 points and 1 of 4802 at 50, so the card ends at
            // 1000 − 2×100 − 50 = 750.
            string sheet = ws.PointToGoods(Pack(Goods(4801, R(4801, 2, 100), R(4802, 1, 50)), Points(4801, -200)));
            // The sheet number is type 10061040, today's yyMMdd and five digits.
            Assert.Matches("^10061040" + DateTime.Now.ToString("yyMMdd") + @"\d{5}$", sheet);
            Assert.Equal("98/98 99/99", Stock(4801));
            Assert.Equal("750", Scalar("select now_point from vm_card_info where card_id = 4801"));
            // The goods lines are numbered 1 and 2 and take the stock's average cost of 5.
            Assert.Equal("1:4801*2@5 2:4802*1@5", Scalar("select string_agg(order_id || ':' || item_id || '*' || item_qty || '@' || avg_cost, ' ' order by order_id) from vt_goods_flow where sheet_code = :1", sheet));
            Assert.Equal("4801 10061040 0 2 5 4801|4802 10061040 0 1 5 4801", Scalar("select string_agg(concat_ws(' ', item_id, sheet_type, io_type, real_qty, avg_cost, target_id), '|' order by item_id) from it_flow where sheet_code = :1", sheet));
            Assert.Equal("0 3 积分兑换商品扣减 -200", Scalar("select concat_ws(' ', io_type, oper_type, oper_desc, curr_point) from vt_point_flow where sheet_code = :1", sheet));

            Sql("insert into lt_online_pay_rec (org_id, pos_id, out_trade_no, pay_way, curr_amt, pay_code, pay_status, create_by) values (4801, 1, 'P4801', 1, 300, 'u1', 1, 3)");
            DataTable card = Card(4801, 100);
            // The card is sent with type 2, which it keeps after saving.
            card.Rows[0]["CARD_TYPE"] = 2;
            Assert.Equal("1", ws.AnnualFeeAdd(Pack(card, Saving(4802, 4801, 300), Payment("4801", 300))));
            // The expected row carries account 2, the store, the trade number, the Payment texts
            // split at their bars, the amount 300, and a note quoting saving flow 4802.
            Assert.Equal("2 4801 4801 1 1 - P4801 王五 C4801 金卡 300 银联商务支付 3 0 张三 V4801 卡状态流水ID:4802", Scalar("select concat_ws(' ', acct_id, org_id, storage_id, io_type, oper_type, coalesce(sheet_code, '-'), out_trade_no, ref_no, dev_info, order_id, curr_amt, oper_desc, create_by, pay_type, third_party_name, other2, other3) from lt_umspay_flow where out_trade_no = 'P4801'"));
            // The online payment moves to the backup table with status 1 and updater 3.
            Assert.Equal("0 1 3 2", Scalar("select (select count(*) from lt_online_pay_rec where out_trade_no = 'P4801') || ' ' || (select status || ' ' || update_by from lt_online_pay_rec_bak where out_trade_no = 'P4801') || ' ' || (select card_type from vm_card_info where card_id = 4801)"));
        }

        [Fact]
        public void BatchesAreUsedInTheirOrderAndTooLittleBatchStockRefusesTheExchange()
        {
            Setup(4821);
            // Item 4822 becomes batch-tracked with a place in the store. Its batches hold 3 at
            // use_order 1 (flow 4821) and 10 at use_order 2 (flow 4822).
            Sql("update bm_item_info set is_batch = 1 where item_id = 4822", "insert into bm_place (place_id, storage_id) values (4821, 4821)", "insert into br_place_item (place_id, item_id) values (4821, 4822)",
                "insert into it_bat_item (bat_id, bat_code) values (4821, 'B1'), (4822, 'B2')",
                "insert into it_bat_stock (flow_id, bat_id, item_id, storage_id, use_order, real_route_qty, use_route_qty, real_stock_qty, use_stock_qty) values (4822, 4822, 4822, 4821, 2, 10, 0, 10, 0), (4821, 4821, 4822, 4821, 1, 3, 0, 3, 0)");
            // Of the 5 taken, use_order 1's 3 go first and 2 come from the next batch, each batch
            // flow on place 4821.
            string sheet = ws.PointToGoods(Pack(Goods(4821, R(4822, 5, 10)), Points(4821, -50)));
            Assert.Equal("4821:3 4822:2", Scalar("select string_agg(flow_id || ':' || use_route_qty, ' ' order by flow_id) from it_bat_stock where item_id = 4822"));
            Assert.Equal("4821 3 4821|4822 2 4821", Scalar("select string_agg(concat_ws(' ', bat_stock_id, real_qty, place_id), '|' order by bat_stock_id) from it_bat_flow where sheet_code = :1 and sheet_type = 10061040", sheet));

            // Only 8 batch units are left, fewer than the 9 wanted, so the exchange is refused
            // with a message naming the item code. Nothing changes: points stay at 1000 − 5×10 =
            // 950, stock at 95, and there is one goods sheet.
            Exception ex = Assert.ThrowsAny<Exception>(() => ws.PointToGoods(Pack(Goods(4821, R(4822, 9, 10)), Points(4821, -90))));
            Assert.Equal("商品[V4822]的批次库存不足", ex.Message);
            Assert.Equal("950 95/95", Scalar("select now_point from vm_card_info where card_id = 4821") + " " + Scalar("select stock_qty || '/' || route_qty from it_stock where item_id = 4822"));
            Assert.Equal("1", Scalar("select count(distinct sheet_code) from vt_goods_flow where card_id = 4821"));

            // a batch item that has no place in the store
            Sql("update bm_item_info set is_batch = 1 where item_id = 4821", "insert into it_bat_stock (flow_id, bat_id, item_id, storage_id, use_order, real_route_qty, use_route_qty, real_stock_qty, use_stock_qty) values (4823, 4821, 4821, 4821, 1, 5, 0, 5, 0)");
            // Item 4821 has batch stock but no place row, so its batch flow has no place_id.
            string noPlace = ws.PointToGoods(Pack(Goods(4821, R(4821, 2, 10)), Points(4821, -20)));
            Assert.Equal("4823 2 -", Scalar("select concat_ws(' ', bat_stock_id, real_qty, coalesce(place_id::text, '-')) from it_bat_flow where sheet_code = :1", noPlace));
        }

        [Fact]
        public void GiftsWithATopUpLeaveOrReturnToStockUnderASheetOfTheirOwn()
        {
            Setup(4831);
            // This is 3 of item 4831 going out with IO_TYPE 0 and 1 of 4832 coming back with
            // IO_TYPE 1.
            DataTable gifts = Table("VT_SEND_FLOW", "FLOW_ID,SHEET_CODE,SHEET_TYPE,ORDER_ID,CARD_ID,STORAGE_ID,IO_TYPE,ITEM_ID,ITEM_QTY,CREATE_ORG,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE",
                R(null, null, null, null, 4831, 4831, 0, 4831, 3, 4831, 3, null, 3, Now), R(null, null, null, null, 4831, 4831, 1, 4832, 1, 4831, 3, null, 3, Now));
            Assert.Equal("1", ws.SavingAdd(Pack(Card(4831, 500), Saving(4831, 4831, 500), gifts)));
            // 100 − 3 = 97 and 100 + 1 = 101.
            Assert.Equal("97/97 101/101", Stock(4831));
            // The gifts' sheet number is read back as the card's highest send-flow sheet_code.
            string sheet = Scalar("select max(sheet_code) from vt_send_flow where card_id = 4831");
            Assert.Matches("^10061073" + DateTime.Now.ToString("yyMMdd") + @"\d{5}$", sheet);
            Assert.Equal("1:4831@5 2:4832@5", Scalar("select string_agg(order_id || ':' || item_id || '@' || avg_cost, ' ' order by order_id) from vt_send_flow where sheet_code = :1 and sheet_type = 10061073", sheet));
            Assert.Equal("4831 0 3|4832 1 1", Scalar("select string_agg(concat_ws(' ', item_id, io_type, real_qty), '|' order by item_id) from it_flow where sheet_code = :1 and sheet_type = 10061073", sheet));
        }

        [Fact]
        public void NothingIsPaidOnlineWhenTheFeeIsZeroAndCardsWithoutAVipStayUnbound()
        {
            Setup(4841);
            Sql("insert into lt_online_pay_rec (org_id, out_trade_no, curr_amt) values (4841, 'P4841', 0)");
            Assert.Equal("1", ws.AnnualFeeAdd(Pack(Card(4841, 0), Saving(4841, 4841, 0), Payment("4841", 0))));
            // With a fee of 0, no UMS flow is written, and the online row stays where it was, with
            // none in the backup table.
            Assert.Equal("0 1 0", Scalar("select (select count(*) from lt_umspay_flow where out_trade_no = 'P4841') || ' ' || (select count(*) from lt_online_pay_rec where out_trade_no = 'P4841') || ' ' || (select count(*) from lt_online_pay_rec_bak where out_trade_no = 'P4841')"));

            // Member 4841 is sent with its id. Card C4842 has no member of its code and stays
            // unbound.
            ws.BatchSaveCard(Pack(Table("VM_VIP_INFO", "VIP_ID,VIP_CODE,VIP_NAME", R(4841, "C4841", "丙")), Table("VM_CARD_INFO", "CARD_ID,CARD_CODE,VIP_ID", R(null, "C4842", null))));
            Assert.Equal("C4842:-", Scalar("select card_code || ':' || coalesce(vip_id::text, '-') from vm_card_info where card_code = 'C4842'"));
            Assert.Equal("4841", Scalar("select vip_id from vm_vip_info where vip_code = 'C4841'"));
        }
    }
}
