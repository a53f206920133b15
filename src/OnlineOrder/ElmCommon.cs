/*
 * Copies every entry of a Hashtable into a new two-column DataTable, Key and Value, both typed
 * object, one row per entry; an empty hashtable yields a table with the columns but no rows.
 */
using System.Collections;
using System.Data;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Soldafen.OnlineOrder
{
    public class ElmCommon
    {
        /// <summary>
        /// 哈希表转换为DataTable
        /// 列: Key、Value
        /// </summary>
        public static DataTable ConvertHastTableToDataTable(Hashtable hashtable)
        {
            // The table takes its name from the runtime type of the argument, and a null hashtable
            // throws here.
            DataTable dt = new DataTable(hashtable.GetType().Name);
            dt.Columns.Add("Key", typeof(object));
            dt.Columns.Add("Value", typeof(object));
            IDictionaryEnumerator em = hashtable.GetEnumerator();
            while (em.MoveNext())
                dt.Rows.Add(em.Key, em.Value);
            return dt;
        }
    }
}
