-- Rows the jobs cannot run without. The outside services' addresses point at the stand-in
-- (stubs/Platforms); run.sh puts this machine's STUB_PORT into them after loading.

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
