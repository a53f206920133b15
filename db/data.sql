-- Rows the service cannot run without (configuration), loaded after schema.sql.

-- Charge item 1001 of charge type 1005: the prepayment that a purchase order's advance payment charges.
INSERT INTO bm_base_code_type (type_id, type_code, type_name, is_visible) VALUES (1005, '1005', '往来费用', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) VALUES (100501, 1005, '1001', '预付款', 0, 1, 1);

-- Base code type 1022 (order-platform tags) and its default 1001, which SaveItem gives a new style.
INSERT INTO bm_base_code_type (type_id, type_code, type_name, is_visible) VALUES (1022, '1022', '订货平台标签', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status)
VALUES (102201, 1022, '1001', '新品', 1, 1, 1);

-- Sheet types (base code type 1006): the code is the letters a sheet number starts with, as the save
-- methods name them (SaveSR, SaveSD, ...); DODiAudit and DODSAudit tell SR and SD sheets by them.
INSERT INTO bm_base_code_type (type_id, type_code, type_name, is_visible) VALUES (1006, '1006', '单据类型', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) VALUES
  (10061001, 1006, 'PO', '采购订单', 0, 1, 1),
  (10061002, 1006, 'PI', '采购收货单', 0, 1, 1),
  (10061004, 1006, 'RO', '采购退货单', 0, 1, 1),
  (10061006, 1006, 'SO', '批发销售单', 0, 1, 1),
  (10061008, 1006, 'RI', '批发退货单', 0, 1, 1),
  (10061009, 1006, 'PD', '盘点单', 0, 1, 1),
  (10061010, 1006, 'CR', '盘点录入单', 0, 1, 1),
  (10061011, 1006, 'PC', '成本调整单', 0, 1, 1),
  (10061012, 1006, 'PX', '调价单', 0, 1, 1),
  (10061013, 1006, 'IO', '调拨单', 0, 1, 1),
  (10061014, 1006, 'OO', '库存调整单', 0, 1, 1),
  (10061015, 1006, 'CP', '供应商付款单', 0, 1, 1),
  (10061016, 1006, 'FG', '供应商费用单', 0, 1, 1),
  (10061017, 1006, 'RP', '客户收款单', 0, 1, 1),
  (10061018, 1006, 'FC', '客户费用单', 0, 1, 1),
  (10061024, 1006, 'DY', '补货申请单', 0, 1, 1),
  (10061025, 1006, 'DR', '调出申请单', 0, 1, 1),
  (10061026, 1006, 'DI', '调入单', 0, 1, 1),
  (10061027, 1006, 'DO', '调出单', 0, 1, 1),
  (10061030, 1006, 'OP', '组织付款单', 0, 1, 1),
  (10061031, 1006, 'FO', '组织费用单', 0, 1, 1),
  (10061039, 1006, 'DA', '退货通知单', 0, 1, 1),
  (10061041, 1006, 'OT', '第三方确认单', 0, 1, 1),
  (10061042, 1006, 'RA', '退货通知单', 0, 1, 1),
  (10061046, 1006, 'DS', '店间调拨单', 0, 1, 1),
  (10061047, 1006, 'SR', '门店退货单', 0, 1, 1),
  (10061048, 1006, 'SD', '发货单', 0, 1, 1),
  (10061049, 1006, 'YD', '预订单', 0, 1, 1),
  (10061050, 1006, 'PS', '售价调整单', 0, 1, 1),
  (10061051, 1006, 'DD', '差异单', 0, 1, 1),
  (10061052, 1006, 'DC', '装箱单', 0, 1, 1),
  (10061066, 1006, 'PG', '供应商赠品兑换单', 0, 1, 1),
  (10061071, 1006, 'JC', '寄存单', 0, 1, 1),
  (10061072, 1006, 'LQ', '寄存领取单', 0, 1, 1),
  (10061075, 1006, 'PE', '进价调整单', 0, 1, 1),
  (10061077, 1006, 'DM', '预分配单', 0, 1, 1),
  (10061085, 1006, 'SY', '退货申请单', 0, 1, 1),
  (10061091, 1006, 'VA', '会员权益单', 0, 1, 1);

-- The API gateway: the configuration an outside system calls CallApi with (key, version, secret;
-- requestTime within ERROR_RANGE minutes; IS_SIGN 1: the MD5 signature is checked).
INSERT INTO gm_api_config (config_id, key, version, secret, error_range, is_sign, status)
VALUES (1, 'SOLDAFEN', '1.0', 'soldafen-api-secret', 10, 1, 1);

-- One task per task class under src/Service/Task; a request's serviceType is its TASK_CODE.
INSERT INTO gm_api_task (task_id, task_code, class_name, is_rec_log, status) VALUES
(1, 'ItemAdd', 'Soldafen.Service.Task.Common.ItemAdd', 1, 1),
(2, 'DiSheetAdd', 'Soldafen.Service.Task.Delivery.DiSheetAdd', 1, 1),
(3, 'DmPickBack', 'Soldafen.Service.Task.Delivery.DmPickBack', 1, 1),
(4, 'DoPickBack', 'Soldafen.Service.Task.Delivery.DoPickBack', 1, 1),
(5, 'DoSheetPush', 'Soldafen.Service.Task.Delivery.DoSheetPush', 1, 1),
(6, 'QueryDmDetail', 'Soldafen.Service.Task.Delivery.QueryDmDetail', 1, 1),
(7, 'QueryDmSheet', 'Soldafen.Service.Task.Delivery.QueryDmSheet', 1, 1),
(8, 'QueryDoDetail', 'Soldafen.Service.Task.Delivery.QueryDoDetail', 1, 1),
(9, 'QueryDoSheet', 'Soldafen.Service.Task.Delivery.QueryDoSheet', 1, 1),
(10, 'SdSheetAdd', 'Soldafen.Service.Task.Delivery.SdSheetAdd', 1, 1),
(11, 'SrSheetPush', 'Soldafen.Service.Task.Delivery.SrSheetPush', 1, 1),
(12, 'ElmAuthBackProcess', 'Soldafen.Service.Task.Retail.ElmAuthBackProcess', 1, 1),
(13, 'ElmCallAPIRead', 'Soldafen.Service.Task.Retail.ElmCallAPIRead', 1, 1),
(14, 'ElmOrderAutoConfirm', 'Soldafen.Service.Task.Retail.ElmOrderAutoConfirm', 1, 1),
(15, 'ElmOrderAutoPickComplete', 'Soldafen.Service.Task.Retail.ElmOrderAutoPickComplete', 1, 1),
(16, 'GetElmOrgItemInfo', 'Soldafen.Service.Task.Retail.GetElmOrgItemInfo', 1, 1),
(17, 'GetMtOrgItemInfo', 'Soldafen.Service.Task.Retail.GetMtOrgItemInfo', 1, 1),
(18, 'MtCallAPIRead', 'Soldafen.Service.Task.Retail.MtCallAPIRead', 1, 1),
(19, 'MtOrderAutoConfirm', 'Soldafen.Service.Task.Retail.MtOrderAutoConfirm', 1, 1),
(20, 'MtOrderAutoPickComplete', 'Soldafen.Service.Task.Retail.MtOrderAutoPickComplete', 1, 1),
(21, 'WriteElmStock', 'Soldafen.Service.Task.Retail.WriteElmStock', 1, 1),
(22, 'WriteElmStockAllSyncRead', 'Soldafen.Service.Task.Retail.WriteElmStockAllSyncRead', 1, 1),
(23, 'WriteElmStockAllSyncWrite', 'Soldafen.Service.Task.Retail.WriteElmStockAllSyncWrite', 1, 1),
(24, 'WriteElmStockChange', 'Soldafen.Service.Task.Retail.WriteElmStockChange', 1, 1),
(25, 'WriteMtStock', 'Soldafen.Service.Task.Retail.WriteMtStock', 1, 1),
(26, 'WriteMtStockAllSyncRead', 'Soldafen.Service.Task.Retail.WriteMtStockAllSyncRead', 1, 1),
(27, 'WriteMtStockAllSyncWrite', 'Soldafen.Service.Task.Retail.WriteMtStockAllSyncWrite', 1, 1),
(28, 'WriteMtStockChange', 'Soldafen.Service.Task.Retail.WriteMtStockChange', 1, 1),
(29, 'StockChangeAdd', 'Soldafen.Service.Task.Storage.StockChangeAdd', 1, 1),
(30, 'DeleteData', 'Soldafen.Service.Task.Sys.Gener.DeleteData', 1, 1),
(31, 'GetData', 'Soldafen.Service.Task.Sys.Gener.GetData', 1, 1),
(32, 'SaveData', 'Soldafen.Service.Task.Sys.Gener.SaveData', 1, 1),
(33, 'QueryOrgInfo', 'Soldafen.Service.Task.Sys.QueryOrgInfo', 1, 1);
-- The configuration may call every task.
INSERT INTO gr_api_config_task (config_id, task_id, is_check) SELECT 1, task_id, 1 FROM gm_api_task;

-- The outside services' addresses point at the stand-in (stubs/Platforms); run.sh puts this
-- machine's STUB_PORT into them after loading.

-- WeChat Pay: the merchant account (ACCT_TYPE 2) of the stores' refunds, used by store 1001.
INSERT INTO gm_pay_account (acct_id, acct_code, acct_name, acct_type, partner, seller_email, auth_key, subject,
  crt_service, qry_service, ret_service, status)
VALUES (1, 'WX01', '微信支付', 2, '1900000109', 'wx2421b1c4370ec43b', '8934e7d15453e97507ef794cf7b0519d', '门店消费',
  'http://127.0.0.1:8089/wechat/pay/micropay', 'http://127.0.0.1:8089/wechat/pay/orderquery',
  'http://127.0.0.1:8089/wechat/secapi/pay/refund', 1);
INSERT INTO gr_org_pay_acct (org_id, acct_id, acct_type, is_check) VALUES (1001, 1, 2, 1);

-- Douyin life-service: the app account of brand 1, OTHER1 the API's base address.
INSERT INTO gm_douyin_acct (acct_id, brand_id, app_key, app_secret, num1, other1, status)
VALUES (1, 1, 'awsoldafen0001', '5f1c8d9e2b7a4c36a0e1f2d3c4b5a697', 0, 'http://127.0.0.1:8089/douyin', 1);

-- Meituan: the app account of brand 1 (APP_ID as the service's order pulls name it), whose calls go
-- to the MTUrl setting's address.
INSERT INTO gm_mt_acct (app_id, app_secret, brand_id, status) VALUES ('MT_APP_ID', 'c6f1e2a9d84b4e5f9a0b7c3d2e1f4a58', 1, 1);

-- Ele.me: the open-platform app of brand 1 (APP_ID is the platform's source, numeric as the tasks'
-- filters need); its API and OAuth addresses are the ELMUrl and ELMOAuthUrl settings. The pay ways
-- (base code type 1006) its POS sales are paid by: online payment 9010 and platform discount 9000;
-- Meituan's online payment is 9012.
INSERT INTO gm_elm_acct (elm_id, elm_name, brand_id, app_id, app_secret, access_token, status)
VALUES (1, '饿了么', 1, '35711', '9a3c6e1f0b2d4857a6c9e3f1d2b4a687', 'elmtoken0001soldafen', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) VALUES
  (10069010, 1006, '9010', '饿了么在线支付', 0, 1, 1),
  (10069000, 1006, '9000', '平台优惠', 0, 1, 1),
  (10069012, 1006, '9012', '微信支付', 0, 1, 1);
