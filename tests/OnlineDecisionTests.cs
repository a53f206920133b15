/*
 * Checks the web service calls that record a POS decision on a delivery-platform order, and the
 * Redis keys set and read through the same service. Each test seeds rows with PosFixture.Sql under
 * its own id block (801000, 801100 and so on) so the tests never share rows. It then reads rows
 * back with Loaded or builds new ones with Table, edits them, and packs the tables with
 * DataAccessTests.Pack in the order the called method takes them. Scalar queries then show what
 * was stored. Every save call here answers "1" on success, and the failure cases check that a
 * throwing call left the seeded rows as they were.
 */
using System;
using System.Data;
using System.Linq;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Online-order decisions recorded from the POS; the Redis flags the POS polls.</summary>
    public class OnlineDecisionTests
    {
        /// <summary>
        /// One service instance shared from the fixture; every call in this class goes through it.
        /// </summary>
        private readonly WebService ws = PosFixture.Ws;

        /// <summary>A platform order id as the platform push left it: its platform row (OPER_STATUS 0) and its order (a sale, or with refund a reverse one too).</summary>
        private static void ElmOrder(int id)
        {
            // Platform row: the order id is "E" plus the numeric id, and OPER_STATUS starts at 0,
            // the value the failure test later expects to find unchanged.
            PosFixture.Sql("insert into ot_elmplat_master (master_id, order_id, oper_status, order_status) values (:1, :2, 0, 1)", id, "E" + id);
            PosFixture.Sql("insert into ot_elmordern_master (master_id, order_id, org_id, sheet_code, sheet_type, is_lock, io_type, oper_status) values (:1, :2, :1, :3, 1, 0, 0, 0)", id, "E" + id, "OE" + id);
            // The refund order takes the next master id (id + 1) and the same order id, with sheet
            // type 2, io type 1 and REFUND_STATUS 0, so tests read it with Order(id + 1).
            PosFixture.Sql("insert into ot_elmordern_master (master_id, order_id, org_id, sheet_code, sheet_type, is_lock, io_type, oper_status, refund_status) values (:1, :2, :3, :4, 2, 0, 1, 0, 0)", id + 1, "E" + id, id, "RE" + id);
        }

        /// <summary>
        /// Reads the seeded row into a table named after its database table, so a test can change
        /// its fields and send it to the service.
        /// </summary>
        private static DataTable Plat(int id) { return PosFixture.Loaded("OT_ELMPLAT_MASTER", "select master_id, order_id, oper_status, oper_by, oper_date from ot_elmplat_master where master_id = :1", id); }
        private static DataTable Order(int id) { return PosFixture.Loaded("OT_ELMORDERN_MASTER", "select master_id, oper_status, refund_status, sale_code from ot_elmordern_master where master_id = :1", id); }

        private static DataTable Relation(int id, string sheetCode)
        {
            // One new relation row whose FLOW_ID and ORDER_ID are both id, so checks find it by
            // flow_id; only SHEET_CODE varies between callers.
            return PosFixture.Table("OT_ORDER_SALE_RELATE", "FLOW_ID,ORDER_ID,ORDER_TYPE,SHEET_CODE,SALE_WAY,PAY_AMT,CREATE_BY", new object[] { id, id, 1, sheetCode, 10211001, 36, id });
        }

        [Fact]
        public void AnElmOrderAcceptedAtThePosStoresItsStatusOrderRelationAndRefundStatus()
        {
            const int id = 801000;
            ElmOrder(id);
            DataTable plat = Plat(id), order = Order(id), refund = Order(id + 1);
            // Accepting puts OPER_STATUS 1 with operator and time on the platform row; the sale
            // order gets status 1 and the POS sale code, "S801000" here.
            plat.Rows[0]["OPER_STATUS"] = 1; plat.Rows[0]["OPER_BY"] = id; plat.Rows[0]["OPER_DATE"] = DateTime.Now;
            order.Rows[0]["OPER_STATUS"] = 1; order.Rows[0]["SALE_CODE"] = "S" + id;
            refund.Rows[0]["REFUND_STATUS"] = 3;
            // The Elm call takes platform, order, relation and refund in that order.
            Assert.Equal("1", ws.SaveAgreeOrRefuseElmOrder(DataAccessTests.Pack(plat, order, Relation(id, "S" + id), refund)));

            // Matching on oper_by = id as well proves the operator was saved, not only the status.
            Assert.Equal("1", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1 and oper_by = :1", id));
            Assert.Equal("S" + id, PosFixture.Scalar("select sale_code from ot_elmordern_master where master_id = :1 and oper_status = 1", id));
            // Refund status 3 lands on the refund row, id + 1, not on the sale.
            Assert.Equal("3", PosFixture.Scalar("select refund_status from ot_elmordern_master where master_id = :1", id + 1));
            Assert.Equal("S" + id, PosFixture.Scalar("select sheet_code from ot_order_sale_relate where flow_id = :1", id));
        }

        [Fact]
        public void AMeituanOrderRefusedAtThePosStoresItsPickStatusOrderAndRelation()
        {
            const int id = 801100;
            // Meituan orders have their own master table; REFUND_STATUS is seeded as the text '0'.
            PosFixture.Sql("insert into ot_mtordern_master (master_id, order_id, org_id, sheet_code, sheet_type, is_lock, io_type, oper_status, refund_status) values (:1, :2, :1, :3, 1, 0, 0, 0, '0')", id, "M" + id, "OM" + id);
            DataTable order = PosFixture.Loaded("OT_MTORDERN_MASTER", "select master_id, oper_status from ot_mtordern_master where master_id = :1", id);
            DataTable pick = PosFixture.Table("OT_MTORDERN_PICK", "FLOW_ID,ORDER_ID,CONFIRM_STATUS,PICK_STATUS,CREATE_BY", new object[] { id, "M" + id, 2, 0, id });
            // 9 is the status this test sends for a refusal; no platform row is part of the
            // Meituan pack.
            order.Rows[0]["OPER_STATUS"] = 9;
            // Here the pick row comes first, then order and relation, unlike the Elm call.
            Assert.Equal("1", ws.SaveAgreeOrRefuseMtOrder(DataAccessTests.Pack(pick, order, Relation(id, "OM" + id))));
            Assert.Equal("9", PosFixture.Scalar("select oper_status from ot_mtordern_master where master_id = :1", id));
            // CONFIRM_STATUS 2 from the new pick row is stored under FLOW_ID id.
            Assert.Equal("2", PosFixture.Scalar("select confirm_status from ot_mtordern_pick where flow_id = :1", id));
            Assert.Equal("OM" + id, PosFixture.Scalar("select sheet_code from ot_order_sale_relate where flow_id = :1", id));
        }

        /// <summary>The refund's decision tables (status, auto reply, appeal) and, when given, its new return lines.</summary>
        private static object[] RefundTables(int id, bool lines)
        {
            // Platform row goes to OPER_STATUS 5 and the refund order (id + 1) to REFUND_STATUS 4,
            // the values both refund tests check.
            DataTable plat = Plat(id), refund = Order(id + 1);
            plat.Rows[0]["OPER_STATUS"] = 5;
            refund.Rows[0]["REFUND_STATUS"] = 4;
            // The auto-reply log row uses id as LOG_ID and records the move from status 0 to 5;
            // its LOG_DESC text is read back by the Elm test.
            DataTable reply = PosFixture.Table("OT_ELMPLAT_STATUS_LOG", "LOG_ID,MASTER_ID,LOG_TYPE,START_OPER_STATUS,END_OPER_STATUS,LOG_DESC,CREATE_BY", new object[] { id, id, 1, 0, 5, "同意退款", id });
            // Without lines the pack has three tables: the Elm refund call rejects that and the
            // Meituan one accepts it.
            if (!lines) return new object[] { plat, reply, refund };
            const string audit = "CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,FLOW_BY,FLOW_DATE";
            // Sale lines leave FLOW_ID, SHEET_CODE, ENCRYPT_CODE and the audit columns empty for
            // the service to fill; POS_ID id lets the test find the new sheet.
            DataTable sale = PosFixture.Table("LT_POS_SALE_FLOW", "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,ORDER_ID,POS_ID,STORAGE_ID,ITEM_ID,SALE_WAY,REAL_QTY,VALID_PRICE," + audit,
                new object[] { null, null, null, 1, id, id, id + 1, 10211002, 1, 10 }, new object[] { null, null, null, 2, id, id, id + 2, 10211002, 1, 20 });
            // Pay lines arrive as ORDER_ID 7 and 9 with -20 and -10; the second also carries id in
            // CREATE_BY, the first audit column.
            DataTable pay = PosFixture.Table("LT_POS_PAY_FLOW", "FLOW_ID,SHEET_CODE,ENCRYPT_CODE,ORDER_ID,POS_ID,STORAGE_ID,PAY_WAY,SALE_WAY,IS_POINT,PAY_AMT," + audit,
                new object[] { null, null, null, 7, id, id, 8007, 10211002, 0, -20 }, new object[] { null, null, null, 9, id, id, 1001, 10211002, 0, -10, id });
            return new object[] { plat, reply, refund, sale, pay };
        }

        [Fact]
        public void AnElmRefundAgreedAtThePosWritesItsReturnUnderANewPosSheet()
        {
            const int id = 801200;
            PosFixture.Store(id);
            ElmOrder(id);
            // Five tables: status, reply, refund, sale lines, pay lines.
            Assert.Equal("1", ws.SaveAgreeElmRefundOrder(DataAccessTests.Pack(RefundTables(id, true))));

            Assert.Equal("5", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1", id));
            Assert.Equal("4", PosFixture.Scalar("select refund_status from ot_elmordern_master where master_id = :1", id + 1));
            Assert.Equal("同意退款", PosFixture.Scalar("select log_desc from ot_elmplat_status_log where log_id = :1", id));
            // The service picks the sheet code; max() finds it among this POS's lines, and it must
            // begin with the POS id.
            string sheet = PosFixture.Scalar("select max(sheet_code) from lt_pos_sale_flow where pos_id = :1", id);
            Assert.StartsWith(id.ToString(), sheet);
            // Both sale lines share the sheet, carry the value Password computes for that code,
            // and have CREATE_BY id though the test left it empty.
            Assert.Equal("2", PosFixture.Scalar("select count(*) from lt_pos_sale_flow where sheet_code = :1 and encrypt_code = :2 and create_by = :3", sheet, new Password().GetEncryptValue(sheet), id));
            // Order ids are renumbered by position: lines sent as 7 and 9 come back as 1 and 2
            // with amounts kept, giving "1:-20,2:-10".
            Assert.Equal("1:-20,2:-10", PosFixture.Scalar("select string_agg(order_id || ':' || pay_amt, ',' order by order_id) from lt_pos_pay_flow where sheet_code = :1", sheet));
        }

        [Fact]
        public void ARefundWithoutItsReturnLinesFailsForElmButIsRecordedForMeituan()
        {
            const int id = 801300;
            ElmOrder(id);
            // With no sale and pay tables the Elm refund throws ArgumentOutOfRangeException.
            Assert.ThrowsAny<ArgumentOutOfRangeException>(() => ws.SaveAgreeElmRefundOrder(DataAccessTests.Pack(RefundTables(id, false))));
            // Nothing from the three tables was kept: status still 0 and no log row.
            Assert.Equal("0", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1", id));
            Assert.Equal("0", PosFixture.Scalar("select count(*) from ot_elmplat_status_log where log_id = :1", id));

            // The Meituan refund call takes the same three tables and stores status 5 and refund
            // status 4.
            Assert.Equal("1", ws.SaveAgreeMtRefundOrder(DataAccessTests.Pack(RefundTables(id, false))));
            Assert.Equal("5", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1", id));
            Assert.Equal("4", PosFixture.Scalar("select refund_status from ot_elmordern_master where master_id = :1", id + 1));
        }

        [Fact]
        public void ADouyinOrderDecisionCommitsItsThreeTablesTogether()
        {
            const int id = 801400;
            // A Douyin order is seeded only as a platform row with ORDER_TYPE 'DY'.
            PosFixture.Sql("insert into ot_elmplat_master (master_id, order_id, oper_status, order_type) values (:1, :2, 0, 'DY')", id, "D" + id);
            DataTable status = Plat(id);
            status.Rows[0]["OPER_STATUS"] = 1;
            DataTable pick = PosFixture.Table("OT_ELMORDERN_PICK", "FLOW_ID,ORDER_ID,CONFIRM_STATUS,PICK_STATUS", new object[] { id, "D" + id, 1, 0 });
            // Status, pick and relation, in that order; all three are stored.
            Assert.Equal("1", ws.SaveAgreeOrRefuseDyOrder(DataAccessTests.Pack(status, pick, Relation(id, "D" + id))));
            Assert.Equal("1", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1", id));
            Assert.Equal("1", PosFixture.Scalar("select count(*) from ot_order_sale_relate where flow_id = :1", id));

            // a relation the database refuses: the status and pick saved before it are not kept
            status = Plat(id);
            status.Rows[0]["OPER_STATUS"] = 2;
            // The pick uses a fresh flow id, id + 1, so its absence afterwards can be checked.
            pick = PosFixture.Table("OT_ELMORDERN_PICK", "FLOW_ID,ORDER_ID,CONFIRM_STATUS,PICK_STATUS", new object[] { id + 1, "D" + id, 2, 0 });
            // ORDER_TYPE "not a number" cannot be stored, so the call throws.
            Assert.ThrowsAny<Exception>(() => ws.SaveAgreeOrRefuseDyOrder(DataAccessTests.Pack(status, pick, PosFixture.Table("OT_ORDER_SALE_RELATE", "FLOW_ID,ORDER_TYPE", new object[] { id + 1, "not a number" }))));
            // Status stays 1 from the first call rather than 2.
            Assert.Equal("1", PosFixture.Scalar("select oper_status from ot_elmplat_master where master_id = :1", id));
            Assert.Equal("0", PosFixture.Scalar("select count(*) from ot_elmordern_pick where flow_id = :1", id + 1));
        }

        [Fact]
        public void RedisFlagsAreSetReadTestedAndDeleted()
        {
            const string key = "ELD_801500";
            // Deleted first so a key left by an earlier run cannot change the results.
            ws.RedisKeyDelete(key);
            Assert.Equal("0", ws.RedisKeyExists(key));
            // A missing key reads as an empty string, not null.
            Assert.Equal("", ws.GetRedisValue(key));
            // SetRedisValue answers "1"; a second key is set to show that keys stay separate.
            Assert.Equal("1", ws.SetRedisValue(key, "0"));
            Assert.Equal("1", ws.SetRedisValue("MTD_801500", "3"));
            Assert.Equal("0", ws.GetRedisValue(key));
            Assert.Equal("1", ws.RedisKeyExists(key));
            Assert.Equal("1", ws.RedisKeyDelete(key));
            // Delete answers "1" when it removed the key and "0" when there was none.
            Assert.Equal("0", ws.RedisKeyDelete(key));
            Assert.Equal("0", ws.RedisKeyExists(key));
            // The other key survived the deletes of ELD_801500.
            Assert.Equal("3", ws.GetRedisValue("MTD_801500"));
        }
    }
}
