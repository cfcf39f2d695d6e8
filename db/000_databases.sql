-- The suite's databases. Files in db/ run in name order, each in the main live database (Config.ini
-- SqlDatabaseName = calleria) unless the file says USE <database>.
IF DB_ID('calleria') IS NULL CREATE DATABASE calleria
GO
