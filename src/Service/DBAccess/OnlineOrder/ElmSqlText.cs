/*
 * Holds the Oracle SQL text used by the 饿了么 online-order integration. It covers account and token
 * lookups, per-store channel item sets, stock snapshots, order confirm and pick polling, status
 * and refund updates, status logs and sale-relation records. Strings that use {0}-style slots are
 * filled by string formatting, while those using :1-style markers take bind parameters in
 * positional order. The stock sync works through flow_type in gm_elm_org_item_stock: the insert
 * statements write a fresh snapshot as flow_type 1, and selectElmOrgItemStockNew compares it with
 * the flow_type 0 rows. The confirm and pick queries only return orders whose age in minutes,
 * counted from the earlier of CREATE_TIME and CREATE_DATE, is at least :1.
 */
namespace Soldafen.Service.DBAccess.OnlineOrder
{
    /// <desc>饿了么Sql语句</desc>
    public class ElmSqlText
    {
        /// <summary>
        /// 检索门店的应用信息
        /// </summary>
        public static string selectElmAppInfo = @"select * from GM_ELM_ACCT where brand_id={0}";
        /// <summary>
        /// 更新饿了么账号
        /// </summary>
        public static string updateElmAppInfo = @"update gm_elm_acct
                                                   set code                  = '{0}',
                                                       access_token          = '{1}',
                                                       expires_in            = '{2}',
                                                       refresh_token         = '{3}',
                                                       refresh_token_timeout = '{4}',
                                                       memo                  = '{5}',
                                                       access_token_timeout  = '{6}',
                                                       update_date           = sysdate where brand_id = {7}";
        /// <summary>
        /// 检索启用的饿了么账户
        /// </summary>
        public static string selectElmAcct = @"SELECT * FROM GM_ELM_ACCT WHERE STATUS = 1";
        /// <summary>
        /// 按门店获取渠道商品信息
        /// </summary>
        public static string selectElmOnlineShopItem = @"SELECT  GOR.BRAND_ID,GOR.ORG_CODE,
                                                               GOR.ORG_NAME,
                                                               GOR.BRAND_ID,
                                                               BII.ITEM_CODE,
                                                               BII.ITEM_NAME,
                                                               ITS.ROUTE_QTY,
                                                               ITS.STOCK_QTY
                                                          FROM GM_ELM_ORG_ITEM_SET ELM,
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
        /// 按门店和时间获取渠道商品信息
        /// </summary>
        public static string selectElmOnlineShopItemEx = @"SELECT  GOR.BRAND_ID,GOR.ORG_CODE,
                                                               GOR.ORG_NAME,
                                                               GOR.BRAND_ID,
                                                               BII.ITEM_CODE,
                                                               BII.ITEM_NAME,
                                                               ITS.ROUTE_QTY,
                                                               ITS.STOCK_QTY
                                                          FROM GM_ELM_ORG_ITEM_SET ELM,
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
        /// 删除商品库存
        /// </summary>
        public static string deleteElmOrgItemStock = "delete from gm_elm_org_item_stock where org_code=:1 and flow_type=:2";
        /// <summary>
        /// 删除商品库存所有
        /// </summary>
        public static string deleteElmOrgItemStockAllFromOrg = "delete from gm_elm_org_item_stock where org_code=:1";
        /// <summary>
        /// 更新库存标志
        /// </summary>
        public static string updateElmOrgItemStock = @"update gm_elm_org_item_stock set flow_type = :1 where org_code =:2 and flow_type =:3";
        /// <summary>
        /// 获取渠道商品库存信息
        /// </summary>
        public static string insertElmOrgItemStock = @"insert into gm_elm_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
                                                      select seq_gm_elm_org_item_stock.nextval,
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
		                                                        from gm_elm_org_item_set elm,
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
        /// 获取渠道商品库存信息
        /// </summary>
        public static string insertElmOrgItemStockLN = @"insert into gm_elm_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
                                                      select seq_gm_elm_org_item_stock.nextval,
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
		                                                        from gm_elm_org_item_set elm,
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
        /// 获取渠道商品库存信息
        /// </summary>
        public static string insertElmOrgItemStockLLTGP = @"insert into gm_elm_org_item_stock
                                                      (flow_id,
                                                       flow_type,
                                                       org_code,
                                                       item_code,
                                                       stock_qty,
                                                       create_date,
                                                       create_by,
                                                       update_date,
                                                       update_by)
												    select seq_gm_elm_org_item_stock.nextval,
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
		                                                        from gm_elm_org_item_set elm,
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
        /// Returns the store's flow_type 1 snapshot rows whose item has no flow_type 0 row (found
        /// through the (+) outer join), or whose flow_type 0 quantity differs. Both :1 and :2 take
        /// the same org code. Negative quantities are reported as 0, but the comparison still uses
        /// the raw value. For example, if the new snapshot has A=5, B=-3 and C=7, and the old one
        /// has A=5 and C=4, then A is dropped, B is returned as 0 and C is returned as 7.
        /// </summary>
        public static string selectElmOrgItemStockNew = @"select a.org_code,
                                                       a.item_code,
                                                       (case
                                                         when a.stock_qty < 0 then
                                                          0
                                                         else
                                                          a.stock_qty
                                                       end) stock_qty
                                                  from (select org_code, item_code, stock_qty
                                                          from gm_elm_org_item_stock
                                                         where flow_type = 1
                                                           and org_code = :1) a,
                                                       (select org_code, item_code, stock_qty
                                                          from gm_elm_org_item_stock
                                                         where flow_type = 0
                                                           and org_code = :2) b
                                                 where a.item_code = b.item_code(+)
                                                   and (b.stock_qty is null or (a.stock_qty <> b.stock_qty and b.stock_qty is not null))";
        /// <summary>
        /// 更新门店商品设定时间
        /// </summary>
        public static string updateElmOrgItemSet = @"update GM_ELM_ONLINE_ORG SET NUM1=:1,OTHER2=:2 WHERE ORG_ID=:3";
        /// <summary>
        /// 更新门店上次商品同步时间
        /// </summary>
        public static string updateElmShopLastSyncTime = @"UPDATE GM_ELM_ONLINE_ORG SET OTHER1=:1 WHERE ORG_ID IN(SELECT ORG_ID FROM GM_ORG WHERE ORG_CODE=:2)";
        /// <summary>
        /// 获取门店信息
        /// </summary>
        public static string selectElmShopEx = @"SELECT ROWNUM RN,ELM.ORG_ID,
                                                   GOR.ORG_CODE,
                                                   GOR.ORG_NAME,
                                                   ELM.OTHER1,
                                                   ELM.OTHER2,
                                                   ELM.OTHER4,
                                                   GOR.BRAND_ID
                                              FROM GM_ELM_ONLINE_ORG ELM, GM_ORG GOR
                                             WHERE ELM.ORG_ID = GOR.ORG_ID
                                               AND ELM.STATUS = 1";
        /// <summary>
        /// 全品牌不相同的商品明细set_status改成0
        /// </summary>
        public static string updateGmElmOrgItemSetBrandNotSame=@"UPDATE GM_ELM_ORG_ITEM_SET SET STATUS = 0, UPDATE_DATE = SYSDATE WHERE SET_ID IN (SELECT SET_ID FROM GM_ELM_ORG_ITEM_SET RT, GM_ORG GOR, BM_ITEM_INFO BII WHERE RT.ORG_ID = GOR.ORG_ID AND RT.ITEM_ID = BII.ITEM_ID AND GOR.BRAND_ID <> BII.BRAND_ID AND RT.STATUS = 1 AND RT.ORG_ID = :1)";
        /// <summary>
        /// Insert商品
        /// </summary>
        public static string MergeElmOrgItemFromOrg=@"MERGE INTO GM_ELM_ORG_ITEM_SET RT
                                            USING (select a.item_id, b.org_id, a.status status
                                                     from (select bii.item_id, ei.status status, decode(bii.brand_id, 10031003, 10031002, bii.brand_id) brand_id
                                                             from gm_elm_online_item ei, bm_item_info bii
                                                            where ei.item_id = bii.item_id) a,
                                                          (select gor.org_id, decode(gor.brand_id, 10031003, 10031002, gor.brand_id) brand_id
                                                             from gm_elm_online_org eo, gm_org gor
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
                                                (SEQ_GM_ELM_ORG_ITEM_SET.NEXTVAL,
                                                 WSD.ORG_ID,
                                                 WSD.ITEM_ID,
                                                 WSD.STATUS,
                                                 10000001,
                                                 SYSDATE,
                                                 10000001,
                                                 SYSDATE)";
        /// <summary>
        /// 检索商户接单
        /// </summary>
        public static string selectElmOrderConfirm = @"SELECT OP.*,OEP.APP_ID,OEM.OPER_STATUS,OEM.MASTER_ID
                                          FROM OT_ELMORDERN_PICK OP, OT_ELMPLAT_MASTER OEP,OT_ELMORDERN_MASTER OEM
                                         WHERE OP.ORDER_ID = OEP.ORDER_ID AND OP.ORDER_ID=OEM.ORDER_ID
                                           AND OP.CONFIRM_STATUS = 0
                                           AND OEM.OPER_STATUS IN (30141001)
                                           AND OEP.ORDER_STATUS IN (1)
                                           AND ROUND(TO_NUMBER(SYSDATE - LEAST(OEM.CREATE_TIME,OEM.CREATE_DATE)) * 24 * 60) >= :1";
        /// <summary>
        /// 检索订单拣货
        /// </summary>
        public static string selectElmOrderPick = @"SELECT OP.*,OEP.APP_ID,OEM.OPER_STATUS,OEM.MASTER_ID
                                          FROM OT_ELMORDERN_PICK OP, OT_ELMPLAT_MASTER OEP,OT_ELMORDERN_MASTER OEM
                                         WHERE OP.ORDER_ID = OEP.ORDER_ID AND OP.ORDER_ID=OEM.ORDER_ID
                                           AND OP.PICK_STATUS = 0
                                           AND OEM.OPER_STATUS IN(30141002)
                                           AND OEP.ORDER_STATUS IN (5)
                                           AND (OEM.NUM3 = 1 OR OEM.NUM3 IS NULL)
                                           AND (OEM.BUSINESS_TYPE = 0 OR OEM.BUSINESS_TYPE IS NULL)
                                           AND ROUND(TO_NUMBER(SYSDATE - LEAST(OEM.CREATE_TIME,OEM.CREATE_DATE)) * 24 * 60) >=:1";
        /// <summary>
        /// 更新订单OtElmOrderConfirm状态
        /// </summary>
        public static string updateOtElmOrderConfirm = @"UPDATE OT_ELMORDERN_PICK SET CONFIRM_STATUS=:1,CONFIRM_TIME=SYSDATE,UPDATE_BY=10000001,
                                        UPDATE_DATE=SYSDATE WHERE  FLOW_ID=:2 ";
        /// <summary>
        /// 更新订单OtElmOrderPick状态
        /// </summary>
        public static string updateOtElmOrderPick = @"UPDATE OT_ELMORDERN_PICK SET PICK_STATUS=:1,PICK_TIME=SYSDATE,UPDATE_BY=10000001,
                                        UPDATE_DATE=SYSDATE WHERE  FLOW_ID=:2 ";
        /// <summary>
        /// 更新订单状态log
        /// </summary>
        public static string insertOtElmPlatStatusLog = @"insert into OT_ELMPLAT_STATUS_LOG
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
                                      (s_OT_ELMPLAT_STATUS_LOG.nextval,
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
        /// 更新订单OtElmOrderConfirm状态
        /// </summary>
        public static string updateElmOrderOperStatus = @"UPDATE OT_ELMORDERN_MASTER SET OPER_STATUS=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 添加饿了么订单接订单商家明细
        /// </summary>
        public static string insertOtElmplatMaster =@"insert into ot_elmplat_master
                                      (master_id,
                                        order_id, 
                                        platform_shop_id,
                                        oper_status, 
                                        order_status,
                                        app_id,
                                        create_by,
                                        create_date,
                                        update_by,
                                        update_date)
                                    values
                                      (:1,
                                       :2,
                                       :3,
                                       :4,
                                       :5,
                                       :6,
                                       10000001,
                                       sysdate,
                                       10000001,
                                       sysdate)";
        /// <summary>
        /// 获取门店默认发货仓库和POS机
        /// </summary>
        public static string selectOrgFirstPos = @"SELECT * FROM (SELECT PI.POS_ID, BS.STORAGE_ID  FROM GM_ORG GOR,BM_STORAGE BS,LM_POS_INFO PI  WHERE GOR.ORG_ID = BS.ORG_ID  AND BS.STORAGE_ID = PI.STORAGE_ID AND PI.STATUS = 1 AND BS.STATUS = 1  AND  BS.STORAGE_TYPE=30221001 AND GOR.ORG_ID =:1 ORDER BY BS.CREATE_DATE ASC,PI.CREATE_DATE ASC) WHERE ROWNUM = 1";
        /// <summary>
        /// 根据付款方式编码和渠道编码检索付款方式
        /// </summary>
        public static string selectPayWayByCode = @"SELECT BC.TYPE_ID,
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
        /// 根据门店编码检索门店信息
        /// </summary>
        public static string selectOrgIdByOrgCode = @"SELECT ORG_ID FROM GM_ORG WHERE ORG_CODE=:1";
        /// <summary>
        /// 根据商品编码获取商品信息
        /// </summary>
        public static string selectItemInfo = @"SELECT * FROM BM_ITEM_INFO WHERE ITEM_CODE=:1";
        /// <summary>
        /// 检索饿了么账户信息
        /// </summary>
        public static string selectElmAcctByAppId = @"SELECT * FROM GM_ELM_ACCT WHERE APP_ID =:1";
        /// <summary>
        /// 检索饿了么账户信息
        /// </summary>
        public static string selectElmAcctByBrandId = @"SELECT * FROM GM_ELM_ACCT WHERE BRAND_ID =:1";
        /// <summary>
        /// 检索饿了么订单信息
        /// </summary>
        public static string selectElmPlatMaster = @"SELECT * FROM OT_ELMPLAT_MASTER WHERE ORDER_ID = :1";
        /// <summary>
        /// 检索订单标准数据是否已存
        /// </summary>
        public static string selectElmPlatOrderMaster = @"SELECT (CASE WHEN NVL(O.MASTER_ID, 0) > 0 THEN 1 ELSE 0 END) HAS_SAVE FROM OT_ELMPLAT_MASTER P, OT_ELMORDERN_MASTER O WHERE P.ORDER_ID = O.ORDER_ID(+) AND P.ORDER_ID = :1";
        /// <summary>
        /// 检索饿了么订单标准数据
        /// </summary>
        public static string selectElmOrderMaster = @"SELECT * FROM OT_ELMORDERN_MASTER WHERE ORDER_ID=:1";
        /// <summary>
        /// 检索饿了么退货旧单
        /// </summary>
        public static string selectElmOrderMasterOld = @"SELECT * FROM OT_ELMORDER_MASTER WHERE ORDER_ID = :1";
        /// <summary>
        /// 检索饿了么退货订单标准数据
        /// </summary>
        public static string selectElmOrderMasterRefund = @"SELECT * FROM OT_ELMORDERN_MASTER WHERE ORGI_ORDER_ID = :1";
        /// <summary>
        /// 检索饿了么订单商品根据商品明细对象
        /// </summary>
        public static string selectElmOrderDetailByOrderItem = @" SELECT OD.*,BII.ITEM_CODE  FROM OT_ELMORDERN_DETAIL OD, OT_ELMORDERN_MASTER OM , BM_ITEM_INFO BII WHERE OD.MASTER_ID = OM.MASTER_ID AND OD.ITEM_ID = BII.ITEM_ID AND OM.ORDER_ID = :1  AND OD.ITEM_ID = :2 ";
        /// <summary>
        /// 检索饿了么订单商品根据订单编码
        /// </summary>
        public static string selectElmOrderDetailByOrderId = @" SELECT OD.*,BII.ITEM_CODE  FROM OT_ELMORDERN_DETAIL OD, OT_ELMORDERN_MASTER OM , BM_ITEM_INFO BII WHERE OD.MASTER_ID = OM.MASTER_ID AND OD.ITEM_ID = BII.ITEM_ID AND OM.ORDER_ID = :1 ";
        /// <summary>
        /// 检索饿了么订单商品根据订单编码添加退货实退数量
        /// </summary>
        public static string selectElmOrderDetailByOrderIdNew = @" SELECT OD.*,BII.ITEM_CODE, (CASE WHEN OD.REAL_QTY = 0 THEN (SELECT ODP.REAL_QTY FROM OT_ELMORDERN_DETAIL ODP WHERE ODP.FLOW_ID = OD.PARENT_FLOW_ID AND ODP.IS_BARTERING = 1) ELSE OD.REAL_QTY END) REAL_QTY_NEW    FROM OT_ELMORDERN_DETAIL OD, OT_ELMORDERN_MASTER OM , BM_ITEM_INFO BII WHERE OD.MASTER_ID = OM.MASTER_ID AND OD.ITEM_ID = BII.ITEM_ID AND OM.ORDER_ID = :1 ";
        /// <summary>
        /// 检索饿了么订单明细
        /// </summary>
        public static string selectElmOrderDetail = @" SELECT OD.*, BII.ITEM_CODE,BII.SALE_PRICE, BII.SPEC, BII.SALES_TAX, BII.RETURN_RATE FROM OT_ELMORDERN_DETAIL OD, BM_ITEM_INFO BII  WHERE OD.ITEM_ID = BII.ITEM_ID AND OD.MASTER_ID = :1 ";
        /// <summary>
        /// 更新派送订单状态
        /// </summary>
        public static string updateElmPlatOrderStatus = @"UPDATE OT_ELMPLAT_MASTER SET ORDER_STATUS=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新渠道处理状态
        /// </summary>
        public static string updateElmPlatOperStatus = @"UPDATE OT_ELMPLAT_MASTER SET OPER_STATUS=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新饿了么销售单编码
        /// </summary>
        public static string updateElmOrderSaleSheetCode = @"UPDATE OT_ELMORDERN_MASTER SET OTHER1=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新饿了么退货订单
        /// </summary>
        public static string updateElmRefundOrderUserCancel = @"UPDATE OT_ELMORDERN_MASTER SET CANCEL_TYPE=:1,MSG_TYPE=:2,CANCEL_REASON=:3,ADDITION_REASON=:4,REFUSE_REASON=:5,PHOTOS=:6,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :7";
        /// <summary>
        /// 更新饿了么退货订单为部分退货
        /// </summary>
        public static string updateElmRefundOrderPartrefund = @"UPDATE OT_ELMORDERN_MASTER SET {0} UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = '{1}'";
        /// <summary>
        /// 更新订单催单为已处理
        /// </summary>
        public static string updateElmRemindStatus = @"UPDATE OT_ELMORDERN_MASTER SET HAS_REMIND=1, REMIND_TIME=TO_DATE(:1,'YYYY-MM-DD HH24:MI:SS'),UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新饿了么订单配送状态
        /// </summary>
        public static string updateElmOrderDeliveryStatus = @"UPDATE OT_ELMORDERN_MASTER SET DELIVERY_STATUS=:1,UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新配送订单
        /// </summary>
        public static string updateElmOrderDelivery = @"UPDATE OT_ELMORDERN_MASTER SET DELIVERY_STATUS=:1,DELIVERY_PHONE=:2,OTHER1=:3, UPDATE_BY = 10000001, UPDATE_DATE = SYSDATE WHERE ORDER_ID = :4";
        //饿了么没有默认营业员属性了,所以只能使用营业员第一个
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
        /// 更新订单退单金额
        /// </summary>
        public static string updateOtElmOrderMasterRefundFee = @"UPDATE OT_ELMORDERN_MASTER
                                                           SET REFUND_FEE  = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新订单门店经费
        /// </summary>
        public static string updateOtElmOrderMasterShopFee = @"UPDATE OT_ELMORDERN_MASTER
                                                           SET SHOP_FEE  = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新退单部分退款金额
        /// </summary>
        public static string updateOtElmOrderPartRefundFee = @"UPDATE OT_ELMORDERN_MASTER
                                                           SET REFUND_FEE  = NVL(REFUND_FEE, 0) + :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :2";
        /// <summary>
        /// 更新订单部分子订单退货数量
        /// </summary>
        public static string updateOtElmOrderPartSaleQty = @"UPDATE OT_ELMORDERN_DETAIL
                                                           SET SALE_QTY    = :1,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :2";
        /// <summary>
        /// 更新订单部分订单子订单商品退款金额和退货数量按子订单流水号
        /// </summary>
        public static string updateOtElmOrderPartBySubOrderId = @"UPDATE OT_ELMORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :3";
        /// <summary>
        /// 更新订单部分订单子订单商品退款金额和退货数量按子订单流水号NEW
        /// </summary>
        public static string updateOtElmOrderPartBySubOrderIdNew = @"UPDATE OT_ELMORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               SALE_QTY    =  :3,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE FLOW_ID = :4";
        /// <summary>
        /// 更新订单部分订单子订单商品退款金额和退货数量按子订单流水号By父流水号
        /// </summary>
        public static string updateOtElmOrderPartBySubOrderIdByP = @"UPDATE OT_ELMORDERN_DETAIL
                                                           SET PAY_AMT     =  :1,
                                                               REAL_QTY    =  :2,
                                                               SALE_QTY    =  :3,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE PARENT_FLOW_ID = :4";
        /// <summary>
        /// 更新订单退货单SHEET_AMT和退货订单SHEET_QTY
        /// </summary>
        public static string updateOtElmRefundSheetInfoByOrderId = @"UPDATE OT_ELMORDERN_MASTER
                                                           SET SHEET_AMT    =  :1,
                                                               SHEET_QTY    =  :2,
                                                               UPDATE_BY   = 10000001,
                                                               UPDATE_DATE = SYSDATE
                                                         WHERE ORDER_ID = :3";
        /// <summary>
        /// 添加Confirm
        /// </summary>
        public static string insertOtElmOrderPickConfirm = @"insert into OT_ELMORDERN_PICK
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
        /// 添加PICK
        /// </summary>
        public static string insertOtElmOrderPick = @"insert into OT_ELMORDERN_PICK
                                      (flow_id,
                                        order_id, 
                                        pick_status,  
                                        create_by,
                                        create_date,
                                        update_by,
                                        update_date)
                                    values
                                      (:1,
                                       :2,
                                       :3,
                                       10000001,
                                       sysdate,
                                       10000001,
                                       sysdate)";
        /// <summary>
        /// 订单检索饿了么Secret和CODE
        /// </summary>
        public static string selectElmAcctByOrgId = @" SELECT GDA.*
  FROM GM_ELM_ACCT GDA, GM_ELM_ONLINE_ORG GDY, GM_ORG GOR
 WHERE     GDA.BRAND_ID = GOR.BRAND_ID
       AND GDY.ORG_ID = GOR.ORG_ID
       AND GOR.ORG_ID = :1
       AND GDA.STATUS = 1";
        /// <summary>
        /// 订单销售收款单对照表
        /// </summary>
        public static string insertOrderSaleRelate = @"INSERT INTO OT_ORDER_SALE_RELATE( FLOW_ID ,ORDER_TYPE ,ORDER_ID ,SHEET_CODE ,PAY_AMT ,DISCOUNT_AMT ,SALE_WAY ,MEMO ,CREATE_BY ,CREATE_DATE ,UPDATE_BY ,UPDATE_DATE ) VALUES(S_OT_ORDER_SALE_RELATE.NEXTVAL,:1,:2,:3,:4,:5,:6,:7,10000001,SYSDATE,10000001,SYSDATE)";
    }
}
