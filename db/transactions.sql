-- Tables and procedures the transaction save engine (GarreDor.Common SaveData) writes and reads back:
-- sales orders (transaction 13: web orders, mobile orders, third-party orders), sales bills
-- (transaction 1: the cashier tender saves into them), money receipts (transaction 103), and the
-- transactions the WPF entry grid (028) and its batch windows open: purchase (2), opening stock (3)
-- and stock adjustment (100: a new batch or a batch's stock set from the sales grid).
-- billmode 1 = being entered (lines saved one by one), 0 = saved. Numbers (seqno, billno) run per
-- company and financial year.

CREATE TABLE tax_master (
    tax_code int NOT NULL PRIMARY KEY,
    tax_description varchar(100) NULL,
    tax_type int NOT NULL DEFAULT 0,
    tax_vat decimal(18, 4) NOT NULL DEFAULT 0,
    tax_cgst decimal(18, 4) NOT NULL DEFAULT 0,
    tax_cess decimal(18, 4) NOT NULL DEFAULT 0,
    tax_taxfor varchar(5) NULL
)
GO

CREATE TABLE salesorder_header (
    soh_seqno bigint NOT NULL,
    soh_companyid int NOT NULL,
    soh_tranyear varchar(10) NOT NULL,
    soh_billno bigint NOT NULL DEFAULT 0,
    soh_billdate datetime NULL,
    soh_billmode int NOT NULL DEFAULT 1,
    soh_customercode int NOT NULL DEFAULT 0,
    soh_custname varchar(200) NULL,
    soh_remarks varchar(500) NULL,
    soh_visittype varchar(100) NULL,
    soh_drname varchar(100) NULL,
    soh_drcode int NOT NULL DEFAULT 0,
    soh_userid int NOT NULL DEFAULT 0,
    soh_generatedby varchar(5) NULL,
    soh_weborderno varchar(100) NULL,
    soh_weborderdate datetime NULL,
    soh_webapiid int NOT NULL DEFAULT 0,
    soh_latitude varchar(50) NULL,
    soh_longitude varchar(50) NULL,
    soh_orderlocation varchar(500) NULL,
    soh_grossamount decimal(18, 2) NOT NULL DEFAULT 0,
    soh_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    soh_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    soh_amount decimal(18, 2) NOT NULL DEFAULT 0,
    soh_totqty decimal(18, 3) NOT NULL DEFAULT 0,
    soh_totfree decimal(18, 3) NOT NULL DEFAULT 0,
    soh_group_seqno varchar(250) NULL,
    soh_data_uploaded_in_crm int NOT NULL DEFAULT 0,
    soh_created_date datetime NULL DEFAULT getdate(),
    PRIMARY KEY (soh_seqno, soh_companyid, soh_tranyear)
)
GO

CREATE TABLE salesorder_detail (
    sod_seqno bigint NOT NULL,
    sod_companyid int NOT NULL,
    sod_tranyear varchar(10) NOT NULL,
    sod_sno int NOT NULL,
    sod_billno bigint NOT NULL DEFAULT 0,
    sod_billdate datetime NULL,
    sod_custcode int NOT NULL DEFAULT 0,
    sod_product_code int NOT NULL,
    sod_batchid int NOT NULL DEFAULT 0,
    sod_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sod_free decimal(18, 3) NOT NULL DEFAULT 0,
    sod_rate decimal(18, 4) NOT NULL DEFAULT 0,
    sod_srate decimal(18, 4) NOT NULL DEFAULT 0,
    sod_prate decimal(18, 4) NOT NULL DEFAULT 0,
    sod_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    sod_baseunit int NOT NULL DEFAULT 1,
    sod_taxcode int NOT NULL DEFAULT 0,
    sod_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    sod_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    sod_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    sod_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    sod_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    sod_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    sod_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    sod_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    sod_amount decimal(18, 2) NOT NULL DEFAULT 0,
    sod_godownid int NOT NULL DEFAULT 0,
    PRIMARY KEY (sod_seqno, sod_companyid, sod_tranyear, sod_sno)
)
GO

-- Orders cancelled at the source (the third-party order exchange looks here before saving an order again).
CREATE TABLE salesorder_cancel (
    soc_soh_seqno bigint NOT NULL,
    soc_soh_companyid int NOT NULL,
    soc_soh_tranyear varchar(10) NOT NULL,
    soc_soh_weborderno varchar(100) NULL,
    soc_soh_webapiid int NOT NULL DEFAULT 0,
    soc_created_date datetime NULL DEFAULT getdate()
)
GO

-- What a sales bill took from an order (sobd_seqno: the web order number for VD/VP orders, else the order seqno).
CREATE TABLE salesorder_billed_detail (
    sobd_seqno varchar(100) NOT NULL,
    sobd_companyid int NOT NULL,
    sobd_tranyear varchar(10) NOT NULL,
    sobd_sno int NOT NULL,
    sobd_product_code int NOT NULL,
    sobd_order_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sobd_billed_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sobd_billed_free_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sobd_salesseqno bigint NOT NULL DEFAULT 0,
    sobd_billdate datetime NULL
)
GO

-- Which sales bill an order was adjusted against.
CREATE TABLE salesorder_adjdtl (
    soa_orderseqno bigint NOT NULL,
    soa_ordercmpid int NOT NULL,
    soa_ordertranyear varchar(10) NOT NULL,
    soa_billseqno bigint NOT NULL,
    soa_billcmpid int NOT NULL,
    soa_billtranyear varchar(10) NOT NULL
)
GO

CREATE TABLE sales_header (
    sh_seqno bigint NOT NULL,
    sh_companyid int NOT NULL,
    sh_tranyear varchar(10) NOT NULL,
    sh_billserial varchar(10) NOT NULL DEFAULT '',
    sh_billno bigint NOT NULL DEFAULT 0,
    sh_billdate datetime NULL,
    sh_billmode int NOT NULL DEFAULT 1,
    sh_billtype int NOT NULL DEFAULT 0,
    sh_custcode int NOT NULL DEFAULT 0,
    sh_custname varchar(200) NULL,
    sh_drname varchar(100) NULL,
    sh_drcode int NOT NULL DEFAULT 0,
    sh_remarks varchar(500) NULL,
    sh_userid int NOT NULL DEFAULT 0,
    sh_grossamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_cgstamt decimal(18, 2) NOT NULL DEFAULT 0,
    sh_cessamt decimal(18, 2) NOT NULL DEFAULT 0,
    sh_billamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_totqty decimal(18, 3) NOT NULL DEFAULT 0,
    sh_totfree decimal(18, 3) NOT NULL DEFAULT 0,
    sh_noofcase int NOT NULL DEFAULT 0,
    sh_deliverymode int NOT NULL DEFAULT 0,
    sh_isprinted int NOT NULL DEFAULT 0,
    sh_billts datetime NULL DEFAULT getdate(),
    sh_cashierid int NOT NULL DEFAULT 0,
    sh_cashamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_cardamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_cardno varchar(50) NULL,
    sh_cardnetamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_ccservicetaxperc decimal(18, 4) NOT NULL DEFAULT 0,
    sh_ccservicetaxamt decimal(18, 2) NOT NULL DEFAULT 0,
    sh_creditamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_chequeamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_chequeno varchar(50) NULL,
    sh_chequedate datetime NULL,
    sh_bankname varchar(100) NULL,
    sh_couponamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_othtendercode int NOT NULL DEFAULT 0,
    sh_othtenderamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_loyaltyamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_returntenderamt decimal(18, 2) NOT NULL DEFAULT 0,
    sh_balanceamount decimal(18, 2) NOT NULL DEFAULT 0,
    sh_orderno varchar(50) NULL,
    sh_orderdate datetime NULL,
    sh_repcode int NOT NULL DEFAULT 0,
    sh_duedate datetime NULL,
    PRIMARY KEY (sh_seqno, sh_companyid, sh_tranyear)
)
GO

CREATE TABLE sales_detail (
    sd_seqno bigint NOT NULL,
    sd_companyid int NOT NULL,
    sd_tranyear varchar(10) NOT NULL,
    sd_sno int NOT NULL,
    sd_billno bigint NOT NULL DEFAULT 0,
    sd_billdate datetime NULL,
    sd_custcode int NOT NULL DEFAULT 0,
    sd_product_code int NOT NULL,
    sd_product_name varchar(200) NULL,
    sd_batchid int NOT NULL DEFAULT 0,
    sd_bat_batchno varchar(50) NULL,
    sd_bat_expiry varchar(20) NULL,
    sd_bat_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    sd_bat_totalstock decimal(18, 3) NOT NULL DEFAULT 0,
    sd_rack_id varchar(50) NULL,
    sd_rack_name varchar(100) NULL,
    sd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sd_free decimal(18, 3) NOT NULL DEFAULT 0,
    sd_totalqty decimal(18, 3) NOT NULL DEFAULT 0,
    sd_modified_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sd_rate decimal(18, 4) NOT NULL DEFAULT 0,
    sd_srate decimal(18, 4) NOT NULL DEFAULT 0,
    sd_prate decimal(18, 4) NOT NULL DEFAULT 0,
    sd_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    sd_baseunit int NOT NULL DEFAULT 1,
    sd_taxcode int NOT NULL DEFAULT 0,
    sd_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    sd_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    sd_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    sd_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    sd_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    sd_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    sd_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    sd_increaseRatePerc decimal(18, 4) NOT NULL DEFAULT 0,
    sd_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    sd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    sd_godownid int NOT NULL DEFAULT 0,
    PRIMARY KEY (sd_seqno, sd_companyid, sd_tranyear, sd_sno)
)
GO

-- Money receipts (transaction 103; rh_source 'MB' = sent by the mobile app, rh_refno = its receipt number).
CREATE TABLE receipt_header (
    rh_seqno bigint NOT NULL,
    rh_companyid int NOT NULL,
    rh_tranyear varchar(10) NOT NULL,
    rh_billno bigint NOT NULL DEFAULT 0,
    rh_billdate datetime NULL,
    rh_billmode int NOT NULL DEFAULT 1,
    rh_custcode int NOT NULL DEFAULT 0,
    rh_custname varchar(200) NULL,
    rh_amount decimal(18, 2) NOT NULL DEFAULT 0,
    rh_paytype int NOT NULL DEFAULT 1,
    rh_chequeno varchar(50) NULL,
    rh_chequedate datetime NULL,
    rh_bankname varchar(100) NULL,
    rh_remarks varchar(500) NULL,
    rh_refno varchar(50) NULL,
    rh_source varchar(10) NULL,
    rh_userid int NOT NULL DEFAULT 0,
    PRIMARY KEY (rh_seqno, rh_companyid, rh_tranyear)
)
GO

-- A saved sales bill as the cashier tender loads it: the header (first table) and its lines
-- (second table), each column named after the TransactionHeaderData / TransactionData property it fills.
CREATE PROCEDURE GetSalesDetails
    @BillSerial varchar(10),
    @billno bigint,
    @seqno bigint,
    @companycode int,
    @tranyear varchar(10)
AS
BEGIN
    SELECT sh_seqno AS Seqno, sh_billno AS Billno, sh_companyid AS CompanyCode, sh_tranyear AS TranYear,
           sh_billdate AS BillDate, sh_custcode AS Code, sh_custname AS Name, sh_drname AS DrName, sh_drcode AS DrCode,
           sh_remarks AS Remarks, sh_billtype AS PurBilltypeCode, sh_userid AS UserCode, sh_billamount AS NetAmount,
           sh_orderno AS OrderNo, sh_orderdate AS OrderDate, sh_duedate AS DueDate, sh_chequedate AS ChequeDate
    FROM sales_header
    WHERE sh_companyid = @companycode AND sh_tranyear = @tranyear
      AND ((@seqno > 0 AND sh_seqno = @seqno) OR (@seqno = 0 AND sh_billserial = @BillSerial AND sh_billno = @billno));

    SELECT sd.sd_sno AS Sno, sd.sd_sno AS RowSerial, sd.sd_seqno AS Seqno, sd.sd_companyid AS CompanyCode,
           sd.sd_product_code AS ProductCode, sd.sd_product_name AS ProductName, sd.sd_batchid AS BatchCode,
           sd.sd_bat_batchno AS Batch, sd.sd_bat_expiry AS Expiry, sd.sd_mrp AS MRPRate, sd.sd_qty AS Qty, sd.sd_free AS Free,
           sd.sd_rate AS Rate, sd.sd_srate AS SRate, sd.sd_prate AS PRate, sd.sd_baseunit AS BaseUnit, sd.sd_taxcode AS TaxCode,
           sd.sd_taxperc AS TaxPercentage, sd.sd_cgstperc AS CGSTPercentage, sd.sd_discountperc AS Discount,
           sd.sd_schdisperc AS SchDiscount, sd.sd_increaseRatePerc AS IncreaseRatePerc, sd.sd_godownid AS GodownCode
    FROM sales_detail AS sd
    INNER JOIN sales_header AS sh ON sh.sh_seqno = sd.sd_seqno AND sh.sh_companyid = sd.sd_companyid AND sh.sh_tranyear = sd.sd_tranyear
    WHERE sh.sh_companyid = @companycode AND sh.sh_tranyear = @tranyear
      AND ((@seqno > 0 AND sh.sh_seqno = @seqno) OR (@seqno = 0 AND sh.sh_billserial = @BillSerial AND sh.sh_billno = @billno))
    ORDER BY sd.sd_sno;
END
GO

-- Offers of a product or batch (off_basedon 'B' = batch): two steps of qty / free qty / discount % / discount amount.
CREATE TABLE offer (
    off_companyid int NOT NULL,
    off_prodcode int NOT NULL,
    off_batchid int NOT NULL DEFAULT 0,
    off_basedon varchar(5) NOT NULL DEFAULT 'B',
    off_active int NOT NULL DEFAULT 1,
    off_fromdt datetime NULL,
    off_todt datetime NULL,
    off_offer1qty decimal(18, 3) NOT NULL DEFAULT 0,
    off_offer1fqty decimal(18, 3) NOT NULL DEFAULT 0,
    off_offer1dis decimal(18, 4) NOT NULL DEFAULT 0,
    off_offer1disamt decimal(18, 2) NOT NULL DEFAULT 0,
    off_offer2qty decimal(18, 3) NOT NULL DEFAULT 0,
    off_offer2fqty decimal(18, 3) NOT NULL DEFAULT 0,
    off_offer2dis decimal(18, 4) NOT NULL DEFAULT 0,
    off_offer2disamt decimal(18, 2) NOT NULL DEFAULT 0
)
GO

-- The saved offer of a product or batch, as the offer windows load it.
CREATE PROCEDURE GetOffer
    @off_batchid int,
    @off_prodCode int,
    @Off_Basedon varchar(5)
AS
BEGIN
    SELECT off_companyid, off_prodCode, off_batchid, Off_Basedon, off_active, off_Fromdt, off_todt,
           off_offer1qty, off_offer1fqty, off_offer1Dis, off_offer1DisAmt,
           off_offer2qty, off_offer2fqty, off_offer2Dis, off_offer2DisAmt
    FROM offer
    WHERE off_batchid = @off_batchid AND off_prodcode = @off_prodCode AND off_basedon = @Off_Basedon;
END
GO

-- Purchase bills (transaction 2): pur_header is shared with the purchase import (purchaseimport.sql),
-- which reads ph_billno, ph_supplierCode and ph_invno; the engine adds its own columns.
IF OBJECT_ID('pur_header') IS NULL
CREATE TABLE pur_header (
    ph_billno bigint NOT NULL,
    ph_supplierCode int NOT NULL,
    ph_invno varchar(50) NULL
)
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_seqno') ALTER TABLE pur_header ADD ph_seqno bigint NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_companyid') ALTER TABLE pur_header ADD ph_companyid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_tranyear') ALTER TABLE pur_header ADD ph_tranyear varchar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_billdate') ALTER TABLE pur_header ADD ph_billdate datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_billmode') ALTER TABLE pur_header ADD ph_billmode int NOT NULL DEFAULT 1
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_custname') ALTER TABLE pur_header ADD ph_custname varchar(200) NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_remarks') ALTER TABLE pur_header ADD ph_remarks varchar(500) NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_userid') ALTER TABLE pur_header ADD ph_userid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_grossamount') ALTER TABLE pur_header ADD ph_grossamount decimal(18, 2) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_discamount') ALTER TABLE pur_header ADD ph_discamount decimal(18, 2) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_taxamount') ALTER TABLE pur_header ADD ph_taxamount decimal(18, 2) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_billamount') ALTER TABLE pur_header ADD ph_billamount decimal(18, 2) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_totqty') ALTER TABLE pur_header ADD ph_totqty decimal(18, 3) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('pur_header') AND name = 'ph_totfree') ALTER TABLE pur_header ADD ph_totfree decimal(18, 3) NOT NULL DEFAULT 0
GO

-- The lines of a stock-in transaction (purchase, opening stock, stock adjustment): each names its
-- batch (batch_master) by id, number and expiry; pd_dueqty is what the supplier still owes.
CREATE TABLE pur_detail (
    pd_seqno bigint NOT NULL,
    pd_companyid int NOT NULL,
    pd_tranyear varchar(10) NOT NULL,
    pd_sno int NOT NULL,
    pd_billno bigint NOT NULL DEFAULT 0,
    pd_billdate datetime NULL,
    pd_custcode int NOT NULL DEFAULT 0,
    pd_product_code int NOT NULL,
    pd_batchid int NOT NULL DEFAULT 0,
    pd_bat_batchno varchar(50) NULL,
    pd_bat_expiry datetime NULL,
    pd_reason varchar(50) NULL,
    pd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    pd_free decimal(18, 3) NOT NULL DEFAULT 0,
    pd_dueqty decimal(18, 3) NOT NULL DEFAULT 0,
    pd_cdiscperc decimal(18, 4) NOT NULL DEFAULT 0,
    pd_rate decimal(18, 4) NOT NULL DEFAULT 0,
    pd_srate decimal(18, 4) NOT NULL DEFAULT 0,
    pd_prate decimal(18, 4) NOT NULL DEFAULT 0,
    pd_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    pd_baseunit int NOT NULL DEFAULT 1,
    pd_taxcode int NOT NULL DEFAULT 0,
    pd_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    pd_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    pd_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    pd_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    pd_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    pd_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    pd_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    pd_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    pd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    pd_godownid int NOT NULL DEFAULT 0,
    PRIMARY KEY (pd_seqno, pd_companyid, pd_tranyear, pd_sno)
)
GO

-- Opening stock (transaction 3; reason OPEN): its lines set their batch's stock. osd_adjstatus stays
-- empty until a purchase takes the stock over (QryTempPurDetail: stock still pending a purchase).
CREATE TABLE openingstock_header (
    osh_seqno bigint NOT NULL,
    osh_companyid int NOT NULL,
    osh_tranyear varchar(10) NOT NULL,
    osh_billno bigint NOT NULL DEFAULT 0,
    osh_billdate datetime NULL,
    osh_billmode int NOT NULL DEFAULT 1,
    osh_suppliercode int NOT NULL DEFAULT 0,
    osh_custname varchar(200) NULL,
    osh_remarks varchar(500) NULL,
    osh_userid int NOT NULL DEFAULT 0,
    osh_grossamount decimal(18, 2) NOT NULL DEFAULT 0,
    osh_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    osh_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    osh_amount decimal(18, 2) NOT NULL DEFAULT 0,
    osh_totqty decimal(18, 3) NOT NULL DEFAULT 0,
    osh_totfree decimal(18, 3) NOT NULL DEFAULT 0,
    PRIMARY KEY (osh_seqno, osh_companyid, osh_tranyear)
)
GO

CREATE TABLE openingstock_detail (
    osd_seqno bigint NOT NULL,
    osd_companyid int NOT NULL,
    osd_tranyear varchar(10) NOT NULL,
    osd_sno int NOT NULL,
    osd_billno bigint NOT NULL DEFAULT 0,
    osd_billdate datetime NULL,
    osd_custcode int NOT NULL DEFAULT 0,
    osd_product_code int NOT NULL,
    osd_batchid int NOT NULL DEFAULT 0,
    osd_bat_batchno varchar(50) NULL,
    osd_bat_expiry datetime NULL,
    osd_reason varchar(50) NULL,
    osd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    osd_free decimal(18, 3) NOT NULL DEFAULT 0,
    osd_rate decimal(18, 4) NOT NULL DEFAULT 0,
    osd_srate decimal(18, 4) NOT NULL DEFAULT 0,
    osd_prate decimal(18, 4) NOT NULL DEFAULT 0,
    osd_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    osd_baseunit int NOT NULL DEFAULT 1,
    osd_taxcode int NOT NULL DEFAULT 0,
    osd_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    osd_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    osd_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    osd_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    osd_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    osd_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    osd_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    osd_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    osd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    osd_godownid int NOT NULL DEFAULT 0,
    osd_adjstatus varchar(10) NULL,
    PRIMARY KEY (osd_seqno, osd_companyid, osd_tranyear, osd_sno)
)
GO

-- Opening stock a purchase has not taken over yet (the purchase grid shows it as pending stock).
CREATE VIEW QryTempPurDetail AS
    SELECT osd_seqno, osd_companyid, osd_tranyear, osd_sno, osd_product_code, osd_batchid, osd_qty, osd_free, osd_adjstatus
    FROM openingstock_detail
GO

-- Stock adjustments (transaction 100: the sales grid's batch window; reason NBFS = new batch,
-- SAFS = a batch's stock set): each line sets its batch's stock.
CREATE TABLE stockadj_header (
    sah_seqno bigint NOT NULL,
    sah_companyid int NOT NULL,
    sah_tranyear varchar(10) NOT NULL,
    sah_billno bigint NOT NULL DEFAULT 0,
    sah_billdate datetime NULL,
    sah_billmode int NOT NULL DEFAULT 1,
    sah_suppliercode int NOT NULL DEFAULT 0,
    sah_custname varchar(200) NULL,
    sah_remarks varchar(500) NULL,
    sah_userid int NOT NULL DEFAULT 0,
    sah_grossamount decimal(18, 2) NOT NULL DEFAULT 0,
    sah_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    sah_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    sah_amount decimal(18, 2) NOT NULL DEFAULT 0,
    sah_totqty decimal(18, 3) NOT NULL DEFAULT 0,
    sah_totfree decimal(18, 3) NOT NULL DEFAULT 0,
    PRIMARY KEY (sah_seqno, sah_companyid, sah_tranyear)
)
GO

CREATE TABLE stockadj_detail (
    sad_seqno bigint NOT NULL,
    sad_companyid int NOT NULL,
    sad_tranyear varchar(10) NOT NULL,
    sad_sno int NOT NULL,
    sad_billno bigint NOT NULL DEFAULT 0,
    sad_billdate datetime NULL,
    sad_custcode int NOT NULL DEFAULT 0,
    sad_product_code int NOT NULL,
    sad_batchid int NOT NULL DEFAULT 0,
    sad_bat_batchno varchar(50) NULL,
    sad_bat_expiry datetime NULL,
    sad_reason varchar(50) NULL,
    sad_qty decimal(18, 3) NOT NULL DEFAULT 0,
    sad_free decimal(18, 3) NOT NULL DEFAULT 0,
    sad_rate decimal(18, 4) NOT NULL DEFAULT 0,
    sad_srate decimal(18, 4) NOT NULL DEFAULT 0,
    sad_prate decimal(18, 4) NOT NULL DEFAULT 0,
    sad_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    sad_baseunit int NOT NULL DEFAULT 1,
    sad_taxcode int NOT NULL DEFAULT 0,
    sad_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    sad_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    sad_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    sad_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    sad_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    sad_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    sad_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    sad_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    sad_amount decimal(18, 2) NOT NULL DEFAULT 0,
    sad_godownid int NOT NULL DEFAULT 0,
    PRIMARY KEY (sad_seqno, sad_companyid, sad_tranyear, sad_sno)
)
GO

-- Sales returns (transaction 9): goods a customer brings back; dbo.GetSRpercentage weighs them against
-- the customer's sales.
CREATE TABLE salesreturn_header (
    srh_seqno bigint NOT NULL,
    srh_companyid int NOT NULL,
    srh_tranyear varchar(10) NOT NULL,
    srh_billno bigint NOT NULL DEFAULT 0,
    srh_billdate datetime NULL,
    srh_billmode int NOT NULL DEFAULT 1,
    srh_custcode int NOT NULL DEFAULT 0,
    srh_custname varchar(200) NULL,
    srh_remarks varchar(500) NULL,
    srh_userid int NOT NULL DEFAULT 0,
    srh_grossamount decimal(18, 2) NOT NULL DEFAULT 0,
    srh_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    srh_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    srh_amount decimal(18, 2) NOT NULL DEFAULT 0,
    srh_totqty decimal(18, 3) NOT NULL DEFAULT 0,
    srh_totfree decimal(18, 3) NOT NULL DEFAULT 0,
    PRIMARY KEY (srh_seqno, srh_companyid, srh_tranyear)
)
GO

CREATE TABLE salesreturn_detail (
    srd_seqno bigint NOT NULL,
    srd_companyid int NOT NULL,
    srd_tranyear varchar(10) NOT NULL,
    srd_sno int NOT NULL,
    srd_billno bigint NOT NULL DEFAULT 0,
    srd_billdate datetime NULL,
    srd_custcode int NOT NULL DEFAULT 0,
    srd_product_code int NOT NULL,
    srd_batchid int NOT NULL DEFAULT 0,
    srd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    srd_free decimal(18, 3) NOT NULL DEFAULT 0,
    srd_rate decimal(18, 4) NOT NULL DEFAULT 0,
    srd_srate decimal(18, 4) NOT NULL DEFAULT 0,
    srd_prate decimal(18, 4) NOT NULL DEFAULT 0,
    srd_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    srd_baseunit int NOT NULL DEFAULT 1,
    srd_taxcode int NOT NULL DEFAULT 0,
    srd_taxperc decimal(18, 4) NOT NULL DEFAULT 0,
    srd_cgstperc decimal(18, 4) NOT NULL DEFAULT 0,
    srd_taxamount decimal(18, 2) NOT NULL DEFAULT 0,
    srd_discountperc decimal(18, 4) NOT NULL DEFAULT 0,
    srd_discamount decimal(18, 2) NOT NULL DEFAULT 0,
    srd_schdisperc decimal(18, 4) NOT NULL DEFAULT 0,
    srd_schdisamount decimal(18, 2) NOT NULL DEFAULT 0,
    srd_tcsamount decimal(18, 2) NOT NULL DEFAULT 0,
    srd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    srd_godownid int NOT NULL DEFAULT 0,
    PRIMARY KEY (srd_seqno, srd_companyid, srd_tranyear, srd_sno)
)
GO

-- Serial numbers of the pieces of a batch, by the stock line that brought them in (bts_trantype PUR
-- purchase, OPEN opening stock; seqno 0 = entered on the batch itself).
IF OBJECT_ID('batch_serial') IS NULL
CREATE TABLE batch_serial (
    bts_serialid int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    bts_batchid int NOT NULL DEFAULT 0,
    bts_prodcode int NOT NULL DEFAULT 0,
    bts_serial varchar(100) NOT NULL,
    bts_trantype varchar(10) NOT NULL DEFAULT '',
    bts_seqno bigint NOT NULL DEFAULT 0,
    bts_sno int NOT NULL DEFAULT 0,
    bts_companyid int NOT NULL DEFAULT 0,
    bts_tranyear varchar(10) NOT NULL DEFAULT ''
)
GO

-- Lines deleted from a saved transaction (SaveData mode 3): a new line never takes a cancelled
-- line's serial number again.
CREATE TABLE tran_cancel_dtl (
    tcd_tranid int NOT NULL,
    tcd_seqno bigint NOT NULL,
    tcd_companyid int NOT NULL,
    tcd_tranyear varchar(10) NOT NULL,
    tcd_sno int NOT NULL,
    tcd_product_code int NOT NULL DEFAULT 0,
    tcd_batchid int NOT NULL DEFAULT 0,
    tcd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    tcd_free decimal(18, 3) NOT NULL DEFAULT 0,
    tcd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    tcd_userid int NOT NULL DEFAULT 0,
    tcd_cancel_date datetime NULL DEFAULT getdate()
)
GO

-- The highest serial number cancelled from a transaction's seqno (0 when none).
CREATE FUNCTION dbo.FN_GetMaxCancelSNo (@companyid int, @tranyear varchar(10), @seqno bigint, @tranid int)
RETURNS int
AS
BEGIN
    RETURN (SELECT isnull(max(tcd_sno), 0) FROM tran_cancel_dtl
            WHERE tcd_companyid = @companyid AND tcd_tranyear = @tranyear AND tcd_seqno = @seqno AND tcd_tranid = @tranid)
END
GO

-- Wanted quantities noted while billing: type 1 the shop's list of the day, type 2 what a customer
-- asked for on a bill (customer, seqno).
CREATE TABLE wanted_qty (
    wq_companyid int NOT NULL,
    wq_prodcode int NOT NULL,
    wq_date datetime NOT NULL,
    wq_type int NOT NULL DEFAULT 1,
    wq_custcode int NOT NULL DEFAULT 0,
    wq_seqno bigint NOT NULL DEFAULT 0,
    wq_qty decimal(18, 3) NOT NULL DEFAULT 0,
    wq_userid int NOT NULL DEFAULT 0
)
GO

CREATE FUNCTION dbo.GetWantedQty (@companyid int, @prodcode int, @date datetime)
RETURNS decimal(18, 3)
AS
BEGIN
    RETURN (SELECT isnull(sum(wq_qty), 0) FROM wanted_qty
            WHERE wq_companyid = @companyid AND wq_prodcode = @prodcode AND wq_date = @date AND wq_type = 1)
END
GO

CREATE FUNCTION dbo.GetCusWantedQty (@companyid int, @prodcode int, @custcode int, @seqno bigint, @date datetime)
RETURNS decimal(18, 3)
AS
BEGIN
    RETURN (SELECT isnull(sum(wq_qty), 0) FROM wanted_qty
            WHERE wq_companyid = @companyid AND wq_prodcode = @prodcode AND wq_custcode = @custcode AND wq_seqno = @seqno
              AND wq_date = @date AND wq_type = 2)
END
GO

-- The voucher type (bill prefix) of a transaction's bills: vouchertype_master is shared with Tally
-- (tally.sql); vtm_tranid names the transaction.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('vouchertype_master') AND name = 'vtm_tranid') ALTER TABLE vouchertype_master ADD vtm_tranid int NOT NULL DEFAULT 0
GO

-- What receipts and payments adjusted against a bill (prefix, seqno, line): an adjusted bill is not
-- edited.
CREATE TABLE bill_adjust_detail (
    bad_companyid int NOT NULL,
    bad_tranyear varchar(10) NOT NULL,
    bad_billprefix varchar(10) NOT NULL,
    bad_billseqno bigint NOT NULL,
    bad_billsno int NOT NULL DEFAULT 0,
    bad_vouchertype varchar(10) NULL,
    bad_voucherno bigint NOT NULL DEFAULT 0,
    bad_ledgercode int NOT NULL DEFAULT 0,
    bad_adjusttype int NOT NULL DEFAULT 1,
    bad_amount decimal(18, 2) NOT NULL DEFAULT 0
)
GO

-- Credit notes raised from a transaction's line; taken back (deleted) before the line is edited.
CREATE TABLE creditnote_detail (
    cnd_companyid int NOT NULL,
    cnd_tranyear varchar(10) NOT NULL,
    cnd_tranid int NOT NULL,
    cnd_seqno bigint NOT NULL,
    cnd_sno int NOT NULL,
    cnd_ledgercode int NOT NULL DEFAULT 0,
    cnd_amount decimal(18, 2) NOT NULL DEFAULT 0,
    cnd_date datetime NULL DEFAULT getdate()
)
GO

-- Batches: a product's stock by batch number and expiry, with its rates, taxes, godown and offers
-- (bat_qty / bat_fqty: stock / free stock; bat_dueqty: still due from the supplier; bat_blockedqty:
-- held back; bat_allowsales 0: inactive). Shared with the order exchange (018), web stock taking and item picking.
IF OBJECT_ID('batch_master') IS NULL
CREATE TABLE batch_master (
    bat_batchid int NOT NULL PRIMARY KEY,
    bat_prodcode int NOT NULL,
    bat_companyid int NOT NULL DEFAULT 0,
    bat_batchno varchar(50) NOT NULL DEFAULT '',
    bat_expiry datetime NULL,
    bat_mfrdate datetime NULL,
    bat_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    bat_salerate decimal(18, 4) NOT NULL DEFAULT 0,
    bat_purrate decimal(18, 4) NOT NULL DEFAULT 0,
    bat_costrate decimal(18, 4) NOT NULL DEFAULT 0,
    bat_actualcostrate decimal(18, 4) NOT NULL DEFAULT 0,
    bat_ptr decimal(18, 4) NOT NULL DEFAULT 0,
    bat_pts decimal(18, 4) NOT NULL DEFAULT 0,
    bat_saldisc decimal(18, 4) NOT NULL DEFAULT 0,
    bat_baseunit int NOT NULL DEFAULT 1,
    bat_qty decimal(18, 3) NOT NULL DEFAULT 0,
    bat_fqty decimal(18, 3) NOT NULL DEFAULT 0,
    bat_dueqty decimal(18, 3) NOT NULL DEFAULT 0,
    bat_blockedqty decimal(18, 3) NOT NULL DEFAULT 0,
    bat_purtax int NOT NULL DEFAULT 0,
    bat_saltax int NOT NULL DEFAULT 0,
    bat_godownid int NOT NULL DEFAULT 0,
    bat_mfrcode int NOT NULL DEFAULT 0,
    bat_marketcode int NOT NULL DEFAULT 0,
    bat_eancode varchar(50) NOT NULL DEFAULT '',
    bat_allowsales bit NOT NULL DEFAULT 1,
    bat_offerid int NOT NULL DEFAULT 0,
    bat_offerinfo varchar(500) NOT NULL DEFAULT '',
    bat_matrix varchar(100) NOT NULL DEFAULT '',
    bat_retail_margin decimal(18, 4) NOT NULL DEFAULT 0,
    bat_wholesale_margin decimal(18, 4) NOT NULL DEFAULT 0,
    bat_supinvno varchar(50) NOT NULL DEFAULT '',
    bat_supinvdate datetime NULL
)
GO

IF OBJECT_ID('godown_master') IS NULL
CREATE TABLE godown_master (
    godown_code int NOT NULL PRIMARY KEY,
    godown_name varchar(100) NOT NULL DEFAULT '',
    godown_companyid int NOT NULL DEFAULT 0,
    godown_isdefault bit NOT NULL DEFAULT 0,
    godown_isdefaultpur bit NOT NULL DEFAULT 0,
    godown_allowbilling int NOT NULL DEFAULT 1
)
GO

-- Product categories (pcat_companyid 0 = every company).
IF OBJECT_ID('prod_category') IS NULL
CREATE TABLE prod_category (
    pcat_code int NOT NULL PRIMARY KEY,
    pcat_name varchar(100) NOT NULL DEFAULT '',
    pcat_companyid int NOT NULL DEFAULT 0,
    pcat_discount decimal(18, 4) NOT NULL DEFAULT 0,
    pcat_allowexpirydays int NOT NULL DEFAULT 0,
    pcat_allowrateincrease int NOT NULL DEFAULT 0
)
GO
