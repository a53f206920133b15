/*
 * Drives finance sheets through the service and checks the ledger rows they leave. A charge is
 * saved with two detail lines and audited, which posts one ledger row per charge with the charge
 * amount as should_amt. A payment or settlement sheet then names those ledger rows by PAY_FLOW_ID,
 * and its audit adds REAL_AMT and OTHER_AMT to the rows' already and other amounts. VIP benefit
 * sheets post on save according to their sheet type, and every delete tested leaves the sheet at
 * OPER_STATUS 1. Client helpers build rows (Load, Add, Set, Lines, Open), pack them and query
 * results (One, Rows).
 */
using System;
using System.Data;
using Xunit;
using static Soldafen.Tests.Client;

namespace Soldafen.Tests
{
    /// <summary>Charges and settlements with suppliers (FG, CP), customers (FC, RP), organisations (FO, OP, VA) and VIP benefits (VPGS).</summary>
    public class PaymentTests
    {
        /// <summary>
        /// Load with 1 = 0 fetches no rows, only the columns; the added row gets target,
        /// organisation 9 and creator and updater stamps, and Set writes the extra column pairs
        /// onto that row 0.
        /// </summary>
        private static DataTable Master(string table, int target, params object[] more)
        {
            return Load(table, "1 = 0").Add("TARGET_ID", target, "CREATE_ORG", 9, "CREATE_BY", User, "CREATE_DATE", Now, "UPDATE_BY", User, "UPDATE_DATE", Now).Set(0, more);
        }

        /// <summary>
        /// A charge line: fixed charge item 100501 with the given amount.
        /// </summary>
        private static object[] Charge(decimal amt) { return new object[] { "CHARGE_ID", 100501, "CHARGE_AMT", amt }; }

        /// <summary>
        /// A payment line naming the ledger row it settles; OTHER_AMT defaults to 0 and lands in
        /// the ledger's other column.
        /// </summary>
        private static object[] Pay(object flowId, decimal amt, decimal other = 0) { return new object[] { "PAY_FLOW_ID", flowId, "REAL_AMT", amt, "OTHER_AMT", other }; }

        /// <summary>
        /// Save calls return the new sheet code; this finds the master id stored under it.
        /// </summary>
        private static string Id(string table, string sheetCode) { return One("select master_id from " + table + " where sheet_code = :1", sheetCode); }

        /// <summary>"should already other" of the ledger rows of the charges, in charge order.</summary>
        private static string Ledger(string flowTable, string sheetType, params string[] chargeIds)
        {
            // Casting to float8 makes 80.00 print as 80, and ordering by master id keeps charge
            // order, so two new charges read "80 0 0,40 0 0".
            return One("select string_agg(should_amt::float8 || ' ' || already_amt::float8 || ' ' || other_amt::float8, ',' order by sheet_master_id) from " + flowTable
                + " where sheet_type = " + sheetType + " and sheet_master_id in (" + string.Join(",", chargeIds) + ")");
        }

        /// <summary>Saves and audits a charge; gives its id.</summary>
        private static string Charged(Func<byte[], string> save, Func<byte[], string> audit, string master, string detail, string sheetType, int target, decimal amt, params object[] more)
        {
            // Two lines, amt - 10 and 10: for 80 they are 70 and 10, summing to SHEET_AMT.
            string code = save(Pack(Master(master, target, "ACCT_TYPE", 1, "SHEET_AMT", amt).Set(0, more), Lines(detail, Charge(amt - 10), Charge(10))));
            // Sheet codes begin with the Day prefix built from the sheet type.
            Assert.StartsWith(Day(sheetType), code);
            string id = Id(master, code);
            // Line order ids are renumbered 1 and 2 on save.
            Assert.Equal("1,2", One("select string_agg(order_id::text, ',' order by order_id) from " + detail + " where master_id = :1", id));
            Assert.Equal("1", audit(Pack(Open(master, id))));
            // After audit the master reads OPER_STATUS 2 and AUDIT_BY 5.
            Assert.Equal("2 5", One("select oper_status || ' ' || audit_by from " + master + " where master_id = :1", id));
            return id;
        }

        [Fact]
        public void SupplierChargesArePostedAndAPaymentSettlesThem()
        {
            string a = Charged(Ws.SaveFG, Ws.AuditFG, "FT_CHARGE_GX_MASTER", "FT_CHARGE_GX_DETAIL", "10061016", 530, 80);
            string b = Charged(Ws.SaveFG, Ws.AuditFG, "FT_CHARGE_GX_MASTER", "FT_CHARGE_GX_DETAIL", "10061016", 530, 40);
            // Each charge is its own ledger row: should 80 and 40, nothing paid yet.
            Assert.Equal("80 0 0,40 0 0", Ledger("ft_pay_gx_flow", "10061016", a, b));
            // The row takes ACCT_TYPE and target from the charge and ORG_ID 9, the CREATE_ORG
            // Master set.
            Assert.Equal("1 530 9", One("select acct_type || ' ' || target_id || ' ' || org_id from ft_pay_gx_flow where sheet_type = 10061016 and sheet_master_id = :1", a));

            // Flow ids in charge order: row 0 is a's ledger row, row 1 is b's.
            DataTable flows = Rows("select flow_id from ft_pay_gx_flow where sheet_type = 10061016 and sheet_master_id in (:1, :2) order by sheet_master_id", a, b);
            // Pays 60 plus 5 other on a and 40 on b; 60 + 5 + 40 = 105, the ACCT_AMT sent.
            string cp = Ws.SaveCP(Pack(Master("FT_PAY_GX_MASTER", 530, "ACCT_AMT", 105, "IS_ADVANCE", 0), Lines("FT_PAY_GX_DETAIL", Pay(flows.Rows[0][0], 60, 5), Pay(flows.Rows[1][0], 40))));
            Assert.StartsWith(Day("10061015"), cp);
            string cpId = Id("ft_pay_gx_master", cp);
            Assert.Equal("1", Ws.AuditCP(Pack(Open("FT_PAY_GX_MASTER", cpId))));
            // After audit a shows 60 paid and 5 other, and b is fully paid at 40.
            Assert.Equal("80 60 5,40 40 0", Ledger("ft_pay_gx_flow", "10061016", a, b));
            // The settled row records this payment as its pay_master_id.
            Assert.Equal(cpId, One("select min(pay_master_id) from ft_pay_gx_flow where sheet_type = 10061016 and sheet_master_id = :1", b));

            // Saved but never audited.
            string c = Id("ft_charge_gx_master", Ws.SaveFG(Pack(Master("FT_CHARGE_GX_MASTER", 530, "ACCT_TYPE", 1, "SHEET_AMT", 7), Lines("FT_CHARGE_GX_DETAIL", Charge(7)))));
            Assert.Equal("1", Ws.DeleteFG(Pack(Open("FT_CHARGE_GX_MASTER", c))));
            Assert.Equal("1", Ws.DeleteCP(Pack(Open("FT_PAY_GX_MASTER", cpId))));
            Assert.Equal("1 1", One("select c.oper_status || ' ' || p.oper_status from ft_charge_gx_master c, ft_pay_gx_master p where c.master_id = :1 and p.master_id = :2", c, cpId));
            // One log row per step: 0>0 for the save, 0>1 for the delete.
            Assert.Equal("0>0,0>1", One("select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from ft_charge_gx_status_log where master_id = :1", c));
            // No ledger row exists for c.
            Assert.Empty(Ledger("ft_pay_gx_flow", "10061016", c));
        }

        [Fact]
        public void CustomerChargesArePostedAndAPaymentSettlesThem()
        {
            // Same cycle for a customer, target 531, with charges 50 and 30.
            string a = Charged(Ws.SaveFC, Ws.AuditFC, "FT_CHARGE_PF_MASTER", "FT_CHARGE_PF_DETAIL", "10061018", 531, 50);
            string b = Charged(Ws.SaveFC, Ws.AuditFC, "FT_CHARGE_PF_MASTER", "FT_CHARGE_PF_DETAIL", "10061018", 531, 30);
            DataTable flows = Rows("select flow_id from ft_pay_pf_flow where sheet_type = 10061018 and sheet_master_id in (:1, :2) order by sheet_master_id", a, b);
            // Collects 20 plus 2 other on a and 25 on b.
            string rp = Ws.SaveRP(Pack(Master("FT_PAY_PF_MASTER", 531, "ACCT_AMT", 45), Lines("FT_PAY_PF_DETAIL", Pay(flows.Rows[0][0], 20, 2), Pay(flows.Rows[1][0], 25))));
            Assert.StartsWith(Day("10061017"), rp);
            string rpId = Id("ft_pay_pf_master", rp);
            Assert.Equal("1", Ws.AuditRP(Pack(Open("FT_PAY_PF_MASTER", rpId))));
            // Should, already, other per row: 50 20 2 and 30 25 0.
            Assert.Equal("50 20 2,30 25 0", Ledger("ft_pay_pf_flow", "10061018", a, b));

            string c = Id("ft_charge_pf_master", Ws.SaveFC(Pack(Master("FT_CHARGE_PF_MASTER", 531, "ACCT_TYPE", 1, "SHEET_AMT", 7), Lines("FT_CHARGE_PF_DETAIL", Charge(7)))));
            Assert.Equal("1", Ws.DeleteFC(Pack(Open("FT_CHARGE_PF_MASTER", c))));
            Assert.Equal("1", Ws.DeleteRP(Pack(Open("FT_PAY_PF_MASTER", rpId))));
            // The deleted unaudited charge and the deleted audited receipt both read status 1.
            Assert.Equal("1 1", One("select c.oper_status || ' ' || p.oper_status from ft_charge_pf_master c, ft_pay_pf_master p where c.master_id = :1 and p.master_id = :2", c, rpId));
        }

        [Fact]
        public void OrganisationChargesPostOnTheirPayDayAndPaymentsOrSettlementsPayThemWithAccountFlows()
        {
            DateTime payDay = Now.AddDays(-3);
            // Charge a carries a PAY_DATE three days back; b has none.
            string a = Charged(Ws.SaveFO, Ws.AuditFO, "FT_CHARGE_ORG_MASTER", "FT_CHARGE_ORG_DETAIL", "10061031", 532, 70, "PAY_DATE", payDay);
            string b = Charged(Ws.SaveFO, Ws.AuditFO, "FT_CHARGE_ORG_MASTER", "FT_CHARGE_ORG_DETAIL", "10061031", 532, 30);
            DataTable flows = Rows("select flow_id, acct_date from ft_pay_org_flow where sheet_type = 10061031 and sheet_master_id in (:1, :2) order by sheet_master_id", a, b);
            // ACCT_DATE is the charge's pay date when given, otherwise Now, the value Master
            // stamps.
            Assert.Equal(payDay, flows.Rows[0]["ACCT_DATE"]);
            Assert.Equal(Now, flows.Rows[1]["ACCT_DATE"]);

            // Paid on audit with the amounts corrected then, and the account's own flows written.
            string op = Ws.SaveOP(Pack(Master("FT_PAY_ORG_MASTER", 532), Lines("FT_PAY_ORG_DETAIL", Pay(flows.Rows[0][0], 50), Pay(flows.Rows[1][0], 30))));
            Assert.StartsWith(Day("10061030"), op);
            string opId = Id("ft_pay_org_master", op);
            // The saved lines are reloaded and the first REAL_AMT raised from 50 to 60 before
            // audit, so the ledger shows 60.
            DataTable paid = Load("FT_PAY_ORG_DETAIL", "master_id = :1 order by order_id", opId).Set(0, "REAL_AMT", 60);
            // The account flow sent with the audit: -90, the negated total of 60 and 30.
            DataTable acct = Lines("FT_ACCT_ORG_FLOW", new object[] { "ACCT_ID", 532, "ORG_ID", 9, "SHEET_MASTER_ID", opId, "AMT", -90 });
            Assert.Equal("1", Ws.AuditOP(Pack(Open("FT_PAY_ORG_MASTER", opId), paid, acct)));
            Assert.Equal("70 60 0,30 30 0", Ledger("ft_pay_org_flow", "10061031", a, b));
            Assert.Equal("-90", One("select amt::float8 from ft_acct_org_flow where sheet_master_id = :1", opId));
            // 0>2 is the audit step after the 0>0 save.
            Assert.Equal("0>0,0>2", One("select string_agg(start_oper_status || '>' || end_oper_status, ',' order by log_id) from ft_pay_org_status_log where master_id = :1", opId));

            // A settlement of 10 more on a, under its own sheet type prefix.
            string va = Ws.SaveVA(Pack(Master("FT_PAY_ORG_MASTER", 532), Lines("FT_PAY_ORG_DETAIL", Pay(flows.Rows[0][0], 10))));
            Assert.StartsWith(Day("10061091"), va);
            string vaId = Id("ft_pay_org_master", va);
            // Audited with empty detail and account tables; the saved line still pays a, taking it
            // from 60 to 70.
            Assert.Equal("1", Ws.AuditVA(Pack(Open("FT_PAY_ORG_MASTER", vaId), Load("FT_PAY_ORG_DETAIL", "1 = 0"), Load("FT_ACCT_ORG_FLOW", "1 = 0"))));
            Assert.Equal("70 70 0,30 30 0", Ledger("ft_pay_org_flow", "10061031", a, b));

            string d = Id("ft_charge_org_master", Ws.SaveFO(Pack(Master("FT_CHARGE_ORG_MASTER", 532, "ACCT_TYPE", 1, "SHEET_AMT", 7), Lines("FT_CHARGE_ORG_DETAIL", Charge(7)))));
            Assert.Equal("1", Ws.DeleteFO(Pack(Open("FT_CHARGE_ORG_MASTER", d))));
            Assert.Equal("1", Ws.DeleteOP(Pack(Open("FT_PAY_ORG_MASTER", opId))));
            Assert.Equal("1", Ws.DeleteVA(Pack(Open("FT_PAY_ORG_MASTER", vaId))));
            // The charge and both payment sheets all read status 1.
            Assert.Equal("1 1 1", One("select c.oper_status || ' ' || string_agg(p.oper_status::text, ' ') from ft_charge_org_master c, ft_pay_org_master p where c.master_id = :1 and p.master_id in (:2, :3) group by c.oper_status", d, opId, vaId));
        }

        [Fact]
        public void AnOrganisationAccountIsOpenedWithItsFlowsOrNotAtAllWhenTheFlowsAreMissing()
        {
            // A new account and its opening flow of 500 are saved in one call.
            DataTable acct = Lines("FM_ORG_ACCT", new object[] { "ACCT_ID", 533, "ACCT_CODE", "A533", "ACCT_NAME", "门店户", "ORG_ID", 533 });
            DataTable flow = Lines("FT_ACCT_ORG_FLOW", new object[] { "FLOW_ID", 533, "ACCT_ID", 533, "ORG_ID", 533, "AMT", 500 });
            Assert.Equal("1", Ws.SaveOrgAcctManage(Pack(acct, flow)));
            Assert.Equal("A533 500", One("select a.acct_code || ' ' || f.amt::float8 from fm_org_acct a join ft_acct_org_flow f on f.acct_id = a.acct_id where a.acct_id = 533"));

            // Sending only the account table throws ArgumentOutOfRangeException, and the account
            // is not stored.
            Assert.Throws<ArgumentOutOfRangeException>(() => Ws.SaveOrgAcctManage(Pack(Lines("FM_ORG_ACCT", new object[] { "ACCT_ID", 534, "ACCT_CODE", "A534", "ORG_ID", 534 }))));
            Assert.Null(One("select acct_code from fm_org_acct where acct_id = 534"));
        }

        [Fact]
        public void AnOrganisationAccountIsRenamedAndToppedUpOnItsLoadedRow()
        {
            Exec("insert into fm_org_acct (acct_id, acct_code, acct_name, org_id) values (535, 'A535', '旧户', 535)");
            // The existing row is loaded and renamed before saving.
            DataTable acct = Load("FM_ORG_ACCT", "acct_id = 535").Set(0, "ACCT_NAME", "新户");
            DataTable flow = Lines("FT_ACCT_ORG_FLOW", new object[] { "FLOW_ID", 535, "ACCT_ID", 535, "ORG_ID", 535, "AMT", 200 });
            Assert.Equal("1", Ws.SaveOrgAcctManage(Pack(acct, flow)));
            // count(*) over () of 1 means the join found one row: the account was not duplicated
            // and one flow of 200 was added.
            Assert.Equal("新户 1 200", One("select a.acct_name || ' ' || count(*) over () || ' ' || f.amt::float8 from fm_org_acct a join ft_acct_org_flow f on f.acct_id = a.acct_id where a.acct_id = 535"));
        }

        [Fact]
        public void VipBenefitSettlementsPostByTheirKindAndMarkWhatTheySettle()
        {
            // Three point flows, one gift and one saving flow, all at ACCT_STATUS 0 until a
            // settlement marks them 1.
            Exec("insert into vt_point_flow (flow_id, acct_status) values (5351, 0), (5352, 0), (5353, 0)");
            Exec("insert into lm_gift_info (gift_id, acct_status) values (5351, 0)");
            Exec("insert into vt_saving_flow (flow_id, acct_status) values (5351, 0)");
            Func<int, int, decimal, int[], string> settle = (id, type, amt, flows) =>
            {
                DataTable lines = Load("FT_ORG_VIP_ACCT_DETAIL", "1 = 0");
                // PAY_FLOW_TYPE is (type - 10061088) % 3: 10061088 gives 0, 10061089 gives 1,
                // 10061090 gives 2, and 10061092 gives 4 % 3 = 1.
                foreach (int f in flows) lines.Add("MASTER_ID", id, "PAY_FLOW_ID", f, "PAY_FLOW_TYPE", (type - 10061088) % 3);
                string code = Ws.SaveVPGS(Pack(Master("FT_ORG_VIP_ACCT_MASTER", 535, "MASTER_ID", id, "SHEET_TYPE", type, "SHEET_AMT", amt, "MEMO", "m" + id), lines));
                Assert.StartsWith(Day(type.ToString()), code);
                // Acct type, should amount and memo of the posted ledger row, or null when none
                // was posted.
                return One("select acct_type || ' ' || should_amt::float8 || ' ' || memo from ft_pay_org_flow where sheet_type = " + type + " and sheet_master_id = :1", id);
            };

            // 10061088 with -30 posts ACCT_TYPE 0 and should -30, marking point flows 5351 and
            // 5352 but not 5353.
            Assert.Equal("0 -30 m5351", settle(5351, 10061088, -30, new[] { 5351, 5352 }));
            Assert.Equal("1,1,0", One("select string_agg(acct_status::text, ',' order by flow_id) from vt_point_flow where flow_id between 5351 and 5353"));
            // 10061089 with -20 posts should 20 and marks gift 5351.
            Assert.Equal("0 20 m5352", settle(5352, 10061089, -20, new[] { 5351 }));
            Assert.Equal("1", One("select acct_status from lm_gift_info where gift_id = 5351"));
            // 10061090 with 15 posts ACCT_TYPE 1 and should 15, and marks saving flow 5351.
            Assert.Equal("1 15 m5353", settle(5353, 10061090, 15, new[] { 5351 }));
            Assert.Equal("1", One("select acct_status from vt_saving_flow where flow_id = 5351"));
            // Another kind of sheet is kept but posts nothing.
            Assert.Null(settle(5354, 10061092, 15, new[] { 5353 }));
            // Point flow 5353, named in that sheet's line, stays unmarked.
            Assert.Equal("0", One("select acct_status from vt_point_flow where flow_id = 5353"));
        }

        [Fact]
        public void AnAuditWithoutTheAuditingUserIsRefusedAndChangesNothing()
        {
            // An audited charge of 40 for target 536, with its ledger row.
            string a = Charged(Ws.SaveFG, Ws.AuditFG, "FT_CHARGE_GX_MASTER", "FT_CHARGE_GX_DETAIL", "10061016", 536, 40);
            object flow = One("select flow_id from ft_pay_gx_flow where sheet_type = 10061016 and sheet_master_id = :1", a);
            string cpId = Id("ft_pay_gx_master", Ws.SaveCP(Pack(Master("FT_PAY_GX_MASTER", 536, "IS_ADVANCE", 0), Lines("FT_PAY_GX_DETAIL", Pay(flow, 40)))));
            // UPDATE_BY set to null on the audit master makes AuditCP throw FormatException.
            Assert.Throws<FormatException>(() => Ws.AuditCP(Pack(Open("FT_PAY_GX_MASTER", cpId, "UPDATE_BY", null))));
            // The payment stays at status 0 and the ledger still shows nothing paid.
            Assert.Equal("0", One("select oper_status from ft_pay_gx_master where master_id = :1", cpId));
            Assert.Equal("40 0 0", Ledger("ft_pay_gx_flow", "10061016", a));
        }
    }
}
