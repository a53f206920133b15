/*
 * Builds and saves refund orders for a platform order as new master and detail rows, in two
 * variants. The full refund mirrors every positive-quantity line of the original order. The
 * partial or return-goods refund is driven by a JSON product list sent with the refund. Both
 * methods copy the original master row into a fresh master entity, overwrite its identity, status
 * and audit fields, then load the original detail lines through the shared detail query and copy
 * the selected lines into a detail entity, turning each add-on line into a linked pair. The master
 * is saved before the detail on the same data access object, and both row sets are handed back
 * through out parameters.
 */
using System;
using System.Data;
using TWays.Data;
using TWays.Core;
using TWays.Redis;
using Soldafen.OnlineOrder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TWays.Data;
using Soldafen.Service.DBAccess.OnlineOrder.DE;
using System.Linq;

namespace Soldafen.Service.DBAccess.OnlineOrder
{
    public partial class ElmBusiManage
    {
        /// <summary>
        /// Creates a full refund whose master mirrors the original order's fees and totals, and
        /// copies every original detail line with a positive SALE_QTY into the refund detail.
        /// SHEET_AMT and SHEET_QTY are first copied from the original and later replaced by the
        /// sums of the copied lines. From the caller come the cancel type, message type, reasons
        /// and pictures, while refund type and requester type are fixed constants. It throws if an
        /// add-on parent has no child row in the original detail.
        /// </summary>
        private static void SaveRefundOrder(
        IDataAccess ada,
         DataRow drOrder,
         string orderId,  
         string refundOrderId,  
         string refundMasterId, 
         string masterId, 
         string refundOperStatusNew,
         string cancel_type,  
         string type,
         string cancel_reason,  
         string addition_reason,
         string refuse_reason,
         string pictures,
         string log_desc,  
        out DataRow drRefund,  
         out DataRow[] refundDetail)
        {
            // One timestamp is taken up front so CREATE_TIME, CREATE_DATE, UPDATE_DATE and every
            // detail row bound below share exactly the same value.
            SysDate sys = new SysDate();
            string operDate = sys.Value;          
            string sheetType = "10061111";
            string iOType = "0";

            // The code requested here becomes the refund's SHEET_CODE, while the original's code
            // moves to VOUCHER_CODE.
            string sheetCode = BusiUtils.GetSheetCode(sheetType, "10000001");

            //退单主表
            OtElmordernMaster masterNew = new OtElmordernMaster();

            // Add creates the row that CurrentRow refers to, and every assignment below depends on
            // it. The copy step must run before the overrides so that they win.
            masterNew.Add();
            CopyOtElmorderMaster(masterNew, drOrder);  //复制原单信息：订单状态，下单日期，补差类型 



            masterNew.CurrentRow["MASTER_ID"] = refundMasterId;         

            // VOUCHER_ID and VOUCHER_CODE point back to the original order, whose own MASTER_ID
            // and SHEET_CODE are replaced on this row by the refund's values.
            masterNew.CurrentRow[OtElmordernMaster.VOUCHER_ID] = drOrder[OtElmordernMaster.MASTER_ID];
            masterNew.CurrentRow[OtElmordernMaster.VOUCHER_CODE] = drOrder[OtElmordernMaster.SHEET_CODE];
            masterNew.CurrentRow[OtElmordernMaster.TOTAL_FEE] = drOrder[OtElmordernMaster.TOTAL_FEE];
            masterNew.CurrentRow[OtElmordernMaster.USER_FEE] = drOrder[OtElmordernMaster.USER_FEE];
            masterNew.CurrentRow[OtElmordernMaster.TOTAL_QTY] = drOrder[OtElmordernMaster.TOTAL_QTY];
            masterNew.CurrentRow[OtElmordernMaster.SHEET_AMT] = drOrder[OtElmordernMaster.SHEET_AMT];
            masterNew.CurrentRow[OtElmordernMaster.SHEET_QTY] = drOrder[OtElmordernMaster.SHEET_QTY];

            // The refund amount is taken from the original order's SHOP_FEE, not from TOTAL_FEE or
            // USER_FEE.
            masterNew.CurrentRow[OtElmordernMaster.REFUND_FEE] = drOrder[OtElmordernMaster.SHOP_FEE];

            //门店承担配送费
            masterNew.CurrentRow[OtElmordernMaster.NUM1] = drOrder[OtElmordernMaster.NUM1];
           

            masterNew.CurrentRow[OtElmordernMaster.ORDER_ID] = refundOrderId; //饿了么退款单号
            masterNew.CurrentRow[OtElmordernMaster.ORGI_ORDER_ID] = orderId;     //饿了么原始订单号
            masterNew.CurrentRow[OtElmordernMaster.SHEET_TYPE] = sheetType;//退单类型
            masterNew.CurrentRow[OtElmordernMaster.SHEET_CODE] = sheetCode;//退单编号
            masterNew.CurrentRow[OtElmordernMaster.MASTER_ID] = refundMasterId;//退单ID
            masterNew.CurrentRow[OtElmordernMaster.OPER_STATUS] = refundOperStatusNew;//退单状态      
            masterNew.CurrentRow[OtElmordernMaster.CREATE_TIME] = operDate;//退单创建时间 
            masterNew.CurrentRow[OtElmordernMaster.CANCEL_TYPE] = cancel_type;//操作来源：1 用户来源，2 配送来源，3 饿了么来源
            masterNew.CurrentRow[OtElmordernMaster.MSG_TYPE] = type;//订单状态推送类型:订单退款(delivery_refund/user_refund)；
            masterNew.CurrentRow[OtElmordernMaster.CANCEL_REASON] = cancel_reason;//退款原因:无理由(U201),下单时填错信息(U211),地址写错(U212),信息填错(U213),手机号填错(U214),其他(U499)；
            masterNew.CurrentRow[OtElmordernMaster.ADDITION_REASON] = addition_reason;//补充原因书写；
            masterNew.CurrentRow[OtElmordernMaster.REFUSE_REASON] = refuse_reason;//商家拒绝退款的原因；
            masterNew.CurrentRow[OtElmordernMaster.PHOTOS] = pictures;//买家上传的图片；
            masterNew.CurrentRow[OtElmordernMaster.REFUND_USER_TYPE] = ElmConstant.REFUND_USER_TYPE_USER;
            masterNew.CurrentRow[OtElmordernMaster.REFUND_TYPE] = ElmConstant.REFUND_TYPE_USER_CANCEL;
            masterNew.CurrentRow[OtElmordernMaster.IO_TYPE] = iOType; //1 正单,0 负单
            masterNew.CurrentRow[OtElmordernMaster.CREATE_BY] = "10000001";
            masterNew.CurrentRow[OtElmordernMaster.CREATE_DATE] = operDate;
            masterNew.CurrentRow[OtElmordernMaster.UPDATE_BY] = "10000001";
            masterNew.CurrentRow[OtElmordernMaster.UPDATE_DATE] = operDate;

            //退单详情
            OtElmordernDetail detailNew = new OtElmordernDetail();

            IDataAccess ada1 = ada;
            // Original lines are loaded by the original masterId, not the refund id, through the
            // caller's data access object.
            string sql2 = ElmSqlText.selectElmOrderDetail.ToUpper();
            
            DataSet dsOrderOld = ada1.Query(sql2, masterId);//原始订单详情
            
            // pindex is the line position passed to BindOrderDetail and advances once per copied
            // parent line.
            int pindex = 0;

            decimal sumQty = 0;
            decimal sumAmt = 0;
            foreach (DataRow dr in dsOrderOld.Tables[0].Rows)
            {
                decimal saleQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.SALE_QTY]);
                decimal realQty = Utils.ConvertToDecimal(dr[OtElmordernDetail.REAL_QTY]);
                decimal payAmt = Utils.ConvertToDecimal(dr[OtElmordernDetail.PAY_AMT]);
                decimal price = Utils.ConvertToDecimal(dr[OtElmordernDetail.VALID_PRICE]);
                string BaiduProductId = Utils.ToString(dr[OtElmordernDetail.BAIDU_PRODUCT_ID]);
                string SubBizOrderId = Utils.ToString(dr[OtElmordernDetail.SUB_BIZ_ORDER_ID]);
                // Lines whose SALE_QTY is zero or negative are not refunded and add nothing to the
                // totals.
                if (saleQty > 0)//数量<=0不处理
                {
                    detailNew.Add();
                    CopyOtElmorderDetail(detailNew, dr);
                    // Each refund line gets a fresh FLOW_ID from the named sequence, and flowId
                    // keeps it so an add-on row can point back to it.
                    String flowId = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                    detailNew.CurrentRow[OtElmordernDetail.FLOW_ID] = flowId;
                    detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = realQty;
                    detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = saleQty;
                    detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = payAmt;
                    BindOrderDetail(detailNew, refundMasterId, operDate, BaiduProductId, SubBizOrderId, price,pindex);

                    //是否有挂载加料菜品

                    if (Utils.ConvertToDecimal(dr[OtElmordernDetail.IS_BARTERING]) == 1)
                    {
                      // The first child whose PARENT_FLOW_ID equals this line's FLOW_ID is used,
                      // with the id inserted without quotes into the filter. Indexing [0] throws
                      // IndexOutOfRangeException when no child exists.
                      DataRow insertrow=  dsOrderOld.Tables[0].Select("PARENT_FLOW_ID = " + dr[OtElmordernDetail.FLOW_ID] + "")[0];
                        // The parent keeps REAL_QTY, but its SALE_QTY and PAY_AMT drop to zero and
                        // move onto the add-on row. Example: a parent with realQty 2 and payAmt 18
                        // ends as 2/0/0, and its child as REAL_QTY 0, SALE_QTY 2, PAY_AMT 18.
                        detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = realQty;
                        detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = 0;
                        detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = 0;  
                      //继续保存
                        detailNew.Add();
                        CopyOtElmorderDetail(detailNew, insertrow);
                        detailNew.CurrentRow[OtElmordernDetail.FLOW_ID] = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                        detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = 0;
                        detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = realQty;
                        // The add-on amount is the parent's original pay amount.
                        detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = payAmt ;
                        // The add-on is relinked to the refund parent's new FLOW_ID rather than
                        // the original one.
                        detailNew.CurrentRow[OtElmordernDetail.PARENT_FLOW_ID] = flowId;
                        // The add-on is bound with the position just after its parent's.
                        BindOrderDetail(detailNew, refundMasterId, operDate, BaiduProductId, SubBizOrderId, price, pindex+1);             
                    }

 
       
                    // Totals take the original saleQty and payAmt once per parent, whether or not
                    // an add-on row was split off, so the add-on does not double the master
                    // amount.
                    sumQty += saleQty;
                    sumAmt += payAmt;
                    pindex = pindex + 1;
                }
                
            }


            // Overwrites the copied totals with the sums of refunded lines, and both become 0 when
            // no line qualified. Example: lines (2, 10.00) and (0, 5.00) give SHEET_QTY 2 and
            // SHEET_AMT 10.00.
            masterNew.CurrentRow[OtElmordernMaster.SHEET_AMT] = sumAmt;//金额
            masterNew.CurrentRow[OtElmordernMaster.SHEET_QTY] = sumQty;//数量
            TWays.Core.Entity ormMasterNew = new TWays.Core.Entity(masterNew.EntitySet);

            // The master is saved before the detail rows, both through the caller's data access
            // object.
            ormMasterNew.Save(ada);
            TWays.Core.Entity ormDetailNew = new TWays.Core.Entity(detailNew.EntitySet);

            ormDetailNew.Save(ada);

            // Returns the single master row and all detail rows built here, and refundDetail is
            // empty when no line qualified.
            drRefund = masterNew.EntitySet.Rows[0];

            refundDetail = detailNew.EntitySet.Select();
        }



        /// <summary>
        /// Creates a partial refund or return-goods refund from the platform's refund fields.
        /// Unlike the full refund, no fee or total is set from the original here. Refunded lines
        /// come from the products JSON array, each matched to an original line by UPC. Products
        /// matching no original line are logged through SaveElmOrderErrLog with cmd and guid and
        /// skipped, and the save still goes ahead.
        /// </summary>
        private static void SavePartRefundOrder(
       IDataAccess ada,
        DataRow drOrder, //原单主表一行数据
        string orderId, //原单单号
        string refundId, //退单单号
        string refundMasterId, //退单ID
        string masterId, //原单ID
        string refundOperStatusNew,//退单状态
        string products,//退货商品,json格式传入
        string photos,//买家退款时上传的图片url
        decimal refund_user_type,//退款申请者类型:用户、商家(1、2)
        string fund_calculate_type,//款项计算方式: 协商计算(1)、预设计算(2)
        string return_goods_status,//退货状态码：待用户处理 用户退货中 已退货等 6个状态
        string status,//部分退款状态：待处理中 已退款 已退货退款 商家拒接退款等9个状态
        string package_fee,//商家出售包装费，退款时会全额退回
        string delivery_fee,//配送费,json格式
        string reason,//申请退款理由
        string addition_reason,//申请退款补充原因
        string reason_type,//审核类型标示
        string refund_price,//客户补单总金额
        string is_refund_all,//是否整单退款，0:否、1:是
        string is_return_goods,//1 是退货退款
        string return_goods_info,//退货信息,json格式
        string log_desc,//描述
        out DataRow drRefund,//退单一行数据
        out DataRow[] refundDetail, //退单详情行数据
        string cmd,
        string guid)
        {
            SysDate sys = new SysDate();
            string operDate = sys.Value;          
            string sheetType = "10061111";
            string iOType = "0";

            // ORG_ID and ORG_CODE are read from the original now and written back near the end,
            // after the other overrides.
            string sheetCode = BusiUtils.GetSheetCode(sheetType, "10000001");            //退单主表
            //获取门店机构代码机构id
            string orgId = Utils.ToString(drOrder[OtElmordernMaster.ORG_ID]);
            string orgCode = Utils.ToString(drOrder[OtElmordernMaster.ORG_CODE]);


            OtElmordernMaster masterNew = new OtElmordernMaster();

            masterNew.Add();
            CopyOtElmorderMaster(masterNew, drOrder);  //复制原单信息：订单状态，下单日期，补差类型 
            masterNew.CurrentRow[OtElmordernMaster.NUM1] = drOrder[OtElmordernMaster.NUM1]; /* 门店补贴运费 */
            masterNew.CurrentRow[OtElmordernMaster.MASTER_ID] = refundMasterId;           
            masterNew.CurrentRow[OtElmordernMaster.VOUCHER_ID] = drOrder[OtElmordernMaster.MASTER_ID];
            masterNew.CurrentRow[OtElmordernMaster.VOUCHER_CODE] = drOrder[OtElmordernMaster.SHEET_CODE];

            masterNew.CurrentRow[OtElmordernMaster.ORDER_ID] = refundId; //饿了么退款单号
            masterNew.CurrentRow[OtElmordernMaster.ORGI_ORDER_ID] = orderId;     //饿了么原始订单号
            masterNew.CurrentRow[OtElmordernMaster.SHEET_TYPE] = sheetType;//退单类型
            masterNew.CurrentRow[OtElmordernMaster.SHEET_CODE] = sheetCode;//退单编号
            masterNew.CurrentRow[OtElmordernMaster.MASTER_ID] = refundMasterId;//退单ID
          
            masterNew.CurrentRow[OtElmordernMaster.CREATE_TIME] = operDate;//退单创建时间 
           
            // Only the exact string "1" marks a return-goods refund. Any other value, including
            // null, gives the partial-refund type.
            if (is_return_goods == "1")
            {
                masterNew.CurrentRow[OtElmordernMaster.REFUND_TYPE] = ElmConstant.REFUND_TYPE_RETURNGOODS;
                
             }
            else
	        {
                masterNew.CurrentRow[OtElmordernMaster.REFUND_TYPE] = ElmConstant.REFUND_TYPE_PARTREFUND;
	        }
            // refund_user_type is stored as received, whereas the full refund always stores the
            // user constant.
            masterNew.CurrentRow[OtElmordernMaster.REFUND_USER_TYPE] = refund_user_type;//退款申请者类型:用户、商家(1、2)
           
            masterNew.CurrentRow[OtElmordernMaster.OPER_STATUS] = refundOperStatusNew;//退单状态
            masterNew.CurrentRow[OtElmordernMaster.IO_TYPE] = iOType;


            // Each optional field below is set only when its input is non-empty; otherwise the row
            // keeps what the copy step left there.
            if (!String.IsNullOrEmpty(reason_type))
                masterNew.CurrentRow[OtElmordernMaster.REFUND_REASON_TYPE] = reason_type;  //审核类型标示

            if (!String.IsNullOrEmpty(fund_calculate_type))
                masterNew.CurrentRow[OtElmordernMaster.REFUND_WAY] = fund_calculate_type;

            if (!String.IsNullOrEmpty(photos))
                masterNew.CurrentRow[OtElmordernMaster.PHOTOS] = photos;//退款图片　

            if (!String.IsNullOrEmpty(package_fee))
                masterNew.CurrentRow[OtElmordernMaster.PACKAGE_FEE] = package_fee;//商家包装费

            //配送费	退款的配送费
            if (!String.IsNullOrEmpty(delivery_fee))
            {
                // delivery_fee must be a JSON object, or the cast throws InvalidCastException. Its
                // two rates are divided by 100 and only their sum is stored: shop_rate 300 and
                // user_rate 200 give SHOP_DELIVERY_FEE "5".
                JObject o = (JObject)JsonConvert.DeserializeObject(delivery_fee);
                string user_rate = (Utils.ConvertToDecimal(Utils.ToString(o["user_rate"])) / 100).ToString();
                string shop_rate = (Utils.ConvertToDecimal(Utils.ToString(o["shop_rate"])) / 100).ToString();
                string total_amt = ((Utils.ConvertToDecimal(Utils.ToString(o["shop_rate"]))
                    + Utils.ConvertToDecimal(Utils.ToString(o["user_rate"]))) / 100).ToString();
                masterNew.CurrentRow[OtElmordernMaster.SHOP_DELIVERY_FEE] = total_amt;            
            }
            if (!String.IsNullOrEmpty(reason))
                masterNew.CurrentRow[OtElmordernMaster.CANCEL_REASON] = reason;//退款原因

            if (!String.IsNullOrEmpty(return_goods_status))
                masterNew.CurrentRow[OtElmordernMaster.REFUND_STATUS] = return_goods_status;//退货状态
            // PARTREFUND_STATUS is written even when status is empty, unlike the fields around it.
            masterNew.CurrentRow[OtElmordernMaster.PARTREFUND_STATUS] = status;

            if (!String.IsNullOrEmpty(addition_reason))
                masterNew.CurrentRow[OtElmordernMaster.ADDITION_REASON] = addition_reason;//补充的退款原因

            if (!String.IsNullOrEmpty(is_return_goods))
                masterNew.CurrentRow[OtElmordernMaster.IS_RETURN_GOODS] = is_return_goods;//是否退货退款
            if (!String.IsNullOrEmpty(is_refund_all))
                masterNew.CurrentRow[OtElmordernMaster.IS_REFUND_ALL] = is_refund_all; //是否整单退
          



            if (!String.IsNullOrEmpty(return_goods_info))
            {

                // return_goods_info must be a JSON object, and its pickup contact, address and
                // time window fill the user and send-time fields.
                JObject o = (JObject)JsonConvert.DeserializeObject(return_goods_info);

                string return_goods_type = Utils.ToString(o["return_goods_type"]);//退货类型 
                string expect_pick_up_start_time = Utils.ToString(o["expect_pick_up_start_time"]);//期望上门时间起始
                string expect_pick_up_end_time = Utils.ToString(o["expect_pick_up_end_time"]);//期望上门时间截止
                string pick_up_address = Utils.ToString(o["pick_up_address"]);//退货地址
                string contact_name = Utils.ToString(o["contact_name"]);//退货联系人姓名
                string contact_phone = Utils.ToString(o["contact_phone"]);//退货联系人电话号码
                string privacy_contact_phone = Utils.ToString(o["privacy_contact_phone"]);//退货联系人隐私电话号码

                if (!String.IsNullOrEmpty(contact_name))
                    masterNew.CurrentRow[OtElmordernMaster.USER_NAME] = contact_name;
                // Both phones share one field joined by "|", so a missing one leaves its side
                // empty, for example "|x" when only the privacy number is present.
                if (!String.IsNullOrEmpty(contact_phone) || !String.IsNullOrEmpty(privacy_contact_phone))
                    masterNew.CurrentRow[OtElmordernMaster.USER_PHONE] = contact_phone
                        + "|"
                        + privacy_contact_phone;

              

                if (!String.IsNullOrEmpty(pick_up_address))
                    masterNew.CurrentRow[OtElmordernMaster.USER_ADDRESS] = pick_up_address;

                if (!String.IsNullOrEmpty(expect_pick_up_start_time))
                {
                    // Pickup times arrive as integer timestamps, and Convert.ToInt64 throws
                    // FormatException on non-numeric text. A blank converted result leaves
                    // SEND_TIME untouched.
                    string sendTime = ElmHelper.GetDateTime(Convert.ToInt64(expect_pick_up_start_time));
                    if (!String.IsNullOrEmpty(sendTime))
                        masterNew.CurrentRow[OtElmordernMaster.SEND_TIME] = sendTime;
                }
                if (!String.IsNullOrEmpty(expect_pick_up_end_time))
                {
                    // The end of the pickup window fills LATEST_SEND_TIME the same way.
                    string latestSendTime = ElmHelper.GetDateTime(Convert.ToInt64(expect_pick_up_end_time));
                    if (!String.IsNullOrEmpty(latestSendTime))
                        masterNew.CurrentRow[OtElmordernMaster.LATEST_SEND_TIME] = latestSendTime;
                }




            }
        

            masterNew.CurrentRow[OtElmordernMaster.IO_TYPE] = iOType; //1 正单,0 负单
            masterNew.CurrentRow[OtElmordernMaster.CREATE_BY] = "10000001";
            masterNew.CurrentRow[OtElmordernMaster.CREATE_DATE] = operDate;
            masterNew.CurrentRow[OtElmordernMaster.UPDATE_BY] = "10000001";
            masterNew.CurrentRow[OtElmordernMaster.UPDATE_DATE] = operDate;
            // Org fields are restored from the original order last.
            masterNew.CurrentRow[OtElmordernMaster.ORG_CODE] = orgCode;
            masterNew.CurrentRow[OtElmordernMaster.ORG_ID] = orgId;



            //退单详情
            OtElmordernDetail detailNew = new OtElmordernDetail();

     
   
            IDataAccess ada1 = ada;
            string sql2 = ElmSqlText.selectElmOrderDetail.ToUpper();

            // Original lines are loaded once by masterId and searched per product below.
            DataSet dsOrderOld = ada1.Query(sql2, masterId);//原始订单详情

            // With null or empty products no detail row is created and SHEET_AMT and SHEET_QTY
            // keep whatever the copy step set. The master and an empty detail set are still saved.
            if (!string.IsNullOrEmpty(products))
            {
                // JArray.Parse requires a JSON array, and each element must be an object or the
                // foreach cast throws.
                JArray oproducts = JArray.Parse(products);
                decimal sumQty = 0;
                decimal sumAmt = 0;
                int pindex = 0;

                foreach (JObject emp1 in oproducts) //遍历部分退款商品
                {
                    // sku_id is bound as the line's product id; upc is used only for matching.
                    string sku_id = Utils.ToString(emp1["sku_id"]);
                    string upc = Utils.ToString(emp1["upc"]);
                    decimal totalNum = Utils.ConvertToDecimal(Utils.ToString(emp1["number"]));
                    string total_refund = Utils.ToString(emp1["total_refund"]);
                    string sub_biz_order_id = Utils.ToString(emp1["sub_biz_order_id"]);//子订单号



                    //在原单里匹配退单商品
                  

                    DataRow[] drs2 = dsOrderOld.Tables[0].Select("ITEM_CODE = '" + upc.Trim() + "' ");//原始订单详情
                    // A product with no matching original line is logged with the order and refund
                    // ids and adds nothing to the refund.
                    if (drs2.Length <= 0)
                    {
                        string errmessage = "订单[" + orderId + "]|退单[" + refundId + "]退单不存在商品【" + upc + "】！";

                        SaveElmOrderErrLog(cmd, errmessage, orderId, guid);
                    }
                    //save refund detail
                    else if (totalNum > 0)//退货数量<=0不处理
                    {
                        // When several original lines share the UPC, the first one supplies the
                        // price, the copied fields and the add-on link.
                        DataRow drsku = drs2[0];
                        decimal price = Utils.ConvertToDecimal(drsku[OtElmordernDetail.VALID_PRICE]);
                        // Amount defaults to the original VALID_PRICE times the refunded number. A
                        // non-empty total_refund in cents overrides it: "1250" with number 5 gives
                        // payAmt 12.50 and price 2.50. A total_refund of 0 yields payAmt 0 and
                        // keeps the original price.
                        decimal payAmt = price * totalNum;
                        if (!String.IsNullOrEmpty(total_refund))
                        {
                            payAmt = Utils.ConvertToDecimal(total_refund) / 100;
                            if (payAmt > 0)
                            {
                             	 price = payAmt / totalNum;
                            }
                        }




                        detailNew.Add();
                        CopyOtElmorderDetail(detailNew, drsku);//复制原始商品详情

                        String flowId = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                        detailNew.CurrentRow[OtElmordernDetail.FLOW_ID] = flowId;
                        // Here quantities and amount are written after binding, the reverse of the
                        // full refund's order.
                        BindOrderDetail(detailNew, refundMasterId, operDate, sku_id, sub_biz_order_id, price,pindex);
                        // Both quantities take the refunded number, not the original line's
                        // quantities.
                        detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = totalNum;
                        detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = totalNum;
                        detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = payAmt;


                        //是否有挂载加料菜品

                        if (Utils.ConvertToDecimal(drsku[OtElmordernDetail.IS_BARTERING]) == 1)
                        {
                            // This is the same add-on split as the full refund but uses the
                            // refunded number: the parent keeps REAL_QTY totalNum with zero sale
                            // and amount, and the child carries SALE_QTY totalNum and payAmt. It
                            // throws when the parent has no child row.
                            DataRow insertrow = dsOrderOld.Tables[0].Select("PARENT_FLOW_ID = " + drsku[OtElmordernDetail.FLOW_ID] + "")[0];
                            detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = totalNum;
                            detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = 0;
                            detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = 0;
                            //继续保存
                            detailNew.Add();
                            CopyOtElmorderDetail(detailNew, insertrow);
                            detailNew.CurrentRow[OtElmordernDetail.FLOW_ID] = seq["S_OT_ELMORDERN_DETAIL"].NextValue;
                            detailNew.CurrentRow[OtElmordernDetail.REAL_QTY] = 0;
                            detailNew.CurrentRow[OtElmordernDetail.SALE_QTY] = totalNum;
                            detailNew.CurrentRow[OtElmordernDetail.PAY_AMT] = payAmt;
                            detailNew.CurrentRow[OtElmordernDetail.PARENT_FLOW_ID] = flowId;
                            BindOrderDetail(detailNew, refundMasterId, operDate, sku_id, sub_biz_order_id, price, pindex + 1);
                        }
        






                        // Each matched product counts once, on its parent only.
                        sumQty += totalNum;
                        sumAmt += payAmt;
                    }
                    // pindex advances for every product, including unmatched and zero-quantity
                    // ones, so positions follow the order of the products array.
                    pindex = pindex + 1;
                    // Totals are rewritten on every iteration, so after the loop they hold the
                    // sums over all refunded products.
                    masterNew.CurrentRow[OtElmordernMaster.SHEET_AMT] = sumAmt;//订单金额,饿了么反馈的商品总金额
                    masterNew.CurrentRow[OtElmordernMaster.SHEET_QTY] = sumQty;//订单总数量
                }
            }
            // Master then detail are saved through the same data access object, as in the full
            // refund.
            TWays.Core.Entity ormMasterNew = new TWays.Core.Entity(masterNew.EntitySet);

            ormMasterNew.Save(ada);
            TWays.Core.Entity ormDetailNew = new TWays.Core.Entity(detailNew.EntitySet);

            ormDetailNew.Save(ada);


            // Returns the single master row and all detail rows built here, and the detail set is
            // empty when no product qualified.
            drRefund = masterNew.EntitySet.Rows[0];

            refundDetail = detailNew.EntitySet.Select();
        }
    }
}
