/*
 * Turns DataTable and DataSet contents into JSON text with dates written as "yyyy-MM-dd HH:mm:ss",
 * tests whether strings convert to dates or numbers, counts days between two dates, drops blank
 * rows, and loads a JSON array into DataTables the caller supplies. Loading starts at the public
 * ConvertDataTable. It builds columns from the first array element through ConvertDataTableStruct
 * and GetDataType, then adds one row per element through the JObject overload. Nested arrays named
 * by the keys of a Hashtable are kept out of the parent table and sent through the private string
 * overload into child tables. When GUID codes are requested, each child row carries the GUID_CODE
 * of its parent row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service
{
	public static class BaseUtils
	{
        #region Json格式化
        /// <summary>
        /// 检查日期格式
        /// </summary>
        public static bool CheckDate(string strDate)
        {
            // Convert.ToDateTime parses with the current culture and returns DateTime.MinValue for
            // a null string instead of throwing, so null passes here while an empty or unparsable
            // string returns false.
            try
            {
                DateTime theDate = Convert.ToDateTime(strDate);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 检查数字格式
        /// </summary>
        public static bool CheckNumber(string strNum)
        {
            // As with CheckDate, a null string converts to zero and passes, while empty or
            // non-numeric text fails the culture-dependent conversion and returns false.
            try
            {
                Decimal oNum = Convert.ToDecimal(strNum);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 生成列表JSON格式字符串
        /// </summary>
        /// <param name="ds">数据集DataSet对象</param>
        /// <returns>返回字符串</returns>
        public static string GetListResult(DataSet ds)
        {
            StringBuilder Builder = new StringBuilder();
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            // Only the first table of the set is serialized, and with indentation, unlike the
            // DataTable overload which writes compact JSON; a set with no tables makes Tables[0]
            // throw.
            Builder.Append(JsonConvert.SerializeObject(ds.Tables[0], Newtonsoft.Json.Formatting.Indented, timeConverter));
            return Builder.ToString();
        }

        /// <summary>
        /// 生成列表JSON格式字符串
        /// </summary>
        /// <param name="dt">数据DataTable对象</param>
        /// <returns>返回字符串</returns>
        public static string GetListResult(DataTable dt)
        {
            StringBuilder Builder = new StringBuilder();
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            Builder.Append(JsonConvert.SerializeObject(dt, Newtonsoft.Json.Formatting.None, timeConverter));
            return Builder.ToString();
        }

        /// <summary>
        /// 生成单个Json字符串
        /// </summary>
        /// <param name="ds">数据DataSet对象</param>
        /// <param name="tableName">Json中的表名</param>
        /// <returns></returns>
        public static string ToJson(DataSet ds, string tableName)
        {
            return ToJson(ds.Tables[0], tableName, true);
        }

        /// <summary>
        /// 生成单个Json字符串
        /// </summary>
        /// <param name="ds">数据DataSet对象</param>
        /// <param name="isToObject">是否在两侧加JSON花括号，如果外部引入通常要带</param>
        /// <returns></returns>
        public static string ToJson(DataSet ds, string tableName, bool isToObject)
        {
            // A null set is replaced by an empty table, so the result is still well formed, such
            // as "LIST":[] wrapped in braces when isToObject is true.
            if (ds == null)
            {
                return ToJson(new DataTable(), tableName, isToObject);
            }
            else
                return ToJson(ds.Tables[0], tableName, isToObject);
        }

        /// <summary>
        /// 生成单个Json字符串
        /// </summary>
        /// <param name="dt">数据DataTable对象</param>
        /// <param name="tableName">Json中的表名</param>
        /// <returns></returns>
        public static string ToJson(DataTable dt, string tableName)
        {
            return ToJson(dt, tableName, true);
        }

        /// <summary>
        /// 生成单个Json字符串
        /// </summary>
        /// <param name="dt">数据DataTable对象</param>
        /// <param name="isToObject">是否在两侧加JSON花括号，如果外部引入通常要带</param>
        /// <returns></returns>
        public static string ToJson(DataTable dt, string tableName, bool isToObject)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            StringBuilder Builder = new StringBuilder();

            // The output is "name":[rows], optionally wrapped in braces; for a one-row table with
            // column A = 1 and tableName LIST this gives {"LIST":[{"A":1}]}, and passing false
            // lets Get2DetailToJson join several fragments inside one object.
            if (isToObject) Builder.Append("{");

            string strDataTable = JsonConvert.SerializeObject(dt, Newtonsoft.Json.Formatting.None, timeConverter);
            Builder.Append("\"" + tableName + "\":");
            Builder.Append(strDataTable);

            if (isToObject) Builder.Append("}");

            return Builder.ToString();
        }

        /// <summary>
        /// 生成Json字符串（两个列表）
        /// </summary>
        /// <param name="dtSum">汇总数据，表名为SUM_LIST</param>
        /// <param name="dtDetail">明细数据，表名为LIST</param>
        /// <returns></returns>
        public static string Get2DetailToJson(DataTable dtSum, DataTable dtDetail)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter();
            timeConverter.DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
            StringBuilder Builder = new StringBuilder();

            Builder.Append("{");

            Builder.Append(ToJson(dtSum, "SUM_LIST", false));
            Builder.Append(",");
            Builder.Append(ToJson(dtDetail, "LIST", false));

            Builder.Append("}");

            return Builder.ToString();
        }
        #endregion

        #region 返回两个日期相隔的天数
        /// <summary>
        /// Counts days inclusively by calendar date: both inputs are reduced to year, month and day
        /// so the time of day is ignored, then one is added, so the same day gives 1, the next day
        /// 2, and a str2 one day before str1 gives 0; a string that does not parse throws.
        /// </summary>
        public static int DateDiff(string str1, string str2)
        {
            DateTime date1 = Convert.ToDateTime(str1);
            DateTime date2 = Convert.ToDateTime(str2);
            DateTime dd1 = Convert.ToDateTime(string.Format("{0}-{1}-{2}", date1.Year, date1.Month, date1.Day));
            DateTime dd2 = Convert.ToDateTime(string.Format("{0}-{1}-{2}", date2.Year, date2.Month, date2.Day));
            TimeSpan ts = dd2 - dd1;
            int dayDiff = ts.Days + 1;
            return dayDiff;
        }
        #endregion

        #region 删除DataTable中所有值为null的行

        /// <summary>
        /// 删除DataTable中所有值为null的行
        /// </summary>
        /// <param name="dt">要处理的DataTable</param>
        public static DataTable RemoveEmpty(DataTable dt)
        {
            // A row is removed only if every cell's trimmed text is empty; DBNull converts to an
            // empty string, so a row of nulls and blanks qualifies, and a table with no columns
            // loses all its rows.
            List<DataRow> drs = new List<DataRow>();//用来存储需要被删除的DataRow  
            //查找包含null值的DataRow  
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                bool isEmptyRow = true;
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    if (!string.IsNullOrEmpty(dt.Rows[i][j].ToString().Trim()))
                    {
                        isEmptyRow = false;
                    }
                }
                if (isEmptyRow)
                {
                    drs.Add(dt.Rows[i]);
                }

            }
            //删除具有null值的所有DataRow  
            for (int k = 0; k < drs.Count; k++)
            {
                dt.Rows.Remove(drs[k]);
            }
            return dt;
        }
        #endregion
        #region 大量数据插入DataTable
        #region 获取数据类型

        /// <summary>
        /// Integers and floats both become decimal, and null, nested objects, arrays and anything
        /// unlisted become string, so a property that is null in the first element yields a string
        /// column even if later elements hold numbers.
        /// </summary>
        private static Type GetDataType(JTokenType tokenType)
        {
            switch (tokenType)
            {
                case JTokenType.String:
                case JTokenType.Null:
                    return typeof(string);
                case JTokenType.Integer:
                case JTokenType.Float:
                    return typeof(decimal);
                case JTokenType.Boolean:
                    return typeof(bool);
                case JTokenType.Date:
                    return typeof(DateTime);
                case JTokenType.TimeSpan:
                    return typeof(TimeSpan);
                case JTokenType.Guid:
                    return typeof(Guid);
                case JTokenType.Bytes:
                    return typeof(Byte[]);
                case JTokenType.Object:
                case JTokenType.Array:
                case JTokenType.Constructor:
                case JTokenType.Property:
                case JTokenType.Comment:
                default:
                    return typeof(string);
            }
        }
        #endregion
        #region 生成DataTable 表结构
        //生成表结构
        private static void ConvertDataTableStruct(JToken jToken, DataTable dt, bool isGuidCode = false, string[] excludeCols = null)
        {

            // Columns come only from the token passed in, which callers take from the first array
            // element; each child must be a JProperty, excluded names are skipped, and an existing
            // column keeps its type, so a repeated call only adds new names.
            foreach (var item in jToken)
            {
                var jp = (JProperty)item;

                string name = jp.Name;
                if (excludeCols != null && excludeCols.Length > 0)
                {
                    if (excludeCols.Contains(name))
                    {
                        continue;
                    }
                }

                if (!dt.Columns.Contains(name))
                {
                    Type dataType = GetDataType(jp.Value.Type);
                    dt.Columns.Add(name, dataType);
                }
            }
            // GUID_CODE is added as a string column because the row writer stamps it whenever it
            // gets a non-empty guidCode and expects the column to exist.
            if (isGuidCode)
            {
                //后加GUID 字段 标识子表可用
                if (!dt.Columns.Contains("GUID_CODE"))
                {
                    dt.Columns.Add("GUID_CODE", typeof(string));
                }

            }

        }
        #endregion
        #region 主方法 转换
        /// <summary>
        /// 转换json数据表结构 
        /// </summary>
        /// <param name="jsonData">json 数据源</param>
        /// <param name="dt">待转换的数据集</param>
        /// <param name="guidCode">guid 猜码</param>
        /// <param name="excludeCols">需要排除的JProperty</param>
        private static void ConvertDataTable(string jsonData, DataTable dt, string guidCode = "", string[] excludeCols = null)
        {

            // Non-array JSON makes the cast return null, and it is then skipped.
            JArray Jarr = JsonConvert.DeserializeObject(jsonData) as JArray;
            // Serves the child arrays: a non-empty guidCode both adds the GUID_CODE column and
            // stamps that code on every row, and since the structure step runs on each call,
            // columns first seen in a later parent's children are still added.
            if (Jarr != null && Jarr.Count > 0)
            {
                bool b = false;
                if (!string.IsNullOrEmpty(guidCode))
                {
                    b = true;
                }
                ConvertDataTableStruct(Jarr[0], dt, b, excludeCols);
                foreach (JObject jOjb in Jarr)
                {
                    ConvertDataTable(jOjb, dt, guidCode, excludeCols);
                }
            }

        }

        #endregion
        #region 转换 DataTable 重载
        private static void ConvertDataTable(JObject jObject, DataTable dt, string guidCode = "", string[] excludeCols = null)
        {
            // Each value is turned into text through Utils.ToString and assigned to the column of
            // the same name, which must then convert that text to its own type; text it cannot
            // take makes the assignment throw.
            if (dt == null) return;
            DataRow dr = dt.NewRow();
            //写入数据行字段
            foreach (var jp in jObject.AsJEnumerable())
            {


                string name = ((JProperty)jp).Name;
                if (excludeCols != null && excludeCols.Length > 0)
                {
                    if (excludeCols.Contains(name))
                    {
                        continue;
                    }
                }

                string value = Utils.ToString(((JProperty)jp).Value);
                // Empty values leave the cell as DBNull, and properties with no matching column,
                // such as ones missing from the first element, are dropped.
                if (!string.IsNullOrEmpty(value))
                {
                    if (dt.Columns.Contains(name))
                    {
                        dr[name] = value;
                    }
                }

            }
            if (!string.IsNullOrEmpty(guidCode))
            {
                //唯一标示 主表子表 关联
                dr["GUID_CODE"] = guidCode;
            }

            dt.Rows.Add(dr);
        }
        #endregion
        /// <summary>
        /// 将Json转换为DataTable
        /// </summary>
        /// <param name="jsonData">json文本</param>
        /// <param name="dt">传入的表结构</param>
        /// <param name="isGuidCode">是否加guidCode 用于主从表查询</param>
        /// <param name="htSubDt">子表</param>
        public static void ConvertDataTable(string jsonData, DataTable dt, bool isGuidCode = false, Hashtable htSubDt = null)
        {
            // The hard cast makes input that is not a JSON array throw here, unlike the private
            // string overload, which skips it.
            JArray Jarr = (JArray)JsonConvert.DeserializeObject(jsonData);




            // The keys of htSubDt name nested properties; they become excluded columns so that
            // child arrays never turn into columns of the parent table.
            string[] excludeCols = null;
            #region 循环hastable 组织排除 json节点
            if (htSubDt != null)
            {
                if (htSubDt.Count > 0)
                {
                    excludeCols = new string[htSubDt.Count];
                    int ct = 0;
                    foreach (DictionaryEntry de in htSubDt)
                    {
                        excludeCols[ct++] = de.Key as string;
                    }
                }
            }
            #endregion

            string guidCode = "";
            // An empty array adds no columns or rows; dt may be null, in which case only the child
            // tables are filled.
            if (Jarr.Count > 0)
            {
                if (dt != null)
                {
                    ConvertDataTableStruct(Jarr[0], dt, isGuidCode, excludeCols);
                }

            }
            //guid 用于子表绑定
            foreach (JObject jOjb in Jarr)
            {
                // A new GUID for each parent element links that parent row with every row made
                // from its child arrays; when isGuidCode is false the code stays empty, so neither
                // table gets a GUID_CODE column or value.
                guidCode = "";

                if (isGuidCode)
                {
                    guidCode = Guid.NewGuid().ToString();
                }
                if (dt != null)
                {
                    ConvertDataTable(jOjb, dt, guidCode, excludeCols);
                }


                //转换子表 ,应对多个子表情况
                if (htSubDt != null)
                {
                    if (htSubDt.Count > 0)
                    {
                        foreach (DictionaryEntry de in htSubDt)
                        {
                            // For each key present on this element whose Hashtable value is a
                            // DataTable, the nested value is turned back into text and parsed
                            // again; two parents that each have an ITEMS array, with ITEMS mapped
                            // to an item table, give two parent rows with different codes, and
                            // each item row carries its own parent's code.
                            if (jOjb.Property(de.Key as string) != null)
                            {
                                string jsonSubData = Utils.ToString(jOjb[de.Key as string]);
                                if (de.Value is DataTable)
                                {
                                    ConvertDataTable(jsonSubData, de.Value as DataTable, guidCode);
                                }
                            }
                        }
                    }
                }

            }

        }
        #endregion

    }
}
