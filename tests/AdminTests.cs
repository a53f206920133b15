/*
 * Drives the administration calls of WebService (SaveUser, SaveOrg, SaveRoleMenuPurview,
 * UploadFiles, QueryLob) against the database. Each test builds DataTables with the statically
 * imported Table and R helpers, sends them through Pack, and then reads the effects back with
 * Scalar and Count. Ids in the 41xx range keep the rows of these tests apart from other data. In
 * the first test the steps depend on one another. The brand has to exist before SaveUser grants
 * brand rights, and the users have to exist before SaveOrg grants them the new org.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Soldafen.Service;
using Xunit;
using static Soldafen.Tests.DataAccessTests;
using static Soldafen.Tests.Db;

namespace Soldafen.Tests
{
    /// <summary>System administration: users, organisations, role rights and import templates.</summary>
    public class AdminTests
    {
        private readonly WebService ws = new WebService();

        /// <summary>
        /// Builds a one-row GM_ORG table whose UPDATE_BY is fixed at 4101. That is why the org
        /// rights checked later carry create_by = 4101. An empty id asks SaveOrg for a new org, and
        /// the new id comes back as its answer.
        /// </summary>
        private static DataTable Org(object id, string code, string name, int type)
        {
            return Table("GM_ORG", "ORG_ID,ORG_CODE,ORG_NAME,ORG_TYPE,UPDATE_BY", R(id, code, name, type, 4101));
        }

        /// <summary>
        /// Pairs alternate arguments into entries: a statement array, then its argument rows. An
        /// odd count fails on the missing partner, and a wrong type fails on the cast. The keys are
        /// arrays, so they compare by reference and two equal arrays still make two entries.
        /// </summary>
        private static Dictionary<string[], object[][]> Sql(params object[] keysAndArgs)
        {
            Dictionary<string[], object[][]> dic = new Dictionary<string[], object[][]>();
            for (int i = 0; i < keysAndArgs.Length; i += 2) dic.Add((string[])keysAndArgs[i], (object[][])keysAndArgs[i + 1]);
            return dic;
        }

        /// <summary>
        /// The statement binds :1 to :4 by position from each argument row; update_by is fixed at
        /// 1.
        /// </summary>
        private const string InsertTemplate = "insert into gm_import_template (template_id, template_code, template_name, file_content, update_by, update_date) values (:1, :2, :3, :4, 1, sysdate)";

        [Fact]
        public void UsersOrgsRolesAndTemplatesAreSaved()
        {
            ws.Execute("insert into bm_item_brand (brand_id, brand_code, brand_name) values (4101, 'B4101', '东门')", null, "", "");
            // Other brands may exist and also get rights for the new users, so only the growth of
            // the table is compared.
            int rights = Count("gr_user_brand");
            string saved = ws.SaveUser(Pack(Table("GM_USER", "USER_ID,USER_CODE,USER_NAME,ORG_ID,STATUS", R(4101, "u4101", "张三", 10000001, 1), R(4102, "u4102", "李四", 10000001, 1))));
            // SaveUser is expected to answer the users saved plus the brand rights it added. With
            // three brands in the database, for example, that is 2 + 6 = "8".
            Assert.Equal(2 + Count("gr_user_brand") - rights, int.Parse(saved));
            Assert.Equal("2", Scalar("select count(*) from gr_user_brand where brand_id = 4101 and user_id in (4101, 4102)"));

            string org = ws.SaveOrg(Pack(Org("", "T4101", "东门店", 10011004)));
            Assert.Equal("东门店", Scalar("select org_name from gm_org where org_id = :1", org));
            Assert.Equal("2", Scalar("select count(*) from gr_user_org where org_id = :1 and user_id in (4101, 4102) and create_by = 4101", org));
            // A new org of type 10011004 is expected to get a storage, a user and an account under
            // its own code, each with the filter text shown.
            Assert.Equal("东门店仓库 DMDCK", Scalar("select storage_name || ' ' || filter from bm_storage where storage_code = 'T4101' and org_id = :1", org));
            Assert.Equal("东门店 DMD <DEFAULT_PASSWORD>", Scalar("select user_name || ' ' || filter || ' ' || password from gm_user where user_code = 'T4101' and org_id = :1", org));
            Assert.Equal("东门店 DMD", Scalar("select acct_name || ' ' || filter from fm_org_acct where acct_code = 'T4101' and org_id = :1", org));

            // The answer "3" counts the one role and its two menu rows.
            Assert.Equal("3", ws.SaveRoleMenuPurview(Pack(Table("GM_ROLE", "ROLE_ID,ROLE_CODE,ROLE_NAME", R(4101, "R4101", "店长")),
                Table("GR_ROLE_MENU", "MAP_ID,ROLE_ID,MENU_ID,PURVIEW", R(4101, 4101, 1, "1111"), R(4102, 4101, 2, "1000")))));
            Assert.Equal("1111 1000", Scalar("select string_agg(purview, ' ' order by menu_id) from gr_role_menu where role_id = 4101"));

            // The bytes include 0 and 255, so the read-back checks the binary content byte for
            // byte.
            byte[] file = { 80, 75, 3, 4, 0, 255 };
            // Both inserts sit in one entry, and the expected answer 2 covers both of them.
            Assert.Equal(2, ws.UploadFiles(Pack(Sql(new[] { InsertTemplate, InsertTemplate }, new[] { R(4101, "PO", "采购导入", file), R(4102, "SO", "批发导入", new byte[] { 1 }) }))));
            Assert.Equal(file, ws.QueryLob("select file_content from gm_import_template where template_id = 4101", null, "", ""));
        }

        [Fact]
        public void StorageUserAndAccountComeOnlyWithANewOrgOfTheirTypesAndOnlyOnce()
        {
            // Type 10011002 still gets an org id but is expected to get no storage, user or
            // account.
            string franchise = ws.SaveOrg(Pack(Org("", "T4111", "加盟店", 10011002)));
            Assert.NotEqual("", franchise);
            Assert.Equal("0 0 0", Scalar("select (select count(*) from bm_storage where storage_code = 'T4111') || ' ' || (select count(*) from gm_user where user_code = 'T4111') || ' ' || (select count(*) from fm_org_acct where acct_code = 'T4111')"));

            // The code is already taken by a storage, a user and an account: none is made again.
            ws.ExecuteMore(new[] { "insert into bm_storage (storage_id, storage_code, storage_name) values (4112, 'T4112', '旧仓')",
                "insert into gm_user (user_id, user_code, user_name) values (4112, 'T4112', '旧人')",
                "insert into fm_org_acct (acct_id, acct_code, acct_name) values (4112, 'T4112', '旧账')" }, "", "");
            // The code T4112 already exists in all three tables, so the names checked below must
            // still be the old ones.
            string store = ws.SaveOrg(Pack(Org("", "T4112", "西门店", 10011004)));
            Assert.Equal("旧仓 旧人 旧账", Scalar("select (select string_agg(storage_name, ',') from bm_storage where storage_code = 'T4112') || ' ' || (select string_agg(user_name, ',') from gm_user where user_code = 'T4112') || ' ' || (select string_agg(acct_name, ',') from fm_org_acct where acct_code = 'T4112')"));

            // Saved again, the org is changed, and no id comes back nor any new right.
            string grants = Scalar("select count(*) from gr_user_org where org_id = :1", store);
            DataTable again = Org(store, "T4112", "西门店", 10011004);
            // AcceptChanges marks the row unchanged, so the edit below leaves it Modified and
            // SaveOrg updates it instead of inserting. For an update the answer is "".
            again.AcceptChanges();
            again.Rows[0]["ORG_NAME"] = "西门新店";
            Assert.Equal("", ws.SaveOrg(Pack(again)));
            Assert.Equal("西门新店", Scalar("select org_name from gm_org where org_id = :1", store));
            Assert.Equal(grants, Scalar("select count(*) from gr_user_org where org_id = :1", store));
        }

        [Fact]
        public void UploadFilesRunsAllItsStatementsInOneTransactionAndAnswersTheLastCount()
        {
            // The answer is expected to be the count of the last entry: 1 from the update, not 2
            // from the inserts.
            Assert.Equal(1, ws.UploadFiles(Pack(Sql(new[] { InsertTemplate, InsertTemplate }, new[] { R(4121, "A", "甲", null), R(4122, "B", "乙", null) },
                new[] { "update gm_import_template set template_name = :1 where template_id = :2" }, new[] { R("丙", 4122) }))));
            Assert.Equal("甲 丙", Scalar("select string_agg(template_name, ' ' order by template_id) from gm_import_template where template_id in (4121, 4122)"));

            // The second entry inserts template 4121 again, which is expected to fail the whole
            // call.
            Assert.ThrowsAny<Exception>(() => ws.UploadFiles(Pack(Sql(new[] { InsertTemplate }, new[] { R(4123, "C", "丁", null) },
                new[] { InsertTemplate }, new[] { R(4121, "A", "甲", null) }))));
            // The insert of 4123 from the first entry must not survive the failure.
            Assert.Equal("0", Scalar("select count(*) from gm_import_template where template_id = 4123"));
        }
    }
}
