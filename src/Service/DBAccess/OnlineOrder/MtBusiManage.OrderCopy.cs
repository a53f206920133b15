/*
 * Moves order data between DataRow sources and the online-order master and detail entities, and
 * starts sales-flow generation for one order. The two copy helpers write selected columns from a
 * source DataRow into the entity's CurrentRow, using one column name for both sides, so the source
 * row must carry the same column names as the entity. BindOrderDetail fills a detail row's
 * linking, pricing and audit columns from caller values instead of from a source row.
 * BuildSaleFlow reads the order's master id, loads its detail rows through the data access object,
 * keeps those with a positive sale quantity and hands them to the overload that takes a row array.
 */
using System;
using TWays.Core;
using System.Data;
using TWays.Data;
using Soldafen.OnlineOrder;
using Soldafen.Service.DBAccess.OnlineOrder.DE;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class MtBusiManage
    {
        #region CopyOtMtorderMaster 复制订单到临时订单
        /// <summary>
        /// 复制订单到临时订单
        /// </summary>
        /// <param name="enOtMtorderMaster"></param>
        /// <param name="dr"></param>
        private static void CopyOtMtorderMaster(OtMtordernMaster enOtMtorderMaster, DataRow dr)
        {
            //机构ID
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.ORG_ID] = dr[OtMtordernMaster.ORG_ID];
            //机构CODE
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.ORG_CODE] = dr[OtMtordernMaster.ORG_CODE];
            //订单ID
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.ORDER_ID] = dr[OtMtordernMaster.ORDER_ID];
            //销售台ID
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.SALE_ID] = dr[OtMtordernMaster.SALE_ID];
            //销售台CODE
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.SALE_CODE] = dr[OtMtordernMaster.SALE_CODE];
            //美团门店ID
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.APP_POI_CODE] = dr[OtMtordernMaster.APP_POI_CODE];
            //门店名称
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.VM_POI_NAME] = dr[OtMtordernMaster.VM_POI_NAME];
            //门店地址
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.VM_POI_ADDRESS] = dr[OtMtordernMaster.VM_POI_ADDRESS];
            //门店电话
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.VM_POI_PHONE] = dr[OtMtordernMaster.VM_POI_PHONE];
            //收件人地址
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.RECIPIENT_ADDRESS] = dr[OtMtordernMaster.RECIPIENT_ADDRESS];
            //收件人电话
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.RECIPIENT_PHONE] = dr[OtMtordernMaster.RECIPIENT_PHONE];
            //收件人备用电话
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.BACKUP_RECIPIENT_PHONE] = dr[OtMtordernMaster.BACKUP_RECIPIENT_PHONE];
            //收件人姓名
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.RECIPIENT_NAME] = dr[OtMtordernMaster.RECIPIENT_NAME];
            //配送员电话
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.SHIPPER_PHONE] = dr[OtMtordernMaster.SHIPPER_PHONE];
            //订单用户电话
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.ORDER_PHONE_NUMBER] = dr[OtMtordernMaster.ORDER_PHONE_NUMBER];
            //销售台ID
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.SALE_ID] = dr[OtMtordernMaster.SALE_ID];
            //销售台CODE
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.SALE_CODE] = dr[OtMtordernMaster.SALE_CODE];
            //美团订单编号
            enOtMtorderMaster.CurrentRow[OtMtordernMaster.VM_ORDER_ID_VIEW] = dr[OtMtordernMaster.VM_ORDER_ID_VIEW];
        }
        #endregion


        #region CopyOtMtorderDetail 复制订单明细到临时订单明细
        /// <summary>
        /// 复制订单明细到临时订单明细
        /// </summary>
        /// <param name="OtMtorderDetail"></param>
        /// <param name="dr"></param>
        private static void CopyOtMtorderDetail(OtMtordernDetail OtMtorderDetail, DataRow dr)
        {
            //菜品id
            OtMtorderDetail.CurrentRow[OtMtordernDetail.ITEM_ID] = dr[OtMtordernDetail.ITEM_ID];
            //菜品名称
            OtMtorderDetail.CurrentRow[OtMtordernDetail.ITEM_CODE] = dr[OtMtordernDetail.ITEM_CODE];
            //订单id
            OtMtorderDetail.CurrentRow[OtMtordernDetail.ORDER_ID] = dr[OtMtordernDetail.ORDER_ID];
            //菜品属性
            OtMtorderDetail.CurrentRow[OtMtordernDetail.SKU_ID] = dr[OtMtordernDetail.SKU_ID];
            //是否赠品
            OtMtorderDetail.CurrentRow[OtMtordernDetail.IS_GIFT] = dr[OtMtordernDetail.IS_GIFT];
            //菜品id
            OtMtorderDetail.CurrentRow[OtMtordernDetail.PLAT_PRODUCT_ID] = dr[OtMtordernDetail.PLAT_PRODUCT_ID];
            //菜品备注
            OtMtorderDetail.CurrentRow[OtMtordernDetail.MEMO] = dr[OtMtordernDetail.MEMO];
            //是否议价
            OtMtorderDetail.CurrentRow[OtMtordernDetail.IS_BARTERING] = dr[OtMtordernDetail.IS_BARTERING];
        }
        #endregion

        #region BindOrderDetail 关联订单
        /// <summary>
        /// Only the listed columns of CurrentRow are set and the rest keep their values. A row
        /// already filled by CopyOtMtorderDetail therefore keeps its item, gift and memo values,
        /// while its SKU_ID, PLAT_PRODUCT_ID and ORDER_ID are overwritten here.
        /// </summary>
        private static void BindOrderDetail(OtMtordernDetail enOtMtorderDetailEdit, string refundMasterId, string sysDate, string skuId , string plat_product_id, decimal validPrice, int j)
        {
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.SKU_ID] = skuId;
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.PLAT_PRODUCT_ID] = plat_product_id;
            // ORDER_ID receives the integer j as text rather than an order id from a source row;
            // for j = 3 the column holds "3".
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.ORDER_ID] = j.ToString();
            // The detail row is linked to its master by storing refundMasterId in MASTER_ID.
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.MASTER_ID] = refundMasterId;
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.VALID_PRICE] = validPrice;
            // The valid price and the real price both take the same validPrice, so a detail bound
            // here starts with no difference between them.
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.REAL_PRICE] = validPrice;
            // One sysDate string stamps the apply, create and update times, so all three match for
            // the row.
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.APPLY_TIME] = sysDate;
            // The creator and the updater are the same fixed literal and are not taken from any
            // parameter.
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.CREATE_BY] = "10000001";
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.CREATE_DATE] = sysDate;
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.UPDATE_BY] ="10000001";
            enOtMtorderDetailEdit.CurrentRow[OtMtordernDetail.UPDATE_DATE] = sysDate;      
        }
        #endregion
        #region BuildSaleFlow  生成销售流水
        /// <summary>
        /// The method argument is not read here; it is only passed through to the overload.
        /// </summary>
        private static void BuildSaleFlow(IDataAccess ada, DataRow drCurrent, string method)
        {
            string sheetStatus = Utils.ToString(drCurrent[OtMtordernMaster.SHEET_TYPE]);
            // The master id is the key for the detail query below.
            string masterId = Utils.ToString(drCurrent[OtMtordernMaster.MASTER_ID]);

            #region 取出订单明细
            // The SQL text is upper-cased before it runs, and masterId is its only argument, so
            // the query selects the detail rows of this one order.
            DataSet ds = ada.Query(MtSqlText.selectMtOrderDetail.ToUpper(), new string[] { masterId });
            // The filter string evaluates to "SALE_QTY>0", so rows with zero or negative quantity
            // are left out. When no row qualifies, an empty array is still passed on to the
            // overload.
            DataRow[] bDrow = ds.Tables[0].Select("SALE_QTY>" + 0);
            #endregion

            // The filtered rows and the method go to the four-argument overload, together with the
            // data access object and the master row.
            BuildSaleFlow(ada, drCurrent, bDrow, method);
        }
        #endregion
        
    }
}
