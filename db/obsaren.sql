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
    ash_verticalid int NOT NULL DEFAULT 0,
    ash_sms_templateid varchar(100) NULL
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

-- The alert's fields: a «display name» in the SMS / mail text takes the value of field_name in the alert script's first row.
CREATE TABLE alert_field_list (
    afl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    afl_ash_id int NOT NULL,
    afl_field_name varchar(200) NOT NULL,
    afl_display_name varchar(200) NOT NULL,
    afl_visible bit NOT NULL DEFAULT 1,
    afl_createddate datetime NULL DEFAULT getdate(),
    afl_modifydate datetime NULL
)
GO

-- Files attached to the alert's mail (written to afma_file_path from afma_file_binary when sent).
CREATE TABLE alert_mail_file_attached (
    amfa_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    amfa_ash_id int NOT NULL,
    afma_file_type varchar(20) NULL,
    afma_file_name varchar(200) NULL,
    afma_file_path varchar(500) NULL,
    afma_system varchar(100) NULL,
    afma_file_binary varbinary(max) NULL,
    afma_createddate datetime NULL DEFAULT getdate(),
    afma_modifydate datetime NULL
)
GO

-- Do-not-disturb numbers: never sent an alert SMS.
CREATE TABLE alert_dnd_number_list (
    adnl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    adnl_number varchar(20) NOT NULL,
    adnl_createddate datetime NULL DEFAULT getdate(),
    adnl_modifydate datetime NULL
)
GO

-- SMS gateways (asa_webclient_method 'DS' = GET with the arguments in the query string, else a form POST) and
-- their arguments (@mobilenumber / @smscontent in a value take the numbers / the text).
CREATE TABLE alert_sms_api (
    asa_id int NOT NULL PRIMARY KEY,
    asa_name varchar(100) NULL,
    asa_url varchar(500) NULL,
    asa_unicode_support bit NOT NULL DEFAULT 0,
    asa_msg_uicode_to_hexa bit NOT NULL DEFAULT 0,
    asa_unicode_add_represent_text bit NOT NULL DEFAULT 0,
    asa_convert_urlencode bit NOT NULL DEFAULT 0,
    asa_responce_sucess_status varchar(200) NULL DEFAULT '',
    asa_signature varchar(200) NULL DEFAULT '',
    asa_default bit NOT NULL DEFAULT 0,
    asa_active bit NOT NULL DEFAULT 1,
    asa_webclient_method varchar(10) NULL DEFAULT '',
    asa_createddate datetime NULL DEFAULT getdate(),
    asa_modifydate datetime NULL
)
GO

CREATE TABLE alert_sms_api_argument_setting (
    asaas_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    asaas_asa_id int NOT NULL,
    asaas_api_caption varchar(100) NULL,
    asaas_api_key varchar(100) NOT NULL,
    asaas_api_key_value varchar(500) NULL DEFAULT '',
    asaas_api_ignore_unicode_message bit NOT NULL DEFAULT 0,
    asaas_is_unicode_key bit NOT NULL DEFAULT 0,
    asaas_is_templetid bit NOT NULL DEFAULT 0,
    asaas_read_only bit NOT NULL DEFAULT 0
)
GO

-- Mail servers the alerts send through (mail_id 0 asks for the default one); mail_enablessl / mail_tsl are 1 or 0.
CREATE TABLE mailconfig (
    mail_id int NOT NULL PRIMARY KEY,
    mail_serverid int NOT NULL DEFAULT 0,
    mail_code varchar(50) NULL,
    mail_smtp varchar(200) NULL,
    mail_port int NOT NULL DEFAULT 25,
    mail_enablessl int NOT NULL DEFAULT 0,
    mail_fromemail varchar(200) NULL,
    mail_password varchar(200) NULL,
    mail_cc varchar(500) NULL,
    mail_companyid int NOT NULL DEFAULT 0,
    mail_default bit NOT NULL DEFAULT 0,
    mail_active bit NOT NULL DEFAULT 1,
    mail_tsl int NOT NULL DEFAULT 0,
    mail_displayname varchar(200) NULL,
    mail_createdate datetime NULL DEFAULT getdate(),
    mail_modifydate datetime NULL
)
GO

-- One row per SMS or mail sent (asl_status 1) or refused (0), with the gateway's answer or the error.
CREATE TABLE alert_send_log (
    asl_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    asl_ash_id int NOT NULL DEFAULT 0,
    asl_log_type varchar(10) NULL,
    asl_sender varchar(200) NULL,
    asl_valid_mobile_email varchar(max) NULL,
    asl_invalid_mobile_email varchar(max) NULL,
    asl_dnd_mobile_email varchar(max) NULL,
    asl_email_subject varchar(500) NULL,
    asl_mobile_email_content varchar(max) NULL,
    asl_status int NOT NULL DEFAULT 0,
    asl_status_log varchar(max) NULL,
    asl_sms_mail_config_id int NOT NULL DEFAULT 0,
    asl_request_system varchar(100) NULL,
    asl_script_argument_value varchar(max) NULL,
    asl_createddate datetime NULL DEFAULT getdate()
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
    mtr_printer_system_name varchar(200) NULL DEFAULT '',
    mtr_temp_rackids varchar(max) NULL DEFAULT '',
    mtr_temp_ispacker varchar(5) NULL DEFAULT '0'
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
-- in the query takes @ProductCode when given; the WPF pick list's settings: position, ProcDefaultValue,
-- IsProcedure, FilterMode, GetTopReceord, FooterMode with FooterQuery, FooterFilterClm, Footerheight), its
-- columns in order and its footer columns (lov_footer_columns, db/wpflov.sql).
CREATE PROCEDURE getlovquery
    @lovid varchar(100),
    @ProductCode varchar(50) = ''
AS
BEGIN
    SELECT CASE WHEN isnull(@ProductCode, '') = '' THEN lh_query ELSE replace(lh_query, '<<PRODUCTCODE>>', @ProductCode) END AS Query,
        lh_title AS LOVTitle, isnull(lh_orderby, '') AS OrderBy, isnull(lh_uniqueclm, '') AS uniqueclm, isnull(lh_groupbyclm, '') AS GroupByClm,
        lh_position AS position, lh_procdefaultvalue AS ProcDefaultValue, lh_isprocedure AS IsProcedure, lh_filtermode AS FilterMode,
        lh_gettoprecord AS GetTopReceord, lh_footermode AS FooterMode, lh_footerquery AS FooterQuery, lh_footerfilterclm AS FooterFilterClm,
        lh_footerheight AS Footerheight
    FROM lov_hdr
    WHERE lh_id = @lovid

    SELECT ld_column_name AS rd_column_name, isnull(ld_column_caption, ld_column_name) AS rd_column_caption, ld_column_width AS rd_column_width,
        ld_column_type AS rd_column_type, ld_column_align AS rd_column_align, ld_column_order AS rd_column_order,
        ld_column_position AS rd_column_position, ld_isvisible AS ColumnVisible, ld_showheader AS ShowHeader,
        0 AS rd_report_id, isnull(ld_column_caption, ld_column_name) AS langstring, ld_column_format AS rd_column_format, '' AS rd_column_image,
        '' AS rd_column_paramnames, '' AS rd_column_paramcolumn, '' AS columnstyle
    FROM lov_dtl
    WHERE ld_id = @lovid
    ORDER BY ld_column_order

    SELECT lfc_column_name AS rd_column_name, isnull(lfc_column_caption, lfc_column_name) AS langstring, lfc_column_type AS rd_column_type,
        lfc_column_width AS rd_column_width, lfc_column_align AS rd_column_align, lfc_isvisible AS ColumnVisible
    FROM lov_footer_columns
    WHERE lfc_id = @lovid
    ORDER BY lfc_column_order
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

-- Cashier module: the counters of a company and their users per web module (cum_module_id 0 = bills at the
-- counter, 1 = tenders the counter's bills, 2 = takes stock), the tender types, the tender screen's controls.
CREATE TABLE counter_master (
    ctr_id int NOT NULL PRIMARY KEY,
    ctr_name varchar(100) NOT NULL,
    ctr_companyid int NOT NULL DEFAULT 0,
    ctr_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE counter_user_mapping (
    cum_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    cum_ctr_id int NOT NULL,
    cum_um_id int NOT NULL,
    cum_module_id int NOT NULL DEFAULT 0
)
GO

CREATE TABLE Tender_Hdr (
    TNH_ID int NOT NULL PRIMARY KEY,
    TNH_Caption varchar(100) NOT NULL,
    TNH_Active bit NOT NULL DEFAULT 1,
    TNH_Isdefault bit NOT NULL DEFAULT 0,
    TNH_Order int NOT NULL DEFAULT 0
)
GO

-- SCS_Show: 1 shown, 0 hidden (per company, 0 = every company, and role).
CREATE TABLE screen_control_setting (
    SCS_Id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    SCS_CompanyId int NOT NULL DEFAULT 0,
    SCS_RoleId int NOT NULL,
    SCS_ScreenId int NOT NULL,
    SCS_ScreenName varchar(100) NULL,
    SCS_ControlName varchar(100) NOT NULL,
    SCS_ControlID varchar(100) NULL,
    SCS_ControlDesc varchar(200) NULL,
    SCS_Show int NOT NULL DEFAULT 1
)
GO

-- Users who log in to a web module of the company (the users of its counters for that module).
CREATE PROCEDURE usp_counter_user_list
    @companyid int,
    @moduleid int
AS
BEGIN
    SELECT DISTINCT u.um_id, u.um_name, u.um_password, u.um_roleid, u.um_roleid AS RoleId, @companyid AS companyid,
        cast(@companyid AS varchar(20)) AS accesscompany, @moduleid AS tag
    FROM user_master u
    INNER JOIN counter_user_mapping m ON m.cum_um_id = u.um_id AND m.cum_module_id = @moduleid
    INNER JOIN counter_master c ON c.ctr_id = m.cum_ctr_id AND c.ctr_active = 1 AND c.ctr_companyid = @companyid
    WHERE u.um_status = 1
    ORDER BY u.um_name
END
GO

-- Bills waiting for the cashier's tender: not yet tendered, billed by a user of a counter the cashier tenders.
CREATE PROCEDURE usp_counter_bills_list
    @userid int
AS
BEGIN
    SELECT @userid AS cashierid, c.ctr_id AS counterid, c.ctr_name AS countername, sh.sh_billamount,
        convert(varchar(10), sh.sh_billdate, 103) AS sh_billdate, sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) AS sh_billno,
        sh.sh_companyid, sh.sh_seqno, sh.sh_tranyear, u.um_id, u.um_name, convert(varchar(5), sh.sh_billts, 108) AS billtimestyle
    FROM counter_user_mapping cashier
    INNER JOIN counter_master c ON c.ctr_id = cashier.cum_ctr_id AND c.ctr_active = 1
    INNER JOIN counter_user_mapping biller ON biller.cum_ctr_id = c.ctr_id AND biller.cum_module_id = 0
    INNER JOIN sales_header sh ON sh.sh_userid = biller.cum_um_id AND sh.sh_companyid = c.ctr_companyid AND sh.sh_cashierid = 0
    INNER JOIN user_master u ON u.um_id = sh.sh_userid
    WHERE cashier.cum_um_id = @userid AND cashier.cum_module_id = 1
    ORDER BY sh.sh_billts, sh.sh_seqno
END
GO

-- The tender screen's controls for the company and role.
CREATE PROCEDURE getControlSetting
    @companyid int,
    @roleid int,
    @screenid int,
    @screenname varchar(100)
AS
BEGIN
    SELECT SCS_ControlName, SCS_ControlID, SCS_Show, SCS_ControlDesc
    FROM screen_control_setting
    WHERE SCS_ScreenId = @screenid AND SCS_RoleId = @roleid AND SCS_CompanyId IN (0, @companyid)
END
GO

-- The role's settings for the company (conf_company_id 0 = every company).
CREATE PROCEDURE usp_get_web_configuration
    @roleid int,
    @companyid int
AS
BEGIN
    SELECT conf_role_id, conf_company_id, conf_name, conf_value
    FROM configuration
    WHERE conf_role_id = @roleid AND conf_company_id IN (0, @companyid)
END
GO

-- An active user by name, with the role and the company of the user's first counter.
CREATE PROCEDURE GetLogin
    @username varchar(100)
AS
BEGIN
    SELECT u.um_id, u.um_name, u.um_password, u.um_roleid AS RoleId,
        isnull((SELECT min(c.ctr_companyid) FROM counter_user_mapping m INNER JOIN counter_master c ON c.ctr_id = m.cum_ctr_id WHERE m.cum_um_id = u.um_id), 0) AS companyid
    FROM user_master u
    WHERE u.um_name = @username AND u.um_status = 1
END
GO

-- Active companies that have racks (their own or the common ones, company 0), for a tablet to map its racks.
CREATE PROCEDURE usp_company_with_rack_list
    @deviceid varchar(200)
AS
BEGIN
    SELECT c.cmp_id, c.cmp_name
    FROM company_master c
    WHERE c.cmp_activemode = 1 AND EXISTS (SELECT 1 FROM Rack_Master r WHERE r.Rack_Active = 1 AND r.Rack_Companyid IN (0, c.cmp_id))
    ORDER BY c.cmp_id
END
GO

-- Item picking: the steps of a bill's distribution (picking, checking, packing ...) as the tablets' menu, each
-- with the procedure that lists its bills (#QS_deviceid / #QS_isascending replaced by the tablet and the order).
-- The same stages drive 011's distribution board (db/wpfdistribution.sql), per basis (BDM_BasedOn B: bills,
-- P: pack slips): order, users a stage needs, the board's panel (shown, size, place, colour).
CREATE TABLE BillDistribution_Master (
    bdm_id int NOT NULL,
    BDM_BasedOn varchar(1) NOT NULL DEFAULT 'B',
    bdm_desc varchar(100) NOT NULL DEFAULT '',
    bdm_active int NOT NULL DEFAULT 1,
    BDM_Ismandatory int NOT NULL DEFAULT 0,
    bdm_processorder int NOT NULL DEFAULT 0,
    BDM_UserCount int NOT NULL DEFAULT 1,
    BDM_Autopickup int NOT NULL DEFAULT 0,
    BDM_Processtype int NOT NULL DEFAULT 0,
    BDM_EveryBilllogin int NOT NULL DEFAULT 0,
    BDM_ShowGrid int NOT NULL DEFAULT 1,
    BDM_Height decimal(18, 2) NOT NULL DEFAULT 300,
    BDM_Width decimal(18, 2) NOT NULL DEFAULT 400,
    BDM_Xpos decimal(18, 2) NOT NULL DEFAULT 0,
    BDM_Ypos decimal(18, 2) NOT NULL DEFAULT 0,
    BDM_ColorCode int NOT NULL DEFAULT 0,
    bdm_execute_usp_name varchar(500) NULL DEFAULT '',
    bdm_allow_edit varchar(5) NULL DEFAULT '0',
    bdm_web_icon_script varchar(500) NULL DEFAULT '',
    bdm_web_url varchar(500) NULL DEFAULT '',
    PRIMARY KEY (bdm_id, BDM_BasedOn)
)
GO

-- A bill on its way through the steps: its tray (siph_barcode), the step it is at, held (still being worked) or done.
CREATE TABLE sales_item_picking_head (
    siph_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    siph_sh_seqno bigint NOT NULL,
    siph_sh_companyid int NOT NULL,
    siph_sh_tranyear varchar(10) NOT NULL,
    siph_sh_billserial_billno varchar(50) NULL,
    siph_sh_deliverymode int NOT NULL DEFAULT 0,
    siph_barcode varchar(100) NOT NULL,
    siph_mtr_id varchar(200) NULL,
    siph_bdm_id int NOT NULL DEFAULT 0,
    siph_itemcount int NOT NULL DEFAULT 0,
    siph_discrepancy_count int NOT NULL DEFAULT 0,
    siph_hold int NOT NULL DEFAULT 0,
    siph_completed int NOT NULL DEFAULT 0,
    siph_billed int NOT NULL DEFAULT 1,
    siph_created_date datetime NULL DEFAULT getdate(),
    siph_modified_date datetime NULL DEFAULT getdate()
)
GO

-- The picked quantity and discrepancy of each bill line.
CREATE TABLE sales_item_picking_detail (
    sipd_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    sipd_siph_id bigint NOT NULL,
    sipd_sd_sno int NOT NULL,
    sipd_product_code int NOT NULL DEFAULT 0,
    sipd_batchid int NOT NULL DEFAULT 0,
    sipd_modified_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sipd_psids_id int NOT NULL DEFAULT 0,
    sipd_bdm_id int NOT NULL DEFAULT 0,
    sipd_user_id int NOT NULL DEFAULT 0,
    sipd_modified_date datetime NULL DEFAULT getdate()
)
GO

-- Who worked on a bill at which step, from when to when.
CREATE TABLE sales_item_picking_log (
    sipl_id bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    sipl_siph_id bigint NOT NULL,
    sipl_bdm_id int NOT NULL DEFAULT 0,
    sipl_mtr_id varchar(200) NULL,
    sipl_user_id int NOT NULL DEFAULT 0,
    sipl_start_date datetime NULL,
    sipl_end_date datetime NULL
)
GO

CREATE TABLE picking_sales_item_discrepancy_status (
    psids_id int NOT NULL PRIMARY KEY,
    psids_name varchar(100) NOT NULL,
    psids_allow_batch_selection int NOT NULL DEFAULT 0,
    psids_allow_batch_qty int NOT NULL DEFAULT 0,
    psids_active int NOT NULL DEFAULT 1
)
GO

-- Filters of a step's bill list: pdsfs_usp_name lists (id, idvalue) pairs (@mtr_id = the tablet), matched against the
-- list's column pdsfs_dest_search_field_name.
CREATE TABLE picking_device_screen_filter_setting (
    pdsfs_id int NOT NULL PRIMARY KEY,
    pdsfs_bdm_id int NOT NULL DEFAULT 0,
    pdsfs_name varchar(100) NOT NULL,
    pdsfs_usp_name varchar(500) NOT NULL,
    pdsfs_active bit NOT NULL DEFAULT 1,
    pdsfs_dest_search_field_name varchar(100) NULL
)
GO

-- The lines a bill carries, one row per line as a tablet saves them.
CREATE TYPE uty_sales_item_picking_detail AS TABLE (
    seqno bigint,
    companyid int,
    tranyear varchar(10),
    sno int,
    product_code int,
    batchid int,
    qty decimal(18, 3),
    psids_id int,
    bdm_id int,
    userid int
)
GO

-- The steps of a registered tablet's menu.
CREATE PROCEDURE usp_sales_item_picking_menu
    @deviceid varchar(200)
AS
BEGIN
    SELECT bdm_id, bdm_desc, bdm_active, bdm_processorder, bdm_execute_usp_name, bdm_allow_edit, bdm_web_icon_script, bdm_web_url
    FROM BillDistribution_Master
    WHERE bdm_active = 1 AND EXISTS (SELECT 1 FROM mobile_tablet_register WHERE mtr_id = @deviceid)
    ORDER BY bdm_processorder, bdm_id
END
GO

-- The picking step's bills: the tablet company's bills not picked yet (no tray, or picking held), oldest first
-- unless @isascending is 0.
CREATE PROCEDURE usp_picking_bill_list
    @deviceid varchar(200),
    @isascending int
AS
BEGIN
    SELECT sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) AS sh_billno, sh.sh_billdate, sh.sh_seqno, sh.sh_companyid, sh.sh_tranyear,
        sh.sh_deliverymode, isnull(c.cus_name, sh.sh_custname) AS cus_name, isnull(c.cus_address, '') AS cus_address,
        (SELECT count(*) FROM sales_detail sd WHERE sd.sd_seqno = sh.sh_seqno AND sd.sd_companyid = sh.sh_companyid AND sd.sd_tranyear = sh.sh_tranyear) AS itemcount
    FROM sales_header sh
    INNER JOIN mobile_tablet_register m ON m.mtr_id = @deviceid AND m.mtr_companyid = sh.sh_companyid
    LEFT JOIN customer_master c ON c.cus_code = sh.sh_custcode
    WHERE NOT EXISTS (SELECT 1 FROM sales_item_picking_head h WHERE h.siph_sh_seqno = sh.sh_seqno AND h.siph_sh_companyid = sh.sh_companyid
        AND h.siph_sh_tranyear = sh.sh_tranyear AND h.siph_completed = 1)
    ORDER BY CASE WHEN @isascending = 0 THEN -sh.sh_seqno ELSE sh.sh_seqno END
END
GO

-- The next step's list: trays of the tablet company's bills whose picking is done.
CREATE PROCEDURE usp_picking_tray_list
    @deviceid varchar(200)
AS
BEGIN
    SELECT h.siph_sh_seqno, h.siph_sh_companyid, h.siph_sh_tranyear, h.siph_sh_billserial_billno, h.siph_barcode, h.siph_itemcount,
        h.siph_sh_deliverymode, h.siph_discrepancy_count
    FROM sales_item_picking_head h
    INNER JOIN mobile_tablet_register m ON m.mtr_id = @deviceid AND m.mtr_companyid = h.siph_sh_companyid
    WHERE h.siph_completed = 1
    ORDER BY h.siph_modified_date
END
GO

-- Racks with the number of products kept in each and the tablets they are mapped to (one row per tablet).
CREATE PROCEDURE usp_picking_rack_report
AS
BEGIN
    SELECT r.rack_id, r.Rack_Name AS rack_name, r.rack_order, r.rack_parentrackid,
        (SELECT count(*) FROM product_master p WHERE p.prod_rackno = cast(r.rack_id AS varchar(20))) AS prod_mapped,
        CASE WHEN m.mtr_id IS NULL THEN 0 ELSE 1 END AS device_mapped, isnull(m.mtr_id, '') AS mtr_id
    FROM Rack_Master r
    LEFT JOIN mobile_tablet_register m ON (',' + m.mtr_rackids + ',') LIKE ('%,' + cast(r.rack_id AS varchar(20)) + ',%')
    WHERE r.Rack_Active = 1
    ORDER BY r.rack_order, r.Rack_Name
END
GO

-- The registered tablets with their company and printer.
CREATE PROCEDURE usp_picking_device_list
AS
BEGIN
    SELECT m.mtr_id, m.mtr_name, m.mtr_companyid, isnull(c.cmp_name, '') AS cmp_name, isnull(m.mtr_printer_system_name, '') AS mtr_printer_system_name
    FROM mobile_tablet_register m
    LEFT JOIN company_master c ON c.cmp_id = m.mtr_companyid
    ORDER BY m.mtr_name
END
GO

-- The lines of a bill for the tablet: those in its racks (the racks picked for this session, else its own; none = all).
CREATE PROCEDURE usp_picking_sales_item_list
    @deviceid varchar(200),
    @seqno bigint,
    @companyid int,
    @tranyear varchar(10),
    @screenid varchar(20)
AS
BEGIN
    DECLARE @racks varchar(max)
    SELECT @racks = CASE WHEN isnull(mtr_temp_rackids, '') <> '' THEN mtr_temp_rackids ELSE isnull(mtr_rackids, '') END
    FROM mobile_tablet_register WHERE mtr_id = @deviceid
    SELECT sd.sd_seqno, sd.sd_companyid, sd.sd_tranyear, sd.sd_sno, sd.sd_product_code, sd.sd_product_name, sd.sd_batchid, sd.sd_bat_batchno,
        sd.sd_bat_expiry, sd.sd_bat_mrp, sd.sd_totalqty, sd.sd_bat_totalstock, sd.sd_rack_id, sd.sd_rack_name,
        isnull(d.sipd_psids_id, 0) AS psids_id, isnull(s.psids_name, '') AS psids_name, isnull(d.sipd_modified_qty, sd.sd_totalqty) AS sipd_modified_qty
    FROM sales_detail sd
    LEFT JOIN sales_item_picking_head h ON h.siph_sh_seqno = sd.sd_seqno AND h.siph_sh_companyid = sd.sd_companyid AND h.siph_sh_tranyear = sd.sd_tranyear
    LEFT JOIN sales_item_picking_detail d ON d.sipd_siph_id = h.siph_id AND d.sipd_sd_sno = sd.sd_sno
    LEFT JOIN picking_sales_item_discrepancy_status s ON s.psids_id = d.sipd_psids_id
    WHERE sd.sd_seqno = @seqno AND sd.sd_companyid = @companyid AND sd.sd_tranyear = @tranyear
      AND (isnull(@racks, '') = '' OR (',' + @racks + ',') LIKE ('%,' + isnull(sd.sd_rack_id, '') + ',%'))
    ORDER BY sd.sd_rack_name, sd.sd_sno
END
GO

-- A tray for a bill at a step: refused while the tray carries another bill not yet done.
CREATE PROCEDURE usp_save_sales_item_picking_head
    @mtr_id varchar(200),
    @seqno bigint,
    @companyid int,
    @tranyear varchar(10),
    @billserial_billno varchar(50),
    @barcode varchar(100),
    @bdm_id int,
    @user_id int,
    @start_date datetime,
    @result varchar(1000) OUTPUT
AS
BEGIN
    DECLARE @id bigint, @other varchar(50)
    SELECT TOP 1 @other = siph_sh_billserial_billno FROM sales_item_picking_head
    WHERE siph_barcode = @barcode AND siph_completed = 0 AND NOT (siph_sh_seqno = @seqno AND siph_sh_companyid = @companyid AND siph_sh_tranyear = @tranyear)
    IF @other IS NOT NULL
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"Tray ' + replace(@barcode, '"', '') + ' is in use for bill # ' + @other + '."}'
        RETURN
    END
    SELECT @id = siph_id FROM sales_item_picking_head WHERE siph_sh_seqno = @seqno AND siph_sh_companyid = @companyid AND siph_sh_tranyear = @tranyear
    IF @id IS NULL
    BEGIN
        INSERT INTO sales_item_picking_head (siph_sh_seqno, siph_sh_companyid, siph_sh_tranyear, siph_sh_billserial_billno, siph_sh_deliverymode, siph_barcode, siph_mtr_id, siph_bdm_id, siph_itemcount)
        SELECT sh_seqno, sh_companyid, sh_tranyear, @billserial_billno, sh_deliverymode, @barcode, @mtr_id, @bdm_id,
            (SELECT count(*) FROM sales_detail WHERE sd_seqno = @seqno AND sd_companyid = @companyid AND sd_tranyear = @tranyear)
        FROM sales_header WHERE sh_seqno = @seqno AND sh_companyid = @companyid AND sh_tranyear = @tranyear
        SET @id = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE sales_item_picking_head SET siph_barcode = @barcode, siph_mtr_id = @mtr_id, siph_bdm_id = @bdm_id, siph_completed = 0, siph_modified_date = getdate()
        WHERE siph_id = @id
    IF @id IS NULL
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"Bill # ' + @billserial_billno + ' not found."}'
        RETURN
    END
    INSERT INTO sales_item_picking_log (sipl_siph_id, sipl_bdm_id, sipl_mtr_id, sipl_user_id, sipl_start_date) VALUES (@id, @bdm_id, @mtr_id, @user_id, @start_date)
    SET @result = '{"Result":"Tray ' + replace(@barcode, '"', '') + ' assigned to bill # ' + @billserial_billno + '.","ErrorMessage":""}'
END
GO

-- Saves the picked lines of a bill at a step; @hold 1 keeps the step open, else it is done.
CREATE PROCEDURE usp_save_sales_item_picking_details
    @items uty_sales_item_picking_detail READONLY,
    @hold varchar(5),
    @result varchar(1000) OUTPUT
AS
BEGIN
    DECLARE @id bigint, @bdm_id int, @user_id int
    SELECT TOP 1 @id = h.siph_id, @bdm_id = i.bdm_id, @user_id = i.userid FROM @items i
    INNER JOIN sales_item_picking_head h ON h.siph_sh_seqno = i.seqno AND h.siph_sh_companyid = i.companyid AND h.siph_sh_tranyear = i.tranyear
    IF @id IS NULL
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"Assign a tray to the bill first."}'
        RETURN
    END
    DELETE FROM sales_item_picking_detail WHERE sipd_siph_id = @id AND sipd_sd_sno IN (SELECT sno FROM @items)
    INSERT INTO sales_item_picking_detail (sipd_siph_id, sipd_sd_sno, sipd_product_code, sipd_batchid, sipd_modified_qty, sipd_psids_id, sipd_bdm_id, sipd_user_id)
    SELECT @id, sno, product_code, batchid, qty, isnull(psids_id, 0), bdm_id, userid FROM @items
    UPDATE sales_item_picking_head SET siph_bdm_id = @bdm_id, siph_hold = CASE WHEN @hold = '1' THEN 1 ELSE 0 END,
        siph_completed = CASE WHEN @hold = '1' THEN 0 ELSE 1 END, siph_modified_date = getdate(),
        siph_discrepancy_count = (SELECT count(*) FROM sales_item_picking_detail WHERE sipd_siph_id = @id AND sipd_psids_id > 0)
    WHERE siph_id = @id
    IF @hold <> '1'
        UPDATE sales_item_picking_log SET sipl_end_date = getdate() WHERE sipl_siph_id = @id AND sipl_end_date IS NULL
    SET @result = '{"Result":"' + CASE WHEN @hold = '1' THEN 'Held.' ELSE 'Saved.' END + '","ErrorMessage":""}'
END
GO

-- After the bill was edited: picked lines of removed bill lines go, the item count follows the bill.
CREATE PROCEDURE usp_refresh_sales_item_picking_detail
    @seqno bigint,
    @companyid int,
    @tranyear varchar(10)
AS
BEGIN
    DECLARE @id bigint
    SELECT @id = siph_id FROM sales_item_picking_head WHERE siph_sh_seqno = @seqno AND siph_sh_companyid = @companyid AND siph_sh_tranyear = @tranyear
    DELETE FROM sales_item_picking_detail WHERE sipd_siph_id = @id
      AND sipd_sd_sno NOT IN (SELECT sd_sno FROM sales_detail WHERE sd_seqno = @seqno AND sd_companyid = @companyid AND sd_tranyear = @tranyear)
    UPDATE sales_item_picking_head SET siph_itemcount = (SELECT count(*) FROM sales_detail WHERE sd_seqno = @seqno AND sd_companyid = @companyid AND sd_tranyear = @tranyear),
        siph_discrepancy_count = (SELECT count(*) FROM sales_item_picking_detail WHERE sipd_siph_id = @id AND sipd_psids_id > 0)
    WHERE siph_id = @id
END
GO

-- The racks a tablet works on for this session (from the picking or the packing screen).
CREATE PROCEDURE usp_save_mobile_tablet_temp_rackids
    @deviceid varchar(200),
    @rackids varchar(max),
    @ispackerscreen varchar(5),
    @result varchar(1000) OUTPUT
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM mobile_tablet_register WHERE mtr_id = @deviceid)
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"Device is not registered."}'
        RETURN
    END
    UPDATE mobile_tablet_register SET mtr_temp_rackids = @rackids, mtr_temp_ispacker = @ispackerscreen WHERE mtr_id = @deviceid
    SET @result = '{"Result":"Racks saved.","ErrorMessage":""}'
END
GO

-- Stock in the tablet's racks: batches with quantity of the products kept there.
CREATE PROCEDURE usp_picking_stock_list
    @deviceid varchar(200)
AS
BEGIN
    DECLARE @racks varchar(max), @companyid int
    SELECT @companyid = mtr_companyid, @racks = CASE WHEN isnull(mtr_temp_rackids, '') <> '' THEN mtr_temp_rackids ELSE isnull(mtr_rackids, '') END
    FROM mobile_tablet_register WHERE mtr_id = @deviceid
    SELECT p.prod_name, b.bat_batchno, b.bat_expiry, b.bat_mrp, b.bat_qty, isnull(r.Rack_Name, '') AS rack_name, isnull(g.godown_name, '') AS godown_name
    FROM batch_master b
    INNER JOIN product_master p ON p.prod_code = b.bat_prodcode
    LEFT JOIN Rack_Master r ON cast(r.rack_id AS varchar(20)) = p.prod_rackno
    LEFT JOIN godown_master g ON g.godown_code = b.bat_godownid
    WHERE b.bat_companyid = @companyid AND b.bat_qty > 0
      AND (isnull(@racks, '') = '' OR (',' + @racks + ',') LIKE ('%,' + p.prod_rackno + ',%'))
    ORDER BY p.prod_name, b.bat_expiry
END
GO

-- Systems that have print profiles mapped (a tablet's bills print there).
CREATE PROCEDURE usp_get_preprint_mapped_system_name
AS
BEGIN
    SELECT DISTINCT PPS_systemName AS systemname FROM PrePrint_systemdt ORDER BY PPS_systemName
END
GO

CREATE PROCEDURE usp_save_device_print_system_name
    @deviceid varchar(200),
    @printername varchar(200),
    @result varchar(1000) OUTPUT
AS
BEGIN
    UPDATE mobile_tablet_register SET mtr_printer_system_name = @printername WHERE mtr_id = @deviceid
    SET @result = CASE WHEN @@ROWCOUNT = 0 THEN '{"Result":"","ErrorMessage":"Device is not registered."}' ELSE '{"Result":"Sucess","ErrorMessage":""}' END
END
GO

-- Prescription upload: bills whose number (serial and number) starts with the typed text; foldername keeps a bill's
-- images apart from every other bill's.
CREATE PROCEDURE usp_prescription_billno_list
    @searchterm varchar(50)
AS
BEGIN
    SELECT TOP 20 sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) AS billnumber, isnull(c.cmp_name, '') AS companyname, sh.sh_tranyear AS sh_Tranyear,
        sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) + '_' + cast(sh.sh_companyid AS varchar(10)) + '_' + sh.sh_tranyear AS foldername,
        isnull(cu.cus_name, isnull(sh.sh_custname, '')) AS cus_name, isnull(cu.cus_mobile, '') AS cus_mobile, sh.sh_billamount
    FROM sales_header sh
    LEFT JOIN company_master c ON c.cmp_id = sh.sh_companyid
    LEFT JOIN customer_master cu ON cu.cus_code = sh.sh_custcode
    WHERE sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) LIKE @searchterm + '%'
    ORDER BY sh.sh_billdate DESC, sh.sh_seqno DESC
END
GO

-- Web stock taking: one count (transid = the open web_stock_taking_header, 0 = open one) as the page saves it.
CREATE TYPE uty_web_stock_taking AS TABLE (
    transid bigint,
    userid int,
    companyid int,
    productcode varchar(50),
    batchid bigint,
    qty decimal(18, 3)
)
GO

-- Products whose name starts with the text, in the category / manufacturer / rack chosen ('' = any): the first 50,
-- with the count of all that match.
CREATE PROCEDURE usp_web_stock_taking_product_list
    @searchtext varchar(100),
    @companyid int,
    @pcatid varchar(20),
    @mfrid varchar(20),
    @rackid varchar(20)
AS
BEGIN
    DECLARE @count int
    SELECT @count = count(*) FROM product_master p
    WHERE p.prod_name LIKE @searchtext + '%' AND p.prod_companyid IN (0, @companyid)
      AND (@pcatid = '' OR cast(p.prod_catcode AS varchar(20)) = @pcatid) AND (@mfrid = '' OR cast(p.prod_mfrcode AS varchar(20)) = @mfrid)
      AND (@rackid = '' OR p.prod_rackno = @rackid)
    SELECT TOP 50 p.prod_code, p.prod_name, p.prod_pack, isnull(p.prod_mfrshortname, '') AS prod_mfrshortname, isnull(c.cmp_shortname, '') AS prod_cmpshortname,
        CASE WHEN @count > 50 THEN 50 ELSE @count END AS topcount, @count AS prod_count
    FROM product_master p
    LEFT JOIN company_master c ON c.cmp_id = p.prod_companyid
    WHERE p.prod_name LIKE @searchtext + '%' AND p.prod_companyid IN (0, @companyid)
      AND (@pcatid = '' OR cast(p.prod_catcode AS varchar(20)) = @pcatid) AND (@mfrid = '' OR cast(p.prod_mfrcode AS varchar(20)) = @mfrid)
      AND (@rackid = '' OR p.prod_rackno = @rackid)
    ORDER BY p.prod_name
END
GO

-- The product's batches (or the one asked for) in the company of the user's open count, with what the user counted.
CREATE PROCEDURE usp_web_stock_taking_batch_list
    @productcode varchar(50),
    @batchid varchar(20),
    @userid int
AS
BEGIN
    DECLARE @transid bigint, @companyid int
    SELECT TOP 1 @transid = wsth_id, @companyid = wsth_companyid FROM web_stock_taking_header WHERE wsth_userid = @userid AND wsth_status = 'O' ORDER BY wsth_id DESC
    SELECT b.bat_batchid, b.bat_batchno, right(convert(varchar(10), b.bat_expiry, 103), 7) AS bat_expiry, b.bat_mrp, b.bat_salerate,
        isnull(g.godown_name, '') AS bat_godown_name,
        isnull((SELECT sum(d.wstd_qty) FROM web_stock_taking_detail d WHERE d.wstd_wsth_id = @transid AND d.wstd_product_code = @productcode AND d.wstd_batchid = b.bat_batchid), 0) AS taking_qty
    FROM batch_master b
    LEFT JOIN godown_master g ON g.godown_code = b.bat_godownid
    WHERE cast(b.bat_prodcode AS varchar(50)) = @productcode AND (@batchid = '' OR cast(b.bat_batchid AS varchar(20)) = @batchid)
      AND (@companyid IS NULL OR b.bat_companyid = @companyid)
    ORDER BY b.bat_expiry
END
GO

-- Saves the counted quantity of a batch into the user's open count (a new one when there is none); @result holds its id.
CREATE PROCEDURE usp_save_web_stock_taking
    @stocktaking uty_web_stock_taking READONLY,
    @result varchar(1000) OUTPUT
AS
BEGIN
    DECLARE @transid bigint, @userid int, @companyid int, @id bigint
    SELECT TOP 1 @transid = transid, @userid = userid, @companyid = companyid FROM @stocktaking
    IF isnull(@transid, 0) > 0
    BEGIN
        SELECT @id = wsth_id FROM web_stock_taking_header WHERE wsth_id = @transid AND wsth_status = 'O'
        IF @id IS NULL
        BEGIN
            SET @result = '{"Result":"","ErrorMessage":"Stock taking ' + cast(@transid AS varchar(20)) + ' is closed."}'
            RETURN
        END
    END
    ELSE
    BEGIN
        SELECT TOP 1 @id = wsth_id FROM web_stock_taking_header WHERE wsth_userid = @userid AND wsth_companyid = @companyid AND wsth_status = 'O' ORDER BY wsth_id DESC
        IF @id IS NULL
        BEGIN
            INSERT INTO web_stock_taking_header (wsth_userid, wsth_companyid) VALUES (@userid, @companyid)
            SET @id = SCOPE_IDENTITY()
        END
    END
    DELETE FROM web_stock_taking_detail WHERE wstd_wsth_id = @id
      AND EXISTS (SELECT 1 FROM @stocktaking s WHERE s.productcode = wstd_product_code AND s.batchid = wstd_batchid)
    INSERT INTO web_stock_taking_detail (wstd_wsth_id, wstd_product_code, wstd_batchid, wstd_qty)
    SELECT @id, productcode, batchid, qty FROM @stocktaking
    SET @result = '{"Result":"' + cast(@id AS varchar(20)) + '","ErrorMessage":""}'
END
GO

-- @transid 0: the user's counts (with user, company and number of rows); else the rows of that count.
CREATE PROCEDURE usp_web_stock_taking_data
    @transid bigint,
    @userid int
AS
BEGIN
    IF @transid = 0
        SELECT h.wsth_id, h.wsth_date, h.wsth_status, isnull(u.um_name, '') AS um_name, isnull(c.cmp_name, '') AS cmp_name,
            (SELECT count(*) FROM web_stock_taking_detail d WHERE d.wstd_wsth_id = h.wsth_id) AS totalrows
        FROM web_stock_taking_header h
        LEFT JOIN user_master u ON u.um_id = h.wsth_userid
        LEFT JOIN company_master c ON c.cmp_id = h.wsth_companyid
        WHERE h.wsth_userid = @userid
        ORDER BY h.wsth_id DESC
    ELSE
        SELECT isnull(p.prod_name, '') AS prod_name, isnull(b.bat_batchno, '') AS bat_batchno, b.bat_expiry, isnull(b.bat_mrp, 0) AS bat_mrp,
            isnull(b.bat_salerate, 0) AS bat_salerate, isnull(g.godown_name, '') AS godown_name, d.wstd_qty
        FROM web_stock_taking_detail d
        INNER JOIN web_stock_taking_header h ON h.wsth_id = d.wstd_wsth_id
        LEFT JOIN product_master p ON cast(p.prod_code AS varchar(50)) = d.wstd_product_code
        LEFT JOIN batch_master b ON b.bat_batchid = d.wstd_batchid AND b.bat_companyid = h.wsth_companyid
        LEFT JOIN godown_master g ON g.godown_code = b.bat_godownid
        WHERE d.wstd_wsth_id = @transid
        ORDER BY d.wstd_id
END
GO

-- Product import (ProductDownload): the vertical's product, drug and HSN masters as the CRM sends them, kept here.
-- The table types list the columns in the order of the CRM's JSON (data contract members, alphabetical).
CREATE TABLE vertical_product_master (
    vpm_code bigint NOT NULL PRIMARY KEY,
    vpm_name varchar(100) NULL,
    vpm_drugname varchar(1000) NULL,
    vpm_drugid varchar(100) NULL,
    vpm_pack varchar(20) NULL,
    vpm_boxunit int NOT NULL DEFAULT 0,
    vpm_baseunit int NOT NULL DEFAULT 0,
    vpm_weightperunit float NOT NULL DEFAULT 0,
    vpm_kom varchar(20) NULL,
    vpm_scheduletype int NOT NULL DEFAULT 0,
    vpm_catcode int NOT NULL DEFAULT 0,
    vpm_mfrcode int NOT NULL DEFAULT 0,
    vpm_mfrshortname varchar(20) NULL,
    vpm_mfrname varchar(100) NULL,
    vpm_hsncode int NOT NULL DEFAULT 0,
    vpm_rackid int NOT NULL DEFAULT 0,
    vpm_imported_date datetime NULL DEFAULT getdate()
)
GO

CREATE TABLE vertical_product_drug_master (
    vpdm_id int NOT NULL PRIMARY KEY,
    vpdm_name varchar(1000) NULL,
    vpdm_scheduletype float NOT NULL DEFAULT 0
)
GO

CREATE TABLE vertical_product_hsn_master (
    vphm_id int NOT NULL PRIMARY KEY,
    vphm_areaid int NOT NULL DEFAULT 0,
    vphm_code varchar(20) NULL,
    vphm_desc varchar(500) NULL,
    vphm_taxrate float NOT NULL DEFAULT 0,
    vphm_taxcode int NOT NULL DEFAULT 0,
    vphm_type int NOT NULL DEFAULT 0
)
GO

CREATE TYPE uty_vertical_product_master_import AS TABLE (
    vpm_baseunit int,
    vpm_boxunit int,
    vpm_catcode int,
    vpm_code bigint,
    vpm_drugid varchar(100),
    vpm_drugname varchar(1000),
    vpm_hsncode int,
    vpm_kom varchar(20),
    vpm_mfrcode int,
    vpm_mfrname varchar(100),
    vpm_mfrshortname varchar(20),
    vpm_name varchar(100),
    vpm_pack varchar(20),
    vpm_rackid int,
    vpm_scheduletype int,
    vpm_weightperunit float
)
GO

CREATE TYPE uty_vertical_product_drug_master_import AS TABLE (
    vpdm_id int,
    vpdm_name varchar(1000),
    vpdm_scheduletype float
)
GO

CREATE TYPE uty_vertical_product_hsn_master_import AS TABLE (
    vphm_areaid int,
    vphm_code varchar(20),
    vphm_desc varchar(500),
    vphm_id int,
    vphm_taxcode int,
    vphm_taxrate float,
    vphm_type int
)
GO

-- Keeps the downloaded rows, replacing those kept before under the same code; @result {"Result":"Saved",...}.
CREATE PROCEDURE usp_save_vertical_product_master_import
    @uvpmi uty_vertical_product_master_import READONLY,
    @uvpdmi uty_vertical_product_drug_master_import READONLY,
    @uvphmi uty_vertical_product_hsn_master_import READONLY,
    @result varchar(1000) OUTPUT
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM @uvpmi)
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"No products to save."}'
        RETURN
    END
    DELETE FROM vertical_product_master WHERE vpm_code IN (SELECT vpm_code FROM @uvpmi)
    INSERT INTO vertical_product_master (vpm_code, vpm_name, vpm_drugname, vpm_drugid, vpm_pack, vpm_boxunit, vpm_baseunit, vpm_weightperunit, vpm_kom,
        vpm_scheduletype, vpm_catcode, vpm_mfrcode, vpm_mfrshortname, vpm_mfrname, vpm_hsncode, vpm_rackid)
    SELECT vpm_code, vpm_name, vpm_drugname, vpm_drugid, vpm_pack, isnull(vpm_boxunit, 0), isnull(vpm_baseunit, 0), isnull(vpm_weightperunit, 0), vpm_kom,
        isnull(vpm_scheduletype, 0), isnull(vpm_catcode, 0), isnull(vpm_mfrcode, 0), vpm_mfrshortname, vpm_mfrname, isnull(vpm_hsncode, 0), isnull(vpm_rackid, 0)
    FROM @uvpmi
    DELETE FROM vertical_product_drug_master WHERE vpdm_id IN (SELECT vpdm_id FROM @uvpdmi)
    INSERT INTO vertical_product_drug_master (vpdm_id, vpdm_name, vpdm_scheduletype) SELECT vpdm_id, vpdm_name, isnull(vpdm_scheduletype, 0) FROM @uvpdmi
    DELETE FROM vertical_product_hsn_master WHERE vphm_id IN (SELECT vphm_id FROM @uvphmi)
    INSERT INTO vertical_product_hsn_master (vphm_id, vphm_areaid, vphm_code, vphm_desc, vphm_taxrate, vphm_taxcode, vphm_type)
    SELECT vphm_id, isnull(vphm_areaid, 0), vphm_code, vphm_desc, isnull(vphm_taxrate, 0), isnull(vphm_taxcode, 0), isnull(vphm_type, 0) FROM @uvphmi
    SET @result = '{"Result":"Saved","ErrorMessage":""}'
END
GO

-- A master's pick list for the import's mappings: the lov_hdr query of @lovid (<<COMPANYCODE>> = @cmpid).
CREATE PROCEDURE usp_Web_DefaProdImpTool_master_table_lov
    @lovid varchar(100),
    @cmpid varchar(20)
AS
BEGIN
    DECLARE @sql nvarchar(max)
    SELECT @sql = N'select ' + replace(lh_query, '<<COMPANYCODE>>', '@cmpid') + CASE WHEN isnull(lh_orderby, '') <> '' THEN ' order by ' + lh_orderby ELSE '' END
    FROM lov_hdr WHERE lh_id = @lovid
    IF @sql IS NOT NULL
        EXEC sp_executesql @sql, N'@cmpid varchar(20)', @cmpid = @cmpid
END
GO

-- Bill status: the bills of a rep's customers billed in the range, with the step each is at and the steps done.
CREATE PROCEDURE usp_sales_item_picking_track
    @repcode varchar(20),
    @fromdate datetime,
    @todate datetime
AS
BEGIN
    SELECT h.siph_sh_billserial_billno, sh.sh_billamount, isnull(c.cus_name, sh.sh_custname) AS cus_name, isnull(a.area_name, '') AS area_name,
        h.siph_sh_seqno, h.siph_sh_companyid, h.siph_sh_tranyear, h.siph_bdm_id, h.siph_billed, isnull(b.bdm_desc, '') AS bdm_desc, h.siph_modified_date,
        isnull(stuff((SELECT ', ' + isnull(lb.bdm_desc, '') + ' ' + convert(varchar(5), l.sipl_start_date, 108) + isnull('-' + convert(varchar(5), l.sipl_end_date, 108), '')
            FROM sales_item_picking_log l LEFT JOIN BillDistribution_Master lb ON lb.bdm_id = l.sipl_bdm_id
            WHERE l.sipl_siph_id = h.siph_id ORDER BY l.sipl_id FOR XML PATH('')), 1, 2, ''), '') AS detail_data,
        sh.sh_billdate, h.siph_itemcount AS salestotalitem, sh.sh_billts
    FROM sales_item_picking_head h
    INNER JOIN sales_header sh ON sh.sh_seqno = h.siph_sh_seqno AND sh.sh_companyid = h.siph_sh_companyid AND sh.sh_tranyear = h.siph_sh_tranyear
    INNER JOIN customer_master c ON c.cus_code = sh.sh_custcode
    LEFT JOIN area_master a ON a.area_code = c.cus_areacode
    LEFT JOIN BillDistribution_Master b ON b.bdm_id = h.siph_bdm_id
    WHERE cast(c.cus_repcode AS varchar(20)) = @repcode AND sh.sh_billdate >= @fromdate AND sh.sh_billdate < dateadd(day, 1, @todate)
    ORDER BY sh.sh_billts
END
GO

-- Dispatch of a company's bills of the year in the range ('' = any bill / customer): tray, step and when.
CREATE PROCEDURE GetBillDispatchDetail
    @cmpid varchar(20),
    @tranyear varchar(10),
    @billno varchar(50),
    @custcode varchar(20),
    @fromdate datetime,
    @todate datetime
AS
BEGIN
    SELECT sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) AS billno, sh.sh_billdate, sh.sh_custcode, sh.sh_custname, sh.sh_billamount, sh.sh_deliverymode,
        isnull(h.siph_barcode, '') AS siph_barcode, isnull(b.bdm_desc, '') AS bdm_desc, h.siph_completed, h.siph_modified_date
    FROM sales_header sh
    LEFT JOIN sales_item_picking_head h ON h.siph_sh_seqno = sh.sh_seqno AND h.siph_sh_companyid = sh.sh_companyid AND h.siph_sh_tranyear = sh.sh_tranyear
    LEFT JOIN BillDistribution_Master b ON b.bdm_id = h.siph_bdm_id
    WHERE cast(sh.sh_companyid AS varchar(20)) = @cmpid AND sh.sh_tranyear = @tranyear AND sh.sh_billdate >= @fromdate AND sh.sh_billdate < dateadd(day, 1, @todate)
      AND (@billno = '' OR sh.sh_billserial + cast(sh.sh_billno AS varchar(20)) = @billno) AND (@custcode = '' OR cast(sh.sh_custcode AS varchar(20)) = @custcode)
    ORDER BY sh.sh_billdate, sh.sh_seqno
END
GO

-- The web pages' About data (webcommon: edt_id 1, refer id '2' holds it as JSON).
CREATE TABLE edata_tag (
    edt_id int NOT NULL,
    edt_refer_id varchar(20) NOT NULL,
    edt_information varchar(max) NULL
)
GO

-- SMS gateways of the web pages (webcommon.smsMessageSend) and their arguments.
CREATE TABLE sms_api (
    smsa_id int NOT NULL PRIMARY KEY,
    smsa_name varchar(100) NULL,
    smsa_URL varchar(500) NULL,
    smsa_unicode_support bit NOT NULL DEFAULT 0,
    smsa_msg_uicode_to_hexa bit NOT NULL DEFAULT 0,
    smsa_unicode_add_represent_text bit NOT NULL DEFAULT 0,
    smsa_convert_urlencode bit NOT NULL DEFAULT 0,
    smsa_responce_sucess_status varchar(200) NULL DEFAULT '',
    smsa_signature varchar(200) NULL DEFAULT '',
    smsa_webclient_method varchar(10) NULL DEFAULT '',
    smsa_default bit NOT NULL DEFAULT 0,
    smsa_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE sms_api_argument_setting (
    smsaas_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    smsaas_smsa_id int NOT NULL,
    smsaas_api_caption varchar(100) NULL,
    smsaas_api_key varchar(100) NOT NULL,
    smsaas_api_key_value varchar(500) NULL DEFAULT '',
    smsaas_api_ignore_unicode_message bit NOT NULL DEFAULT 0,
    smsaas_is_unicode_key bit NOT NULL DEFAULT 0
)
GO

-- Lock rows (QueryExecuteObject.GetTableMaxID updates one to hold the next number of masters, transactions or
-- settings until its transaction ends).
CREATE TABLE emaster_lock (eml_id int NOT NULL)
GO
INSERT INTO emaster_lock (eml_id) VALUES (1)
GO
CREATE TABLE etransaction_lock (etl_id int NOT NULL)
GO
INSERT INTO etransaction_lock (etl_id) VALUES (1)
GO
CREATE TABLE econfigration_lock (ecl_id int NOT NULL)
GO
INSERT INTO econfigration_lock (ecl_id) VALUES (1)
GO
