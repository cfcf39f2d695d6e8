-- The WPF report grids (005 DataGridEx DataGridExtension, 032 ReportControl Extended/NewReportControl and
-- their print, filter and mail windows): a report's head (its query or procedure, filters, order, print
-- settings) and columns, the screen objects a role may see, the view / print log, the filter conditions
-- and the company head a report print starts with.

-- A report: rh_report_query is its query (rh_report_wherecond, rh_report_groupby, rh_orderby complete it)
-- or, with rh_isprocedure 1, the procedure it runs with rh_report_parameter (comma list; defaults in
-- rh_parameter_default); rh_IsDynClm 1: its columns come from the data (rh_DynParam); rh_date_filter,
-- rh_date_filter_column: its date filter; rh_laserlintPrnt .. rh_NoofPrntline: how it prints.
CREATE TABLE report_hdr (
    rh_report_id int NOT NULL PRIMARY KEY,
    rh_report_caption varchar(200) NOT NULL DEFAULT '',
    rh_report_query varchar(max) NULL,
    rh_report_wherecond varchar(max) NOT NULL DEFAULT '',
    rh_report_groupby varchar(500) NOT NULL DEFAULT '',
    rh_orderby varchar(500) NOT NULL DEFAULT '',
    rh_defaultorder varchar(500) NOT NULL DEFAULT '',
    rh_isprocedure int NOT NULL DEFAULT 0,
    rh_report_parameter varchar(500) NOT NULL DEFAULT '',
    rh_parameter_default varchar(500) NOT NULL DEFAULT '',
    rh_IsDynClm int NOT NULL DEFAULT 0,
    rh_DynParam varchar(500) NOT NULL DEFAULT '',
    rh_AutoMail int NOT NULL DEFAULT 0,
    rh_date_filter varchar(100) NOT NULL DEFAULT '',
    rh_date_filter_column varchar(100) NOT NULL DEFAULT '',
    rh_laserlintPrnt int NOT NULL DEFAULT 0,
    rh_prntlneSps int NOT NULL DEFAULT 0,
    rh_GrouphdBold int NOT NULL DEFAULT 0,
    rh_NoofPrntline int NOT NULL DEFAULT 0
)
GO

-- A report's columns (and the pick lists' column layouts: rd_report_id of the list): caption, width,
-- type and format, order; rd_isvisible; totals (rd_total, rd_sumoperations), group by, chart, print and
-- link settings; a column the user filters by a pick list (rd_lov_allowed, rd_lovname ...) or passes to
-- the procedure (rd_Paramater). Shared with the bill printer (019: rd_print_allowed).
IF OBJECT_ID('report_dtl') IS NULL
CREATE TABLE report_dtl (
    rd_report_id int NOT NULL,
    rd_column_name varchar(200) NOT NULL,
    rd_column_caption varchar(200) NULL,
    rd_column_width int NOT NULL DEFAULT 100,
    rd_column_type varchar(50) NOT NULL DEFAULT 'string',
    rd_column_format varchar(50) NOT NULL DEFAULT '',
    rd_column_image varchar(200) NOT NULL DEFAULT '',
    rd_column_align varchar(20) NOT NULL DEFAULT 'left',
    rd_column_order int NOT NULL DEFAULT 0,
    rd_column_position varchar(5) NOT NULL DEFAULT 'D',
    rd_column_paramnames varchar(500) NOT NULL DEFAULT '',
    rd_column_paramcolumn varchar(500) NOT NULL DEFAULT '',
    rd_column_link varchar(500) NOT NULL DEFAULT '',
    rd_isvisible int NOT NULL DEFAULT 1,
    rd_total int NOT NULL DEFAULT 0,
    rd_sumoperations varchar(100) NOT NULL DEFAULT '',
    rd_groupby int NOT NULL DEFAULT 0,
    rd_groupby_Order int NOT NULL DEFAULT 0,
    rd_chart_allowed int NOT NULL DEFAULT 0,
    rd_print_allowed int NOT NULL DEFAULT 1,
    rd_lov_allowed bit NOT NULL DEFAULT 0,
    rd_lovname varchar(100) NOT NULL DEFAULT '',
    rd_lovreturn_column varchar(100) NOT NULL DEFAULT '',
    rd_lovreturnvalue varchar(100) NOT NULL DEFAULT '',
    rd_islovmandatory int NOT NULL DEFAULT 0,
    rd_lovMultiselect int NOT NULL DEFAULT 0,
    rd_lov_order int NOT NULL DEFAULT 0,
    rd_lovfiltertype varchar(20) NOT NULL DEFAULT '',
    rd_lovmailcolumn varchar(100) NOT NULL DEFAULT '',
    rd_Paramater varchar(100) NOT NULL DEFAULT ''
)
GO

-- A report's head (first table; Query: what it runs, its query or procedure) and its columns in order
-- (second table; langstring: the caption shown, column_isvisible / ColumnVisible: rd_isvisible).
CREATE PROCEDURE getReportProperty
    @reportid int,
    @roleid int,
    @companyid int
AS
BEGIN
    SELECT *, rh_report_query AS Query FROM report_hdr WHERE rh_report_id = @reportid

    SELECT *, isnull(rd_column_caption, rd_column_name) AS langstring, rd_isvisible AS column_isvisible, rd_isvisible AS ColumnVisible, '' AS columnstyle
    FROM report_dtl
    WHERE rd_report_id = @reportid
    ORDER BY rd_column_order
END
GO

-- The columns of the offer window's batch list (TransactionsPopup 120067, db/wpfgrid.sql).
INSERT INTO report_dtl (rd_report_id, rd_column_name, rd_column_caption, rd_column_width, rd_column_type, rd_column_align, rd_column_order) VALUES
(120068, 'bat_batchno', 'Batch', 100, 'string', 'left', 1), (120068, 'bat_expiry', 'Expiry', 80, 'string', 'left', 2),
(120068, 'bat_mrp', 'MRP', 70, 'numeric', 'right', 3), (120068, 'bat_salerate', 'Rate', 70, 'numeric', 'right', 4),
(120068, 'bat_purrate', 'Pur. Rate', 70, 'numeric', 'right', 5), (120068, 'bat_qty', 'Stock', 70, 'numeric', 'right', 6),
(120068, 'bat_fqty', 'Free', 60, 'numeric', 'right', 7), (120068, 'MFR', 'Mfr', 60, 'string', 'left', 8)
GO

-- The screen objects (buttons) of a menu each role sees (mcs_status Hide hides one; a vertical 0: every
-- vertical).
CREATE TABLE menu_control_setting (
    mcs_menuid int NOT NULL,
    mcs_roleid int NOT NULL,
    mcs_companyid int NOT NULL DEFAULT 0,
    mcs_verticalid int NOT NULL DEFAULT 0,
    mcs_so_name varchar(100) NOT NULL,
    mcs_status varchar(10) NOT NULL DEFAULT 'Show'
)
GO

CREATE PROCEDURE getMenuControlProperty
    @menuid int,
    @roleid int,
    @companycode int,
    @Vertical int
AS
BEGIN
    SELECT mcs_so_name AS so_name, mcs_status AS btnstatus
    FROM menu_control_setting
    WHERE mcs_menuid = @menuid AND mcs_roleid = @roleid AND mcs_companyid IN (0, @companycode) AND mcs_verticalid IN (0, @Vertical)
END
GO

-- When a report was last viewed and printed in a company, with which filters.
CREATE TABLE Report_Viewlog (
    RVL_ReportID int NOT NULL,
    RVL_Companyid int NOT NULL,
    RVL_ViewDate datetime NULL,
    RVL_PrintDate datetime NULL,
    RVL_ViewFilter varchar(max) NULL,
    RVL_PrintFilter varchar(max) NULL,
    RVL_Userid int NOT NULL DEFAULT 0,
    RVL_SystemName varchar(100) NULL
)
GO

-- Notes a report's view (@Mode V) or print (P) with its filter.
CREATE PROCEDURE SavePrintReportlog
    @Reportid int,
    @companycode int,
    @Mode varchar(1),
    @Userid int,
    @SystemName varchar(100),
    @Filter varchar(max)
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Report_Viewlog WHERE RVL_ReportID = @Reportid AND RVL_Companyid = @companycode)
        INSERT INTO Report_Viewlog (RVL_ReportID, RVL_Companyid) VALUES (@Reportid, @companycode)
    IF @Mode = 'P'
        UPDATE Report_Viewlog SET RVL_PrintDate = getdate(), RVL_PrintFilter = @Filter, RVL_Userid = @Userid, RVL_SystemName = @SystemName
        WHERE RVL_ReportID = @Reportid AND RVL_Companyid = @companycode
    ELSE
        UPDATE Report_Viewlog SET RVL_ViewDate = getdate(), RVL_ViewFilter = @Filter, RVL_Userid = @Userid, RVL_SystemName = @SystemName
        WHERE RVL_ReportID = @Reportid AND RVL_Companyid = @companycode
END
GO

-- The conditions a report filter offers per data type (sc_condition: the SQL after the column, <<VAL>>
-- the value typed).
CREATE TABLE SearchConditions (
    sc_datatype varchar(20) NOT NULL,
    sc_symbol varchar(20) NOT NULL,
    sc_condition varchar(100) NOT NULL,
    sc_order int NOT NULL DEFAULT 0
)
GO
INSERT INTO SearchConditions (sc_datatype, sc_symbol, sc_condition, sc_order) VALUES
('varchar', 'Starts with', ' like ''<<VAL>>%''', 1), ('varchar', 'Contains', ' like ''%<<VAL>>%''', 2), ('varchar', 'Ends with', ' like ''%<<VAL>>''', 3),
('varchar', '=', ' = ''<<VAL>>''', 4), ('varchar', '<>', ' <> ''<<VAL>>''', 5),
('integer', '=', ' = <<VAL>>', 1), ('integer', '>', ' > <<VAL>>', 2), ('integer', '<', ' < <<VAL>>', 3), ('integer', '>=', ' >= <<VAL>>', 4),
('integer', '<=', ' <= <<VAL>>', 5), ('integer', '<>', ' <> <<VAL>>', 6)
GO

-- The mail settings of a report (MailSetting is print.sql's): MAS_MenuID names the report.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('MailSetting') AND name = 'MAS_MenuID') ALTER TABLE MailSetting ADD MAS_MenuID int NOT NULL DEFAULT 0
GO

-- The company head of a report printed with a profile (the window puts the report's title, subtitle and
-- footers into the empty columns).
CREATE VIEW QryPrntReportHdr AS
    SELECT cmp_id, cmp_name, cmp_shortname, cmp_address, cmp_street, cmp_place, cmp_city, cmp_state, cmp_pincode, cmp_officephone1,
           cast('' AS varchar(200)) AS Report_Title, cast('' AS varchar(500)) AS SubTilte, cast('' AS varchar(500)) AS FooterText,
           cast('' AS varchar(500)) AS FooterText1
    FROM company_master
GO
