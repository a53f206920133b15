-- PostgreSQL schema of the tables, sequences and functions the service's jobs use, in their
-- plainest working form. run.sh loads it into a new database with the orafce extension, whose
-- search_path (public, oracle, pg_catalog) gives the Oracle functions the SQL calls.

-- Codes of the base data (type, code, name), also the table of the generic data access jobs.
CREATE TABLE bm_base_code (
  code_id numeric PRIMARY KEY,
  type_id numeric NOT NULL,
  code_code varchar(50) NOT NULL,
  code_name varchar(200) NOT NULL,
  filter varchar(200),
  is_default numeric NOT NULL DEFAULT 0,
  is_visible numeric NOT NULL DEFAULT 1,
  status numeric NOT NULL DEFAULT 1,
  num1 numeric,
  rate numeric,
  memo varchar(200),
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0)
);
CREATE SEQUENCE s_bm_base_code;

-- The API gateway's call log; LOG_CONTENT holds the request as bytes.
CREATE TABLE gm_api_log (
  log_id numeric PRIMARY KEY,
  guid_code varchar(50),
  key varchar(200),
  method_name varchar(200),
  log_type numeric,
  log_code varchar(50),
  log_desc varchar(4000),
  log_content bytea,
  create_by numeric,
  create_date timestamp(0),
  update_by numeric,
  update_date timestamp(0)
);
CREATE SEQUENCE s_gm_api_log;

-- Sheet numbers: the sheet type, the day and a running number of that type and day.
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
  RETURNING n.sheet_type || substr(n.code_date, 3) || lpad(n.last_no::text, 5, '0')
$$;
