/*
 * Holds the SQL text for two local SQLite tables, ELM_LOCAL_PROC_LOG and MT_LOCAL_PROC_LOG, which
 * share the same columns and indexes, plus a sqlite_master lookup that tests whether a table
 * exists. The strings are templates with string.Format placeholders such as {0}; callers fill them
 * in and run them through SQLiteDataAdapter. A table is created from its script once the existence
 * check fails. Its rows are then inserted per GUID, updated on each later processing attempt, read
 * back for their count or result, and deleted by GUID.
 */
namespace Soldafen.OnlineOrder
{
    public class SQLiteText
    {
        /// <summary>
        /// All members are static fields, so the constructor does nothing and no instance is needed
        /// to reach them.
        /// </summary>
        public SQLiteText()
        {

        }

        /// <summary>
        /// {0} takes the table name, which is compared with = against the name stored by the create
        /// script.
        /// </summary>
        public static string SQL_IS_EXISTS_TABLE = "SELECT 1 FROM SQLITE_MASTER WHERE TYPE ='table' AND NAME = '{0}'";

        #region 单据日志表

       /// <summary>
       /// One string carries four semicolon-separated statements: the table, a unique index on
       /// GUID, and plain indexes on STATUS and PROC_COUNT. LOG_ID as INTEGER PRIMARY KEY
       /// AUTOINCREMENT is the rowid, so ids of deleted rows are not reused. SQLite does not
       /// enforce the VARCHAR lengths, and the date columns are plain text whose format is set by
       /// whoever fills the insert and update templates. Because of the unique GUID index, a second
       /// insert with the same GUID fails, so the COUNT(*) lookup by GUID comes first.
       /// </summary>
       public static string createElmLocalProcLog = "CREATE TABLE [ELM_LOCAL_PROC_LOG](\r\n" +
                                                    "  [LOG_ID] INTEGER PRIMARY KEY AUTOINCREMENT, \r\n" +
                                                    "  [GUID] VARCHAR(50) NOT NULL,  \r\n" +
                                                    "  [CMD] VARCHAR(50) NOT NULL,\r\n" +
                                                    "  [CONTENT] VARCHAR(8000) NOT NULL, \r\n" +
                                                    "  [STATUS] NUMERIC(1) NOT NULL DEFAULT 1, \r\n" +
                                                    "  [PROC_COUNT] NUMBER(18) NOT NULL DEFAULT 1, \r\n" +
                                                    "  [PROC_RESULT] VARCHAR(200), \r\n" +
                                                    "  [MEMO] VARCHAR(200), \r\n" +
                                                    "  [CREATE_BY] NUMBER(18), \r\n" +
                                                    "  [CREATE_DATE] VARCHAR(50), \r\n" +
                                                    "  [UPDATE_BY] NUMBER(18), \r\n" +
                                                    "  [UPDATE_DATE] VARCHAR(50));\r\n" +
                                                    "CREATE UNIQUE INDEX [NUI_ELM_LOCAL_PROC_LOG_GUID]" +
                                                    "ON [ELM_LOCAL_PROC_LOG]([GUID] ASC);\r\n" +
                                                    "CREATE INDEX [NUI_ELM_LOCAL_PROC_LOG_STATUS] " +
                                                    "ON [ELM_LOCAL_PROC_LOG]([STATUS] ASC);\r\n" +
                                                    "CREATE INDEX [NUI_ELM_LOCAL_PROC_LOG_PROC_COUNT]" +
                                                    "ON [ELM_LOCAL_PROC_LOG]([PROC_COUNT] ASC);\r\n";

        /// <summary>
        /// 判断单据日志明细是否已存在该条记录
        /// </summary>
        public static string selectExistElmLocalProcLog = "SELECT COUNT(*) FROM ELM_LOCAL_PROC_LOG WHERE  GUID ='{0}'";

        /// <summary>
        /// 查询单据日志是否处理失败 为2
        /// </summary>
        public static string selectElmLocalProcLogFaild =  "SELECT PROC_COUNT FROM ELM_LOCAL_PROC_LOG WHERE  GUID ='{0}'";

        /// <summary>
        /// 插入记录
        /// </summary>
        public static string insertElmLocalProcLog = "INSERT INTO ELM_LOCAL_PROC_LOG(GUID,CMD,CONTENT,STATUS,PROC_COUNT,PROC_RESULT,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)" +
                                                     "VALUES('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}',10000001, '{7}',10000001, '{8}')";

        /// <summary>
        /// 更新记录
        /// </summary>
        public static string updateElmLocalProcLog = "UPDATE ELM_LOCAL_PROC_LOG " +
                                                     "SET PROC_COUNT = PROC_COUNT+1," +
                                                     "STATUS={0}," +
                                                     "PROC_RESULT='{1}'," +
                                                     "UPDATE_BY=10000001," +
                                                     "UPDATE_DATE='{2}' " +
                                                     "WHERE GUID='{3}'";

        /// <summary>
        /// 查询记录结果
        /// </summary>
        public static string selectElmLocalProcLogResult = "SELECT PROC_RESULT FROM ELM_LOCAL_PROC_LOG WHERE  GUID ='{0}'";

        /// <summary>
        /// 删除单据日志表记录
        /// </summary>
        public static string deleteElmLocalProcLog = "DELETE FROM ELM_LOCAL_PROC_LOG WHERE GUID='{0}'";

        /// <summary>
        /// 根据指令和内容删除日志记录
        /// </summary>
        public static string deleteElmLocalProcLogByCmd = "DELETE FROM ELM_LOCAL_PROC_LOG WHERE CMD='{0}' AND CONTENT='{1}'";

        /// <summary>
        /// 获取order错误的单据
        /// </summary>
        public static string selectElmLocalProcLogGetOrderError = "SELECT * FROM ELM_LOCAL_PROC_LOG WHERE cmd='order.get'";

         #endregion

        #region 商品日志表
         /// <summary>
         /// Same columns, defaults and indexes as ELM_LOCAL_PROC_LOG, with MT_ in the table and
         /// index names, so a schema change to one script has to be copied to the other to keep the
         /// two template groups interchangeable.
         /// </summary>
         public static string createMtLocalProcLog = "CREATE TABLE [MT_LOCAL_PROC_LOG](\r\n" +
                                                   "  [LOG_ID] INTEGER PRIMARY KEY AUTOINCREMENT, \r\n" +
                                                    "  [GUID] VARCHAR(50) NOT NULL, \r\n" +
                                                    "  [CMD] VARCHAR(50) NOT NULL, \r\n" +
                                                    "  [CONTENT] VARCHAR(8000) NOT NULL, \r\n" +
                                                    "  [STATUS] NUMERIC(1) NOT NULL DEFAULT 1, \r\n" +
                                                    "  [PROC_COUNT] NUMBER(18) NOT NULL DEFAULT 1, \r\n" +
                                                    "  [PROC_RESULT] VARCHAR(200), \r\n" +
                                                    "  [MEMO] VARCHAR(200), \r\n" +
                                                    "  [CREATE_BY] NUMBER(18), \r\n" +
                                                    "  [CREATE_DATE] VARCHAR(50), \r\n" +
                                                    "  [UPDATE_BY] NUMBER(18), \r\n" +
                                                    "  [UPDATE_DATE] VARCHAR(50));\r\n" +
                                                    "CREATE UNIQUE INDEX [NUI_MT_LOCAL_PROC_LOG_GUID]" +
                                                    "ON [MT_LOCAL_PROC_LOG]([GUID] ASC);\r\n" +
                                                    "CREATE INDEX [NUI_MT_LOCAL_PROC_LOG_STATUS] " +
                                                    "ON [MT_LOCAL_PROC_LOG]([STATUS] ASC);\r\n" +
                                                    "CREATE INDEX [NUI_MT_LOCAL_PROC_LOG_PROC_COUNT]" +
                                                    "ON [MT_LOCAL_PROC_LOG]([PROC_COUNT] ASC);\r\n";


        /// <summary>
        /// GUID carries a unique index, so the count is 0 for a new GUID and 1 once it has been
        /// inserted.
        /// </summary>
        public static string selectExistMtLocalProcLog = "SELECT COUNT(*) FROM MT_LOCAL_PROC_LOG WHERE  GUID ='{0}'";
        /// <summary>
        /// Returns the attempt counter for the GUID, or no row if the GUID was never inserted.
        /// </summary>
        public static string selectMtLocalProcLogFaild = "SELECT PROC_COUNT FROM MT_LOCAL_PROC_LOG WHERE  GUID ='{0}'";
        /// <summary>
        /// Placeholders map as {0} GUID, {1} CMD, {2} CONTENT, {3} STATUS, {4} PROC_COUNT, {5}
        /// PROC_RESULT, {6} MEMO, {7} CREATE_DATE and {8} UPDATE_DATE, while CREATE_BY and
        /// UPDATE_BY are fixed literals. STATUS and PROC_COUNT are written as quoted text, but
        /// their NUMERIC(1) and NUMBER(18) types give numeric affinity, so '1' is stored as the
        /// number 1. The explicit {4} value replaces the column default.
        /// </summary>
        public static string insertMtLocalProcLog = "INSERT INTO MT_LOCAL_PROC_LOG(GUID,CMD,CONTENT,STATUS,PROC_COUNT,PROC_RESULT,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)" +
                                                     "VALUES('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}',10000001, '{7}',10000001, '{8}')";
        /// <summary>
        /// {0} is STATUS and is written unquoted, so it must be numeric text; {1} is PROC_RESULT,
        /// {2} UPDATE_DATE and {3} GUID. Each run adds one to PROC_COUNT, so a row inserted with
        /// count 1 and updated twice reads 3 through the PROC_COUNT lookup.
        /// </summary>
        public static string updateMtLocalProcLog = "UPDATE MT_LOCAL_PROC_LOG " +
                                                     "SET PROC_COUNT = PROC_COUNT+1," +
                                                     "STATUS={0}," +
                                                     "PROC_RESULT='{1}'," +
                                                     "UPDATE_BY=10000001," +
                                                     "UPDATE_DATE='{2}' " +
                                                     "WHERE GUID='{3}'";
        public static string selectMtLocalProcLogResult = "SELECT PROC_RESULT FROM MT_LOCAL_PROC_LOG WHERE  GUID ='{0}'";
        /// <summary>
        /// Removes at most one row, since GUID is unique; a GUID with no row deletes nothing.
        /// </summary>
        public static string deleteMtLocalProcLog = "DELETE FROM MT_LOCAL_PROC_LOG WHERE GUID='{0}'";
         #endregion

    }
}
