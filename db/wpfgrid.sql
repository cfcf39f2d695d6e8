-- The WPF transaction entry grid (028 TransactionsModel: ExtGrid, TranGrid, AdjustBillWindow, LoyaltyGrid,
-- OfferGrid and their windows) and the record detail view (030 DetailGridView): the grid's column settings
-- (tran_dtl), the masters it prices and checks a line from (products, batches, godowns, taxes, grades,
-- price levels, matrix items) and the procedures and functions it calls. The transactions themselves are
-- saved by GarreDor.Common SaveData into the tables of transactions.sql. Masters shared with other
-- programs are created only when no other file made them first; the columns this area reads are added.

-- The grid's columns per transaction (td_tran_id): caption, width (0 = hidden), type (label = read-only,
-- lov, lovwithtext, monthyear ...), pick list, order and position, decimals and the highest value allowed.
CREATE TABLE tran_dtl (
    td_tran_id int NOT NULL,
    td_column_name varchar(100) NOT NULL,
    td_column_caption varchar(100) NULL,
    td_column_width int NOT NULL DEFAULT 100,
    td_column_visible int NOT NULL DEFAULT 1,
    td_column_type varchar(50) NOT NULL DEFAULT 'text',
    td_lov_name varchar(100) NOT NULL DEFAULT '',
    td_column_format varchar(50) NOT NULL DEFAULT '',
    td_column_image varchar(200) NOT NULL DEFAULT '',
    td_column_order int NOT NULL DEFAULT 0,
    td_column_position int NOT NULL DEFAULT 0,
    td_column_align varchar(20) NOT NULL DEFAULT 'left',
    td_column_paramnames varchar(500) NOT NULL DEFAULT '',
    td_column_function varchar(100) NOT NULL DEFAULT '',
    td_skip_column int NOT NULL DEFAULT 0,
    td_column_decimal int NOT NULL DEFAULT 2,
    td_maxval decimal(18, 4) NOT NULL DEFAULT 0,
    td_warning_msg varchar(500) NOT NULL DEFAULT '',
    PRIMARY KEY (td_tran_id, td_column_name)
)
GO

-- The column settings of a transaction's grid, in their order (langstring: the caption shown).
CREATE PROCEDURE getTranData
    @tranid int
AS
BEGIN
    SELECT td_tran_id, td_column_name, isnull(td_column_caption, td_column_name) AS langstring, td_column_width, td_column_visible,
           td_column_type, td_lov_name, td_column_format, td_column_image, td_column_order, td_column_position, td_column_align,
           td_column_paramnames, td_column_function, td_skip_column, td_column_decimal, td_maxval, td_warning_msg
    FROM tran_dtl
    WHERE td_tran_id = @tranid
    ORDER BY td_column_order
END
GO

-- The number format of a transaction's rates ("00.00" for two decimals), from its Rate column.
CREATE FUNCTION dbo.Fn_GetDeciamlPoints (@tranid int)
RETURNS varchar(20)
AS
BEGIN
    RETURN (SELECT '00.' + replicate('0', td_column_decimal) FROM tran_dtl WHERE td_tran_id = @tranid AND td_column_name = 'Rate')
END
GO

-- The columns of each grid: one row per column the grid binds (TransactionData, LoyaltyModel, Offereligibledtl,
-- Offerdtl, BillInformation) or its code looks up by name; td_column_order = td_column_position = the column's index
-- in the grid (0, 1, 2 ... with no gaps: the grids step through columns by it). A width of 0 hides a column; hidden
-- columns are labels, which the grids' cursor skips.
-- The entry grids (ExtGrid; TranGrid shows its first 14, Action to Discount, in that order) for the transactions
-- the save engine saves: 1 sales, 2 purchase, 3 opening stock, 9 sales return, 13 sales order, 100 stock adjustment.
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(1, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (1, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(1, 'Batch', 'Batch', 90, 'lov', 'batch', 3, 3, 'left'), (1, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (1, 'STax', 'S.Tax', 0, 'label', '', 5, 5, 'left'),
(1, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (1, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (1, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(1, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (1, 'PRate', 'P.Rate', 0, 'label', '', 10, 10, 'right'), (1, 'SRate', 'S.Rate', 0, 'label', '', 11, 11, 'right'),
(1, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (1, 'Discount', 'Disc %', 50, 'unsigdecimal', '', 13, 13, 'right'), (1, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(1, 'DiscountAmount', 'DiscountAmount', 0, 'label', '', 15, 15, 'left'), (1, 'SchDiscount', 'SchDiscount', 0, 'label', '', 16, 16, 'left'), (1, 'SchDiscountAmount', 'SchDiscountAmount', 0, 'label', '', 17, 17, 'left'),
(1, 'IncreaseRatePerc', 'IncreaseRatePerc', 0, 'label', '', 18, 18, 'left'), (1, 'BatchSerial', 'BatchSerial', 0, 'label', '', 19, 19, 'left'), (1, 'ProfitPercent', 'ProfitPercent', 0, 'label', '', 20, 20, 'left'),
(1, 'ProfitValue', 'ProfitValue', 0, 'label', '', 21, 21, 'left'), (1, 'AccountName', 'AccountName', 0, 'label', '', 22, 22, 'left')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(2, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (2, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(2, 'Batch', 'Batch', 90, 'lovwithtext', 'batch', 3, 3, 'left'), (2, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (2, 'STax', 'S.Tax', 70, 'lov', 'tax', 5, 5, 'left'),
(2, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (2, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (2, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(2, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (2, 'PRate', 'P.Rate', 0, 'label', '', 10, 10, 'right'), (2, 'SRate', 'S.Rate', 70, 'unsigdecimal', '', 11, 11, 'right'),
(2, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (2, 'Discount', 'Disc %', 50, 'unsigdecimal', '', 13, 13, 'right'), (2, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(2, 'IncreaseRatePerc', 'IncreaseRatePerc', 0, 'label', '', 15, 15, 'left'), (2, 'ManualCostRate', 'ManualCostRate', 0, 'label', '', 16, 16, 'left'), (2, 'MFR', 'MFR', 0, 'label', '', 17, 17, 'left'),
(2, 'OfferName', 'OfferName', 0, 'label', '', 18, 18, 'left'), (2, 'OfferNetRate', 'OfferNetRate', 0, 'label', '', 19, 19, 'left'), (2, 'PurOfferName', 'PurOfferName', 0, 'label', '', 20, 20, 'left'),
(2, 'Godown', 'Godown', 0, 'label', '', 21, 21, 'left')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(3, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (3, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(3, 'Batch', 'Batch', 90, 'lovwithtext', 'batch', 3, 3, 'left'), (3, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (3, 'STax', 'S.Tax', 70, 'lov', 'tax', 5, 5, 'left'),
(3, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (3, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (3, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(3, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (3, 'PRate', 'P.Rate', 70, 'unsigdecimal', '', 10, 10, 'right'), (3, 'SRate', 'S.Rate', 70, 'unsigdecimal', '', 11, 11, 'right'),
(3, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (3, 'Discount', 'Disc %', 0, 'label', '', 13, 13, 'right'), (3, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(3, 'Godown', 'Godown', 0, 'label', '', 15, 15, 'left')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(9, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (9, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(9, 'Batch', 'Batch', 90, 'lov', 'batch', 3, 3, 'left'), (9, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (9, 'STax', 'S.Tax', 0, 'label', '', 5, 5, 'left'),
(9, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (9, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (9, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(9, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (9, 'PRate', 'P.Rate', 0, 'label', '', 10, 10, 'right'), (9, 'SRate', 'S.Rate', 0, 'label', '', 11, 11, 'right'),
(9, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (9, 'Discount', 'Disc %', 50, 'unsigdecimal', '', 13, 13, 'right'), (9, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(9, 'OrderNo', 'OrderNo', 0, 'label', '', 15, 15, 'left'), (9, 'MFRDate', 'MFRDate', 0, 'label', '', 16, 16, 'left'), (9, 'BatchSerial', 'BatchSerial', 0, 'label', '', 17, 17, 'left'),
(9, 'DedutPerc', 'DedutPerc', 0, 'label', '', 18, 18, 'left')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(13, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (13, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(13, 'Batch', 'Batch', 90, 'lov', 'batch', 3, 3, 'left'), (13, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (13, 'STax', 'S.Tax', 0, 'label', '', 5, 5, 'left'),
(13, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (13, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (13, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(13, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (13, 'PRate', 'P.Rate', 0, 'label', '', 10, 10, 'right'), (13, 'SRate', 'S.Rate', 0, 'label', '', 11, 11, 'right'),
(13, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (13, 'Discount', 'Disc %', 50, 'unsigdecimal', '', 13, 13, 'right'), (13, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(13, 'BatchSerial', 'BatchSerial', 0, 'label', '', 15, 15, 'left')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(100, 'ProductName', 'Product', 220, 'lov', 'product', 1, 1, 'left'), (100, 'Packing', 'Pack', 60, 'label', '', 2, 2, 'left'),
(100, 'Batch', 'Batch', 90, 'lovwithtext', 'batch', 3, 3, 'left'), (100, 'Tax', 'Tax', 70, 'lov', 'tax', 4, 4, 'left'), (100, 'STax', 'S.Tax', 70, 'lov', 'tax', 5, 5, 'left'),
(100, 'Expiry', 'Expiry', 60, 'monthyear', '', 6, 6, 'left'), (100, 'Qty', 'Qty', 60, 'unsigdecimal', '', 7, 7, 'right'), (100, 'Free', 'Free', 50, 'unsigdecimal', '', 8, 8, 'right'),
(100, 'Rate', 'Rate', 70, 'unsigdecimal', '', 9, 9, 'right'), (100, 'PRate', 'P.Rate', 70, 'unsigdecimal', '', 10, 10, 'right'), (100, 'SRate', 'S.Rate', 70, 'unsigdecimal', '', 11, 11, 'right'),
(100, 'MRPRate', 'MRP', 70, 'unsigdecimal', '', 12, 12, 'right'), (100, 'Discount', 'Disc %', 0, 'label', '', 13, 13, 'right'), (100, 'Amount', 'Amount', 90, 'label', '', 14, 14, 'right'),
(100, 'Reason', 'Reason', 100, 'text', '', 15, 15, 'left')
GO
-- Their Action column: TranGrid's Edit / Remove buttons, shown at its width (TranGrid hides a column of width 0);
-- ExtGrid, which has no such column, hides it by td_column_visible.
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_visible, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(1, 'Action', '', 70, 0, 'label', '', 0, 0, 'left'), (2, 'Action', '', 70, 0, 'label', '', 0, 0, 'left'), (3, 'Action', '', 70, 0, 'label', '', 0, 0, 'left'),
(9, 'Action', '', 70, 0, 'label', '', 0, 0, 'left'), (13, 'Action', '', 70, 0, 'label', '', 0, 0, 'left'), (100, 'Action', '', 70, 0, 'label', '', 0, 0, 'left')
GO
-- The loyalty slab grid (LoyaltyGrid, 206: amount slabs), the offer grid (OfferGrid, 202: product offers) and the
-- offer details it holds (OfferApplydetails, 205), and the bill adjustment window (AdjustBillWindow, 421; it starts
-- a row at column 13, AdjustAmount).
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(206, 'Slno', 'S.No', 40, 'label', '', 0, 0, 'right'), (206, 'StartAmount', 'From amount', 100, 'unsigdecimal', '', 1, 1, 'right'), (206, 'EndAmount', 'To amount', 100, 'unsigdecimal', '', 2, 2, 'right'),
(206, 'EqualValue', 'Points', 100, 'unsigdecimal', '', 3, 3, 'right')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(202, 'Slno', 'S.No', 40, 'label', '', 0, 0, 'right'), (202, 'ProductName', 'Product', 200, 'lov', 'product', 1, 1, 'left'), (202, 'OfferonName', 'Offer on', 120, 'lov', 'Options', 2, 2, 'left'),
(202, 'ConditionName', 'Condition', 120, 'lov', 'Options', 3, 3, 'left'), (202, 'ItemConditionName', 'Item condition', 120, 'lov', 'Options', 4, 4, 'left'), (202, 'EgbleFrom', 'Value', 80, 'unsigdecimal', '', 5, 5, 'right'),
(202, 'EgbleTo', 'To value', 80, 'unsigdecimal', '', 6, 6, 'right')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(205, 'Slno', 'S.No', 40, 'label', '', 0, 0, 'right'), (205, 'OfferForName', 'Offer for', 120, 'lov', 'Options', 1, 1, 'left'), (205, 'ProductName', 'Product', 200, 'lov', 'product', 2, 2, 'left'),
(205, 'SpanName', 'Span', 100, 'lov', 'Options', 3, 3, 'left'), (205, 'OfferValue', 'Value', 80, 'unsigdecimal', '', 4, 4, 'right'), (205, 'OfferValue1', 'Rate', 80, 'unsigdecimal', '', 5, 5, 'right')
GO
INSERT INTO tran_dtl (td_tran_id, td_column_name, td_column_caption, td_column_width, td_column_type, td_lov_name, td_column_order, td_column_position, td_column_align) VALUES
(421, 'Sno', 'S.No', 40, 'label', '', 0, 0, 'right'), (421, 'BillType', 'Type', 50, 'label', '', 1, 1, 'left'), (421, 'InvoiceNo', 'Invoice', 100, 'label', '', 2, 2, 'left'),
(421, 'PurNo', 'PurNo', 100, 'label', '', 3, 3, 'left'), (421, 'InvoiceDate', 'Date', 80, 'label', '', 4, 4, 'left'), (421, 'NoofDays', 'Days', 50, 'label', '', 5, 5, 'right'),
(421, 'BillAmount', 'Bill amount', 90, 'label', '', 6, 6, 'right'), (421, 'GoodsValue', 'Goods value', 90, 'label', '', 7, 7, 'right'), (421, 'CashDiscount', 'Cash disc', 80, 'label', '', 8, 8, 'right'),
(421, 'Balance', 'Balance', 90, 'label', '', 9, 9, 'right'), (421, 'DiscType', 'DiscType', 0, 'label', '', 10, 10, 'left'), (421, 'LedgerCode', 'LedgerCode', 0, 'label', '', 11, 11, 'left'),
(421, 'DntAllowCash', 'DntAllowCash', 0, 'label', '', 12, 12, 'left'), (421, 'AdjustAmount', 'Adjust', 90, 'unsigdecimal', '', 13, 13, 'right'), (421, 'DiscountPercent', 'Disc %', 60, 'unsigdecimal', '', 14, 14, 'right'),
(421, 'Discount', 'Discount', 80, 'unsigdecimal', '', 15, 15, 'right'), (421, 'Shortage', 'Shortage', 70, 'unsigdecimal', '', 16, 16, 'right'), (421, 'Excess', 'Excess', 70, 'unsigdecimal', '', 17, 17, 'right')
GO

-- The rules the sales grid tries, in order, to find a line's rate: SRS_Function names the grid's own
-- rule (SetQuotationRate, SetPriceLevelRate ...); SRS_EditModeApply 0 skips it while a line is edited.
-- Each rule also has its own on/off setting in configuration.
CREATE TABLE sales_rate_setting (
    srs_order int NOT NULL PRIMARY KEY,
    srs_function varchar(100) NOT NULL,
    srs_editmodeapply int NOT NULL DEFAULT 1,
    srs_active int NOT NULL DEFAULT 1
)
GO
INSERT INTO sales_rate_setting (srs_order, srs_function, srs_editmodeapply) VALUES
(1, 'SetQuotationRate', 1), (2, 'SetOrderRate', 1), (3, 'SetPriceLevelRate', 0), (4, 'SetGradeRate', 1),
(5, 'SetQtyRateRate', 1), (6, 'SetCategoryRate', 1), (7, 'SetIncreaseRate', 1), (8, 'SetRecentRate', 1)
GO

CREATE PROCEDURE getSalesRateSetting
AS
BEGIN
    SELECT srs_function AS SRS_Function, srs_editmodeapply AS SRS_EditModeApply
    FROM sales_rate_setting
    WHERE srs_active = 1
    ORDER BY srs_order
END
GO

-- Masters a line is priced and checked from.

-- HSN / SAC codes (vcm_type 2, 3: services) and the tax each carries.
CREATE TABLE vatcommodity_master (
    vcm_id int NOT NULL PRIMARY KEY,
    vcm_code varchar(20) NOT NULL DEFAULT '',
    vcm_name varchar(200) NULL,
    vcm_type int NOT NULL DEFAULT 1,
    vcm_taxcode int NOT NULL DEFAULT 0
)
GO


-- Customer categories: cc_ratetype is the base (COST, PUR, PTR, PTS, MRP, SRate) a category's rate
-- increase is worked on.
CREATE TABLE customer_category (
    cc_code int NOT NULL PRIMARY KEY,
    cc_name varchar(100) NOT NULL DEFAULT '',
    cc_ratetype varchar(20) NOT NULL DEFAULT ''
)
GO

CREATE FUNCTION dbo.FN_CustomerCat (@custcode int)
RETURNS varchar(20)
AS
BEGIN
    RETURN (SELECT cc.cc_ratetype FROM customer_master c INNER JOIN customer_category cc ON cc.cc_code = c.cus_custcatcode WHERE c.cus_code = @custcode)
END
GO

-- Customer grades and each product's selling rate per grade (cgrd_increaseon: the base a grade's rate is
-- raised from by cgrd_increasepre percent when a purchase is entered).
CREATE TABLE cust_grade (
    cgrd_code int NOT NULL PRIMARY KEY,
    cgrd_name varchar(100) NOT NULL DEFAULT '',
    cgrd_companyid int NOT NULL DEFAULT 0,
    cgrd_defaultretail int NOT NULL DEFAULT 0,
    cgrd_increaseon varchar(20) NOT NULL DEFAULT '',
    cgrd_increasepre decimal(18, 4) NOT NULL DEFAULT 0
)
GO

CREATE TABLE prod_grade_rate (
    pgrd_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    pgrd_prodcode int NOT NULL,
    pgrd_gradecode int NOT NULL,
    pgrd_companyid int NOT NULL DEFAULT 0,
    pgrd_srate decimal(18, 4) NOT NULL DEFAULT 0,
    pgrd_incper decimal(18, 4) NOT NULL DEFAULT 0
)
GO

-- The selling rate of a product for a customer grade (a company's own rate before the shared one).
CREATE PROCEDURE GetGradeRate
    @productcode int,
    @GradeCode int,
    @CompanyCode int
AS
BEGIN
    SELECT TOP 1 pgrd_srate AS PGrd_SRate
    FROM prod_grade_rate
    WHERE pgrd_prodcode = @productcode AND pgrd_gradecode = @GradeCode AND pgrd_companyid IN (0, @CompanyCode)
    ORDER BY pgrd_companyid DESC
END
GO

-- Every grade with the product's present rate for it (PreRate; ProdID: its prod_grade_rate id, 0 = none).
CREATE PROCEDURE GetGradeRateForPur
    @productcode int,
    @CompanyCode int
AS
BEGIN
    SELECT g.cgrd_code AS GCode, g.cgrd_name AS GName, g.cgrd_increasepre AS CGrd_increasepre, g.cgrd_increaseon AS CGrd_increaseOn,
           @productcode AS Pcode, isnull(r.pgrd_srate, 0) AS PreRate, isnull(r.pgrd_id, 0) AS ProdID
    FROM cust_grade g
    LEFT JOIN prod_grade_rate r ON r.pgrd_gradecode = g.cgrd_code AND r.pgrd_prodcode = @productcode AND r.pgrd_companyid IN (0, @CompanyCode)
    WHERE g.cgrd_companyid IN (0, @CompanyCode)
    ORDER BY g.cgrd_code
END
GO

-- Saves a grade rate: the row @ID when there is one, else a new row of the product and grade.
CREATE PROCEDURE SaveProdGradeRate
    @ID int,
    @GradeCode int,
    @PCode int,
    @Companycode int,
    @Srate decimal(18, 4),
    @IncPer decimal(18, 4)
AS
BEGIN
    IF @ID > 0 AND EXISTS (SELECT 1 FROM prod_grade_rate WHERE pgrd_id = @ID)
        UPDATE prod_grade_rate SET pgrd_srate = @Srate, pgrd_incper = @IncPer WHERE pgrd_id = @ID
    ELSE
        INSERT INTO prod_grade_rate (pgrd_prodcode, pgrd_gradecode, pgrd_companyid, pgrd_srate, pgrd_incper)
        VALUES (@PCode, @GradeCode, @Companycode, @Srate, @IncPer)
END
GO

CREATE TABLE cust_bannedproduct (
    cbp_custcode int NOT NULL,
    cbp_companyid int NOT NULL DEFAULT 0,
    cbp_prodcode int NOT NULL,
    cbp_flag int NOT NULL DEFAULT 1
)
GO

-- Price levels: a level (pl_seqno) sells a product at pld_salrate (for one MRP, 0 = any) between its dates.
CREATE TABLE pricelevel_header (
    pl_seqno int NOT NULL PRIMARY KEY,
    pl_name varchar(100) NOT NULL DEFAULT '',
    pl_companyid int NOT NULL DEFAULT 0,
    pl_fromdate datetime NULL,
    pl_todate datetime NULL
)
GO

CREATE TABLE pricelevel_detail (
    pld_seqno int NOT NULL,
    pld_prodcode int NOT NULL,
    pld_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    pld_salrate decimal(18, 4) NOT NULL DEFAULT 0,
    pld_ptr decimal(18, 4) NOT NULL DEFAULT 0,
    pld_discpercent decimal(18, 4) NOT NULL DEFAULT 0,
    pld_dntcdis int NOT NULL DEFAULT 0
)
GO

-- A product's rate in price level @seqno (0: any level) on @billdate, for its MRP (@mrp 0: any).
CREATE PROCEDURE GetProductRate
    @productcode int,
    @mrp decimal(18, 4),
    @billdate datetime,
    @seqno int,
    @CompanyCode int
AS
BEGIN
    SELECT TOP 1 d.pld_salrate, d.pld_ptr, d.pld_discpercent, d.pld_dntcdis AS pld_dntCDis
    FROM pricelevel_detail d
    INNER JOIN pricelevel_header h ON h.pl_seqno = d.pld_seqno
    WHERE d.pld_prodcode = @productcode AND (@seqno = 0 OR d.pld_seqno = @seqno)
      AND (@mrp = 0 OR d.pld_mrp = 0 OR d.pld_mrp = @mrp)
      AND h.pl_companyid IN (0, @CompanyCode)
      AND (h.pl_fromdate IS NULL OR h.pl_fromdate <= @billdate) AND (h.pl_todate IS NULL OR h.pl_todate >= @billdate)
    ORDER BY d.pld_mrp DESC
END
GO

-- Rates by quantity: from qrr_fromqty on, a product sells at qrr_rate with qrr_dispre % off (for one
-- customer, or 0 for every customer).
CREATE TABLE qty_range_rate (
    qrr_prodcode int NOT NULL,
    qrr_companyid int NOT NULL DEFAULT 0,
    qrr_custcode int NOT NULL DEFAULT 0,
    qrr_fromqty decimal(18, 3) NOT NULL DEFAULT 0,
    qrr_toqty decimal(18, 3) NOT NULL DEFAULT 0,
    qrr_rate decimal(18, 4) NOT NULL DEFAULT 0,
    qrr_dispre decimal(18, 4) NOT NULL DEFAULT 0
)
GO

CREATE PROCEDURE GetQtyRaneRate
    @productcode int,
    @Qty decimal(18, 3),
    @CompanyCode int,
    @CustCode int
AS
BEGIN
    SELECT TOP 1 qrr_rate AS QRR_Rate, qrr_dispre AS QRR_DisPre
    FROM qty_range_rate
    WHERE qrr_prodcode = @productcode AND qrr_companyid IN (0, @CompanyCode) AND qrr_custcode IN (0, @CustCode)
      AND @Qty >= qrr_fromqty AND (qrr_toqty = 0 OR @Qty <= qrr_toqty)
    ORDER BY qrr_custcode DESC, qrr_fromqty DESC
END
GO

-- Discount by margin: a batch whose retail margin is at least rd_frommargin gets rd_discount % off.
CREATE TABLE margin_discount (
    rd_companyid int NOT NULL DEFAULT 0,
    rd_custcode int NOT NULL DEFAULT 0,
    rd_frommargin decimal(18, 4) NOT NULL DEFAULT 0,
    rd_tomargin decimal(18, 4) NOT NULL DEFAULT 0,
    rd_discount decimal(18, 4) NOT NULL DEFAULT 0
)
GO

CREATE PROCEDURE GetMarginDiscount
    @productcode int,
    @BatchID int,
    @CompanyCode int,
    @CustCode int
AS
BEGIN
    SELECT TOP 1 m.rd_discount AS Rd_Discount
    FROM batch_master b
    INNER JOIN margin_discount m ON b.bat_retail_margin >= m.rd_frommargin AND (m.rd_tomargin = 0 OR b.bat_retail_margin <= m.rd_tomargin)
    WHERE b.bat_batchid = @BatchID AND b.bat_prodcode = @productcode AND m.rd_companyid IN (0, @CompanyCode) AND m.rd_custcode IN (0, @CustCode)
    ORDER BY m.rd_custcode DESC, m.rd_frommargin DESC
END
GO

-- Quotations given to customers (the sales grid can take a line's rate from the latest one).
CREATE TABLE quotation_header (
    qh_seqno bigint NOT NULL PRIMARY KEY,
    qh_companyid int NOT NULL DEFAULT 0,
    qh_customercode int NOT NULL DEFAULT 0,
    qh_billdate datetime NULL
)
GO

CREATE TABLE quotation_detail (
    qd_seqno bigint NOT NULL,
    qd_sno int NOT NULL,
    qd_product_code int NOT NULL,
    qd_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    qd_rate decimal(18, 4) NOT NULL DEFAULT 0,
    qd_billdate datetime NULL
)
GO

CREATE TABLE barcode_setting (
    bcs_id int NOT NULL PRIMARY KEY,
    bcs_name varchar(100) NOT NULL DEFAULT '',
    bcs_script varchar(max) NULL
)
GO

-- Units a product is bought or sold in (unit_baseunit: how many base units one holds).
CREATE TABLE unit_master (
    unit_code int NOT NULL PRIMARY KEY,
    unit_name varchar(50) NOT NULL DEFAULT '',
    unit_baseunit decimal(18, 4) NOT NULL DEFAULT 1
)
GO

CREATE TABLE packing_master (
    pm_code int NOT NULL PRIMARY KEY,
    pm_name varchar(50) NOT NULL DEFAULT ''
)
GO

-- Per-company details of a product: prdd_type 2 = matrix item (prdd_matrixcode: its matrix group),
-- 3 = service; margins, units, rate edit and new-item flags.
CREATE TABLE product_detail (
    prdd_prodcode int NOT NULL,
    prdd_companyid int NOT NULL DEFAULT 0,
    prdd_type int NOT NULL DEFAULT 1,
    prdd_serviceledgercode int NOT NULL DEFAULT 0,
    prdd_isassemble int NOT NULL DEFAULT 0,
    prdd_purchaseunit int NOT NULL DEFAULT 0,
    prdd_salesunit int NOT NULL DEFAULT 0,
    prdd_minmargin decimal(18, 4) NOT NULL DEFAULT 0,
    prdd_retail_margin decimal(18, 4) NOT NULL DEFAULT 0,
    prdd_wholesale_margin decimal(18, 4) NOT NULL DEFAULT 0,
    prdd_newitem int NOT NULL DEFAULT 0,
    prdd_allowrateedit bit NOT NULL DEFAULT 1,
    prdd_dncashdis int NOT NULL DEFAULT 0,
    prdd_matrixcode int NOT NULL DEFAULT 0
)
GO

-- Products: product_master is shared (tools.sql, weborder.sql); the grid also reads these columns.
IF OBJECT_ID('product_master') IS NULL
CREATE TABLE product_master (
    prod_code int NOT NULL PRIMARY KEY,
    prod_name varchar(200) NULL,
    prod_mfrcode int NOT NULL DEFAULT 0
)
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_hsncode') ALTER TABLE product_master ADD prod_hsncode int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_mustmrp') ALTER TABLE product_master ADD prod_mustmrp int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_mustexpiry') ALTER TABLE product_master ADD prod_mustexpiry int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowpurdisc') ALTER TABLE product_master ADD prod_allowpurdisc int NOT NULL DEFAULT 1
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_serial') ALTER TABLE product_master ADD prod_serial int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_weighingscales') ALTER TABLE product_master ADD prod_weighingscales int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_isfssai') ALTER TABLE product_master ADD prod_isfssai bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_isnrx') ALTER TABLE product_master ADD prod_isnrx bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_dpco') ALTER TABLE product_master ADD prod_dpco int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_bulkitemcode') ALTER TABLE product_master ADD prod_bulkitemcode int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_bulkstkaff') ALTER TABLE product_master ADD prod_bulkstkaff int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_rackid') ALTER TABLE product_master ADD prod_rackid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_bcs_id') ALTER TABLE product_master ADD prod_bcs_id int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_godownid') ALTER TABLE product_master ADD prod_godownid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_packingcode') ALTER TABLE product_master ADD prod_packingcode int NOT NULL DEFAULT 0
GO

-- Manufacturers (mfr_master is shared): whether their products may be billed, taken back on expiry or
-- reclaimed.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_allowbill') ALTER TABLE mfr_master ADD mfr_allowbill bit NOT NULL DEFAULT 1
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_allowexpiryrtn') ALTER TABLE mfr_master ADD mfr_allowexpiryrtn bit NOT NULL DEFAULT 1
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_allowreclaim') ALTER TABLE mfr_master ADD mfr_allowreclaim bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('Rack_Master') AND name = 'rack_allowbill') ALTER TABLE Rack_Master ADD rack_allowbill bit NOT NULL DEFAULT 1
GO


-- The batches (of company @companyid and the shared ones; 0: every company) with what the grids' batch
-- pick lists show beside them: sales tax (tax_code, tax_description, tax_type), purchase tax (ptax,
-- ptaxdesc, pttaxtype), manufacturer and marketer short names, stock and the godown.
CREATE FUNCTION dbo.FN_BatchMaster (@companyid int)
RETURNS TABLE
AS
RETURN (
    SELECT b.*, isnull(s.tax_code, 0) AS tax_code, isnull(s.tax_description, '') AS tax_description, isnull(s.tax_type, 0) AS tax_type,
           isnull(p.tax_code, 0) AS ptax, isnull(p.tax_description, '') AS ptaxdesc, isnull(p.tax_type, 0) AS pttaxtype,
           isnull(m.mfr_shortname, '') AS MFR, isnull(k.mfr_shortname, '') AS market, b.bat_qty + b.bat_fqty AS Stock,
           isnull(g.godown_name, '') AS Godown_Name, isnull(g.godown_allowbilling, 1) AS Godown_allowbilling
    FROM batch_master b
    LEFT JOIN tax_master s ON s.tax_code = b.bat_saltax
    LEFT JOIN tax_master p ON p.tax_code = b.bat_purtax
    LEFT JOIN mfr_master m ON m.mfr_code = b.bat_mfrcode
    LEFT JOIN mfr_master k ON k.mfr_code = b.bat_marketcode
    LEFT JOIN godown_master g ON g.godown_code = b.bat_godownid
    WHERE @companyid = 0 OR b.bat_companyid IN (0, @companyid)
)
GO

-- A product (of one of the companies in @companyCode, a comma list, or a shared one) as the grids fill a
-- line from it: its master and per-company details, category, manufacturer, rack, taxes, HSN code, units
-- and packing, and its stock in those companies (Currentstock, DueQty, blockedQty, BlockedBatch: inactive
-- batches with stock).
CREATE PROCEDURE getProductData
    @ProductCode int,
    @companyCode varchar(500) = ''
AS
BEGIN
    SELECT p.prod_code, p.prod_code AS Prod_code, p.prod_name, p.prod_pack, p.prod_boxpack, p.prod_baseunit, p.prod_boxunit AS Prod_BoxUnit,
           p.prod_caseunit AS Prod_Caseunit, p.prod_companyid AS Prod_CompanyID, p.prod_drugname, p.prod_rackno, p.prod_rackid AS Prod_RackID,
           p.prod_rackno AS Prod_RackNo, p.prod_catcode, p.prod_mfrcode, p.prod_mfrshortname AS Prod_MfrShortName, p.prod_uom AS Prod_UOM,
           p.prod_weightperunit AS Prod_WeightPerUnit, p.prod_eancode AS Prod_EANCODE, p.prod_hsncode AS Prod_HSNCode,
           p.prod_mustmrp AS Prod_MustMRP, p.prod_mustexpiry AS Prod_MustExpiry, p.prod_allowpurdisc AS Prod_AllowPurDisc,
           p.prod_serial AS Prod_Serial, p.prod_weighingscales AS Prod_Weighingscales, p.prod_isfssai AS Prod_IsFssai, p.prod_isnrx AS Prod_IsNRX,
           p.prod_dpco AS Prod_Dpco, p.prod_bulkitemcode AS Prod_BulkItemCode, p.prod_bulkstkaff AS Prod_BulkStkAff,
           p.prod_allownegativestock AS Prod_AllowNegativeStock, p.prod_allowanydisc, p.prod_salesdisc AS Prod_SalesDisc,
           p.prod_minbillqty AS Prod_MinBillQty, p.prod_maxbillqty AS Prod_MaxBillQty, isnull(p.prod_increaserateperc, 0) AS prod_IncreaseRatePerc,
           p.prod_scheduletype AS IsSchduled, p.prod_godownid AS Godownid, p.prod_allowsales, p.prod_allowpur, p.prod_allowsalrtn,
           p.prod_recent_salrate AS PROD_Recent_salrate, p.prod_recent_purrate AS PROD_Recent_purrate, p.prod_recent_mrp AS prod_recent_MRP,
           p.prod_recent_costrate AS Prod_Recent_CostRate, p.prod_recent_ptr AS Prod_Recent_PTR, p.prod_recent_pts AS Prod_recent_PTS,
           p.prod_recent_purtax AS Prod_recent_PurTax, p.prod_recent_saltax AS Prod_recent_SalTax,
           isnull(pt.tax_description, '') AS tax_description, isnull(pt.tax_type, 0) AS Ptaxtype,
           isnull(st.tax_description, '') AS SalTax, isnull(st.tax_type, 0) AS staxtype, isnull(v.vcm_code, '') AS vcm_Code,
           isnull(c.pcat_discount, 0) AS PCat_Discount, isnull(c.pcat_allowexpirydays, 0) AS Pcat_AllowExpiryDays,
           isnull(m.mfr_allowbill, 1) AS Mfr_AllowBill, isnull(m.mfr_allowexpiryrtn, 1) AS Mfr_AllowExpiryRtn, isnull(m.mfr_allowreclaim, 0) AS Mfr_AllowReclaim,
           isnull(r.rack_allowbill, 1) AS Rack_AllowBill,
           isnull(d.prdd_type, 1) AS Prdd_Type, isnull(d.prdd_serviceledgercode, 0) AS Prdd_ServiceLedgerCode, isnull(d.prdd_isassemble, 0) AS Prdd_Isassemble,
           isnull(d.prdd_purchaseunit, 0) AS Prdd_PurchaseUnit, isnull(d.prdd_salesunit, 0) AS Prdd_SalesUnit,
           isnull(pu.unit_name, '') AS PurchaseUnit, isnull(pu.unit_baseunit, 1) AS PurchaseUnitBase,
           isnull(su.unit_name, '') AS SalesUnit, isnull(su.unit_baseunit, 1) AS SalesUnitBase,
           isnull(d.prdd_minmargin, 0) AS Prdd_MinMargin, isnull(d.prdd_retail_margin, 0) AS Prdd_Retail_Margin,
           isnull(d.prdd_wholesale_margin, 0) AS Prdd_WholeSale_Margin, isnull(d.prdd_newitem, 0) AS Prdd_NewItem,
           isnull(d.prdd_allowrateedit, 1) AS Prdd_AllowRateEdit, isnull(d.prdd_dncashdis, 0) AS prdd_dncashdis, isnull(d.prdd_matrixcode, 0) AS Prdd_MatrixCode,
           p.prod_packingcode AS packingcode, isnull(pk.pm_name, p.prod_pack) AS packing,
           isnull((SELECT sum(b.bat_qty + b.bat_fqty) FROM batch_master b WHERE b.bat_prodcode = p.prod_code
                   AND (@companyCode = '' OR b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)), 0) AS Currentstock,
           isnull((SELECT sum(b.bat_dueqty) FROM batch_master b WHERE b.bat_prodcode = p.prod_code
                   AND (@companyCode = '' OR b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)), 0) AS DueQty,
           isnull((SELECT sum(b.bat_blockedqty) FROM batch_master b WHERE b.bat_prodcode = p.prod_code
                   AND (@companyCode = '' OR b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)), 0) AS blockedQty,
           (SELECT count(*) FROM batch_master b WHERE b.bat_prodcode = p.prod_code AND b.bat_allowsales = 0 AND b.bat_qty + b.bat_fqty > 0
                   AND (@companyCode = '' OR b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)) AS BlockedBatch
    FROM product_master p
    LEFT JOIN product_detail d ON d.prdd_prodcode = p.prod_code AND d.prdd_companyid = p.prod_companyid
    LEFT JOIN prod_category c ON c.pcat_code = p.prod_catcode
    LEFT JOIN mfr_master m ON m.mfr_code = p.prod_mfrcode
    LEFT JOIN Rack_Master r ON r.rack_id = p.prod_rackid
    LEFT JOIN tax_master pt ON pt.tax_code = p.prod_recent_purtax
    LEFT JOIN tax_master st ON st.tax_code = p.prod_recent_saltax
    LEFT JOIN vatcommodity_master v ON v.vcm_id = p.prod_hsncode
    LEFT JOIN unit_master pu ON pu.unit_code = d.prdd_purchaseunit
    LEFT JOIN unit_master su ON su.unit_code = d.prdd_salesunit
    LEFT JOIN packing_master pk ON pk.pm_code = p.prod_packingcode
    WHERE p.prod_code = @ProductCode
      AND (@companyCode = '' OR p.prod_companyid = 0 OR charindex(',' + cast(p.prod_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)
END
GO

-- A batch with its product, as the batch window edits it.
CREATE PROCEDURE getBatchDetails
    @batchid int
AS
BEGIN
    SELECT b.*, p.prod_code AS Prod_code, p.prod_name AS Prod_Name
    FROM batch_master b
    INNER JOIN product_master p ON p.prod_code = b.bat_prodcode
    WHERE b.bat_batchid = @batchid
END
GO

-- The batches of a product (of one company) as the stock adjustment window lists them to edit.
CREATE PROCEDURE getProductDataForStockUpdate
    @ProductCode int,
    @companyid int
AS
BEGIN
    SELECT row_number() OVER (ORDER BY b.bat_batchid) AS Sno, b.bat_batchid AS BatchCode, b.bat_batchno AS Batch,
           CASE WHEN b.bat_expiry IS NULL THEN '' ELSE right(convert(varchar(10), b.bat_expiry, 103), 7) END AS Expiry,
           b.bat_baseunit AS BaseUnit, cast(b.bat_qty AS varchar(20)) AS Qty, cast(b.bat_fqty AS varchar(20)) AS Free,
           b.bat_mrp AS MRPRate, b.bat_salerate AS Rate, b.bat_purrate AS PRate,
           b.bat_purtax AS TaxCode, isnull(pt.tax_description, '') AS Tax, b.bat_saltax AS STaxCode, isnull(st.tax_description, '') AS STax,
           p.prod_code AS ProductCode, p.prod_mustmrp AS Prod_MustMRP
    FROM batch_master b
    INNER JOIN product_master p ON p.prod_code = b.bat_prodcode
    LEFT JOIN tax_master pt ON pt.tax_code = b.bat_purtax
    LEFT JOIN tax_master st ON st.tax_code = b.bat_saltax
    WHERE b.bat_prodcode = @ProductCode AND b.bat_companyid IN (0, @companyid)
    ORDER BY b.bat_batchid
END
GO

-- A batch's rates and stock (base unit rates: the grid multiplies them by the line's unit).
CREATE PROCEDURE GetCurrentBaseUnitRate
    @companyCode varchar(500),
    @ProductCode int,
    @Batchid int
AS
BEGIN
    SELECT b.bat_salerate / b.bat_baseunit AS SRate, b.bat_purrate / b.bat_baseunit AS PRate, b.bat_costrate / b.bat_baseunit AS CostRate,
           b.bat_actualcostrate / b.bat_baseunit AS ActualCostRate, b.bat_mrp / b.bat_baseunit AS MRPRate,
           b.bat_ptr / b.bat_baseunit AS PTR, b.bat_pts / b.bat_baseunit AS PTS
    FROM batch_master b
    WHERE b.bat_batchid = @Batchid AND b.bat_prodcode = @ProductCode AND b.bat_baseunit <> 0
      AND (b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyCode + ',') > 0)
END
GO

-- The batches a sale can take a product's stock from, oldest expiry first (@MFRCODE '0': any
-- manufacturer, else a comma list), with the columns of the batch pick list.
CREATE PROCEDURE getProdBatchInfo
    @ProdId int,
    @MFRCODE varchar(500),
    @companyid varchar(500),
    @ConfigCmpId int
AS
BEGIN
    SELECT b.*
    FROM dbo.FN_BatchMaster(0) b
    WHERE b.bat_prodcode = @ProdId AND b.bat_allowsales = 1 AND b.bat_qty + b.bat_fqty > 0
      AND (b.bat_companyid = 0 OR charindex(',' + cast(b.bat_companyid AS varchar(10)) + ',', ',' + @companyid + ',') > 0)
      AND (@MFRCODE = '0' OR charindex(',' + cast(b.bat_mfrcode AS varchar(10)) + ',', ',' + @MFRCODE + ',') > 0)
    ORDER BY b.bat_expiry, b.bat_batchid
END
GO

-- The margins a batch was priced at (@equal 1: this batch; 0: the product's latest other batch).
CREATE PROCEDURE GetProductMargin
    @ProductCode int,
    @BatchId int,
    @equal varchar(1)
AS
BEGIN
    SELECT TOP 1 bat_retail_margin AS Bat_Retail_Margin, bat_wholesale_margin AS Bat_WholeSale_Margin
    FROM batch_master
    WHERE bat_prodcode = @ProductCode AND ((@equal = '1' AND bat_batchid = @BatchId) OR (@equal <> '1' AND bat_batchid <> @BatchId))
    ORDER BY bat_batchid DESC
END
GO

-- A product's weight per unit (for weighed and bulk items).
CREATE FUNCTION dbo.GetProductWeightUnit (@prodcode int, @unit int)
RETURNS decimal(18, 4)
AS
BEGIN
    RETURN (SELECT isnull(prod_weightperunit, 0) FROM product_master WHERE prod_code = @prodcode)
END
GO

-- The percentage a rate is above a cost (NULL without a cost).
CREATE FUNCTION dbo.Fn_GetSaleRatetoIncPer (@rate decimal(18, 4), @cost decimal(18, 4))
RETURNS decimal(18, 4)
AS
BEGIN
    RETURN (CASE WHEN @cost > 0 THEN (@rate - @cost) * 100 / @cost ELSE NULL END)
END
GO

-- The increase % a customer's latest sale of a product was billed at.
CREATE PROCEDURE getRecentIncRatePerc
    @CompanyCode int,
    @Tranyear varchar(10),
    @CustCode int,
    @productcode int
AS
BEGIN
    SELECT TOP 1 sd_increaseRatePerc AS sd_IncreaseRatePerc
    FROM sales_detail
    WHERE sd_companyid = @CompanyCode AND sd_custcode = @CustCode AND sd_product_code = @productcode
    ORDER BY sd_billdate DESC, sd_seqno DESC
END
GO

-- Kits: what one piece of an assembled product takes of each component (ReasonCode 1: a component that
-- takes stock).
CREATE TABLE product_kit (
    pk_prodcode int NOT NULL,
    pk_kitcode int NOT NULL,
    pk_qty decimal(18, 3) NOT NULL DEFAULT 1,
    pk_stkaffect int NOT NULL DEFAULT 1
)
GO

CREATE PROCEDURE GetProductkitforSales
    @Prodcode int
AS
BEGIN
    SELECT k.pk_kitcode AS ProductCode, p.prod_name AS ProductName, k.pk_qty AS Qty, k.pk_stkaffect AS ReasonCode,
           isnull(d.prdd_isassemble, 0) AS Iskit
    FROM product_kit k
    LEFT JOIN product_master p ON p.prod_code = k.pk_kitcode
    LEFT JOIN product_detail d ON d.prdd_prodcode = k.pk_kitcode AND d.prdd_companyid = p.prod_companyid
    WHERE k.pk_prodcode = @Prodcode
END
GO

-- What the product has been billed (qty + free) in the period of the SalesMaxQty setting ("Day": the bill
-- date, else its month), to a customer and by a rep (0: any), other than bill @Seqno.
CREATE PROCEDURE GetMonthSalesQty
    @ProductCode int,
    @customerCode int,
    @BillDate datetime,
    @Seqno varchar(20),
    @TranYear varchar(10),
    @companycode int,
    @Tranid int,
    @RepCode int,
    @SalQty varchar(50) OUTPUT
AS
BEGIN
    DECLARE @period varchar(10)
    SELECT @period = conf_value FROM configuration WHERE conf_name = 'SalesMaxQty' AND conf_company_id = @companycode
    SELECT @SalQty = cast(isnull(sum(d.sd_qty + d.sd_free), 0) AS varchar(50))
    FROM sales_detail d
    INNER JOIN sales_header h ON h.sh_seqno = d.sd_seqno AND h.sh_companyid = d.sd_companyid AND h.sh_tranyear = d.sd_tranyear
    WHERE d.sd_companyid = @companycode AND d.sd_tranyear = @TranYear AND d.sd_product_code = @ProductCode
      AND cast(d.sd_seqno AS varchar(20)) <> isnull(@Seqno, '')
      AND (@customerCode = 0 OR h.sh_custcode = @customerCode) AND (@RepCode = 0 OR h.sh_repcode = @RepCode)
      AND ((isnull(@period, '') = 'Day' AND datediff(day, h.sh_billdate, @BillDate) = 0)
           OR (isnull(@period, '') <> 'Day' AND datediff(month, h.sh_billdate, @BillDate) = 0))
END
GO

-- A customer's sales returns as a percentage of the sales billed to him this year, the return being
-- entered (@CurrentRtnValue) included.
CREATE PROCEDURE GetSRpercentage
    @CustomerCode int,
    @companycode int,
    @Tranyear varchar(10),
    @CurrentRtnValue decimal(18, 2),
    @TranID int
AS
BEGIN
    DECLARE @sales decimal(18, 2), @returns decimal(18, 2)
    SELECT @sales = isnull(sum(sh_billamount), 0) FROM sales_header WHERE sh_custcode = @CustomerCode AND sh_companyid = @companycode AND sh_tranyear = @Tranyear AND sh_billmode = 0
    SELECT @returns = isnull(sum(srh_amount), 0) FROM salesreturn_header WHERE srh_custcode = @CustomerCode AND srh_companyid = @companycode AND srh_tranyear = @Tranyear AND srh_billmode = 0
    SELECT CASE WHEN @sales > 0 THEN (@returns + @CurrentRtnValue) * 100 / @sales ELSE 100 END AS SRPercentage
END
GO

-- The sales lines of a customer (bill @InvNo, or bills between the dates) a return can be made from.
CREATE PROCEDURE getSRAdjSalesDetail
    @InvNo varchar(50),
    @companycode int,
    @tranyear varchar(10),
    @fromdate datetime,
    @todate datetime,
    @CustCode int
AS
BEGIN
    SELECT d.sd_product_code, isnull(d.sd_product_name, p.prod_name) AS Prod_name, h.sh_billno AS BillNo,
           convert(varchar(10), h.sh_billdate, 103) AS Billdate, d.sd_bat_batchno AS Batch, d.sd_bat_expiry AS Bat_Expiry, d.sd_bat_mrp AS Bat_MRP,
           d.sd_rate, isnull(t.tax_description, '') AS tax_description, 0 AS [Select],
           d.sd_qty AS Qty, d.sd_free AS Free, d.sd_schdisperc AS SchDiscount, d.sd_discountperc, d.sd_batchid, d.sd_taxcode
    FROM sales_detail d
    INNER JOIN sales_header h ON h.sh_seqno = d.sd_seqno AND h.sh_companyid = d.sd_companyid AND h.sh_tranyear = d.sd_tranyear
    LEFT JOIN product_master p ON p.prod_code = d.sd_product_code
    LEFT JOIN tax_master t ON t.tax_code = d.sd_taxcode
    WHERE h.sh_companyid = @companycode AND h.sh_tranyear = @tranyear AND h.sh_custcode = @CustCode AND h.sh_billmode = 0
      AND ((isnull(@InvNo, '') <> '' AND cast(h.sh_billno AS varchar(20)) = @InvNo)
           OR (isnull(@InvNo, '') = '' AND h.sh_billdate >= @fromdate AND h.sh_billdate < dateadd(day, 1, @todate)))
    ORDER BY h.sh_billdate, h.sh_billno, d.sd_sno
END
GO

-- The discounts the latest purchase of a batch was billed at (a purchase return takes them again).
CREATE PROCEDURE getPurRtnDisc
    @BatchNo varchar(50),
    @BatchId int,
    @Prodcode int,
    @companyid int,
    @Mode varchar(5)
AS
BEGIN
    SELECT TOP 1 pd_discountperc AS Pd_discountperc, pd_schdisperc AS pd_SchDisPerc, pd_cdiscperc AS Pd_cdiscperc
    FROM pur_detail
    WHERE pd_product_code = @Prodcode AND pd_companyid = @companyid AND (pd_batchid = @BatchId OR (@BatchId = 0 AND pd_bat_batchno = @BatchNo))
    ORDER BY pd_billdate DESC, pd_seqno DESC
END
GO

-- Offers by master (OfferBasedOn = Master): an offer (offmash_offid) gives offmasd_free for every
-- offmasd_qty bought, or a discount; a batch names its offer in bat_offerid.
CREATE TABLE OfferMaster_Hdr (
    offmash_offid int NOT NULL PRIMARY KEY,
    offmash_name varchar(100) NOT NULL DEFAULT '',
    offmash_active int NOT NULL DEFAULT 1,
    offmash_fromdate datetime NULL,
    offmash_todate datetime NULL
)
GO

CREATE TABLE OfferMaster_Dtl (
    offmasd_offid int NOT NULL,
    offmasd_sno int NOT NULL,
    offmasd_qty decimal(18, 3) NOT NULL DEFAULT 0,
    offmasd_free decimal(18, 3) NOT NULL DEFAULT 0,
    offmasd_discperc decimal(18, 4) NOT NULL DEFAULT 0,
    offmasd_discamt decimal(18, 2) NOT NULL DEFAULT 0
)
GO

-- The master offer of a product's batch (@OffBatchID 0: its latest batch with one).
CREATE PROCEDURE GetImportOfferMaster
    @off_prodCode int,
    @OffBatchID int
AS
BEGIN
    SELECT TOP 1 b.bat_offerid AS Bat_OfferID, h.offmash_name AS OffMasH_Name
    FROM batch_master b
    INNER JOIN OfferMaster_Hdr h ON h.offmash_offid = b.bat_offerid
    WHERE b.bat_prodcode = @off_prodCode AND (@OffBatchID = 0 OR b.bat_batchid = @OffBatchID) AND b.bat_offerid > 0
    ORDER BY b.bat_batchid DESC
END
GO

-- The offer text of a batch (first table, one row) and its master offer steps (second table), for the
-- sales grid when offers come from the master (@Expirycheck 1: only offers still running).
CREATE PROCEDURE GetOfferMaster
    @ProductCode int,
    @Batchid int,
    @Expirycheck varchar(1),
    @companyid int,
    @RoleID int,
    @ConfigCmpID int
AS
BEGIN
    SELECT isnull((SELECT h.offmash_name FROM batch_master b INNER JOIN OfferMaster_Hdr h ON h.offmash_offid = b.bat_offerid
                   WHERE b.bat_batchid = @Batchid), '') AS Offer
    SELECT d.offmasd_offid AS OffMasD_OffID, d.offmasd_sno AS OffMasD_Sno, d.offmasd_qty AS OffMasD_Qty, d.offmasd_free AS OffMasD_Free,
           d.offmasd_discperc AS OffMasD_DiscPerc, d.offmasd_discamt AS OffMasD_DiscAmt
    FROM batch_master b
    INNER JOIN OfferMaster_Hdr h ON h.offmash_offid = b.bat_offerid
    INNER JOIN OfferMaster_Dtl d ON d.offmasd_offid = h.offmash_offid
    WHERE b.bat_batchid = @Batchid AND b.bat_prodcode = @ProductCode AND h.offmash_active = 1
      AND (@Expirycheck <> '1' OR ((h.offmash_fromdate IS NULL OR h.offmash_fromdate <= getdate()) AND (h.offmash_todate IS NULL OR h.offmash_todate >= convert(date, getdate()))))
    ORDER BY d.offmasd_sno
END
GO

-- A batch's free stock (first table) and the running offers of the batch and of its product (second
-- table), for the sales grid.
CREATE PROCEDURE GetStockInfo
    @ProductCode int,
    @Batchid int,
    @Expirycheck varchar(1),
    @companyid int,
    @RoleID int,
    @ConfigCmpID int
AS
BEGIN
    SELECT isnull((SELECT bat_qty + bat_fqty - bat_blockedqty FROM batch_master WHERE bat_batchid = @Batchid), 0) AS freestock
    SELECT off_companyid, off_prodcode AS off_prodCode, off_batchid, off_basedon AS Off_Basedon, off_offer1qty, off_offer1fqty,
           off_offer1dis AS off_offer1Dis, off_offer1disamt AS off_offer1DisAmt, off_offer2qty, off_offer2fqty,
           off_offer2dis AS off_offer2Dis, off_offer2disamt AS off_offer2DisAmt
    FROM offer
    WHERE off_prodcode = @ProductCode AND off_active = 1 AND off_companyid IN (0, @companyid)
      AND ((off_basedon = 'B' AND off_batchid = @Batchid) OR off_basedon = 'P')
      AND (@Expirycheck <> '1' OR ((off_fromdt IS NULL OR off_fromdt <= getdate()) AND (off_todt IS NULL OR off_todt >= convert(date, getdate()))))
END
GO

-- The scheme a sales line earns from its batch's master offer for @Qty: OfferFree free pieces for the
-- OffElgQty bought (BillingQty: what is billed), or SchDiscPer % / SchAmt off.
CREATE PROCEDURE GetSalesOfferMaster
    @ProductCode int,
    @Batchid int,
    @Qty decimal(18, 3),
    @SalesRate decimal(18, 4),
    @companyid int,
    @RoleID int,
    @ConfigCmpID int
AS
BEGIN
    SELECT TOP 1 d.offmasd_qty AS OffElgQty, d.offmasd_free AS OffElgFree, @Qty AS BillingQty,
           floor(@Qty / d.offmasd_qty) * d.offmasd_free AS OfferFree, d.offmasd_discperc AS SchDiscPer,
           CASE WHEN d.offmasd_discamt > 0 THEN floor(@Qty / d.offmasd_qty) * d.offmasd_discamt ELSE 0 END AS SchAmt
    FROM batch_master b
    INNER JOIN OfferMaster_Hdr h ON h.offmash_offid = b.bat_offerid AND h.offmash_active = 1
    INNER JOIN OfferMaster_Dtl d ON d.offmasd_offid = h.offmash_offid
    WHERE b.bat_batchid = @Batchid AND b.bat_prodcode = @ProductCode AND d.offmasd_qty > 0 AND @Qty >= d.offmasd_qty
    ORDER BY d.offmasd_qty DESC
END
GO

-- The offer of a product (not of a batch) in a company.
CREATE PROCEDURE GetProductOffer
    @off_prodCode int,
    @Companyid int
AS
BEGIN
    SELECT off_companyid, off_prodcode AS off_prodCode, off_batchid, off_basedon AS Off_Basedon, off_active, off_fromdt AS off_Fromdt, off_todt,
           off_offer1qty, off_offer1fqty, off_offer1dis AS off_offer1Dis, off_offer1disamt AS off_offer1DisAmt,
           off_offer2qty, off_offer2fqty, off_offer2dis AS off_offer2Dis, off_offer2disamt AS off_offer2DisAmt
    FROM offer
    WHERE off_prodcode = @off_prodCode AND off_basedon = 'P' AND off_companyid IN (0, @Companyid)
END
GO

-- The grid's line as it passes it to the additional-data procedures (TransactionData.CreateDataTable:
-- one column per property, in declaration order).
CREATE TYPE transaction_data_type AS TABLE (
    AccountName varchar(500), ActRate decimal(18, 4), ActualCostRate decimal(18, 4), allowDpcoDisc int, AllowExpiryDays int,
    AllowNegativeStock bit, AllowRateEdit bit, AllowReclaim bit, Amount decimal(18, 4), Barcode varchar(500), BaseUnit int,
    Batch varchar(500), BatchCode int, BatchSerial varchar(500), BatchSerialID int, BilledQty decimal(18, 4),
    BoxPacking varchar(500), BoxUnit int, Bulkbatchid int, BulkItemCode int, BulkWeightunit decimal(18, 4), Caseunit int,
    CashDiscAmt decimal(18, 4), CashDiscPerc decimal(18, 4), CGSTPercentage decimal(18, 4), CompanyCode int,
    CompanyShortName varchar(500), CostRate decimal(18, 4), CurrentFreeStock decimal(18, 4), CurrentStock decimal(18, 4),
    DedutPerc decimal(18, 4), Discount decimal(18, 4), DiscountAmount decimal(18, 4), DntallowCashDisc int,
    DontAllowDiscount bit, DrugName varchar(500), DueQty varchar(500), EANCODE varchar(500), Editable int,
    Expenses decimal(18, 4), Expiry varchar(500), Free varchar(500), Freight decimal(18, 4), Godown varchar(500), GodownCode int,
    HSNCode varchar(500), HSNid int, IncreaseRatePerc decimal(18, 4), IsassembleProd int, IsDcItem int, IsNRXDrug bit,
    IsReadOnly bit, IsScheduleDrug int, lessQty varchar(500), ManualCostRate decimal(18, 4), Marketby varchar(500),
    MarketCode int, Matrixcode varchar(500), MatrixGroup int, MaxBillingQty varchar(500), MFR varchar(500), MfrCode int,
    MFRDate varchar(500), MinBillingQty varchar(500), MinMargin decimal(18, 4), MRPRate decimal(18, 4), MustExpiry bit,
    MustMRP bit, Offer varchar(500), OfferCode int, OfferName varchar(500), OfferNetRate varchar(500), oldRate decimal(18, 4),
    OrderDiscount decimal(18, 4), OrderNo varchar(500), OrderSeqno bigint, Packing varchar(500), PackingCode int,
    PRate decimal(18, 4), ProdCatCode int, ProdGodownID int, ProdMfrCode int, ProductCode int, ProductName varchar(500),
    Producttype int, ProdUOM varchar(500), ProdWeight varchar(500), ProfitPercent decimal(18, 4), ProfitValue decimal(18, 4),
    PTR decimal(18, 4), PTS decimal(18, 4), PurOfferName varchar(500), Qty varchar(500), QtyFrmFree decimal(18, 4),
    Rate decimal(18, 4), RateType varchar(500), Reason varchar(500), ReasonCode int, RefNo varchar(500), Remarks varchar(500),
    Removable int, RetailMargin decimal(18, 4), RowSerial int, SACCode varchar(500), SalDisPerc decimal(18, 4),
    SchDiscount decimal(18, 4), SchDiscountAmount decimal(18, 4), Seqno bigint, SerialProduct bit, ServiceLedgercode int,
    ShowColorIndicatorLevel int, Sno int, SRate decimal(18, 4), STax varchar(500), STaxCode int, StkAffBulkItem int,
    StkFreeQty varchar(500), StkQty varchar(500), StrHSN varchar(500), Tax varchar(500), TaxCode int,
    TaxPercentage decimal(18, 4), Taxtype int, TCSAmt decimal(18, 4), TCSPercentage decimal(18, 4), UnitBaseUnit decimal(18, 4),
    UnitCode int, UnitName varchar(500), Weighingscales bit, WholeSaleMargin decimal(18, 4), DecimalPlace int, TransactionId int
)
GO

-- Offer notes of a sales line: the sales offer of its batch (OfferName: "qty + free"), the offer the
-- batch came with from the supplier (PurOfferName) and the rate net of the line's free pieces.
CREATE PROCEDURE GetSalesBatchAddData
    @detailinfo transaction_data_type READONLY
AS
BEGIN
    SELECT isnull(b.bat_offerinfo, '') AS PurOfferName,
           cast(CASE WHEN cast(d.Qty AS decimal(18, 3)) + cast(d.Free AS decimal(18, 3)) > 0
                     THEN round(d.Rate * cast(d.Qty AS decimal(18, 3)) / (cast(d.Qty AS decimal(18, 3)) + cast(d.Free AS decimal(18, 3))), 2) ELSE d.Rate END AS varchar(50)) AS OfferNetRate,
           isnull((SELECT TOP 1 cast(o.off_offer1qty AS varchar(20)) + ' + ' + cast(o.off_offer1fqty AS varchar(20)) FROM offer o
                   WHERE o.off_prodcode = d.ProductCode AND o.off_active = 1 AND ((o.off_basedon = 'B' AND o.off_batchid = d.BatchCode) OR o.off_basedon = 'P')
                   ORDER BY o.off_basedon), '') AS OfferName
    FROM @detailinfo d
    LEFT JOIN batch_master b ON b.bat_batchid = d.BatchCode
END
GO

-- Offer notes of a purchase line: its own free pieces as an offer ("qty + free") and its rate net of them.
CREATE PROCEDURE GetPurcahseBatchAddData
    @detailinfo transaction_data_type READONLY
AS
BEGIN
    SELECT CASE WHEN cast(d.Free AS decimal(18, 3)) > 0 THEN d.Qty + ' + ' + d.Free ELSE '' END AS PurOfferName,
           cast(CASE WHEN cast(d.Qty AS decimal(18, 3)) + cast(d.Free AS decimal(18, 3)) > 0
                     THEN round(d.Rate * cast(d.Qty AS decimal(18, 3)) / (cast(d.Qty AS decimal(18, 3)) + cast(d.Free AS decimal(18, 3))), 2) ELSE d.Rate END AS varchar(50)) AS OfferNetRate
    FROM @detailinfo d
END
GO

-- Serial numbers of a batch, or of one stock line (@trantype PUR, PURDC, OPEN, STIW with its seqno and
-- line; '' for every serial of the batch).
CREATE PROCEDURE GetPurchaseSerial
    @CompanyCode int,
    @TranYear varchar(10),
    @batchid int,
    @Seqno varchar(20),
    @Sno varchar(20),
    @trantype varchar(10)
AS
BEGIN
    SELECT bts_serialid AS Bts_serialID, bts_serial AS Bts_serial, bts_seqno AS Bts_seqno, bts_batchid AS Bts_batchid
    FROM batch_serial
    WHERE (isnull(@trantype, '') = '' AND bts_batchid = @batchid)
       OR (isnull(@trantype, '') <> '' AND bts_trantype = @trantype AND cast(bts_seqno AS varchar(20)) = @Seqno AND cast(bts_sno AS varchar(20)) = @Sno
           AND bts_companyid = @CompanyCode AND bts_tranyear = @TranYear)
    ORDER BY bts_serialid
END
GO

CREATE TYPE batch_serial_type AS TABLE (
    Bts_batchid varchar(20),
    Bts_Serial varchar(100),
    Bts_Pcode varchar(20)
)
GO

-- Saves the serials of a batch edited in the detail view: Bts_Pcode carries the serial's id (0: a new
-- serial of the batch).
CREATE PROCEDURE UpdatebatchSerial
    @companycode int,
    @tranyear varchar(10),
    @PCode int,
    @Serialinfo batch_serial_type READONLY,
    @returnresult varchar(max) OUTPUT
AS
BEGIN
    UPDATE batch_serial SET bts_serial = (SELECT s.Bts_Serial FROM @Serialinfo s WHERE cast(s.Bts_Pcode AS int) = batch_serial.bts_serialid)
    WHERE bts_serialid IN (SELECT cast(Bts_Pcode AS int) FROM @Serialinfo WHERE cast(Bts_Pcode AS int) > 0)
    INSERT INTO batch_serial (bts_batchid, bts_prodcode, bts_serial, bts_companyid, bts_tranyear)
    SELECT cast(Bts_batchid AS int), @PCode, Bts_Serial, @companycode, @tranyear FROM @Serialinfo WHERE cast(Bts_Pcode AS int) = 0
    SET @returnresult = '1'
END
GO

-- Size / colour matrices: configurations (size, colour ...), the values of each (matrix_master) and the
-- groups of configurations a matrix product is entered by; product_matrix_map names a product's values.
CREATE TABLE matrix_configuration (
    mc_configid int NOT NULL PRIMARY KEY,
    mc_caption varchar(100) NOT NULL DEFAULT ''
)
GO

CREATE TABLE matrix_group (
    mg_groupid int NOT NULL,
    mg_mtx_configid int NOT NULL,
    mg_orderby int NOT NULL DEFAULT 0,
    mg_active int NOT NULL DEFAULT 1
)
GO

CREATE TABLE matrix_master (
    mm_code int NOT NULL PRIMARY KEY,
    mm_configid int NOT NULL,
    mm_caption varchar(100) NOT NULL DEFAULT ''
)
GO

CREATE TABLE product_matrix_map (
    pmm_prodcode int NOT NULL,
    pmm_companyid int NOT NULL DEFAULT 0,
    pmm_configid int NOT NULL,
    pmm_mmcode int NOT NULL
)
GO

-- The values of configuration @ConfigID mapped to a product, as one comma list.
CREATE PROCEDURE GetProductMatrixcode
    @CompanyCode int,
    @ProdCode int,
    @ConfigID int
AS
BEGIN
    SELECT stuff((SELECT ',' + cast(pmm_mmcode AS varchar(10)) FROM product_matrix_map
                  WHERE pmm_prodcode = @ProdCode AND pmm_configid = @ConfigID AND pmm_companyid IN (0, @CompanyCode)
                  ORDER BY pmm_mmcode FOR XML PATH('')), 1, 1, '') AS MM_Code
END
GO

-- The rows of a matrix product's entry: one per value of the grid configuration mapped to the product,
-- with the product's recent rates.
CREATE PROCEDURE GetProdMatrixProd
    @ProdCode int,
    @CompanyCode int,
    @ConfigID int
AS
BEGIN
    SELECT m.mm_code AS PackingCode, m.mm_caption AS Packing, 0 AS Qty, 0 AS Free, @ConfigID AS MatrixCode,
           p.prod_recent_purrate AS Rate, p.prod_recent_salrate AS SRate, p.prod_recent_mrp AS MRPRate, 0 AS BatchId
    FROM product_matrix_map x
    INNER JOIN matrix_master m ON m.mm_code = x.pmm_mmcode
    INNER JOIN product_master p ON p.prod_code = x.pmm_prodcode
    WHERE x.pmm_prodcode = @ProdCode AND x.pmm_configid = @ConfigID AND x.pmm_companyid IN (0, @CompanyCode)
    ORDER BY m.mm_code
END
GO

-- The latest batch of a matrix item (its value code list).
CREATE PROCEDURE GetRecentMatrixData
    @Matrix varchar(100),
    @CompanyCode int
AS
BEGIN
    SELECT TOP 1 bat_batchid AS Bat_BatchId, bat_purrate AS Bat_PurRate, bat_salerate AS Bat_SaleRate, bat_mrp AS Bat_MRP
    FROM batch_master
    WHERE bat_matrix = @Matrix AND bat_companyid IN (0, @CompanyCode)
    ORDER BY bat_batchid DESC
END
GO

-- Selling-rate formulas: SRF_FNtype FN = a SQL function, PR = a procedure (SRF_FunctionName), given the
-- line values SRF_Paramater names.
CREATE TABLE srate_formula (
    srf_id int NOT NULL PRIMARY KEY,
    srf_name varchar(100) NOT NULL DEFAULT '',
    srf_shtname varchar(20) NOT NULL DEFAULT '',
    srf_functionname varchar(200) NOT NULL,
    srf_paramater varchar(500) NOT NULL DEFAULT '',
    srf_fntype varchar(5) NOT NULL DEFAULT 'FN',
    srf_active int NOT NULL DEFAULT 1
)
GO

-- Formula @Id (0: every formula).
CREATE PROCEDURE GetSRateformula
    @Id int
AS
BEGIN
    SELECT srf_id AS SRF_ID, srf_name AS SRF_Name, srf_shtname AS SRF_ShtName, srf_functionname AS SRF_FunctionName,
           srf_paramater AS SRF_Paramater, srf_fntype AS SRF_FNtype
    FROM srate_formula
    WHERE srf_active = 1 AND (@Id = 0 OR srf_id = @Id)
    ORDER BY srf_id
END
GO

-- E-invoice numbers given to other-income bills (an OINV line with one is not edited).
CREATE TABLE Expenses_Dtl (
    epd_seqno bigint NOT NULL,
    epd_companyid int NOT NULL,
    epd_tranyear varchar(10) NOT NULL,
    epd_mode int NOT NULL DEFAULT 1,
    epd_einvirn varchar(100) NULL
)
GO

-- Stored queries of the grids' pop-up lists (<<ProductCode>>, <<Companycode>> in the query are filled in).
CREATE TABLE TransactionsPopup (
    popupid int NOT NULL PRIMARY KEY,
    popupname varchar(100) NOT NULL DEFAULT '',
    popupquery varchar(max) NULL
)
GO
-- 120067: the batch list of the offer window (its columns: report 120068 in report_dtl, wpfreports.sql).
INSERT INTO TransactionsPopup (popupid, popupname, popupquery) VALUES (120067, 'Batch details',
'select bat_batchno, convert(varchar(10), bat_expiry, 103) AS bat_expiry, bat_mrp, bat_salerate, bat_purrate, bat_qty, bat_fqty, MFR from dbo.FN_BatchMaster(<<Companycode>>) where bat_prodcode = <<ProductCode>> order by bat_batchid desc')
GO

-- Ledgers whose balances were edited after a year was closed (an adjustment of such a ledger in another
-- year needs the balance-transfer right, menu 4206).
CREATE TABLE EditedLedgerList (
    companycode int NOT NULL,
    tranyear varchar(10) NOT NULL,
    ledgercode int NOT NULL
)
GO

-- Which menus (rights) each role has in each company.
IF OBJECT_ID('Role_menu_map') IS NULL
CREATE TABLE Role_menu_map (
    rmm_role_id int NOT NULL,
    rmm_menu_id int NOT NULL,
    rmm_companycode int NOT NULL DEFAULT 0
)
GO

-- The batch of the detail view's offer window with its product and godown.
CREATE PROCEDURE getBatchDtl
    @batchid int
AS
BEGIN
    SELECT b.bat_batchid, b.bat_salerate AS Bat_salerate, b.bat_purrate, b.bat_mrp AS bat_MRp, b.bat_qty, b.bat_dueqty AS Bat_Dueqty,
           b.bat_blockedqty AS Bat_blockedQty, b.bat_allowsales, b.bat_ptr AS Bat_PTR, b.bat_pts AS Bat_PTS, b.bat_saldisc AS Bat_Saldisc,
           b.bat_godownid AS Bat_Godownid, isnull(g.godown_name, '') AS Godown_Name, b.bat_offerid AS Bat_OfferID,
           isnull(h.offmash_name, 'None') AS OffMasH_Name, p.prod_mustmrp AS Prod_MustMRP
    FROM batch_master b
    INNER JOIN product_master p ON p.prod_code = b.bat_prodcode
    LEFT JOIN godown_master g ON g.godown_code = b.bat_godownid
    LEFT JOIN OfferMaster_Hdr h ON h.offmash_offid = b.bat_offerid
    WHERE b.bat_batchid = @batchid
END
GO

-- Godowns of a company and the shared ones (@GodownID 0: all of them).
CREATE PROCEDURE getGodownMast
    @GodownID int,
    @companyid int
AS
BEGIN
    SELECT godown_code AS Godown_Code, godown_name AS Godown_Name
    FROM godown_master
    WHERE godown_companyid IN (0, @companyid) AND (@GodownID = 0 OR godown_code = @GodownID)
    ORDER BY godown_code
END
GO

-- Saves a batch's rates, godown, sale permission, blocked stock and master offer (the detail view's offer
-- window); a rate change (@InsertOPening 1) is kept in batch_rate_history.
CREATE TABLE batch_rate_history (
    brh_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    brh_batchid int NOT NULL,
    brh_companyid int NOT NULL DEFAULT 0,
    brh_tranyear varchar(10) NOT NULL DEFAULT '',
    brh_mrp decimal(18, 4) NOT NULL DEFAULT 0,
    brh_salerate decimal(18, 4) NOT NULL DEFAULT 0,
    brh_purrate decimal(18, 4) NOT NULL DEFAULT 0,
    brh_ptr decimal(18, 4) NOT NULL DEFAULT 0,
    brh_pts decimal(18, 4) NOT NULL DEFAULT 0,
    brh_qty decimal(18, 3) NOT NULL DEFAULT 0,
    brh_userid int NOT NULL DEFAULT 0,
    brh_systemname varchar(100) NULL,
    brh_date datetime NULL DEFAULT getdate()
)
GO

CREATE PROCEDURE SaveProdRate
    @batchid int,
    @mrp decimal(18, 4),
    @Srate decimal(18, 4),
    @Prate decimal(18, 4),
    @allowsales bit,
    @godownid int,
    @PTR decimal(18, 4),
    @PTS decimal(18, 4),
    @SalDisc decimal(18, 4),
    @blockedQty decimal(18, 3),
    @tranyear varchar(10),
    @companycode int,
    @SystemName varchar(100),
    @Userid int,
    @InsertOPening varchar(1),
    @OfferID int
AS
BEGIN
    UPDATE batch_master SET bat_mrp = @mrp, bat_salerate = @Srate, bat_purrate = @Prate, bat_allowsales = @allowsales, bat_godownid = @godownid,
           bat_ptr = @PTR, bat_pts = @PTS, bat_saldisc = @SalDisc, bat_blockedqty = @blockedQty, bat_offerid = @OfferID
    WHERE bat_batchid = @batchid
    IF @InsertOPening = '1'
        INSERT INTO batch_rate_history (brh_batchid, brh_companyid, brh_tranyear, brh_mrp, brh_salerate, brh_purrate, brh_ptr, brh_pts, brh_qty, brh_userid, brh_systemname)
        SELECT bat_batchid, @companycode, @tranyear, @mrp, @Srate, @Prate, @PTR, @PTS, bat_qty, @Userid, @SystemName FROM batch_master WHERE bat_batchid = @batchid
END
GO

-- Audit of master changes: one row per changed field with its old and new value.
CREATE TYPE masters_audit_type AS TABLE (
    CompanyID varchar(20), MenuCode varchar(20), MasterCode varchar(50), Variables varchar(100), OldValue varchar(500),
    NewValue varchar(500), UserID varchar(20), systemName varchar(100), RefOldValue varchar(500), RefNewValue varchar(500),
    [Action] varchar(20), EntryFrom varchar(20)
)
GO

CREATE TABLE masters_audit_dtl (
    mad_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    mad_companyid int NOT NULL DEFAULT 0,
    mad_menucode varchar(20) NULL,
    mad_mastercode varchar(50) NULL,
    mad_variables varchar(100) NULL,
    mad_oldvalue varchar(500) NULL,
    mad_newvalue varchar(500) NULL,
    mad_userid int NOT NULL DEFAULT 0,
    mad_systemname varchar(100) NULL,
    mad_refoldvalue varchar(500) NULL,
    mad_refnewvalue varchar(500) NULL,
    mad_action varchar(20) NULL,
    mad_entryfrom varchar(20) NULL,
    mad_date datetime NULL DEFAULT getdate()
)
GO

CREATE PROCEDURE UpdateMastersauditDtl
    @TranDt masters_audit_type READONLY,
    @companyid int
AS
BEGIN
    INSERT INTO masters_audit_dtl (mad_companyid, mad_menucode, mad_mastercode, mad_variables, mad_oldvalue, mad_newvalue, mad_userid,
           mad_systemname, mad_refoldvalue, mad_refnewvalue, mad_action, mad_entryfrom)
    SELECT @companyid, MenuCode, MasterCode, Variables, OldValue, NewValue, cast(UserID AS int), systemName, RefOldValue, RefNewValue, [Action], EntryFrom
    FROM @TranDt
END
GO
