/*
 * Holds the SQL text that the service's data-access code runs against an Oracle database, as
 * public static strings with no logic of their own. Statements with :n placeholders take bind
 * parameters in position order. Statements with {n} slots must have those slots replaced by text
 * before execution, because the database cannot read them. The batch statements form a chain per
 * sheet or stock check: batch rows are written, then batch items, then stock rows, then flow rows.
 * Update statements copy each generated key back onto the batch rows before the next step reads
 * it.
 */
using System.Linq;

namespace Soldafen.Service.DBAccess
{
    /// <summary>
    /// Every member is a static field that any code in the process can reassign, which changes the
    /// text for all later readers. Reading a member needs no instance and has no side effects.
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// Returns GM_API_CONFIG rows that are active (status 1) for the key bound to :1 and the
        /// version bound to :2. Nothing limits the result to one row, so duplicates of a key and
        /// version all come back, and no match gives an empty result.
        /// </summary>
        public static string selectApiConfigFromKey = "select * from GM_API_CONFIG where status = 1 and key = :1 and version = :2";

        /// <summary>
        /// Same filter as selectApiConfigFromKey with num1 bound to :3 added, so it returns a
        /// subset of that query's rows. Rows whose num1 is NULL never match, because an equality
        /// test against NULL is not true in SQL.
        /// </summary>
        public static string selectApiConfigFromKeyNum1 = "select * from GM_API_CONFIG where status = 1 and key = :1 and version = :2 and num1 = :3";

    /// <summary>
    /// Looks up GM_API_TASK rows by the TASK_CODE bound to :1. A task whose STATUS is not 1 is not
    /// returned even when its code matches.
    /// </summary>
    public static string selectApiTaskFromCode = "SELECT * FROM GM_API_TASK WHERE STATUS = 1 AND TASK_CODE = :1";

/// <summary>
/// Returns only the task columns (GAT.*) for an active task with the code in :2 that is linked to
/// the config in :1 through GR_API_CONFIG_TASK with IS_CHECK = 1. A task whose link row has
/// IS_CHECK other than 1 yields no row, so clearing that flag hides the task from this config
/// without changing the task row.
/// </summary>
public static string selectApiTaskFromConfigCode = @"SELECT GAT.* FROM GR_API_CONFIG_TASK GAC, GM_API_TASK GAT
                                                        WHERE GAC.TASK_ID = GAT.TASK_ID
                                                        AND GAC.IS_CHECK = 1
                                                        AND GAT.STATUS = 1
                                                        AND GAC.CONFIG_ID = :1
                                                        AND GAT.TASK_CODE = :2";

/// <summary>
/// Sets LAST_SYNC_TIME from the text in :1, which TO_DATE parses with the mask as four-digit year,
/// month and day, then 24-hour hour, minute and second; text in another shape makes the statement
/// fail. Every task with the code in :2 is updated whatever its status, so inactive tasks are
/// stamped too.
/// </summary>
public static string updateApiTaskLastSyncTime = "UPDATE GM_API_TASK SET LAST_SYNC_TIME = TO_DATE(:1,'YYYY-MM-DD HH24:MI:SS') WHERE TASK_CODE=:2";

/// <summary>
/// Same as updateApiTaskLastSyncTime but also stores :2 in NUM1, which shifts the binds to time
/// text, then the NUM1 value, then the task code in :3. The mask is in lower case here, and TO_DATE
/// reads these format elements the same in either case.
/// </summary>
public static string updateApiTaskLastSyncTimePage = "UPDATE GM_API_TASK SET LAST_SYNC_TIME = TO_DATE(:1, 'yyyy-mm-dd hh24:mi:ss'), NUM1 = :2 WHERE TASK_CODE = :3";

/// <summary>
/// Writes one GM_API_REC_LOG row, taking LOG_ID from sequence S_GM_API_REC_LOG and both dates from
/// the database clock rather than from the caller. The eight binds are, in order: oper type, method
/// name, SQL text, params, creator, updater, GUID code and key. Creator and updater are separate
/// binds, so a caller logging one user must pass that value twice.
/// </summary>
public static string insertApiRecLog = @"insert into GM_API_REC_LOG
                                  (log_id,
                                   OPER_TYPE,
                                   METHOD_NAME,
                                   OPER_SQL,
                                   OPER_PARAM,
                                   create_by,
                                   create_date,
                                   update_by,
                                   update_date,GUID_CODE,KEY)
                                values
                                  (S_GM_API_REC_LOG.nextval,
                                   :1,
                                   :2,
                                   :3,
                                   :4,
                                   :5,
                                   sysdate,
                                   :6,
                                   sysdate,:7,:8)";

/// <summary>
/// Uses INSERT ... SELECT rather than VALUES: TASK_ID is looked up from GM_API_TASK by the code in
/// :7. An unknown code therefore inserts zero rows without an error, and several tasks sharing one
/// code insert one log row each. :1 and :2 are date text in the same mask as
/// updateApiTaskLastSyncTime, and :3 to :6 fill GUID_CODE, KEY, LOG_CODE and LOG_MESSAGE. CREATE_BY
/// and UPDATE_BY are literals in the text, not binds.
/// </summary>
public static string insertApiTaskLog = @"insert into GM_API_TASK_LOG(LOG_ID, TASK_ID, START_DATE, OPER_DATE, GUID_CODE, KEY, LOG_CODE, LOG_MESSAGE, CREATE_BY, CREATE_DATE, UPDATE_BY, UPDATE_DATE)
                                                     select S_GM_API_TASK_LOG.NEXTVAL,TASK_ID,to_date(:1,'yyyy-mm-dd hh24:mi:ss'),to_date(:2,'yyyy-mm-dd hh24:mi:ss'),:3,:4,:5,:6,10000001,SYSDATE,10000001,SYSDATE
                                                     from GM_API_TASK where task_code = :7 ";

/// <summary>
/// Writes one GM_API_LOG row. The seven binds are log type, method name, description, content, GUID
/// code, log code and key, in that order. The creator and updater columns take a literal written
/// into the SQL, and LOG_ID comes from S_GM_API_LOG, so the caller never supplies a key.
/// </summary>
public static string insertApiServiceLog = @"insert into GM_API_LOG
                                  (log_id,
                                   log_type,
                                   method_name,
                                   log_desc,
                                   log_content,
                                   create_by,
                                   create_date,
                                   update_by,
                                   update_date,GUID_CODE,LOG_CODE,KEY)
                                values
                                  (S_GM_API_LOG.nextval,
                                   :1,
                                   :2,
                                   :3,
                                   :4,
                                   10000001,
                                   sysdate,
                                   10000001,
                                   sysdate,:5,:6,:7)";

/// <summary>
/// Same layout as insertApiServiceLog but writes to GM_API_ERR_LOG and takes two more binds, :8 and
/// :9, for the inbound and outbound content, nine in all. A caller switching from the plain log
/// statement must append those two values or the bind count will not match.
/// </summary>
public static string insertApiServiceErrLog = @"insert into GM_API_ERR_LOG
                                  (log_id,
                                   log_type,
                                   method_name,
                                   log_desc,
                                   log_content,
                                   create_by,
                                   create_date,
                                   update_by,
                                   update_date,GUID_CODE,LOG_CODE,KEY, log_content_in, log_content_out)
                                values
                                  (S_GM_API_ERR_LOG.nextval,
                                   :1,
                                   :2,
                                   :3,
                                   :4,
                                   10000001,
                                   sysdate,
                                   10000001,
                                   sysdate,:5,:6,:7,:8,:9)";

/// <summary>
/// Takes no parameters. The FROM clause pairs every GM_USER row with every BM_ITEM_BRAND row, keeps
/// only the pairs whose user_id || brand_id string is not already in gr_user_brand, and inserts
/// them with is_check 1 and literal creator and updater values. A second run inserts nothing for
/// the pairs added by the first. Cost grows with users times brands, because the whole cross
/// product is built before filtering.
/// </summary>
public static string insertUserBrandPurview = @" insert into gr_user_brand(map_id,user_id,brand_id,is_check,create_by,create_date,update_by,update_date)
                                select s_gr_user_brand.nextval,gu.user_id,bib.brand_id,1,10000002,sysdate,10000002,sysdate
                                from gm_user gu, bm_item_brand bib
                                where gu.user_id || bib.brand_id not in 
                                      (select user_id || brand_id from gr_user_brand)";
/// <summary>
/// Upserts per-item price history in bt_item_supcust from sheet :1. The inner query reduces the
/// lines of each item to one row holding the MAX of each price, so lines at 5 and 7 give 7, and
/// takes the sheet type from pt_sheet_master. Rows match on item, sheet type and target :2. With a
/// stored top of 10, a bottom of 8 and a new price of 12, last becomes 12, top GREATEST(10,12)=12
/// and bottom LEAST(8,12)=8. Unmatched items are inserted with target :4 and all three prices equal
/// to the new one.
/// </summary>
public static string mergeBrItemSupCust = @" Merge Into bt_item_supcust bis
                                                      Using ( select b.item_id item_id, b.valid_price valid_price, b.large_valid_price large_valid_price, a.sheet_type sheet_type
                                                                from pt_sheet_master a, 
                                                                    (select master_id,item_id, max(valid_price) valid_price, max(large_valid_price) large_valid_price 
                                                                       from pt_sheet_detail 
                                                                      where master_id = :1 group by master_id,item_id) b  
                                                                where a.master_id = b.master_id ) wsd
                                                      On ( bis.item_id = wsd.item_id and bis.sheet_type = wsd.sheet_type and bis.target_id = :2 )
                                                       
                                                       When Matched Then
                                                      update set last_price = wsd.valid_price, large_last_price = wsd.large_valid_price,
                                                                 top_price = greatest(top_price, wsd.valid_price),
                                                                 large_top_price = greatest(large_top_price, wsd.large_valid_price),
                                                                 bottom_price = least(bottom_price, wsd.valid_price),
                                                                 large_bottom_price = least(large_bottom_price, wsd.large_valid_price),
                                                                 update_by = :3, update_date = sysdate
                                                       
                                                       When Not Matched Then
                                                      insert ( flow_id, item_id, target_id, sheet_type, last_price, large_last_price, top_price, large_top_price, bottom_price, large_bottom_price, create_by,update_by,update_date )
                                                      values ( S_BT_ITEM_SUPCUST.nextval,wsd.item_id,:4,wsd.sheet_type,wsd.valid_price,wsd.large_valid_price,wsd.valid_price,wsd.large_valid_price,wsd.valid_price,wsd.large_valid_price,:5,:6,sysdate)";

        #region 单据操作相关
        /// <summary>
        /// Adds {1} to use_route_qty and {2} to use_stock_qty on the IT_BAT_STOCK row whose flow_id
        /// is {0}, with {3} as updater. The values are added, not assigned: a row at 3 with {1}=2
        /// ends at 5, and a negative value gives quantity back. The stock pickers offer a row only
        /// while REAL_ROUTE_QTY exceeds USE_ROUTE_QTY, so raising the used amount to the real
        /// amount takes the row out of later picks.
        /// </summary>
        public static string updateBatStock = @"update it_bat_stock 
                                set use_route_qty = use_route_qty + {1}, use_stock_qty = use_stock_qty + {2},
                                    last_use_date = sysdate, update_by = {3}, update_date = sysdate
                                where flow_id = {0}";

        /// <summary>
        /// Returns the detail lines of sheet {0} joined to item info, adding item code and name.
        /// Only items flagged IS_BATCH = 1 are kept, so lines for items without the batch flag are
        /// not returned.
        /// </summary>
        public static string selectItSheetDetailInfo = @"SELECT D.*, B.ITEM_CODE,B.ITEM_NAME 
                                                    FROM IT_SHEET_DETAIL D, BM_ITEM_INFO B
                                                    WHERE D.ITEM_ID = B.ITEM_ID AND MASTER_ID = {0} AND B.IS_BATCH = 1";

        /// <summary>
        /// Returns every batch row stored for sheet {0}, whatever its IO_TYPE. An empty result
        /// means the sheet has no rows in IT_SHEET_BAT_DETAIL.
        /// </summary>
        public static string selectItSheetBatDetailInfo = @"SELECT  *
                                        FROM    IT_SHEET_BAT_DETAIL
                                        WHERE   MASTER_ID = {0}";

        /// <summary>
        /// Lists batch stock at storage {0} that still has route quantity left, for the batch items
        /// on sheet {1}. FLOW_ID is aliased as BAT_STOCK_ID to match the column of that name in
        /// IT_SHEET_BAT_DETAIL. A stock row with real 10 and used 7 comes back with 3 to spare; at
        /// 10 and 10 it does not. Stock rows already referenced by a batch row of the same sheet
        /// are excluded, so a second call does not offer them again. There is no ORDER BY, so
        /// USE_ORDER is returned for sorting and the database order is not fixed.
        /// </summary>
        public static string selectBatStockForStorage = @"
                                        SELECT  IBS.FLOW_ID BAT_STOCK_ID,IBS.ITEM_ID,IBS.USE_ORDER,IBS.BAT_ID,IBI.BAT_CODE,
                                                IBS.REAL_ROUTE_QTY,IBS.USE_ROUTE_QTY,IBS.REAL_STOCK_QTY,IBS.USE_STOCK_QTY 
                                        FROM    IT_BAT_STOCK IBS, IT_BAT_ITEM IBI
                                        WHERE   IBS.STORAGE_ID = {0}
                                                AND IBS.BAT_ID = IBI.BAT_ID
                                                AND IBS.REAL_ROUTE_QTY > IBS.USE_ROUTE_QTY
                                                AND IBS.ITEM_ID IN ( SELECT D.ITEM_ID
                                                                 FROM   IT_SHEET_DETAIL D, BM_ITEM_INFO B
                                                                 WHERE  D.ITEM_ID = B.ITEM_ID AND MASTER_ID = {1} AND B.IS_BATCH = 1)
                                                AND IBS.FLOW_ID NOT IN ( SELECT  BAT_STOCK_ID
                                                                    FROM    IT_SHEET_BAT_DETAIL
                                                                    WHERE   MASTER_ID = {1} )";

        #region 单据金额更新

        /// <summary>
        /// Copies VALID_PRICE into ACCT_PRICE on every detail line of sheet {0}, with {1} as
        /// updater. insertItSheetBatDetailOOIn and updateItSheetBatDetailInfo take their batch-row
        /// prices from these lines, so running this first makes those rows carry the new
        /// ACCT_PRICE.
        /// </summary>
        public static string updateItSheetDetailAcctPriceOOIn = @"UPDATE IT_SHEET_DETAIL 
                                                                SET ACCT_PRICE = VALID_PRICE,
                                                                    UPDATE_BY = {1},
		                                                            UPDATE_DATE = SYSDATE
                                                                WHERE MASTER_ID = {0}";

        #endregion

        #region 根据批次库存插入单据

        /// <summary>
        /// Inserts one batch row from fourteen slots filled by the caller: {0} IO type, {1} order
        /// id, {2} sheet id, {3} detail line, {4} item, {5} quantity, {6} and {7} prices, {8} stock
        /// row, {9} batch, {10} batch code, {11} use order, {12} auto flag, and {13} the user for
        /// both creator and updater. Only {10} sits inside quotes and becomes a text literal. The
        /// numeric slots must be formatted as plain numbers with a dot as the decimal point.
        /// SEND_QTY and PARENT_BAT_ID are fixed at 0.
        /// </summary>
        public static string insertItSheetBatDetailValue = @"
                    INSERT INTO IT_SHEET_BAT_DETAIL
                            ( FLOW_ID ,
                              IO_TYPE ,
                              ORDER_ID ,
                              MASTER_ID ,
                              DETAIL_FLOW_ID ,
                              ITEM_ID ,
                              REAL_QTY ,
                              SEND_QTY ,
                              VALID_PRICE ,
                              ACCT_PRICE ,
                              PARENT_FLOW_ID ,
                              BAT_STOCK_ID ,
                              BAT_ID ,
                              BAT_CODE ,
                              MAKE_DATE ,
                              VALID_DATE ,
                              USE_ORDER ,
                              PARENT_BAT_ID ,
                              AUTO_BAT ,
                              MEMO ,
                              CREATE_BY ,
                              CREATE_DATE ,
                              UPDATE_BY ,
                              UPDATE_DATE
                              )
                    VALUES ( S_IT_SHEET_BAT_DETAIL.NEXTVAL ,
                              {0} , -- IO_TYPE - numeric
                              {1} , -- ORDER_ID - numeric 
                              {2} , -- MASTER_ID - numeric
                              {3} , -- DETAIL_FLOW_ID - numeric
                              {4} , -- ITEM_ID - numeric
                              {5} , -- REAL_QTY - numeric
                              0 , -- SEND_QTY - numeric
                              {6} , -- VALID_PRICE - numeric
                              {7} , -- ACCT_PRICE - numeric
                              NULL , -- PARENT_FLOW_ID - numeric
                              {8} , -- BAT_STOCK_ID - numeric
                              {9} , -- BAT_ID - numeric
                              '{10}' , -- BAT_CODE - varchar(100)
                              NULL , -- MAKE_DATE - datetime
                              NULL , -- VALID_DATE - datetime
                              {11} , -- USE_ORDER - numeric
                              0 , -- PARENT_BAT_ID - numeric
                              {12} , -- AUTO_BAT - numeric
                              NULL , -- MEMO - varchar(200)
                              {13} , -- CREATE_BY - numeric
                              SYSDATE , -- CREATE_DATE - datetime
                              {13} , -- UPDATE_BY - numeric
                              SYSDATE   -- UPDATE_DATE - datetime
                            )";

        /// <summary>
        /// Copies VALID_PRICE and ACCT_PRICE from each detail line onto the batch rows of sheet {0}
        /// that point at it through DETAIL_FLOW_ID, with {1} as updater. The EXISTS clause limits
        /// the update to batch rows that have a detail line; without it, unmatched rows would get
        /// NULL prices, because a SET from a subquery that finds no row assigns NULL. One detail
        /// line can feed many batch rows, but each batch row must match at most one line or the
        /// statement fails.
        /// </summary>
        public static string updateItSheetBatDetailInfo = @"UPDATE IT_SHEET_BAT_DETAIL B
                                                   SET (VALID_PRICE,
                                                        ACCT_PRICE,
                                                        UPDATE_BY,
                                                        UPDATE_DATE) =
                                                          (SELECT D.VALID_PRICE, D.ACCT_PRICE, {1}, SYSDATE
                                                                            FROM IT_SHEET_DETAIL D
                                                                            WHERE B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND B.MASTER_ID = {0}
                                                                            AND D.MASTER_ID = {0}
                                                                            )
                                                                WHERE EXISTS (SELECT 1
                                                                            FROM IT_SHEET_DETAIL D
                                                                            WHERE B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND B.MASTER_ID = {0}
                                                                            AND D.MASTER_ID = {0}
                                                                            )  AND B.MASTER_ID = {0}";

        /// <summary>
        /// Creates one placeholder batch row per detail line of sheet {0} whose item has IS_BATCH =
        /// 1, copying quantities and prices from the line. BAT_STOCK_ID and BAT_ID start at 0 and
        /// BAT_CODE at a single space until the batch-item and stock-id updates replace them. The
        /// slot order differs from insertItSheetBatDetailValue: {0} sheet, {1} user, {2} auto flag,
        /// {3} IO type, {4} use order. Running it twice for one sheet inserts a second set, because
        /// nothing checks for existing rows.
        /// </summary>
        public static string insertItSheetBatDetailOOIn = @"INSERT INTO IT_SHEET_BAT_DETAIL
                                                                        ( FLOW_ID ,
                                                                          IO_TYPE ,
                                                                          ORDER_ID ,
                                                                          MASTER_ID ,
                                                                          DETAIL_FLOW_ID ,
                                                                          ITEM_ID ,
                                                                          REAL_QTY ,
                                                                          SEND_QTY ,
                                                                          VALID_PRICE ,
                                                                          ACCT_PRICE ,
                                                                          PARENT_FLOW_ID ,
                                                                          BAT_STOCK_ID ,
                                                                          BAT_ID ,
                                                                          BAT_CODE ,
                                                                          MAKE_DATE ,
                                                                          VALID_DATE ,
                                                                          USE_ORDER ,
                                                                          PARENT_BAT_ID ,
                                                                          AUTO_BAT ,
                                                                          MEMO ,
                                                                          CREATE_BY ,
                                                                          CREATE_DATE ,
                                                                          UPDATE_BY ,
                                                                          UPDATE_DATE
                                                                          )
                                                                SELECT   S_IT_SHEET_BAT_DETAIL.NEXTVAL ,
                                                                          {3} , -- IO_TYPE - numeric
                                                                          1 , -- ORDER_ID - numeric --默认1对1
                                                                          D.MASTER_ID , -- MASTER_ID - numeric
                                                                          D.FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                                                          D.ITEM_ID , -- ITEM_ID - numeric
                                                                          D.REAL_QTY , -- REAL_QTY - numeric
                                                                          D.SEND_QTY , -- SEND_QTY - numeric
                                                                          D.VALID_PRICE , -- VALID_PRICE - numeric
                                                                          D.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                                          NULL , -- PARENT_FLOW_ID - numeric
                                                                          0 , -- BAT_STOCK_ID - numeric
                                                                          0 , -- BAT_ID - numeric
                                                                          ' ' , -- BAT_CODE - varchar(100)
                                                                          NULL , -- MAKE_DATE - datetime
                                                                          NULL , -- VALID_DATE - datetime
                                                                          {4} , -- USE_ORDER - numeric
                                                                          0 , -- PARENT_BAT_ID - numeric
                                                                          {2} , -- AUTO_BAT - numeric
                                                                          NULL , -- MEMO - varchar(200)
                                                                          {1} , -- CREATE_BY - numeric
                                                                          SYSDATE , -- CREATE_DATE - datetime
                                                                          {1} , -- UPDATE_BY - numeric
                                                                          SYSDATE   -- UPDATE_DATE - datetime
                                                                FROM IT_SHEET_DETAIL D, BM_ITEM_INFO I
                                                                WHERE D.MASTER_ID = {0} AND D.ITEM_ID = I.ITEM_ID AND I.IS_BATCH = 1";

        #endregion

        #region 批次信息生成

        /// <summary>
        /// Creates one IT_BAT_ITEM row for every batch row of sheet {0}, whatever its IO_TYPE or
        /// current BAT_ID. BAT_CODE is the sheet code followed by the next S_BAT_CODE value as
        /// text, so code RK01 and sequence value 57 give RK0157. BAT_FLOW_ID keeps the batch row's
        /// FLOW_ID, and updateItSheetBatDetailBat relies on that link to copy the new BAT_ID and
        /// BAT_CODE back. {1} is the user and {2} the storage; SHEET_TYPE comes from the sheet
        /// master, not from a slot.
        /// </summary>
        public static string insertItBatItemForStorage = @"INSERT INTO IT_BAT_ITEM
                                        ( BAT_ID ,
                                          BAT_CODE ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          VALID_PRICE ,
                                          ACCT_PRICE ,
                                          MAKE_DATE ,
                                          VALID_DATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_ITEM.NEXTVAL , -- BAT_ID - numeric
                                          M.SHEET_CODE || TO_CHAR (S_BAT_CODE.NEXTVAL) , -- BAT_CODE - varchar(100)
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                          M.MASTER_ID , -- MASTER_ID - numeric
                                          M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.VALID_PRICE , -- VALID_PRICE - numeric
                                          B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                          B.MAKE_DATE , -- MAKE_DATE - datetime
                                          B.VALID_DATE , -- VALID_DATE - datetime
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL B
                                WHERE M.MASTER_ID = B.MASTER_ID AND M.MASTER_ID = {0}";

        /// <summary>
        /// Writes BAT_ID and BAT_CODE from IT_BAT_ITEM back onto the batch rows of sheet {1},
        /// matching IT_BAT_ITEM.BAT_FLOW_ID to the batch row's FLOW_ID, with {2} as updater. {0}
        /// must equal the sheet type that insertItBatItemForStorage copied from the master, or no
        /// item rows are found and nothing changes. This must run before
        /// insertItBatStockForStorage, which copies B.BAT_ID; in the other order the stock rows get
        /// the placeholder 0.
        /// </summary>
        public static string updateItSheetBatDetailBat = @"
                            UPDATE IT_SHEET_BAT_DETAIL WSD
                               SET (BAT_ID,
                                    BAT_CODE,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_ID, IBS.BAT_CODE, {2}, SYSDATE
                                         FROM (SELECT BAT_ID, BAT_CODE, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_ITEM
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  BAT_ID ,
                                                BAT_CODE ,
                                                BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_ITEM
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1}) AND WSD.MASTER_ID = {1}";

        #endregion

        #region 批次库存生成

        /// <summary>
        /// Creates one IT_BAT_STOCK row for every batch row of sheet {0} at storage {2}, with {1}
        /// as user. Both real quantities start at the batch row's REAL_QTY and both used quantities
        /// at 0, so a batch row of 10 yields stock with 10 available to selectBatStockForStorage.
        /// BAT_FLOW_ID holds the batch row's FLOW_ID, which updateItSheetBatDetailBatStockId uses
        /// to find the new stock row.
        /// </summary>
        public static string insertItBatStockForStorage = @"
                            INSERT INTO IT_BAT_STOCK
                                        ( FLOW_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          REAL_ROUTE_QTY ,
                                          REAL_STOCK_QTY ,
                                          USE_ROUTE_QTY ,
                                          USE_STOCK_QTY ,
                                          LAST_USE_DATE ,
                                          USE_ORDER ,
                                          PARENT_BAT_ID ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_STOCK.NEXTVAL , -- FLOW_ID - numeric
                                          B.BAT_ID , -- BAT_ID - numeric
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                          M.MASTER_ID , -- MASTER_ID - numeric
                                          M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.REAL_QTY , -- REAL_ROUTE_QTY - numeric
                                          B.REAL_QTY , -- REAL_STOCK_QTY - numeric
                                          0 , -- USE_ROUTE_QTY - numeric
                                          0 , -- USE_STOCK_QTY - numeric
                                          NULL , -- LAST_USE_DATE - numeric
                                          B.USE_ORDER , -- USE_ORDER - numeric
                                          B.PARENT_BAT_ID , -- PARENT_BAT_ID - numeric
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL B
                                WHERE M.MASTER_ID = B.MASTER_ID AND M.MASTER_ID = {0}";

        /// <summary>
        /// Writes the new stock row's FLOW_ID back onto each batch row of sheet {1} as
        /// BAT_STOCK_ID, matching IT_BAT_STOCK.BAT_FLOW_ID to the batch row's FLOW_ID. {2} is the
        /// updater and {0} the sheet type the stock rows were stored under.
        /// insertItBatFlowForStorage copies B.BAT_STOCK_ID, so this must run before it. If one
        /// batch row has produced more than one stock row of that type, the subquery returns
        /// several rows and the update fails.
        /// </summary>
        public static string updateItSheetBatDetailBatStockId = @"
                            UPDATE IT_SHEET_BAT_DETAIL WSD
                               SET (BAT_STOCK_ID,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_STOCK_ID, {2}, SYSDATE
                                         FROM (SELECT FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_STOCK
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_STOCK
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.MASTER_ID = {1}) AND WSD.MASTER_ID = {1}";

        #endregion


        #region 批次流水生成

        /// <summary>
        /// Records one IT_BAT_FLOW row per batch row of sheet {0}, joined to its sheet master and
        /// to its detail line through DETAIL_FLOW_ID; batch rows with no matching detail line
        /// produce no flow row. Storage, sheet type, target and destination storage come from the
        /// master, and OPER_DATE comes from its AUDIT_DATE. Values land in columns by position, so
        /// D.PLACE_ID fills PLACE_ID and the four values after SPEC fill RETURN_TYPE, RETURN_RATE,
        /// SUP_ID and SUP_RATE. The pre and adjust columns are 0, and {1} is the user.
        /// </summary>
        public static string insertItBatFlowForStorage = @"
                            INSERT  INTO IT_BAT_FLOW
                                        ( FLOW_ID ,
                                          BAT_STOCK_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          IO_TYPE ,
                                          SALE_WAY ,
                                          OPER_BY ,
                                          OPER_DATE ,
                                          TARGET_ID ,
                                          D_STORAGE_ID ,
                                          PLACE_ID ,
                                          REAL_QTY ,
                                          PRICE ,
                                          ACCT_PRICE ,
                                          SALE_PRICE ,
                                          PRE_ROUTE_QTY ,
                                          PRE_STOCK_QTY ,
                                          ADJUST_QTY ,
                                          ADJUST_PRICE ,
                                          PURCHASE_TAX ,
                                          SALES_TAX ,
                                          SPEC ,
                                          RETURN_TYPE ,
                                          RETURN_RATE ,
                                          SUP_ID ,
                                          SUP_RATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                        SELECT  S_IT_BAT_FLOW.NEXTVAL , -- FLOW_ID - numeric
                                                B.BAT_STOCK_ID , -- BAT_STOCK_ID - numeric
                                                B.BAT_ID , -- BAT_ID - numeric
                                                B.ITEM_ID , -- ITEM_ID - numeric
                                                M.STORAGE_ID , -- STORAGE_ID - numeric
                                                M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                                M.MASTER_ID , -- MASTER_ID - numeric
                                                M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                                B.DETAIL_FLOW_ID , -- ITEM_FLOW_ID - numeric
                                                B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                                B.IO_TYPE , -- IO_TYPE - numeric
                                                NULL , -- SALE_WAY - numeric
                                                {1} , -- OPER_BY - numeric
                                                M.AUDIT_DATE , -- OPER_DATE - datetime
                                                M.TARGET_ID , -- TARGET_ID - numeric
                                                M.D_STORAGE_ID , -- D_STORAGE_ID - numeric
                                                D.PLACE_ID , -- BAT_CODE - varchar(100)
                                                B.REAL_QTY , -- REAL_QTY - numeric
                                                B.VALID_PRICE , -- PRICE - numeric
                                                B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                D.SALE_PRICE , -- SALE_PRICE - numeric
                                                0 , -- PRE_ROUTE_QTY - numeric
                                                0 , -- PRE_STOCK_QTY - numeric
                                                0 , -- ADJUST_QTY - numeric
                                                0 , -- ADJUST_PRICE - numeric
                                                D.PURCHASE_TAX , -- PURCHASE_TAX - numeric
                                                D.SALES_TAX , -- SALES_TAX - numeric
                                                D.SPEC , -- SPEC - numeric
                                                D.RETURN_TYPE , -- AVG_COST - numeric
                                                D.RETURN_RATE , -- AVG_COST - numeric
                                                D.SUP_ID , -- AVG_COST - numeric
                                                D.SUP_RATE , -- SUP_ID - numeric
                                                {1} , -- CREATE_BY - numeric
                                                SYSDATE , -- CREATE_DATE - datetime
                                                {1} , -- UPDATE_BY - numeric
                                                SYSDATE , -- UPDATE_DATE - datetime
                                                NULL  -- MEMO - varchar(200)
                                        FROM    IT_SHEET_MASTER M ,
                                                IT_SHEET_DETAIL D ,
                                                IT_SHEET_BAT_DETAIL B 
                                        WHERE   M.MASTER_ID = D.MASTER_ID
                                                AND D.FLOW_ID = B.DETAIL_FLOW_ID
                                                AND M.MASTER_ID = {0}
                                                AND B.MASTER_ID = {0}";
        #endregion

        #region 操作批次单据相关

        /// <summary>
        /// Logs one sheet status change. The seven binds are log type, sheet id, start status, end
        /// status, creator, updater and memo; LOG_ID comes from its sequence and both dates from
        /// SYSDATE.
        /// </summary>
        public static string insertItSheetStatusLog = @"INSERT INTO IT_SHEET_STATUS_LOG (LOG_ID,LOG_TYPE,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_SHEET_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";

        /// <summary>
        /// Recomputes the quantity, amount and accounting amount of sheet {0} from its detail
        /// lines; {0} appears four times and takes one value. For example, lines of 2 at 5 and 3 at
        /// 4 give sheet_qty 5 and sheet_amt 10 + 12 = 22, and acct_amt is the same sum over
        /// acct_price. A sheet with no detail lines gets NULL in all three, because SUM over no
        /// rows is NULL. Running it after updateItSheetDetailAcctPriceOOIn makes acct_amt reflect
        /// the copied prices.
        /// </summary>
        public static string updateItSheetMasterSheetQtyAmt = @"update it_sheet_master 
						                                set sheet_qty = (select sum(real_qty) from it_sheet_detail where master_id = {0}),
						                                    sheet_amt = (select sum(real_qty * valid_price) from it_sheet_detail where master_id = {0}),
						                                    acct_amt = (select sum(real_qty * acct_price) from it_sheet_detail where master_id = {0})
						                                where master_id = {0}";

        /// <summary>
        /// Sets the accounting status {2}, the accounting user {1} and the current time on sheet
        /// {0}. updateItBatItemAcctForStorage and updateItBatFlowAcctForStorage copy ACCT_STATUS,
        /// ACCT_BY and ACCT_DATE from this master row, so this must run first for them to carry the
        /// new values.
        /// </summary>
        public static string updateItSheetMasterAcctStatus = @"UPDATE IT_SHEET_MASTER
                                                                SET ACCT_STATUS = {2},
                                                                    ACCT_BY = {1},
		                                                            ACCT_DATE = SYSDATE
                                                                WHERE MASTER_ID = {0}";

        #region 记账相关

        /// <summary>
        /// Copies the sheet's accounting fields onto the IT_BAT_ITEM rows created for sheet {0}:
        /// ACCT_PRICE from the batch row with the same BAT_ID, and status, user and date from the
        /// master, with {1} as updater. The EXISTS guard leaves item rows with no matching batch
        /// row unchanged instead of setting them to NULL. If two batch rows of the sheet share one
        /// BAT_ID, the subquery returns two rows and the update fails.
        /// </summary>
        public static string updateItBatItemAcctForStorage = @"UPDATE IT_BAT_ITEM B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                     FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL D
                                                    WHERE     M.MASTER_ID = D.MASTER_ID
                                                          AND B.BAT_ID = D.BAT_ID
                                                          AND M.MASTER_ID = {0}
                                                          AND B.MASTER_ID = {0})
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                         FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL D
                                                        WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_ID = D.BAT_ID
                                                              AND M.MASTER_ID = {0}
                                                              AND B.MASTER_ID = {0})
                                               AND B.MASTER_ID = {0}";

        /// <summary>
        /// Same as updateItBatItemAcctForStorage but for IT_BAT_FLOW. Each flow row is matched to
        /// its batch row through BAT_FLOW_ID = FLOW_ID, the one-to-one link that
        /// insertItBatFlowForStorage creates, so rows sharing a batch do not collide here. The flow
        /// rows must already exist, so this runs after the flow insert and after
        /// updateItSheetMasterAcctStatus.
        /// </summary>
        public static string updateItBatFlowAcctForStorage = @"UPDATE IT_BAT_FLOW B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                     FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL D
                                                    WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_FLOW_ID = D.FLOW_ID
                                                          AND M.MASTER_ID = {0}
                                                          AND B.MASTER_ID = {0})
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                         FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL D
                                                        WHERE     M.MASTER_ID = D.MASTER_ID
                                                              AND B.BAT_FLOW_ID = D.FLOW_ID
                                                              AND M.MASTER_ID = {0}
                                                              AND B.MASTER_ID = {0})
                                               AND B.MASTER_ID = {0}";

        #endregion

        #endregion

    #endregion

        #region 盘点单据操作相关

        /// <summary>
        /// Returns the stock-check summary lines of check {0} marked IS_PROCESS = 1 whose item is
        /// batch-tracked, adding item code, name and IN_PRICE. IN_PRICE is the price that
        /// updateItCheckBatSumInfo and insertItCheckBatSumIn later write onto check batch rows.
        /// </summary>
        public static string selectItCheckSumInfo = @"SELECT ICS.*,B.ITEM_CODE,B.ITEM_NAME,B.IN_PRICE
                                                    FROM IT_CHECK_SUM ICS,BM_ITEM_INFO B
                                                    WHERE ICS.ITEM_ID = B.ITEM_ID AND ICS.CHECK_ID = {0} 
                                                        AND ICS.IS_PROCESS = 1 AND B.IS_BATCH = 1";

        /// <summary>
        /// Returns every check batch row of check {0}, of any IO_TYPE, in the same way
        /// selectItSheetBatDetailInfo does for sheets.
        /// </summary>
        public static string selectItCheckSumBatInfo = @"SELECT  *
                                        FROM    IT_CHECK_BAT_SUM
                                        WHERE   CHECK_ID = {0}";


        /// <summary>
        /// Check version of selectBatStockForStorage. It lists stock at storage {0} with route
        /// quantity left, for processed batch items of check {1} whose DIFFER_QTY is below zero,
        /// and skips stock rows already used by a batch row of that check. Lines with a zero or
        /// positive difference never draw on stock here; positive ones get new batches through
        /// insertItCheckBatSumIn. A stock row with real 8 and used 8 is not offered.
        /// </summary>
        public static string selectBatStockForCheck = @"SELECT IBS.FLOW_ID BAT_STOCK_ID,
                                                               IBS.ITEM_ID,
                                                               IBS.USE_ORDER,
                                                               IBS.BAT_ID,
                                                               IBI.BAT_CODE,
                                                               IBS.REAL_ROUTE_QTY,
                                                               IBS.USE_ROUTE_QTY,
                                                               IBS.REAL_STOCK_QTY,
                                                               IBS.USE_STOCK_QTY
                                                          FROM IT_BAT_STOCK IBS, IT_BAT_ITEM IBI
                                                         WHERE IBS.STORAGE_ID = {0}
                                                           AND IBS.BAT_ID = IBI.BAT_ID
                                                           AND IBS.REAL_ROUTE_QTY > IBS.USE_ROUTE_QTY
                                                           AND IBS.ITEM_ID IN (SELECT D.ITEM_ID
                                                                                 FROM IT_CHECK_SUM D, BM_ITEM_INFO B
                                                                                WHERE D.ITEM_ID = B.ITEM_ID
                                                                                  AND D.CHECK_ID = {1}
                                                                                  AND D.IS_PROCESS = 1
                                                                                  AND B.IS_BATCH = 1
                                                                                  AND D.DIFFER_QTY < 0)
                                                           AND IBS.FLOW_ID NOT IN
                                                               (SELECT BAT_STOCK_ID FROM IT_CHECK_BAT_SUM WHERE CHECK_ID = {1})";
    #region 单据金额更新

        /// <summary>
        /// Same shape and slot order as insertItSheetBatDetailValue, writing to IT_CHECK_BAT_SUM
        /// with its own sequence. Slot {2}, labelled MASTER_ID in the inline comment, fills
        /// CHECK_ID by position, so the check id goes there. {10} is quoted as text, and {13} fills
        /// both creator and updater.
        /// </summary>
        public static string insertItCheckBatSumValue = @"
                    INSERT INTO IT_CHECK_BAT_SUM
                            ( FLOW_ID ,
                              IO_TYPE ,
                              ORDER_ID ,
                              CHECK_ID ,
                              DETAIL_FLOW_ID ,
                              ITEM_ID ,
                              REAL_QTY ,
                              SEND_QTY ,
                              VALID_PRICE ,
                              ACCT_PRICE ,
                              PARENT_FLOW_ID ,
                              BAT_STOCK_ID ,
                              BAT_ID ,
                              BAT_CODE ,
                              MAKE_DATE ,
                              VALID_DATE ,
                              USE_ORDER ,
                              PARENT_BAT_ID ,
                              AUTO_BAT ,
                              MEMO ,
                              CREATE_BY ,
                              CREATE_DATE ,
                              UPDATE_BY ,
                              UPDATE_DATE
                              )
                    VALUES ( S_IT_CHECK_BAT_SUM.NEXTVAL ,
                              {0} , -- IO_TYPE - numeric
                              {1} , -- ORDER_ID - numeric 
                              {2} , -- MASTER_ID - numeric
                              {3} , -- DETAIL_FLOW_ID - numeric
                              {4} , -- ITEM_ID - numeric
                              {5} , -- REAL_QTY - numeric
                              0 , -- SEND_QTY - numeric
                              {6} , -- VALID_PRICE - numeric
                              {7} , -- ACCT_PRICE - numeric
                              NULL , -- PARENT_FLOW_ID - numeric
                              {8} , -- BAT_STOCK_ID - numeric
                              {9} , -- BAT_ID - numeric
                              '{10}' , -- BAT_CODE - varchar(100)
                              NULL , -- MAKE_DATE - datetime
                              NULL , -- VALID_DATE - datetime
                              {11} , -- USE_ORDER - numeric
                              0 , -- PARENT_BAT_ID - numeric
                              {12} , -- AUTO_BAT - numeric
                              NULL , -- MEMO - varchar(200)
                              {13} , -- CREATE_BY - numeric
                              SYSDATE , -- CREATE_DATE - datetime
                              {13} , -- UPDATE_BY - numeric
                              SYSDATE   -- UPDATE_DATE - datetime
                            )";

        /// <summary>
        /// Sets both prices on the batch rows of check {0} to the item's IN_PRICE, matching each
        /// row to its summary line by DETAIL_FLOW_ID, with {1} as updater. Only lines that are
        /// processed, batch-tracked and have a nonzero DIFFER_QTY qualify. The EXISTS guard leaves
        /// all other batch rows as they were rather than setting their prices to NULL.
        /// </summary>
        public static string updateItCheckBatSumInfo = @"UPDATE IT_CHECK_BAT_SUM B
                                                   SET (VALID_PRICE,
                                                        ACCT_PRICE,
                                                        UPDATE_BY,
                                                        UPDATE_DATE) =
                                                          (SELECT BII.IN_PRICE,BII.IN_PRICE, {1}, SYSDATE
                                                                            FROM IT_CHECK_SUM D,BM_ITEM_INFO BII
                                                                            WHERE D.ITEM_ID = BII.ITEM_ID  
                                                                            AND B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND D.IS_PROCESS = 1
                                                                            AND BII.IS_BATCH =1 
                                                                            AND D.DIFFER_QTY <> 0
                                                                            AND B.CHECK_ID =  {0}
                                                                            AND D.CHECK_ID = {0}
                                                                            )
                                                                WHERE EXISTS (SELECT 1
                                                                            FROM IT_CHECK_SUM D,BM_ITEM_INFO BII
                                                                            WHERE D.ITEM_ID = BII.ITEM_ID  
                                                                            AND B.DETAIL_FLOW_ID = D.FLOW_ID
                                                                            AND D.IS_PROCESS = 1
                                                                            AND BII.IS_BATCH =1 
                                                                            AND D.DIFFER_QTY <> 0
                                                                            AND B.CHECK_ID = {0}
                                                                            AND D.CHECK_ID = {0}
                                                                            )  AND B.CHECK_ID = {0}";

        /// <summary>
        /// Creates one batch row per processed batch-item line of check {0} whose DIFFER_QTY is
        /// above zero, with REAL_QTY equal to that difference: a DIFFER_QTY of 3 gives a row of 3,
        /// and 0 or below gives no row. Both prices are the item's IN_PRICE. BAT_STOCK_ID and
        /// BAT_ID start at 0 and BAT_CODE at a space until the item and stock steps fill them. The
        /// slots follow insertItSheetBatDetailOOIn: {1} user, {2} auto flag, {3} IO type, {4} use
        /// order.
        /// </summary>
        public static string insertItCheckBatSumIn = @"INSERT INTO IT_CHECK_BAT_SUM
                                                                        ( FLOW_ID ,
                                                                          IO_TYPE ,
                                                                          ORDER_ID ,
                                                                          CHECK_ID ,
                                                                          DETAIL_FLOW_ID ,
                                                                          ITEM_ID ,
                                                                          REAL_QTY ,
                                                                          SEND_QTY ,
                                                                          VALID_PRICE ,
                                                                          ACCT_PRICE ,
                                                                          PARENT_FLOW_ID ,
                                                                          BAT_STOCK_ID ,
                                                                          BAT_ID ,
                                                                          BAT_CODE ,
                                                                          MAKE_DATE ,
                                                                          VALID_DATE ,
                                                                          USE_ORDER ,
                                                                          PARENT_BAT_ID ,
                                                                          AUTO_BAT ,
                                                                          MEMO ,
                                                                          CREATE_BY ,
                                                                          CREATE_DATE ,
                                                                          UPDATE_BY ,
                                                                          UPDATE_DATE
                                                                          )
                                                                SELECT   S_IT_CHECK_BAT_SUM.NEXTVAL ,
                                                                          {3} , -- IO_TYPE - numeric
                                                                          1 , -- ORDER_ID - numeric --默认1对1
                                                                          D.CHECK_ID , -- CHECK_ID - numeric
                                                                          D.FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                                                          D.ITEM_ID , -- ITEM_ID - numeric
                                                                          D.DIFFER_QTY , -- REAL_QTY - numeric
                                                                          0 , -- SEND_QTY - numeric
                                                                          I.IN_PRICE , -- VALID_PRICE - numeric
                                                                          I.IN_PRICE , -- ACCT_PRICE - numeric
                                                                          NULL , -- PARENT_FLOW_ID - numeric
                                                                          0 , -- BAT_STOCK_ID - numeric
                                                                          0 , -- BAT_ID - numeric
                                                                          ' ' , -- BAT_CODE - varchar(100)
                                                                          NULL , -- MAKE_DATE - datetime
                                                                          NULL , -- VALID_DATE - datetime
                                                                          {4} , -- USE_ORDER - numeric
                                                                          0 , -- PARENT_BAT_ID - numeric
                                                                          {2} , -- AUTO_BAT - numeric
                                                                          NULL , -- MEMO - varchar(200)
                                                                          {1} , -- CREATE_BY - numeric
                                                                          SYSDATE , -- CREATE_DATE - datetime
                                                                          {1} , -- UPDATE_BY - numeric
                                                                          SYSDATE   -- UPDATE_DATE - datetime
                                                                FROM IT_CHECK_SUM D, BM_ITEM_INFO I
                                                                WHERE D.CHECK_ID = {0} AND D.ITEM_ID = I.ITEM_ID AND I.IS_BATCH = 1 AND D.IS_PROCESS = 1 AND D.DIFFER_QTY > 0";
        #endregion

        #region 批次信息生成

        /// <summary>
        /// Creates IT_BAT_ITEM rows for check {0} from batch rows with IO_TYPE 1 only, joined to
        /// their summary line and to IT_CHECK_INIT for the check code. MASTER_ID holds the check id
        /// and SHEET_TYPE holds {3}, so updateItCheckSumBat and updateItBatItemAcctForPd must
        /// filter on that same pair. BAT_CODE is the check code followed by the next S_BAT_CODE
        /// value; {1} is the user and {2} the storage. Rows from insertItCheckBatSumIn are picked
        /// up here only if its {3} was 1.
        /// </summary>
        public static string insertItBatItemForPdIn = @"INSERT INTO IT_BAT_ITEM
                                        ( BAT_ID ,
                                          BAT_CODE ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          VALID_PRICE ,
                                          ACCT_PRICE ,
                                          MAKE_DATE ,
                                          VALID_DATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_ITEM.NEXTVAL , -- BAT_ID - numeric
                                          ICI.CHECK_CODE || TO_CHAR (S_BAT_CODE.NEXTVAL) , -- BAT_CODE - varchar(100)
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          {3} , -- SHEET_TYPE - numeric
                                          M.CHECK_ID , -- MASTER_ID - numeric
                                          ICI.CHECK_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.VALID_PRICE , -- VALID_PRICE - numeric
                                          B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                          B.MAKE_DATE , -- MAKE_DATE - datetime
                                          B.VALID_DATE , -- VALID_DATE - datetime
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM IT_CHECK_SUM M,IT_CHECK_INIT ICI, IT_CHECK_BAT_SUM B
                                WHERE M.CHECK_ID = ICI.CHECK_ID 
                                AND M.CHECK_ID = B.CHECK_ID 
                                AND M.FLOW_ID = B.DETAIL_FLOW_ID
                                AND B.IO_TYPE = 1 
                                AND M.CHECK_ID = {0}";

        /// <summary>
        /// Creates IT_BAT_STOCK rows for the same IO_TYPE 1 batch rows of check {0}, at storage {2}
        /// with sheet type {3}. Both real quantities are set to the row's REAL_QTY and both used
        /// quantities to 0. B.BAT_ID is copied, so updateItCheckSumBat must run first, or the stock
        /// rows get the placeholder 0. BAT_FLOW_ID keeps the batch row's FLOW_ID for
        /// updateItCheckSumBatStockId.
        /// </summary>
        public static string insertItBatStockForPd = @"
                            INSERT INTO IT_BAT_STOCK
                                        ( FLOW_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          REAL_ROUTE_QTY ,
                                          REAL_STOCK_QTY ,
                                          USE_ROUTE_QTY ,
                                          USE_STOCK_QTY ,
                                          LAST_USE_DATE ,
                                          USE_ORDER ,
                                          PARENT_BAT_ID ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_STOCK.NEXTVAL , -- FLOW_ID - numeric
                                          B.BAT_ID , -- BAT_ID - numeric
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          {3} , -- SHEET_TYPE - numeric
                                          M.CHECK_ID , -- MASTER_ID - numeric
                                          ICI.CHECK_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.REAL_QTY , -- REAL_ROUTE_QTY - numeric
                                          B.REAL_QTY , -- REAL_STOCK_QTY - numeric
                                          0 , -- USE_ROUTE_QTY - numeric
                                          0 , -- USE_STOCK_QTY - numeric
                                          NULL , -- LAST_USE_DATE - numeric
                                          B.USE_ORDER , -- USE_ORDER - numeric
                                          B.PARENT_BAT_ID , -- PARENT_BAT_ID - numeric
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM IT_CHECK_SUM M,IT_CHECK_INIT ICI, IT_CHECK_BAT_SUM B
                                WHERE M.CHECK_ID = ICI.CHECK_ID 
                                AND M.CHECK_ID = B.CHECK_ID 
                                AND M.FLOW_ID = B.DETAIL_FLOW_ID
                                AND B.IO_TYPE = 1 
                                AND M.CHECK_ID = {0}";

        /// <summary>
        /// Copies BAT_ID and BAT_CODE from IT_BAT_ITEM onto the batch rows of check {1}, matching
        /// BAT_FLOW_ID to FLOW_ID. {0} must be the sheet type used in insertItBatItemForPdIn, and
        /// {2} is the updater. Rows with no matching item, such as those of another IO_TYPE, keep
        /// their values because of the EXISTS guard.
        /// </summary>
        public static string updateItCheckSumBat = @"
                            UPDATE IT_CHECK_BAT_SUM WSD
                               SET (BAT_ID,
                                    BAT_CODE,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_ID, IBS.BAT_CODE, {2}, SYSDATE
                                         FROM (SELECT BAT_ID, BAT_CODE, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_ITEM
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.CHECK_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  BAT_ID ,
                                                BAT_CODE ,
                                                BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_ITEM
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.CHECK_ID = {1}) AND WSD.CHECK_ID = {1}";
        #endregion

        #region 批次库存生成

        /// <summary>
        /// Writes each new stock row's FLOW_ID back as BAT_STOCK_ID on the batch rows of check {1},
        /// matched by BAT_FLOW_ID, under sheet type {0} and updater {2}. insertItBatFlowForPd
        /// copies B.BAT_STOCK_ID, so this runs before it. Rows inserted through
        /// insertItCheckBatSumValue have no stock row of their own here and keep the stock id they
        /// were given.
        /// </summary>
        public static string updateItCheckSumBatStockId = @"
                            UPDATE IT_CHECK_BAT_SUM WSD
                               SET (BAT_STOCK_ID,
                                    UPDATE_BY,
                                    UPDATE_DATE) =
                                      (SELECT IBS.BAT_STOCK_ID, {2}, SYSDATE
                                         FROM (SELECT FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                                 FROM IT_BAT_STOCK
                                                WHERE SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.CHECK_ID = {1})
                            WHERE EXISTS ( SELECT 1 FROM  ( SELECT  FLOW_ID BAT_STOCK_ID, BAT_FLOW_ID FLOW_ID
                                      FROM      IT_BAT_STOCK
                                      WHERE     SHEET_TYPE = {0}
                                                AND MASTER_ID = {1}
                                    ) IBS  WHERE WSD.FLOW_ID = IBS.FLOW_ID AND WSD.CHECK_ID = {1}) AND WSD.CHECK_ID = {1}";

        #endregion


        #region 批次流水生成

        /// <summary>
        /// Records flow rows for check {0} from the batch rows whose IO_TYPE equals {3}, so one
        /// call covers one IO type and a check with rows of both types needs one call per type.
        /// Storage and TARGET_ID both take the check's STORAGE_ID, D_STORAGE_ID is NULL, SHEET_TYPE
        /// is {2}, SHEET_CODE is the check code and OPER_DATE is the check's AUDIT_DATE. Line-level
        /// columns such as PLACE_ID and the tax fields come from the summary line by position, and
        /// {1} is the user.
        /// </summary>
        public static string insertItBatFlowForPd = @"
                            INSERT  INTO IT_BAT_FLOW
                                        ( FLOW_ID ,
                                          BAT_STOCK_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          IO_TYPE ,
                                          SALE_WAY ,
                                          OPER_BY ,
                                          OPER_DATE ,
                                          TARGET_ID ,
                                          D_STORAGE_ID ,
                                          PLACE_ID ,
                                          REAL_QTY ,
                                          PRICE ,
                                          ACCT_PRICE ,
                                          SALE_PRICE ,
                                          PRE_ROUTE_QTY ,
                                          PRE_STOCK_QTY ,
                                          ADJUST_QTY ,
                                          ADJUST_PRICE ,
                                          PURCHASE_TAX ,
                                          SALES_TAX ,
                                          SPEC ,
                                          RETURN_TYPE ,
                                          RETURN_RATE ,
                                          SUP_ID ,
                                          SUP_RATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                        SELECT  S_IT_BAT_FLOW.NEXTVAL , -- FLOW_ID - numeric
                                                B.BAT_STOCK_ID , -- BAT_STOCK_ID - numeric
                                                B.BAT_ID , -- BAT_ID - numeric
                                                B.ITEM_ID , -- ITEM_ID - numeric
                                                M.STORAGE_ID , -- STORAGE_ID - numeric
                                                {2} , -- SHEET_TYPE - numeric
                                                M.CHECK_ID , -- MASTER_ID - numeric
                                                M.CHECK_CODE , -- SHEET_CODE - varchar(50)
                                                B.DETAIL_FLOW_ID , -- ITEM_FLOW_ID - numeric
                                                B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                                B.IO_TYPE , -- IO_TYPE - numeric
                                                NULL , -- SALE_WAY - numeric
                                                {1} , -- OPER_BY - numeric
                                                M.AUDIT_DATE , -- OPER_DATE - datetime
                                                M.STORAGE_ID , -- TARGET_ID - numeric
                                                NULL , -- D_STORAGE_ID - numeric
                                                D.PLACE_ID , -- BAT_CODE - varchar(100)
                                                B.REAL_QTY , -- REAL_QTY - numeric
                                                B.VALID_PRICE , -- PRICE - numeric
                                                B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                D.SALE_PRICE , -- SALE_PRICE - numeric
                                                0 , -- PRE_ROUTE_QTY - numeric
                                                0 , -- PRE_STOCK_QTY - numeric
                                                0 , -- ADJUST_QTY - numeric
                                                0 , -- ADJUST_PRICE - numeric
                                                D.PURCHASE_TAX , -- PURCHASE_TAX - numeric
                                                D.SALES_TAX , -- SALES_TAX - numeric
                                                D.SPEC , -- SPEC - numeric
                                                D.RETURN_TYPE , -- AVG_COST - numeric
                                                D.RETURN_RATE , -- AVG_COST - numeric
                                                D.SUP_ID , -- AVG_COST - numeric
                                                D.SUP_RATE , -- SUP_ID - numeric
                                                {1} , -- CREATE_BY - numeric
                                                SYSDATE , -- CREATE_DATE - datetime
                                                {1} , -- UPDATE_BY - numeric
                                                SYSDATE , -- UPDATE_DATE - datetime
                                                NULL  -- MEMO - varchar(200)
                                        FROM    IT_CHECK_INIT M ,
                                                IT_CHECK_SUM D ,
                                                IT_CHECK_BAT_SUM B 
                                        WHERE   M.CHECK_ID = D.CHECK_ID
                                                AND D.FLOW_ID = B.DETAIL_FLOW_ID
                                                AND M.CHECK_ID = {0}
                                                AND B.CHECK_ID = {0}
                                                AND B.IO_TYPE = {3}";
        #endregion

        #region 操作批次单据相关

        /// <summary>
        /// Sets the accounting status {2}, the user {1} and the current time on check {0}. The two
        /// accounting updates for checks copy these values from IT_CHECK_INIT, so this must run
        /// before them.
        /// </summary>
        public static string updateItCheckInitAcctStatus = @"UPDATE IT_CHECK_INIT
                                                                SET ACCT_STATUS = {2},
                                                                    ACCT_BY = {1},
		                                                            ACCT_DATE = SYSDATE
                                                                WHERE CHECK_ID = {0}";

        /// <summary>
        /// Check version of insertItSheetStatusLog, with the same seven binds in the same order and
        /// :2 holding the check id.
        /// </summary>
        public static string insertItCheckInitStatusLog = @"INSERT INTO IT_CHECK_INIT_STATUS_LOG (LOG_ID,LOG_TYPE,CHECK_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,MEMO)
                                                        VALUES(S_IT_CHECK_INIT_STATUS_LOG.Nextval,:1,:2,:3,:4,:5,SYSDATE,:6,SYSDATE,:7)";

        #region 记账相关

        /// <summary>
        /// Copies accounting fields onto the IT_BAT_ITEM rows of check {0}: ACCT_PRICE from the
        /// IO_TYPE 1 batch row with the same BAT_ID, and status, user and date from IT_CHECK_INIT,
        /// with {1} as updater. The IO_TYPE 1 filter matches insertItBatItemForPdIn, which creates
        /// items only for those rows. Two IO_TYPE 1 rows sharing one BAT_ID would make the subquery
        /// return two rows and the update fail.
        /// </summary>
        public static string updateItBatItemAcctForPd = @"UPDATE IT_BAT_ITEM B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                     FROM IT_CHECK_INIT M, IT_CHECK_BAT_SUM D
                                                    WHERE     M.CHECK_ID = D.CHECK_ID
                                                          AND B.BAT_ID = D.BAT_ID
                                                          AND M.CHECK_ID = {0}
                                                          AND B.MASTER_ID = {0}
                                                          AND D.IO_TYPE = 1)
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                                FROM IT_CHECK_INIT M, IT_CHECK_BAT_SUM D
                                                                WHERE M.CHECK_ID = D.CHECK_ID
                                                                      AND B.BAT_ID = D.BAT_ID
                                                                      AND M.CHECK_ID = {0}
                                                                      AND B.MASTER_ID = {0}
                                                                      AND D.IO_TYPE = 1)
                                               AND B.MASTER_ID = {0}";

        /// <summary>
        /// Copies the same accounting fields onto the IT_BAT_FLOW rows of check {0}, matching each
        /// by BAT_FLOW_ID to its batch row. Unlike updateItBatItemAcctForPd there is no IO_TYPE
        /// filter, so flow rows of every IO type are updated. B.MASTER_ID holds the check id
        /// because insertItBatFlowForPd stores M.CHECK_ID there.
        /// </summary>
        public static string updateItBatFlowAcctForPd = @"UPDATE IT_BAT_FLOW B
                                           SET (ACCT_PRICE,
                                                ACCT_STATUS,
                                                ACCT_BY,
                                                ACCT_DATE,
                                                UPDATE_BY,
                                                UPDATE_DATE) =
                                                  (SELECT D.ACCT_PRICE,
                                                          M.ACCT_STATUS,
                                                          M.ACCT_BY,
                                                          M.ACCT_DATE,
                                                          {1},
                                                          SYSDATE
                                                    FROM IT_CHECK_INIT M, IT_CHECK_BAT_SUM D
                                                    WHERE M.CHECK_ID = D.CHECK_ID
                                                          AND B.BAT_FLOW_ID = D.FLOW_ID
                                                          AND M.CHECK_ID = {0}
                                                          AND B.MASTER_ID = {0})
                                         WHERE     EXISTS
                                                      (SELECT 1
                                                          FROM IT_CHECK_INIT M, IT_CHECK_BAT_SUM D
                                                            WHERE M.CHECK_ID = D.CHECK_ID
                                                              AND B.BAT_FLOW_ID = D.FLOW_ID
                                                              AND M.CHECK_ID = {0}
                                                              AND B.MASTER_ID = {0})
                                               AND B.MASTER_ID = {0}";

        #endregion

        #endregion

    #endregion

        #region 小批量操作相关

        /// <summary>
        /// Records flow rows for the batch rows of sheet {0} with IO_TYPE {2}, choosing storages by
        /// IO type. For IO_TYPE 0, STORAGE_ID is the master's STORAGE_ID and D_STORAGE_ID its
        /// D_STORAGE_ID; for 1 the two are swapped. Any other IO_TYPE puts D_STORAGE_ID in both
        /// columns, because both CASE expressions fall through to ELSE. {1} is the user, and the
        /// rest matches insertItBatFlowForStorage, including the detail join and the mapping of
        /// values to columns by position.
        /// </summary>
        public static string insertItBatFlowForIo = @"
                            INSERT  INTO IT_BAT_FLOW
                                        ( FLOW_ID ,
                                          BAT_STOCK_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          IO_TYPE ,
                                          SALE_WAY ,
                                          OPER_BY ,
                                          OPER_DATE ,
                                          TARGET_ID ,
                                          D_STORAGE_ID ,
                                          PLACE_ID ,
                                          REAL_QTY ,
                                          PRICE ,
                                          ACCT_PRICE ,
                                          SALE_PRICE ,
                                          PRE_ROUTE_QTY ,
                                          PRE_STOCK_QTY ,
                                          ADJUST_QTY ,
                                          ADJUST_PRICE ,
                                          PURCHASE_TAX ,
                                          SALES_TAX ,
                                          SPEC ,
                                          RETURN_TYPE ,
                                          RETURN_RATE ,
                                          SUP_ID ,
                                          SUP_RATE ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                        SELECT  S_IT_BAT_FLOW.NEXTVAL , -- FLOW_ID - numeric
                                                B.BAT_STOCK_ID , -- BAT_STOCK_ID - numeric
                                                B.BAT_ID , -- BAT_ID - numeric
                                                B.ITEM_ID , -- ITEM_ID - numeric
                                                CASE B.IO_TYPE WHEN 0 THEN M.STORAGE_ID ELSE M.D_STORAGE_ID END, -- STORAGE_ID - numeric
                                                M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                                M.MASTER_ID , -- MASTER_ID - numeric
                                                M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                                B.DETAIL_FLOW_ID , -- ITEM_FLOW_ID - numeric
                                                B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                                B.IO_TYPE , -- IO_TYPE - numeric
                                                NULL , -- SALE_WAY - numeric
                                                {1} , -- OPER_BY - numeric
                                                M.AUDIT_DATE , -- OPER_DATE - datetime
                                                M.TARGET_ID , -- TARGET_ID - numeric
                                                CASE B.IO_TYPE WHEN 1 THEN M.STORAGE_ID ELSE M.D_STORAGE_ID END , -- D_STORAGE_ID - numeric
                                                D.PLACE_ID , -- BAT_CODE - varchar(100)
                                                B.REAL_QTY , -- REAL_QTY - numeric
                                                B.VALID_PRICE , -- PRICE - numeric
                                                B.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                D.SALE_PRICE , -- SALE_PRICE - numeric
                                                0 , -- PRE_ROUTE_QTY - numeric
                                                0 , -- PRE_STOCK_QTY - numeric
                                                0 , -- ADJUST_QTY - numeric
                                                0 , -- ADJUST_PRICE - numeric
                                                D.PURCHASE_TAX , -- PURCHASE_TAX - numeric
                                                D.SALES_TAX , -- SALES_TAX - numeric
                                                D.SPEC , -- SPEC - numeric
                                                D.RETURN_TYPE , -- AVG_COST - numeric
                                                D.RETURN_RATE , -- AVG_COST - numeric
                                                D.SUP_ID , -- AVG_COST - numeric
                                                D.SUP_RATE , -- SUP_ID - numeric
                                                {1} , -- CREATE_BY - numeric
                                                SYSDATE , -- CREATE_DATE - datetime
                                                {1} , -- UPDATE_BY - numeric
                                                SYSDATE , -- UPDATE_DATE - datetime
                                                NULL  -- MEMO - varchar(200)
                                        FROM    IT_SHEET_MASTER M ,
                                                IT_SHEET_DETAIL D ,
                                                IT_SHEET_BAT_DETAIL B 
                                        WHERE   M.MASTER_ID = D.MASTER_ID
                                                AND D.FLOW_ID = B.DETAIL_FLOW_ID
                                                AND M.MASTER_ID = {0}
                                                AND B.MASTER_ID = {0}
                                                AND B.IO_TYPE = {2} ";

        /// <summary>
        /// Copies the batch rows of sheet {0} that have IO_TYPE {4} into new rows with IO_TYPE {3}.
        /// The copies keep ORDER_ID, detail line, quantities, prices, batch, stock and dates, and
        /// take AUTO_BAT {2} and user {1}. They get new FLOW_IDs from the sequence, so lookups by
        /// BAT_FLOW_ID see them as separate rows. Nothing excludes rows copied earlier, so a second
        /// run adds another set, and {3} equal to {4} gives each source row one copy of the same
        /// type.
        /// </summary>
        public static string insertItSheetBatDetailIoIn = @"INSERT INTO IT_SHEET_BAT_DETAIL
                                                                        ( FLOW_ID ,
                                                                          IO_TYPE ,
                                                                          ORDER_ID ,
                                                                          MASTER_ID ,
                                                                          DETAIL_FLOW_ID ,
                                                                          ITEM_ID ,
                                                                          REAL_QTY ,
                                                                          SEND_QTY ,
                                                                          VALID_PRICE ,
                                                                          ACCT_PRICE ,
                                                                          PARENT_FLOW_ID ,
                                                                          BAT_STOCK_ID ,
                                                                          BAT_ID ,
                                                                          BAT_CODE ,
                                                                          MAKE_DATE ,
                                                                          VALID_DATE ,
                                                                          USE_ORDER ,
                                                                          PARENT_BAT_ID ,
                                                                          AUTO_BAT ,
                                                                          MEMO ,
                                                                          CREATE_BY ,
                                                                          CREATE_DATE ,
                                                                          UPDATE_BY ,
                                                                          UPDATE_DATE
                                                                          )
                                                                SELECT   S_IT_SHEET_BAT_DETAIL.NEXTVAL ,
                                                                          {3} , -- IO_TYPE - numeric
                                                                          ORDER_ID , -- ORDER_ID - numeric --默认1对1
                                                                          D.MASTER_ID , -- MASTER_ID - numeric
                                                                          D.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                                                          D.ITEM_ID , -- ITEM_ID - numeric
                                                                          D.REAL_QTY , -- REAL_QTY - numeric
                                                                          D.SEND_QTY , -- SEND_QTY - numeric
                                                                          D.VALID_PRICE , -- VALID_PRICE - numeric
                                                                          D.ACCT_PRICE , -- ACCT_PRICE - numeric
                                                                          null , -- PARENT_FLOW_ID - numeric
                                                                          D.BAT_STOCK_ID , -- BAT_STOCK_ID - numeric
                                                                          D.BAT_ID , -- BAT_ID - numeric
                                                                          D.BAT_CODE , -- BAT_CODE - varchar(100)
                                                                          D.MAKE_DATE , -- MAKE_DATE - datetime
                                                                          D.VALID_DATE , -- VALID_DATE - datetime
                                                                          D.USE_ORDER , -- USE_ORDER - numeric
                                                                          D.PARENT_BAT_ID , -- PARENT_BAT_ID - numeric
                                                                          {2} , -- AUTO_BAT - numeric
                                                                          NULL , -- MEMO - varchar(200)
                                                                          {1} , -- CREATE_BY - numeric
                                                                          SYSDATE , -- CREATE_DATE - datetime
                                                                          {1} , -- UPDATE_BY - numeric
                                                                          SYSDATE   -- UPDATE_DATE - datetime
                                                                FROM IT_SHEET_BAT_DETAIL D 
                                                                WHERE D.MASTER_ID = {0} AND IO_TYPE = {4}";
        
        /// <summary>
        /// Creates stock rows at storage {2} for the batch rows of sheet {0} with IO_TYPE {3}. Each
        /// row carries its batch row's BAT_ID, so the same batch gets a stock row at the new
        /// storage. Real quantities start at REAL_QTY and used quantities at 0. BAT_FLOW_ID is the
        /// batch row's FLOW_ID, which lets updateItSheetBatDetailBatStockId link the rows back when
        /// given the master's sheet type as its {0}.
        /// </summary>
        public static string insertItBatStockForIo = @"
                            INSERT INTO IT_BAT_STOCK
                                        ( FLOW_ID ,
                                          BAT_ID ,
                                          ITEM_ID ,
                                          STORAGE_ID ,
                                          SHEET_TYPE ,
                                          MASTER_ID ,
                                          SHEET_CODE ,
                                          DETAIL_FLOW_ID ,
                                          BAT_FLOW_ID ,
                                          REAL_ROUTE_QTY ,
                                          REAL_STOCK_QTY ,
                                          USE_ROUTE_QTY ,
                                          USE_STOCK_QTY ,
                                          LAST_USE_DATE ,
                                          USE_ORDER ,
                                          PARENT_BAT_ID ,
                                          CREATE_BY ,
                                          CREATE_DATE ,
                                          UPDATE_BY ,
                                          UPDATE_DATE ,
                                          MEMO
                                        )
                                SELECT    S_IT_BAT_STOCK.NEXTVAL , -- FLOW_ID - numeric
                                          B.BAT_ID , -- BAT_ID - numeric
                                          B.ITEM_ID , -- ITEM_ID - numeric
                                          {2} , -- STORAGE_ID - numeric
                                          M.SHEET_TYPE , -- SHEET_TYPE - numeric
                                          M.MASTER_ID , -- MASTER_ID - numeric
                                          M.SHEET_CODE , -- SHEET_CODE - varchar(50)
                                          B.DETAIL_FLOW_ID , -- DETAIL_FLOW_ID - numeric
                                          B.FLOW_ID , -- BAT_FLOW_ID - numeric
                                          B.REAL_QTY , -- REAL_ROUTE_QTY - numeric
                                          B.REAL_QTY , -- REAL_STOCK_QTY - numeric
                                          0 , -- USE_ROUTE_QTY - numeric
                                          0 , -- USE_STOCK_QTY - numeric
                                          NULL , -- LAST_USE_DATE - numeric
                                          B.USE_ORDER , -- USE_ORDER - numeric
                                          B.PARENT_BAT_ID , -- PARENT_BAT_ID - numeric
                                          {1} , -- CREATE_BY - numeric
                                          SYSDATE , -- CREATE_DATE - datetime
                                          {1} , -- UPDATE_BY - numeric
                                          SYSDATE , -- UPDATE_DATE - datetime
                                          NULL  -- MEMO - varchar(200)
                                FROM IT_SHEET_MASTER M, IT_SHEET_BAT_DETAIL B
                                WHERE M.MASTER_ID = B.MASTER_ID AND M.MASTER_ID = {0}
                                        AND B.IO_TYPE = {3}";

    #endregion

        #region 抖音小程序操作相关

        /// <summary>
        /// Returns one column, KS_SHOPID, for the org in :1. The org's own row is left-joined to
        /// its active settings rows (STATUS 1) in LM_DY_REL_SHOP_SET, and through them to the
        /// verifying org's row. NVL returns the verifying org's PLAT_SHOP_ID when it is not NULL
        /// and the org's own otherwise. With no active setting the result is the org's own shop id,
        /// and several active settings give one row each. An org with no row in the table gives no
        /// result.
        /// </summary>
        public static string selectDouYinShopId = @"SELECT NVL(VGOR.PLAT_SHOP_ID, UGOR.PLAT_SHOP_ID) KS_SHOPID
                                                      FROM GM_DOUYIN_ONLINE_ORG UGOR
                                                      LEFT JOIN LM_DY_REL_SHOP_SET LS ON UGOR.ORG_ID = LS.USE_ORG_ID AND LS.STATUS = 1
                                                      LEFT JOIN GM_DOUYIN_ONLINE_ORG VGOR ON LS.VERIF_ORG_ID = VGOR.ORG_ID
                                                     WHERE UGOR.ORG_ID = :1 ";

        /// <summary>
        /// Returns active accounts whose BRAND_ID equals the brand of the org in :1 and whose NUM1,
        /// read as 0 when NULL, equals the value in the second :1. The same placeholder name
        /// appears in both conditions. The scalar subquery must find at most one GM_ORG row for the
        /// org or the statement fails; finding none gives NULL and so no rows.
        /// </summary>
        public static string selectDYKSAcctByOrgIdAppType = @"SELECT *
                                                          FROM GM_DOUYIN_ACCT
                                                         WHERE STATUS = 1
                                                           AND BRAND_ID = (SELECT BRAND_ID FROM GM_ORG WHERE ORG_ID = :1)
                                                           AND NVL(NUM1,0) = :1";

        /// <summary>
        /// Returns one value: the highest USER_ID among active users linked to org {0} through
        /// GR_USER_ORG or whose own ORG_ID is {0}. For example, matches 23 and 41 give 41. When
        /// nothing matches, MAX yields NULL and NVL substitutes the literal, and an aggregate with
        /// no GROUP BY gives exactly one row in every case. {0} appears twice and takes one value.
        /// </summary>
        public static string selectOrgMaxUserId = @"SELECT NVL(MAX(U.USER_ID), 10000001)
  FROM GM_USER U
 WHERE U.STATUS = 1
   AND (U.USER_ID IN (SELECT UO.USER_ID
                       FROM GR_USER_ORG UO, GM_ORG GOR
                      WHERE UO.ORG_ID = GOR.ORG_ID
                        AND GOR.ORG_ID = {0})
    OR U.ORG_ID IN (SELECT GOR.ORG_ID FROM GM_ORG GOR WHERE GOR.ORG_ID = {0}))";

        /// <summary>
        /// Picks one user id for org {0}, preferring the most recent LAST_LOGIN_TIME. Active users
        /// with a login time and ORG_ID {0} appear with RANK 0, and again with RANK 1 when {0}
        /// exists in GM_ORG, since that subquery yields only {0}; UNION keeps both copies because
        /// RANK differs. A fallback row with a literal id and RANK 2 is always present. The outer
        /// ORDER BY sorts by RANK, then newest login, and ROWNUM &lt;= 1 keeps the first row after
        /// that sort. Users A and B with B newer give B; no users give the fallback.
        /// </summary>
        public static string selectOrgLastLoginUserId = @"SELECT T.*
                                                              FROM (SELECT *
                                                                      FROM (SELECT U.USER_ID, U.LAST_LOGIN_TIME, 0 RANK
                                                                              FROM GM_USER U
                                                                             WHERE U.STATUS = 1
                                                                               AND U.LAST_LOGIN_TIME IS NOT NULL
                                                                               AND U.ORG_ID = {0}
                                                                            UNION
                                                                            SELECT U.USER_ID, U.LAST_LOGIN_TIME, 1 RANK
                                                                              FROM GM_USER U
                                                                             WHERE U.STATUS = 1
                                                                               AND U.LAST_LOGIN_TIME IS NOT NULL
                                                                               AND U.ORG_ID IN (SELECT GOR.ORG_ID
                                                                                                  FROM GM_ORG GOR
                                                                                                 WHERE GOR.ORG_ID = {0})
                
                                                                            UNION
                                                                            SELECT 10000001 USER_ID, NULL, 2 RANK
                                                                              FROM DUAL
                                                                             ORDER BY LAST_LOGIN_TIME DESC) T
                                                                     ORDER BY RANK ASC, T.LAST_LOGIN_TIME DESC) T
                                                             WHERE ROWNUM <= 1";
        #endregion

    }
}
