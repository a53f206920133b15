-- PostgreSQL schema of the tables, sequences and functions the service's jobs use, in their
-- plainest working form. run.sh loads it into a new database with the orafce extension, whose
-- search_path (public, oracle, pg_catalog) gives the Oracle functions the SQL calls.

-- Oracle converts a bound text value assigned to a NUMBER column (e.g. from a sub-select list).
CREATE CAST (text AS numeric) WITH INOUT AS ASSIGNMENT;

-- Tables and sequences (one sequence S_<TABLE> per table whose key the code draws from one).
CREATE TABLE bm_base_code (
  code_code varchar(50) NOT NULL,
  code_id numeric,
  code_name varchar(200) NOT NULL,
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  is_default numeric NOT NULL,
  is_visible numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  rate numeric,
  status numeric NOT NULL,
  type_id numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (code_id)
);
CREATE TABLE bm_base_code_type (
  is_visible numeric,
  type_code varchar(200),
  type_id numeric,
  type_name varchar(200),
  PRIMARY KEY (type_id)
);
CREATE TABLE bm_color (
  color_code varchar(200),
  color_id numeric,
  color_name varchar(200),
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  group_id numeric,
  is_default numeric,
  is_visible numeric,
  memo varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (color_id)
);
CREATE TABLE bm_color_group (
  group_code varchar(200),
  group_id numeric,
  PRIMARY KEY (group_id)
);
CREATE TABLE bm_customer (
  cust_code varchar(50),
  cust_id numeric,
  cust_name varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (cust_id)
);
CREATE TABLE bm_item_brand (
  brand_code varchar(50),
  brand_id numeric,
  brand_name varchar(200),
  num1 numeric,
  PRIMARY KEY (brand_id)
);
CREATE TABLE bm_item_cate (
  cate_code varchar(50),
  cate_id numeric,
  parent_cate_id numeric,
  PRIMARY KEY (cate_id)
);
CREATE TABLE bm_item_info (
  barcode varchar(200),
  base_price numeric,
  brand_id numeric,
  cate_id numeric,
  color_id numeric,
  create_by numeric,
  create_date timestamp(0),
  custom_code varchar(200),
  filter varchar(200),
  first_in_date varchar(200),
  in_price numeric,
  is_batch numeric,
  is_check numeric,
  is_valid numeric,
  is_visible numeric,
  item_code varchar(200),
  item_id numeric,
  item_name varchar(200),
  item_size numeric,
  item_status numeric,
  item_type numeric,
  large_in_price numeric DEFAULT 0,
  last_in_date varchar(200),
  last_out_date varchar(200),
  last_sup_id numeric,
  memo varchar(200),
  parent_item_id numeric,
  place_code varchar(200),
  publish_date timestamp(0),
  purchase_tax numeric DEFAULT 0,
  purtype_id numeric,
  rep_min_qty numeric,
  return_rate numeric DEFAULT 0,
  return_type numeric DEFAULT 0,
  sales_tax numeric DEFAULT 0,
  sale_price numeric,
  sap_attr1 varchar(200),
  season varchar(200),
  size_id numeric,
  spec numeric,
  spec_barcode varchar(200),
  stand_price numeric,
  style_id numeric,
  sup_id numeric,
  sup_item_code varchar(200),
  sup_rate numeric DEFAULT 0,
  trans_price numeric,
  unit varchar(200),
  update_by numeric,
  update_date timestamp(0),
  vip_price numeric,
  vip_price1 numeric,
  vip_price5 numeric,
  year numeric,
  PRIMARY KEY (item_id)
);
CREATE TABLE bm_item_picture (
  item_id numeric,
  pic_content bytea,
  pic_type numeric
);
CREATE TABLE bm_item_style (
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  is_default numeric,
  memo varchar(200),
  num1 numeric,
  status numeric,
  style_code varchar(200),
  style_id numeric,
  style_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (style_id)
);
CREATE TABLE bm_place (
  place_id numeric,
  storage_id numeric,
  PRIMARY KEY (place_id)
);
CREATE TABLE bm_purtype (
  purtype_code varchar(200),
  purtype_id numeric,
  PRIMARY KEY (purtype_id)
);
CREATE TABLE bm_size (
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  group_id numeric,
  is_default numeric,
  is_visible numeric,
  memo varchar(200),
  size_code varchar(200),
  size_id numeric,
  size_name varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (size_id)
);
CREATE TABLE bm_size_group (
  group_code varchar(200),
  group_id numeric,
  PRIMARY KEY (group_id)
);
CREATE TABLE bm_storage (
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  memo varchar(200),
  org_id numeric,
  status numeric,
  storage_code varchar(200),
  storage_id numeric,
  storage_name varchar(200),
  storage_type numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (storage_id)
);
CREATE TABLE bm_supplier (
  rank_id numeric,
  sale_way numeric,
  sup_code varchar(200),
  sup_id numeric,
  sup_name varchar(200),
  PRIMARY KEY (sup_id)
);
CREATE TABLE br_order_style (
  create_by numeric,
  create_date timestamp(0),
  detail_desc varchar(200),
  detail_img varchar(200),
  map_id numeric,
  memo varchar(200),
  min_order_qty numeric,
  status numeric,
  style_id numeric,
  tag_id varchar(50),
  title_desc varchar(200),
  title_img varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (map_id)
);
CREATE TABLE br_place_item (
  item_id numeric,
  place_id numeric
);
CREATE TABLE bt_item_supcust (
  begin_date timestamp(0),
  bottom_price numeric,
  create_by numeric,
  end_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  large_bottom_price numeric,
  large_last_price numeric,
  large_top_price numeric,
  last_price numeric,
  sheet_type numeric,
  target_id numeric,
  top_price numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE cm_coupon (
  coup_amt numeric,
  coup_code varchar(50),
  coup_id numeric,
  coup_name varchar(200),
  is_default numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (coup_id)
);
CREATE TABLE cm_only_coupon (
  coup_id numeric,
  ocoup_code varchar(200),
  ocoup_id numeric,
  pay_by numeric,
  pay_date timestamp(0),
  pay_org numeric,
  pos_id numeric,
  sheet_code varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (ocoup_id)
);
CREATE TABLE cr_gcoupon_total_use (
  chan_id numeric,
  coup_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  gcoup_id numeric,
  oper_type numeric,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE cr_gcoupon_vip_use (
  card_id numeric,
  chan_id numeric,
  coup_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  gcoup_id numeric,
  oper_type numeric,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE cr_mode_coupon (
  coup_id numeric,
  map_id numeric,
  mode_id numeric,
  PRIMARY KEY (map_id)
);
CREATE TABLE ct_activity_detail (
  flow_id numeric,
  master_id numeric,
  mode_id numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_activity_master (
  audit_by numeric,
  audit_date timestamp(0),
  begin_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  end_date timestamp(0),
  is_mat numeric,
  master_id numeric,
  oper_status numeric,
  sheet_code varchar(50),
  sheet_type numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE ct_activity_org (
  flow_id numeric,
  master_id numeric,
  org_id numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_activity_scale (
  flow_id numeric,
  master_id numeric,
  scale numeric,
  sup_id numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_mode_discount (
  discount numeric,
  flow_id numeric,
  full_amt numeric,
  mode_id numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_mode_item (
  amt numeric,
  brand_id numeric,
  flow_id numeric,
  item_id numeric,
  mode_id numeric,
  qty numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_mode_master (
  create_by numeric,
  create_date timestamp(0),
  mode_id numeric,
  mode_name varchar(200),
  mode_type numeric,
  sheet_code varchar(50),
  sheet_type numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (mode_id)
);
CREATE TABLE ct_mode_send (
  flow_id numeric,
  item_id numeric,
  mode_id numeric,
  send_qty numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ct_mode_special (
  flow_id numeric,
  item_id numeric,
  mode_id numeric,
  spec_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_announce_master (
  master_id numeric,
  sheet_code varchar(50) NOT NULL,
  sheet_type numeric NOT NULL,
  storage_id numeric,
  oper_status numeric DEFAULT 0,
  memo varchar(200),
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  audit_by numeric,
  audit_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE dt_announce_detail (
  flow_id numeric,
  order_id numeric NOT NULL,
  master_id numeric NOT NULL,
  item_id numeric NOT NULL,
  real_qty numeric DEFAULT 0,
  memo varchar(200),
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_announce_org (
  flow_id numeric,
  master_id numeric NOT NULL,
  org_id numeric NOT NULL,
  memo varchar(200),
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_announce_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE dt_diff_detail (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  in_org_id numeric,
  in_org_qty numeric,
  io_type numeric,
  item_id numeric,
  large_avg_cost numeric,
  large_orgi_price numeric,
  large_orgi_qty numeric,
  large_real_qty numeric,
  large_sale_price numeric,
  large_valid_price numeric,
  large_v_avg_cost numeric,
  master_id numeric,
  order_id numeric,
  order_qty numeric DEFAULT 0,
  orgi_price numeric,
  orgi_qty numeric,
  out_org_qty numeric,
  real_qty numeric,
  sale_price numeric,
  spec numeric,
  tax numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  v_avg_cost numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_diff_master (
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  d_org_id numeric,
  d_storage_id numeric,
  encrypt_code varchar(200),
  master_id numeric,
  oper_status numeric,
  order_amt numeric,
  org_id numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_qty numeric,
  sheet_type numeric,
  storage_id numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  voucher_id numeric,
  voucher_type numeric,
  work_status numeric DEFAULT 0,
  io_type numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE dt_diff_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE dt_generate_do_log (
  flow_id numeric,
  order_id numeric,
  master_id numeric NOT NULL,
  sheet_code varchar(50),
  voucher_id numeric,
  voucher_code varchar(50),
  memo varchar(200),
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_prepare_detail (
  avg_cost numeric,
  batch_code varchar(100),
  check_qty numeric NOT NULL DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric NOT NULL,
  large_avg_cost numeric,
  large_check_qty numeric NOT NULL DEFAULT 0,
  large_order_qty numeric NOT NULL DEFAULT 0,
  large_orgi_price numeric NOT NULL DEFAULT 0,
  large_orgi_qty numeric NOT NULL DEFAULT 0,
  large_real_qty numeric NOT NULL DEFAULT 0,
  large_sale_price numeric NOT NULL DEFAULT 0,
  large_send_qty numeric NOT NULL DEFAULT 0,
  large_trans_price numeric NOT NULL DEFAULT 0,
  large_trans_qty numeric NOT NULL DEFAULT 0,
  large_valid_price numeric NOT NULL DEFAULT 0,
  large_v_avg_cost numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  order_qty numeric NOT NULL DEFAULT 0,
  orgi_price numeric NOT NULL DEFAULT 0,
  orgi_qty numeric NOT NULL DEFAULT 0,
  org_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  parent_flow_id numeric,
  real_qty numeric NOT NULL DEFAULT 0,
  return_rate numeric,
  sale_price numeric NOT NULL DEFAULT 0,
  send_qty numeric NOT NULL DEFAULT 0,
  spec numeric DEFAULT 1,
  tax numeric,
  trans_price numeric NOT NULL DEFAULT 0,
  trans_qty numeric NOT NULL DEFAULT 0,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  valid_price numeric NOT NULL DEFAULT 0,
  v_avg_cost numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_prepare_do_rec (
  create_by numeric,
  create_date timestamp(0),
  do_master_id numeric NOT NULL,
  do_sheet_code varchar(50),
  flow_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  sheet_code varchar(50) NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_prepare_master (
  create_by numeric,
  create_date timestamp(0),
  is_build_pur numeric,
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  oper_status numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  storage_id numeric,
  trans_status numeric DEFAULT 0,
  update_by numeric,
  update_date timestamp(0),
  create_org numeric,
  io_type numeric,
  is_auto_build_pur numeric,
  audit_by numeric,
  audit_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE dt_prepare_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE dt_sheet_dc_dtl (
  create_by numeric,
  create_date timestamp(0),
  dc_master_id numeric NOT NULL,
  dc_sheet_code varchar(50),
  flow_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_sheet_detail (
  avg_cost numeric DEFAULT 0,
  batch_code varchar(100),
  before_modify_price numeric DEFAULT 0,
  before_modify_qty numeric DEFAULT 0,
  check_qty numeric DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_modify_price numeric DEFAULT 0,
  item_code varchar(200),
  item_id numeric NOT NULL,
  large_avg_cost numeric DEFAULT 0,
  large_check_qty numeric DEFAULT 0,
  large_order_qty numeric DEFAULT 0,
  large_orgi_price numeric DEFAULT 0,
  large_orgi_qty numeric DEFAULT 0,
  large_real_qty numeric DEFAULT 0,
  large_sale_price numeric DEFAULT 0,
  large_send_qty numeric DEFAULT 0,
  large_trans_price numeric DEFAULT 0,
  large_valid_price numeric DEFAULT 0,
  large_v_avg_cost numeric DEFAULT 0,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  order_qty numeric DEFAULT 0,
  orgi_price numeric DEFAULT 0,
  orgi_qty numeric DEFAULT 0,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  parent_flow_id numeric,
  place_id numeric,
  real_qty numeric DEFAULT 0,
  return_rate numeric DEFAULT 0,
  sale_price numeric DEFAULT 0,
  send_qty numeric DEFAULT 0,
  spec numeric DEFAULT 1,
  tax numeric DEFAULT 0,
  trans_price numeric DEFAULT 0,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  valid_price numeric DEFAULT 0,
  v_avg_cost numeric DEFAULT 0,
  PRIMARY KEY (flow_id)
);
CREATE TABLE dt_sheet_last_rec (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  org_id numeric,
  sale_price numeric,
  trans_price numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric
);
CREATE TABLE dt_sheet_master (
  audit_by numeric,
  audit_date timestamp(0),
  branch_code varchar(200),
  check_status numeric,
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  driver_by1 numeric,
  driver_by2 numeric,
  driver_cnt numeric,
  dt_status numeric,
  dt_type numeric,
  d_storage_id numeric,
  encrypt_code varchar(50),
  init_audit_date timestamp(0),
  init_audiy_by numeric,
  io_type numeric,
  is_lock numeric NOT NULL DEFAULT 0,
  is_send numeric NOT NULL DEFAULT 1,
  is_sync_sap numeric NOT NULL DEFAULT 0,
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric,
  orderman_id numeric,
  order_amt numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  pay_date timestamp(0),
  pay_way numeric,
  prepare_by1 numeric,
  prepare_by2 numeric,
  prepare_by3 numeric,
  prepare_by4 numeric,
  prepare_cnt numeric,
  print_num numeric,
  review_audit_date timestamp(0),
  review_audiy_by numeric,
  send_date timestamp(0),
  sheet_amt numeric,
  sheet_code varchar(50) NOT NULL,
  sheet_qty numeric,
  sheet_type numeric NOT NULL,
  storage_id numeric NOT NULL,
  sync_date timestamp(0),
  sync_sheet_code varchar(50),
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  voucher_code varchar(50),
  voucher_id numeric,
  voucher_type numeric,
  work_status numeric DEFAULT 0,
  is_replace numeric,
  org_id numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE dt_sheet_record (
  create_by numeric,
  detail_flow_id numeric,
  flow_id numeric,
  item_id numeric,
  large_real_qty numeric,
  master_id numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE dt_sheet_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE dt_sheet_voucher_dtl (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(50),
  voucher_id numeric,
  voucher_type numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE et_after_sales_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_code varchar(50),
  master_id numeric NOT NULL,
  order_id numeric,
  other1 varchar(100),
  real_price numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE et_after_sales_master (
  create_by numeric,
  create_date timestamp(0),
  master_id numeric,
  org_id numeric,
  other1 varchar(100) NOT NULL,
  sheet_amt numeric,
  sheet_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE et_product_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_code varchar(50),
  master_id numeric NOT NULL,
  order_id numeric,
  other1 varchar(100),
  qty numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE et_product_master (
  create_by numeric,
  create_date timestamp(0),
  master_id numeric,
  other1 varchar(100),
  pkg_bn varchar(200) NOT NULL,
  pkg_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE et_sales_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_code varchar(50),
  master_id numeric NOT NULL,
  order_id numeric,
  other1 varchar(100),
  real_price numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE et_sales_master (
  create_by numeric,
  create_date timestamp(0),
  master_id numeric,
  org_id numeric,
  other1 varchar(100) NOT NULL,
  sheet_amt numeric,
  sheet_date timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE fm_org_acct (
  acct_code varchar(200),
  acct_id numeric,
  acct_name varchar(200),
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  org_id numeric,
  other1 varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (acct_id)
);
-- Client-saved; the code names only FLOW_ID, the other columns are a plain account flow's.
CREATE TABLE ft_acct_org_flow (
  acct_id numeric,
  acct_type numeric,
  amt numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  memo varchar(200),
  org_id numeric,
  sheet_code varchar(50),
  sheet_master_id numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_charge_ch_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_charge_gx_detail (
  charge_amt numeric,
  charge_id numeric NOT NULL,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric,
  order_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_charge_gx_master (
  acct_type numeric,
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  is_advance numeric,
  master_id numeric,
  memo varchar(200),
  oper_status numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  voucher_id numeric,
  voucher_type numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_charge_gx_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_charge_in_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_charge_org_detail (
  charge_amt numeric DEFAULT 0,
  charge_id numeric NOT NULL,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_charge_org_master (
  acct_type numeric NOT NULL,
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  encrypt_code varchar(50),
  is_lock numeric NOT NULL DEFAULT 0,
  is_sync_sap numeric NOT NULL DEFAULT 0,
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric DEFAULT 0,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  pay_date timestamp(0),
  pay_way numeric,
  print_num numeric DEFAULT 0,
  sheet_amt numeric DEFAULT 0,
  sheet_code varchar(50) NOT NULL,
  sheet_type numeric NOT NULL,
  sync_date timestamp(0),
  sync_sheet_code varchar(50),
  target_id numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  work_status numeric DEFAULT 0,
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_charge_org_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
-- Client-saved, as ft_charge_gx_detail.
CREATE TABLE ft_charge_pf_detail (
  charge_amt numeric DEFAULT 0,
  charge_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric NOT NULL,
  order_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_charge_pf_master (
  acct_type numeric,
  audit_by numeric,
  audit_date timestamp(0),
  create_org numeric,
  master_id numeric,
  oper_status numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_charge_pf_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_org_vip_acct_detail (
  master_id numeric,
  pay_flow_id numeric,
  pay_flow_type numeric
);
CREATE TABLE ft_org_vip_acct_master (
  create_org numeric,
  master_id numeric,
  memo varchar(200),
  pay_date timestamp(0),
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_pay_ch_detail (
  master_id numeric,
  other_amt numeric,
  pay_flow_id numeric,
  real_amt numeric
);
CREATE TABLE ft_pay_ch_flow (
  already_amt numeric,
  flow_id numeric,
  last_pay_date timestamp(0),
  other_amt numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_pay_ch_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_pay_gx_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_advance numeric,
  master_id numeric,
  order_id numeric,
  other_amt numeric DEFAULT 0,
  pay_flow_id numeric,
  real_amt numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_pay_gx_flow (
  acct_date timestamp(0),
  acct_type numeric,
  already_amt numeric DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  last_pay_date timestamp(0),
  org_id numeric,
  other_amt numeric DEFAULT 0,
  pay_master_id numeric,
  pay_way numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_master_id numeric,
  sheet_type numeric,
  should_amt numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  voucher_id numeric
);
CREATE TABLE ft_pay_gx_master (
  acct_amt numeric,
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  is_advance numeric,
  master_id numeric,
  memo varchar(200),
  oper_status numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  voucher_id numeric,
  voucher_type numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_pay_gx_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_pay_org_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric,
  order_id numeric,
  other_amt numeric DEFAULT 0,
  pay_flow_id numeric,
  real_amt numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_pay_org_flow (
  acct_date timestamp(0),
  acct_type numeric,
  already_amt numeric DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  last_pay_date timestamp(0),
  memo varchar(200),
  org_id numeric,
  other_amt numeric DEFAULT 0,
  pay_master_id numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_master_id numeric,
  sheet_type numeric,
  should_amt numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
-- Client-saved, as ft_pay_gx_master: organisation payments (OP) and VIP settlements (VA).
CREATE TABLE ft_pay_org_master (
  acct_amt numeric DEFAULT 0,
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  master_id numeric,
  memo varchar(200),
  oper_status numeric DEFAULT 0,
  sheet_code varchar(50) NOT NULL,
  sheet_type numeric NOT NULL,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_pay_org_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ft_pay_pf_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric,
  order_id numeric,
  other_amt numeric DEFAULT 0,
  pay_flow_id numeric,
  real_amt numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ft_pay_pf_flow (
  acct_date timestamp(0),
  acct_type numeric,
  already_amt numeric DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  last_pay_date timestamp(0),
  org_id numeric,
  other_amt numeric DEFAULT 0,
  pay_master_id numeric,
  sheet_amt numeric,
  sheet_code varchar(200),
  sheet_master_id numeric,
  sheet_type numeric,
  should_amt numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  voucher_id numeric
);
-- Client-saved, as ft_pay_gx_master: customer payments (RP).
CREATE TABLE ft_pay_pf_master (
  acct_amt numeric DEFAULT 0,
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  master_id numeric,
  memo varchar(200),
  oper_status numeric DEFAULT 0,
  sheet_code varchar(50) NOT NULL,
  sheet_type numeric NOT NULL,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE ft_pay_pf_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE gm_api_config (
  config_id numeric,
  error_range numeric,
  is_sign numeric,
  key varchar(200),
  num1 numeric,
  secret varchar(200),
  status numeric,
  version varchar(200),
  PRIMARY KEY (config_id)
);
CREATE TABLE gm_api_err_log (
  create_by numeric,
  create_date timestamp(0),
  guid_code varchar(200),
  key varchar(200),
  log_code varchar(200),
  log_content varchar(2000),
  log_content_in bytea,
  log_content_out bytea,
  log_desc varchar(200),
  log_id numeric,
  log_type numeric,
  method_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE gm_api_log (
  create_by numeric,
  create_date timestamp(0),
  guid_code varchar(200),
  key varchar(200),
  log_code varchar(200),
  log_content bytea,
  log_desc varchar(200),
  log_id numeric,
  log_type numeric,
  method_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE gm_api_rec_log (
  create_by numeric,
  create_date timestamp(0),
  guid_code varchar(200),
  key varchar(200),
  log_id numeric,
  method_name varchar(200),
  oper_param varchar(2000),
  oper_sql varchar(2000),
  oper_type varchar(20),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE gm_api_task (
  class_name varchar(200),
  is_rec_log numeric,
  last_sync_time timestamp(0),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  status numeric,
  task_code varchar(200),
  task_id numeric,
  PRIMARY KEY (task_id)
);
CREATE TABLE gm_api_task_log (
  create_by numeric,
  create_date timestamp(0),
  guid_code varchar(200),
  key varchar(200),
  log_code varchar(200),
  log_id numeric,
  log_message varchar(2000),
  oper_date timestamp(0),
  start_date timestamp(0),
  task_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE gm_douyin_acct (
  acct_id numeric,
  app_key varchar(200),
  app_secret varchar(200),
  brand_id numeric,
  num1 numeric,
  other1 varchar(200),
  status numeric,
  PRIMARY KEY (acct_id)
);
CREATE TABLE gm_douyin_online_org (
  org_id numeric,
  plat_shop_id numeric
);
CREATE TABLE gm_elm_acct (
  access_token varchar(50),
  access_token_timeout varchar(50),
  app_id varchar(50) NOT NULL,
  app_secret varchar(50) NOT NULL,
  brand_id numeric,
  code varchar(50),
  create_by numeric,
  create_date timestamp(0),
  elm_id numeric,
  elm_name varchar(100) NOT NULL,
  expires_in numeric,
  memo varchar(200),
  refresh_token varchar(50),
  refresh_token_timeout varchar(50),
  status numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (elm_id)
);
CREATE TABLE gm_elm_online_item (
  item_id numeric,
  status numeric
);
CREATE TABLE gm_elm_online_org (
  num1 numeric,
  org_id numeric,
  other1 varchar(200),
  other2 varchar(200),
  other4 varchar(200),
  status numeric
);
CREATE TABLE gm_elm_org_item_set (
  create_by numeric,
  create_date timestamp(0),
  item_id numeric,
  org_id numeric,
  set_id numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE gm_elm_org_item_stock (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  flow_type numeric,
  item_code varchar(200),
  org_code varchar(200),
  stock_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
-- The desktop client's import templates, written by the SQL it sends to UploadFiles.
CREATE TABLE gm_import_template (
  file_content bytea,
  template_code varchar(50),
  template_id numeric,
  template_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (template_id)
);
CREATE TABLE gm_mt_acct (
  app_id varchar(200),
  app_secret varchar(200),
  brand_id numeric,
  status numeric
);
CREATE TABLE gm_mt_online_item (
  create_by numeric,
  create_date timestamp(0),
  item_id numeric NOT NULL,
  map_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  status numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (map_id)
);
CREATE TABLE gm_mt_online_org (
  create_by numeric,
  create_date timestamp(0),
  map_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  org_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  other4 varchar(100),
  status numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (map_id)
);
CREATE TABLE gm_mt_org_item_set (
  create_by numeric,
  create_date timestamp(0),
  item_id numeric,
  org_id numeric,
  set_id numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE gm_mt_org_item_stock (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  flow_type numeric,
  item_code varchar(200),
  org_code varchar(200),
  stock_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE gm_org (
  brand_id numeric,
  org_code varchar(200),
  org_id numeric,
  org_name varchar(200),
  org_rank numeric,
  org_region numeric,
  org_status numeric,
  org_type numeric,
  other1 varchar(200),
  parent_org_id numeric,
  PRIMARY KEY (org_id)
);
CREATE TABLE gm_pay_account (
  acct_code varchar(200),
  acct_id numeric,
  acct_name varchar(200),
  acct_type numeric,
  auth_key varchar(200),
  cal_service varchar(200),
  crt_service varchar(200),
  oth_service varchar(200),
  partner varchar(200),
  qry_service varchar(200),
  ret_service varchar(200),
  seller_email varchar(200),
  status numeric,
  subject varchar(200),
  PRIMARY KEY (acct_id)
);
CREATE TABLE gm_pos_sync_sap_log (
  create_by numeric,
  create_date timestamp(0),
  log_id numeric,
  remark varchar(200),
  sheet_code varchar(200),
  sheet_type numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE gm_role (
  memo varchar(200),
  role_code varchar(50),
  role_id numeric,
  role_name varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (role_id)
);
CREATE TABLE gm_sys_dic (
  dic_code varchar(50),
  dic_type numeric
);
CREATE TABLE gm_user (
  create_by numeric,
  create_date timestamp(0),
  filter varchar(200),
  last_login_time timestamp(0),
  memo varchar(200),
  org_id numeric,
  password varchar(200),
  pos_password varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  user_code varchar(200),
  user_id numeric,
  user_name varchar(200),
  PRIMARY KEY (user_id)
);
CREATE TABLE gr_api_config_task (
  config_id numeric,
  is_check numeric,
  task_id numeric,
  PRIMARY KEY (config_id, task_id)
);
CREATE TABLE gr_org_pay_acct (
  acct_id numeric,
  acct_type numeric,
  is_check numeric,
  org_id numeric
);
CREATE TABLE gr_role_menu (
  map_id numeric,
  menu_id numeric,
  purview varchar(200),
  role_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (map_id)
);
CREATE TABLE gr_user_brand (
  brand_id numeric,
  create_by numeric,
  create_date timestamp(0),
  is_check numeric,
  map_id numeric,
  update_by numeric,
  update_date timestamp(0),
  user_id numeric
);
CREATE TABLE gr_user_org (
  create_by numeric,
  create_date timestamp(0),
  is_check numeric,
  map_id numeric,
  org_id numeric,
  update_by numeric,
  update_date timestamp(0),
  user_id numeric
);
CREATE TABLE hm_employee (
  emp_code varchar(200),
  emp_id numeric,
  emp_status numeric,
  org_id numeric,
  PRIMARY KEY (emp_id)
);
CREATE TABLE hm_employee_attribute (
  attri_code varchar(200),
  attri_id numeric
);
CREATE TABLE hr_emp_attri (
  attri_id numeric,
  emp_id numeric
);
CREATE TABLE it_bat_flow (
  acct_by numeric,
  acct_date timestamp(0),
  acct_price numeric,
  acct_status numeric,
  adjust_price numeric,
  adjust_qty numeric,
  bat_flow_id numeric,
  bat_id numeric,
  bat_stock_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  d_storage_id numeric,
  flow_id numeric,
  io_type numeric,
  item_id numeric,
  master_id numeric,
  memo varchar(200),
  oper_by numeric,
  oper_date timestamp(0),
  place_id varchar(100),
  pre_route_qty numeric,
  pre_stock_qty numeric,
  price numeric,
  purchase_tax numeric,
  real_qty numeric,
  return_rate numeric,
  return_type numeric,
  sales_tax numeric,
  sale_price numeric,
  sale_way numeric,
  sheet_code varchar(50),
  sheet_type numeric,
  spec numeric,
  storage_id numeric,
  sup_id numeric,
  sup_rate numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_bat_item (
  acct_by numeric,
  acct_date timestamp(0),
  acct_price numeric,
  acct_status numeric,
  bat_code varchar(100),
  bat_flow_id numeric,
  bat_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  item_id numeric,
  make_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  sheet_code varchar(50),
  sheet_type numeric,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  valid_price numeric
);
CREATE TABLE it_bat_stock (
  bat_flow_id numeric,
  bat_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  item_id numeric,
  last_use_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  parent_bat_id numeric,
  real_route_qty numeric,
  real_stock_qty numeric,
  sheet_code varchar(50),
  sheet_type numeric,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  use_order numeric,
  use_route_qty numeric,
  use_stock_qty numeric
);
CREATE TABLE it_check_bak (
  avg_cost numeric,
  check_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  memo varchar(200),
  num1 numeric,
  purchase_tax numeric,
  route_qty numeric,
  sales_tax numeric,
  sale_price numeric,
  spec numeric,
  stock_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_check_bak_record (
  avg_cost numeric,
  check_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  flow_id_bak numeric,
  item_id numeric,
  memo varchar(200),
  purchase_tax numeric,
  record_by numeric,
  record_date timestamp(0),
  route_qty numeric,
  sales_tax numeric,
  sale_price numeric,
  spec numeric,
  stock_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_check_bat_sum (
  acct_price numeric,
  auto_bat numeric,
  bat_code varchar(100),
  bat_id numeric,
  bat_stock_id numeric,
  check_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  io_type numeric,
  item_id numeric,
  make_date timestamp(0),
  memo varchar(200),
  order_id numeric,
  parent_bat_id numeric,
  parent_flow_id numeric,
  real_qty numeric,
  send_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  use_order numeric,
  valid_date timestamp(0),
  valid_price numeric
);
CREATE TABLE it_check_cate (
  cate_id numeric,
  check_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_check_detail (
  check_qty numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  master_id numeric,
  order_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_check_init (
  acct_by numeric,
  acct_date timestamp(0),
  acct_status numeric,
  audit_by numeric,
  audit_date timestamp(0),
  check_code varchar(200),
  check_id numeric,
  check_range numeric,
  delete_by numeric,
  delete_date timestamp(0),
  num1 numeric,
  oper_status numeric,
  save_by numeric,
  save_date timestamp(0),
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (check_id)
);
CREATE TABLE it_check_init_status_log (
  check_id numeric,
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_check_master (
  audit_by numeric,
  audit_date timestamp(0),
  check_id numeric,
  delete_by numeric,
  delete_date timestamp(0),
  master_id numeric,
  oper_status numeric,
  save_by numeric,
  save_date timestamp(0),
  sheet_code varchar(50),
  sheet_type numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE it_check_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric,
  master_id numeric,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_check_sum (
  avg_cost numeric,
  check_id numeric,
  check_qty numeric,
  cost_price numeric,
  create_by numeric,
  create_date timestamp(0),
  differ_qty numeric,
  flow_id numeric,
  is_process numeric,
  item_id numeric,
  large_avg_cost numeric,
  num1 numeric,
  place_id numeric,
  promo_price numeric,
  purchase_tax numeric,
  rest_price numeric,
  return_rate numeric,
  return_type numeric,
  route_qty numeric,
  sales_tax numeric,
  sale_price numeric,
  spec numeric,
  stock_qty numeric,
  sup_id numeric,
  sup_rate numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_flow (
  adjust_price numeric,
  adjust_qty numeric,
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  d_storage_id numeric,
  flow_id numeric,
  io_type numeric,
  is_mat numeric,
  item_flow_id numeric,
  item_id numeric,
  large_adjust_price numeric,
  large_adjust_qty numeric,
  large_avg_cost numeric,
  large_pre_route_qty numeric,
  large_pre_stock_qty numeric,
  large_price numeric,
  large_real_qty numeric,
  large_r_avg_cost numeric,
  master_id numeric,
  mat_price numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  oper_by numeric,
  oper_date timestamp(0),
  pay_date timestamp(0),
  place_id numeric,
  pre_route_qty numeric,
  pre_stock_qty numeric,
  price numeric,
  purchase_tax numeric,
  real_qty numeric,
  return_rate numeric,
  return_type numeric,
  r_avg_cost numeric,
  sales_tax numeric,
  sale_price numeric,
  sale_way numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  spec numeric,
  storage_id numeric,
  sup_id numeric,
  sup_rate numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_item_store_detail (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  large_avg_cost numeric,
  large_order_qty numeric DEFAULT 0,
  large_real_qty numeric,
  large_valid_price numeric,
  master_id numeric,
  order_id numeric,
  order_qty numeric DEFAULT 0,
  parent_flow_id numeric,
  real_qty numeric,
  spec numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_item_store_master (
  audit_by numeric,
  audit_date timestamp(0),
  io_type numeric,
  master_id numeric,
  oper_status numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  storage_id numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_id numeric,
  work_status numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE it_item_store_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_price_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  master_id numeric,
  new_cost_price numeric,
  old_cost_price numeric,
  order_id numeric,
  route_qty numeric,
  stock_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_price_master (
  audit_by numeric,
  audit_date timestamp(0),
  delete_by numeric,
  delete_date timestamp(0),
  master_id numeric,
  oper_status numeric,
  save_by numeric,
  save_date timestamp(0),
  sheet_code varchar(200),
  sheet_type numeric,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE it_price_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric,
  master_id numeric,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_sheet_bat_detail (
  acct_price numeric,
  auto_bat numeric,
  bat_code varchar(100),
  bat_id numeric,
  bat_stock_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  io_type numeric,
  item_id numeric,
  make_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  order_id numeric,
  parent_bat_id numeric,
  parent_flow_id numeric,
  real_qty numeric,
  send_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  use_order numeric,
  valid_date timestamp(0),
  valid_price numeric
);
CREATE TABLE it_sheet_detail (
  acct_price numeric NOT NULL,
  avg_cost numeric NOT NULL,
  batch_code varchar(100),
  check_qty numeric NOT NULL,
  create_by numeric NOT NULL,
  create_date timestamp(0) NOT NULL,
  flow_id numeric,
  item_id numeric NOT NULL,
  large_acct_price numeric NOT NULL,
  large_avg_cost numeric NOT NULL,
  large_check_qty numeric NOT NULL,
  large_order_qty numeric NOT NULL,
  large_orgi_price numeric NOT NULL,
  large_orgi_qty numeric NOT NULL,
  large_real_qty numeric NOT NULL,
  large_sale_price numeric NOT NULL,
  large_send_qty numeric NOT NULL,
  large_valid_price numeric NOT NULL,
  large_v_avg_cost numeric NOT NULL,
  make_date timestamp(0),
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  order_qty numeric NOT NULL,
  orgi_price numeric NOT NULL,
  orgi_qty numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  parent_flow_id numeric,
  place_id numeric,
  price_type numeric NOT NULL,
  purchase_tax numeric NOT NULL,
  real_qty numeric NOT NULL,
  return_rate numeric NOT NULL,
  return_type numeric NOT NULL,
  sales_tax numeric NOT NULL,
  sale_price numeric NOT NULL,
  send_qty numeric NOT NULL,
  spec numeric NOT NULL,
  sup_id numeric NOT NULL,
  sup_rate numeric NOT NULL,
  update_by numeric NOT NULL,
  update_date timestamp(0) NOT NULL,
  valid_date timestamp(0),
  valid_price numeric NOT NULL,
  v_avg_cost numeric NOT NULL,
  PRIMARY KEY (flow_id)
);
CREATE TABLE it_sheet_master (
  acct_amt numeric NOT NULL,
  acct_by numeric,
  acct_date timestamp(0),
  acct_status numeric NOT NULL,
  audit_by numeric,
  audit_date timestamp(0),
  check_status numeric NOT NULL,
  create_by numeric NOT NULL,
  create_date timestamp(0) NOT NULL,
  create_org numeric NOT NULL,
  delete_by numeric,
  delete_date timestamp(0),
  d_storage_id numeric,
  encrypt_code varchar(50),
  io_type numeric,
  is_lock numeric NOT NULL,
  is_sync_sap numeric NOT NULL,
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric NOT NULL,
  orderman_id numeric,
  order_amt numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  pay_date timestamp(0),
  pay_way numeric,
  print_num numeric NOT NULL,
  save_by numeric NOT NULL,
  save_date timestamp(0) NOT NULL,
  sheet_amt numeric NOT NULL,
  sheet_code varchar(50) NOT NULL,
  sheet_qty numeric NOT NULL,
  sheet_type numeric NOT NULL,
  storage_id numeric NOT NULL,
  sync_date timestamp(0),
  sync_sheet_code varchar(50),
  target_id numeric,
  update_by numeric NOT NULL,
  update_date timestamp(0) NOT NULL,
  valid_date timestamp(0),
  voucher_code varchar(50),
  voucher_id numeric,
  voucher_type numeric,
  work_status numeric NOT NULL,
  PRIMARY KEY (master_id)
);
CREATE TABLE it_sheet_record (
  create_by numeric,
  detail_flow_id numeric,
  flow_id numeric,
  item_id numeric,
  large_real_qty numeric,
  master_id numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_sheet_status_log (
  create_by numeric NOT NULL,
  create_date timestamp(0) NOT NULL,
  end_oper_status numeric NOT NULL,
  log_id numeric,
  log_type numeric NOT NULL,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  start_oper_status numeric NOT NULL,
  update_by numeric NOT NULL,
  update_date timestamp(0) NOT NULL,
  PRIMARY KEY (log_id)
);
CREATE TABLE it_stock (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  in_price numeric,
  item_id numeric,
  large_avg_cost numeric,
  large_in_price numeric,
  large_real_qty numeric,
  large_route_qty numeric,
  large_stock_qty numeric DEFAULT 0,
  real_qty numeric,
  route_qty numeric,
  stock_qty numeric DEFAULT 0,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_store_stock (
  avg_cost numeric,
  create_by numeric,
  flow_id numeric,
  item_id numeric,
  large_avg_cost numeric,
  large_stock_qty numeric,
  stock_qty numeric,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_trans (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  in_price numeric,
  item_id numeric,
  org_id numeric,
  real_qty numeric,
  sale_price numeric,
  stand_price numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE it_trans_flow (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  io_type numeric,
  item_flow_id numeric,
  item_id numeric,
  master_id numeric,
  memo varchar(200),
  org_id numeric,
  real_qty numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(200),
  v_org_id numeric
);
CREATE TABLE jm_acct_level (
  level_code varchar(200),
  level_id numeric,
  PRIMARY KEY (level_id)
);
CREATE TABLE jm_org_rank (
  level_id numeric,
  rank_code varchar(200),
  rank_id numeric,
  rate numeric,
  PRIMARY KEY (rank_id)
);
CREATE TABLE jm_sup_rank (
  rank_code varchar(200),
  rank_id numeric,
  PRIMARY KEY (rank_id)
);
CREATE TABLE jt_org_price (
  create_by numeric,
  flow_id numeric,
  item_id numeric,
  org_id numeric,
  sale_price numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE jt_price_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  master_id numeric,
  new_in_price numeric,
  new_sale_price numeric,
  new_stand_price numeric,
  new_trans_price numeric,
  new_vip_price numeric,
  new_vip_price1 numeric,
  new_vip_price5 numeric,
  order_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE jt_price_master (
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  delete_by numeric,
  delete_date timestamp(0),
  is_valid numeric,
  master_id numeric,
  memo varchar(200),
  oper_status numeric,
  save_by numeric,
  save_date timestamp(0),
  sheet_code varchar(50),
  sheet_type numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE jt_price_org (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric,
  org_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE jt_price_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lm_dy_rel_shop_set (
  create_by numeric,
  create_date timestamp(0),
  memo varchar(200),
  set_id numeric,
  status numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  use_org_id numeric NOT NULL,
  verif_org_id numeric NOT NULL,
  PRIMARY KEY (set_id)
);
CREATE TABLE lm_gift_cate (
  acct_amt numeric,
  cust_pay_amt numeric,
  gift_amt numeric,
  gift_id numeric,
  gift_type numeric,
  limit_amt numeric,
  real_amt numeric,
  valid_day numeric
);
CREATE TABLE lm_gift_info (
  acct_amt numeric,
  acct_org_id numeric,
  acct_status numeric,
  begin_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  cust_pay_amt numeric,
  end_date timestamp(0),
  gift_amt numeric,
  gift_code varchar(200),
  gift_id numeric,
  gift_type numeric,
  limit_amt numeric,
  memo varchar(200),
  pay_by numeric,
  pay_date timestamp(0),
  pay_org numeric,
  pos_id numeric,
  real_amt numeric,
  sale_card_id numeric,
  sale_sheet_code varchar(200),
  send_org numeric,
  sheet_code varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0),
  use_desc varchar(200),
  PRIMARY KEY (gift_id)
);
CREATE TABLE lm_gift_limit (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  gift_id numeric,
  limit_type numeric,
  limit_value numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lm_gift_type_limit (
  gift_id numeric,
  limit_type numeric,
  limit_value numeric
);
CREATE TABLE lm_pos_info (
  create_date timestamp(0),
  pos_id numeric,
  status numeric,
  storage_id numeric,
  PRIMARY KEY (pos_id)
);
CREATE TABLE ltd_pos_pay_flow (
  sheet_code varchar(200)
);
CREATE TABLE ltd_pos_sale_flow (
  sheet_code varchar(200)
);
CREATE TABLE lt_alipay_flow (
  acct_id numeric,
  buyer_logon_id numeric,
  buyer_user_id numeric,
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  dynamic_id numeric,
  flow_id numeric,
  io_type numeric,
  memo varchar(200),
  oper_desc varchar(200),
  oper_type numeric,
  org_id numeric,
  out_trade_no varchar(200),
  pay_type numeric,
  seller_logon_id numeric,
  seller_user_id numeric,
  send_pay_date timestamp(0),
  sheet_code varchar(200),
  storage_id numeric,
  trade_no varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_deposit_org_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  oper_date timestamp(0),
  order_id numeric,
  real_amt numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_deposit_org_flow (
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  last_master_id numeric,
  last_pay_date timestamp(0),
  oper_date timestamp(0),
  real_amt numeric,
  sheet_code varchar(200),
  sheet_master_id numeric,
  sheet_type numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_deposit_org_master (
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  oper_status numeric NOT NULL,
  real_amt numeric,
  sheet_code varchar(50) NOT NULL,
  sheet_type numeric NOT NULL,
  target_id numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id)
);
CREATE TABLE lt_deposit_org_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_online_pay_rec (
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  memo varchar(200),
  org_id numeric,
  out_trade_no varchar(200),
  pay_code varchar(200),
  pay_status numeric,
  pay_way numeric,
  pos_id numeric
);
CREATE TABLE lt_online_pay_rec_bak (
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  flow_id numeric,
  memo varchar(200),
  org_id numeric,
  out_trade_no varchar(200),
  pay_code varchar(200),
  pay_status numeric,
  pay_way numeric,
  pos_id numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_pos_bat_proc_rec (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_offline numeric,
  sale_flow_id numeric,
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_pos_deposit_flow (
  create_by numeric,
  create_date timestamp(0),
  cust_name varchar(100),
  cust_phone varchar(50),
  deposit_amt numeric NOT NULL,
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  memo varchar(200),
  pay_date timestamp(0),
  pay_sheet_code varchar(50),
  pos_id numeric,
  sheet_code varchar(50) NOT NULL,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_offline_pay_flow (
  encrypt_code varchar(50),
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  pay_amt numeric,
  pay_way numeric NOT NULL,
  pos_id numeric NOT NULL,
  sale_amt numeric,
  sale_way numeric NOT NULL,
  sheet_code varchar(50) NOT NULL,
  storage_id numeric NOT NULL,
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_offline_proc_rec (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  offline_code varchar(200),
  sheet_code varchar(200),
  status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_pos_offline_prom_flow (
  flow_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  pre_amt numeric,
  pre_way numeric,
  sheet_code varchar(50) NOT NULL,
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_offline_sale_flow (
  encrypt_code varchar(50),
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  item_id numeric NOT NULL,
  num2 numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  pos_id numeric NOT NULL,
  real_qty numeric,
  sale_way numeric NOT NULL,
  storage_id numeric NOT NULL,
  valid_price numeric,
  place_id numeric,
  purchase_tax numeric,
  return_rate numeric,
  return_type numeric,
  sales_tax numeric,
  sheet_code varchar(50) NOT NULL,
  spec numeric,
  sup_id numeric,
  sup_rate numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_offline_split_flow (
  flow_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  offline_code varchar(50),
  order_id numeric,
  sheet_code varchar(50) NOT NULL,
  split_amt numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_pay_flow (
  coin_id numeric,
  create_by numeric,
  create_date timestamp(0),
  currency_check_amt numeric,
  currency_id numeric,
  currency_pay_amt numeric,
  currency_rate numeric,
  currency_sale_amt numeric,
  currency_tax numeric,
  encrypt_code varchar(50),
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  is_invoice numeric,
  is_point numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  num4 numeric,
  num5 numeric,
  num6 numeric,
  num7 numeric,
  num8 numeric,
  num9 numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  other4 varchar(100),
  other5 varchar(100),
  other6 varchar(100),
  other7 varchar(100),
  other8 varchar(200),
  other9 varchar(100),
  pay_amt numeric,
  pay_card_id numeric,
  pay_card_rank numeric,
  pay_code varchar(50),
  pay_point numeric,
  pay_way numeric NOT NULL,
  pos_id numeric NOT NULL,
  prom_activity numeric,
  prom_desc varchar(200),
  prom_mode numeric,
  prom_type numeric,
  sale_amt numeric,
  sale_card_id numeric,
  sale_card_rank numeric,
  sale_id numeric,
  sale_point numeric,
  sale_way numeric NOT NULL,
  sheet_code varchar(50) NOT NULL,
  storage_id numeric NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(50),
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_prom_flow (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  disc_rate numeric,
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  is_mat numeric,
  item_id numeric,
  mat_price numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  orgi_price numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  pre_amt numeric,
  pre_way numeric,
  prom_activity numeric,
  prom_desc varchar(200),
  prom_mode numeric,
  prom_type numeric,
  real_price numeric,
  real_qty numeric,
  sheet_code varchar(50) NOT NULL,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_prom_ret_flow (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  disc_rate numeric,
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  is_mat numeric,
  item_id numeric,
  mat_price numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  offline_code varchar(200),
  order_id numeric,
  orgi_price numeric,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  pre_amt numeric,
  pre_way numeric,
  prom_activity numeric,
  prom_desc varchar(200),
  prom_mode numeric,
  prom_type numeric,
  real_price numeric,
  real_qty numeric,
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric
);
CREATE TABLE lt_pos_sale_flow (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  currency_id numeric,
  currency_orgi_price numeric,
  currency_rate numeric,
  currency_real_price numeric,
  currency_tax numeric,
  currency_valid_price numeric,
  dyna_cost numeric,
  encrypt_code varchar(50),
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  is_mat numeric,
  item_id numeric NOT NULL,
  mat_price numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  num4 numeric,
  num5 numeric,
  num6 numeric,
  num7 numeric,
  num8 numeric,
  num9 numeric,
  offline_code varchar(50),
  order_id numeric NOT NULL,
  order_qty numeric,
  orgi_price numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  other4 varchar(100),
  other5 varchar(100),
  other6 varchar(100),
  other7 varchar(100),
  other8 varchar(100),
  other9 varchar(100),
  parent_flow_id numeric,
  place_id numeric,
  pos_id numeric NOT NULL,
  pre_amt numeric,
  pre_way numeric,
  prom_activity numeric,
  prom_desc varchar(200),
  prom_mode numeric,
  prom_type numeric,
  purchase_tax numeric,
  real_qty numeric,
  return_rate numeric,
  return_type numeric,
  sales_tax numeric,
  sale_card_id numeric,
  sale_id numeric,
  sale_way numeric NOT NULL,
  sheet_code varchar(50) NOT NULL,
  spec numeric,
  storage_id numeric NOT NULL,
  sup_id numeric,
  sup_rate numeric,
  tax numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_split_flow (
  cate_id numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_by numeric,
  flow_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  memo varchar(200),
  order_id numeric,
  sheet_code varchar(50) NOT NULL,
  split_amt numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE lt_pos_sync_sap (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_sync_sap numeric,
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_umspay_flow (
  acct_id numeric,
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  dev_info varchar(200),
  flow_id numeric,
  io_type numeric,
  memo varchar(200),
  oper_desc varchar(200),
  oper_type numeric,
  order_id varchar(200),
  org_id numeric,
  other2 varchar(200),
  other3 varchar(200),
  other5 varchar(200),
  other6 varchar(200),
  other7 varchar(200),
  other8 varchar(200),
  out_trade_no varchar(200),
  pay_type numeric,
  ref_no varchar(200),
  sheet_code varchar(200),
  storage_id numeric,
  third_party_name varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE lt_weixinpay_flow (
  acct_id numeric,
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  flow_id numeric,
  io_type numeric,
  is_subscribe numeric,
  memo varchar(200),
  open_id numeric,
  oper_desc varchar(200),
  oper_type numeric,
  org_id numeric,
  out_trade_no varchar(200),
  pay_type numeric,
  sheet_code varchar(200),
  storage_id numeric,
  time_end numeric,
  transaction_id numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE ot_elmordern_detail (
  baidu_product_id varchar(50),
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_bartering numeric,
  is_gift numeric,
  item_id numeric NOT NULL,
  large_real_qty numeric,
  large_valid_price numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  order_id numeric NOT NULL,
  parent_flow_id numeric,
  pay_amt numeric,
  real_price numeric,
  real_qty numeric,
  sale_qty numeric,
  status numeric,
  sub_biz_order_id varchar(50),
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ot_elmordern_master (
  addition_reason varchar(200),
  apply_time timestamp(0),
  atshop_time timestamp(0),
  baidu_shop_id varchar(50),
  business_type numeric,
  cancel_by varchar(50),
  cancel_reason varchar(200),
  cancel_time timestamp(0),
  cancel_type numeric,
  cold_box_fee numeric,
  commission numeric,
  confirm_time timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_time timestamp(0),
  delivery_party numeric,
  delivery_phone varchar(50),
  delivery_status numeric,
  delivery_time timestamp(0),
  discount_fee numeric,
  finished_time timestamp(0),
  has_remind numeric,
  invoice_title varchar(200),
  io_type numeric,
  is_lock numeric NOT NULL,
  is_refund_all numeric,
  is_return_goods numeric,
  latest_send_time timestamp(0),
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(500),
  msg_type numeric,
  need_invoice numeric,
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric,
  order_from numeric,
  order_id varchar(50) NOT NULL,
  orgi_order_id varchar(50),
  org_code varchar(50),
  org_id numeric NOT NULL,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  package_fee numeric,
  partrefund_status numeric,
  pay_status numeric,
  pay_type numeric,
  photos varchar(500),
  pickup_time timestamp(0),
  pick_up_code varchar(50),
  platform_delivery_fee numeric,
  refund_fee numeric,
  refund_reason_type numeric,
  refund_status numeric,
  refund_type numeric,
  refund_user_type numeric,
  refund_way numeric,
  refuse_reason varchar(200),
  remind_replay varchar(200),
  remind_time timestamp(0),
  responsible_party numeric,
  sale_code varchar(50),
  sale_id numeric,
  send_fee numeric,
  send_time timestamp(0),
  sheet_amt numeric,
  sheet_code varchar(50) NOT NULL,
  sheet_qty numeric,
  sheet_type numeric NOT NULL,
  shop_delivery_fee numeric,
  shop_fee numeric,
  taxer_id varchar(200),
  total_fee numeric,
  total_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  user_address varchar(500),
  user_city varchar(50),
  user_district varchar(50),
  user_fee numeric,
  user_gender varchar(50),
  user_name varchar(500),
  user_phone varchar(50),
  user_province varchar(50),
  voucher_code varchar(50),
  voucher_id numeric,
  work_status numeric,
  PRIMARY KEY (master_id),
  UNIQUE (order_id, sheet_type)
);
CREATE TABLE ot_elmordern_pick (
  confirm_status numeric NOT NULL,
  confirm_time timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id varchar(50) NOT NULL,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  pick_status numeric NOT NULL,
  pick_time timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ot_elmorder_master (
  order_id numeric
);
CREATE TABLE ot_elmorder_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE ot_elmplat_master (
  app_id varchar(200),
  create_by numeric,
  create_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_by numeric,
  oper_date timestamp(0),
  oper_status numeric NOT NULL,
  order_id varchar(50) NOT NULL,
  order_status numeric,
  order_type varchar(4000),
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  platform_shop_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (master_id),
  UNIQUE (order_id)
);
CREATE TABLE ot_elmplat_service_err_log (
  create_by numeric,
  create_date timestamp(0),
  guid_code varchar(100) NOT NULL,
  log_code varchar(100),
  log_content varchar(4000),
  log_desc varchar(200),
  log_id numeric,
  log_type numeric NOT NULL,
  memo varchar(200),
  method_name varchar(100) NOT NULL,
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  sheet_code varchar(50),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE ot_elmplat_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_desc varchar(500),
  log_id numeric,
  log_type numeric NOT NULL,
  master_id numeric NOT NULL,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE ot_mtordern_detail (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  is_bartering numeric,
  is_gift numeric,
  item_id numeric NOT NULL,
  large_real_qty numeric,
  large_valid_price numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  order_id numeric NOT NULL,
  parent_flow_id numeric,
  pay_amt numeric,
  plat_product_id varchar(50),
  real_price numeric,
  real_qty numeric,
  sale_qty numeric,
  sku_id varchar(50),
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE ot_mtordern_master (
  apply_time timestamp(0),
  app_poi_code varchar(50),
  backup_recipient_phone varchar(100),
  cancel_by varchar(50),
  caution varchar(500),
  create_by numeric,
  create_date timestamp(0),
  ctime timestamp(0),
  day_seq varchar(50),
  delivery_time timestamp(0),
  estimate_arrival_time timestamp(0),
  expresscompany varchar(200),
  expressnumber varchar(50),
  has_invoiced numeric,
  has_remind numeric,
  incmp_code numeric,
  incmp_modules varchar(200),
  invoice_title varchar(200),
  io_type numeric NOT NULL,
  is_appeal numeric,
  is_can_return_goods numeric,
  is_lock numeric NOT NULL,
  is_part_refund numeric,
  is_pre_order numeric,
  is_pre_sale_order numeric,
  is_return_goods numeric,
  lock_by numeric,
  lock_date timestamp(0),
  logistics_code varchar(50),
  logistics_fee numeric,
  logistics_status numeric,
  master_id numeric,
  memo varchar(500),
  mt_charge numeric,
  notify_type varchar(50),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric,
  op_user_type varchar(50),
  order_cancel_time timestamp(0),
  order_completed_time timestamp(0),
  order_confirm_time timestamp(0),
  order_id varchar(50) NOT NULL,
  order_phone_number varchar(50),
  order_receive_time timestamp(0),
  order_send_time timestamp(0),
  order_tag_list numeric,
  orgi_order_id varchar(50),
  org_code varchar(50),
  org_id numeric NOT NULL,
  original_price numeric,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  package_bag_money_yuan numeric,
  pay_type numeric,
  photos varchar(500),
  pick_type numeric,
  poi_charge numeric,
  poi_receive numeric,
  poi_share_fee numeric,
  reason varchar(200),
  reason_code varchar(50),
  recipient_address varchar(500),
  recipient_name varchar(500),
  recipient_phone varchar(50),
  refund_fee numeric,
  refund_remarks varchar(200),
  refund_status varchar(50),
  refund_type numeric,
  remind_replay varchar(200),
  remind_time timestamp(0),
  res_type numeric,
  return_goods_status varchar(50),
  sale_code varchar(50),
  sale_id numeric,
  scan_deliver_flag numeric,
  scan_deliver_qr_content varchar(500),
  service_type varchar(50),
  sheet_amt numeric,
  sheet_code varchar(50) NOT NULL,
  sheet_qty numeric,
  sheet_type numeric NOT NULL,
  shipper_name varchar(50),
  shipper_phone varchar(50),
  shipping_fee numeric,
  status numeric,
  taxpayer_id varchar(200),
  tip_times numeric,
  total numeric,
  total_qty numeric,
  total_weight numeric,
  update_by numeric,
  update_date timestamp(0),
  utime timestamp(0),
  vm_order_id_view varchar(50),
  vm_poi_address varchar(200),
  vm_poi_name varchar(500),
  vm_poi_phone varchar(50),
  voucher_code varchar(50),
  voucher_id numeric,
  work_status numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE ot_mtordern_pick (
  confirm_status numeric NOT NULL,
  confirm_time timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id varchar(50) NOT NULL,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  pick_status numeric NOT NULL,
  pick_time timestamp(0),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE ot_mtordern_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_desc varchar(500),
  log_id numeric,
  log_type numeric NOT NULL,
  master_id numeric NOT NULL,
  memo varchar(200),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE ot_mtorder_master (
  order_id numeric
);
CREATE TABLE ot_order_sale_relate (
  create_by numeric,
  create_date timestamp(0),
  discount_amt numeric,
  flow_id numeric,
  memo varchar(200),
  order_id varchar(50),
  order_type numeric,
  pay_amt numeric,
  sale_way numeric,
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE pt_sheet_bat_detail (
  acct_price numeric,
  auto_bat numeric,
  bat_code varchar(100),
  bat_id numeric,
  bat_stock_id numeric,
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  io_type numeric,
  item_id numeric,
  make_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  order_id numeric,
  parent_bat_id numeric,
  parent_flow_id numeric,
  real_qty numeric,
  send_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  use_order numeric,
  valid_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
-- Client-saved: the rows a batch purchase order generation (GeneratePO) is made from.
CREATE TABLE pt_sheet_batch_record (
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  real_qty numeric,
  storage_id numeric,
  sup_id numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE pt_sheet_detail (
  acct_price numeric NOT NULL DEFAULT 0,
  avg_cost numeric NOT NULL DEFAULT 0,
  batch_code varchar(100),
  check_qty numeric NOT NULL DEFAULT 0,
  create_by numeric NOT NULL,
  create_date timestamp(0) NOT NULL,
  flow_id numeric,
  item_id numeric NOT NULL,
  large_acct_price numeric NOT NULL DEFAULT 0,
  large_avg_cost numeric NOT NULL DEFAULT 0,
  large_check_qty numeric NOT NULL DEFAULT 0,
  large_order_qty numeric NOT NULL DEFAULT 0,
  large_orgi_price numeric NOT NULL DEFAULT 0,
  large_orgi_qty numeric NOT NULL DEFAULT 0,
  large_real_qty numeric NOT NULL DEFAULT 0,
  large_sale_price numeric NOT NULL DEFAULT 0,
  large_send_qty numeric NOT NULL DEFAULT 0,
  large_v_avg_cost numeric NOT NULL DEFAULT 0,
  large_valid_price numeric NOT NULL DEFAULT 0,
  make_date timestamp(0),
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric NOT NULL,
  order_qty numeric NOT NULL DEFAULT 0,
  orgi_price numeric NOT NULL DEFAULT 0,
  orgi_qty numeric NOT NULL DEFAULT 0,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  parent_flow_id numeric,
  place_id numeric,
  price_type numeric NOT NULL DEFAULT 0,
  purchase_tax numeric NOT NULL DEFAULT 0,
  real_qty numeric NOT NULL DEFAULT 0,
  return_rate numeric NOT NULL DEFAULT 0,
  return_type numeric NOT NULL DEFAULT 0,
  sale_price numeric NOT NULL DEFAULT 0,
  sales_tax numeric NOT NULL DEFAULT 0,
  send_qty numeric NOT NULL DEFAULT 0,
  spec numeric NOT NULL DEFAULT 1,
  sup_id numeric NOT NULL,
  sup_rate numeric NOT NULL DEFAULT 0,
  update_by numeric NOT NULL,
  update_date timestamp(0) NOT NULL,
  v_avg_cost numeric NOT NULL DEFAULT 0,
  valid_date timestamp(0),
  valid_price numeric NOT NULL DEFAULT 0,
  PRIMARY KEY (flow_id)
);
CREATE TABLE pt_sheet_item_record (
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric,
  flow_id numeric,
  item_id numeric,
  master_id numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE pt_sheet_master (
  acct_amt numeric NOT NULL DEFAULT 0,
  acct_by numeric,
  acct_date timestamp(0),
  acct_status numeric NOT NULL DEFAULT 0,
  activity_code varchar(200),
  activity_id numeric,
  audit_by numeric,
  audit_date timestamp(0),
  check_status numeric NOT NULL DEFAULT 0,
  create_by numeric NOT NULL,
  create_date timestamp(0) NOT NULL,
  create_org numeric NOT NULL,
  d_storage_id numeric,
  delete_by numeric,
  delete_date timestamp(0),
  encrypt_code varchar(50),
  init_audit_by numeric,
  init_audit_date timestamp(0),
  init_audit_status numeric NOT NULL DEFAULT 0,
  io_type numeric,
  is_lock numeric NOT NULL DEFAULT 0,
  is_mat numeric NOT NULL DEFAULT 0,
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric NOT NULL DEFAULT 0,
  order_amt numeric NOT NULL DEFAULT 0,
  orderman_id numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  pay_date timestamp(0),
  pay_way numeric,
  print_num numeric NOT NULL DEFAULT 0,
  save_by numeric NOT NULL,
  save_date timestamp(0) NOT NULL,
  sheet_amt numeric NOT NULL DEFAULT 0,
  sheet_code varchar(50) NOT NULL,
  sheet_qty numeric NOT NULL DEFAULT 0,
  sheet_type numeric NOT NULL,
  storage_id numeric NOT NULL,
  target_id numeric NOT NULL,
  update_by numeric NOT NULL,
  update_date timestamp(0) NOT NULL,
  valid_date timestamp(0),
  voucher_code varchar(50),
  voucher_id numeric,
  voucher_type numeric,
  work_status numeric NOT NULL DEFAULT 0,
  PRIMARY KEY (master_id)
);
CREATE TABLE pt_sheet_pay_record (
  charge_mst_id numeric,
  charge_sheet_code varchar(200),
  create_by numeric,
  create_date timestamp(0),
  deliv_amt numeric,
  flow_id numeric,
  master_id numeric,
  pay_amt numeric,
  sheet_code varchar(200),
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE pt_sheet_record (
  create_by numeric,
  create_date timestamp(0),
  detail_flow_id numeric NOT NULL,
  flow_id numeric,
  item_id numeric,
  large_real_qty numeric,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE pt_sheet_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric NOT NULL,
  master_id numeric NOT NULL,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  other1 varchar(100),
  other2 varchar(100),
  other3 varchar(100),
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (log_id)
);
CREATE TABLE pt_yd_detail (
  avg_cost numeric DEFAULT 0,
  batch_code varchar(200),
  check_qty numeric DEFAULT 0,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  large_avg_cost numeric DEFAULT 0,
  large_check_qty numeric DEFAULT 0,
  large_order_qty numeric DEFAULT 0,
  large_orgi_price numeric DEFAULT 0,
  large_orgi_qty numeric DEFAULT 0,
  large_real_qty numeric DEFAULT 0,
  large_sale_price numeric DEFAULT 0,
  large_send_qty numeric DEFAULT 0,
  large_valid_price numeric DEFAULT 0,
  master_id numeric,
  num1 numeric,
  num2 numeric,
  num3 numeric,
  order_id numeric,
  order_qty numeric DEFAULT 0,
  orgi_price numeric DEFAULT 0,
  orgi_qty numeric DEFAULT 0,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  parent_flow_id numeric,
  place_id numeric,
  real_qty numeric DEFAULT 0,
  return_rate numeric DEFAULT 0,
  sale_price numeric DEFAULT 0,
  send_qty numeric DEFAULT 0,
  spec numeric DEFAULT 1,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  valid_price numeric DEFAULT 0,
  PRIMARY KEY (flow_id)
);
CREATE TABLE pt_yd_master (
  audit_by numeric,
  audit_date timestamp(0),
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  d_storage_id numeric,
  delete_by numeric,
  delete_date timestamp(0),
  encrypt_code varchar(200),
  io_type numeric,
  is_lock numeric DEFAULT 0,
  lock_by numeric,
  lock_date timestamp(0),
  master_id numeric,
  memo varchar(200),
  num1 numeric,
  num2 numeric,
  num3 numeric,
  oper_status numeric DEFAULT 0,
  order_amt numeric DEFAULT 0,
  orderman_id numeric,
  other1 varchar(200),
  other2 varchar(200),
  other3 varchar(200),
  pay_date timestamp(0),
  pay_way numeric,
  print_num numeric DEFAULT 0,
  save_by numeric,
  save_date timestamp(0),
  sheet_amt numeric DEFAULT 0,
  sheet_code varchar(200),
  sheet_qty numeric DEFAULT 0,
  sheet_type numeric,
  storage_id numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  valid_date timestamp(0),
  work_status numeric DEFAULT 0,
  PRIMARY KEY (master_id)
);
CREATE TABLE pt_yd_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE t_im_branch_stock (
  avg_cost numeric,
  branch_no varchar(200),
  cost_amt numeric,
  item_no varchar(200),
  oper_date timestamp(0),
  route_qty numeric,
  stock_qty numeric
);
CREATE TABLE t_im_flow (
  acc_date timestamp(0),
  branch_no varchar(200),
  cost_price numeric,
  db_no varchar(200),
  item_no varchar(200),
  oper_date timestamp(0),
  oper_id varchar(200),
  pre_qnty numeric,
  price numeric,
  real_qty numeric,
  sheet_amt numeric,
  trans_no varchar(200),
  voucher_no varchar(200)
);
CREATE TABLE vm_card_config (
  config_code varchar(200),
  config_value numeric
);
CREATE TABLE vm_card_info (
  card_code varchar(200),
  card_id numeric,
  card_type numeric,
  consum_amt numeric,
  consum_count numeric,
  first_pay_date timestamp(0),
  first_pay_org numeric,
  first_sale_date timestamp(0),
  first_sale_org numeric,
  last_pay_date timestamp(0),
  last_pay_org numeric,
  last_sale_date timestamp(0),
  last_sale_org numeric,
  now_amt varchar(200),
  now_point numeric,
  now_rebate_amt varchar(200),
  rank_id numeric,
  rebate_amt numeric,
  refer_card_id numeric,
  sum_amt numeric,
  sum_point numeric,
  update_by numeric,
  update_date timestamp(0),
  vip_id numeric,
  PRIMARY KEY (card_id)
);
CREATE TABLE vm_vip_info (
  mobile varchar(50),
  vip_code varchar(50),
  vip_id numeric,
  vip_name varchar(200),
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (vip_id)
);
CREATE TABLE vt_goods_flow (
  avg_cost numeric,
  card_id numeric,
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  flow_id numeric,
  item_id numeric,
  item_point numeric,
  item_qty numeric,
  order_id numeric,
  sheet_code varchar(200),
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE vt_point_flow (
  acct_org_id numeric,
  acct_status numeric,
  card_id numeric,
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  curr_point numeric,
  flow_id numeric,
  io_type numeric,
  memo varchar(200),
  new_card_id numeric,
  oper_desc varchar(200),
  oper_type numeric,
  rank_id numeric,
  sheet_code varchar(200),
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE vt_saving_flow (
  acct_org_id numeric,
  acct_status numeric,
  card_id numeric,
  create_by numeric,
  create_date timestamp(0),
  curr_amt numeric,
  curr_point numeric,
  flow_id numeric,
  io_type numeric,
  memo varchar(200),
  new_card_id numeric,
  oper_desc varchar(200),
  oper_type numeric,
  rank_id numeric,
  sheet_code varchar(200),
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
CREATE TABLE vt_send_flow (
  avg_cost numeric,
  card_id numeric,
  create_by numeric,
  create_date timestamp(0),
  create_org numeric,
  flow_id numeric,
  io_type numeric,
  item_id numeric,
  item_qty numeric,
  order_id numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  storage_id numeric,
  update_by numeric,
  update_date timestamp(0),
  PRIMARY KEY (flow_id)
);
-- The promotions' modes, as the stock count reads their type and status.
CREATE VIEW v_prom_mode AS
  SELECT mode_id, mode_type, status FROM ct_mode_master;
-- The cost price of each item in each storage: its stock's moving average.
CREATE VIEW v_storage_cost_price AS
  SELECT storage_id, item_id, avg_cost, large_avg_cost FROM it_stock;
CREATE TABLE wt_sheet_detail (
  avg_cost numeric,
  create_by numeric,
  create_date timestamp(0),
  flow_id numeric,
  item_id numeric,
  large_avg_cost numeric,
  large_order_qty numeric DEFAULT 0,
  large_real_qty numeric,
  large_v_avg_cost numeric,
  large_valid_price numeric,
  master_id numeric,
  order_id numeric,
  order_qty numeric DEFAULT 0,
  parent_flow_id numeric,
  real_qty numeric,
  spec numeric,
  update_by numeric,
  update_date timestamp(0),
  v_avg_cost numeric,
  valid_price numeric,
  PRIMARY KEY (flow_id)
);
CREATE TABLE wt_sheet_master (
  audit_by numeric,
  audit_date timestamp(0),
  d_storage_id numeric,
  io_type numeric,
  master_id numeric,
  oper_status numeric,
  sheet_code varchar(200),
  sheet_type numeric,
  storage_id numeric,
  target_id numeric,
  update_by numeric,
  update_date timestamp(0),
  voucher_code varchar(50),
  voucher_id numeric,
  work_status numeric,
  PRIMARY KEY (master_id)
);
CREATE TABLE wt_sheet_record (
  create_by numeric,
  detail_flow_id numeric,
  flow_id numeric,
  item_id numeric,
  large_real_qty numeric,
  master_id numeric,
  real_qty numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE TABLE wt_sheet_status_log (
  create_by numeric,
  create_date timestamp(0),
  end_oper_status numeric,
  log_id numeric,
  log_type numeric,
  master_id numeric,
  start_oper_status numeric,
  update_by numeric,
  update_date timestamp(0)
);
CREATE SEQUENCE seq_gm_elm_org_item_set;
CREATE SEQUENCE seq_gm_elm_org_item_stock;
CREATE SEQUENCE seq_gm_mt_org_item_set;
CREATE SEQUENCE seq_gm_mt_org_item_stock;
CREATE SEQUENCE seq_lt_online_pay_rec_bak;
-- The online orders number their POS flows from these, the POS from s_lt_pos_*: a range apart.
CREATE SEQUENCE seq_lt_pos_pay_flow START 1000000000;
CREATE SEQUENCE seq_lt_pos_sale_flow START 1000000000;
CREATE SEQUENCE seq_lt_umspay_flow;
CREATE SEQUENCE s_bat_code;
CREATE SEQUENCE s_bm_color;
CREATE SEQUENCE s_bm_customer;
CREATE SEQUENCE s_bm_item_info;
CREATE SEQUENCE s_bm_item_style;
CREATE SEQUENCE s_bm_size;
CREATE SEQUENCE s_bm_storage;
CREATE SEQUENCE s_bm_supplier;
CREATE SEQUENCE s_br_order_style;
CREATE SEQUENCE s_bt_item_supcust;
CREATE SEQUENCE s_cm_only_coupon;
CREATE SEQUENCE s_cr_gcoupon_total_use;
CREATE SEQUENCE s_cr_gcoupon_vip_use;
CREATE SEQUENCE s_dt_announce_detail;
CREATE SEQUENCE s_dt_announce_master;
CREATE SEQUENCE s_dt_announce_org;
CREATE SEQUENCE s_dt_announce_status_log;
CREATE SEQUENCE s_dt_diff_detail;
CREATE SEQUENCE s_dt_diff_master;
CREATE SEQUENCE s_dt_diff_status_log;
CREATE SEQUENCE s_dt_generate_do_log;
CREATE SEQUENCE s_dt_prepare_detail;
CREATE SEQUENCE s_dt_prepare_do_rec;
CREATE SEQUENCE s_dt_prepare_master;
CREATE SEQUENCE s_dt_prepare_status_log;
CREATE SEQUENCE s_dt_sheet_dc_dtl;
CREATE SEQUENCE s_dt_sheet_detail;
CREATE SEQUENCE s_dt_sheet_last_rec;
CREATE SEQUENCE s_dt_sheet_master;
CREATE SEQUENCE s_dt_sheet_record;
CREATE SEQUENCE s_dt_sheet_status_log;
CREATE SEQUENCE s_dt_sheet_voucher_dtl;
CREATE SEQUENCE s_et_after_sales_detail;
CREATE SEQUENCE s_et_after_sales_master;
CREATE SEQUENCE s_et_product_detail;
CREATE SEQUENCE s_et_product_master;
CREATE SEQUENCE s_et_sales_detail;
CREATE SEQUENCE s_et_sales_master;
CREATE SEQUENCE s_fm_org_acct;
CREATE SEQUENCE s_ft_acct_org_flow;
CREATE SEQUENCE s_ft_charge_ch_status_log;
CREATE SEQUENCE s_ft_charge_gx_detail;
CREATE SEQUENCE s_ft_charge_gx_master;
CREATE SEQUENCE s_ft_charge_gx_status_log;
CREATE SEQUENCE s_ft_charge_in_status_log;
CREATE SEQUENCE s_ft_charge_org_detail;
CREATE SEQUENCE s_ft_charge_org_master;
CREATE SEQUENCE s_ft_charge_org_status_log;
CREATE SEQUENCE s_ft_charge_pf_detail;
CREATE SEQUENCE s_ft_charge_pf_master;
CREATE SEQUENCE s_ft_charge_pf_status_log;
CREATE SEQUENCE s_ft_pay_ch_status_log;
CREATE SEQUENCE s_ft_pay_gx_detail;
CREATE SEQUENCE s_ft_pay_gx_flow;
CREATE SEQUENCE s_ft_pay_gx_master;
CREATE SEQUENCE s_ft_pay_gx_status_log;
CREATE SEQUENCE s_ft_pay_org_detail;
CREATE SEQUENCE s_ft_pay_org_flow;
CREATE SEQUENCE s_ft_pay_org_master;
CREATE SEQUENCE s_ft_pay_org_status_log;
CREATE SEQUENCE s_ft_pay_pf_detail;
CREATE SEQUENCE s_ft_pay_pf_flow;
CREATE SEQUENCE s_ft_pay_pf_master;
CREATE SEQUENCE s_ft_pay_pf_status_log;
CREATE SEQUENCE s_gm_api_err_log;
CREATE SEQUENCE s_gm_api_log;
CREATE SEQUENCE s_gm_api_rec_log;
CREATE SEQUENCE s_gm_api_task_log;
CREATE SEQUENCE s_gm_org;
CREATE SEQUENCE s_gm_pos_sync_sap_log;
CREATE SEQUENCE s_gm_user;
CREATE SEQUENCE s_gr_user_brand;
CREATE SEQUENCE s_gr_user_org;
CREATE SEQUENCE s_it_bat_flow;
CREATE SEQUENCE s_it_bat_item;
CREATE SEQUENCE s_it_bat_stock;
CREATE SEQUENCE s_it_check_bak;
CREATE SEQUENCE s_it_check_bak_record;
CREATE SEQUENCE s_it_check_bat_sum;
CREATE SEQUENCE s_it_check_cate;
CREATE SEQUENCE s_it_check_detail;
CREATE SEQUENCE s_it_check_init;
CREATE SEQUENCE s_it_check_init_status_log;
CREATE SEQUENCE s_it_check_master;
CREATE SEQUENCE s_it_check_status_log;
CREATE SEQUENCE s_it_check_sum;
CREATE SEQUENCE s_it_flow;
CREATE SEQUENCE s_it_item_store_detail;
CREATE SEQUENCE s_it_item_store_master;
CREATE SEQUENCE s_it_item_store_status_log;
CREATE SEQUENCE s_it_price_status_log;
CREATE SEQUENCE s_it_sheet_bat_detail;
CREATE SEQUENCE s_it_sheet_detail;
CREATE SEQUENCE s_it_sheet_master;
CREATE SEQUENCE s_it_sheet_record;
CREATE SEQUENCE s_it_sheet_status_log;
CREATE SEQUENCE s_it_stock;
CREATE SEQUENCE s_it_store_stock;
CREATE SEQUENCE s_it_trans;
CREATE SEQUENCE s_it_trans_flow;
CREATE SEQUENCE s_jt_org_price;
CREATE SEQUENCE s_jt_price_detail;
CREATE SEQUENCE s_jt_price_master;
CREATE SEQUENCE s_jt_price_org;
CREATE SEQUENCE s_jt_price_status_log;
CREATE SEQUENCE s_lm_gift_info;
CREATE SEQUENCE s_lm_gift_limit;
CREATE SEQUENCE s_lt_alipay_flow;
CREATE SEQUENCE s_lt_deposit_org_detail;
CREATE SEQUENCE s_lt_deposit_org_flow;
CREATE SEQUENCE s_lt_deposit_org_master;
CREATE SEQUENCE s_lt_deposit_org_status_log;
CREATE SEQUENCE s_lt_pos_bat_proc_rec;
CREATE SEQUENCE s_lt_pos_deposit_flow;
CREATE SEQUENCE s_lt_pos_offline_pay_flow;
CREATE SEQUENCE s_lt_pos_offline_proc_rec;
CREATE SEQUENCE s_lt_pos_offline_prom_flow;
CREATE SEQUENCE s_lt_pos_offline_sale_flow;
CREATE SEQUENCE s_lt_pos_offline_split_flow;
CREATE SEQUENCE s_lt_pos_pay_flow;
CREATE SEQUENCE s_lt_pos_prom_flow;
CREATE SEQUENCE s_lt_pos_prom_ret_flow;
CREATE SEQUENCE s_lt_pos_sale_flow;
CREATE SEQUENCE s_lt_pos_split_flow;
CREATE SEQUENCE s_lt_pos_sync_sap;
CREATE SEQUENCE s_lt_weixinpay_flow;
CREATE SEQUENCE s_ot_elmordern_detail;
CREATE SEQUENCE s_ot_elmordern_master;
CREATE SEQUENCE s_ot_elmordern_pick;
CREATE SEQUENCE s_ot_elmplat_master;
CREATE SEQUENCE s_ot_elmplat_status_log;
CREATE SEQUENCE s_ot_mtordern_detail;
CREATE SEQUENCE s_ot_mtordern_master;
CREATE SEQUENCE s_ot_mtordern_pick;
CREATE SEQUENCE s_ot_mtordern_status_log;
CREATE SEQUENCE s_ot_order_sale_relate;
CREATE SEQUENCE s_pt_sheet_batch_recmst_id;
CREATE SEQUENCE s_pt_sheet_batch_record;
CREATE SEQUENCE s_pt_sheet_bat_detail;
CREATE SEQUENCE s_pt_sheet_detail;
CREATE SEQUENCE s_pt_sheet_item_record;
CREATE SEQUENCE s_pt_sheet_master;
CREATE SEQUENCE s_pt_sheet_pay_record;
CREATE SEQUENCE s_pt_sheet_record;
CREATE SEQUENCE s_pt_sheet_status_log;
CREATE SEQUENCE s_pt_yd_detail;
CREATE SEQUENCE s_pt_yd_master;
CREATE SEQUENCE s_pt_yd_status_log;
CREATE SEQUENCE s_vm_card_info;
CREATE SEQUENCE s_vm_vip_info;
CREATE SEQUENCE s_vt_goods_flow;
CREATE SEQUENCE s_vt_point_flow;
CREATE SEQUENCE s_vt_saving_flow;
CREATE SEQUENCE s_vt_send_flow;
CREATE SEQUENCE s_wt_sheet_detail;
CREATE SEQUENCE s_wt_sheet_master;
CREATE SEQUENCE s_wt_sheet_record;
CREATE SEQUENCE s_wt_sheet_status_log;

-- Sheet numbers: the sheet type's letters (its code among the sheet types, base code type 1006, in
-- data.sql; else the type as given), the day and a running number of that type and day.
CREATE TABLE gm_sheet_code_no (
  sheet_type varchar(20) NOT NULL,
  code_date varchar(8) NOT NULL,
  last_no numeric NOT NULL,
  PRIMARY KEY (sheet_type, code_date)
);
CREATE FUNCTION pr_get_sheet_code(p_sheet_type varchar, p_user_id varchar, OUT p_sheet_code varchar)
LANGUAGE sql AS $$
  INSERT INTO gm_sheet_code_no AS n (sheet_type, code_date, last_no)
  VALUES (p_sheet_type, to_char(localtimestamp, 'YYYYMMDD'), 1)
  ON CONFLICT (sheet_type, code_date) DO UPDATE SET last_no = n.last_no + 1
  RETURNING coalesce((SELECT code_code FROM bm_base_code WHERE type_id = 1006 AND code_id::text = p_sheet_type), p_sheet_type)
    || substr(n.code_date, 3) || lpad(n.last_no::text, 5, '0')
$$;

-- Stand-in for the gift-code procedure (its rule is not in the repository): a code of P_BUILD_LENGTH
-- characters, P_BUILD_PREFIX then digits, that is not yet a GIFT_CODE of the table P_BUILD_NAME.
CREATE FUNCTION pr_auto_build_gift_code(p_build_type varchar, p_build_length varchar, p_build_prefix varchar,
  p_build_name varchar, OUT p_gift_code varchar)
LANGUAGE plpgsql AS $$
DECLARE
  digits int := p_build_length::int - length(p_build_prefix);
  taken boolean := true;
BEGIN
  WHILE taken LOOP
    p_gift_code := p_build_prefix || lpad(floor(random() * 10 ^ digits)::bigint::text, digits, '0');
    EXECUTE format('SELECT EXISTS (SELECT 1 FROM %I WHERE gift_code = $1)', lower(p_build_name))
      INTO taken USING p_gift_code;
  END LOOP;
END $$;

-- POS sheet numbers: the POS id, the day and a running number of that POS and day, or ERROR for
-- a POS not active in LM_POS_INFO (the deployment's own numbering rule is not in the repository).
CREATE FUNCTION pr_get_pos_sheet_code(p_pos_id varchar, p_user_id varchar, OUT p_sheet_code varchar)
LANGUAGE plpgsql AS $$
BEGIN
  IF NOT EXISTS (SELECT 1 FROM lm_pos_info WHERE pos_id::text = p_pos_id AND status = 1) THEN
    p_sheet_code := 'ERROR';
    RETURN;
  END IF;
  INSERT INTO gm_sheet_code_no AS n (sheet_type, code_date, last_no)
  VALUES ('POS' || p_pos_id, to_char(localtimestamp, 'YYYYMMDD'), 1)
  ON CONFLICT (sheet_type, code_date) DO UPDATE SET last_no = n.last_no + 1
  RETURNING p_pos_id || substr(n.code_date, 3) || lpad(n.last_no::text, 4, '0') INTO p_sheet_code;
END $$;

-- FN_PWDOFKEY(text, key, mode): mode 0 encrypts a stored-value amount with the key, mode 1 decrypts
-- it. The deployment's cipher is not in the repository: this stand-in XORs the UTF-8 bytes with
-- the key's and writes them as hex.
CREATE FUNCTION fn_pwdofkey(p_text varchar, p_key varchar, p_mode numeric) RETURNS varchar
LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE
  k bytea := convert_to(p_key, 'UTF8');
  b bytea;
BEGIN
  IF p_text IS NULL THEN RETURN NULL; END IF;
  b := CASE WHEN p_mode = 0 THEN convert_to(p_text, 'UTF8') ELSE decode(p_text, 'hex') END;
  FOR i IN 0 .. length(b) - 1 LOOP
    b := set_byte(b, i, get_byte(b, i) # get_byte(k, i % length(k)));
  END LOOP;
  RETURN CASE WHEN p_mode = 0 THEN encode(b, 'hex') ELSE convert_from(b, 'UTF8') END;
END $$;

-- FN_GETPINYIN: the pinyin initials of a text's Chinese characters (by the ICU Chinese collation),
-- other characters upper-cased; the mnemonic codes of names.
CREATE FUNCTION fn_getpinyin(p_text varchar) RETURNS varchar
LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE
  -- in pinyin order, the first character of each initial (A takes all before B)
  bounds constant text[] := '{吖,八,嚓,咑,妸,发,旮,哈,丌,咔,垃,妈,拏,噢,妑,七,呥,仨,他,屲,夕,丫,帀}';
  letters constant text := 'ABCDEFGHJKLMNOPQRSTWXYZ';
  result text := '';
  ch text;
  i int;
BEGIN
  FOR ch IN SELECT regexp_split_to_table(coalesce(p_text, ''), '') LOOP
    IF ch >= '一' AND ch <= '龥' THEN
      i := array_length(bounds, 1);
      WHILE i > 1 AND ch COLLATE "zh-Hans-CN-x-icu" < bounds[i] COLLATE "zh-Hans-CN-x-icu" LOOP
        i := i - 1;
      END LOOP;
      result := result || substr(letters, i, 1);
    ELSE
      result := result || upper(ch);
    END IF;
  END LOOP;
  RETURN result;
END $$;

-- Oracle forms the SQL uses that neither PostgreSQL nor orafce has for these types. number || number
-- (Oracle joins the texts): orafce casts numbers implicitly to both varchar2 and nvarchar2, so two of
-- its operators fit; the nvarchar2 cast is kept for assignments only. EMPTY_BLOB(): an empty BLOB that
-- the client then writes. (DECODE becomes CASE in the data layer.)
ALTER EXTENSION orafce DROP CAST (numeric AS nvarchar2);
DROP CAST (numeric AS nvarchar2);
CREATE CAST (numeric AS nvarchar2) WITH INOUT AS ASSIGNMENT;
CREATE FUNCTION empty_blob() RETURNS bytea
LANGUAGE sql IMMUTABLE AS $$ SELECT '\x'::bytea $$;

-- For the data layer: the rows a statement changed (Npgsql 4.1 does not read MERGE's count).
CREATE FUNCTION ways_row_count(p_sql text) RETURNS integer
LANGUAGE plpgsql AS $$
DECLARE
  n integer;
BEGIN
  EXECUTE p_sql;
  GET DIAGNOSTICS n = ROW_COUNT;
  RETURN n;
END $$;

-- TO_NUMBER(SYSDATE - date): Oracle's date difference is a number of days, PostgreSQL's an interval.
CREATE OR REPLACE FUNCTION to_number(p interval) RETURNS numeric
LANGUAGE sql IMMUTABLE AS $$ SELECT extract(epoch FROM p) / 86400 $$;
