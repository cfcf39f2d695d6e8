-- Tables and procedures the ServerIIS site (012 ObsaRen) reads and writes: server backup for the client
-- systems (backup_setting, database_backup_system_registry), alerts, the item-picking tablets and racks,
-- web stock taking, and the cashier module's company and counter-user lists.

CREATE TABLE backup_setting (
    bs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    Bs_isServer bit NOT NULL DEFAULT 0,
    Bs_system varchar(100) NULL,
    bs_system_id varchar(200) NULL,
    bs_system_wise_backup_interval decimal(18, 2) NOT NULL DEFAULT 0,
    Bs_backup_date_wise_create bit NOT NULL DEFAULT 0,
    Bs_backup_location varchar(500) NULL,
    Bs_autobackup bit NOT NULL DEFAULT 0,
    bs_autobackup_intervel int NOT NULL DEFAULT 0,
    Bs_incremental_backup bit NOT NULL DEFAULT 0,
    Bs_incremental_backup_interval int NOT NULL DEFAULT 0,
    bs_autobackup_location varchar(500) NULL,
    bs_active bit NOT NULL DEFAULT 1,
    bs_createdDate datetime NULL DEFAULT getdate(),
    bs_modifyDate datetime NULL,
    bs_TimeStamp timestamp NULL,
    bs_manual_backup bit NOT NULL DEFAULT 0,
    bs_manual_backup_ts datetime NULL,
    bs_manual_backup_remainder_days int NOT NULL DEFAULT 0,
    bs_manual_backup_save_location varchar(500) NULL,
    bs_manual_backup_default_location varchar(500) NULL,
    bs_manual_backup_log_ts datetime NULL,
    bs_manual_backup_log varchar(max) NULL,
    bs_manual_arch_backup_ts datetime NULL,
    bs_manual_arch_backup_log_ts datetime NULL,
    bs_manual_arch_backup_log varchar(max) NULL,
    bs_app_exit_backup_date_time datetime NULL,
    bs_app_exit_backup_location varchar(500) NULL,
    bs_app_exit_backup_log_ts datetime NULL,
    bs_app_exit_backup_log varchar(max) NULL,
    bs_app_exist_interval int NOT NULL DEFAULT 0
)
GO

CREATE TABLE database_backup_system_registry (
    dbsr_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    dbsr_system_id varchar(200) NOT NULL,
    dbsr_system_name varchar(100) NULL,
    dbsc_backup_excluded bit NOT NULL DEFAULT 0,
    dbsr_backup_ts datetime NULL,
    dbsr_backup_log varchar(max) NULL DEFAULT '',
    dbsr_backup_file_in_server_location varchar(500) NULL DEFAULT '',
    dbsr_backup_download_ts datetime NULL,
    dbsr_backup_download_location varchar(500) NULL DEFAULT '',
    dbsr_backup_download_log varchar(max) NULL DEFAULT ''
)
GO

-- Alerts (alertCommon): one head per alert, its send rows per recipient category.
CREATE TABLE alert_setting_head (
    ash_id int NOT NULL PRIMARY KEY,
    ash_apc_id int NOT NULL DEFAULT 0,
    ash_name varchar(200) NULL,
    ash_sms_api_id int NOT NULL DEFAULT 0,
    ash_sms_content varchar(max) NULL,
    ash_dnd_number varchar(50) NULL,
    ash_mail_config_id int NOT NULL DEFAULT 0,
    ash_mail_to varchar(500) NULL,
    ash_mail_cc varchar(500) NULL,
    ash_mail_bcc varchar(500) NULL,
    ash_mail_subject varchar(500) NULL,
    ash_mail_content varchar(max) NULL,
    ash_sqlscript varchar(max) NULL,
    ash_active bit NOT NULL DEFAULT 1,
    ash_verticalid int NOT NULL DEFAULT 0
)
GO

CREATE TABLE alert_setting_detail (
    asd_id int NOT NULL PRIMARY KEY,
    asd_ash_id int NOT NULL,
    asd_atwwc_id int NOT NULL,
    asd_sms bit NOT NULL DEFAULT 0,
    asd_mail bit NOT NULL DEFAULT 0,
    asd_lov_sqlscript_pk_field_value varchar(max) NULL,
    asd_ash_sqlscript_ref_field_name_for_lov_filter varchar(200) NULL,
    asd_ash_sqlscript_mobile_field_name varchar(200) NULL,
    asd_ash_sqlscript_mail_field_name varchar(200) NULL,
    asd_lov_hide bit NOT NULL DEFAULT 0,
    asd_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE alert_to_with_who_category (
    atwwc_id int NOT NULL PRIMARY KEY,
    atwwc_category varchar(100) NULL,
    atwwc_lov_sqlscript varchar(max) NULL,
    atwwc_lov_sqlscript_argument_name_value varchar(max) NULL,
    atwwc_lov_sqlscript_pk_field_name varchar(200) NULL,
    atwwc_lov_sqlscript_mobile_field_name varchar(200) NULL,
    atwwc_lov_sqlscript_mail_field_name varchar(200) NULL,
    atwwc_lov_hide bit NOT NULL DEFAULT 0,
    atwwc_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE alert_request_pending_data (
    arpd_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    arpd_ash_id int NOT NULL DEFAULT 0,
    arpd_script_argument_value varchar(max) NULL,
    arpd_request_system varchar(100) NULL,
    arpd_createddate datetime NULL DEFAULT getdate(),
    arpd_createdby varchar(100) NULL
)
GO

-- Item picking tablets and racks.
CREATE TABLE mobile_tablet_register (
    mtr_id varchar(200) NOT NULL PRIMARY KEY,
    mtr_name varchar(200) NULL,
    mtr_companyid int NOT NULL DEFAULT 0,
    mtr_rackids varchar(max) NULL DEFAULT '',
    mtr_show_login varchar(10) NULL DEFAULT 'true',
    mtr_login_user_id int NOT NULL DEFAULT 0,
    mtr_printer_system_name varchar(200) NULL DEFAULT ''
)
GO

CREATE TABLE Rack_Master (
    rack_id int NOT NULL PRIMARY KEY,
    Rack_Name varchar(100) NULL,
    Rack_Companyid int NOT NULL DEFAULT 0,
    rack_order int NOT NULL DEFAULT 0,
    rack_parentrackid int NOT NULL DEFAULT 0,
    Rack_Active bit NOT NULL DEFAULT 1
)
GO

-- Racks of a company (0 = all), each flagged when it is among the tablet's mtr_rackids.
CREATE PROCEDURE usp_rack_list_device_mapped_status
    @companyid int,
    @deviceid varchar(200)
AS
BEGIN
    SELECT r.rack_id, r.Rack_Name AS rack_name, r.rack_order, r.rack_parentrackid,
        CASE WHEN EXISTS (SELECT 1 FROM mobile_tablet_register m WHERE m.mtr_id = @deviceid
            AND (',' + m.mtr_rackids + ',') LIKE ('%,' + CAST(r.rack_id AS varchar(20)) + ',%')) THEN 1 ELSE 0 END AS device_mapped
    FROM Rack_Master r
    WHERE r.Rack_Active = 1 AND (@companyid = 0 OR r.Rack_Companyid IN (0, @companyid))
    ORDER BY r.rack_order, r.Rack_Name
END
GO

-- Web stock taking.
CREATE TABLE web_stock_taking_header (
    wsth_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    wsth_date datetime NOT NULL DEFAULT getdate(),
    wsth_userid int NOT NULL,
    wsth_companyid int NOT NULL,
    wsth_status varchar(5) NOT NULL DEFAULT 'O'
)
GO

CREATE TABLE web_stock_taking_detail (
    wstd_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    wstd_wsth_id bigint NOT NULL,
    wstd_product_code varchar(50) NULL,
    wstd_batchid bigint NOT NULL DEFAULT 0,
    wstd_qty decimal(18, 3) NOT NULL DEFAULT 0
)
GO

-- Cashier module: active companies with their default financial year.
CREATE PROCEDURE usp_company_list
AS
BEGIN
    SELECT c.cmp_id, c.cmp_name, c.cmp_street, c.cmp_address, c.cmp_place, c.cmp_city, c.cmp_state, c.cmp_pincode,
        c.cmp_mobileno, c.cmp_officephone1 AS cmp_OfficePhone1, c.cmp_officephone2 AS cmp_OfficePhone2, c.cmp_gstno, c.cmp_activemode,
        isnull((SELECT TOP 1 f.fyd_tranyear FROM financialyear_details f WHERE f.fyd_companyid = c.cmp_id
            ORDER BY f.fyd_isdefault DESC, f.fyd_tranyear DESC), '') AS fyd_tranyear
    FROM company_master c
    ORDER BY c.cmp_id
END
GO

-- Online-order channels the ServerIIS collector counts (id 0 = the built-in web order server).
-- WebOrder_Server_Setting: see services.sql (the DataSync service's full table).

-- api_3Party_setting: see services.sql.

IF OBJECT_ID('online_order_save_log') IS NULL
CREATE TABLE online_order_save_log (
    oosl_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    oosl_api_id int NOT NULL DEFAULT 0,
    oosl_order_no varchar(100) NULL,
    oosl_order_json varchar(max) NULL,
    oosl_exception_json varchar(max) NULL,
    oosl_write_count int NOT NULL DEFAULT 0,
    oosl_created_date datetime NULL DEFAULT getdate(),
    oosl_modified_date datetime NULL DEFAULT getdate()
)
GO

-- Bill status dashboard: one query per dashboard, its columns (caption, width, field, format).
IF OBJECT_ID('DashBoard_Query') IS NULL
CREATE TABLE DashBoard_Query (
    dbq_id int NOT NULL PRIMARY KEY,
    dbq_name varchar(200) NULL,
    dbq_query varchar(max) NULL
)
GO

IF OBJECT_ID('DashBoard_column') IS NULL
CREATE TABLE DashBoard_column (
    DBC_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    dbc_dtlid int NOT NULL,
    DBC_ColumnName varchar(200) NULL,
    DBC_FieldName varchar(200) NULL,
    DBC_width int NOT NULL DEFAULT 100,
    DBC_align varchar(20) NULL DEFAULT '',
    rd_column_format varchar(50) NULL DEFAULT '',
    DBC_ColorCode varchar(50) NULL DEFAULT '',
    DBC_Condition varchar(500) NULL DEFAULT '',
    DBC_Order int NOT NULL DEFAULT 0,
    dbc_show int NOT NULL DEFAULT 1
)
GO

-- Pick lists (LOV): one head per list (its query, title, order and the value column), its columns in lov_dtl
-- (position 'D' = a column of the list, 'F' = shown in the footer).
IF OBJECT_ID('lov_hdr') IS NULL
CREATE TABLE lov_hdr (
    lh_id varchar(100) NOT NULL PRIMARY KEY,
    lh_title varchar(200) NULL,
    lh_query varchar(max) NULL,
    lh_orderby varchar(500) NULL DEFAULT '',
    lh_uniqueclm varchar(200) NULL DEFAULT '',
    lh_groupbyclm varchar(500) NULL DEFAULT ''
)
GO

IF OBJECT_ID('lov_dtl') IS NULL
CREATE TABLE lov_dtl (
    ld_sno int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    ld_id varchar(100) NOT NULL,
    ld_column_name varchar(200) NOT NULL,
    ld_column_caption varchar(200) NULL,
    ld_column_width int NOT NULL DEFAULT 100,
    ld_column_type varchar(50) NULL DEFAULT 'string',
    ld_column_align varchar(20) NULL DEFAULT 'left',
    ld_column_order int NOT NULL DEFAULT 0,
    ld_column_position varchar(1) NOT NULL DEFAULT 'D',
    ld_isvisible smallint NOT NULL DEFAULT 1,
    ld_showheader smallint NOT NULL DEFAULT 1
)
GO

-- A pick list: its head (Query without "select", LOVTitle, OrderBy, uniqueclm, GroupByClm; <<PRODUCTCODE>>
-- in the query takes @ProductCode when given) and its columns in order.
CREATE PROCEDURE getlovquery
    @lovid varchar(100),
    @ProductCode varchar(50) = ''
AS
BEGIN
    SELECT CASE WHEN isnull(@ProductCode, '') = '' THEN lh_query ELSE replace(lh_query, '<<PRODUCTCODE>>', @ProductCode) END AS Query,
        lh_title AS LOVTitle, isnull(lh_orderby, '') AS OrderBy, isnull(lh_uniqueclm, '') AS uniqueclm, isnull(lh_groupbyclm, '') AS GroupByClm
    FROM lov_hdr
    WHERE lh_id = @lovid

    SELECT ld_column_name AS rd_column_name, isnull(ld_column_caption, ld_column_name) AS rd_column_caption, ld_column_width AS rd_column_width,
        ld_column_type AS rd_column_type, ld_column_align AS rd_column_align, ld_column_order AS rd_column_order,
        ld_column_position AS rd_column_position, ld_isvisible AS ColumnVisible, ld_showheader AS ShowHeader
    FROM lov_dtl
    WHERE ld_id = @lovid
    ORDER BY ld_column_order
END
GO

-- "select <@field> <@fromclause>" as one comma-separated text, returned as a one-row result.
CREATE PROCEDURE usp_get_field_value_collection_with_comma_view
    @field varchar(500),
    @fromclause varchar(max)
AS
BEGIN
    DECLARE @sql nvarchar(max)
    SET @sql = N'select stuff((select '','' + cast(' + @field + ' as varchar(max)) ' + @fromclause + ' for xml path('''')),1,1,'''') as field_value'
    EXEC sp_executesql @sql
END
GO
