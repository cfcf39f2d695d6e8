-- Tables and functions the separate desktop tools read: ArchiveDatabase (002), QueryExecuter (008), MRDT (017),
-- DemoTool (021), BackupNotify (024). registration_master, company_master, financialyear_details (core.sql),
-- configuration (print.sql), backup_setting and database_backup_system_registry (obsaren.sql) are shared.

-- ArchiveDatabase: the clean-up script of each table, for the archive database and for the live database
-- (@tranyear, @fromdate, @todate are put in by the tool); parents run before their children.
CREATE TABLE Archive_Table_list (
    atl_id int NOT NULL PRIMARY KEY,
    atl_process_name varchar(200) NULL,
    atl_live_db_script varchar(max) NULL,
    atl_archive_db_script varchar(max) NULL,
    atl_parent_id int NOT NULL DEFAULT 0,
    atl_process_order int NOT NULL DEFAULT 0,
    atl_issp bit NOT NULL DEFAULT 0
)
GO

-- QueryExecuter: saved queries (tags).
CREATE TABLE Query_Hdr (
    Qry_ID int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    Qry_Name varchar(200) NULL,
    Qry_Query varchar(max) NULL
)
GO

-- Application users (ApplicationCommon.ApplicationLoginPassword: um_password is CryptoGraphyForDBSetting text).
IF OBJECT_ID('user_master') IS NULL
CREATE TABLE user_master (
    um_id int NOT NULL PRIMARY KEY,
    um_name varchar(100) NULL,
    um_password varchar(200) NULL,
    um_status int NOT NULL DEFAULT 1,
    um_roleid int NOT NULL DEFAULT 0
)
GO

-- DemoTool: names of the licence's vertical and edition.
CREATE TABLE vertical_master (
    vm_id int NOT NULL PRIMARY KEY,
    vm_name varchar(200) NULL
)
GO

CREATE TABLE edition_master (
    em_id int NOT NULL PRIMARY KEY,
    em_name varchar(200) NULL
)
GO

-- BackupNotify: font and colours of its popup lines per kind (APPEXIT, IISBACKUP, MBR, SDFSC).
CREATE TABLE notify_message_setting (
    nms_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    nms_tag varchar(20) NOT NULL,
    nms_row_order int NOT NULL DEFAULT 0,
    nms_fontstyle varchar(100) NULL,
    nms_fontcolor varchar(20) NULL,
    nms_backcolor varchar(20) NULL,
    nms_interval int NOT NULL DEFAULT 0
)
GO

-- BackupNotify reads whether this system's backup notices are held back (do not disturb).
ALTER TABLE database_backup_system_registry ADD dbsc_backup_notify_dnd bit NOT NULL DEFAULT 0
GO

-- MRDT: the market-research companies, their reports and the sections and columns of each report.
CREATE TABLE mrdt_company_master (
    mcm_id int NOT NULL PRIMARY KEY,
    mcm_name varchar(200) NULL,
    mcm_short_name varchar(50) NULL,
    mcm_dorrezo_skew varchar(50) NULL,
    mcm_delimiter varchar(10) NULL,
    mcm_folder_name varchar(200) NULL,
    mcm_with_zip bit NOT NULL DEFAULT 0,
    mcm_show_date_range bit NOT NULL DEFAULT 0,
    mcm_from_to_date_format varchar(50) NULL,
    mcm_column_align bit NOT NULL DEFAULT 0,
    mcm_mfr_always_select bit NOT NULL DEFAULT 0,
    mcm_ts_date datetime NULL
)
GO

CREATE TABLE mrdt_key_word_setting (
    mkws_id int NOT NULL PRIMARY KEY,
    mkws_mcm_id int NOT NULL,
    mkws_caption varchar(200) NULL,
    mkws_query varchar(max) NULL
)
GO

CREATE TABLE mrdt_company_map_register_code (
    mcmrc_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    mcmrc_mcm_id int NOT NULL,
    mcmrc_companyid int NOT NULL,
    mcmrc_dist_regcode varchar(100) NULL,
    mcmrc_created_date datetime NULL
)
GO

CREATE TABLE mrdt_report_name (
    mrn_id int NOT NULL PRIMARY KEY,
    mrn_mcm_id int NOT NULL,
    mrn_name varchar(200) NULL,
    mrn_file_name_with_ext varchar(200) NULL
)
GO

CREATE TABLE mrdt_mfr_map (
    mmm_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    mmm_mcm_id int NOT NULL,
    mmm_name varchar(200) NULL,
    mmm_mfr_codes varchar(max) NULL,
    mmm_company_code int NOT NULL DEFAULT 0,
    mmm_selection_type bit NOT NULL DEFAULT 0,
    mmm_mrn_ids varchar(500) NULL,
    mmm_ts_date datetime NULL
)
GO

CREATE TABLE mrdt_report_section_head (
    mrsh_id int NOT NULL PRIMARY KEY,
    mrsh_mcm_id int NOT NULL,
    mrsh_mrn_id int NOT NULL,
    mrsh_section varchar(50) NULL,
    mrsh_row_order int NOT NULL DEFAULT 0,
    mrsh_execute_type varchar(10) NULL,
    mrsh_execute_name varchar(200) NULL,
    mrsh_arg_name_for_code_variable varchar(500) NULL
)
GO

CREATE TABLE mrdt_report_section_detail (
    mrsd_id int NOT NULL PRIMARY KEY,
    mrsd_mcm_id int NOT NULL,
    mrsd_mrsh_id int NOT NULL,
    mrsd_caption varchar(200) NULL,
    mrsd_fieldname varchar(500) NULL,
    mrsd_fieldname_type varchar(1) NULL,
    mrsd_length varchar(20) NOT NULL DEFAULT '0',
    mrsd_datatype varchar(20) NULL,
    mrsd_format varchar(50) NULL,
    mrsd_col_order int NOT NULL DEFAULT 0,
    mrsd_visible bit NOT NULL DEFAULT 1,
    mrsd_one_time_excute_value bit NOT NULL DEFAULT 0,
    mrsd_xml_json_key_name varchar(200) NULL
)
GO

CREATE TABLE mfr_master (
    mfr_code int NOT NULL PRIMARY KEY,
    mfr_name varchar(200) NULL,
    mfr_companyid int NOT NULL DEFAULT 0,
    mfr_activemode int NOT NULL DEFAULT 1
)
GO

IF OBJECT_ID('product_master') IS NULL
CREATE TABLE product_master (
    prod_code int NOT NULL PRIMARY KEY,
    prod_name varchar(200) NULL,
    prod_mfrcode int NOT NULL DEFAULT 0
)
GO

-- The financial year (tranyear) the dates fall in.
CREATE FUNCTION dbo.ufn_given_date_financial_year (@fromdate datetime, @todate datetime)
RETURNS TABLE
AS
RETURN (
    SELECT DISTINCT fyd_tranyear AS tranyear
    FROM financialyear_details
    WHERE @fromdate >= fyd_startdate AND @todate <= fyd_enddate
)
GO
