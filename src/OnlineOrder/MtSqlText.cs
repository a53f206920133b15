/*
 * Holds the Oracle SQL text for the "Mt" online-order programme as public static strings, which
 * other code runs against the database. The statements cover accounts and shops, building and
 * diffing per-shop item stock, keeping each shop's item list in step with its brand, moving orders
 * through confirm and pick, refunds and delivery updates, and a few lookups. Values are passed
 * through numbered placeholders :1, :2 and so on, and each must be bound in that order. One
 * statement, updateMtRefundOrderMaster, is instead a composite format template. The stock
 * statements share the gm_mt_org_item_stock table and tell its rows apart by flow_type.
 */
using System;
using System.Linq;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// Holds only static strings and no logic, so a change to a statement's text reaches every
    /// caller that uses that field. When editing, keep the placeholder count and order the same,
    /// because callers bind values by that order.
    /// </summary>
    public class MtSqlText
    {
        /// <summary>
        /// Returns every GM_MT_ACCT row with STATUS = 1 and all of its columns, so adding a column
        /// to the table changes the result's shape.
        /// </summary>
        public static String selectMtAcct = @"SELECT * FROM GM_MT_ACCT WHERE STATUS = 1";

        /// <summary>
        /// Lists the shops with STATUS = 1 joined to GM_ORG for code, name and brand, plus the
        /// OTHER1, OTHER2 and OTHER4 columns. RN comes from ROWNUM with no ORDER BY, so the
        /// numbering follows retrieval order and can differ between runs. OTHER1 is the column that
        /// updateMtShopLastSyncTime writes.
        /// </summary>
        public static String selectMtShopEx = @"SELECT ROWNUM RN,MT.ORG_ID,
                                                   GOR.ORG_CODE,
                                                   GOR.ORG_NAME,
                                                   MT.OTHER1,
                                                   MT.OTHER2,
                                                   MT.OTHER4,
                                                   GOR.BRAND_ID
                                              FROM GM_MT_ONLINE_ORG MT, GM_ORG GOR
                                             WHERE MT.ORG_ID = GOR.ORG_ID
                                               AND MT.STATUS = 1";

        /// <summary>
        /// Lists one shop's active item-set rows (ELM.STATUS = 1) with ROUTE_QTY and STOCK_QTY from
        /// every storage of that shop. :1 is the shop's ORG_CODE. Rows with a negative ROUTE_QTY
        /// are left out. An item kept in two storages gives two rows, because nothing here sums
        /// them.
        /// </summary>
        public static String selectMtOnlineShopItem = @"SELECT  GOR.BRAND_ID,GOR.ORG_CODE,
                                                               GOR.ORG_NAME,
                                                               GOR.BRAND_ID,
                                                               BII.ITEM_CODE,
                                                               BII.ITEM_NAME,
                                                               ITS.ROUTE_QTY,
                                                               ITS.STOCK_QTY
                                                          FROM GM_MT_ORG_ITEM_SET ELM,
                                                               BM_ITEM_INFO        BII,
                                                               GM_ORG              GOR,
                                                               BM_STORAGE          BS,
                                                               IT_STOCK            ITS
                                                         WHERE ELM.ITEM_ID = BII.ITEM_ID
                                                           AND ELM.ORG_ID = GOR.ORG_ID
                                                           AND GOR.ORG_ID = BS.ORG_ID
                                                           AND BS.STORAGE_ID = ITS.STORAGE_ID
                                                           AND BII.ITEM_ID = ITS.ITEM_ID
                                                           AND ELM.STATUS = 1 
                                                           AND ITS.ROUTE_QTY>=0
                                                           AND GOR.ORG_CODE=:1";

        /// <summary>
        /// Runs the same query as selectMtOnlineShopItem, but keeps only IT_STOCK rows whose
        /// UPDATE_DATE is on or after :2. :2 must be a string in the form YYYY-MM-DD HH24:MI:SS, or
        /// TO_DATE raises an error. Passing an earlier time widens the result, and a time later
        /// than every update returns no rows.
        /// </summary>
        public static String selectMtOnlineShopItemEx = @"SELECT GOR.BRAND_ID,GOR.ORG_CODE,
                                                               GOR.ORG_NAME,
                                                               GOR.BRAND_ID,
                                                               BII.ITEM_CODE,
                                                               BII.ITEM_NAME,
                                                               ITS.ROUTE_QTY,
                                                               ITS.STOCK_QTY
                                                          FROM GM_MT_ORG_ITEM_SET ELM,
                                                               BM_ITEM_INFO        BII,
                                                               GM_ORG              GOR,
                                                               BM_STORAGE          BS,
                                                               IT_STOCK            ITS
                                                         WHERE ELM.ITEM_ID = BII.ITEM_ID
                                                           AND ELM.ORG_ID = GOR.ORG_ID
                                                           AND GOR.ORG_ID = BS.ORG_ID
                                                           AND BS.STORAGE_ID = ITS.STORAGE_ID
                                                           AND BII.ITEM_ID = ITS.ITEM_ID
                                                           AND ELM.STATUS = 1 
                                                           AND ITS.ROUTE_QTY>=0
                                                           AND GOR.ORG_CODE=:1
                                                           AND ITS.UPDATE_DATE >= TO_DATE(:2, 'YYYY-MM-DD HH24:MI:SS')";

        /// <summary>
        /// Removes one flow_type's snapshot rows for one shop: :1 is org_code and :2 is flow_type.
        /// </summary>
        public static String deleteMtOrgItemStock = @"delete from gm_mt_org_item_stock where org_code=:1 and flow_type=:2";
        /// <summary>
        /// Removes every snapshot row of a shop, whatever its flow_type.
        /// </summary>
        public static String deleteMtOrgItemStockAllFromOrg = @"delete from gm_mt_org_item_stock where org_code=:1";

        /// <summary>
        /// Moves a shop's rows from flow_type :3 to flow_type :1. Bind order is new type first,
        /// then org_code, then old type. If rows with the target type already exist, both sets end
        /// up under one flow_type, which the diff in selectMtOrgItemStockNew then treats as one
        /// set.
        /// </summary>
        public static String updateMtOrgItemStock = @"update gm_mt_org_item_stock set flow_type = :1 where org_code =:2 and flow_type =:3";


        /// <summary>
        /// Builds a fresh snapshot for one shop and writes it as flow_type 1. :1 is the org_code
        /// stored on the rows and :2 is the ORG_ID used to find the items, so the two must name the
        /// same shop. Each active item in each active storage gives a route_qty, which is 0 when no
        /// IT_STOCK row exists. The amounts are then summed per item_code. For example, storages
        /// holding 3 and 4 give 7. The inner IT_STOCK subquery must match at most one row per
        /// storage and item, or Oracle raises an error.
        /// </summary>
        public static String insertMtOrgItemStock = @"insert into gm_mt_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
                                                      select seq_gm_mt_org_item_stock.nextval,
                                                             1,
	                                                         :1,
	                                                         t1.item_code,
	                                                         t1.route_qty,
	                                                         sysdate,
	                                                         10000001,
	                                                         sysdate,
	                                                         10000001
                                                        from
                                                        (
                                                           select t.item_code,
	                                                             sum(t.route_qty) route_qty
                                                           from
                                                           (
                                                              select bii.item_code,
			                                                         nvl((select its.route_qty
                                                                            from it_stock its
                                                                           where its.storage_id = bs.storage_id
                                                                             and its.item_id = elm.item_id),
                                                                          0) route_qty
		                                                        from gm_mt_org_item_set elm,
		                                                             bm_item_info        bii,
		                                                             bm_storage          bs
		                                                        where elm.item_id = bii.item_id
		                                                          and elm.org_id = bs.org_id
		                                                          and elm.org_id = :2
		                                                          and elm.status = 1
		                                                          and bs.status = 1
	                                                        ) t
                                                           group by t.item_code
                                                        ) t1";

        /// <summary>
        /// Works like insertMtOrgItemStock, but reduces each storage's quantity before summing. If
        /// the floored quantity is below 2, it writes 0. Otherwise it writes floor(raw × 0.7),
        /// where raw is the unfloored value. Traced: 1.9 floors to 1, which is below 2, so 0. Then
        /// 10 gives floor(7) = 7, and 2.5 floors to 2, so floor(1.75) = 1. Two storages giving 7
        /// and 1 sum to 8.
        /// </summary>
        public static String insertMtOrgItemStockLLTGP = @"insert into gm_mt_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
                                                      select seq_gm_mt_org_item_stock.nextval,
                                                             1,
	                                                         :1,
	                                                         t1.item_code,
	                                                         t1.route_qty,
	                                                         sysdate,
	                                                         10000001,
	                                                         sysdate,
	                                                         10000001
                                                        from
                                                        (
                                                           select t.item_code,
	                                                             sum(t.route_qty) route_qty
                                                           from
                                                           (
                                                              select bii.item_code,
			                                                         (case
			                                                          when floor(nvl((select its.route_qty
					                                                          from it_stock its
					                                                         where its.storage_id = bs.storage_id
					                                                           and its.item_id = elm.item_id),
					                                                        0)) < 2 then
					                                                0
			                                                          else
					                                                   floor(nvl((select its.route_qty
					                                                          from it_stock its
					                                                         where its.storage_id = bs.storage_id
					                                                           and its.item_id = elm.item_id),
					                                                        0) * 0.7)
			                                                          end) route_qty
		                                                        from gm_mt_org_item_set elm,
		                                                             bm_item_info        bii,
		                                                             bm_storage          bs
		                                                        where elm.item_id = bii.item_id
		                                                          and elm.org_id = bs.org_id
		                                                          and elm.org_id = :2
		                                                          and elm.status = 1
		                                                          and bs.status = 1
	                                                        ) t
                                                           group by t.item_code
                                                        ) t1";

        /// <summary>
        /// Has the same text as insertMtOrgItemStock, with the same binds (:1 org_code, :2 ORG_ID),
        /// and also writes flow_type 1 with unreduced, summed quantities.
        /// </summary>
        public static String insertMtOrgItemStockLN = @"insert into gm_mt_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
                                                      select seq_gm_mt_org_item_stock.nextval,
                                                             1,
	                                                         :1,
	                                                         t1.item_code,
	                                                         t1.route_qty,
	                                                         sysdate,
	                                                         10000001,
	                                                         sysdate,
	                                                         10000001
                                                        from
                                                        (
                                                           select t.item_code,
	                                                             sum(t.route_qty) route_qty
                                                           from
                                                           (
                                                              select bii.item_code,
			                                                         nvl((select its.route_qty
                                                                            from it_stock its
                                                                           where its.storage_id = bs.storage_id
                                                                             and its.item_id = elm.item_id),
                                                                          0) route_qty
		                                                        from gm_mt_org_item_set elm,
		                                                             bm_item_info        bii,
		                                                             bm_storage          bs
		                                                        where elm.item_id = bii.item_id
		                                                          and elm.org_id = bs.org_id
		                                                          and elm.org_id = :2
		                                                          and elm.status = 1
		                                                          and bs.status = 1
	                                                        ) t
                                                           group by t.item_code
                                                        ) t1";

        /// <summary>
        /// Compares a shop's flow_type 1 rows (a) with its flow_type 0 rows (b) and returns each
        /// item that is new or whose quantity changed. Both :1 and :2 take the same org_code. The
        /// (+) outer join keeps an item that is missing from b. Traced: with a = 5 and no b row, it
        /// is returned. With b = 5, it is skipped. With b = 3, it is returned as 5. Negative a
        /// quantities are shown as 0, but the comparison uses the raw value. Items only in b are
        /// never returned.
        /// </summary>
        public static String selectMtOrgItemStockNew = @"select a.org_code,
                                                       a.item_code,
                                                       (case
                                                         when a.stock_qty < 0 then
                                                          0
                                                         else
                                                          a.stock_qty
                                                       end) stock_qty
                                                  from (select org_code, item_code, stock_qty
                                                          from gm_Mt_org_item_stock
                                                         where flow_type = 1
                                                           and org_code = :1) a,
                                                       (select org_code, item_code, stock_qty
                                                          from gm_mt_org_item_stock
                                                         where flow_type = 0
                                                           and org_code = :2) b
                                                 where a.item_code = b.item_code(+)
                                                   and (b.stock_qty is null or (a.stock_qty <> b.stock_qty and b.stock_qty is not null))";


        /// <summary>
        /// Writes :1 into OTHER1 for every online-shop row whose org has ORG_CODE :2. Using IN lets
        /// the statement cover more than one org sharing a code. OTHER1 is one of the columns that
        /// selectMtShopEx reads back.
        /// </summary>
        public static String updateMtShopLastSyncTime = "UPDATE GM_MT_ONLINE_ORG SET OTHER1=:1 WHERE ORG_ID IN(SELECT ORG_ID FROM GM_ORG WHERE ORG_CODE=:2)";

        /// <summary>
        /// Updates GM_MT_ONLINE_ORG, not the item-set table: it sets NUM1 = :1 and OTHER2 = :2 for
        /// ORG_ID :3.
        /// </summary>
        public static String updateMtOrgItemSet = "update GM_MT_ONLINE_ORG SET NUM1=:1,OTHER2=:2 WHERE ORG_ID=:3";

        /// <summary>
        /// Sets STATUS to 0 on the shop's active item-set rows where the org's BRAND_ID differs
        /// from the item's BRAND_ID. :1 is ORG_ID. It compares raw brand ids without the decode
        /// mapping used in MergeMtOrgItemFromOrg. So an item whose brand only matches after that
        /// mapping is deactivated here.
        /// </summary>
        public static String updateGmMtOrgItemSetBrandNotSame = @"UPDATE GM_MT_ORG_ITEM_SET SET STATUS = 0, UPDATE_DATE = SYSDATE WHERE SET_ID IN (SELECT SET_ID FROM GM_MT_ORG_ITEM_SET RT, GM_ORG GOR, BM_ITEM_INFO BII WHERE RT.ORG_ID = GOR.ORG_ID AND RT.ITEM_ID = BII.ITEM_ID AND GOR.BRAND_ID <> BII.BRAND_ID AND RT.STATUS = 1 AND RT.ORG_ID = :1)";

        /// <summary>
        /// Syncs the item set of shop :1 (ORG_ID) from gm_MT_online_item. Before comparing brands,
        /// it maps brand 10031003 to 10031002 on both the item and the org side. For example, an
        /// item with brand 10031003 matches an org with brand 10031002. It copies the status of
        /// matched pairs and inserts missing pairs with a new sequence id. Set rows whose item no
        /// longer matches are left unchanged. If the shop is not in gm_MT_online_org, nothing is
        /// merged.
        /// </summary>
        public static String MergeMtOrgItemFromOrg = @"MERGE INTO GM_MT_ORG_ITEM_SET RT
                                            USING (select a.item_id, b.org_id, a.status status
                                                     from (select bii.item_id, ei.status status, decode(bii.brand_id, 10031003, 10031002, bii.brand_id) brand_id
                                                             from gm_MT_online_item ei, bm_item_info bii
                                                            where ei.item_id = bii.item_id) a,
                                                          (select gor.org_id, decode(gor.brand_id, 10031003, 10031002, gor.brand_id) brand_id
                                                             from gm_MT_online_org eo, gm_org gor
                                                            where eo.org_id = gor.org_id
                                                              and eo.org_id = :1) b
                                                    where a.brand_id = b.brand_id) WSD
                                            ON (RT.ORG_ID = WSD.ORG_ID AND RT.ITEM_ID = WSD.ITEM_ID)
                                            WHEN MATCHED THEN
                                              UPDATE
                                                 SET RT.STATUS      = WSD.STATUS,
                                                     RT.UPDATE_DATE = SYSDATE,
                                                     RT.UPDATE_BY   = 10000001
                                            WHEN NOT MATCHED THEN
                                              INSERT
                                                (SET_ID,
                                                 ORG_ID,
                                                 ITEM_ID,
                                                 STATUS,
                                                 CREATE_BY,
                                                 CREATE_DATE,
                                                 UPDATE_BY,
                                                 UPDATE_DATE)
                                              VALUES
                                                (SEQ_GM_MT_ORG_ITEM_SET.NEXTVAL,
                                                 WSD.ORG_ID,
                                                 WSD.ITEM_ID,
                                                 WSD.STATUS,
                                                 10000001,
                                                 SYSDATE,
                                                 10000001,
                                                 SYSDATE)";

        /// <summary>
        /// Finds pick rows still unconfirmed (CONFIRM_STATUS = 0) whose master is in OPER_STATUS
        /// 30161001 and STATUS 1 or 2, and at least :1 minutes old. Age is SYSDATE minus the
        /// earlier of CTIME and CREATE_DATE, in days, times 1440, then rounded. For example, 0.01
        /// days gives 14.4, which rounds to 14. If either date is null, LEAST yields null, so the
        /// row is not returned.
        /// </summary>
        public static String selectMtOrderConfirm = @"SELECT OP.*, OEM.STATUS, OEM.MASTER_ID,OEM.OPER_STATUS
                                                      FROM OT_MTORDERN_PICK OP, OT_MTORDERN_MASTER OEM
                                                     WHERE OP.ORDER_ID = OEM.ORDER_ID
                                                       AND OP.CONFIRM_STATUS = 0
                                                       AND OEM.OPER_STATUS IN (30161001)
                                                       AND OEM.STATUS IN (1, 2)
                                                       AND ROUND(TO_NUMBER(SYSDATE - LEAST(OEM.CTIME,OEM.CREATE_DATE)) * 24 * 60) >= :1";

        /// <summary>
        /// Uses the same age rule as selectMtOrderConfirm, but looks for unpicked rows (PICK_STATUS
        /// = 0) with OPER_STATUS 30161002 and STATUS 2 or 4. It also requires NUM3 to be 1 or null,
        /// so any other NUM3 value keeps the order out of the pick step.
        /// </summary>
        public static String selectMtOrderPick = @"SELECT OP.*, OEM.STATUS, OEM.MASTER_ID,OEM.OPER_STATUS
                                          FROM OT_MTORDERN_PICK OP, OT_MTORDERN_MASTER OEM
                                         WHERE OP.ORDER_ID = OEM.ORDER_ID
                                           AND OP.PICK_STATUS = 0
                                           AND OEM.OPER_STATUS IN(30161002)
                                           AND OEM.STATUS IN (2, 4)
                                           AND (OEM.NUM3 = 1 OR OEM.NUM3 IS NULL)
                                           AND ROUND(TO_NUMBER(SYSDATE - LEAST(OEM.CTIME,OEM.CREATE_DATE)) * 24 * 60) >=:1";

        /// <summary>
        /// Records the confirm outcome :1 and stamps CONFIRM_TIME with the database clock for pick
        /// row FLOW_ID :2. Afterwards, the row drops out of selectMtOrderConfirm unless :1 is 0.
        /// </summary>
        public static String updateOtMtOrderConfirm = @"UPDATE OT_MTORDERN_PICK SET CONFIRM_STATUS=:1,CONFIRM_TIME=SYSDATE,UPDATE_BY=10000001,
                                        UPDATE_DATE=SYSDATE WHERE  FLOW_ID=:2 ";

        /// <summary>
        /// The pick-step counterpart of updateOtMtOrderConfirm: it sets PICK_STATUS to :1 and
        /// PICK_TIME for FLOW_ID :2. A non-zero :1 removes the row from selectMtOrderPick.
        /// </summary>
        public static String updateOtMtOrderPick = @"UPDATE OT_MTORDERN_PICK SET PICK_STATUS=:1,PICK_TIME=SYSDATE,UPDATE_BY=10000001,
                                        UPDATE_DATE=SYSDATE WHERE  FLOW_ID=:2 ";

        /// <summary>
        /// Appends one status-change log row with an id from a sequence. The binds are, in order,
        /// MASTER_ID, the starting and ending OPER_STATUS, LOG_TYPE and LOG_DESC. The creator and
        /// updater are fixed at 10000001.
        /// </summary>
        public static String insertOtMtOrderStatusLog = @"insert into OT_MTORDERN_STATUS_LOG
                                      (log_id,
                                       MASTER_ID,
                                       START_OPER_STATUS,
                                       END_OPER_STATUS,
                                       LOG_TYPE,
                                       LOG_DESC,
                                       create_by,
                                       create_date,
                                       update_by,
                                       update_date)
                                    values
                                      (s_OT_MTORDERN_STATUS_LOG.nextval,
                                       :1,
                                       :2,
                                       :3,
                                       :4,
                                       :5,
                                       10000001,
                                       sysdate,
                                       10000001,
                                       sysdate)";

        /// <summary>
        /// Sets OPER_STATUS to :1 on the master whose ORDER_ID is :2. This is the column the
        /// confirm and pick queries filter on, so changing it moves an order between those queues.
        /// </summary>
        public static String updateMtOrderOperStatus = "UPDATE OT_MTORDERN_MASTER SET OPER_STATUS=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";

        /// <summary>
        /// Returns the POS and storage of an org (:1 ORG_ID), choosing the earliest-created active
        /// storage and then its earliest-created active POS. The ORDER BY sits inside the subquery
        /// so that ROWNUM = 1 is applied after sorting. If there is no active pair, the result is
        /// empty.
        /// </summary>
        public static String selectOrgFirstPos = @"SELECT * FROM (SELECT PI.POS_ID, BS.STORAGE_ID  FROM GM_ORG GOR,BM_STORAGE BS,LM_POS_INFO PI  WHERE GOR.ORG_ID = BS.ORG_ID  AND BS.STORAGE_ID = PI.STORAGE_ID AND PI.STATUS = 1 AND BS.STATUS = 1  AND GOR.ORG_ID =:1 ORDER BY BS.CREATE_DATE ASC,PI.CREATE_DATE ASC) WHERE ROWNUM = 1";

        /// <summary>
        /// Looks up one visible base code by its type code (:1) and code (:2), together with the
        /// type's code and name. The ORDER BY only matters if several visible rows share that pair.
        /// </summary>
        public static String selectPayWayByCode = @"SELECT BC.TYPE_ID,
                                                           BC.CODE_ID,
                                                           BC.CODE_CODE,
                                                           BC.CODE_NAME,
                                                           BC.FILTER,
                                                           BC.STATUS,
                                                           BC.IS_DEFAULT,
                                                           BC.RATE,
                                                           BC.MEMO,
                                                           BC.NUM1,
                                                           BS.TYPE_CODE,
                                                           BS.TYPE_NAME
                                                      FROM BM_BASE_CODE_TYPE BS, BM_BASE_CODE BC
                                                     WHERE BS.TYPE_ID = BC.TYPE_ID
                                                       AND BS.TYPE_CODE = :1
                                                       AND BC.CODE_CODE = :2
                                                       AND BS.IS_VISIBLE = 1
                                                       AND BC.IS_VISIBLE = 1
                                                     ORDER BY BC.TYPE_ID, BC.CODE_CODE";

        /// <summary>
        /// Maps an ORG_CODE to ORG_ID. If the code is not unique, more than one row comes back.
        /// </summary>
        public static String selectOrgIdByOrgCode = "SELECT ORG_ID FROM GM_ORG WHERE ORG_CODE=:1";

        /// <summary>
        /// Reads the full BM_ITEM_INFO row for an item code.
        /// </summary>
        public static String selectItemInfo = "SELECT * FROM BM_ITEM_INFO WHERE ITEM_CODE=:1";

        /// <summary>
        /// Fetches accounts by APP_ID without checking STATUS, unlike selectMtAcct.
        /// </summary>
        public static String selectMtAcctByAppId = "SELECT * FROM GM_MT_ACCT WHERE APP_ID =:1";

        /// <summary>
        /// Fetches every account of a brand, whatever its STATUS.
        /// </summary>
        public static String selectMtAcctByBrandId = "SELECT * FROM GM_MT_ACCT WHERE BRAND_ID =:1";

        /// <summary>
        /// Reads an order master by ORDER_ID from OT_MTORDERN_MASTER.
        /// </summary>
        public static String selectMtOrderMaster = "SELECT * FROM OT_MTORDERN_MASTER WHERE ORDER_ID = :1";

        /// <summary>
        /// Reads the same key from OT_MTORDER_MASTER, a different table from the one
        /// selectMtOrderMaster uses.
        /// </summary>
        public static String selectMtOrderMasterOld = "SELECT * FROM OT_MTORDER_MASTER WHERE ORDER_ID = :1";

        /// <summary>
        /// Finds master rows whose ORGI_ORDER_ID equals :1, meaning rows that point back to that
        /// order id.
        /// </summary>
        public static String selectMtRefundMaster = "SELECT * FROM OT_MTORDERN_MASTER WHERE ORGI_ORDER_ID = :1";

        /// <summary>
        /// Returns detail lines of order :1 (ORDER_ID) for item :2 (ITEM_ID), each with its item
        /// code. An item that appears on several lines gives several rows.
        /// </summary>
        public static String selectMtOrderDetailByOrderItem = @" SELECT OD.*,BII.ITEM_CODE 
                                                                    FROM OT_MTORDERN_DETAIL OD, OT_MTORDERN_MASTER OM , BM_ITEM_INFO BII
                                                                   WHERE OD.MASTER_ID = OM.MASTER_ID
                                                                     AND OD.ITEM_ID = BII.ITEM_ID
                                                                     AND OM.ORDER_ID = :1 
                                                                     AND OD.ITEM_ID = :2 ";

        /// <summary>
        /// Like selectMtOrderDetailByOrderItem, but adds REAL_QTY_NEW. When a line's REAL_QTY is 0,
        /// it takes the REAL_QTY of its parent line (PARENT_FLOW_ID) if that parent has
        /// IS_BARTERING = 1. Otherwise it uses the line's own value. Traced: REAL_QTY 0 with a
        /// bartering parent of 3 gives 3. With no such parent it gives null. REAL_QTY 2 gives 2.
        /// </summary>
        public static String selectMtOrderDetailByOrderItemNew = @" SELECT OD.*,BII.ITEM_CODE,
                                                                       (CASE
                                                                         WHEN OD.REAL_QTY = 0 THEN
                                                                          (SELECT ODP.REAL_QTY
                                                                             FROM OT_MTORDERN_DETAIL ODP
                                                                            WHERE ODP.FLOW_ID = OD.PARENT_FLOW_ID
                                                                              AND ODP.IS_BARTERING = 1)
                                                                         ELSE
                                                                          OD.REAL_QTY
                                                                       END) REAL_QTY_NEW
                                                                    FROM OT_MTORDERN_DETAIL OD, OT_MTORDERN_MASTER OM , BM_ITEM_INFO BII
                                                                   WHERE OD.MASTER_ID = OM.MASTER_ID
                                                                     AND OD.ITEM_ID = BII.ITEM_ID
                                                                     AND OM.ORDER_ID = :1 
                                                                     AND OD.ITEM_ID = :2 ";

        /// <summary>
        /// Sums SALE_QTY over all lines of order :1 into a column named COUNT. With no lines, SUM
        /// returns null rather than 0.
        /// </summary>
        public static String selectMtOrderSaleQtyByOrderId = @" SELECT SUM(OD.SALE_QTY) COUNT 
                                                                    FROM OT_MTORDERN_DETAIL OD, OT_MTORDERN_MASTER OM
                                                                   WHERE OD.MASTER_ID = OM.MASTER_ID
                                                                     AND OM.ORDER_ID = :1 ";

        /// <summary>
        /// Lists the lines of master :1 (MASTER_ID, not ORDER_ID) with price, spec, tax and
        /// return-rate fields from the item table.
        /// </summary>
        public static String selectMtOrderDetail = @" SELECT OD.*, BII.ITEM_CODE,BII.SALE_PRICE, BII.SPEC, BII.SALES_TAX, BII.RETURN_RATE
                                                        FROM OT_MTORDERN_DETAIL OD, BM_ITEM_INFO BII 
                                                       WHERE OD.ITEM_ID = BII.ITEM_ID
                                                         AND OD.MASTER_ID = :1 ";

        /// <summary>
        /// Stores :1 in OTHER1 of order :2.
        /// </summary>
        public static String updateMtOrderSaleSheetCode = "UPDATE OT_MTORDERN_MASTER SET OTHER1=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";

        /// <summary>
        /// Sets OPER_STATUS, REASON_CODE, REASON and OP_USER_TYPE from :1 to :4 on order :5, in
        /// that bind order.
        /// </summary>
        public static String updateMtRefundOrderCancel = "UPDATE OT_MTORDERN_MASTER SET OPER_STATUS=:1,REASON_CODE=:2,REASON=:3,OP_USER_TYPE=:4,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :5";

        /// <summary>
        /// Is a composite format template, not a bound statement. {0} is placed directly before
        /// UPDATE_BY, so it must be "COL = value," assignments ending in a comma. {1} is the
        /// ORDER_ID, already wrapped in quotes.
        /// </summary>
        public static String updateMtRefundOrderMaster = "UPDATE OT_MTORDERN_MASTER SET {0} UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = '{1}'";

        /// <summary>
        /// Marks order :2 as reminded and stores the reminder time :1. :1 must be a YYYY-MM-DD
        /// HH24:MI:SS string.
        /// </summary>
        public static String updateMtRemindStatus = "UPDATE OT_MTORDERN_MASTER SET HAS_REMIND=1, REMIND_TIME=TO_DATE(:1,'YYYY-MM-DD HH24:MI:SS'),UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";

        /// <summary>
        /// Updates logistics status, UTIME and shipper name and phone in one statement. The five
        /// binds are the status, time string, name, phone and ORDER_ID.
        /// </summary>
        public static String updateMtOrderDeliveryStatus = "UPDATE OT_MTORDERN_MASTER SET LOGISTICS_STATUS=:1,UTIME=TO_DATE(:2,'YYYY-MM-DD HH24:MI:SS'),SHIPPER_NAME=:3,SHIPPER_PHONE=:4,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :5";

        /// <summary>
        /// Same as updateMtOrderDeliveryStatus without the shipper fields, so ORDER_ID moves to :3.
        /// </summary>
        public static String updateMtOrderDeliveryStatus1 = "UPDATE OT_MTORDERN_MASTER SET LOGISTICS_STATUS=:1,UTIME=TO_DATE(:2,'YYYY-MM-DD HH24:MI:SS'),UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :3";

        /// <summary>
        /// Updates only the shipper name and phone. Status and UTIME are left unchanged.
        /// </summary>
        public static String updateMtOrderDeliveryStatus2 = "UPDATE OT_MTORDERN_MASTER SET SHIPPER_NAME=:1,SHIPPER_PHONE=:2,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :3";

        /// <summary>
        /// Keyed on MASTER_ID, not ORDER_ID, and the only master update here that leaves UPDATE_BY
        /// and UPDATE_DATE untouched.
        /// </summary>
        public static String updateMtOrderStatus = "UPDATE OT_MTORDERN_MASTER SET STATUS=:1 WHERE MASTER_ID = :2";

        /// <summary>
        /// Stores NUM1, MEMO, PHOTOS and APPLY_TIME on order :5. :4 must be a YYYY-MM-DD HH24:MI:SS
        /// string.
        /// </summary>
        public static String updateMtOrderCompensation = "UPDATE OT_MTORDERN_MASTER SET NUM1=:1,MEMO=:2,PHOTOS=:3,APPLY_TIME=TO_DATE(:4,'YYYY-MM-DD HH24:MI:SS'),UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :5";

        /// <summary>
        /// Picks one employee of org :1 with EMP_STATUS 10041001 who holds attribute code '1001'.
        /// ROW_NUMBER ordered by EMP_CODE, keeping RN = 1, returns the one with the lowest
        /// EMP_CODE. If nobody qualifies, the result is empty.
        /// </summary>
        public static string selectDefualtEmp = @"SELECT *
                                                  FROM (SELECT ROW_NUMBER() OVER(ORDER BY HE.EMP_CODE) RN, HE.*
                                                          FROM HM_EMPLOYEE HE, HM_EMPLOYEE_ATTRIBUTE HA, HR_EMP_ATTRI HR
                                                         WHERE HE.EMP_ID = HR.EMP_ID
                                                           AND HA.ATTRI_ID = HR.ATTRI_ID
                                                           AND HA.ATTRI_CODE = '1001'
                                                           AND HE.ORG_ID = :1
                                                           AND HE.EMP_STATUS = 10041001) T
                                                 WHERE T.RN = 1";

        /// <summary>
        /// Overwrites REFUND_FEE with :1. A second call replaces the value rather than adding to
        /// it.
        /// </summary>
        public static String updateOtMtOrderMasterRefundFee = @"UPDATE OT_MTORDERN_MASTER
                                                           SET REFUND_FEE  = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";

        /// <summary>
        /// Overwrites POI_RECEIVE with :1 for ORDER_ID :2.
        /// </summary>
        public static String updateOtMtOrderMasterPoiReceive = @"UPDATE OT_MTORDERN_MASTER
                                                           SET POI_RECEIVE  = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";

        /// <summary>
        /// Adds :1 to REFUND_FEE, treating null as 0. For example, null plus 12.5 gives 12.5, and
        /// 10 plus 5 gives 15. Running it twice with the same amount adds the amount twice.
        /// </summary>
        public static String updateOtMtOrderPartRefundFee = @"UPDATE OT_MTORDERN_MASTER
                                                           SET REFUND_FEE  = NVL(REFUND_FEE, 0) + :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";

        /// <summary>
        /// Has the same text as updateOtMtOrderMasterRefundFee and also sets REFUND_FEE to :1.
        /// </summary>
        public static String updateOtMtOrderRefundFee = @"UPDATE OT_MTORDERN_MASTER
                                                           SET REFUND_FEE  = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";

        /// <summary>
        /// Sets SALE_QTY on one detail line identified by FLOW_ID.
        /// </summary>
        public static String updateOtMtOrderPartSaleQty = @"UPDATE OT_MTORDERN_DETAIL
                                                           SET SALE_QTY    = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :2";

        /// <summary>
        /// Sets PAY_AMT and REAL_QTY on detail line :3 and leaves SALE_QTY as it is.
        /// </summary>
        public static String updateOtMtOrderPartBySubOrderId = @"UPDATE OT_MTORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :3";

        /// <summary>
        /// Like updateOtMtOrderPartBySubOrderId but also sets SALE_QTY, so FLOW_ID moves to :4.
        /// </summary>
        public static String updateOtMtOrderPartBySubOrderIdNew = @"UPDATE OT_MTORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               SALE_QTY    =  :3,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :4";

        /// <summary>
        /// Uses the same columns as updateOtMtOrderPartBySubOrderIdNew but matches PARENT_FLOW_ID.
        /// Every child line of that parent receives the same three values.
        /// </summary>
        public static String updateOtMtOrderPartBySubOrderIdByP = @"UPDATE OT_MTORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               SALE_QTY    =  :3,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE PARENT_FLOW_ID = :4";

        /// <summary>
        /// Stores SHEET_AMT and SHEET_QTY on the master with ORDER_ID :3.
        /// </summary>
        public static String updateOtMtRefundSheetInfoByOrderId = @"UPDATE OT_MTORDERN_MASTER
                                                           SET SHEET_AMT    =  :1,
                                                               SHEET_QTY    =  :2,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :3";

        /// <summary>
        /// Creates the pick/confirm row for an order. Unlike the other inserts, the caller supplies
        /// flow_id as :1. :3 and :4 are the starting pick and confirm statuses, and 0 for either
        /// leaves the row open to selectMtOrderPick or selectMtOrderConfirm.
        /// </summary>
        public static string insertOtMtOrderPickConfirm = @"insert into OT_MTORDERN_PICK
                                      (flow_id,
                                        order_id, 
                                        pick_status, 
                                        confirm_status, 
                                        create_by,
                                        create_date,
                                        update_by,
                                        update_date)
                                    values
                                      (:1,
                                       :2,
                                       :3,
                                       :4,
                                       10000001,
                                       sysdate,
                                       10000001,
                                       sysdate)";

        /// <summary>
        /// Finds active accounts for the brand of org :1. The join to GM_MT_ONLINE_ORG means an org
        /// that is not listed there returns nothing. A brand with several active accounts returns
        /// several rows.
        /// </summary>
        public static String selectMtAcctByOrgId = @" SELECT GDA.*
  FROM GM_MT_ACCT GDA, GM_MT_ONLINE_ORG GDY, GM_ORG GOR
 WHERE     GDA.BRAND_ID = GOR.BRAND_ID
       AND GDY.ORG_ID = GOR.ORG_ID
       AND GOR.ORG_ID = :1
       AND GDA.STATUS = 1";

        /// <summary>
        /// Records a link between an order and a sale sheet with a sequence id. The binds are, in
        /// order, ORDER_TYPE, ORDER_ID, SHEET_CODE, PAY_AMT, DISCOUNT_AMT, SALE_WAY and MEMO.
        /// </summary>
        public static String insertOrderSaleRelate = @"INSERT INTO OT_ORDER_SALE_RELATE( FLOW_ID ,ORDER_TYPE ,ORDER_ID ,SHEET_CODE ,PAY_AMT ,DISCOUNT_AMT ,SALE_WAY ,MEMO ,CREATE_BY ,CREATE_DATE ,UPDATE_BY ,UPDATE_DATE ) VALUES(S_OT_ORDER_SALE_RELATE.NEXTVAL,:1,:2,:3,:4,:5,:6,:7,10000001,SYSDATE,10000001,SYSDATE)";
    }
}
