-- The Windows services (melteLor, the HQ-outlet data sync service, the DataSync service IxreVia): what their
-- timers read and write in the main live database. Plainest working form; no rows (settings are made by the
-- setup screens, test data lives with the tests).

-- melteLor: the last local (fallback) backup of this server (ApplicationCommon.melteLorDBBackupTaken).
ALTER TABLE backup_setting ADD bs_meltelor_backup_date_time datetime NULL
GO
ALTER TABLE backup_setting ADD bs_meltelor_backup_log_ts datetime NULL
GO
ALTER TABLE backup_setting ADD bs_meltelor_backup_log varchar(max) NULL
GO
ALTER TABLE backup_setting ADD bs_meltelor_backup_location varchar(500) NULL
GO

-- melteLor: records waiting to be posted to the CRM server (P pending, C completed, E error).
CREATE TABLE post_to_crm_server (
    ptcs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    ptcs_satus varchar(5) NOT NULL DEFAULT 'P',
    ptcs_files varchar(max) NULL,
    ptcs_data varchar(max) NULL,
    ptcs_crm_error varchar(max) NULL,
    ptcs_created_date datetime NULL DEFAULT getdate()
)
GO

-- The web-order database server (SQLConnection.getWOServerConnection; the DataSync service's timers).
-- Intervals are text with a unit: '30 Seconds', '5 Minute'.
CREATE TABLE WebOrder_Server_Setting (
    woss_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    woss_local bit NOT NULL DEFAULT 0,
    woss_name varchar(100) NULL,
    woss_server varchar(200) NULL,
    woss_instance varchar(100) NULL,
    woss_port varchar(10) NULL,
    woss_user varchar(100) NULL,
    woss_password varchar(200) NULL,
    woss_databasename varchar(200) NULL,
    woss_datasync_ob_interval varchar(50) NULL,
    woss_datasync_ib_interval varchar(50) NULL,
    woss_ob_reccount int NOT NULL DEFAULT 0,
    woss_active bit NOT NULL DEFAULT 0
)
GO

-- HQ-outlet sync: the HQ server this outlet syncs with (one row, saved by usp_hq_outlet_datasync_setting).
CREATE TABLE hq_outlet_datasync_setting (
    hods_id int NOT NULL PRIMARY KEY,
    hods_crm_customer_id bigint NOT NULL DEFAULT 0,
    hods_base_url varchar(500) NULL,
    hods_interval_hour int NOT NULL DEFAULT 0,
    hods_interval_minute int NOT NULL DEFAULT 0,
    hods_interval_seconds int NOT NULL DEFAULT 0,
    hods_datasync_max_records_count int NOT NULL DEFAULT 1000,
    hods_active bit NOT NULL DEFAULT 0
)
GO

CREATE PROCEDURE usp_hq_outlet_datasync_setting
    @hods_id int,
    @hods_crm_customer_id bigint,
    @hods_base_url varchar(500),
    @hods_interval_hour int,
    @hods_interval_minute int,
    @hods_interval_seconds int,
    @hods_datasync_max_records_count int,
    @hods_active bit
AS
BEGIN
    DELETE FROM hq_outlet_datasync_setting
    INSERT INTO hq_outlet_datasync_setting (hods_id, hods_crm_customer_id, hods_base_url, hods_interval_hour, hods_interval_minute,
        hods_interval_seconds, hods_datasync_max_records_count, hods_active)
    VALUES (@hods_id, @hods_crm_customer_id, @hods_base_url, @hods_interval_hour, @hods_interval_minute,
        @hods_interval_seconds, @hods_datasync_max_records_count, @hods_active)
END
GO

-- HQ-outlet sync: one row per table and direction (hodh_uri_method Post: outlet rows sent to HQ; Get: HQ rows
-- saved here). hodh_uri is the HQSService.svc method.
CREATE TABLE hq_outlet_datasync_header (
    hodh_id int NOT NULL PRIMARY KEY,
    hodh_parent_hodh_id int NOT NULL DEFAULT 0, -- read by the Shortcut's HQ-outlet sync job list (013)
    hodh_name varchar(200) NULL,
    hodh_hq_server_data_sync_process_id int NOT NULL DEFAULT 0,
    hodh_process_order int NOT NULL DEFAULT 0,
    hodh_uri varchar(200) NULL,
    hodh_uri_method varchar(10) NULL,
    hodh_table_name varchar(200) NULL,
    hodh_post_method_table_where_condition varchar(max) NULL DEFAULT '',
    hodh_join_query_script varchar(max) NULL DEFAULT '',
    hodh_last_recived_timestamp_value bigint NOT NULL DEFAULT 0,
    hodh_procedure_name_for_data_save varchar(200) NULL DEFAULT '',
    hodh_active bit NOT NULL DEFAULT 1,
    hodh_datasync_date datetime NULL
)
GO

-- The URL path arguments of a header, in order: a $variable of the sync or a scalar query.
CREATE TABLE hq_outlet_datasync_url_argument (
    hodua_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    hodua_hodh_id int NOT NULL,
    hodua_script varchar(max) NULL,
    hodua_order int NOT NULL DEFAULT 0
)
GO

CREATE TABLE hq_outlet_datasync_column_remove_datatable_object (
    hodcrdo_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    hodcrdo_hodh_id int NOT NULL,
    hodcrdo_column_name varchar(200) NULL,
    hodcrdo_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE hq_outlet_data_sync_exclude_column (
    hodsec_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    hodsec_hodh_id int NOT NULL,
    hodsec_field_name varchar(200) NULL,
    hodsec_exclude_statement varchar(50) NULL
)
GO

-- "select <@field> <@fromclause>" as one comma-separated text (e.g. the column names of a table).
CREATE PROCEDURE usp_get_field_value_collection_with_comma
    @field varchar(500),
    @fromclause varchar(max),
    @result varchar(max) OUTPUT
AS
BEGIN
    DECLARE @sql nvarchar(max)
    SET @sql = N'select @r = stuff((select '','' + ' + @field + ' ' + @fromclause + ' for xml path('''')),1,1,'''')'
    EXEC sp_executesql @sql, N'@r varchar(max) output', @r = @result OUTPUT
END
GO

-- The primary key of every table: constraint_type, table_view, details (the key columns, comma-separated).
CREATE PROCEDURE usp_table_constraint_list
AS
BEGIN
    SELECT 'Primary key' AS constraint_type, t.TABLE_NAME AS table_view,
        stuff((SELECT ',' + k.COLUMN_NAME FROM information_schema.key_column_usage k
               WHERE k.TABLE_NAME = t.TABLE_NAME ORDER BY k.ORDINAL_POSITION FOR XML PATH('')), 1, 1, '') AS details
    FROM information_schema.tables t
    WHERE t.TABLE_TYPE = 'BASE TABLE'
END
GO

-- DataSync service, web-order sync: the tables moved between this database and the web-order database
-- (Dstl_SyncBound out: here -> web order; in: web order -> here). Dstl_Both_Timestamp_Fieldname is the source's
-- timestamp column; Dstl_LastTSValue the last value moved.
CREATE TABLE DataSync_Table_List (
    Dstl_Id int NOT NULL PRIMARY KEY,
    Dstl_Description varchar(200) NULL,
    Dstl_Destination_Tablename varchar(200) NULL,
    Dstl_Both_Timestamp_Fieldname varchar(200) NULL,
    Dstl_Both_UniqueValue_Fieldname varchar(500) NULL,
    Dstl_Order int NOT NULL DEFAULT 0,
    Dstl_Source_Query_ViewName varchar(200) NULL,
    Dstl_SyncBound varchar(10) NULL,
    Dstl_Server_Type varchar(10) NULL,
    Dstl_LastTSValue bigint NULL DEFAULT 0,
    Dstl_AfterSync_RowDelete_RemoteServer varchar(10) NULL DEFAULT '',
    Dstl_Sync_NewRecords_Only bit NOT NULL DEFAULT 0,
    Dstl_Sync_DeleteAndInsert bit NOT NULL DEFAULT 0,
    Dstl_Sync_RecordDelete_Only bit NOT NULL DEFAULT 0,
    Dstl_Last_DataSync_Date datetime NULL,
    Dstl_IB_Found_MaxValue_Setting bit NOT NULL DEFAULT 0,
    Dstl_IB_Found_Child_Table bit NOT NULL DEFAULT 0,
    dstl_source_query_view_where varchar(max) NULL DEFAULT '',
    dstl_duplicate_key_validation varchar(max) NULL DEFAULT '',
    dstl_source_sql_type varchar(5) NULL DEFAULT 'T',
    dstl_source_usp_usf_argument varchar(500) NULL DEFAULT '',
    Dstl_Active bit NOT NULL DEFAULT 1
)
GO

-- The columns moved for a table (Dsfl_table_prefix 'dstl', Dsfl_dstl_id = Dstl_Id): source -> destination name.
CREATE TABLE DataSync_Field_List (
    Dsfl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    Dsfl_table_prefix varchar(10) NOT NULL DEFAULT 'dstl',
    Dsfl_dstl_id int NOT NULL,
    Dsfl_source_fieldname varchar(200) NULL,
    Dsfl_destination_fieldname varchar(200) NULL,
    Dsfl_newrecord_reset bit NOT NULL DEFAULT 0,
    Dsfl_newrecord_defaultvalue varchar(200) NULL DEFAULT '',
    dsfl_generate_xml bit NOT NULL DEFAULT 0,
    Dsfl_generate_binary bit NOT NULL DEFAULT 0,
    Dsfl_generate_binary_type varchar(50) NULL DEFAULT '',
    dsfl_execute_script varchar(max) NULL DEFAULT ''
)
GO

-- Inbound: child tables moved with a row, and numbers taken from this database for moved rows.
CREATE TABLE DataSync_Chiled_Table_List (
    dsctl_id int NOT NULL PRIMARY KEY,
    dsctl_dstl_id int NOT NULL,
    dsctl_table_name varchar(200) NULL,
    dsctl_where_condition varchar(max) NULL DEFAULT '',
    dsctl_update_field_list varchar(max) NULL DEFAULT '',
    dsctl_Active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE DataSync_MaxValue_Field_Setting (
    dsmfs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    dsmfs_Dstl_Id int NOT NULL,
    dsmfs_LServer_Field_Name varchar(200) NULL,
    dsmfs_LServer_GetMax_TableName varchar(200) NULL,
    dsmfs_LServer_GetMax_FieldName varchar(200) NULL,
    dsmfs_LServer_where_condition varchar(max) NULL DEFAULT '',
    dsmfs_RServer_Field_Name varchar(200) NULL
)
GO

-- DataSync service, BiznsNow push: the cloud dashboard server (bsn_url_id 1: bsn_url plus SetupConfig.ini
-- BiznsNowPort; bsn_interval in ms).
CREATE TABLE biznsnow_setting (
    bsn_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    bsn_url_id varchar(10) NULL,
    bsn_url varchar(500) NULL,
    bsn_active bit NOT NULL DEFAULT 0,
    bsn_interval bigint NOT NULL DEFAULT 60000,
    bsn_timestamp bigint NOT NULL DEFAULT 0
)
GO

-- The dashboard queries pushed to BiznsNow, one row each (run as stored text against this database).
CREATE TABLE biznsnow_dashboard_query (
    dbq_id int NOT NULL PRIMARY KEY,
    dbq_tablename varchar(200) NULL,
    dbq_query varchar(max) NULL,
    dbq_active bit NOT NULL DEFAULT 1
)
GO

CREATE PROCEDURE usp_get_biznsnow_dashboard_query
AS
BEGIN
    SELECT convert(varchar, rm.rm_customerid) + '_' + convert(varchar, c.cmp_id) + '_' + convert(varchar, q.dbq_id) AS unqid,
        rm.rm_customerid AS dbq_crm_code, q.dbq_id, c.cmp_id AS dbq_company_id,
        convert(bigint, convert(varchar, rm.rm_customerid) + convert(varchar, c.cmp_id)) AS dbq_crm_id_company_id,
        isnull((SELECT TOP 1 f.fyd_tranyear FROM financialyear_details f WHERE f.fyd_companyid = c.cmp_id ORDER BY f.fyd_isdefault DESC, f.fyd_tranyear DESC), '') AS dbq_tranyear,
        q.dbq_query, q.dbq_tablename
    FROM biznsnow_dashboard_query q
    CROSS JOIN registration_master rm
    CROSS JOIN company_master c
    WHERE q.dbq_active = 1
END
GO

-- Runs one SQL text and returns its result (the BiznsNow reads).
CREATE PROCEDURE usp_sql_script_execute
    @script nvarchar(max)
AS
BEGIN
    EXEC sp_executesql @script
END
GO

-- DataSync service, third-party APIs: one row per API, its request interval, and its requests (heads).
CREATE TABLE api_3Party_setting (
    a3s_id int NOT NULL PRIMARY KEY,
    a3s_name varchar(200) NULL,
    a3s_active bit NOT NULL DEFAULT 0,
    a3s_verticalid int NOT NULL DEFAULT 0,
    a3s_isfile_save bit NOT NULL DEFAULT 0,
    a3s_inbound_path varchar(500) NULL DEFAULT '',
    a3s_outbound_path varchar(500) NULL DEFAULT '',
    a3s_outbound_periodically_path varchar(500) NULL DEFAULT '',
    a3s_max_record_count_to_post int NOT NULL DEFAULT 0,
    a3s_dorrezo_skew varchar(100) NULL DEFAULT '',
    a3s_remove_spl_char_in_data varchar(200) NULL DEFAULT ''
)
GO

CREATE TABLE api_3Party_interval_setting (
    a3is_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3is_request_interval varchar(50) NULL
)
GO

CREATE TABLE api_3Party_setting_properties_head (
    a3sph_id int NOT NULL,
    a3sph_a3s_id int NOT NULL,
    a3sph_caption varchar(200) NULL,
    a3sph_url varchar(500) NULL,
    a3sph_periodically_url varchar(500) NULL DEFAULT '',
    a3sph_process_type varchar(20) NULL,
    a3sph_content_type varchar(20) NULL DEFAULT 'json',
    a3sph_description varchar(500) NULL,
    a3sph_visible_in_ui_screen bit NOT NULL DEFAULT 0,
    a3sph_every_request_reregister bit NOT NULL DEFAULT 0,
    a3sph_success_response_data varchar(200) NULL DEFAULT '',
    a3sph_success_response_data_separator varchar(1) NULL DEFAULT ',',
    a3sph_source_viewname varchar(200) NULL DEFAULT '',
    a3sph_source_where_condition varchar(max) NULL DEFAULT '',
    a3sph_source_timestamp_fieldname varchar(200) NULL DEFAULT '',
    a3sph_last_timestamp_value bigint NOT NULL DEFAULT 0,
    a3sph_save_process bit NOT NULL DEFAULT 0,
    a3sph_save_responce_data_unique_keyname varchar(200) NULL DEFAULT '',
    a3sph_request_rowbyrow bit NOT NULL DEFAULT 0,
    a3sph_periodically_full_process bit NOT NULL DEFAULT 0,
    a3sph_isdatacontract bit NOT NULL DEFAULT 0,
    a3sph_request_with_post_data bit NOT NULL DEFAULT 0,
    a3sph_getdata_after_tag_name varchar(200) NULL DEFAULT '',
    a3sph_active bit NOT NULL DEFAULT 1,
    a3sph_unique_fieldname varchar(200) NULL DEFAULT '',
    a3sph_bsp_unique_fieldvalue varchar(200) NULL DEFAULT '',
    a3sph_whole_data_tag_name varchar(200) NULL DEFAULT '',
    a3sph_save_process_name varchar(200) NULL DEFAULT '',
    a3sph_source_sql_type varchar(5) NULL DEFAULT 'V',
    a3sph_source_usp_usf_argument varchar(500) NULL DEFAULT '',
    PRIMARY KEY (a3sph_a3s_id, a3sph_id)
)
GO

CREATE TABLE api_3Party_periodically_setting (
    a3ps_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3ps_a3s_id int NOT NULL,
    a3ps_process_type varchar(5) NULL,
    a3ps_process_schedule varchar(200) NULL,
    a3ps_active bit NOT NULL DEFAULT 1,
    a3ps_createdate datetime NULL DEFAULT getdate()
)
GO

CREATE TABLE api_3Party_periodically_process_datetime (
    a3ppd_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3ppd_a3s_id int NOT NULL,
    a3ppd_a3sph_id int NOT NULL,
    a3ppd_last_process_date datetime NULL
)
GO

-- The fields a post request sends (a3spl_keyname), each from a source column (a3spl_source_fieldname_inview) or an
-- expression (a3spl_default_or_sqlcmd); a3spl_group_tag/_order nest fields as JSON arrays ('' = the heading row).
CREATE TABLE api_3Party_setting_properties_list (
    a3spl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3spl_a3s_id int NOT NULL,
    a3spl_a3sph_id int NOT NULL,
    a3spl_caption varchar(200) NULL,
    a3spl_keyname varchar(200) NULL,
    a3spl_source_fieldname_inview varchar(200) NULL DEFAULT '',
    a3spl_value varchar(max) NULL DEFAULT '',
    a3spl_default_or_sqlcmd varchar(max) NULL DEFAULT '',
    a3spl_readonly bit NOT NULL DEFAULT 0,
    a3spl_group_tag varchar(200) NULL DEFAULT '',
    a3spl_group_order int NOT NULL DEFAULT 0
)
GO

-- Fixed key/values added to every row a request posts (and to its column list).
CREATE TABLE api_3Party_request_data_with_field_mapping (
    a3rdwfm_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3rdwfm_a3s_id int NOT NULL,
    a3rdwfm_a3sph_id int NOT NULL,
    a3rdwfm_caption varchar(200) NULL,
    a3rdwfm_keyname varchar(200) NULL,
    a3rdwfm_value varchar(max) NULL,
    a3rdwfm_active bit NOT NULL DEFAULT 1
)
GO

-- The third parties' SQL access keys the licence carries (LicenseVerification.LicenseCheck writes them anew).
CREATE TABLE api_3Party_sql_access_list (
    a3sal_access_key varchar(200) NULL,
    a3sal_data varchar(max) NULL
)
GO

-- A request's HTTP headers, URL path values, query arguments and posted key/values.
CREATE TABLE api_3Party_url_request_header_setting (
    a3urhs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3urhs_a3s_id int NOT NULL,
    a3urhs_a3sph_id int NOT NULL,
    a3urhs_key varchar(200) NULL,
    a3urhs_join_value varchar(200) NULL DEFAULT '',
    a3urhs_value varchar(max) NULL,
    a3urhs_readonly bit NOT NULL DEFAULT 0,
    a3urhs_active bit NOT NULL DEFAULT 1,
    a3urhs_order int NOT NULL DEFAULT 0
)
GO

CREATE TABLE api_3Party_url_with_value_setting (
    a3uwvs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3uwvs_a3s_id int NOT NULL,
    a3uwvs_a3sph_id int NOT NULL,
    a3uwvs_caption varchar(200) NULL,
    a3uwvs_value varchar(max) NULL,
    a3uwvs_value_is_query bit NOT NULL DEFAULT 0,
    a3uwvs_order int NOT NULL DEFAULT 0,
    a3uwvs_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE api_3Party_url_argument_setting (
    a3uas_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3uas_a3s_id int NOT NULL,
    a3uas_a3sph_id int NOT NULL,
    a3uas_caption varchar(200) NULL,
    a3uas_argument_name varchar(200) NULL,
    a3uas_argument_value varchar(max) NULL,
    a3uas_reregister_keyname varchar(200) NULL DEFAULT '',
    a3uas_readonly bit NOT NULL DEFAULT 0,
    a3uas_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE api_3Party_request_with_post_data (
    a3rwpd_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3rwpd_a3s_id int NOT NULL,
    a3rwpd_a3sph_id int NOT NULL,
    a3rwpd_caption varchar(200) NULL,
    a3rwpd_keyname varchar(200) NULL,
    a3rwpd_keyvalue varchar(max) NULL
)
GO

-- How a response is saved: which JSON array (group tag) goes to which save step (SalesOrderHdr, SalesOrderDtl,
-- CustomerMaster, DeliveryAdd), and the response key of each field.
CREATE TABLE api_3Party_save_process_field_list (
    a3spfl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3spfl_a3s_id int NOT NULL,
    a3spfl_a3sph_id int NOT NULL,
    a3spfl_field_name varchar(200) NULL,
    a3spfl_data_type varchar(50) NULL DEFAULT 'string',
    a3spfl_get_queryresult_value varchar(max) NULL DEFAULT '',
    a3spfl_responce_data_details_group_tag varchar(200) NULL,
    a3spfl_responce_data_keyname varchar(200) NULL DEFAULT '',
    a3spfl_ifvalue_isempty_defaultvalue varchar(200) NULL DEFAULT '',
    a3spfl_group_tag_order int NOT NULL DEFAULT 0,
    a3spfl_save_process_tag varchar(200) NULL,
    a3spfl_createdate datetime NULL DEFAULT getdate()
)
GO

CREATE TABLE api_3Party_clone_table_config (
    a3ctc_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    a3ctc_a3s_id int NOT NULL,
    a3ctc_a3sph_id int NOT NULL,
    a3ctc_parent_array_tag_name varchar(200) NULL,
    a3ctc_child_save_process_tag varchar(200) NULL,
    a3ctc_child_array_tag_name varchar(200) NULL
)
GO

-- The barcodes printed on batch labels (an order line that names a barcode is billed from its batch).
CREATE TABLE barcode_print_detail (
    bpd_barcode varchar(100) NOT NULL,
    bpd_batchid int NOT NULL,
    bpd_bat_companyid int NOT NULL
)
GO

-- Third-party order save (ThirdPartyAPIResponceDataSave): the order's doctor, new customer, delivery address
-- and the orders that failed to save. The caller reads each procedure's parameters from sys.parameters and binds
-- them by name: the doctor's from its own values, the customer's and the address's from the fields of the
-- order's CustomerMaster and DeliveryAdd rows (a3spfl_field_name); a field the row lacks comes as ''.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('doctor_master') AND name = 'dr_name') ALTER TABLE doctor_master ADD dr_name varchar(100) NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('doctor_master') AND name = 'dr_companyid') ALTER TABLE doctor_master ADD dr_companyid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('doctor_master') AND name = 'dr_web_api_id') ALTER TABLE doctor_master ADD dr_web_api_id int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('doctor_master') AND name = 'dr_web_doctor_code') ALTER TABLE doctor_master ADD dr_web_doctor_code varchar(100) NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('doctor_master') AND name = 'dr_isdefault') ALTER TABLE doctor_master ADD dr_isdefault bit NOT NULL DEFAULT 0
GO

-- The order's doctor, found by the third party's doctor code (per company and API) or added; @result is JSON
-- {"Message":"","drcode":<its dr_code>} (the caller takes a Message text as a refusal).
CREATE PROCEDURE saveDocterDetails
    @dr_companyid int,
    @dr_web_api_id int,
    @dr_web_doctor_code varchar(100),
    @dr_name varchar(100),
    @isdefault bit,
    @result varchar(4000) OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @drcode int
    SELECT @drcode = dr_code FROM doctor_master
    WHERE dr_companyid = @dr_companyid AND dr_web_api_id = @dr_web_api_id AND dr_web_doctor_code = @dr_web_doctor_code
    IF @drcode IS NULL
    BEGIN
        SELECT @drcode = isnull(max(dr_code), 0) + 1 FROM doctor_master
        INSERT INTO doctor_master (dr_code, dr_name, dr_companyid, dr_web_api_id, dr_web_doctor_code, dr_isdefault)
        VALUES (@drcode, @dr_name, @dr_companyid, @dr_web_api_id, @dr_web_doctor_code, @isdefault)
    END
    ELSE
        UPDATE doctor_master SET dr_name = @dr_name WHERE dr_code = @drcode
    SET @result = '{"Message":"","drcode":' + convert(varchar(20), @drcode) + '}'
END
GO

-- The order's customer: the customer with this mobile number, else a new one (active, in the order's company,
-- with the order's doctor); @customercode returns its cus_code.
CREATE PROCEDURE usp_save_online_customer
    @companyid int,
    @doctor_code int,
    @name varchar(60),
    @street varchar(60),
    @address varchar(60),
    @place varchar(60),
    @state varchar(60),
    @pin varchar(6),
    @mobile varchar(25),
    @email varchar(100),
    @customercode int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    SET @customercode = NULL
    IF @mobile <> ''
        SELECT TOP 1 @customercode = cus_code FROM customer_master WHERE cus_mobile = @mobile ORDER BY cus_code
    IF @customercode IS NULL
    BEGIN
        SELECT @customercode = isnull(max(cus_code), 0) + 1 FROM customer_master
        INSERT INTO customer_master (cus_code, cus_name, cus_street, cus_address, cus_place, cus_state, cus_pin, cus_mobile, cus_email, cus_drcode, cus_companyid, cus_activemode)
        VALUES (@customercode, @name, @street, @address, @place, @state, @pin, @mobile, @email, @doctor_code, @companyid, 1)
    END
END
GO

-- Where a saved third-party order is to be delivered: one row per order, with the order's customer.
CREATE TABLE online_delivery_customer_address (
    odca_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    odca_soh_seqno bigint NOT NULL DEFAULT 0,
    odca_companyid int NOT NULL DEFAULT 0,
    odca_tranyear varchar(10) NULL,
    odca_webapiid int NOT NULL DEFAULT 0,
    odca_weborderno varchar(100) NULL,
    odca_customercode int NOT NULL DEFAULT 0,
    odca_name varchar(60) NULL,
    odca_street varchar(60) NULL,
    odca_address varchar(60) NULL,
    odca_place varchar(60) NULL,
    odca_landmark varchar(60) NULL,
    odca_state varchar(60) NULL,
    odca_pin varchar(6) NULL,
    odca_mobile varchar(25) NULL,
    odca_created_date datetime NULL DEFAULT getdate()
)
GO

-- The delivery address of the order just saved with this web order number.
CREATE PROCEDURE usp_save_online_delivery_customer_address
    @weborderno varchar(100),
    @name varchar(60),
    @street varchar(60),
    @address varchar(60),
    @place varchar(60),
    @landmark varchar(60),
    @state varchar(60),
    @pin varchar(6),
    @mobile varchar(25)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO online_delivery_customer_address (odca_soh_seqno, odca_companyid, odca_tranyear, odca_webapiid, odca_weborderno, odca_customercode,
        odca_name, odca_street, odca_address, odca_place, odca_landmark, odca_state, odca_pin, odca_mobile)
    SELECT TOP 1 soh_seqno, soh_companyid, soh_tranyear, soh_webapiid, soh_weborderno, soh_customercode,
        @name, @street, @address, @place, @landmark, @state, @pin, @mobile
    FROM salesorder_header WHERE soh_weborderno = @weborderno ORDER BY soh_created_date DESC, soh_seqno DESC
END
GO

-- An order that could not be saved (online_order_save_log, read by the ServerIIS collector): its data and the
-- error, counted each time the order comes again; the row goes when the order is saved.
CREATE PROCEDURE usp_online_order_save_log
    @api_id int,
    @order_no varchar(100),
    @order_json varchar(max),
    @exception_json varchar(max)
AS
BEGIN
    SET NOCOUNT ON
    IF EXISTS (SELECT 1 FROM online_order_save_log WHERE oosl_api_id = @api_id AND oosl_order_no = @order_no)
        UPDATE online_order_save_log SET oosl_order_json = @order_json, oosl_exception_json = @exception_json,
            oosl_write_count = oosl_write_count + 1, oosl_modified_date = getdate()
        WHERE oosl_api_id = @api_id AND oosl_order_no = @order_no
    ELSE
        INSERT INTO online_order_save_log (oosl_api_id, oosl_order_no, oosl_order_json, oosl_exception_json, oosl_write_count)
        VALUES (@api_id, @order_no, @order_json, @exception_json, 1)
END
GO
