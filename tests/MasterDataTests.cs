/*
 * Tests drive the WebService save methods with DataTables built the way a desktop client sends
 * them, then read the database back with SQL to check what was stored. Db builds new tables whose
 * rows are Added through Table, or loads stored rows through Load so they stay unchanged until a
 * test edits them. Each test passes tables and statement maps through Pack before a save call,
 * then compares the answer string, a count or a new id, with queried values. Tests keep to their
 * own fixed id ranges.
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
    /// <summary>Tables as a desktop client sends them, and reads of what the database holds.</summary>
    internal static class Db
    {
        /// <summary>
        /// One shared instance serves every helper, and each call passes empty strings for its last
        /// two arguments.
        /// </summary>
        private static readonly WebService Ws = new WebService();

        internal static object[] R(params object[] values) { return values; }

        /// <summary>A new table of text columns; its rows are Added.</summary>
        internal static DataTable Table(string name, string columns, params object[][] rows)
        {
            DataTable dt = new DataTable(name);
            // Column names are split on commas with no trimming, so the list must not contain
            // spaces; columns added without a type hold strings.
            foreach (string col in columns.Split(',')) dt.Columns.Add(col);
            // Rows.Add puts each row in the Added state; a row with more values than columns
            // throws.
            foreach (object[] row in rows) dt.Rows.Add(row);
            return dt;
        }

        /// <summary>Rows as the client loads them from the database, unchanged.</summary>
        internal static DataTable Load(string table, string where, params object[] args)
        {
            // The select is built by concatenation, so where is raw SQL text, while args fill its
            // :1, :2 placeholders.
            DataSet ds = Ws.Query(table.ToUpperInvariant(), "select * from " + table + " where " + where, args, "", "");
            DataTable dt = ds.Tables[0];
            // A DataTable can belong to only one DataSet at a time, so detaching it lets the
            // caller place it in another.
            ds.Tables.Remove(dt);
            return dt;
        }

        internal static string Scalar(string sql, params object[] args) { return Ws.QueryScalar(sql, args, "", ""); }

        internal static int Count(string table) { return int.Parse(Scalar("select count(*) from " + table)); }

        internal static void Sql(params string[] sqls) { Ws.ExecuteMore(sqls, "", ""); }

        /// <summary>
        /// The key is an array, so the map is looked up by reference; the argument rows go with the
        /// statements in the key.
        /// </summary>
        internal static Dictionary<string[], object[][]> Statements(string[] sqls, params object[][] args)
        {
            return new Dictionary<string[], object[][]> { { sqls, args } };
        }
    }

    /// <summary>Master data: brands, suppliers, customers, items, pictures and order-platform styles.</summary>
    public class MasterDataTests
    {
        private readonly WebService ws = new WebService();

        /// <summary>
        /// Builds one style row with code "s" + id and UPDATE_BY 7; a null num1 leaves NUM1 without
        /// a value.
        /// </summary>
        private static DataTable Style(int id, string name, object num1)
        {
            return Table("BM_ITEM_STYLE", "STYLE_ID,STYLE_CODE,STYLE_NAME,NUM1,UPDATE_BY", R(id, "s" + id, name, num1, 7));
        }

        private static DataTable Items(int style, object spec)
        {
            // Builds two items, with ids style and style + 1, under the same style and spec.
            return Table("BM_ITEM_INFO", "ITEM_ID,ITEM_CODE,ITEM_NAME,STYLE_ID,SPEC", R(style, "I" + style, "短袖", style, spec), R(style + 1, "I" + (style + 1), "圆领", style, spec));
        }

        /// <summary>
        /// encode(..., 'hex') turns the stored bytes into lowercase hex so they can be compared as
        /// text.
        /// </summary>
        private string Pic(int item) { return Scalar("select encode(pic_content, 'hex') from bm_item_picture where item_id = :1 and pic_type = 1", item); }

        [Fact]
        public void BrandsSuppliersCustomersItemsPicturesAndStylesAreSaved()
        {
            // The user-brand rows counted before the save let the expected answer include the
            // rights the save adds.
            int rights = Count("gr_user_brand");
            string brands = ws.SaveBrand(Pack(Table("BM_ITEM_BRAND", "BRAND_ID,BRAND_CODE,BRAND_NAME", R(4201, "B4201", "春"), R(4202, "B4202", "夏"))));
            // The answer counts both brands plus the new gr_user_brand rows; with 3 users that is
            // 2 + 6 = 8.
            Assert.Equal(2 + Count("gr_user_brand") - rights, int.Parse(brands));
            Assert.Equal(Scalar("select count(*) * 2 from gm_user"), Scalar("select count(*) from gr_user_brand where brand_id in (4201, 4202)"));

            // An empty SUP_ID marks a new supplier, and the answer is its new id.
            string sup = ws.SaveSup(Pack(Table("BM_SUPPLIER", "SUP_ID,SUP_CODE,SUP_NAME", R("", "G4201", "甲厂"))));
            Assert.Equal("甲厂", Scalar("select sup_name from bm_supplier where sup_id = :1", sup));
            string cust = ws.SaveCust(Pack(Table("BM_CUSTOMER", "CUST_ID,CUST_CODE,CUST_NAME", R("", "K4201", "乙店"))));
            Assert.Equal("乙店", Scalar("select cust_name from bm_customer where cust_id = :1", cust));

            string filter = "update bm_item_info set filter = fn_getpinyin(item_name) where style_id = :1";
            // The next test saves the same style and items without statements and gets "3", so the
            // filter statement, which touches both items, accounts for the other 2 here.
            Assert.Equal("5", ws.SaveItem(Pack(Style(4201, "t恤", null), Items(4201, 6), Statements(new[] { filter }, R(4201)))));
            Assert.Equal("DX YL", Scalar("select string_agg(filter, ' ' order by item_id) from bm_item_info where style_id = 4201"));
            // Saving a new style also created its order-platform row: the title comes from the
            // style name and spec 6, the image from the style code, and create_by comes from
            // UPDATE_BY 7.
            Assert.Equal("t恤为6件一包装,订购数量尽量是6的倍数 s4201.JPG 102201 6 1", Scalar("select title_desc || ' ' || title_img || ' ' || tag_id || ' ' || min_order_qty || ' ' || status from br_order_style where style_id = 4201 and create_by = 7"));

            byte[] front = { 255, 216, 255, 0, 1 }, back = { 137, 80, 78, 71 };
            // Here each argument row pairs a locking select of one picture with the bytes to write
            // into it, not positional parameters.
            string picture = "select pic_content from bm_item_picture where item_id = {0} and pic_type = 1 for update";
            Dictionary<string[], object[][]> pictures = Statements(new[] { "delete from bm_item_picture where item_id in (4201, 4202)",
                "insert into bm_item_picture (item_id, pic_type, pic_content) values (4201, 1, empty_blob())",
                "insert into bm_item_picture (item_id, pic_type, pic_content) values (4202, 1, empty_blob())" },
                R(string.Format(picture, 4201), front), R(string.Format(picture, 4202), back));
            Assert.Equal("2", ws.UploadItemPicture(Pack(pictures)));
            // The hex read back must match the bytes of front and back, in that order.
            Assert.Equal("ffd8ff0001 89504e47", Pic(4201) + " " + Pic(4202));

            string price = "update bm_item_info set sale_price = :1 where item_id = :2";
            // The two statements take the two argument rows in order, so each item gets its own
            // price.
            Assert.Equal("2", ws.BatchItemModify(Pack(Statements(new[] { price, price }, R(12.5, 4201), R(13, 4202)))));
            Assert.Equal("12.5 13", Scalar("select string_agg(sale_price::text, ' ' order by item_id) from bm_item_info where style_id = 4201"));

            string map = ws.SaveOrderStyle(Pack(Table("BR_ORDER_STYLE", "MAP_ID,STYLE_ID,TITLE_DESC,MIN_ORDER_QTY,STATUS", R("", 4203, "新款", 3, 1))));
            Assert.Equal("4203", Scalar("select style_id from br_order_style where map_id = :1", map));

            // Row 4201 updates an existing order style, while 4204 is new; its empty TAG_ID and
            // CREATE_BY 8 are checked below.
            DataTable import = Table("T", "STYLE_ID,TITLE_DESC,DETAIL_DESC,TITLE_IMG,DETAIL_IMG,TAG_ID,MIN_ORDER_QTY,STATUS,MEMO,CREATE_BY",
                R(4201, "Kid's 短袖", "细节", "a.jpg", "b.jpg", "", 12, 1, "改", 8), R(4204, "长款", "", "c.jpg", "", "102201", 2, 0, "", 8));
            Assert.Equal("2", ws.SaveOrderStyleImport(Pack(import)));
            // The empty tag leaves 4201's tag null, shown as '-', and update_by takes CREATE_BY 8;
            // the apostrophe in the title must also survive the save.
            Assert.Equal("Kid's 短袖 a.jpg - 12 8|长款 c.jpg 102201 2 8", Scalar("select string_agg(concat_ws(' ', title_desc, title_img, coalesce(tag_id, '-'), min_order_qty, update_by), '|' order by style_id) from br_order_style where style_id in (4201, 4204)"));
        }

        [Fact]
        public void ANewStyleTakesItsPackFromTheItemsSpecAndASavedOneFromNum1()
        {
            // With a null spec the pack falls back to 1, as the title and quantity show.
            Assert.Equal("3", ws.SaveItem(Pack(Style(4211, "衬衫", null), Items(4211, null), Statements(new string[0]))));
            Assert.Equal("衬衫为1件一包装,订购数量尽量是1的倍数 1", Scalar("select title_desc || ' ' || min_order_qty from br_order_style where style_id = 4211"));

            DataTable style = Load("bm_item_style", "style_id = 4211");
            style.Rows[0]["STYLE_NAME"] = "新衬衫";
            style.Rows[0]["NUM1"] = 4;
            DataTable items = Load("bm_item_info", "style_id = 4211");
            // Only the edited style row counts; the loaded items stay unchanged.
            Assert.Equal("1", ws.SaveItem(Pack(style, items, Statements(new string[0]))));
            // The comma separator would show a second row; the title is rebuilt from NUM1 4, and
            // update_by keeps 7 from the loaded row.
            Assert.Equal("新衬衫为4件一包装,订购数量尽量是4的倍数 4 7", Scalar("select string_agg(title_desc || ' ' || min_order_qty || ' ' || update_by, ',') from br_order_style where style_id = 4211"));
        }

        [Fact]
        public void AnItemEditedOnItsLoadedRowIsChangedInPlace()
        {
            Assert.Equal("3", ws.SaveItem(Pack(Style(4241, "毛衣", null), Items(4241, 2), Statements(new string[0]))));
            DataTable style = Load("bm_item_style", "style_id = 4241"), items = Load("bm_item_info", "style_id = 4241 order by item_id");
            // Rows are loaded ordered by item_id, so this edits item 4242.
            items.Rows[1]["SALE_PRICE"] = 88m;
            Assert.Equal("1", ws.SaveItem(Pack(style, items, Statements(new string[0]))));
            // The count of 2 shows the edit changed the existing row instead of adding one; the
            // other item's missing price reads as 0.
            Assert.Equal("4241:0 4242:88 2", Scalar("select string_agg(item_id || ':' || coalesce(sale_price, 0), ' ' order by item_id) || ' ' || count(*) from bm_item_info where style_id = 4241"));
        }

        [Fact]
        public void WithoutTheDefaultOrderPlatformTagANewStyleIsRefusedAndNothingIsKept()
        {
            // Changing the code of tag 102201 removes the default tag, and the finally block
            // restores it so later tests still find it.
            Sql("update bm_base_code set code_code = 'off' where code_id = 102201");
            try
            {
                Exception ex = Assert.ThrowsAny<Exception>(() => ws.SaveItem(Pack(Style(4221, "裙", null), Items(4221, 2), Statements(new string[0]))));
                Assert.Equal("基础代码[1022|订货平台标签]默认值未设置！", ex.Message);
            }
            finally
            {
                Sql("update bm_base_code set code_code = '1001' where code_id = 102201");
            }
            // Neither the style nor its items remain, so the refusal kept nothing from the save.
            Assert.Equal("0 0", Scalar("select (select count(*) from bm_item_style where style_id = 4221) || ' ' || (select count(*) from bm_item_info where style_id = 4221)"));
        }

        [Fact]
        public void SavingAKnownSupplierCustomerOrStyleChangesItAndAnswersNoNewId()
        {
            Sql("insert into bm_supplier (sup_id, sup_code, sup_name) values (4231, 'G4231', '旧')",
                "insert into bm_customer (cust_id, cust_code, cust_name) values (4231, 'K4231', '旧')",
                "insert into br_order_style (map_id, style_id, title_desc) values (4231, 4231, '旧')");
            DataTable sup = Load("bm_supplier", "sup_id = 4231"), cust = Load("bm_customer", "cust_id = 4231"), style = Load("br_order_style", "map_id = 4231");
            // The chained assignment sets the same new text on all three loaded rows.
            sup.Rows[0]["SUP_NAME"] = cust.Rows[0]["CUST_NAME"] = style.Rows[0]["TITLE_DESC"] = "新";
            // A row with a known id is changed in place, and the answer is an empty string.
            Assert.Equal("", ws.SaveSup(Pack(sup)));
            Assert.Equal("", ws.SaveCust(Pack(cust)));
            Assert.Equal("", ws.SaveOrderStyle(Pack(style)));
            Assert.Equal("新 新 新", Scalar("select (select sup_name from bm_supplier where sup_id = 4231) || ' ' || (select cust_name from bm_customer where cust_id = 4231) || ' ' || (select title_desc from br_order_style where map_id = 4231)"));
        }
    }
}
