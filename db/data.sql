-- Rows the service cannot run without, loaded by run.sh after schema.sql.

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
