-- Rows the service cannot run without (configuration), loaded after schema.sql.

-- Charge item 1001 of charge type 1005: the prepayment that a purchase order's advance payment charges.
INSERT INTO bm_base_code_type (type_id, type_code, type_name, is_visible) VALUES (1005, '1005', '往来费用', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status) VALUES (100501, 1005, '1001', '预付款', 0, 1, 1);

-- Base code type 1022 (order-platform tags) and its default 1001, which SaveItem gives a new style.
INSERT INTO bm_base_code_type (type_id, type_code, type_name, is_visible) VALUES (1022, '1022', '订货平台标签', 1);
INSERT INTO bm_base_code (code_id, type_id, code_code, code_name, is_default, is_visible, status)
VALUES (102201, 1022, '1001', '新品', 1, 1, 1);
