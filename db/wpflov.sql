-- The WPF pick list (025 LOVFiltering LovGrid, opened by 028's LOV windows): the settings it reads beside
-- the pick list's query (lov_hdr and lov_dtl stand in obsaren.sql; getLovQuery there returns them), its
-- footer columns, and the batch pick lists the entry grid names in its code.

-- lh_position: where the window opens (R right, C centre, L left, U where the user left it); lh_isprocedure
-- 1: lh_query is a procedure call (lh_procdefaultvalue: "<<KEY>>~value" pairs, comma separated, filled
-- in); lh_filtermode: S starts with, C contains; lh_gettoprecord: rows fetched at once (0: 100 until
-- searched); lh_footermode D: the footer shows lh_footerquery's rows for the selected row
-- (lh_footerfilterclm: the row's columns put into its <<column>> marks), C: the row's footer columns.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_position') ALTER TABLE lov_hdr ADD lh_position varchar(1) NOT NULL DEFAULT 'R'
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_procdefaultvalue') ALTER TABLE lov_hdr ADD lh_procdefaultvalue varchar(500) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_isprocedure') ALTER TABLE lov_hdr ADD lh_isprocedure int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_filtermode') ALTER TABLE lov_hdr ADD lh_filtermode varchar(1) NOT NULL DEFAULT 'S'
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_gettoprecord') ALTER TABLE lov_hdr ADD lh_gettoprecord int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_footermode') ALTER TABLE lov_hdr ADD lh_footermode varchar(1) NOT NULL DEFAULT 'C'
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_footerquery') ALTER TABLE lov_hdr ADD lh_footerquery varchar(max) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_footerfilterclm') ALTER TABLE lov_hdr ADD lh_footerfilterclm varchar(500) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_hdr') AND name = 'lh_footerheight') ALTER TABLE lov_hdr ADD lh_footerheight int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('lov_dtl') AND name = 'ld_column_format') ALTER TABLE lov_dtl ADD ld_column_format varchar(50) NOT NULL DEFAULT ''
GO

-- The columns of a pick list's footer query (footer mode D).
CREATE TABLE lov_footer_columns (
    lfc_sno int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    lfc_id varchar(100) NOT NULL,
    lfc_column_name varchar(200) NOT NULL,
    lfc_column_caption varchar(200) NULL,
    lfc_column_type varchar(50) NOT NULL DEFAULT 'string',
    lfc_column_width int NOT NULL DEFAULT 100,
    lfc_column_align varchar(20) NOT NULL DEFAULT 'left',
    lfc_column_order int NOT NULL DEFAULT 0,
    lfc_isvisible smallint NOT NULL DEFAULT 1
)
GO

-- The batches of a product the entry grid picks from (batch: every batch; StockonlyBatch: batches with
-- stock). The grid completes the query: " and bat_allowsales=1 Order by ...".
INSERT INTO lov_hdr (lh_id, lh_title, lh_query, lh_orderby, lh_uniqueclm) VALUES
('batch', 'Batch', '* from dbo.FN_BatchMaster(0) where bat_prodcode = <<PRODUCTCODE>> and bat_companyid in (0, <<COMPANYCODE>>) <<defaultcondition>>', 'bat_expiry', 'bat_batchid'),
('StockonlyBatch', 'Batch', '* from dbo.FN_BatchMaster(0) where bat_prodcode = <<PRODUCTCODE>> and bat_companyid in (0, <<COMPANYCODE>>) and bat_qty + bat_fqty > 0 <<defaultcondition>>', 'bat_expiry', 'bat_batchid')
GO
INSERT INTO lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_width, ld_column_type, ld_column_align, ld_column_order) VALUES
('batch', 'bat_batchno', 'Batch', 120, 'string', 'left', 1), ('batch', 'bat_expiry', 'Expiry', 70, 'monthyear', 'left', 2),
('batch', 'bat_mrp', 'MRP', 70, 'numeric', 'right', 3), ('batch', 'bat_salerate', 'Rate', 70, 'numeric', 'right', 4),
('batch', 'Stock', 'Stock', 70, 'numeric', 'right', 5),
('StockonlyBatch', 'bat_batchno', 'Batch', 120, 'string', 'left', 1), ('StockonlyBatch', 'bat_expiry', 'Expiry', 70, 'monthyear', 'left', 2),
('StockonlyBatch', 'bat_mrp', 'MRP', 70, 'numeric', 'right', 3), ('StockonlyBatch', 'bat_salerate', 'Rate', 70, 'numeric', 'right', 4),
('StockonlyBatch', 'Stock', 'Stock', 70, 'numeric', 'right', 5)
GO
