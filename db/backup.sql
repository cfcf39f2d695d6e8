-- Database backup (manual backup, backup-notify, melteLor): which databases are backed up.
-- backup_setting and database_backup_system_registry are in obsaren.sql.

CREATE TABLE backup_setting_db_name_list (
    bsdnl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    bsdnl_dbname varchar(200) NOT NULL,
    bsdnl_active int NOT NULL DEFAULT 1
)
GO

-- The live database (the one the caller is connected to) and the active archive databases that exist.
-- dbarchbackupmonthcount: 0 = backed up with the live database; months since the last archive backup of
-- this system otherwise. dbsqlversion: the server's major version (in the manual backup's zip name).
CREATE PROCEDURE usp_get_database_name_list
    @systemID varchar(200) = ''
AS
BEGIN
    SET NOCOUNT ON
    SELECT db_name() AS dbname, 'Live' AS dbtype, 0 AS dbarchbackupmonthcount,
        cast(serverproperty('ProductMajorVersion') AS varchar(20)) AS dbsqlversion
    UNION ALL
    SELECT bsdnl_dbname, 'Arch',
        isnull((SELECT TOP 1 datediff(month, bs_manual_arch_backup_ts, getdate()) FROM backup_setting
                WHERE bs_isServer = 1 AND bs_system_id = @systemID ORDER BY bs_id DESC), 0),
        cast(serverproperty('ProductMajorVersion') AS varchar(20))
    FROM backup_setting_db_name_list
    WHERE bsdnl_active = 1 AND db_id(bsdnl_dbname) IS NOT NULL
END
GO
