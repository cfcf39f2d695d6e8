-- What every program reads at start in the main live database: the registration (licence) row, companies,
-- financial years and the nodes (systems) of this installation. No rows: the licence data (rm_data,
-- rm_data_json_enc*, rm_hashvalue) is written by the registration itself and stays empty here.

CREATE TABLE registration_master (
    rm_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    rm_customerid bigint NOT NULL DEFAULT 0,
    rm_crm_code varchar(50) NULL,
    rm_name varchar(200) NULL,
    rm_ownername varchar(200) NULL,
    rm_address varchar(500) NULL,
    rm_street varchar(200) NULL,
    rm_area varchar(200) NULL,
    rm_city varchar(100) NULL,
    rm_district varchar(100) NULL,
    rm_state varchar(100) NULL,
    rm_country varchar(100) NULL,
    rm_pincode varchar(20) NULL,
    rm_phone varchar(50) NULL,
    rm_mobileno varchar(50) NULL,
    rm_email varchar(200) NULL,
    rm_business_type varchar(100) NULL,
    rm_version varchar(50) NULL,
    rm_data_version varchar(50) NULL,
    rm_vertical_id int NOT NULL DEFAULT 0,
    rm_edition int NOT NULL DEFAULT 0,
    rm_editionname varchar(100) NULL,
    rm_installtype varchar(50) NULL,
    rm_client int NOT NULL DEFAULT 0,
    rm_regtype int NOT NULL DEFAULT 0,
    rm_regstatus int NOT NULL DEFAULT 0,
    rm_regdate datetime NULL,
    rm_asaexpairy datetime NULL,
    rm_orderno varchar(50) NULL,
    rm_secureid varchar(200) NULL,
    rm_langid int NOT NULL DEFAULT 0,
    rm_langcode varchar(20) NULL,
    rm_langcolumn varchar(100) NULL,
    rm_dateformat varchar(50) NULL,
    rm_currentkuralid int NOT NULL DEFAULT 0,
    rm_data varchar(max) NULL,
    rm_data_json_enc varchar(max) NULL,
    rm_data_json_enc_1 varchar(max) NULL,
    rm_hashvalue varchar(max) NULL,
    rm_table_columnsvalue varchar(max) NULL,
    rm_table_columnsvalue_hash_value varchar(max) NULL,
    rm_last_login_date datetime NULL,
    rm_lastlogindate datetime NULL,
    rm_created_date datetime NULL DEFAULT getdate(),
    rm_timestamp bigint NOT NULL DEFAULT 0
)
GO

CREATE TABLE company_master (
    cmp_id int NOT NULL PRIMARY KEY,
    cmp_name varchar(200) NULL,
    cmp_shortname varchar(50) NULL,
    cmp_type int NOT NULL DEFAULT 0,
    cmp_address varchar(500) NULL,
    cmp_street varchar(200) NULL,
    cmp_place varchar(200) NULL,
    cmp_city varchar(100) NULL,
    cmp_state varchar(100) NULL,
    cmp_statecode varchar(10) NULL,
    cmp_pincode varchar(20) NULL,
    cmp_officephone1 varchar(50) NULL,
    cmp_officephone2 varchar(50) NULL,
    cmp_mobileno varchar(50) NULL,
    cmp_email varchar(200) NULL,
    cmp_website varchar(200) NULL,
    cmp_gstno varchar(50) NULL,
    cmp_panno varchar(50) NULL,
    cmp_cstno varchar(50) NULL,
    cmp_tinno varchar(50) NULL,
    cmp_fssaino varchar(50) NULL,
    cmp_dlno1 varchar(50) NULL,
    cmp_dlno2 varchar(50) NULL,
    cmp_dlexpdate datetime NULL,
    cmp_business_type varchar(100) NULL,
    cmp_activemode bit NOT NULL DEFAULT 1,
    cmp_multicmpy int NOT NULL DEFAULT 0,
    cmp_mastcmpy int NOT NULL DEFAULT 0,
    cmp_outlet_registered_id int NOT NULL DEFAULT 0,
    cmp_default_expence_ledid int NOT NULL DEFAULT 0,
    cmp_default_income_ledid int NOT NULL DEFAULT 0,
    cmp_dayend datetime NULL,
    cmp_monthend datetime NULL,
    cmp_laststkupt datetime NULL,
    cmp_timestamp bigint NOT NULL DEFAULT 0
)
GO

CREATE TABLE financialyear_details (
    fyd_companyid int NOT NULL,
    fyd_tranyear varchar(10) NOT NULL,
    fyd_startdate datetime NULL,
    fyd_enddate datetime NULL,
    fyd_isdefault int NOT NULL DEFAULT 0,
    fyd_issubmitted int NOT NULL DEFAULT 0,
    fyd_isfreezed int NOT NULL DEFAULT 0,
    fyd_archive_database varchar(200) NULL,
    PRIMARY KEY (fyd_companyid, fyd_tranyear)
)
GO

CREATE TABLE node_master (
    nm_secureid varchar(200) NOT NULL PRIMARY KEY,
    nm_old_secureid varchar(200) NULL,
    nm_name varchar(200) NULL,
    nm_system_name varchar(200) NULL,
    nm_isserver int NOT NULL DEFAULT 0,
    nm_crm_register int NOT NULL DEFAULT 0,
    nm_installedby_code varchar(50) NULL,
    nm_createddate datetime NULL DEFAULT getdate(),
    nm_modifieddate datetime NULL
)
GO

-- Parameters of a stored procedure in declaration order (SQLCMD.StoreProcedure binds values by Param_order).
CREATE FUNCTION dbo.ufc_get_storedprocedure_parameters (@procedure_name varchar(200))
RETURNS TABLE
AS
RETURN (
    SELECT name AS Parameter_name, type_name(user_type_id) AS Type, is_output AS Output, max_length AS Length, parameter_id AS Param_order
    FROM sys.parameters
    WHERE object_id = object_id(@procedure_name)
)
GO

-- The columns of a user-defined table type, in order (SQLUserDefinedTableType builds a DataTable from them).
CREATE FUNCTION dbo.ufc_get_user_defined_table_type_column_list (@type_name varchar(200))
RETURNS TABLE
AS
RETURN (
    SELECT c.name AS column_name, type_name(c.user_type_id) AS type_name, c.precision, cast(c.is_nullable AS bit) AS nullable,
        cast(c.is_identity AS bit) AS is_identity, c.column_id, c.system_type_id, c.max_length AS length
    FROM sys.columns AS c
    WHERE c.object_id IN (SELECT type_table_object_id FROM sys.table_types WHERE name = @type_name)
)
GO

-- The server's date and time in the forms the programs read (ApplicationCommon.GetServerDateTime).
CREATE FUNCTION dbo.ufn_date_list ()
RETURNS TABLE
AS
RETURN (
    SELECT 'Today-YMD' AS name, convert(varchar(19), getdate(), 120) AS value
    UNION ALL
    SELECT 'Today-DMY', convert(varchar(10), getdate(), 105) + ' ' + convert(varchar(8), getdate(), 108)
)
GO

-- Days left of the licence's annual support agreement (ASA), counted from today or from the licence's last sync
-- date when that is later; negative once it has expired (LicenseVerification.ASALicenseValidate).
CREATE FUNCTION dbo.ufn_asa_validation (@asa_expiry datetime, @sync_date datetime)
RETURNS int
AS
BEGIN
    DECLARE @today datetime = getdate()
    IF @sync_date > @today SET @today = @sync_date
    RETURN datediff(day, @today, @asa_expiry)
END
GO

-- States (sm_GSTID: the state's GST code, the first two digits of a GST number) and their countries.
CREATE TABLE country_master (
    cm_id int NOT NULL PRIMARY KEY,
    cm_name varchar(100) NULL
)
GO

CREATE TABLE state_master (
    sm_id int NOT NULL PRIMARY KEY,
    sm_GSTID int NOT NULL DEFAULT 0,
    sm_name varchar(100) NULL,
    sm_shtName varchar(10) NULL,
    sm_type varchar(50) NULL,
    sm_cm_id int NOT NULL DEFAULT 0
)
GO
