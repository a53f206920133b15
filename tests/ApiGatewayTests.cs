/*
 * Sends JSON requests to ApiService the way an outside system would, and checks both the answers
 * and what the gateway records. Api builds posts with the key, requestTime, version, serviceType
 * and data fields, and signs them with its own copy of the signing rule. It also reads the
 * database through WebService and finds a request's transaction id from the logged request text.
 * The tests cover the status codes for refused requests, logging to a daily file and to the
 * gm_api_* tables, per-configuration switches for signing and tasks, and the match between task
 * classes and task rows. They also cover the generic tasks GetData, SaveData and DeleteData, which
 * take table, filter and row descriptions as JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Soldafen.Api.Task;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Signed requests to ApiService.CallApi as an outside system sends them, and the database beside.</summary>
    internal static class Api
    {
        /// <summary>
        /// For signed calls to pass, this key and secret must match a gm_api_config row.
        /// </summary>
        public const string Key = "SOLDAFEN", Secret = "soldafen-api-secret";

        /// <summary>
        /// The sign argument chooses the case. "" computes the signature, null leaves the sign
        /// field out, and any other text is sent as it stands. The time is formatted to the second
        /// and defaults to now.
        /// </summary>
        public static string Post(string serviceType, JObject data, DateTime? time = null, string key = Key, string secret = Secret, string sign = "")
        {
            JObject post = new JObject
            {
                ["key"] = key, ["requestTime"] = (time ?? DateTime.Now).ToString("yyyyMMddHHmmss"), ["version"] = "1.0",
                ["serviceType"] = serviceType, ["data"] = data
            };
            // The signature is computed after all other fields are set, because it covers them.
            if (sign != null) post["sign"] = sign == "" ? Sign(post, secret) : sign;
            return post.ToString(Formatting.None);
        }

        /// <summary>MD5 of the JSON of the fields but the sign, plus the secret, in key order.</summary>
        public static string Sign(JObject post, string secret)
        {
            // The secret joins the fields as one more entry named "secret" and is sorted in by
            // ordinal order. The content therefore runs data, key, requestTime, secret,
            // serviceType, version. Every value but data is wrapped in quotes without escaping,
            // and data is compact JSON. The hash is 32 lower-case hex digits.
            SortedDictionary<string, string> fields = new SortedDictionary<string, string>(StringComparer.Ordinal) { { "secret", "\"" + secret + "\"" } };
            foreach (JProperty p in post.Properties().Where(p => p.Name != "sign"))
                fields[p.Name] = p.Name == "data" ? p.Value.ToString(Formatting.None) : "\"" + p.Value + "\"";
            string content = "{" + string.Join(",", fields.Select(f => "\"" + f.Key + "\":" + f.Value)) + "}";
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(content)).Select(b => b.ToString("x2")));
        }

        public static JObject Call(string serviceType, JObject data)
        {
            return JObject.Parse(new ApiService().CallApi(Post(serviceType, data)));
        }

        public static DataTable Rows(string sql, params object[] args)
        {
            return new WebService().Query("", sql, args, "", "").Tables[0];
        }

        public static object Value(string sql, params object[] args)
        {
            DataTable dt = Rows(sql, args);
            // Gives null when no row matches, as distinct from a DBNull value in a row.
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        public static void Exec(params string[] sqls)
        {
            new WebService().ExecuteMore(sqls, "", "");
        }

        /// <summary>The gateway's log rows (GM_API_LOG) of the request posted, by its transaction id.</summary>
        public static string Guid(string post)
        {
            // The request row is matched by its exact UTF-8 bytes. Each test therefore sends a
            // distinct marker, so that no two posts have the same text.
            return (string)Value("select guid_code from gm_api_log where log_type = 0 and log_content = :1", Encoding.UTF8.GetBytes(post));
        }
    }

    /// <summary>The API gateway (ApiService.CallApi, CallApiGetSign) and the generic data tasks.</summary>
    public class ApiGatewayTests
    {
        private static string Status(string answer) { return (string)JObject.Parse(answer)["status"]; }

        [Fact]
        public void ASignedRequestRunsItsTaskAndIsLoggedInTheFileAndTheDatabase()
        {
            string post = Api.Post("QueryOrgInfo", new JObject { ["marker"] = "J26-ok" });
            string answer = new ApiService().CallApi(post);
            Assert.Equal("0000", Status(answer));

            // The log file is named by the current day and sits under ApiServiceLog beside the
            // binaries. Each entry follows a closing bracket.
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ApiServiceLog", "CallApi" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            Assert.Contains("]" + post, log);
            Assert.Contains("]" + answer, log);

            string guid = Api.Guid(post);
            // Ordering by log_type puts the request row (type 0) first and the answer row second.
            // convert_from turns the stored bytes back into text.
            DataTable rows = Api.Rows("select log_type, log_code, method_name, key, convert_from(log_content, 'UTF8') content from gm_api_log where guid_code = :1 order by log_type", guid);
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("QueryOrgInfo", rows.Rows[0]["METHOD_NAME"]);
            Assert.Equal(Api.Key, rows.Rows[0]["KEY"]);
            Assert.Equal("0000", rows.Rows[1]["LOG_CODE"]);
            Assert.Equal(answer, rows.Rows[1]["CONTENT"]);
            Assert.Equal("0000", Api.Value("select l.log_code from gm_api_task_log l join gm_api_task t on t.task_id = l.task_id where t.task_code = 'QueryOrgInfo' and l.guid_code = :1", guid));
            Assert.Null(Api.Value("select log_id from gm_api_err_log where guid_code = :1", guid));
        }

        [Fact]
        public void RequestsFailingTheChecksGetTheirCodeAndAnErrorLogRow()
        {
            JObject data = new JObject { ["marker"] = "J26-refused" };
            // One post has no sign field. The other is signed and then loses its version field.
            JObject unsigned = JObject.Parse(Api.Post("QueryOrgInfo", data, sign: null));
            JObject noVersion = JObject.Parse(Api.Post("QueryOrgInfo", data));
            noVersion.Remove("version");
            // Expected codes: 9001 for a missing field, 9004 for a wrong signature, 9003 for an
            // unknown key, 9006 for a time too far off, 9005 for an unknown service. A time 9
            // minutes off is accepted while 11 is refused.
            var cases = new[]
            {
                Tuple.Create("9001", unsigned.ToString(Formatting.None)),
                Tuple.Create("9001", noVersion.ToString(Formatting.None)),
                Tuple.Create("9004", Api.Post("QueryOrgInfo", data, sign: Api.Sign(unsigned, "another secret"))),
                Tuple.Create("9003", Api.Post("QueryOrgInfo", data, key: "NO-SUCH-KEY")),
                Tuple.Create("9006", Api.Post("QueryOrgInfo", data, DateTime.Now.AddMinutes(-11))),
                Tuple.Create("9006", Api.Post("QueryOrgInfo", data, DateTime.Now.AddMinutes(11))),
                Tuple.Create("9005", Api.Post("NoSuchService", data)),
                Tuple.Create("0000", Api.Post("QueryOrgInfo", data, DateTime.Now.AddMinutes(-9))),
            };
            foreach (var c in cases)
            {
                Assert.Equal(c.Item1, Status(new ApiService().CallApi(c.Item2)));
                object logged = Api.Value("select log_code from gm_api_err_log where guid_code = :1", Api.Guid(c.Item2));
                // Each refused request leaves one error-log row with its code, and the accepted
                // one leaves none.
                Assert.Equal(c.Item1 == "0000" ? null : c.Item1, logged);
            }
        }

        [Fact]
        public void PostDataThatIsEmptyOrNotJsonIsRefusedBeforeAnyCheck()
        {
            // 1001 is expected for empty text and 1002 for text that is not JSON.
            Assert.Equal("1001", Status(new ApiService().CallApi("")));
            Assert.Equal("1002", Status(new ApiService().CallApi("{not json")));
        }

        [Fact]
        public void AConfigurationMaySignOffAndCallsOnlyItsCheckedActiveTasks()
        {
            // This configuration turns signing off (is_sign 0) and allows 5 minutes of drift. It
            // links a checked task, a task with is_check 0 and a task with status 0.
            Api.Exec("insert into gm_api_config (config_id, key, version, secret, error_range, is_sign, status) values (909001, 'J26-NOSIGN', '1.0', 's', 5, 0, 1)",
                "insert into gm_api_task (task_id, task_code, class_name, is_rec_log, status) values (909001, 'J26-Stopped', 'Soldafen.Service.Task.Sys.QueryOrgInfo', 0, 0)",
                "insert into gr_api_config_task (config_id, task_id, is_check) select 909001, task_id, case task_code when 'QueryDmSheet' then 0 else 1 end from gm_api_task where task_code in ('QueryOrgInfo', 'QueryDmSheet', 'J26-Stopped')");
            JObject data = new JObject { ["marker"] = "J26-nosign" };
            // With signing off, any sign text passes.
            Assert.Equal("0000", Status(new ApiService().CallApi(Api.Post("QueryOrgInfo", data, key: "J26-NOSIGN", sign: "not checked"))));
            // The sign field must still be present even when signing is off.
            Assert.Equal("9001", Status(new ApiService().CallApi(Api.Post("QueryOrgInfo", data, key: "J26-NOSIGN", sign: null))));
            Assert.Equal("9005", Status(new ApiService().CallApi(Api.Post("QueryDmSheet", data, key: "J26-NOSIGN", sign: "x"))));
            Assert.Equal("9005", Status(new ApiService().CallApi(Api.Post("J26-Stopped", data, key: "J26-NOSIGN", sign: "x"))));
            // Six minutes off exceeds this configuration's error_range of 5.
            Assert.Equal("9006", Status(new ApiService().CallApi(Api.Post("QueryOrgInfo", data, DateTime.Now.AddMinutes(-6), "J26-NOSIGN", sign: "x"))));
        }

        [Fact]
        public void CallApiGetSignGivesTheSignatureCallApiChecks()
        {
            // The request time is a day old, and CallApiGetSign is still expected to answer 0000.
            JObject post = JObject.Parse(Api.Post("QueryOrgInfo", new JObject { ["marker"] = "J26-sign" }, DateTime.Now.AddDays(-1), sign: null));
            JObject answer = JObject.Parse(new ApiService().CallApiGetSign(post.ToString(Formatting.None)));
            Assert.Equal("0000", (string)answer["status"]);
            Assert.Equal(Api.Sign(post, Api.Secret), (string)answer["data"]["sign"]);

            // The post is brought up to date and its sign replaced by the fetched one, so CallApi
            // accepts it.
            post["requestTime"] = DateTime.Now.ToString("yyyyMMddHHmmss");
            post["sign"] = (string)JObject.Parse(new ApiService().CallApiGetSign(post.ToString(Formatting.None)))["data"]["sign"];
            Assert.Equal("0000", Status(new ApiService().CallApi(post.ToString(Formatting.None))));

            post["key"] = "NO-SUCH-KEY";
            // An unknown key is refused by CallApiGetSign too.
            Assert.Equal("9003", Status(new ApiService().CallApiGetSign(post.ToString(Formatting.None))));
        }

        [Fact]
        public void EveryTaskClassHasATaskRowTheConfigurationCalls()
        {
            // Collects the concrete IApi classes of the service assembly, sorted by full name; 33
            // are expected.
            string[] classes = typeof(ApiService).Assembly.GetTypes().Where(t => typeof(IApi).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .Select(t => t.FullName).OrderBy(n => n).ToArray();
            // The checked, active tasks of configuration 1, ordered by class name, must pair
            // one-to-one with these classes.
            DataTable rows = Api.Rows("select t.task_code, t.class_name from gm_api_task t join gr_api_config_task c on c.task_id = t.task_id where c.config_id = 1 and c.is_check = 1 and t.status = 1 order by t.class_name");
            Assert.Equal(33, classes.Length);
            Assert.Equal(classes, rows.Rows.Cast<DataRow>().Select(r => (string)r["CLASS_NAME"]).ToArray());
            // TaskFactory.GetApi builds each task from its class name. The task code must equal
            // the simple name of the built class, and each instance is disposed.
            foreach (DataRow r in rows.Rows)
                using (IApi api = TaskFactory.GetApi((string)r["CLASS_NAME"]))
                    Assert.Equal((string)r["TASK_CODE"], api.GetType().Name);
        }

        // generic data tasks

        [Fact]
        public void QueryOrgInfoListsTheActiveStores()
        {
            // Only J27-S1 and J27-S2 are expected back. J27-W has org type 10011001 and J27-S3 has
            // status 10021002.
            Api.Exec("insert into gm_org (org_id, org_code, org_name, org_type, org_status) values (909011, 'J27-S1', '一店', 10011004, 10021001), (909012, 'J27-S2', '二店', 10011005, 10021001), (909013, 'J27-W', '仓库', 10011001, 10021001), (909014, 'J27-S3', '关店', 10011004, 10021002)");
            // The data sent is expected to have no effect on the list.
            JObject answer = Api.Call("QueryOrgInfo", new JObject { ["any"] = "thing" });
            Assert.Equal("0000", (string)answer["status"]);
            // Other orgs exist in the database, so only this test's codes are compared.
            string[] codes = answer["data"]["DATA_LIST"].Select(o => (string)o["ORG_CODE"]).Where(c => c.StartsWith("J27-")).OrderBy(c => c).ToArray();
            Assert.Equal(new[] { "J27-S1", "J27-S2" }, codes);
        }

        [Fact]
        public void GetDataReadsAPageOrAFilteredTableAndItsColumns()
        {
            Api.Exec("insert into gm_org (org_id, org_code, org_name, org_region) values (909021, 'J27-G1', 'a', 909), (909022, 'J27-G2', 'b', 909), (909023, 'J27-G3', 'c', 909)");
            // Filter type 2 on ORG_REGION 909 matches all three rows. Of G1, G2 and G3 sorted by
            // code, the page asked for (BEGIN_ROW_NO 2, GET_ROW_CNT 2) is expected to hold only
            // G3.
            JObject page = Api.Call("GetData", JObject.Parse(@"{GET_HEAD: [{GET_TABLE: 'GM_ORG', GET_METHOD: 1, BEGIN_ROW_NO: 2, GET_ROW_CNT: 2, SORT_FIELD: 'ORG_CODE'}],
                GET_FILTER: [{FILTER_FIELD: 'ORG_REGION', FILTER_TYPE: '2', FILTER_VALUE1: '909', FILTER_VALUE2: ''}]}"));
            Assert.Equal("0000", (string)page["status"]);
            // total is the full match count (3), not the size of the page.
            Assert.Equal(3, (int)page["total"]);
            Assert.Equal(new[] { "J27-G3" }, page["data"]["DATA_LIST"].Select(o => (string)o["ORG_CODE"]));
            // FILE_LIST describes the columns; ORG_REGION is expected as Decimal.
            Assert.Contains(page["data"]["FILE_LIST"], f => (string)f["FIELD_NAME"] == "ORG_REGION" && (string)f["DATA_TYPE"] == "Decimal");

            // RET_TAB_STRUCT '0' leaves out both total and FILE_LIST. Filter type 5 with
            // '#'-separated values matches G1 and G3, and the DESC sort puts G3 first.
            JObject all = Api.Call("GetData", JObject.Parse(@"{GET_HEAD: [{GET_TABLE: 'GM_ORG', GET_METHOD: 1, SORT_FIELD: 'ORG_CODE DESC', RET_TAB_STRUCT: '0'}],
                GET_FILTER: [{FILTER_FIELD: 'ORG_CODE', FILTER_TYPE: '5', FILTER_VALUE1: 'J27-G1#J27-G3', FILTER_VALUE2: ''}]}"));
            Assert.Null(all["total"]);
            Assert.Null(all["data"]["FILE_LIST"]);
            Assert.Equal(new[] { "J27-G3", "J27-G1" }, all["data"]["DATA_LIST"].Select(o => (string)o["ORG_CODE"]));

            // an export names its columns by their titles
            JObject export = Api.Call("GetData", JObject.Parse(@"{GET_HEAD: [{GET_TABLE: 'GM_ORG', GET_METHOD: 1, SORT_FIELD: 'ORG_CODE', RET_TAB_STRUCT: '0'}],
                GET_FILTER: [{FILTER_FIELD: 'ORG_ID', FILTER_TYPE: '6', FILTER_VALUE1: '909021#909023', FILTER_VALUE2: ''}],
                EXPORT_FIELD: [{FIELD_NAME: 'ORG_CODE', FIELD_TITLE: '编码', LANG_CODE: ''}]}"));
            Assert.Equal(new[] { "J27-G1", "J27-G3" }, export["data"]["DATA_LIST"].Select(o => (string)o["编码"]));
        }

        [Fact]
        public void ExecuteBindsTheValuesGiven()
        {
            Api.Exec("insert into gm_org (org_id, org_code, org_name) values (909041, 'J27-E1', 'a')");
            // The string values bind to :1 and :2 by position, and the answer is the one row
            // changed.
            Assert.Equal(1, new ApiService().Execute("update gm_org set org_name = :1 where org_id = :2", new[] { "b", "909041" }));
            Assert.Equal("b", Api.Value("select org_name from gm_org where org_id = 909041"));
        }

        /// <summary>
        /// Builds one EXEC_DATA entry for a table with COLOR_ID as its primary key and UPDATE_BY
        /// 909. The head text is added after those fields, and context is the JSON array of rows.
        /// </summary>
        private static JObject Exec(string table, int method, string context, string head = "")
        {
            return JObject.Parse("{EXEC_DATA: [{POST_HEAD: [{TABLE_NAME: '" + table + "', POST_METHOD: " + method + ", PRIMARY_KEY: 'COLOR_ID', UPDATE_BY: 909" + head + "}], POST_CONTEXT: " + context + "}]}");
        }

        [Fact]
        public void SaveDataInsertsAndUpdatesAndDeleteDataDeletesTheRowsGiven()
        {
            // POST_METHOD 1 inserts. The ids come from the sequence named by SEQ_CODE, and
            // IS_REC_LOG '1' asks for rows in gm_api_rec_log.
            JObject saved = Api.Call("SaveData", Exec("BM_COLOR", 1, "[{COLOR_CODE: 'J27-C1', COLOR_NAME: '红', STATUS: 1}, {COLOR_CODE: 'J27-C2', COLOR_NAME: '蓝', STATUS: 1}]", ", SEQ_CODE: 'S_BM_COLOR', IS_REC_LOG: '1'"));
            Assert.Equal("2", (string)saved["data"]["value"]);
            DataTable colors = Api.Rows("select color_id, color_code, create_by, create_date from bm_color where color_code like 'J27-C%' order by color_code");
            Assert.Equal(2, colors.Rows.Count);
            // UPDATE_BY 909 is expected to become CREATE_BY on insert, with create_date filled.
            Assert.Equal(909m, colors.Rows[0]["CREATE_BY"]);
            Assert.NotEqual(DBNull.Value, colors.Rows[1]["CREATE_DATE"]);
            // One record-log row per inserted row, whose parameter list starts with the color
            // code.
            Assert.Equal(2L, Convert.ToInt64(Api.Value("select count(*) from gm_api_rec_log where oper_type = 'insert' and oper_param like '[\"J27-C%'")));

            object first = colors.Rows[0]["COLOR_ID"], second = colors.Rows[1]["COLOR_ID"];
            // POST_METHOD 2 updates the row with this COLOR_ID.
            Assert.Equal("1", (string)Api.Call("SaveData", Exec("BM_COLOR", 2, "[{COLOR_ID: " + first + ", COLOR_NAME: '绿', MEMO: ''}]"))["data"]["value"]);
            Assert.Equal("1", (string)Api.Call("DeleteData", Exec("BM_COLOR", 3, "[{COLOR_ID: " + second + ", COLOR_CODE: 'J27-C2'}]"))["data"]["value"]);
            // The code does not match the row's, so nothing is deleted. The delete therefore
            // compares the other given columns too, not only the key.
            Assert.Equal("0", (string)Api.Call("DeleteData", Exec("BM_COLOR", 3, "[{COLOR_ID: " + first + ", COLOR_CODE: 'J27-other'}]"))["data"]["value"]);

            DataTable left = Api.Rows("select color_code, color_name, memo from bm_color where color_code like 'J27-C%'");
            Assert.Single(left.Rows);
            Assert.Equal("绿", left.Rows[0]["COLOR_NAME"]);
        }

        [Fact]
        public void ASaveFailingOnALaterTableWritesNothing()
        {
            // A second entry for a table that does not exist is appended after a valid insert.
            JObject data = Exec("BM_COLOR", 1, "[{COLOR_ID: 909031, COLOR_CODE: 'J27-R1', COLOR_NAME: 'x'}]");
            ((JArray)data["EXEC_DATA"]).Add(Exec("BM_NO_SUCH_TABLE", 1, "[{COLOR_ID: 909032}]")["EXEC_DATA"][0]);
            JObject answer = Api.Call("SaveData", data);
            // The whole save is expected to fail with 1009, naming the table in lower case. The
            // first insert must not be kept.
            Assert.Equal("1009", (string)answer["status"]);
            Assert.Contains("bm_no_such_table", (string)answer["message"]);
            Assert.Null(Api.Value("select color_id from bm_color where color_code = 'J27-R1'"));
        }
    }
}
