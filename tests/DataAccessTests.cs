/*
 * Exercises the service's generic data calls against the test database and checks what comes back.
 * Payloads are built the way clients build them: Pack serializes a list of objects and compresses
 * it. BaseCodes builds client tables of BM_BASE_CODE rows, and Codes reads those rows back. Each
 * test uses its own type id, so the rows of one test never match another test's queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Services.Protocols;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Generic data access and Android data access, on the test database.</summary>
    public class DataAccessTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own WebService
        /// instance.
        /// </summary>
        private readonly WebService ws = new WebService();

        /// <summary>A payload as the desktop and Android clients send it: a serialized, GZip-compressed list.</summary>
        internal static byte[] Pack(params object[] items)
        {
            // The items always go in as a single List<object>, so the service receives one list
            // however many tables are passed; DeliveryTests builds its payloads through this
            // method too.
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, new List<object>(items));
                return TWays.ZipLib.Compress(ms.ToArray());
            }
        }

        /// <summary>
        /// The table is new and never accepted, so every row is in the Added state. CODE_ID is
        /// typeId * 100 plus the row index, so BaseCodes(1, two names) gives ids 100 and 101 with
        /// codes C0 and C1. LOOKUP_TEXT is an extra column the database table does not have.
        /// </summary>
        private static DataTable BaseCodes(int typeId, params string[] names)
        {
            DataTable dt = new DataTable("BM_BASE_CODE");
            foreach (string col in new[] { "CODE_ID", "TYPE_ID", "CODE_CODE", "CODE_NAME", "IS_DEFAULT", "IS_VISIBLE", "STATUS", "LOOKUP_TEXT" }) dt.Columns.Add(col);
            foreach (string name in names)
                dt.Rows.Add(typeId * 100 + dt.Rows.Count, typeId, "C" + dt.Rows.Count, name, 0, 1, 1, "not a column");
            return dt;
        }

        /// <summary>
        /// The rows of one type ordered by CODE_ID, with the CREATE_DATE the first test sets.
        /// </summary>
        private DataTable Codes(int typeId)
        {
            return ws.Query("", "select code_id, code_name, create_date from bm_base_code where type_id = :1 order by code_id", new object[] { typeId }, "", "").Tables[0];
        }

        [Fact]
        public void EntitySavesInsertUpdateAndDeleteRowsByTheirState()
        {
            DataTable dt = BaseCodes(1, "红", "蓝");
            // Both Added rows are inserted, so the count is 2; id 100 then exists for the update
            // and lookup that follow.
            Assert.Equal(2, ws.SaveEntityCompress(Pack(dt), "", ""));
            Assert.Equal(1, ws.Execute("update bm_base_code set create_date = sysdate where code_id = :1", new object[] { 100 }, "", ""));
            Assert.Equal("红", ws.QueryScalar("select code_name from bm_base_code where code_id = :1 and create_date is not null", new object[] { "100" }, "", ""));

            // AcceptChanges marks both rows Unchanged, so the next save sends only the edit and
            // the delete, and the count of 2 covers those two rows.
            dt.AcceptChanges();
            dt.Rows[0]["CODE_NAME"] = "绿";
            dt.Rows[1].Delete();
            Assert.Equal(2, ws.SaveEntity(new List<object> { dt }, "", ""));

            DataTable rows = Codes(1);
            Assert.Single(rows.Rows);
            Assert.Equal("绿", rows.Rows[0]["CODE_NAME"]);
        }

        [Fact]
        public void CompressedQueriesComeBackAsDataSets()
        {
            ws.SaveEntityCompress(Pack(BaseCodes(2, "a", "b")), "", "");
            // The table name passed to QueryCompress becomes the name of the table in the returned
            // DataSet; with "order by 1", "b" is row 1.
            DataSet one = WebService.DroidDecompressionDataSet(ws.QueryCompress("CODES", "select code_name from bm_base_code where type_id = :1 order by 1", new object[] { 2 }, "", ""));
            Assert.Equal("b", one.Tables["CODES"].Rows[1]["CODE_NAME"]);

            // A null argument array is passed for the second statement, which takes no parameters;
            // each statement gives one table, in order.
            DataSet more = ws.QueryMore(new[] { "select count(*) n from bm_base_code where type_id = :1", "select 1 one from dual" }, new[] { new object[] { 2 }, null }, "", "");
            Assert.Equal(2, more.Tables.Count);
            Assert.Equal(2, Convert.ToInt32(more.Tables[0].Rows[0]["N"]));
        }

        [Fact]
        public void StoredProcedureOutputIsWrittenBackIntoTheParameterRow()
        {
            DataSet sp = new DataSet();
            // The table's name is the procedure's name, and each column is one of its parameters.
            // The column marked with the DIRCTION extended property set to "OUT" receives the
            // output value in the same row after the call.
            DataTable dt = sp.Tables.Add("PR_GET_SHEET_CODE");
            dt.Columns.Add("P_SHEET_TYPE");
            dt.Columns.Add("P_USER_ID");
            dt.Columns.Add("P_SHEET_CODE").ExtendedProperties.Add("DIRCTION", "OUT");
            dt.Rows.Add("TQ", "1", null);
            ws.SpExecuteParams(ref sp, "", "");
            string first = (string)sp.Tables[0].Rows[0]["P_SHEET_CODE"];
            // The DataSet passes by ref and holds the first call's output, and a second call must
            // give a different code.
            ws.SpExecuteParams(ref sp, "", "");
            Assert.StartsWith("TQ" + DateTime.Now.ToString("yyMMdd"), first);
            Assert.NotEqual(first, sp.Tables[0].Rows[0]["P_SHEET_CODE"]);
        }

        [Fact]
        public void LobsAreReadBackAsTheyWereWritten()
        {
            // The bytes include 0 and 255 so the LOB round trip covers both ends of the byte
            // range.
            byte[] content = { 0, 1, 2, 250, 255 };
            ws.ExecuteParams(new[] { "insert into gm_api_log (log_id, log_content) values (s_gm_api_log.nextval, :1)" }, new[] { new object[] { content } }, "", "");
            string sql = "select log_content from gm_api_log where log_id = (select max(log_id) from gm_api_log)";
            Assert.Equal(content, ws.QueryLob(sql, null, "", ""));
            Assert.Equal(content, TWays.ZipLib.Decompress(ws.QueryLobCompress(sql, null, "", "")));
        }

        [Fact]
        public void AFailedStatementRollsBackTheWholeBatchAndIsReportedAsASoapFault()
        {
            // Both statements insert CODE_ID 300, so the second one fails. The message prefix and
            // the empty type-3 query show that the whole batch was rolled back.
            SoapException ex = Assert.Throws<SoapException>(() => ws.ExecuteMore(new[] {
                "insert into bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) values (300, 3, 'x', 'x', 0, 1, 1)",
                "insert into bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) values (300, 3, 'x', 'x', 0, 1, 1)" }, "", ""));
            Assert.StartsWith("{*[", ex.Message);
            Assert.Equal(0, Codes(3).Rows.Count);
        }

        [Fact]
        public void AndroidSavesAndQueriesGoThroughBinaryFormatterPayloads()
        {
            DataTable order = BaseCodes(4, "x", "y");
            Assert.Equal(2, ws.DroidSaveOrder(Pack(order), "", ""));
            DataSet ds = WebService.DroidDecompressionDataSet(ws.DroidQueryCompress("T", "select code_name from bm_base_code where type_id = :1", new object[] { 4 }, "", ""));
            Assert.Equal(2, ds.Tables["T"].Rows.Count);
        }

        [Fact]
        public void AndroidPayloadsOfOtherTypesAreRefused()
        {
            // A FileInfo in place of a table must be refused, and nothing of type 5 may be
            // written.
            Assert.Throws<SoapException>(() => ws.DroidSaveEntityCompress(Pack(new FileInfo("/tmp/x")), "", ""));
            Assert.Equal(0, Codes(5).Rows.Count);
        }
    }
}
