-- Tables and procedures the transaction save engine (GarreDor.Common SaveData) writes and reads back:
-- sales orders (transaction 13: web orders, mobile orders, third-party orders), sales bills
-- (transaction 1: the cashier tender saves into them) and money receipts (transaction 103).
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
