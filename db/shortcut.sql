-- The Shortcut program's tools (013): multi-company configuration (MultiCompanyConfiguration) and the
-- hierarchical LOV setting (SettingScreen / HierarchalLOVSetting). Backup tables are in backup.sql and
-- obsaren.sql, the HQ-outlet sync tables in services.sql.

-- Configuration options of the installation: one row per option; the Shortcut edits the checkbox rows.
CREATE TABLE vstplconfig (
    id int NOT NULL PRIMARY KEY,
    name varchar(200) NOT NULL,
    caption varchar(500) NULL,
    value varchar(500) NULL DEFAULT '0',
    type varchar(50) NULL DEFAULT 'checkbox',
    menuid int NOT NULL DEFAULT 0
)
GO

-- The changed options MultiCompanyConfiguration passes (@configmap).
CREATE TYPE config_map_type AS TABLE (
    cmt_role_id int,
    cmt_config_name varchar(200),
    cmt_config_value varchar(500),
    cmt_config_type varchar(50)
)
GO

-- Writes each passed option's value to its vstplconfig row (by name and menu); @returnresult 'Success'.
CREATE PROCEDURE SaveGARBEVANConfigDetails
    @configmap config_map_type READONLY,
    @returnresult nvarchar(max) = '' OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    UPDATE vstplconfig SET value = (SELECT TOP 1 c.cmt_config_value FROM @configmap c
                                    WHERE c.cmt_config_name = vstplconfig.name AND c.cmt_role_id = vstplconfig.menuid)
    WHERE EXISTS (SELECT 1 FROM @configmap c WHERE c.cmt_config_name = vstplconfig.name AND c.cmt_role_id = vstplconfig.menuid)
    SET @returnresult = 'Success'
END
GO

-- Hierarchical LOV settings: a head per LOV, its detail rows the fields in their order.
CREATE TABLE Hierarchal_LOV_Setting_Head (
    hlsh_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    hlsh_lovid int NOT NULL DEFAULT 0,
    hlsh_caption varchar(200) NULL,
    hlsh_query varchar(max) NULL,
    hlsh_status bit NOT NULL DEFAULT 0
)
GO

CREATE TABLE Hierarchal_LOV_Setting_Detail (
    hlsd_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    hlsd_hlsh_id int NOT NULL,
    hlsd_caption varchar(200) NULL,
    hlsd_fieldname varchar(200) NULL,
    hlsd_order int NOT NULL DEFAULT 0,
    hlsd_status bit NOT NULL DEFAULT 0,
    hlsd_fielddatatype varchar(50) NULL
)
GO

-- Saves the head's active status (the detail rows are written by the caller in the same transaction).
CREATE PROCEDURE usp_saveHierarchicalLOV
    @hlsh_id int,
    @hlsh_status int
AS
BEGIN
    SET NOCOUNT ON
    UPDATE Hierarchal_LOV_Setting_Head SET hlsh_status = @hlsh_status WHERE hlsh_id = @hlsh_id
END
GO

-- The outlet's side of the HQ vs outlet data compare (HQvsOSDataCompareSummary, merged with the HQ's summary by
-- ID): per active sync header, its name, the rows of its table here, and the last HQ timestamp it received.
CREATE PROCEDURE usp_hq_vs_os_data_compare_Summary
    @cmp_id int
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @summary TABLE (ID int, Caption varchar(200), [Count] int, [Value] varchar(50))
    DECLARE @id int, @table varchar(200), @count int, @sql nvarchar(max)
    SELECT @id = min(hodh_id) FROM hq_outlet_datasync_header WHERE hodh_active = 1
    WHILE @id IS NOT NULL
    BEGIN
        SELECT @table = hodh_table_name FROM hq_outlet_datasync_header WHERE hodh_id = @id
        SET @sql = N'select @c = count(*) from ' + @table
        EXEC sp_executesql @sql, N'@c int output', @c = @count OUTPUT
        INSERT INTO @summary (ID, Caption, [Count], [Value])
        SELECT hodh_id, hodh_name, @count, cast(hodh_last_recived_timestamp_value as varchar(50))
        FROM hq_outlet_datasync_header WHERE hodh_id = @id
        SELECT @id = min(hodh_id) FROM hq_outlet_datasync_header WHERE hodh_active = 1 AND hodh_id > @id
    END
    SELECT ID, Caption, [Count], [Value] FROM @summary
END
GO
