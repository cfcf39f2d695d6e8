-- The bill distribution board (011 DistributionProcess): sales bills (or pack slips of bills) pass the
-- stages of the warehouse (BillDistribution_Master: 1 picking, 2 checking, 3 packing, 4 dispatch); each
-- stage of each bill is started and completed by users (BillDistribution_Dtl); the board shows per stage
-- the bills waiting and done, with the columns of BillDis_column.

-- The stages (BillDistribution_Master, db/obsaren.sql: the same stages are the item-picking tablets' menu).
INSERT INTO BillDistribution_Master (BDM_ID, BDM_BasedOn, BDM_Desc, BDM_Active, BDM_Ismandatory, BDM_ProcessOrder, BDM_Xpos, BDM_Ypos) VALUES
(1, 'B', 'Picking', 1, 1, 1, 0, 0), (2, 'B', 'Checking', 1, 0, 2, 410, 0), (3, 'B', 'Packing', 1, 1, 3, 0, 310), (4, 'B', 'Dispatch', 1, 1, 4, 410, 310),
(1, 'P', 'Picking', 0, 1, 1, 0, 0), (2, 'P', 'Checking', 0, 0, 2, 410, 0), (3, 'P', 'Packing', 0, 1, 3, 0, 310), (4, 'P', 'Dispatch', 0, 1, 4, 410, 310)
GO

-- The board's one setting row: basis, godown-wise, all stages on one screen, several bills per user, the
-- lorry copy's print profile, packing skipped for local customers, print on packing.
CREATE TABLE BillDistribution_Config (
    BDC_BasedOn varchar(1) NOT NULL DEFAULT 'B',
    BDC_Godownwise int NOT NULL DEFAULT 0,
    BDC_AllinSys int NOT NULL DEFAULT 0,
    BDC_AllowMultiBill int NOT NULL DEFAULT 0,
    BDC_LorryProfile int NOT NULL DEFAULT 0,
    BDC_SkipLocalPacking int NOT NULL DEFAULT 0,
    BDC_AutoPrint int NOT NULL DEFAULT 0
)
GO
INSERT INTO BillDistribution_Config (BDC_BasedOn) VALUES ('B')
GO

-- The board's colour schemes (border / header colour, text colour).
CREATE TABLE DashBoard_Color (
    DBL_ID int NOT NULL PRIMARY KEY,
    DBL_Name varchar(50) NOT NULL DEFAULT '',
    DBL_Color1 varchar(20) NOT NULL DEFAULT '#FF4682B4',
    DBL_Color2 varchar(20) NOT NULL DEFAULT '#FFFFFFFF'
)
GO
INSERT INTO DashBoard_Color (DBL_ID, DBL_Name, DBL_Color1, DBL_Color2) VALUES (1, 'Blue', '#FF4682B4', '#FFFFFFFF'), (2, 'Green', '#FF2E8B57', '#FFFFFFFF')
GO

-- The columns of a stage's grids (BDC_IsFooter 0: bills waiting, 1: bills done); BDC_ColumnName binds
-- a column of GetBillDistributionData; a Button column runs BDC_FieldName (Start, Completed, BillPrint).
CREATE TABLE BillDis_column (
    BDC_ProcessId int NOT NULL,
    BDC_IsFooter int NOT NULL DEFAULT 0,
    BDC_ColumnName varchar(100) NOT NULL,
    BDC_ColumnCaption varchar(100) NOT NULL DEFAULT '',
    BDC_FieldName varchar(100) NOT NULL DEFAULT '',
    BDC_column_format varchar(20) NOT NULL DEFAULT '',
    BDC_width int NOT NULL DEFAULT 100,
    BDC_align varchar(10) NOT NULL DEFAULT 'LEFT',
    BDC_Order int NOT NULL DEFAULT 0,
    BDC_Show int NOT NULL DEFAULT 1
)
GO
INSERT INTO BillDis_column (BDC_ProcessId, BDC_IsFooter, BDC_ColumnName, BDC_ColumnCaption, BDC_FieldName, BDC_column_format, BDC_width, BDC_align, BDC_Order)
SELECT p.BDM_ID, c.footer, c.name, c.caption, c.field, c.fmt, c.width, c.align, c.ord
FROM (SELECT DISTINCT BDM_ID FROM BillDistribution_Master) p
CROSS JOIN (SELECT 0 AS footer, 'BillNo' AS name, 'Bill No' AS caption, '' AS field, '' AS fmt, 80 AS width, 'LEFT' AS align, 1 AS ord
            UNION ALL SELECT 0, 'CustomerName', 'Customer', '', '', 200, 'LEFT', 2
            UNION ALL SELECT 0, 'NetAmount', 'Amount', '', 'numeric', 90, 'RIGHT', 3
            UNION ALL SELECT 0, 'WaitingBill', 'Waiting (min)', '', '', 80, 'RIGHT', 4
            UNION ALL SELECT 0, 'StartByName', 'Started By', '', '', 120, 'LEFT', 5
            UNION ALL SELECT 0, 'Start', 'Start', 'Start', 'Button', 90, 'CENTER', 6
            UNION ALL SELECT 0, 'Completed', 'Complete', 'Completed', 'Button', 90, 'CENTER', 7
            UNION ALL SELECT 1, 'BillNo', 'Bill No', '', '', 80, 'LEFT', 1
            UNION ALL SELECT 1, 'CustomerName', 'Customer', '', '', 200, 'LEFT', 2
            UNION ALL SELECT 1, 'CompletedByName', 'Completed By', '', '', 120, 'LEFT', 3
            UNION ALL SELECT 1, 'CompletedOn', 'Completed On', '', '', 120, 'LEFT', 4) c
GO

-- Pack slips: a slip packs bills of a customer (the board's basis P).
CREATE TABLE packslip_header (
    psh_packslipno bigint NOT NULL,
    psh_companyid int NOT NULL,
    psh_tranyear varchar(10) NOT NULL,
    psh_date datetime NULL,
    psh_custcode int NOT NULL DEFAULT 0,
    PRIMARY KEY (psh_packslipno, psh_companyid, psh_tranyear)
)
GO

-- packslip_detail: db/print.sql.

-- One stage of one bill (BDD_Seqno; pack slip BDD_PackSlipNo): who started it and when, who completed
-- it and when (users: comma list of user ids), its godown and dispatch.
CREATE TABLE BillDistribution_Dtl (
    BDD_ID int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    BDD_Seqno bigint NOT NULL DEFAULT 0,
    BDD_PackSlipNo bigint NOT NULL DEFAULT 0,
    BDD_CompanyID int NOT NULL,
    BDD_TranYear varchar(10) NOT NULL,
    BDD_BasedOn varchar(1) NOT NULL DEFAULT 'B',
    BDD_ProcessID int NOT NULL,
    BDD_GodownId int NOT NULL DEFAULT 0,
    BDD_Startby varchar(100) NULL,
    BDD_StartOn datetime NULL,
    BDD_Closeby varchar(100) NULL,
    BDD_CloseOn datetime NULL,
    BDD_Dispatch varchar(100) NULL
)
GO

-- Names of the users of a comma list of user ids.
CREATE FUNCTION dbo.ufn_bill_distribution_users (@users varchar(100))
RETURNS varchar(500)
AS
BEGIN
    RETURN (SELECT stuff((SELECT ', ' + um_name FROM user_master WHERE charindex(',' + cast(um_id AS varchar(10)) + ',', ',' + isnull(@users, '') + ',') > 0
                          ORDER BY um_id FOR XML PATH('')), 1, 2, ''))
END
GO

-- Starts (@TranMode S) or completes (C) stage @ProcessID of a bill (@SeqNo) or pack slip (@PackSlipNo) by
-- the users @UserID; the reply is JSON: {"result":"Success"|"Failed","Message":...}.
CREATE PROCEDURE SaveBillDistributionData
    @SeqNo bigint,
    @PackSlipNo bigint,
    @companycode int,
    @tranyear varchar(10),
    @GodownId int,
    @ProcessID int,
    @UserID varchar(100),
    @BaseOn varchar(1),
    @TranMode varchar(1),
    @Dispatch varchar(100),
    @returnresult varchar(max) OUTPUT
AS
BEGIN
    DECLARE @users varchar(100)
    SET @users = replace(ltrim(rtrim(replace(isnull(@UserID, ''), ',', ' '))), ' ', ',')
    IF @TranMode = 'S'
    BEGIN
        IF EXISTS (SELECT 1 FROM BillDistribution_Dtl WHERE BDD_Seqno = @SeqNo AND BDD_PackSlipNo = @PackSlipNo AND BDD_CompanyID = @companycode
                   AND BDD_TranYear = @tranyear AND BDD_ProcessID = @ProcessID)
        BEGIN
            SET @returnresult = '{"result":"Failed","Message":"Process already started"}'
            RETURN
        END
        INSERT INTO BillDistribution_Dtl (BDD_Seqno, BDD_PackSlipNo, BDD_CompanyID, BDD_TranYear, BDD_BasedOn, BDD_ProcessID, BDD_GodownId, BDD_Startby, BDD_StartOn)
        VALUES (@SeqNo, @PackSlipNo, @companycode, @tranyear, @BaseOn, @ProcessID, @GodownId, @users, getdate())
    END
    ELSE
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM BillDistribution_Dtl WHERE BDD_Seqno = @SeqNo AND BDD_PackSlipNo = @PackSlipNo AND BDD_CompanyID = @companycode
                       AND BDD_TranYear = @tranyear AND BDD_ProcessID = @ProcessID AND BDD_CloseOn IS NULL)
        BEGIN
            SET @returnresult = '{"result":"Failed","Message":"Process not started"}'
            RETURN
        END
        UPDATE BillDistribution_Dtl SET BDD_Closeby = @users, BDD_CloseOn = getdate(), BDD_Dispatch = nullif(@Dispatch, '0')
        WHERE BDD_Seqno = @SeqNo AND BDD_PackSlipNo = @PackSlipNo AND BDD_CompanyID = @companycode AND BDD_TranYear = @tranyear
          AND BDD_ProcessID = @ProcessID AND BDD_CloseOn IS NULL
    END
    SET @returnresult = '{"result":"Success","Message":""}'
END
GO

-- The bills (basis B) or pack slips (P) of @BillDate that completed stage @ProcessID (0: none yet, so
-- every bill) and have not completed stage @CurrentProcessID: a stage's waiting list. StartBy: the
-- users who started it here (empty: not started); WaitingBill: minutes since the bill reached the stage.
CREATE PROCEDURE GetBillDistributionData
    @CompanyCode int,
    @TranYear varchar(10),
    @ProcessID int,
    @GodownId int,
    @BaseOn varchar(1),
    @CurrentProcessID int,
    @BillDate datetime
AS
BEGIN
    IF @BaseOn = 'P'
        SELECT p.psh_packslipno AS PackSlipNo, p.psh_companyid, p.psh_packslipno AS BillNo, convert(varchar(10), p.psh_date, 103) AS BillDate,
               isnull(c.cus_name, '') AS CustomerName, 0 AS NetAmount, isnull(cur.BDD_Startby, '') AS StartBy,
               isnull(dbo.ufn_bill_distribution_users(cur.BDD_Startby), '') AS StartByName, CASE WHEN cur.BDD_ID IS NULL THEN 0 ELSE 1 END AS IsStarted,
               datediff(minute, isnull(prev.BDD_CloseOn, p.psh_date), getdate()) AS WaitingBill
        FROM packslip_header p
        LEFT JOIN customer_master c ON c.cus_code = p.psh_custcode
        LEFT JOIN BillDistribution_Dtl prev ON prev.BDD_PackSlipNo = p.psh_packslipno AND prev.BDD_CompanyID = p.psh_companyid AND prev.BDD_TranYear = p.psh_tranyear
             AND prev.BDD_ProcessID = @ProcessID AND prev.BDD_CloseOn IS NOT NULL
        LEFT JOIN BillDistribution_Dtl cur ON cur.BDD_PackSlipNo = p.psh_packslipno AND cur.BDD_CompanyID = p.psh_companyid AND cur.BDD_TranYear = p.psh_tranyear
             AND cur.BDD_ProcessID = @CurrentProcessID
        WHERE p.psh_companyid = @CompanyCode AND p.psh_tranyear = @TranYear AND datediff(day, p.psh_date, @BillDate) = 0
          AND (@ProcessID = 0 OR prev.BDD_ID IS NOT NULL) AND (cur.BDD_ID IS NULL OR cur.BDD_CloseOn IS NULL)
        ORDER BY p.psh_packslipno
    ELSE
        SELECT s.sh_seqno, s.sh_companyid AS sh_CompanyID, s.sh_billno AS BillNo, convert(varchar(10), s.sh_billdate, 103) AS BillDate,
               isnull(s.sh_custname, isnull(c.cus_name, '')) AS CustomerName, s.sh_billamount AS NetAmount, isnull(cur.BDD_Startby, '') AS StartBy,
               isnull(dbo.ufn_bill_distribution_users(cur.BDD_Startby), '') AS StartByName, CASE WHEN cur.BDD_ID IS NULL THEN 0 ELSE 1 END AS IsStarted,
               datediff(minute, isnull(prev.BDD_CloseOn, s.sh_billts), getdate()) AS WaitingBill
        FROM sales_header s
        LEFT JOIN customer_master c ON c.cus_code = s.sh_custcode
        LEFT JOIN BillDistribution_Dtl prev ON prev.BDD_Seqno = s.sh_seqno AND prev.BDD_CompanyID = s.sh_companyid AND prev.BDD_TranYear = s.sh_tranyear
             AND prev.BDD_ProcessID = @ProcessID AND prev.BDD_CloseOn IS NOT NULL
        LEFT JOIN BillDistribution_Dtl cur ON cur.BDD_Seqno = s.sh_seqno AND cur.BDD_CompanyID = s.sh_companyid AND cur.BDD_TranYear = s.sh_tranyear
             AND cur.BDD_ProcessID = @CurrentProcessID
        WHERE s.sh_companyid = @CompanyCode AND s.sh_tranyear = @TranYear AND s.sh_billmode = 0 AND datediff(day, s.sh_billdate, @BillDate) = 0
          AND (@ProcessID = 0 OR prev.BDD_ID IS NOT NULL) AND (cur.BDD_ID IS NULL OR cur.BDD_CloseOn IS NULL)
        ORDER BY s.sh_billno
END
GO

-- The bills (pack slips) of @BillDate that have completed stage @CurrentProcessID.
CREATE PROCEDURE GetBillDistributCompleted
    @CompanyCode int,
    @TranYear varchar(10),
    @ProcessID int,
    @GodownId int,
    @BaseOn varchar(1),
    @CurrentProcessID int,
    @BillDate datetime
AS
BEGIN
    SELECT d.BDD_Seqno AS sh_seqno, d.BDD_PackSlipNo AS PackSlipNo, d.BDD_CompanyID AS sh_CompanyID,
           CASE WHEN @BaseOn = 'P' THEN d.BDD_PackSlipNo ELSE s.sh_billno END AS BillNo, isnull(s.sh_custname, '') AS CustomerName,
           isnull(dbo.ufn_bill_distribution_users(d.BDD_Closeby), '') AS CompletedByName, convert(varchar(20), d.BDD_CloseOn, 0) AS CompletedOn
    FROM BillDistribution_Dtl d
    LEFT JOIN sales_header s ON s.sh_seqno = d.BDD_Seqno AND s.sh_companyid = d.BDD_CompanyID AND s.sh_tranyear = d.BDD_TranYear
    LEFT JOIN packslip_header p ON p.psh_packslipno = d.BDD_PackSlipNo AND p.psh_companyid = d.BDD_CompanyID AND p.psh_tranyear = d.BDD_TranYear
    WHERE d.BDD_CompanyID = @CompanyCode AND d.BDD_TranYear = @TranYear AND d.BDD_BasedOn = @BaseOn AND d.BDD_ProcessID = @CurrentProcessID
      AND d.BDD_CloseOn IS NOT NULL AND datediff(day, CASE WHEN @BaseOn = 'P' THEN p.psh_date ELSE s.sh_billdate END, @BillDate) = 0
    ORDER BY d.BDD_CloseOn DESC
END
GO

-- Where one bill (by bill number, or the bills of a pack slip) stands: its latest stage (CurrentProcessID,
-- 0: not started; CurrentStatus: that stage; RunningProcess, StartbyName, WaitingBill (seconds): while it
-- runs), the bill's customer, rep, area and amount, and when it was dispatched (the last stage closed).
CREATE PROCEDURE GetBillDistributSummary
    @CompanyCode int,
    @TranYear varchar(10),
    @packSlipNo varchar(20),
    @BillNo varchar(20),
    @BillDate varchar(20)
AS
BEGIN
    SELECT TOP 1 s.sh_companyid AS sh_CompanyID, s.sh_seqno, s.sh_custcode AS sh_CustCode, s.sh_billno AS BillNo,
           convert(varchar(10), s.sh_billdate, 103) AS PackSlipDate, isnull(r.rep_name, '') AS RepName, s.sh_billamount AS NetAmount,
           isnull(s.sh_custname, isnull(c.cus_name, '')) AS CustomerName, isnull(a.area_name, '') AS Areatype, isnull(a.area_name, '') AS Area_type,
           isnull(d.BDD_ProcessID, 0) AS CurrentProcessID, isnull(m.BDM_Desc, '') AS CurrentStatus,
           CASE WHEN d.BDD_CloseOn IS NULL THEN isnull(m.BDM_Desc, '') ELSE '' END AS RunningProcess,
           isnull(d.BDD_Startby, '') AS BDD_Startby, CASE WHEN d.BDD_CloseOn IS NULL THEN isnull(dbo.ufn_bill_distribution_users(d.BDD_Startby), '') ELSE '' END AS StartbyName,
           convert(varchar(20), d.BDD_StartOn, 0) AS BDD_StartOn, isnull(dbo.ufn_bill_distribution_users(d.BDD_Closeby), '') AS BDD_Closeby,
           convert(varchar(20), d.BDD_CloseOn, 0) AS BDD_CloseOn, CASE WHEN d.BDD_CloseOn IS NULL THEN datediff(second, d.BDD_StartOn, getdate()) ELSE 0 END AS WaitingBill,
           convert(varchar(20), d.BDD_CloseOn, 0) AS DispatchON
    FROM sales_header s
    LEFT JOIN customer_master c ON c.cus_code = s.sh_custcode
    LEFT JOIN rep_master r ON r.rep_code = c.cus_repcode
    LEFT JOIN area_master a ON a.area_code = c.cus_areacode
    LEFT JOIN packslip_detail p ON p.psd_seqno = s.sh_seqno AND p.psd_companyid = s.sh_companyid AND p.psd_tranyear = s.sh_tranyear
    LEFT JOIN BillDistribution_Dtl d ON d.BDD_ID = (SELECT max(x.BDD_ID) FROM BillDistribution_Dtl x WHERE x.BDD_CompanyID = s.sh_companyid AND x.BDD_TranYear = s.sh_tranyear
                                                    AND ((isnull(@packSlipNo, '') = '' AND x.BDD_Seqno = s.sh_seqno) OR (isnull(@packSlipNo, '') <> '' AND x.BDD_PackSlipNo = p.psd_packslipno)))
    LEFT JOIN BillDistribution_Master m ON m.BDM_ID = d.BDD_ProcessID AND m.BDM_BasedOn = d.BDD_BasedOn
    WHERE s.sh_companyid = @CompanyCode AND s.sh_tranyear = @TranYear
      AND ((isnull(@packSlipNo, '') <> '' AND cast(p.psd_packslipno AS varchar(20)) = @packSlipNo)
           OR (isnull(@packSlipNo, '') = '' AND cast(s.sh_billno AS varchar(20)) = @BillNo))
      AND (isnull(@BillDate, '') = '' OR datediff(day, s.sh_billdate, @BillDate) = 0)
    ORDER BY s.sh_seqno
END
GO

-- Every stage of one bill (or pack slip): who started and completed it, and when.
CREATE PROCEDURE GetBillDistributDetail
    @CompanyCode int,
    @TranYear varchar(10),
    @packSlipNo varchar(20),
    @BillNo varchar(20)
AS
BEGIN
    SELECT isnull(g.godown_name, '') AS Godown, m.BDM_Desc AS Process, isnull(dbo.ufn_bill_distribution_users(d.BDD_Startby), '') AS StartedBy,
           convert(varchar(20), d.BDD_StartOn, 0) AS StartedOn, convert(varchar(20), d.BDD_CloseOn, 0) AS CompletedOn,
           isnull(dbo.ufn_bill_distribution_users(d.BDD_Closeby), '') AS CompletedBy
    FROM BillDistribution_Dtl d
    INNER JOIN BillDistribution_Master m ON m.BDM_ID = d.BDD_ProcessID AND m.BDM_BasedOn = d.BDD_BasedOn
    LEFT JOIN godown_master g ON g.godown_code = d.BDD_GodownId
    WHERE d.BDD_CompanyID = @CompanyCode AND d.BDD_TranYear = @TranYear
      AND ((isnull(@packSlipNo, '') <> '' AND cast(d.BDD_PackSlipNo AS varchar(20)) = @packSlipNo)
           OR (isnull(@packSlipNo, '') = '' AND d.BDD_Seqno IN (SELECT sh_seqno FROM sales_header WHERE sh_companyid = @CompanyCode AND sh_tranyear = @TranYear
                                                                 AND cast(sh_billno AS varchar(20)) = @BillNo)))
    ORDER BY d.BDD_ProcessID
END
GO

-- A customer's bills of a day with the stage each stands at.
CREATE PROCEDURE GetCusBillDistributSummary
    @TranYear varchar(10),
    @CustCode int,
    @BillDate datetime
AS
BEGIN
    SELECT s.sh_billno AS BillNo, s.sh_billamount AS BillAmount, isnull(m.BDM_Desc, 'Not Yet Started') AS Process,
           convert(varchar(20), d.BDD_StartOn, 0) AS StartedOn, convert(varchar(20), d.BDD_CloseOn, 0) AS CompletedOn,
           convert(varchar(20), d.BDD_CloseOn, 0) AS ClosedOn,
           (SELECT count(*) FROM sales_detail x WHERE x.sd_seqno = s.sh_seqno AND x.sd_companyid = s.sh_companyid AND x.sd_tranyear = s.sh_tranyear) AS TotalItems,
           s.sh_totqty AS TotalQty, isnull(r.rep_name, '') AS RepName
    FROM sales_header s
    LEFT JOIN customer_master c ON c.cus_code = s.sh_custcode
    LEFT JOIN rep_master r ON r.rep_code = c.cus_repcode
    LEFT JOIN BillDistribution_Dtl d ON d.BDD_ID = (SELECT max(x.BDD_ID) FROM BillDistribution_Dtl x WHERE x.BDD_Seqno = s.sh_seqno AND x.BDD_CompanyID = s.sh_companyid AND x.BDD_TranYear = s.sh_tranyear)
    LEFT JOIN BillDistribution_Master m ON m.BDM_ID = d.BDD_ProcessID AND m.BDM_BasedOn = d.BDD_BasedOn
    WHERE s.sh_tranyear = @TranYear AND s.sh_custcode = @CustCode AND datediff(day, s.sh_billdate, @BillDate) = 0 AND s.sh_billmode = 0
    ORDER BY s.sh_billno
END
GO

-- How many of a customer's (@BillNo: the customer code) bills of a day are packed already (stage 3 done).
CREATE PROCEDURE GetCustomerPackedBill
    @TranYear varchar(10),
    @BillDate datetime,
    @BillNo int
AS
BEGIN
    SELECT count(*) AS Cnt, 3 AS CurrentProcessID
    FROM sales_header s
    INNER JOIN BillDistribution_Dtl d ON d.BDD_Seqno = s.sh_seqno AND d.BDD_CompanyID = s.sh_companyid AND d.BDD_TranYear = s.sh_tranyear
    WHERE s.sh_tranyear = @TranYear AND s.sh_custcode = @BillNo AND datediff(day, s.sh_billdate, @BillDate) = 0
      AND d.BDD_ProcessID = 3 AND d.BDD_CloseOn IS NOT NULL
END
GO

-- The stage a user has started and not completed, if any.
CREATE PROCEDURE GetUserStatus
    @UserID int
AS
BEGIN
    SELECT TOP 1 CASE WHEN d.BDD_PackSlipNo > 0 THEN d.BDD_PackSlipNo ELSE s.sh_billno END AS BillNo, convert(varchar(10), s.sh_billdate, 103) AS BillDate,
           dbo.ufn_bill_distribution_users(d.BDD_Startby) AS StartedBy, convert(varchar(20), d.BDD_StartOn, 0) AS StartedOn, m.BDM_Desc AS ProcessName
    FROM BillDistribution_Dtl d
    INNER JOIN BillDistribution_Master m ON m.BDM_ID = d.BDD_ProcessID AND m.BDM_BasedOn = d.BDD_BasedOn
    LEFT JOIN sales_header s ON s.sh_seqno = d.BDD_Seqno AND s.sh_companyid = d.BDD_CompanyID AND s.sh_tranyear = d.BDD_TranYear
    WHERE d.BDD_CloseOn IS NULL AND charindex(',' + cast(@UserID AS varchar(10)) + ',', ',' + d.BDD_Startby + ',') > 0
    ORDER BY d.BDD_StartOn DESC
END
GO

-- The bills to print in one go: of a pack slip (or the bill with that seqno), a customer, rep, area, bill
-- serial, bill number range or date range (0 / '': any); @unprint 1: not printed yet.
CREATE PROCEDURE GetCustbillno
    @Custnumber int,
    @repCode int,
    @areaCode int,
    @packslipNo varchar(20),
    @unprint int,
    @dateflit int,
    @billser varchar(10),
    @Frminv varchar(20),
    @Toinv varchar(20),
    @FrmDate varchar(20),
    @ToDate varchar(20),
    @CompanyCode int,
    @TranYear varchar(10)
AS
BEGIN
    SELECT s.sh_seqno AS sh_Seqno, s.sh_billno, s.sh_companyid
    FROM sales_header s
    LEFT JOIN customer_master c ON c.cus_code = s.sh_custcode
    WHERE s.sh_companyid = @CompanyCode AND s.sh_tranyear = @TranYear AND s.sh_billmode = 0
      AND (isnull(@packslipNo, '') = '' OR cast(s.sh_seqno AS varchar(20)) = @packslipNo
           OR s.sh_seqno IN (SELECT psd_seqno FROM packslip_detail WHERE cast(psd_packslipno AS varchar(20)) = @packslipNo AND psd_companyid = s.sh_companyid AND psd_tranyear = s.sh_tranyear))
      AND (@Custnumber = 0 OR s.sh_custcode = @Custnumber) AND (@repCode = 0 OR s.sh_repcode = @repCode) AND (@areaCode = 0 OR c.cus_areacode = @areaCode)
      AND (@unprint = 0 OR s.sh_isprinted = 0) AND (isnull(@billser, '') = '' OR s.sh_billserial = @billser)
      AND (isnull(@Frminv, '') = '' OR s.sh_billno >= cast(@Frminv AS bigint)) AND (isnull(@Toinv, '') = '' OR s.sh_billno <= cast(@Toinv AS bigint))
      AND (@dateflit = 0 OR (s.sh_billdate >= @FrmDate AND s.sh_billdate < dateadd(day, 1, cast(@ToDate AS datetime))))
    ORDER BY s.sh_billno
END
GO

-- Customers whose goods go with a lorry copy of the bill (cus_lorrycopy 1), and the copies printed.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_lorrycopy') ALTER TABLE customer_master ADD cus_lorrycopy int NOT NULL DEFAULT 0
GO

CREATE TABLE lorry_copy_log (
    lcl_custcode int NOT NULL,
    lcl_date datetime NOT NULL DEFAULT getdate()
)
GO

-- 1 while a customer who takes a lorry copy has had none printed today, else 0.
CREATE PROCEDURE AllowtoLorryCopy
    @CustCode int
AS
BEGIN
    SELECT CASE WHEN EXISTS (SELECT 1 FROM customer_master WHERE cus_code = @CustCode AND cus_lorrycopy = 1)
                 AND NOT EXISTS (SELECT 1 FROM lorry_copy_log WHERE lcl_custcode = @CustCode AND datediff(day, lcl_date, getdate()) = 0)
                THEN 1 ELSE 0 END AS AllowLorryCopy
END
GO

CREATE PROCEDURE UpdateAllowtoLorryCopy
    @CustCode int
AS
BEGIN
    INSERT INTO lorry_copy_log (lcl_custcode) VALUES (@CustCode)
END
GO

-- state_master: db/core.sql (company_master.cmp_statecode names one).
