/*
 * Holds the Oracle SQL text used by the service as public static string fields, grouped by region:
 * shared lookups and sync-flag updates, master-data upserts, stock-count sheets, voucher and
 * sales-sync queries, sync-task timing, dashboard totals, and the dispatch-sheet and prepare-sheet
 * app workflows. Nothing here runs on its own: a caller picks a field, fills its placeholders and
 * executes it. Two placeholder styles are mixed: {n} slots are filled as plain text by composite
 * formatting, so table names and quoted literals are spliced in, while :n markers are Oracle bind
 * positions supplied at execution. The statements work together through shared columns: the update
 * statements write IS_SYNC_SAP and SYNC_SHEET_CODE, which several selects then filter on, and
 * GM_API_TASK rows carry the last sync time that callers read and advance.
 */
using System.Linq;
using System.Web;

namespace Soldafen.Service
{
    /// <summary>
    /// The class has no instance state, and every member is a public static string that is not
    /// readonly. Any code in the process can therefore assign a different statement to a field, and
    /// every later reader then sees the new text. Before changing a statement, check its
    /// placeholder style: a {n} field has to go through composite formatting, where a literal brace
    /// would need doubling, while a :n field is passed unchanged with bind values. The two styles
    /// cannot be swapped without changing how the caller supplies values.
    /// </summary>
    public class SqlText
    {
        #region 通用SQL
        /// <summary>
        /// {0} is a table name and {1} a sheet code. Both are filled by text substitution because a
        /// bind variable cannot name a table. The alias T lets the same text work for any table
        /// that has a SYNC_SHEET_CODE column. For example, formatting with DT_SHEET_MASTER and X-1
        /// gives SELECT * FROM DT_SHEET_MASTER T WHERE T.SYNC_SHEET_CODE = 'X-1'. The code lands
        /// between the quotes exactly as given, so the comparison is exact and case-sensitive. If
        /// several rows share the code, all of them come back. If none do, the result is empty.
        /// </summary>
        public static string selectSyncClientForSheet = @"SELECT * FROM {0} T WHERE T.SYNC_SHEET_CODE = '{1}'";

        /// <summary>
        /// 插入回传业务平台日志
        /// </summary>
        public static string insertGmPosSyncSapLog = @"INSERT INTO GM_POS_SYNC_SAP_LOG(LOG_ID,SHEET_TYPE,SHEET_CODE,STATUS,REMARK,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                    VALUES(S_GM_POS_SYNC_SAP_LOG.NEXTVAL,{0},'{1}',{2},'{3}',{4},SYSDATE,{4},SYSDATE)";

        /// <summary>
        /// Marks one sheet row's sync state. {0} is the table, {1} the new IS_SYNC_SAP value and
        /// {2} the master id. The last two sit outside quotes, so they must format as numeric
        /// literals or valid SQL expressions. Example: formatting with dt_sheet_master, 1 and 42
        /// yields update dt_sheet_master t set t.is_sync_sap = 1, sync_date = sysdate where
        /// t.master_id = 42. SYNC_DATE takes the database server's clock, not the caller's. The
        /// flag written here decides whether selectDtSheetMaster and selectDtSheetMaster2 pick the
        /// row up again, because both filter on IS_SYNC_SAP through bind :3.
        /// </summary>
        public static string updateSheetSyncInfo = @"update {0} t set t.is_sync_sap = {1}, sync_date = sysdate where t.master_id = {2} ";
        /// <summary>
        /// Same as updateSheetSyncInfo, but it also stores the returned sync sheet code. The
        /// argument order shifts: {2} is now the quoted code and the master id moves to {3}.
        /// Reusing an argument list built for updateSheetSyncInfo would put the master id into the
        /// code column. Once stored, the code is what selectSyncClientForSheet,
        /// selectVoucherMasterForSd and selectVoucherDetail match on. A row updated only through
        /// updateSheetSyncInfo keeps its old SYNC_SHEET_CODE and stays invisible to those lookups
        /// under any new code.
        /// </summary>
        public static string updateSheetSyncInfoSyncSheet = "update {0} t set t.is_sync_sap = {1}, sync_date = sysdate, sync_sheet_code = '{2}' where t.master_id = {3} ";
        /// <summary>
        /// Keys on SHEET_CODE instead of master_id, so every row in table {0} carrying that sheet
        /// code is updated, not just one master. {1} is the unquoted flag value, {2} the quoted
        /// sync sheet code and {3} the quoted sheet code being matched. Example: formatting with
        /// DT_SHEET_MASTER, 1, R-7 and S-3 sets IS_SYNC_SAP to 1, SYNC_DATE to sysdate and
        /// SYNC_SHEET_CODE to R-7 on all rows whose SHEET_CODE is S-3. If no row matches, the
        /// statement succeeds and changes nothing.
        /// </summary>
        public static string updateSheetSyncInfoTwo = @"update {0} t set t.IS_SYNC_SAP = {1}, SYNC_DATE = sysdate,SYNC_SHEET_CODE = '{2}' where t.SHEET_CODE = '{3}' ";


        /// <summary>
        /// Recomputes a sheet's SHEET_AMT as the sum of real_qty times valid_price over its detail
        /// rows. Two separate bind markers are used, so the master id must be supplied for both :1
        /// and :2. If they differ, one sheet's total is written into another sheet. Example:
        /// details of 3 at 10.5 and 2 at 4 give 31.5 + 8 = 39.5. A detail with a null quantity or
        /// price adds nothing, because its product is null and SUM skips it. A sheet with no
        /// details gets NULL, not zero, since SUM over no rows returns NULL.
        /// </summary>
        public static string updateItSheetMasterSheetAmt = @"update it_sheet_master m 
                                                                set m.sheet_amt = (select sum(real_qty * valid_price) from it_sheet_detail where master_id = :1)
                                                              where m.master_id = :2";

        //获取鞋库存
        public static string selectItemStock = @" select bii.item_id, bii.item_code, bii.item_name, its.storage_id storage_id,
                                                    nvl(bs.storage_code,'') storage_code, nvl(bs.storage_name,'') storage_name,
                                                    its.route_qty route_qty, its.stock_qty stock_qty, its.large_route_qty large_route_qty, its.large_stock_qty large_stock_qty,
                                                    its.avg_cost avg_cost, its.large_avg_cost large_avg_cost
                                                    from bm_item_info bii,it_stock its,bm_storage bs 
                                                    where bii.item_id = its.item_id 
                                                    and bs.storage_id = its.storage_id
                                                    and its.storage_id = :1 and bii.item_id = :2 ";

        /// <summary>
        /// 根据机构Code取机构ID 
        /// </summary>
        public static string selectOrgIdFromCode = @"select org_id from gm_org where org_code = :1 ";

        /// <summary>
        /// 根据往来机构Code取往来机构ID
        /// </summary>
        public static string selectOrgChargeCodeFromCode = @"select CODE_ID from bm_base_code where is_visible = 1 and status = 1 and code_code = :1 
                                                        and type_id = (select type_id from bm_base_code_type where type_code = '1005')
                                                        and status = 1";

        /// <summary>
        /// 根据仓库CODE查询仓库ID
        /// </summary>
        public static string selectStorageInfo = @"select storage_id, storage_code, storage_name, org_id from bm_storage where storage_code = :1 ";

        /// <summary>
        /// 查询商品信息
        /// </summary>
        public static string selectItemInfo = "select * from bm_item_info where item_code = :1";

        /// <summary>
        /// 根据仓库Code取仓库信息和仓库机构信息
        /// </summary>
        public static string selectStorageOrgInfo = @"SELECT BS.STORAGE_ID,
                                                                                           BS.STORAGE_CODE,
                                                                                           BS.STORAGE_NAME,
                                                                                           BS.ORG_ID,
                                                                                           GOR.ORG_CODE,
                                                                                           GOR.ORG_NAME,
                                                                                           GOR.ORG_TYPE,
                                                                                           GOR.ORG_REGION,
                                                                                           (SELECT ORG_CODE FROM GM_ORG WHERE ORG_ID = GOR.PARENT_ORG_ID) BRANCH_CODE,
                                                                                           (SELECT ORG_NAME FROM GM_ORG WHERE ORG_ID = GOR.PARENT_ORG_ID) BRANCH_NAME
                                                                                      FROM BM_STORAGE BS, GM_ORG GOR
                                                                                     WHERE BS.ORG_ID = GOR.ORG_ID
                                                                                           AND BS.STORAGE_CODE = :1";

        /// <summary>
        /// 根据仓库ID取仓库ID取出人
        /// </summary>
        public static string selectUserIdFromStorageId = @"select max(user_id) user_id from gm_user where status = 1 and org_id = (select org_id from bm_storage where storage_id = :1)";
        #endregion

        #region 数据资料
        //获取数据资料来自SAP的下拉选值
        public static string selectGmSysDicInfo = @" select * from gm_sys_dic where dic_type='{0}'";
        //款式
        public static string selectBmItemStyle = @"SELECT * FROM BM_ITEM_STYLE";
        //品牌
        public static string selectBmItemBrand = @"SELECT * FROM BM_ITEM_BRAND";
        //商品类目
        public static string selectBmItemCate = @"SELECT * FROM BM_ITEM_CATE";
        //供应商
        public static string selectBmSupplier = @"SELECT * FROM BM_SUPPLIER WHERE SUP_CODE = 'MR'";
        //商品购销形态
        public static string selectBmPurType = @"SELECT * FROM BM_PURTYPE WHERE PURTYPE_CODE = 'MR'";
        //分类信息
        public static string selectBmBaseCodeInfo = @"SELECT BBC.*, BBCT.TYPE_CODE
                                                      FROM BM_BASE_CODE BBC, BM_BASE_CODE_TYPE BBCT
                                                     WHERE BBC.TYPE_ID = BBCT.TYPE_ID";
        //尺码
        public static string selectBmSizeInfo = @"SELECT * FROM BM_SIZE";
        //颜色
        public static string selectBmColorInfo = @"SELECT * FROM BM_COLOR";

        /// <summary>
        /// SAP获取数据资料商品系列
        /// </summary>
        public static string MergeItemStyleInfo = @"MERGE INTO BM_ITEM_STYLE BIC
                                                    USING (SELECT '{0}' STYLE_CODE, '{1}' STYLE_NAME, '{2}' STATUS FROM DUAL) WSD
                                                    ON (UPPER(BIC.STYLE_CODE) = UPPER(WSD.STYLE_CODE))
                                                    WHEN MATCHED THEN
                                                      UPDATE
                                                         SET STYLE_NAME     = WSD.STYLE_NAME,
                                                             FILTER         = FN_GETPINYIN(WSD.STYLE_NAME),
                                                             --OLD_STYLE_CODE = WSD.STYLE_CODE,
                                                             STATUS         = WSD.STATUS,
                                                             UPDATE_BY      = 10000001,
                                                             UPDATE_DATE    = SYSDATE
                                                    WHEN NOT MATCHED THEN
                                                      INSERT
                                                        (STYLE_ID,
                                                         STYLE_CODE,
                                                         STYLE_NAME,
                                                         FILTER,
                                                         --OLD_STYLE_CODE,
                                                         STATUS,
                                                         IS_DEFAULT,
                                                         MEMO,
                                                         CREATE_DATE,
                                                         CREATE_BY,
                                                         UPDATE_DATE,
                                                         UPDATE_BY)
                                                      VALUES
                                                        (S_BM_ITEM_STYLE.NEXTVAL,
                                                         WSD.STYLE_CODE,
                                                         WSD.STYLE_NAME,
                                                         FN_GETPINYIN(WSD.STYLE_NAME),
                                                         --WSD.STYLE_CODE,
                                                         WSD.STATUS,
                                                         1,
                                                         'SAP导入',
                                                         SYSDATE,
                                                         10000001,
                                                         SYSDATE,
                                                         10000001)";

        /// <summary>
        ///  SAP获取数据资料商品资料
        /// </summary>
        public static string MergeItemInfo = @"MERGE INTO BM_ITEM_INFO BIC
                                                USING (SELECT '{0}' ITEM_CODE,
                                                              '{1}' ITEM_NAME,
                                                              '{2}' CATE_ID,
                                                              '{3}' BRAND_ID,
                                                              '{4}' SUP_ID,
                                                              '{5}' UNIT,
                                                              '{6}' SPEC,
                                                              '{7}' PURTYPE_ID,
                                                              '{8}' ITEM_STATUS,
                                                              '{9}' ITEM_TYPE,
                                                              '{10}' YEAR,
                                                              '{11}' SEASON,
                                                              '{12}' COLOR_ID,
                                                              '{13}' SIZE_ID,
                                                              TO_DATE('{14}', 'YYYY-MM-DD') PUBLISH_DATE,
                                                              '{15}' BARCODE,
                                                              '{16}' IN_PRICE,
                                                              '{17}' TRANS_PRICE,
                                                              '{18}' BASE_PRICE,
                                                              '{19}' SALE_PRICE,
                                                              '{20}' STAND_PRICE,
                                                              '{21}' VIP_PRICE,
                                                              '{22}' STYLE_ID,
                                                              '{24}' SAP_ATTR1
                                                         FROM DUAL) WSD
                                                ON (BIC.ITEM_CODE = WSD.ITEM_CODE)
                                                When Matched Then
                                                  update
                                                     set ITEM_NAME    = WSD.ITEM_NAME,
                                                         FILTER       = FN_GETPINYIN(WSD.ITEM_NAME),
                                                         CATE_ID      = WSD.CATE_ID,
                                                         BRAND_ID     = WSD.BRAND_ID,
                                                         SUP_ID       = WSD.SUP_ID,
                                                         UNIT         = WSD.UNIT,
                                                         SPEC         = WSD.SPEC,
                                                         PURTYPE_ID   = WSD.PURTYPE_ID,
                                                         ITEM_STATUS  = WSD.ITEM_STATUS,
                                                         ITEM_TYPE    = WSD.ITEM_TYPE,
                                                         YEAR         = WSD.YEAR,
                                                         SEASON       = WSD.SEASON,
                                                         COLOR_ID     = WSD.COLOR_ID,
                                                         SIZE_ID      = WSD.SIZE_ID,
                                                         PUBLISH_DATE = WSD.PUBLISH_DATE,
                                                         BARCODE      = WSD.BARCODE,
                                                         IN_PRICE     = WSD.IN_PRICE,
                                                         TRANS_PRICE  = WSD.TRANS_PRICE,
                                                         BASE_PRICE   = WSD.BASE_PRICE,
                                                         SALE_PRICE   = WSD.SALE_PRICE,
                                                         STAND_PRICE  = WSD.STAND_PRICE,
                                                         VIP_PRICE    = WSD.VIP_PRICE,
                                                         STYLE_ID     = WSD.STYLE_ID,
                                                         update_by    = {23},
                                                         update_date  = sysdate,
                                                         SAP_ATTR1 = WSD.SAP_ATTR1
                                                WHEN NOT MATCHED THEN
                                                  INSERT
                                                    (ITEM_ID,
                                                     ITEM_CODE,
                                                     ITEM_NAME,
                                                     FILTER,
                                                     CATE_ID,
                                                     BRAND_ID,
                                                     SUP_ID,
                                                     UNIT,
                                                     SPEC,
                                                     PURTYPE_ID,
                                                     ITEM_STATUS,
                                                     ITEM_TYPE,
                                                     YEAR,
                                                     SEASON,
                                                     COLOR_ID,
                                                     SIZE_ID,
                                                     PUBLISH_DATE,
                                                     BARCODE,
                                                     IN_PRICE,
                                                     TRANS_PRICE,
                                                     BASE_PRICE,
                                                     SALE_PRICE,
                                                     STAND_PRICE,
                                                     VIP_PRICE,
                                                     STYLE_ID,
                                                     IS_VALID,
                                                     MEMO,
                                                     CREATE_DATE,
                                                     CREATE_BY,
                                                     UPDATE_DATE,
                                                     UPDATE_BY,
                                                     SAP_ATTR1)
                                                  VALUES
                                                    (S_BM_ITEM_INFO.NEXTVAL,
                                                     WSD.ITEM_CODE,
                                                     WSD.ITEM_NAME,
                                                     FN_GETPINYIN(WSD.ITEM_NAME),
                                                     WSD.CATE_ID,
                                                     WSD.BRAND_ID,
                                                     WSD.SUP_ID,
                                                     WSD.UNIT,
                                                     WSD.SPEC,
                                                     WSD.PURTYPE_ID,
                                                     WSD.ITEM_STATUS,
                                                     WSD.ITEM_TYPE,
                                                     WSD.YEAR,
                                                     WSD.SEASON,
                                                     WSD.COLOR_ID,
                                                     WSD.SIZE_ID,
                                                     WSD.PUBLISH_DATE,
                                                     WSD.BARCODE,
                                                     WSD.IN_PRICE,
                                                     WSD.TRANS_PRICE,
                                                     WSD.BASE_PRICE,
                                                     WSD.SALE_PRICE,
                                                     WSD.STAND_PRICE,
                                                     WSD.VIP_PRICE,
                                                     WSD.STYLE_ID,
                                                     1,
                                                     'SAP导入',
                                                     SYSDATE,
                                                     {23},
                                                     SYSDATE,
                                                     {23},
                                                      WSD.SAP_ATTR1)";
        /// <summary>
        ///  SAP获取数据资料商品资料--无吊牌价格(客户端)
        /// </summary>
        public static string MergeItemInfoNoPublishDate = @"MERGE INTO BM_ITEM_INFO BIC
                                                USING (SELECT '{0}' ITEM_CODE,
                                                              '{1}' ITEM_NAME,
                                                              '{2}' CATE_ID,
                                                              '{3}' BRAND_ID,
                                                              '{4}' SUP_ID,
                                                              '{5}' UNIT,
                                                              '{6}' SPEC,
                                                              '{7}' PURTYPE_ID,
                                                              '{8}' ITEM_STATUS,
                                                              '{9}' ITEM_TYPE,
                                                              '{10}' YEAR,
                                                              '{11}' SEASON,
                                                              '{12}' COLOR_ID,
                                                              '{13}' SIZE_ID,
                                                              '{14}' PUBLISH_DATE,
                                                              '{15}' BARCODE,
                                                              '{16}' IN_PRICE,
                                                              '{17}' TRANS_PRICE,
                                                              '{18}' BASE_PRICE,
                                                              '{19}' SALE_PRICE,
                                                              '{20}' STAND_PRICE,
                                                              '{21}' VIP_PRICE,
                                                              '{22}' STYLE_ID,
                                                              '{24}' SAP_ATTR1
                                                         FROM DUAL) WSD
                                                ON (BIC.ITEM_CODE = WSD.ITEM_CODE)
                                                When Matched Then
                                                  update
                                                     set ITEM_NAME    = WSD.ITEM_NAME,
                                                         FILTER       = FN_GETPINYIN(WSD.ITEM_NAME),
                                                         CATE_ID      = WSD.CATE_ID,
                                                         BRAND_ID     = WSD.BRAND_ID,
                                                         SUP_ID       = WSD.SUP_ID,
                                                         UNIT         = WSD.UNIT,
                                                         SPEC         = WSD.SPEC,
                                                         PURTYPE_ID   = WSD.PURTYPE_ID,
                                                         ITEM_STATUS  = WSD.ITEM_STATUS,
                                                         ITEM_TYPE    = WSD.ITEM_TYPE,
                                                         YEAR         = WSD.YEAR,
                                                         SEASON       = WSD.SEASON,
                                                         COLOR_ID     = WSD.COLOR_ID,
                                                         SIZE_ID      = WSD.SIZE_ID,
                                                         --PUBLISH_DATE = WSD.PUBLISH_DATE,
                                                         BARCODE      = WSD.BARCODE,
                                                         IN_PRICE     = WSD.IN_PRICE,
                                                         TRANS_PRICE  = WSD.TRANS_PRICE,
                                                         BASE_PRICE   = WSD.BASE_PRICE,
                                                         SALE_PRICE   = WSD.SALE_PRICE,
                                                         STAND_PRICE  = WSD.STAND_PRICE,
                                                         VIP_PRICE    = WSD.VIP_PRICE,
                                                         STYLE_ID     = WSD.STYLE_ID,
                                                         update_by    = {23},
                                                         update_date  = sysdate,
                                                         SAP_ATTR1 = WSD.SAP_ATTR1
                                                WHEN NOT MATCHED THEN
                                                  INSERT
                                                    (ITEM_ID,
                                                     ITEM_CODE,
                                                     ITEM_NAME,
                                                     FILTER,
                                                     CATE_ID,
                                                     BRAND_ID,
                                                     SUP_ID,
                                                     UNIT,
                                                     SPEC,
                                                     PURTYPE_ID,
                                                     ITEM_STATUS,
                                                     ITEM_TYPE,
                                                     YEAR,
                                                     SEASON,
                                                     COLOR_ID,
                                                     SIZE_ID,
                                                     --PUBLISH_DATE,
                                                     BARCODE,
                                                     IN_PRICE,
                                                     TRANS_PRICE,
                                                     BASE_PRICE,
                                                     SALE_PRICE,
                                                     STAND_PRICE,
                                                     VIP_PRICE,
                                                     STYLE_ID,
                                                     IS_VALID,
                                                     MEMO,
                                                     CREATE_DATE,
                                                     CREATE_BY,
                                                     UPDATE_DATE,
                                                     UPDATE_BY,
                                                     SAP_ATTR1)
                                                  VALUES
                                                    (S_BM_ITEM_INFO.NEXTVAL,
                                                     WSD.ITEM_CODE,
                                                     WSD.ITEM_NAME,
                                                     FN_GETPINYIN(WSD.ITEM_NAME),
                                                     WSD.CATE_ID,
                                                     WSD.BRAND_ID,
                                                     WSD.SUP_ID,
                                                     WSD.UNIT,
                                                     WSD.SPEC,
                                                     WSD.PURTYPE_ID,
                                                     WSD.ITEM_STATUS,
                                                     WSD.ITEM_TYPE,
                                                     WSD.YEAR,
                                                     WSD.SEASON,
                                                     WSD.COLOR_ID,
                                                     WSD.SIZE_ID,
                                                     --WSD.PUBLISH_DATE,
                                                     WSD.BARCODE,
                                                     WSD.IN_PRICE,
                                                     WSD.TRANS_PRICE,
                                                     WSD.BASE_PRICE,
                                                     WSD.SALE_PRICE,
                                                     WSD.STAND_PRICE,
                                                     WSD.VIP_PRICE,
                                                     WSD.STYLE_ID,
                                                     1,
                                                     'SAP导入',
                                                     SYSDATE,
                                                     {23},
                                                     SYSDATE,
                                                     {23},
                                                     WSD.SAP_ATTR1)";

        /// <summary>
        /// SAP获取基础资料--颜色
        /// </summary>
        public static string MergeColorInfo = @"MERGE INTO BM_COLOR BIC
                                                USING (SELECT '{0}' COLOR_CODE, '{1}' COLOR_NAME, '{2}' STATUS, GROUP_ID
                                                         FROM BM_COLOR_GROUP
                                                        WHERE GROUP_CODE = '00') WSD
                                                ON (UPPER(BIC.COLOR_CODE) = UPPER(WSD.COLOR_CODE))
                                                WHEN MATCHED THEN
                                                  UPDATE
                                                     SET COLOR_NAME  = WSD.COLOR_NAME,
                                                         FILTER      = FN_GETPINYIN(WSD.COLOR_NAME),
                                                         STATUS      = WSD.STATUS,
                                                         UPDATE_BY   = 10000001,
                                                         UPDATE_DATE = SYSDATE
                                                WHEN NOT MATCHED THEN
                                                  INSERT
                                                    (COLOR_ID,
                                                     COLOR_CODE,
                                                     COLOR_NAME,
                                                     FILTER,
                                                     STATUS,
                                                     GROUP_ID,
                                                     IS_VISIBLE,
                                                     IS_DEFAULT,
                                                     MEMO,
                                                     CREATE_DATE,
                                                     CREATE_BY,
                                                     UPDATE_DATE,
                                                     UPDATE_BY)
                                                  VALUES
                                                    (S_BM_COLOR.NEXTVAL,
                                                     WSD.COLOR_CODE,
                                                     WSD.COLOR_NAME,
                                                     FN_GETPINYIN(WSD.COLOR_NAME),
                                                     WSD.STATUS,
                                                     WSD.GROUP_ID,
                                                     1,
                                                     1,
                                                     'SAP导入',
                                                     SYSDATE,
                                                     10000001,
                                                     SYSDATE,
                                                     10000001)";

        /// <summary>
        /// SAP获取基础资料--尺码
        /// </summary>
        public static string MergeSizeInfo = @"MERGE INTO BM_SIZE BIC
                                                USING (SELECT '{0}' SIZE_CODE, '{1}' SIZE_NAME, '{2}' STATUS, GROUP_ID
                                                         FROM BM_SIZE_GROUP
                                                        WHERE GROUP_CODE = '00') WSD
                                                ON (UPPER(BIC.SIZE_CODE) = UPPER(WSD.SIZE_CODE))
                                                WHEN MATCHED THEN
                                                  UPDATE
                                                     SET SIZE_NAME   = WSD.SIZE_NAME,
                                                         FILTER      = FN_GETPINYIN(WSD.SIZE_NAME),
                                                         STATUS      = WSD.STATUS,
                                                         UPDATE_BY   = 10000001,
                                                         UPDATE_DATE = SYSDATE
                                                WHEN NOT MATCHED THEN
                                                  INSERT
                                                    (SIZE_ID,
                                                     SIZE_CODE,
                                                     SIZE_NAME,
                                                     FILTER,
                                                     STATUS,
                                                     GROUP_ID,
                                                     IS_VISIBLE,
                                                     IS_DEFAULT,
                                                     MEMO,
                                                     CREATE_DATE,
                                                     CREATE_BY,
                                                     UPDATE_DATE,
                                                     UPDATE_BY)
                                                  VALUES
                                                    (S_BM_SIZE.NEXTVAL,
                                                     WSD.SIZE_CODE,
                                                     WSD.SIZE_NAME,
                                                     FN_GETPINYIN(WSD.SIZE_NAME),
                                                     WSD.STATUS,
                                                     WSD.GROUP_ID,
                                                     1,
                                                     1,
                                                     'SAP导入',
                                                     SYSDATE,
                                                     10000001,
                                                     SYSDATE,
                                                     10000001)";
        #endregion

        #region 盘点单
        /// <summary>
        /// 盘点单明细表扫描
        /// </summary>
        public static string selectDtSheetDetailForScan = @"select dsd.*,
                                                         bii.item_code,
                                                         bii.custom_code,
                                                         bii.barcode,
                                                         bii.item_name,
                                                         bii.sale_price,
                                                         bii.unit,
                                                         bii.item_size,
                                                         bii.spec_barcode,
                                                         bii.place_code,
                                                         nvl((select stock_qty from it_stock its where its.storage_id = dsm.storage_id and its.item_id = dsd.item_id),0) stock_qty
                                                    from dt_sheet_master dsm, dt_sheet_detail dsd, bm_item_info bii
                                                   where dsd.master_id = dsm.master_id
                                                     and dsd.item_id = bii.item_id
                                                     and dsm.sheet_code = :1 order by dsd.order_id";
        //盘点单状态日志
        public static string insertDtSheetStatusLog = @"INSERT INTO DT_SHEET_STATUS_LOG (LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                                                        VALUES(S_DT_SHEET_STATUS_LOG.nextval,:1,:2,:3,:4,SYSDATE,:5,SYSDATE)";
        #endregion

        #region 销售、转店、领用 凭证生成SQL

        /// <summary>
        /// Reads sheet headers by SYNC_SHEET_CODE, joined through the source storage to the
        /// organization that owns it. The column returned as ORG_CODE holds goOut.org_id, the
        /// numeric organization id, not gm_org.org_code. return_reason is the code_name whose
        /// code_id equals dsm.num1; it is null when num1 is null or nothing matches. rec_storage_id
        /// treats d_storage_id as an organization id and picks the highest storage_id among that
        /// organization's storages, so an organization with three storages yields only the largest
        /// id, and one with none yields null. A sheet whose storage has no organization row is
        /// dropped by the inner joins.
        /// </summary>
        public static string selectVoucherMasterForSd = @" select dsm.master_id,dsm.sheet_code, dsm.storage_id, dsm.target_id,dsm.D_STORAGE_ID,goOut.org_id ORG_CODE,dsm.sheet_type,dsm.memo,
                                                                (select code_name from bm_base_code b where b.code_id = dsm.num1) return_reason,
                                                                (select max(storage_id) from bm_storage b where b.org_id = dsm.d_storage_id) rec_storage_id 
                                                                      from dt_sheet_master dsm,bm_storage bst,gm_org goOut
                                                                     where  
                                                                     dsm.storage_id = bst.storage_id and bst.org_id = goOut.org_id
                                                                    and dsm.SYNC_SHEET_CODE = :1";

        /// <summary>
        /// Returns the still-open quantity of one item on the sheet found by sync code :1 and item
        /// code :2. Rows are kept only where order_qty is below real_qty, and the difference is
        /// returned as real_qty. Example: real 10 and order 4 gives 6, while real 4 and order 4
        /// drops the row. DECODE falls back to the item master price only when the detail price is
        /// exactly 0: a detail sale_price of 0 with a master price of 199 returns 199, and 150
        /// returns 150. A null detail price does not match 0, so it stays null. Items with no
        /// matching style row are excluded by the inner join.
        /// </summary>
        public static string selectVoucherDetail = @" select bii.item_id,bs.style_code,bs.style_name,bii.stand_price,bii.item_code,bii.item_name,bii.item_size,bii.unit,bii.custom_code ,bii.barcode,bii.in_price,bii.size_id,bii.color_id,
                                                                bii.purchase_tax,bii.spec,bii.return_rate,bii.sup_item_code,bii.item_type,bii.place_code,decode(dsd.trans_price,0,bii.trans_price,dsd.trans_price) trans_price,decode(dsd.sale_price,0,bii.sale_price,dsd.sale_price) sale_price,
                                                                   dsd.flow_id,dsd.v_avg_cost,
                                                                    dsd.valid_price valid_price, 
                                                                    dsd.orgi_price orgi_price,
                                                                    (dsd.real_qty - dsd.order_qty) real_qty
                                                                from dt_sheet_master dsm,dt_sheet_detail dsd, bm_item_info bii ,bm_item_style bs
                                                                where dsm.master_id = dsd.master_id 
                                                                  and dsd.item_id = bii.item_id 
                                                                    and bii.style_id = bs.style_id
                                                                  and dsd.order_qty < dsd.real_qty 
                                                                  and dsm.SYNC_SHEET_CODE = :1 and bii.item_code = :2";

        //铺货回传SAP 单据头
        public static string selectDtSheetMaster = @"SELECT M.*,
                                                           BS.STORAGE_CODE,
                                                           BS.STORAGE_NAME,
                                                           GOR.ORG_CODE,
                                                           GOR.ORG_NAME,
                                                           GOR.ORG_TYPE,
                                                           GOR.OTHER1 SAP_SALE_CODE
                                                      FROM DT_SHEET_MASTER M, BM_STORAGE BS, GM_ORG GOR
                                                     WHERE M.STORAGE_ID = BS.STORAGE_ID
                                                       AND M.D_STORAGE_ID = GOR.ORG_ID
                                                       AND M.SHEET_TYPE = :1
                                                       AND M.OPER_STATUS = :2
                                                       AND M.IS_SYNC_SAP = :3
                                                       AND M.AUDIT_DATE BETWEEN TO_DATE(:4, 'YYYY-MM-DD HH24:MI:SS') AND
                                                           TO_DATE(:5, 'YYYY-MM-DD HH24:MI:SS')
                                                     ORDER BY M.AUDIT_DATE";

        /// <summary>
        /// Same filters, binds and ordering as selectDtSheetMaster, but ORG_TYPE and SAP_SALE_CODE
        /// come from BGOR, the organization that owns the source storage. ORG_CODE and ORG_NAME
        /// still come from GOR, the organization whose id is stored in D_STORAGE_ID. The binds, in
        /// order, are sheet type, OPER_STATUS, IS_SYNC_SAP, and the window start and end as text in
        /// YYYY-MM-DD HH24:MI:SS form. BETWEEN includes both ends, so a sheet audited exactly at
        /// the end time is returned. If the window is reused unchanged as the next window's start,
        /// that sheet can match twice unless its sync flag has changed meanwhile. Rows come oldest
        /// audit first.
        /// </summary>
        public static string selectDtSheetMaster2 = @"SELECT M.*,
                                                           BS.STORAGE_CODE,
                                                           BS.STORAGE_NAME,
                                                           GOR.ORG_CODE,
                                                           GOR.ORG_NAME,
                                                           BGOR.ORG_TYPE,
                                                           BGOR.OTHER1 SAP_SALE_CODE
                                                      FROM DT_SHEET_MASTER M, BM_STORAGE BS, GM_ORG GOR, GM_ORG BGOR
                                                     WHERE M.STORAGE_ID = BS.STORAGE_ID
                                                       AND M.D_STORAGE_ID = GOR.ORG_ID
                                                       AND BS.ORG_ID = BGOR.ORG_ID
                                                       AND M.SHEET_TYPE = :1
                                                       AND M.OPER_STATUS = :2
                                                       AND M.IS_SYNC_SAP = :3
                                                       AND M.AUDIT_DATE BETWEEN TO_DATE(:4, 'YYYY-MM-DD HH24:MI:SS') AND
                                                           TO_DATE(:5, 'YYYY-MM-DD HH24:MI:SS')
                                                     ORDER BY M.AUDIT_DATE";

        //铺货回传SAP 单据明细
        public static string selectDtSheetDetail = @"SELECT BII.ITEM_CODE, BII.ITEM_NAME, D.REAL_QTY, D.VALID_PRICE, D.MEMO
                                                          FROM DT_SHEET_DETAIL D, BM_ITEM_INFO BII
                                                         WHERE D.ITEM_ID = BII.ITEM_ID
                                                           AND D.MASTER_ID = :1";

        //POS销售回传SAP 单据头
        public static string selectPosSyncSapSaleCode = @"select sheet_code
                                                          from LT_POS_SYNC_SAP
                                                         where is_sync_sap = :1
                                                           AND CREATE_DATE BETWEEN TO_DATE(:2, 'YYYY-MM-DD HH24:MI:SS') AND
                                                               TO_DATE(:3, 'YYYY-MM-DD HH24:MI:SS')
                                                         ORDER BY CREATE_DATE";

        //POS销售回传SAP 同步单表表头
        public static string selectSyncLtPosSysncSapMaster = @"SELECT TO_CHAR(F.CREATE_DATE, 'YYYY-MM-DD') CREATE_DATE,
                                                                       TO_CHAR(F.CREATE_DATE, 'YYYY-MM-DD') AUDIT_DATE,
                                                                       GOR.ORG_CODE,
                                                                       GOR.ORG_TYPE,
                                                                       GOR.OTHER1 SAP_SALE_CODE,
                                                                       F.SHEET_CODE,
                                                                       BS.STORAGE_CODE,
                                                                       F.MEMO,
                                                                       DECODE(F.SALE_WAY, '10211002', 'X', '') SALE_WAY,
                                                                       DECODE(F.SALE_WAY, '10211002', '10061029', '10061028') SHEET_TYPE
                                                                  FROM LT_POS_SALE_FLOW F, BM_STORAGE BS, GM_ORG GOR
                                                                 WHERE F.STORAGE_ID = BS.STORAGE_ID
                                                                   AND BS.ORG_ID = GOR.ORG_ID
                                                                   AND F.SHEET_CODE = :1
                                                                 GROUP BY TO_CHAR(F.CREATE_DATE, 'YYYY-MM-DD'),
                                                                          GOR.ORG_CODE,
                                                                          GOR.ORG_TYPE,
                                                                          GOR.OTHER1,
                                                                          F.SHEET_CODE,
                                                                          BS.STORAGE_CODE,
                                                                          F.MEMO,
                                                                          F.SALE_WAY";

        //POS销售回传SAP同步单表明细
        public static string selectSyncLtPosSysncSapDetail = @"SELECT VII.ITEM_CODE,
                                                                   --DECODE(LP.SALE_WAY, '10211002', -1 * LP.REAL_QTY, LP.REAL_QTY) SHOW_REAL_QTY,
                                                                   LP.REAL_QTY,
                                                                   ROUND(NVL(LP.NUM1, LP.VALID_PRICE), 4) VALID_PRICE,
                                                                   LP.MEMO
                                                              FROM LT_POS_SALE_FLOW LP, V_ITEM_INFO VII
                                                             WHERE LP.ITEM_ID = VII.ITEM_ID
                                                               AND LP.SHEET_CODE = :1";

        #endregion

        #region 同步时间设置

        /// <summary>
        /// 取同步时间 
        /// </summary>
        public static string selectApiTaskFromCode = @"SELECT * FROM GM_API_TASK WHERE STATUS = 1 AND TASK_CODE = :1";

        /// <summary>
        /// 时间参数 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string updateApiTaskLastSyncTime = @"UPDATE GM_API_TASK SET LAST_SYNC_TIME = TO_DATE(:1,'YYYY-MM-DD HH24:MI:SS') WHERE TASK_CODE=:2";

        /// <summary>
        /// Fetches active configuration rows, those with STATUS 1, matching a key (:1) and version
        /// (:2). All columns are returned and nothing limits the result to one row, so a caller
        /// expecting a single configuration gets several if more than one active row shares that
        /// key and version. If no active row matches, the result is empty. Rows with any other
        /// STATUS are ignored even when the key and version match.
        /// </summary>
        public static string selectApiConfigFromKey = @"select * from GM_API_CONFIG where status = 1 and key = :1 and version = :2";
        /// <summary>
        /// Narrows selectApiConfigFromKey with a third positional bind, NUM1 (:3), so the caller
        /// supplies key, version and NUM1 in that order. Rows whose NUM1 is null never match,
        /// because an equality test against null is not true in SQL. Such rows are returned by
        /// selectApiConfigFromKey but never by this query.
        /// </summary>
        public static string selectApiConfigFromKeyNum1 = @"select * from GM_API_CONFIG where status = 1 and key = :1 and version = :2 and num1 = :3";
        /// <summary>
        /// Finds tasks tied to a configuration through the link table GR_API_CONFIG_TASK. A task is
        /// returned only when the link row has IS_CHECK 1 and the task itself has STATUS 1, with :1
        /// as the link table's CONFIG_ID and :2 as the task code. Unlike selectApiTaskFromCode,
        /// which ignores links, this returns nothing for an active task that is unlinked or has an
        /// unchecked link. Only GAT columns are selected, so the result has the same shape as
        /// selectApiTaskFromCode.
        /// </summary>
        public static string selectApiTaskFromConfigCode = @"SELECT GAT.* FROM GR_API_CONFIG_TASK GAC, GM_API_TASK GAT
                                                        WHERE GAC.TASK_ID = GAT.TASK_ID
                                                        AND GAC.IS_CHECK = 1
                                                        AND GAT.STATUS = 1
                                                        AND GAC.CONFIG_ID = :1
                                                        AND GAT.TASK_CODE = :2";


        /// <summary>
        /// Moves LAST_SYNC_TIME and sets NUM1 in a single statement, so the two never drift apart
        /// between separate updates. :1 must be text in the yyyy-mm-dd hh24:mi:ss form; Oracle
        /// reads format models case-insensitively, so this matches the uppercase model used by
        /// updateApiTaskLastSyncTime. :2 is the new NUM1 and :3 the task code. The WHERE clause
        /// does not test STATUS, so inactive tasks with that code are updated too, even though the
        /// select statements only read active ones. Every row sharing the code is changed.
        /// </summary>
        public static string updateApiTaskLastSyncTimePage = @"UPDATE GM_API_TASK SET LAST_SYNC_TIME = TO_DATE(:1, 'yyyy-mm-dd hh24:mi:ss'), NUM1 = :2 WHERE TASK_CODE = :3";
        /// <summary>
        /// Changes only NUM1 and leaves LAST_SYNC_TIME as it was. A caller can therefore record
        /// progress within the current time window without advancing it, then use
        /// updateApiTaskLastSyncTimePage when the window's start should move. :1 is the new NUM1
        /// and :2 the task code. As with the other task updates, STATUS is not checked, and all
        /// rows with that code are affected.
        /// </summary>
        public static string updateApiTaskLastSyncPage = @"UPDATE GM_API_TASK SET NUM1 = :1 WHERE TASK_CODE = :2";
        #endregion

        #region 总公司看板

        /// <summary>
        /// 日销售统计
        /// </summary>
        public static string selectOrgSalePrd = @"SELECT VP.ORG_CODE,
                                                           VP.ORG_NAME,
                                                           SUM(VP.SHOW_REAL_QTY) SHOW_REAL_QTY,
                                                           SUM(VP.SHOW_REAL_AMT) SHOW_REAL_AMT
                                                      FROM V_POS_SALE_FLOW VP, V_ITEM_INFO_EX VB, V_CATE_INFO_EX VC
                                                     WHERE VP.ITEM_ID = VB.ITEM_ID
                                                       AND VB.CATE_ID = VC.CATE_ID
                                                       AND VP.CREATE_DATE BETWEEN
                                                           TO_DATE('{0} 00:00:00', 'YYYY-MM-DD HH24:MI:SS') AND
                                                           TO_DATE('{1} 23:59:59', 'YYYY-MM-DD HH24:MI:SS')
                                                     GROUP BY VP.ORG_CODE, VP.ORG_NAME ";

        /// <summary>
        /// 取组织
        /// </summary>
        public static string selectOrgInfo = @"SELECT ORG_ID,ORG_CODE,ORG_NAME FROM GM_ORG WHERE ORG_TYPE IN(10011004,10011005) AND ORG_STATUS = 10021001";
        #endregion

        #region 铺货APP

        /// <summary>
        /// ERP铺货APP 查询待铺货发货单
        /// </summary>
        public static string selectDoSheet = @"select psm.master_id,
                                                       psm.sheet_code,
                                                       psm.memo,
                                                       bs.storage_code,
                                                       bs.storage_name,
                                                       goin.org_code org_code,
                                                       goin.org_name org_name
                                                  from dt_sheet_master psm, gm_org goIn, bm_storage bs
                                                 where psm.storage_id = bs.storage_id
                                                   and psm.d_storage_id = goIn.org_id
                                                   and psm.is_send = 1
                                                   and psm.oper_status = 2
                                                   and psm.sheet_type = 10061027
                                                   and psm.work_status <> 2
                                                   and goIn.org_id = :1
                                                 order by psm.sheet_code desc";

        /// <summary>
        /// ERP铺货APP 查询待铺货明细
        /// </summary>
        public static string selectDoDetail = @"SELECT BII.ITEM_ID
                                                     , BII.ITEM_CODE
                                                     , BII.BARCODE
                                                     , BII.ITEM_NAME
                                                     , BII.REP_MIN_QTY
                                                     , D.FLOW_ID
                                                     , D.REAL_QTY
                                                     , D.VALID_PRICE
                                                     , D.MEMO
                                                FROM DT_SHEET_DETAIL D, BM_ITEM_INFO BII
                                                WHERE D.ITEM_ID = BII.ITEM_ID AND D.MASTER_ID = :1
                                                ORDER BY BII.BRAND_ID";

        /// <summary>
        /// ERP铺货APP 查询商品图片
        /// </summary>
        public static string selectBmItemPic = @"SELECT PIC_CONTENT
                                                  FROM BM_ITEM_PICTURE
                                                 WHERE ITEM_ID = :1
                                                   AND PIC_TYPE = :2";

        /// <summary>
        /// ERP铺货APP 查询单据头是否被操作
        /// </summary>
        public static string selectDoMaster = @"SELECT * FROM DT_SHEET_MASTER WHERE MASTER_ID = :1";

        /// <summary>
        /// ERP铺货APP 更新单据头状态
        /// </summary>
        public static string updateDoMasterNum1 = @"UPDATE DT_SHEET_MASTER SET NUM1 = 1,UPDATE_DATE = SYSDATE,MEMO = :1 WHERE MASTER_ID = :2";
        /// <summary>
        /// Writes one status-change log row for a dispatch sheet. The LOG_ID comes from its own
        /// sequence, and the binds are the master id (:1), the start status (:2), the end status
        /// (:3) and a memo (:4). Unlike insertDtSheetStatusLog, which takes creator and updater as
        /// binds :4 and :5, this statement fixes both to 10000001 and always stores NUM1 as 1.
        /// updateDoMasterNum1 likewise sets the header's NUM1 to 1, so a master and its log entry
        /// carry the same marker when both run. Each execution adds a new row, so repeated calls
        /// leave duplicate log entries rather than replacing one.
        /// </summary>
        public static string insertDtSheetStatusLogDo = @"INSERT INTO DT_SHEET_STATUS_LOG(LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,NUM1)
VALUES(S_DT_SHEET_STATUS_LOG.NEXTVAL,:1,:2,:3,:4,10000001,SYSDATE,10000001,SYSDATE,1)";
        
        #endregion

        #region 催货APP

        /// <summary>
        /// ERP催货APP 查询催货单
        /// </summary>
        public static string selectDtPrepareMaster = @"select psm.master_id,
                                                           psm.sheet_code,
                                                           bs.storage_code,
                                                           bs.storage_name,
                                                           psm.memo,
                                                           gc.user_name create_by_name,
                                                           psm.create_date 
                                                      from dt_prepare_master psm, bm_storage bs,gm_user gc
                                                     where psm.storage_id = bs.storage_id
                                                       and psm.create_by = gc.user_id 
                                                       and psm.oper_status = 2
                                                       and psm.sheet_type = 10061077
                                                       and psm.trans_status <> 2
                                                     order by psm.create_date desc ";

        /// <summary>
        /// ERP催货APP 查询催货单明细
        /// </summary>
        public static string selectDtPrepareDetail = @"SELECT GOR.ORG_ID,
                                                                GOR.ORG_CODE,
                                                                GOR.ORG_NAME,
                                                                BII.ITEM_ID,
                                                                BII.ITEM_CODE,
                                                                BII.BARCODE,
                                                                BII.ITEM_NAME,
                                                                BII.REP_MIN_QTY,
                                                                D.FLOW_ID,
                                                                D.REAL_QTY,
                                                                D.VALID_PRICE,D.MEMO 
                                                           FROM DT_PREPARE_DETAIL D, BM_ITEM_INFO BII, GM_ORG GOR
                                                          WHERE D.ITEM_ID = BII.ITEM_ID
                                                            AND D.ORG_ID = GOR.ORG_ID
                                                            AND D.MASTER_ID = :1 
                                                          ORDER BY GOR.ORG_CODE, BII.ITEM_CODE  ";

        /// <summary>
        /// ERP催货APP 更新单据头状态
        /// </summary>
        public static string updateDtPrepareMasterNum1 = @"UPDATE dt_prepare_master SET NUM1 = 1,UPDATE_DATE = SYSDATE,MEMO = :1 WHERE MASTER_ID = :2";
        /// <summary>
        /// Prepare-sheet counterpart of insertDtSheetStatusLogDo. It writes to
        /// DT_PREPARE_STATUS_LOG with its own sequence, using the same bind order: master id, start
        /// status, end status, memo. Creator, updater and NUM1 are fixed the same way. It pairs
        /// with updateDtPrepareMasterNum1, which sets the header's NUM1 to 1 and replaces, rather
        /// than appends to, the header MEMO with its :1 value. Any earlier memo on the header
        /// survives only if the caller passes it back in.
        /// </summary>
        public static string insertDtPrepareStatusLog = @"INSERT INTO DT_PREPARE_STATUS_LOG(LOG_ID,MASTER_ID,START_OPER_STATUS,END_OPER_STATUS,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE,NUM1)
                                                            VALUES(S_DT_PREPARE_STATUS_LOG.NEXTVAL,:1,:2,:3,:4,10000001,SYSDATE,10000001,SYSDATE,1)";
        /// <summary>
        /// Reads the full dt_prepare_master row for master id :1, mirroring selectDoMaster for
        /// DT_SHEET_MASTER. Its NUM1 column shows whether the header has been set to 1, as
        /// updateDtPrepareMasterNum1 does. Its OPER_STATUS and TRANS_STATUS are the values
        /// selectDtPrepareMaster filters on. An unknown id returns no rows rather than an error, so
        /// callers must treat an empty result as "not found".
        /// </summary>
        public static string selectDmMaster = @"SELECT * FROM dt_prepare_master WHERE MASTER_ID = :1";
        #endregion
    }
}
