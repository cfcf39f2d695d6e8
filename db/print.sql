-- Print profiles (PrjPrinter, 019): profile kinds and the procedures that feed them, profile headers
-- (paper and section sizes in millimetres) and design items (positions in pixels at 96 dpi), the
-- printer chosen per machine, printer draft fonts, field defaults, summary queries and barcode
-- settings; plus the sales-bill procedures a 'S' profile prints from (sales_header/sales_detail
-- are in transactions.sql) and the general Options / configuration / MailSetting tables they read.
-- Sections: 1 paper header, 2 details, 3 paper footer, 4 page header, 5 page footer, 6 acknowledgement.

CREATE TABLE Options (
    optname varchar(100) NOT NULL PRIMARY KEY,
    optid int NULL,
    optdesc varchar(500) NULL,
    IsStockAffect varchar(10) NULL
)
GO

-- AllowDiffht: how far (mm) the section heights may differ from the paper height when a profile is saved.
INSERT INTO Options (optname, optid, optdesc) VALUES ('AllowDiffht', 0, '')
GO

-- Barcode / QR pictures: QRxdimension and barxdimension are the module width in millimetres (optid);
-- QRSampleIRN (optdesc) is the text of the designer's sample QR, short enough for the smallest size.
INSERT INTO Options (optname, optid, optdesc) VALUES ('QRxdimension', 1, '')
GO
INSERT INTO Options (optname, optid, optdesc) VALUES ('barxdimension', 1, '')
GO
INSERT INTO Options (optname, optid, optdesc) VALUES ('QRSampleIRN', 0, '1234567890')
GO

CREATE TABLE configuration (
    conf_name varchar(100) NOT NULL,
    Conf_value varchar(500) NULL,
    conf_role_id int NOT NULL DEFAULT 1,
    conf_company_id int NOT NULL DEFAULT 1
)
GO

CREATE TABLE MailSetting (
    MAS_ProfileSht varchar(10) NOT NULL,
    MAS_companyid int NOT NULL,
    MAS_FileFormat varchar(10) NULL,
    MAS_FromMailId int NOT NULL DEFAULT 0
)
GO

CREATE TABLE PrePrint_ProfileFor (
    PPF_sht varchar(10) NOT NULL PRIMARY KEY,
    PPF_desc varchar(100) NOT NULL,
    PPF_hrdStorePrcs varchar(100) NULL,
    PPF_dtlStorePrcs varchar(100) NULL,
    PPF_RtnStorePrcs varchar(100) NULL,
    PPF_DcStorePrcs varchar(100) NULL,
    PPF_mailStorePrcs varchar(100) NULL,
    PPF_ExcelSP varchar(100) NULL,
    PPF_replacemnet varchar(100) NULL,
    PPF_ExpRtnSP varchar(100) NULL,
    PPF_OrderSP varchar(100) NULL,
    PPF_HrdTable varchar(100) NULL,
    PPF_ReportID int NOT NULL DEFAULT 0,
    PPF_groupDescClm varchar(100) NULL
)
GO

INSERT INTO PrePrint_ProfileFor (PPF_sht, PPF_desc, PPF_hrdStorePrcs, PPF_dtlStorePrcs, PPF_mailStorePrcs, PPF_HrdTable)
VALUES ('S', 'Sales Bill', 'PrintSalesHeader', 'PrintSalesDetails', 'PrintSalesMail', 'PrintSalesSeqno')
GO

CREATE TABLE PrePrint_Header (
    PPH_ProfileID int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    PPH_ProfileName varchar(100) NOT NULL,
    PPH_ProfileFor varchar(10) NOT NULL,
    PPH_PaperHeight float NOT NULL DEFAULT 0,
    PPH_PaperWidth float NOT NULL DEFAULT 0,
    PPH_PaperHeader float NOT NULL DEFAULT 0,
    PPH_PageHeader float NOT NULL DEFAULT 0,
    PPH_PageDetail float NOT NULL DEFAULT 0,
    PPH_PageFooter float NOT NULL DEFAULT 0,
    PPH_PaperFooter float NOT NULL DEFAULT 0,
    PPH_AckWidth float NOT NULL DEFAULT 0,
    PPH_AckHeight float NOT NULL DEFAULT 0,
    PPH_NoOfRows int NOT NULL DEFAULT 0,
    PPH_NoOfCopy int NOT NULL DEFAULT 1,
    PPH_Default int NOT NULL DEFAULT 0,
    PPH_WinPrint int NOT NULL DEFAULT 0,
    PPH_PaperModel int NOT NULL DEFAULT 0,
    PPH_PrinterType int NOT NULL DEFAULT 0,
    PPH_PrinterName varchar(200) NULL,
    PPH_forward int NOT NULL DEFAULT 0,
    PPH_Backward int NOT NULL DEFAULT 0,
    PPH_linespace int NOT NULL DEFAULT 0,
    PPH_GroupTotal int NOT NULL DEFAULT 0,
    PPH_Active int NOT NULL DEFAULT 1,
    PPH_manualSpc int NOT NULL DEFAULT 0,
    PPH_Automail int NOT NULL DEFAULT 0,
    PPH_CopyTobottom int NOT NULL DEFAULT 0,
    PPH_CopySpace float NOT NULL DEFAULT 0,
    PPH_RawKind int NOT NULL DEFAULT 0,
    PPH_orientation varchar(1) NOT NULL DEFAULT 'P',
    PPH_CopyDesc varchar(200) NULL,
    PPH_Scape int NOT NULL DEFAULT 0,
    PPH_Orderby varchar(100) NULL,
    PPH_Groupby varchar(100) NULL
)
GO

CREATE TABLE PrePrint_Details (
    PPD_FieldIndex int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    PPD_ProfileID int NOT NULL,
    PPD_FieldName varchar(200) NULL,
    PPD_FieldType varchar(50) NOT NULL,
    PPD_FieldText varchar(1000) NULL,
    PPD_FieldAlaingMent varchar(50) NULL,
    PPD_ViewOnly int NOT NULL DEFAULT 0,
    PPD_Xpos float NOT NULL DEFAULT 0,
    PPD_YPos float NOT NULL DEFAULT 0,
    PPD_Section int NOT NULL DEFAULT 1,
    PPD_FontName varchar(100) NULL,
    PPD_FontSize float NOT NULL DEFAULT 9,
    PPD_FontBold int NOT NULL DEFAULT 0,
    PPD_FontIntalic int NOT NULL DEFAULT 0,
    PPD_FontUnderLine int NOT NULL DEFAULT 0,
    PPD_WordConvert int NOT NULL DEFAULT 0,
    PPD_Skipprnt varchar(100) NOT NULL DEFAULT '0',
    PPD_FntSpace int NOT NULL DEFAULT 0,
    PPD_WordDrop int NOT NULL DEFAULT 0,
    PPD_Total int NOT NULL DEFAULT 0,
    Ppd_ParentId int NOT NULL DEFAULT 0,
    PPD_textlengh int NOT NULL DEFAULT 10,
    PPD_width int NOT NULL DEFAULT 0,
    Ppd_QryID int NOT NULL DEFAULT 0,
    PPD_decimalformat int NOT NULL DEFAULT 0,
    PPD_textalign int NOT NULL DEFAULT 1,
    PPD_ColorCode varchar(20) NULL,
    PPD_ImageData varbinary(max) NULL
)
GO

CREATE TABLE PrePrint_systemdt (
    PPS_systemName varchar(100) NOT NULL,
    PPS_printerName varchar(200) NULL,
    PPS_ProfileID int NOT NULL
)
GO

-- Fields whose value can be drawn as a barcode ('Bar') or QR code ('QR'), per profile kind.
CREATE TABLE PrePrint_FieldDtl (
    PPF_Sht varchar(10) NOT NULL,
    PPF_FieldName varchar(100) NOT NULL,
    PPF_FieldType varchar(10) NOT NULL
)
GO

INSERT INTO PrePrint_FieldDtl (PPF_Sht, PPF_FieldName, PPF_FieldType) VALUES ('S', 'FBillno', 'Bar')
GO
INSERT INTO PrePrint_FieldDtl (PPF_Sht, PPF_FieldName, PPF_FieldType) VALUES ('S', 'QRText', 'QR')
GO

-- Printer control codes of the draft fonts (comma-separated character codes / printer strings).
CREATE TABLE prePrint_DraftFont (
    pdf_FontName varchar(50) NOT NULL,
    pdf_OpenFontCmd varchar(100) NULL,
    pdf_OpenFontFunc varchar(100) NULL,
    pdf_CloseFontCmd varchar(100) NULL,
    pdf_CloseFontFunc varchar(100) NULL,
    pdf_PrinterType varchar(10) NOT NULL DEFAULT 'N'
)
GO

INSERT INTO prePrint_DraftFont (pdf_FontName, pdf_OpenFontCmd, pdf_OpenFontFunc, pdf_CloseFontCmd, pdf_CloseFontFunc, pdf_PrinterType)
VALUES ('ROMAN12CPI', '27,77', '', '27,80', '', 'N')
GO
INSERT INTO prePrint_DraftFont (pdf_FontName, pdf_OpenFontCmd, pdf_OpenFontFunc, pdf_CloseFontCmd, pdf_CloseFontFunc, pdf_PrinterType)
VALUES ('ROMAN15CPI', '15', '', '18', '', 'N')
GO
INSERT INTO prePrint_DraftFont (pdf_FontName, pdf_OpenFontCmd, pdf_OpenFontFunc, pdf_CloseFontCmd, pdf_CloseFontFunc, pdf_PrinterType)
VALUES ('HEADERFONT', '14', '', '20', '', 'N')
GO

CREATE TABLE preprint_DefaultVal (
    PDV_fieldname varchar(100) NOT NULL,
    PDV_textalign int NOT NULL DEFAULT 1,
    PDV_textlengh int NOT NULL DEFAULT 10,
    PDV_decimalformat int NOT NULL DEFAULT 0
)
GO

-- Summary blocks: a query per block; <<@COMPANYCODES>>, <<@Tranyear>> and <<name>> parameters.
CREATE TABLE PrePrint_Footer_Qry (
    PFQ_ID int NOT NULL,
    PFQ_Sht varchar(10) NOT NULL,
    PFQ_Desc varchar(100) NULL,
    PFQ_Qry varchar(4000) NULL,
    PFQ_HdrClm varchar(500) NULL,
    PFQ_DtlClm varchar(500) NULL
)
GO

CREATE TABLE print_desing_barcode_setting (
    pdbs_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    pdbs_pdh_id int NOT NULL,
    pdbs_pdd_id int NOT NULL,
    pdbs_type varchar(20) NOT NULL DEFAULT 'QR',
    pdbs_show_text int NOT NULL DEFAULT 0,
    pdbs_qr_size varchar(20) NULL,
    pdbs_xdimension decimal(18, 4) NOT NULL DEFAULT 0.33,
    pdbs_barheight decimal(18, 4) NOT NULL DEFAULT 10,
    pdbs_prefix_suffix varchar(1) NULL,
    pdbs_character_length int NOT NULL DEFAULT 0,
    pdbs_character varchar(1) NOT NULL DEFAULT ' '
)
GO

CREATE PROCEDURE GetPrintHeader
    @Profileid int
AS
BEGIN
    SELECT * FROM PrePrint_Header WHERE PPH_ProfileID = @Profileid;
END
GO

-- @gettype: the section (0 = every section); @fldonly 1: text items only (fields and labels);
-- @ChildField 1: only the columns of summary blocks, else (with @fldonly 1) only top-level items.
CREATE PROCEDURE GetPrintDetails
    @Profileid int,
    @gettype int,
    @fldonly int,
    @ChildField int
AS
BEGIN
    SELECT * FROM PrePrint_Details
    WHERE PPD_ProfileID = @Profileid
      AND (@gettype = 0 OR PPD_Section = @gettype)
      AND (@fldonly = 0 OR PPD_FieldType IN ('Field', 'Label'))
      AND ((@ChildField = 1 AND Ppd_ParentId <> 0) OR (@ChildField = 0 AND (@fldonly = 0 OR Ppd_ParentId = 0)))
    ORDER BY PPD_Section, PPD_YPos, PPD_Xpos;
END
GO

-- Lines, boxes (with their image) and summary blocks of a profile.
CREATE PROCEDURE GetPrintline
    @Profileid int
AS
BEGIN
    SELECT * FROM PrePrint_Details
    WHERE PPD_ProfileID = @Profileid AND Ppd_ParentId = 0
      AND PPD_FieldType IN ('Horizontal Line', 'Vertical Line', 'Box', 'Summary')
    ORDER BY PPD_Section, PPD_YPos, PPD_Xpos;
END
GO

CREATE PROCEDURE getoptionList
    @optname varchar(100)
AS
BEGIN
    SELECT optid, optdesc FROM Options WHERE optname = @optname;
END
GO

-- Moves the items of a profile into the section named by the menu caption: Page Header (from the
-- paper header), Paper Header (from the page header), Page Footer / Paper Footer likewise.
CREATE PROCEDURE convertSection
    @ProfileID int,
    @Section varchar(50)
AS
BEGIN
    IF @Section = 'Page Header'
        UPDATE PrePrint_Details SET PPD_Section = 4 WHERE PPD_ProfileID = @ProfileID AND PPD_Section = 1;
    ELSE IF @Section = 'Paper Header'
        UPDATE PrePrint_Details SET PPD_Section = 1 WHERE PPD_ProfileID = @ProfileID AND PPD_Section = 4;
    ELSE IF @Section = 'Page Footer'
        UPDATE PrePrint_Details SET PPD_Section = 5 WHERE PPD_ProfileID = @ProfileID AND PPD_Section = 3;
    ELSE IF @Section = 'Paper Footer'
        UPDATE PrePrint_Details SET PPD_Section = 3 WHERE PPD_ProfileID = @ProfileID AND PPD_Section = 5;
END
GO

-- Barcode / QR fields of a profile kind ('' = both kinds).
CREATE PROCEDURE PrePrintQRCode
    @ProfileFor varchar(10),
    @Type varchar(10)
AS
BEGIN
    SELECT PPF_FieldName, PPF_FieldType FROM PrePrint_FieldDtl
    WHERE PPF_Sht = @ProfileFor AND (@Type = '' OR PPF_FieldType = @Type);
END
GO

CREATE PROCEDURE SavePrintHeader
    @PPH_ProfileID int, @PPH_ProfileName varchar(100), @PPH_ProfileFor varchar(10),
    @PPH_PaperHeight float, @PPH_PaperWidth float, @PPH_PaperHeader float,
    @PPH_PageHeader float, @PPH_PageDetail float, @PPH_PageFooter float,
    @PPH_PaperFooter float, @PPH_AckWidth float, @PPH_AckHeight float,
    @PPH_NoOfRows int, @PPH_NoOfCopy int, @PPH_Default int, @PPH_WinPrint int, @PPH_PaperModel int,
    @PPH_PrinterType int, @PPH_PrinterName varchar(200), @PPH_forward int, @PPH_Backward int,
    @PPH_linespace int, @PPH_GroupTotal int, @PPH_Active int, @PPH_manualSpc int, @PPH_Automail int,
    @PPH_CopyTobottom int, @PPH_CopySpace float, @PPH_RawKind int, @PPH_orientation varchar(1),
    @PPH_CopyDesc varchar(200), @PPH_Scape int, @PPH_Orderby varchar(100), @PPH_Groupby varchar(100),
    @SystemName varchar(100)
AS
BEGIN
    DECLARE @id int;
    IF @PPH_ProfileID = 0
    BEGIN
        INSERT INTO PrePrint_Header (PPH_ProfileName, PPH_ProfileFor, PPH_PaperHeight, PPH_PaperWidth, PPH_PaperHeader,
            PPH_PageHeader, PPH_PageDetail, PPH_PageFooter, PPH_PaperFooter, PPH_AckWidth, PPH_AckHeight, PPH_NoOfRows,
            PPH_NoOfCopy, PPH_Default, PPH_WinPrint, PPH_PaperModel, PPH_PrinterType, PPH_PrinterName, PPH_forward,
            PPH_Backward, PPH_linespace, PPH_GroupTotal, PPH_Active, PPH_manualSpc, PPH_Automail, PPH_CopyTobottom,
            PPH_CopySpace, PPH_RawKind, PPH_orientation, PPH_CopyDesc, PPH_Scape, PPH_Orderby, PPH_Groupby)
        VALUES (@PPH_ProfileName, @PPH_ProfileFor, @PPH_PaperHeight, @PPH_PaperWidth, @PPH_PaperHeader,
            @PPH_PageHeader, @PPH_PageDetail, @PPH_PageFooter, @PPH_PaperFooter, @PPH_AckWidth, @PPH_AckHeight, @PPH_NoOfRows,
            @PPH_NoOfCopy, @PPH_Default, @PPH_WinPrint, @PPH_PaperModel, @PPH_PrinterType, @PPH_PrinterName, @PPH_forward,
            @PPH_Backward, @PPH_linespace, @PPH_GroupTotal, @PPH_Active, @PPH_manualSpc, @PPH_Automail, @PPH_CopyTobottom,
            @PPH_CopySpace, @PPH_RawKind, @PPH_orientation, @PPH_CopyDesc, @PPH_Scape, @PPH_Orderby, @PPH_Groupby);
        SET @id = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE PrePrint_Header SET PPH_ProfileName = @PPH_ProfileName, PPH_ProfileFor = @PPH_ProfileFor,
            PPH_PaperHeight = @PPH_PaperHeight, PPH_PaperWidth = @PPH_PaperWidth, PPH_PaperHeader = @PPH_PaperHeader,
            PPH_PageHeader = @PPH_PageHeader, PPH_PageDetail = @PPH_PageDetail, PPH_PageFooter = @PPH_PageFooter,
            PPH_PaperFooter = @PPH_PaperFooter, PPH_AckWidth = @PPH_AckWidth, PPH_AckHeight = @PPH_AckHeight,
            PPH_NoOfRows = @PPH_NoOfRows, PPH_NoOfCopy = @PPH_NoOfCopy, PPH_Default = @PPH_Default,
            PPH_WinPrint = @PPH_WinPrint, PPH_PaperModel = @PPH_PaperModel, PPH_PrinterType = @PPH_PrinterType,
            PPH_PrinterName = @PPH_PrinterName, PPH_forward = @PPH_forward, PPH_Backward = @PPH_Backward,
            PPH_linespace = @PPH_linespace, PPH_GroupTotal = @PPH_GroupTotal, PPH_Active = @PPH_Active,
            PPH_manualSpc = @PPH_manualSpc, PPH_Automail = @PPH_Automail, PPH_CopyTobottom = @PPH_CopyTobottom,
            PPH_CopySpace = @PPH_CopySpace, PPH_RawKind = @PPH_RawKind, PPH_orientation = @PPH_orientation,
            PPH_CopyDesc = @PPH_CopyDesc, PPH_Scape = @PPH_Scape, PPH_Orderby = @PPH_Orderby, PPH_Groupby = @PPH_Groupby
        WHERE PPH_ProfileID = @PPH_ProfileID;
        SET @id = @PPH_ProfileID;
    END
    IF @PPH_Default = 1
        UPDATE PrePrint_Header SET PPH_Default = 0 WHERE PPH_ProfileFor = @PPH_ProfileFor AND PPH_ProfileID <> @id;
    DELETE FROM PrePrint_systemdt WHERE PPS_systemName = @SystemName AND PPS_ProfileID = @id;
    INSERT INTO PrePrint_systemdt (PPS_systemName, PPS_printerName, PPS_ProfileID) VALUES (@SystemName, @PPH_PrinterName, @id);
    SELECT @id AS PPH_ProfileID;
END
GO

CREATE PROCEDURE SavePrintDetails
    @PPD_ProfileID int, @PPD_FieldIndex int, @PPD_FieldName varchar(200), @PPD_FieldType varchar(50),
    @PPD_FieldText varchar(1000), @PPD_FieldAlaingMent varchar(50), @PPD_ViewOnly int,
    @PPD_Xpos float, @PPD_YPos float, @PPD_Section int, @PPD_FontName varchar(100),
    @PPD_FontSize float, @PPD_FontBold int, @PPD_FontIntalic int, @PPD_FontUnderLine int,
    @PPD_WordConvert int, @PPD_Skipprnt varchar(100), @PPD_FntSpace int, @PPD_WordDrop int, @PPD_Total int,
    @Ppd_ParentId int, @PPD_textlengh int, @PPD_width int, @Ppd_QryID int, @PPD_decimalformat int,
    @PPD_textalign int, @PPD_ColorCode varchar(20), @PPD_ImageData varbinary(max)
AS
BEGIN
    DECLARE @id int;
    IF @PPD_FieldIndex = 0
    BEGIN
        INSERT INTO PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldText, PPD_FieldAlaingMent,
            PPD_ViewOnly, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_FontSize, PPD_FontBold, PPD_FontIntalic,
            PPD_FontUnderLine, PPD_WordConvert, PPD_Skipprnt, PPD_FntSpace, PPD_WordDrop, PPD_Total, Ppd_ParentId,
            PPD_textlengh, PPD_width, Ppd_QryID, PPD_decimalformat, PPD_textalign, PPD_ColorCode, PPD_ImageData)
        VALUES (@PPD_ProfileID, @PPD_FieldName, @PPD_FieldType, @PPD_FieldText, @PPD_FieldAlaingMent,
            @PPD_ViewOnly, @PPD_Xpos, @PPD_YPos, @PPD_Section, @PPD_FontName, @PPD_FontSize, @PPD_FontBold, @PPD_FontIntalic,
            @PPD_FontUnderLine, @PPD_WordConvert, @PPD_Skipprnt, @PPD_FntSpace, @PPD_WordDrop, @PPD_Total, @Ppd_ParentId,
            @PPD_textlengh, @PPD_width, @Ppd_QryID, @PPD_decimalformat, @PPD_textalign, @PPD_ColorCode, @PPD_ImageData);
        SET @id = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE PrePrint_Details SET PPD_FieldName = @PPD_FieldName, PPD_FieldType = @PPD_FieldType,
            PPD_FieldText = @PPD_FieldText, PPD_FieldAlaingMent = @PPD_FieldAlaingMent, PPD_ViewOnly = @PPD_ViewOnly,
            PPD_Xpos = @PPD_Xpos, PPD_YPos = @PPD_YPos, PPD_Section = @PPD_Section, PPD_FontName = @PPD_FontName,
            PPD_FontSize = @PPD_FontSize, PPD_FontBold = @PPD_FontBold, PPD_FontIntalic = @PPD_FontIntalic,
            PPD_FontUnderLine = @PPD_FontUnderLine, PPD_WordConvert = @PPD_WordConvert, PPD_Skipprnt = @PPD_Skipprnt,
            PPD_FntSpace = @PPD_FntSpace, PPD_WordDrop = @PPD_WordDrop, PPD_Total = @PPD_Total, Ppd_ParentId = @Ppd_ParentId,
            PPD_textlengh = @PPD_textlengh, PPD_width = @PPD_width, Ppd_QryID = @Ppd_QryID,
            PPD_decimalformat = @PPD_decimalformat, PPD_textalign = @PPD_textalign, PPD_ColorCode = @PPD_ColorCode,
            PPD_ImageData = @PPD_ImageData
        WHERE PPD_FieldIndex = @PPD_FieldIndex;
        SET @id = @PPD_FieldIndex;
    END
    SELECT @id AS PPD_FieldIndex;
END
GO

CREATE PROCEDURE SavePrintQRSetting
    @Profileid int,
    @FieldIndex int,
    @FieldName varchar(100),
    @QRSize varchar(20)
AS
BEGIN
    UPDATE PrePrint_Details SET PPD_FieldName = @FieldName, PPD_FieldAlaingMent = @QRSize
    WHERE PPD_ProfileID = @Profileid AND PPD_FieldIndex = @FieldIndex;
END
GO

-- Copies the top-level items of another profile into this one.
CREATE PROCEDURE AddChildPrintProfile
    @Profileid int,
    @ChildProfileid int
AS
BEGIN
    INSERT INTO PrePrint_Details (PPD_ProfileID, PPD_FieldName, PPD_FieldType, PPD_FieldText, PPD_FieldAlaingMent,
        PPD_ViewOnly, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_FontSize, PPD_FontBold, PPD_FontIntalic,
        PPD_FontUnderLine, PPD_WordConvert, PPD_Skipprnt, PPD_FntSpace, PPD_WordDrop, PPD_Total, Ppd_ParentId,
        PPD_textlengh, PPD_width, Ppd_QryID, PPD_decimalformat, PPD_textalign, PPD_ColorCode, PPD_ImageData)
    SELECT @Profileid, PPD_FieldName, PPD_FieldType, PPD_FieldText, PPD_FieldAlaingMent,
        PPD_ViewOnly, PPD_Xpos, PPD_YPos, PPD_Section, PPD_FontName, PPD_FontSize, PPD_FontBold, PPD_FontIntalic,
        PPD_FontUnderLine, PPD_WordConvert, PPD_Skipprnt, PPD_FntSpace, PPD_WordDrop, PPD_Total, 0,
        PPD_textlengh, PPD_width, Ppd_QryID, PPD_decimalformat, PPD_textalign, PPD_ColorCode, PPD_ImageData
    FROM PrePrint_Details WHERE PPD_ProfileID = @ChildProfileid AND Ppd_ParentId = 0;
END
GO

CREATE PROCEDURE UpdatePrintStatus
    @ProfileFor varchar(10),
    @Seqno bigint,
    @CompanyCode int,
    @Tranyear varchar(10),
    @UserId varchar(20),
    @SystemName varchar(100)
AS
BEGIN
    IF @ProfileFor = 'S'
        UPDATE sales_header SET sh_isprinted = 1
        WHERE sh_seqno = @Seqno AND sh_companyid = @CompanyCode AND sh_tranyear = @Tranyear;
END
GO

-- Sales bill for a 'S' profile: the header row, and the lines with their serial number (Sno).
CREATE PROCEDURE PrintSalesHeader
    @seqno bigint,
    @companycode int,
    @tranyear varchar(10)
AS
BEGIN
    SELECT sh_seqno AS Seqno, sh_billserial + CAST(sh_billno AS varchar(20)) AS FBillno, sh_billno AS BillNo,
           sh_billdate AS BillDate, sh_custcode AS CustCode, sh_custname AS CustName, sh_drname AS DrName,
           sh_remarks AS Remarks, sh_grossamount AS GrossAmount, sh_discamount AS DiscAmount,
           sh_taxamount AS TaxAmount, sh_cgstamt AS CGSTAmount, sh_billamount AS BillAmount,
           sh_totqty AS TotQty, sh_noofcase AS NoOfCase, sh_tranyear AS TranYear,
           sh_billserial + CAST(sh_billno AS varchar(20)) AS QRText
    FROM sales_header
    WHERE sh_seqno = @seqno AND sh_companyid = @companycode AND sh_tranyear = @tranyear;
END
GO

CREATE PROCEDURE PrintSalesDetails
    @seqno bigint,
    @companycode int,
    @tranyear varchar(10)
AS
BEGIN
    SELECT sd_sno AS Sno, sd_product_code AS Prod_Code, sd_product_name AS Prod_Name, sd_bat_batchno AS Batch,
           sd_bat_expiry AS Expiry, sd_mrp AS MRP, sd_qty AS Qty, sd_free AS Free, sd_rate AS Rate,
           sd_taxperc AS TaxPerc, sd_discountperc AS DiscPerc, sd_amount AS Amount
    FROM sales_detail
    WHERE sd_seqno = @seqno AND sd_companyid = @companycode AND sd_tranyear = @tranyear
    ORDER BY sd_sno;
END
GO

CREATE PROCEDURE PrintSalesMail
    @seqno bigint,
    @companycode int,
    @tranyear varchar(10)
AS
BEGIN
    SELECT '' AS MailTo, 'Bill ' + sh_billserial + CAST(sh_billno AS varchar(20)) AS MailSubject, '' AS MailBody
    FROM sales_header
    WHERE sh_seqno = @seqno AND sh_companyid = @companycode AND sh_tranyear = @tranyear;
END
GO

-- Bill number typed in the designer -> the bill's seqno.
CREATE PROCEDURE PrintSalesSeqno
    @BillNo bigint,
    @companycode int,
    @tranyear varchar(10)
AS
BEGIN
    SELECT sh_seqno FROM sales_header WHERE sh_billno = @BillNo AND sh_companyid = @companycode AND sh_tranyear = @tranyear;
END
GO

-- Print settings of a customer's bills: copies to print and whether the bill goes out by WhatsApp.
CREATE TABLE customer_detail (
    cusd_code int NOT NULL PRIMARY KEY,
    cusd_noofbill int NOT NULL DEFAULT 0,
    cusd_autowhatsapp int NOT NULL DEFAULT 0
)
GO

-- The sales bills packed under a pack slip (BillPrinter.SalesBillAutoPrint prints them together).
CREATE TABLE packslip_detail (
    psd_packslipno int NOT NULL,
    psd_companyid int NOT NULL,
    psd_tranyear varchar(10) NOT NULL,
    psd_seqno bigint NOT NULL,
    PRIMARY KEY (psd_packslipno, psd_companyid, psd_tranyear, psd_seqno)
)
GO

CREATE PROCEDURE getPackSlipBillNo
    @PackSlipNo int,
    @companyCode int,
    @Tranyear varchar(10)
AS
BEGIN
    SELECT sh.sh_seqno AS sh_Seqno, sh.sh_companyid AS sh_CompanyID, sh.sh_tranyear
    FROM packslip_detail AS psd
    INNER JOIN sales_header AS sh ON sh.sh_seqno = psd.psd_seqno AND sh.sh_companyid = psd.psd_companyid AND sh.sh_tranyear = psd.psd_tranyear
    WHERE psd.psd_packslipno = @PackSlipNo AND psd.psd_companyid = @companyCode AND psd.psd_tranyear = @Tranyear
    ORDER BY sh.sh_seqno;
END
GO

-- Purchase orders: whether the order has been mailed to the supplier (a mailed 'O' document).
CREATE TABLE PurOrd_header (
    poh_seqno bigint NOT NULL,
    poh_companyid int NOT NULL,
    poh_tranyear varchar(10) NOT NULL,
    poh_mailsent int NOT NULL DEFAULT 0,
    PRIMARY KEY (poh_seqno, poh_companyid, poh_tranyear)
)
GO

-- A sales bill's flags outside its header: sho_mailsent once the bill has been mailed (FrmPrint's mail,
-- Cls_Print.SentUpdate), with who set it from which system.
CREATE TABLE sales_other_header (
    sho_seqno bigint NOT NULL,
    sho_companyid int NOT NULL,
    sho_tranyear varchar(10) NOT NULL,
    sho_mailsent int NOT NULL DEFAULT 0,
    sho_userid int NOT NULL DEFAULT 0,
    sho_systemname varchar(100) NULL,
    sho_modified_date datetime NULL,
    PRIMARY KEY (sho_seqno, sho_companyid, sho_tranyear)
)
GO

-- Sets the flag @ClmName (Sho_mailsent) of a bill of the profile kind @ProfileFor ('S' sales).
CREATE PROCEDURE UpdateSalesOtherHeader
    @UseriD int,
    @SystemName varchar(100),
    @Seqno bigint,
    @CompanyCode int,
    @tranyear varchar(10),
    @ProfileFor varchar(10),
    @ClmName varchar(100)
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT 1 FROM sales_other_header WHERE sho_seqno = @Seqno AND sho_companyid = @CompanyCode AND sho_tranyear = @tranyear)
        INSERT INTO sales_other_header (sho_seqno, sho_companyid, sho_tranyear) VALUES (@Seqno, @CompanyCode, @tranyear)
    UPDATE sales_other_header
    SET sho_mailsent = CASE WHEN @ClmName = 'Sho_mailsent' THEN 1 ELSE sho_mailsent END,
        sho_userid = @UseriD, sho_systemname = @SystemName, sho_modified_date = getdate()
    WHERE sho_seqno = @Seqno AND sho_companyid = @CompanyCode AND sho_tranyear = @tranyear
END
GO
