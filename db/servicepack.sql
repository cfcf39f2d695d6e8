-- The service pack programs (ServicePack 009, ApplyDownloadServicePack 029, UploadServicePack 013): the packs kept in
-- the main live database for the clients, and the history of the packs applied. Plainest working form; no rows.

-- The auto service pack the server applied last, zipped (UploadServicePack; 029 autosp downloads it).
CREATE TABLE auto_service_pack_files (
    aspf_version float NULL,
    aspf_files varbinary(max) NULL
)
GO

-- The hot service pack (hspas_isserver=1: the server's zipped pack, 029 hotsp downloads it) and the systems
-- that applied it (hspas_isserver=0, no files).
CREATE TABLE hot_service_pack_applied_system (
    hspas_systemid varchar(500) NULL,
    hspas_isserver bit NOT NULL DEFAULT 0,
    hspas_applied bit NOT NULL DEFAULT 0,
    hspas_created_date datetime NULL DEFAULT getdate(),
    hspas_files varbinary(max) NULL
)
GO

-- One row for each service pack applied to the database.
CREATE TABLE service_pack_history (
    sph_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    sph_from_version decimal(18, 2) NULL,
    sph_to_version decimal(18, 2) NULL,
    sph_system varchar(200) NULL,
    sph_created_date datetime NULL DEFAULT getdate()
)
GO

-- The vertical's settings after a service pack or a new setup (patchProcess.updateFinalScript, mVerticalSetup).
-- In the plain schema the settings are those of the vertical's own database, so there is nothing to change.
CREATE PROCEDURE setverticalconfig
AS
BEGIN
    SET NOCOUNT ON
END
GO

-- The first settings of a new database (mVerticalSetup); nothing to change in the plain schema.
CREATE PROCEDURE SetIntitalConfig
AS
BEGIN
    SET NOCOUNT ON
END
GO

-- A user's new (encrypted) password (mVerticalSetup resets admin's).
CREATE PROCEDURE UpdatePassword
    @um_name varchar(100),
    @um_password varchar(200),
    @returnresult varchar(100) OUTPUT
AS
BEGIN
    UPDATE user_master SET um_password = @um_password WHERE um_name = @um_name
    SET @returnresult = 'Success'
END
GO

-- The grants the service pack applies after its scripts (SQLDB.setUsers_Securable_Setting): each value is kept
-- encrypted (CryptoEngineForLicense) and granted only when the login vstcustomer is a user of the database.
CREATE TABLE users_securable_setting (
    uss_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    uss_user varchar(500) NULL,
    uss_object varchar(500) NULL,
    uss_grant_type varchar(500) NULL
)
GO

-- The financial year the document and voucher numbering runs in; a new vertical database (mVerticalSetup) moves
-- it to its first year.
CREATE TABLE seq_master (
    seq_tranyear varchar(10) NULL
)
GO

CREATE TABLE voucher_seq_mast (
    vch_tranyear varchar(10) NULL
)
GO

-- Contacts blanked in a customer's database restored on a new vertical (CleanUp.Tables).
CREATE TABLE doctor_master (
    dr_code int NOT NULL PRIMARY KEY,
    dr_mobile varchar(50) NULL,
    dr_phone varchar(50) NULL,
    dr_email varchar(200) NULL
)
GO

CREATE TABLE employee_master (
    em_emp_mobile varchar(50) NULL,
    em_emp_phone varchar(50) NULL,
    em_emp_email varchar(200) NULL
)
GO
