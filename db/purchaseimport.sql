-- Purchase, bank-statement (BRS) and order import (007 PrjPurchaseImport): the columns each import knows, the
-- column mappings per supplier/branch, bank ledger and order profile, the imported purchase lines waiting to be
-- turned into purchases, and the procedures the import calls. configuration is in print.sql, company_master in
-- core.sql, product_master in tools.sql, tax_master in transactions.sql.

IF OBJECT_ID('Supplier_master') IS NULL
CREATE TABLE Supplier_master (
    Sup_code int NOT NULL PRIMARY KEY,
    Sup_Name varchar(200) NULL,
    Sup_address varchar(500) NULL,
    Sup_Place varchar(200) NULL,
    sup_officephone1 varchar(50) NULL,
    Sup_ImpExpformat varchar(50) NULL
)
GO

IF OBJECT_ID('branch_master') IS NULL
CREATE TABLE branch_master (
    branch_code int NOT NULL PRIMARY KEY,
    branch_name varchar(200) NULL,
    branch_address varchar(500) NULL,
    branch_Place varchar(200) NULL,
    branch_officephone1 varchar(50) NULL,
    branch_ImpExpformat varchar(50) NULL
)
GO

IF OBJECT_ID('pur_header') IS NULL
CREATE TABLE pur_header (
    ph_billno bigint NOT NULL,
    ph_supplierCode int NOT NULL,
    ph_invno varchar(50) NULL
)
GO

-- The fields of each import (PIC_ColumnFor: PUR purchase, SO sales order); a mandatory one shows with '*'.
CREATE TABLE PurImt_Columns (
    PIC_ColumnName varchar(100) NOT NULL,
    PIC_ColumnDesc varchar(100) NOT NULL,
    PIC_mandatory int NOT NULL DEFAULT 0,
    PIC_ColumnFor varchar(10) NOT NULL,
    PIC_Columnorder int NOT NULL DEFAULT 0,
    PIC_MoreSetting varchar(200) NOT NULL DEFAULT ''
)
GO

INSERT INTO PurImt_Columns (PIC_ColumnName, PIC_ColumnDesc, PIC_mandatory, PIC_ColumnFor, PIC_Columnorder) VALUES
('Inv No', 'Inv No', 0, 'PUR', 1), ('Inv Date', 'Inv Date', 0, 'PUR', 2), ('Inv Amount', 'Inv Amount', 0, 'PUR', 3),
('Cash Disc%', 'Cash Disc%', 0, 'PUR', 4), ('Product Code', 'Product Code', 0, 'PUR', 5), ('Product Name', 'Product Name', 1, 'PUR', 6),
('Packing', 'Packing', 0, 'PUR', 7), ('Batch No', 'Batch No', 1, 'PUR', 8), ('Expiry', 'Expiry', 0, 'PUR', 9),
('Qty', 'Qty', 1, 'PUR', 10), ('Free', 'Free', 0, 'PUR', 11), ('Pur Rate', 'Pur Rate', 1, 'PUR', 12),
('Sales Rate', 'Sales Rate', 0, 'PUR', 13), ('MRP', 'MRP', 0, 'PUR', 14), ('Prod Disc%', 'Prod Disc%', 0, 'PUR', 15),
('Tax /GST Perc', 'Tax /GST Perc', 0, 'PUR', 16), ('HSN', 'HSN', 0, 'PUR', 17), ('Scheme Disc', 'Scheme Disc', 0, 'PUR', 18),
('PTR', 'PTR', 0, 'PUR', 19), ('PTS', 'PTS', 0, 'PUR', 20),
('OrderNo', 'Order No', 1, 'SO', 1), ('OrderDate', 'Order Date', 0, 'SO', 2), ('CustomerCode', 'Customer Code', 1, 'SO', 3),
('ProductCode', 'Product Code', 1, 'SO', 4), ('Qty', 'Qty', 1, 'SO', 5), ('Rate', 'Rate', 0, 'SO', 6)
GO

CREATE TABLE PurImt_Mapping (
    PIM_Id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    PIM_SupplierCode int NOT NULL,
    PIM_ColumnName varchar(100) NOT NULL,
    PIM_MapColumn varchar(100) NOT NULL DEFAULT '',
    PIM_ItemMapOn int NOT NULL DEFAULT 0,
    PIM_type varchar(1) NOT NULL,
    PIM_HeaderTag varchar(50) NOT NULL DEFAULT '',
    PIM_FileMode varchar(10) NOT NULL DEFAULT ''
)
GO

-- A supplier's (or branch's) product, by its name and code on their invoice, as the product it was saved as.
CREATE TABLE PurImt_ProductMap (
    PIP_suppliercode int NOT NULL,
    PIP_type varchar(1) NOT NULL,
    PIP_SupProdName varchar(200) NOT NULL,
    PIP_SupProdCode int NOT NULL DEFAULT 0,
    PIP_prodcode int NOT NULL
)
GO

-- Imported invoice lines (one PI_PurNo per invoice) waiting to be turned into a purchase.
CREATE TABLE PurImt_Purchase (
    PI_Id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    PI_PurNo int NOT NULL,
    PI_SNo int NOT NULL DEFAULT 0,
    PI_SupplierCode int NOT NULL,
    PI_type varchar(1) NOT NULL,
    PI_ComapnyCode int NOT NULL DEFAULT 0,
    PI_FromCompanyID int NOT NULL DEFAULT 0,
    PI_InvNo varchar(50) NULL,
    PI_InvDate datetime NULL,
    PI_cdiscperc float NOT NULL DEFAULT 0,
    PI_amount float NOT NULL DEFAULT 0,
    PI_Product_code int NOT NULL,
    PI_Prod_name varchar(200) NULL,
    PI_Prod_Code int NOT NULL DEFAULT 0,
    PI_Packing varchar(50) NULL,
    PI_BatchNo varchar(50) NULL,
    PI_Expiry varchar(10) NULL,
    PI_Qty float NOT NULL DEFAULT 0,
    PI_free float NOT NULL DEFAULT 0,
    PI_MRP float NOT NULL DEFAULT 0,
    PI_PurRate float NOT NULL DEFAULT 0,
    PI_salRate float NOT NULL DEFAULT 0,
    PI_Pdiscperc float NOT NULL DEFAULT 0,
    PI_taxCode int NOT NULL DEFAULT 0,
    PI_HSNCode varchar(20) NULL,
    PI_SchDisc varchar(20) NULL,
    PI_PTR varchar(20) NULL,
    PI_PTS varchar(20) NULL,
    PI_VSTbatchid varchar(20) NULL,
    PI_DORREZOBarCode varchar(50) NULL,
    PI_Posttype varchar(5) NULL
)
GO

CREATE VIEW VwPurImt AS
SELECT PI_PurNo, PI_SupplierCode, PI_type, PI_InvNo, convert(varchar(10), PI_InvDate, 103) AS PI_InvDate, sum(PI_Qty * PI_PurRate) AS Amount
FROM PurImt_Purchase
GROUP BY PI_PurNo, PI_SupplierCode, PI_type, PI_InvNo, PI_InvDate
GO

CREATE TABLE BRSImt_Columns (
    BIC_ColumnName varchar(100) NOT NULL,
    BIC_ColumnDesc varchar(100) NOT NULL,
    BIC_mandatory int NOT NULL DEFAULT 0,
    BIC_Columnorder int NOT NULL DEFAULT 0
)
GO

INSERT INTO BRSImt_Columns (BIC_ColumnName, BIC_ColumnDesc, BIC_mandatory, BIC_Columnorder) VALUES
('ClearanceDate', 'Clearance Date', 1, 1), ('ChequeNumber', 'Cheque Number', 1, 2), ('Description', 'Description', 0, 3),
('Withdrawal', 'Withdrawal', 1, 4), ('Deposit', 'Deposit', 1, 5)
GO

CREATE TABLE BRSImt_Mapping (
    BIM_LedgerCode int NOT NULL,
    BIM_ColumnName varchar(100) NOT NULL,
    BIM_MapColumn varchar(100) NOT NULL DEFAULT '',
    BIM_DateFormat varchar(50) NULL,
    BIM_StartRow int NOT NULL DEFAULT 0
)
GO

CREATE TABLE OrdImt_Mapping (
    OIH_ProfileID int NOT NULL,
    OIH_ProfileName varchar(100) NULL,
    OIH_ProfileFor varchar(10) NOT NULL,
    OIH_ColumnName varchar(100) NOT NULL,
    OIH_MapColumn varchar(100) NOT NULL DEFAULT '',
    OIH_FileMode varchar(10) NULL,
    OIH_SheetName varchar(100) NULL
)
GO

CREATE TABLE OrdImt_Condition (
    OIC_ProfileID int NOT NULL,
    OIC_ProfileFor varchar(10) NOT NULL,
    OIH_ColumnName varchar(100) NULL,
    OIH_conditionId varchar(20) NULL,
    OIH_Value1 varchar(200) NULL,
    OIH_Value2 varchar(200) NULL,
    OIH_Orderby int NOT NULL DEFAULT 0,
    OIH_cndid varchar(20) NULL
)
GO

CREATE PROCEDURE SavePurImtMapping
    @SupplierCode int, @ColumnName varchar(100), @MapColumn varchar(100), @ItemMapOn int,
    @PIM_type varchar(1), @PIM_HeaderTag varchar(50), @PIM_FileMode varchar(10)
AS
BEGIN
    DELETE FROM PurImt_Mapping WHERE PIM_SupplierCode = @SupplierCode AND PIM_type = @PIM_type AND PIM_ColumnName = @ColumnName;
    INSERT INTO PurImt_Mapping (PIM_SupplierCode, PIM_ColumnName, PIM_MapColumn, PIM_ItemMapOn, PIM_type, PIM_HeaderTag, PIM_FileMode)
    VALUES (@SupplierCode, @ColumnName, isnull(@MapColumn, ''), isnull(@ItemMapOn, 0), @PIM_type, isnull(@PIM_HeaderTag, ''), isnull(@PIM_FileMode, ''));
END
GO

-- The expiry date format of the supplier's ('S') or branch's ('B') files.
CREATE PROCEDURE SavePurImtExpiryforamt
    @SupplierCode int, @ColumnName varchar(50), @MapColumn varchar(1)
AS
BEGIN
    IF @MapColumn = 'B'
        UPDATE branch_master SET branch_ImpExpformat = @ColumnName WHERE branch_code = @SupplierCode;
    ELSE
        UPDATE Supplier_master SET Sup_ImpExpformat = @ColumnName WHERE Sup_code = @SupplierCode;
END
GO

-- 'name|code|pack' of the product the supplier's product was last saved as, '' when it never was.
CREATE PROCEDURE GetMapProdName
    @proName varchar(200), @prodNum int, @suppliercode int, @PIP_type varchar(1), @returnresult nvarchar(max) OUTPUT
AS
BEGIN
    SET @returnresult = '';
    SELECT TOP 1 @returnresult = isnull(p.prod_name, '') + '|' + convert(varchar(20), p.prod_code) + '|'
    FROM PurImt_ProductMap AS m INNER JOIN product_master AS p ON p.prod_code = m.PIP_prodcode
    WHERE m.PIP_suppliercode = @suppliercode AND m.PIP_type = @PIP_type AND m.PIP_SupProdName = @proName AND m.PIP_SupProdCode = @prodNum;
END
GO

CREATE PROCEDURE GetPurImtNo
    @companycode int, @returnresult nvarchar(max) OUTPUT
AS
BEGIN
    SELECT @returnresult = convert(varchar(20), isnull(max(PI_PurNo), 0) + 1) FROM PurImt_Purchase;
END
GO

-- The tax code of the rate (0 when no tax rate is given or none matches).
CREATE PROCEDURE GetTaxCode
    @ProdCode int, @taxper decimal(18, 4) = NULL, @returnresult nvarchar(max) OUTPUT
AS
BEGIN
    SET @returnresult = '0';
    SELECT TOP 1 @returnresult = convert(varchar(20), tax_code) FROM tax_master WHERE tax_vat = @taxper ORDER BY tax_code;
END
GO

CREATE PROCEDURE SavePurImt_Purchase
    @PI_SupplierCode int, @PI_Product_code int, @PI_BatchNo varchar(50), @PI_Qty float, @PI_free float,
    @PI_Expiry varchar(10), @PI_MRP float, @PI_PurRate float, @PI_salRate float, @PI_taxCode int,
    @Prod_name varchar(200), @Prod_Code int, @PI_purno int, @PI_Packing varchar(50), @PI_InvNo varchar(50),
    @PI_InvDate varchar(20), @PI_cdiscperc float, @PI_amount float, @PI_type varchar(1), @PI_Pdiscperc float,
    @PI_ComapnyCode int, @PI_HSNCode varchar(20), @PI_SchDisc varchar(20), @Posttype varchar(5), @PI_PTR varchar(20),
    @PI_PTS varchar(20), @PI_VSTbatchid varchar(20), @PI_DORREZOBarCode varchar(50), @FromCompanyID int, @SNo int
AS
BEGIN
    INSERT INTO PurImt_Purchase (PI_PurNo, PI_SNo, PI_SupplierCode, PI_type, PI_ComapnyCode, PI_FromCompanyID, PI_InvNo, PI_InvDate,
        PI_cdiscperc, PI_amount, PI_Product_code, PI_Prod_name, PI_Prod_Code, PI_Packing, PI_BatchNo, PI_Expiry, PI_Qty, PI_free,
        PI_MRP, PI_PurRate, PI_salRate, PI_Pdiscperc, PI_taxCode, PI_HSNCode, PI_SchDisc, PI_PTR, PI_PTS, PI_VSTbatchid,
        PI_DORREZOBarCode, PI_Posttype)
    VALUES (@PI_purno, @SNo, @PI_SupplierCode, @PI_type, @PI_ComapnyCode, @FromCompanyID, @PI_InvNo, convert(datetime, @PI_InvDate, 103),
        @PI_cdiscperc, @PI_amount, @PI_Product_code, @Prod_name, @Prod_Code, @PI_Packing, @PI_BatchNo, @PI_Expiry, @PI_Qty, @PI_free,
        @PI_MRP, @PI_PurRate, @PI_salRate, @PI_Pdiscperc, @PI_taxCode, @PI_HSNCode, @PI_SchDisc, @PI_PTR, @PI_PTS, @PI_VSTbatchid,
        @PI_DORREZOBarCode, @Posttype);
    DELETE FROM PurImt_ProductMap WHERE PIP_suppliercode = @PI_SupplierCode AND PIP_type = @PI_type AND PIP_SupProdName = @Prod_name AND PIP_SupProdCode = @Prod_Code;
    INSERT INTO PurImt_ProductMap (PIP_suppliercode, PIP_type, PIP_SupProdName, PIP_SupProdCode, PIP_prodcode)
    VALUES (@PI_SupplierCode, @PI_type, @Prod_name, @Prod_Code, @PI_Product_code);
END
GO

CREATE PROCEDURE SaveBRSImtMapping
    @ledgerCode int, @ColumnName varchar(100), @MapColumn varchar(100), @DateFormat varchar(50), @StartRow int
AS
BEGIN
    DELETE FROM BRSImt_Mapping WHERE BIM_LedgerCode = @ledgerCode AND BIM_ColumnName = @ColumnName;
    INSERT INTO BRSImt_Mapping (BIM_LedgerCode, BIM_ColumnName, BIM_MapColumn, BIM_DateFormat, BIM_StartRow)
    VALUES (@ledgerCode, @ColumnName, isnull(@MapColumn, ''), @DateFormat, isnull(@StartRow, 0));
END
GO

-- One column of an order profile; a new profile (@ProfileID 0) takes the next id. Answers '{"ProfileID":n}'.
CREATE PROCEDURE SaveOrderImtMapping
    @ProfileID int, @ProfileName varchar(100), @ColumnName varchar(100), @MapColumn varchar(100), @FileID varchar(10),
    @Tranasation varchar(10), @SheetName varchar(100), @returnresult nvarchar(max) OUTPUT
AS
BEGIN
    DECLARE @id int;
    SET @id = @ProfileID;
    IF @id = 0
        SELECT @id = isnull(max(OIH_ProfileID), 0) + 1 FROM OrdImt_Mapping;
    DELETE FROM OrdImt_Mapping WHERE OIH_ProfileID = @id AND OIH_ProfileFor = @Tranasation AND OIH_ColumnName = @ColumnName;
    INSERT INTO OrdImt_Mapping (OIH_ProfileID, OIH_ProfileName, OIH_ProfileFor, OIH_ColumnName, OIH_MapColumn, OIH_FileMode, OIH_SheetName)
    VALUES (@id, @ProfileName, @Tranasation, @ColumnName, isnull(@MapColumn, ''), @FileID, @SheetName);
    SET @returnresult = '{"ProfileID":' + convert(varchar(20), @id) + '}';
END
GO
