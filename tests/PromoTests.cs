/*
 * Saves promotion modes, coupons and plans through the service and checks the rows they leave.
 * Mode builds a mode's master row, and Lines and PlanLines build child tables whose keys derive
 * from the master id, so each test keeps to its own id range. The master goes first in each
 * payload, followed by the children in the order that save method takes them. Modes folds each
 * mode into its id, the first eight characters of its code and the line count of its five child
 * tables, so one string shows which tables a save wrote.
 */
using System;
using System.Data;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;
using static Soldafen.Tests.Db;

namespace Soldafen.Tests
{
    /// <summary>Promotions: modes, coupons and promotion plans.</summary>
    public class PromoTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test has its own service object.
        /// </summary>
        private readonly WebService ws = new WebService();
        /// <summary>
        /// The yyMMdd part of today's sheet codes, read once when the class is first used.
        /// </summary>
        private static readonly string Day = DateTime.Now.ToString("yyMMdd");

        private static DataTable Mode(int id, string type)
        {
            // Sheet and mode type are the same value. SHEET_CODE stays null for the save to
            // assign, STATUS is 1 and both user columns are 5.
            return Table("CT_MODE_MASTER", "MODE_ID,SHEET_CODE,SHEET_TYPE,MODE_TYPE,MODE_NAME,STATUS,CREATE_BY,UPDATE_BY", R(id, null, type, type, "M" + id, 1, 5, 5));
        }

        /// <summary>Lines of a mode, keyed mode * 10 + n.</summary>
        private static DataTable Lines(string table, string columns, int mode, params object[][] rows)
        {
            // The coupon link table keys on MAP_ID, while the other child tables key on FLOW_ID.
            DataTable dt = Table(table, (table == "CR_MODE_COUPON" ? "MAP_ID" : "FLOW_ID") + ",MODE_ID," + columns);
            foreach (object[] row in rows)
            {
                object[] values = new object[row.Length + 2];
                // Key is mode × 10 + line number, so mode 4401's second line is 44012. Keys stay
                // apart from the next mode's only while a mode has at most nine lines: a tenth
                // line of 4401 would be 44020, the first key of 4402.
                values[0] = mode * 10 + dt.Rows.Count + 1;
                values[1] = mode;
                row.CopyTo(values, 2);
                dt.Rows.Add(values);
            }
            return dt;
        }

        /// <summary>
        /// Every mode gets two items, 1 and 2, each with quantity 1.
        /// </summary>
        private static DataTable Items(int mode) { return Lines("CT_MODE_ITEM", "ITEM_ID,QTY", mode, R(1, 1), R(2, 1)); }

        /// <summary>
        /// Two tiers: 100 at 0.9 and 200 at 0.8.
        /// </summary>
        private static DataTable Tiers(int mode) { return Lines("CT_MODE_DISCOUNT", "FULL_AMT,DISCOUNT", mode, R(100, 0.9), R(200, 0.8)); }

        private static DataTable Coupons(int mode, int coupon) { return Lines("CR_MODE_COUPON", "COUP_ID", mode, R(coupon)); }

        private static DataTable Plan(int id)
        {
            // Plan type 10061020, status 0, running from today to 30 days on, with IS_MAT 1 and
            // both users 5.
            return Table("CT_ACTIVITY_MASTER", "MASTER_ID,SHEET_CODE,SHEET_TYPE,OPER_STATUS,BEGIN_DATE,END_DATE,IS_MAT,CREATE_BY,UPDATE_BY",
                R(id, null, "10061020", 0, DateTime.Today.ToString("yyyy-MM-dd"), DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), 1, 5, 5));
        }

        private static DataTable PlanLines(string table, string column, int plan, params object[] values)
        {
            DataTable dt = Table(table, "FLOW_ID,MASTER_ID," + column);
            // Keys plan × 10 + n, as in Lines. Passing no values yields an empty table with the
            // columns.
            foreach (object v in values) dt.Rows.Add(plan * 10 + dt.Rows.Count + 1, plan, v);
            return dt;
        }

        /// <summary>Per mode: its code's type and how many lines each of its tables holds.</summary>
        private static string Modes(int from, int to)
        {
            // Each mode reads "id type special item discount send coupon", joined by "|" in mode
            // order.
            return Scalar("select string_agg(concat_ws(' ', mode_id, substr(sheet_code, 1, 8), (select count(*) from ct_mode_special t where t.mode_id = m.mode_id), (select count(*) from ct_mode_item t where t.mode_id = m.mode_id), (select count(*) from ct_mode_discount t where t.mode_id = m.mode_id), (select count(*) from ct_mode_send t where t.mode_id = m.mode_id), (select count(*) from cr_mode_coupon t where t.mode_id = m.mode_id)), '|' order by mode_id) from ct_mode_master m where mode_id between :1 and :2", from, to);
        }

        [Fact]
        public void PromotionModesAndCouponsAreSaved()
        {
            // Two coupons with no is_default set, which the MN and MP saves below then mark.
            Sql("insert into cm_coupon (coup_id, coup_code, coup_amt) values (4401, 'Q4401', 10), (4402, 'Q4402', 20)");
            // The code is the mode type, today's yyMMdd and five digits.
            string special = ws.SaveModeSpecial(Pack(Mode(4401, "10061022"), Lines("CT_MODE_SPECIAL", "ITEM_ID,SPEC_PRICE", 4401, R(1, 9.9), R(2, 19.9))));
            Assert.Matches("^10061022" + Day + @"\d{5}$", special);
            // Each save method takes its own set of tables. The one the payload leaves out is the
            // table that mode doesn't use.
            string[] codes = {
                special,
                ws.SaveModeDiscount(Pack(Mode(4402, "10061053"), Items(4402), Tiers(4402))),
                ws.SaveModeBuysend(Pack(Mode(4403, "10061044"), Items(4403), Lines("CT_MODE_SEND", "ITEM_ID,SEND_QTY", 4403, R(3, 1), R(4, 1)))),
                ws.SaveModeExcessPre(Pack(Mode(4404, "10061043"), Items(4404), Tiers(4404))),
                ws.SaveModeExcessAward(Pack(Mode(4405, "10061055"), Items(4405), Tiers(4405))),
                ws.SaveMN(Pack(Mode(4406, "10061061"), Items(4406), Coupons(4406, 4401))),
                ws.SaveMQ(Pack(Mode(4407, "10061062"), Items(4407), Coupons(4407, 4402), Tiers(4407))),
                ws.SaveMP(Pack(Mode(4408, "10061063"), Items(4408), Coupons(4408, 4402), Tiers(4408))) };
            Assert.Equal(string.Join(" ", codes), Scalar("select string_agg(sheet_code, ' ' order by mode_id) from ct_mode_master where mode_id between 4401 and 4408"));
            // Traced per mode: 4402 wrote items and tiers (0 2 2 0 0), 4403 items and gifts (0 2 0
            // 2 0), and 4406 items and one coupon (0 2 0 0 1).
            Assert.Equal("4401 10061022 2 0 0 0 0|4402 10061053 0 2 2 0 0|4403 10061044 0 2 0 2 0|4404 10061043 0 2 2 0 0|4405 10061055 0 2 2 0 0|4406 10061061 0 2 0 0 1|4407 10061062 0 2 2 0 1|4408 10061063 0 2 2 0 1", Modes(4401, 4408));
            // 4401 is marked through the MN mode and 4402 through the MP mode. The MQ mode alone
            // would not mark it, as a later test shows.
            Assert.Equal("1 1", Scalar("select string_agg(is_default::text, ' ' order by coup_id) from cm_coupon where coup_id in (4401, 4402)"));

            // Two serial coupons sent with null ids for the same coupon.
            Assert.Equal("1", ws.SaveOC(Pack(Table("CM_ONLY_COUPON", "OCOUP_ID,OCOUP_CODE,COUP_ID,STATUS", R(null, "X4401", 4401, 0), R(null, "X4402", 4401, 0)))));
            // Each new serial coupon got its own id.
            Assert.Equal("2", Scalar("select count(distinct ocoup_id) from cm_only_coupon where ocoup_code in ('X4401', 'X4402') and coup_id = 4401"));
        }

        [Fact]
        public void APromotionPlanIsSavedAuditedVoidedOrDeleted()
        {
            // A plan with two modes, two orgs and two scales.
            string code = ws.SavePA(Pack(Plan(4411), PlanLines("CT_ACTIVITY_DETAIL", "MODE_ID", 4411, 4401, 4402),
                PlanLines("CT_ACTIVITY_ORG", "ORG_ID", 4411, 1, 2), PlanLines("CT_ACTIVITY_SCALE", "SCALE", 4411, 0.5, 0.5)));
            Assert.Matches("^10061020" + Day + @"\d{5}$", code);

            DataTable plan = Load("ct_activity_master", "master_id = 4411"), scales = Load("ct_activity_scale", "master_id = 4411 order by flow_id");
            // The audit takes status and auditor from the master row sent and saves the scales
            // that were changed.
            plan.Rows[0]["OPER_STATUS"] = 2;
            plan.Rows[0]["AUDIT_BY"] = 6;
            scales.Rows[0]["SCALE"] = 0.7;
            scales.Rows[1]["SCALE"] = 0.3;
            Assert.Equal("1", ws.AuditPA(Pack(plan, scales)));
            // Reads "code status auditor details orgs scales", with scales in flow order.
            Assert.Equal(code + " 2 6 2 2 0.7,0.3", Scalar("select concat_ws(' ', sheet_code, oper_status, audit_by, (select count(*) from ct_activity_detail d where d.master_id = m.master_id), (select count(*) from ct_activity_org o where o.master_id = m.master_id), (select string_agg(scale::text, ',' order by flow_id) from ct_activity_scale s where s.master_id = m.master_id)) from ct_activity_master m where master_id = 4411"));

            DataTable details = Load("ct_activity_detail", "master_id = 4411");
            DataRow added = details.Rows.Add();
            // The new line needs its key set by hand, 44113 after the loaded 44111 and 44112.
            added["FLOW_ID"] = 44113;
            added["MODE_ID"] = 4403;
            // BlankCT takes the master and details together. It saves the added line and sets
            // status 3.
            Assert.Equal("1", ws.BlankCT(Pack(Load("ct_activity_master", "master_id = 4411"), details)));
            Assert.Equal("3 4401,4402,4403", Scalar("select oper_status || ' ' || (select string_agg(mode_id::text, ',' order by mode_id) from ct_activity_detail d where d.master_id = m.master_id) from ct_activity_master m where master_id = 4411"));

            // The org and scale tables are sent empty.
            ws.SavePA(Pack(Plan(4412), PlanLines("CT_ACTIVITY_DETAIL", "MODE_ID", 4412, 4401, 4402), PlanLines("CT_ACTIVITY_ORG", "ORG_ID", 4412), PlanLines("CT_ACTIVITY_SCALE", "SCALE", 4412)));
            details = Load("ct_activity_detail", "master_id = 4412 order by flow_id");
            // Rows are in flow order, so row 1 is the line of mode 4402.
            details.Rows[1].Delete();
            Assert.Equal("1", ws.DeletePA(Pack(Load("ct_activity_master", "master_id = 4412"), details)));
            // DeletePA sets status 1 and also removes the deleted detail line, leaving only mode
            // 4401.
            Assert.Equal("1 4401", Scalar("select oper_status || ' ' || (select string_agg(mode_id::text, ',') from ct_activity_detail d where d.master_id = m.master_id) from ct_activity_master m where master_id = 4412"));
        }

        [Fact]
        public void ASheetSavedAgainKeepsItsCodeAndTakesTheChanges()
        {
            string code = ws.SaveModeSpecial(Pack(Mode(4421, "10061022"), Lines("CT_MODE_SPECIAL", "ITEM_ID,SPEC_PRICE", 4421, R(1, 5), R(2, 6))));
            DataTable mode = Load("ct_mode_master", "mode_id = 4421"), lines = Load("ct_mode_special", "mode_id = 4421 order by flow_id");
            // A rename, a deleted first line and a changed second price, all sent in one save.
            mode.Rows[0]["MODE_NAME"] = "改";
            lines.Rows[0].Delete();
            lines.Rows[1]["SPEC_PRICE"] = 7;
            // Saving the loaded mode again keeps its code.
            Assert.Equal(code, ws.SaveModeSpecial(Pack(mode, lines)));
            Assert.Equal(code + " 改 2=7", Scalar("select sheet_code || ' ' || mode_name || ' ' || (select string_agg(item_id || '=' || spec_price, ',') from ct_mode_special s where s.mode_id = m.mode_id) from ct_mode_master m where mode_id = 4421"));
        }

        [Fact]
        public void OnlyMNAndMPSheetsMarkTheirModesCouponsAsGivenByDefault()
        {
            // Coupon 4434 is linked to no mode, so it shows what stays untouched.
            Sql("insert into cm_coupon (coup_id, coup_code) values (4431, 'Q4431'), (4432, 'Q4432'), (4433, 'Q4433'), (4434, 'Q4434')");
            DataTable mn = Mode(4431, "10061061"), mq = Mode(4432, "10061062"), mp = Mode(4433, "10061063");
            // A chained assignment sets UPDATE_BY 8 on the MN and MP masters only. The MQ master
            // keeps 5.
            mn.Rows[0]["UPDATE_BY"] = mp.Rows[0]["UPDATE_BY"] = 8;
            ws.SaveMN(Pack(mn, Items(4431), Coupons(4431, 4431)));
            ws.SaveMQ(Pack(mq, Items(4432), Coupons(4432, 4432), Tiers(4432)));
            ws.SaveMP(Pack(mp, Items(4433), Coupons(4433, 4433), Tiers(4433)));
            // Each entry reads "coupon:is_default/update_by", with "-" for null. The MN and MP
            // coupons get 1 and the master's updater 8, while the MQ coupon and 4434 keep nulls.
            Assert.Equal("4431:1/8 4432:-/- 4433:1/8 4434:-/-", Scalar("select string_agg(coup_id || ':' || coalesce(is_default::text, '-') || '/' || coalesce(update_by::text, '-'), ' ' order by coup_id) from cm_coupon where coup_id between 4431 and 4434"));
        }

        [Fact]
        public void TheOptionalTablesOfAModeAreSavedWhenSent()
        {
            // Items only: tiers and coupons are left out of the payload.
            ws.SaveModeExcessPre(Pack(Mode(4441, "10061043"), Items(4441)));
            ws.SaveModeExcessPre(Pack(Mode(4442, "10061043"), Items(4442), Tiers(4442), Coupons(4442, 1)));
            ws.SaveModeDiscount(Pack(Mode(4443, "10061053"), Items(4443), Tiers(4443), Coupons(4443, 1)));
            ws.SaveModeExcessAward(Pack(Mode(4444, "10061055"), Items(4444), Tiers(4444), Lines("CT_MODE_SEND", "ITEM_ID,SEND_QTY", 4444, R(3, 1))));
            // Each optional table that was sent was saved, and a missing one leaves a zero count.
            Assert.Equal("4441 10061043 0 2 0 0 0|4442 10061043 0 2 2 0 1|4443 10061053 0 2 2 0 1|4444 10061055 0 2 2 1 0", Modes(4441, 4444));
        }

        [Fact]
        public void AMissingTableStopsTheSaveAndNothingOfTheSheetIsKept()
        {
            // MQ sent without its tier table. The save throws, and neither the master nor the item
            // lines are left behind.
            Assert.Throws<ArgumentOutOfRangeException>(() => ws.SaveMQ(Pack(Mode(4451, "10061062"), Items(4451), Coupons(4451, 1))));
            Assert.Equal("", Modes(4451, 4451));
            Assert.Equal("0", Scalar("select count(*) from ct_mode_item where mode_id = 4451"));
        }

        [Fact]
        public void OnlyNewSerialCouponsGetAnIdAndDeletedOnesGo()
        {
            // Two serial coupons at ids 4461 and 4462.
            Sql("insert into cm_only_coupon (ocoup_id, ocoup_code, status) values (4461, 'X4461', 0), (4462, 'X4462', 0)");
            DataTable coupons = Load("cm_only_coupon", "ocoup_id in (4461, 4462) order by ocoup_id");
            coupons.Rows[0]["STATUS"] = 1;
            // One row changed, one deleted and one added with no id, all sent in one call.
            coupons.Rows[1].Delete();
            DataRow added = coupons.Rows.Add();
            added["OCOUP_CODE"] = "X4463";
            Assert.Equal("1", ws.SaveOC(Pack(coupons)));
            // X4462 is gone, X4461 took status 1, and X4463 got an id outside the two seeded ones.
            Assert.Equal("X4461:1 X4463:new", Scalar("select string_agg(ocoup_code || ':' || case when ocoup_id > 4462 or ocoup_id < 4461 then 'new' else status::text end, ' ' order by ocoup_code) from cm_only_coupon where ocoup_code in ('X4461', 'X4462', 'X4463')"));
        }
    }
}
