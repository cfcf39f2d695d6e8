-- Tally export add-on (023 Calleria.Tally): the Tally server setting, the company <-> Tally company mapping, the
-- log of what was posted to Tally and the abstract voucher type setting. company_master and financialyear_details
-- are in core.sql. The data procedures the export runs after loading its XML templates (get_tally_group,
-- get_tally_ledger, get_tally_voucherGroup, usp_tally_abstract_vouchergroup, get_tally_voucher,
-- get_tally_voucher_abstract, usp_tally_export_current_status, usp_tally_responce_log) are not here: without the
-- encrypted templates the export stops before them.

CREATE TABLE tally_server_setting (
    tss_server varchar(200) NULL,
    tss_port int NULL,
    tss_createddate datetime NULL
)
GO

-- The mapping screen reads the setting as it opens (an empty table stops it there): the screen's defaults.
INSERT INTO tally_server_setting (tss_server, tss_port, tss_createddate) VALUES ('localhost', 9000, getdate())
GO

CREATE TABLE tally_company_mapping (
    tcm_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    tcm_financial_year varchar(10) NOT NULL,
    tcm_cmp_id int NOT NULL,
    tcm_tally_company_name varchar(200) NOT NULL,
    tcm_tally_company_guid varchar(200) NOT NULL,
    tcm_createddate datetime NULL,
    CONSTRAINT uc_tcm_tally_company_name UNIQUE (tcm_tally_company_name),
    CONSTRAINT uc_tcm_tally_company_guid UNIQUE (tcm_tally_company_guid)
)
GO

CREATE TABLE tally_responce_log (
    trl_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    trl_tally_guid varchar(200) NULL,
    trl_type varchar(20) NULL,
    trl_table_pk_value varchar(200) NULL,
    trl_responce_data varchar(max) NULL,
    trl_responce_status bit NOT NULL DEFAULT 0,
    trl_responce_date datetime NULL,
    trl_companyid int NOT NULL DEFAULT 0,
    trl_financial_year varchar(10) NULL,
    trl_xml_data varchar(max) NULL,
    trl_transaction_date datetime NULL,
    trl_timestamp_value bigint NULL,
    trl_isabstract bit NOT NULL DEFAULT 0
)
GO

IF OBJECT_ID('vouchertype_master') IS NULL
CREATE TABLE vouchertype_master (
    vtm_prefix varchar(10) NOT NULL PRIMARY KEY,
    vtm_name varchar(100) NULL
)
GO

IF OBJECT_ID('voucher_detail') IS NULL
CREATE TABLE voucher_detail (
    vcd_companycode int NOT NULL,
    vcd_tranyear varchar(10) NOT NULL,
    vcd_vouchertype varchar(10) NOT NULL,
    vcd_voucherno bigint NOT NULL,
    vcd_voucherdt datetime NULL,
    vcd_ledgercode int NOT NULL DEFAULT 0,
    vcd_actype int NOT NULL DEFAULT 1,
    vcd_debit decimal(18, 2) NOT NULL DEFAULT 0,
    vcd_credit decimal(18, 2) NOT NULL DEFAULT 0,
    vcd_narration varchar(500) NULL
)
GO

-- Voucher types that go to Tally as one abstract (day-total) voucher instead of one voucher each.
CREATE TABLE tally_abstract_voucher_type_setting (
    tavts_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    tavts_vtm_prefix varchar(10) NOT NULL,
    tavts_active bit NOT NULL DEFAULT 0,
    tavts_modifed_date datetime NULL
)
GO

CREATE PROCEDURE usp_tally_voucher_type_abstract_list
AS
BEGIN
    SELECT s.tavts_id, s.tavts_vtm_prefix AS Prefix, isnull(v.vtm_name, '') AS [Voucher Type], s.tavts_active AS Active
    FROM tally_abstract_voucher_type_setting AS s LEFT JOIN vouchertype_master AS v ON v.vtm_prefix = s.tavts_vtm_prefix
    ORDER BY s.tavts_vtm_prefix;
END
GO

-- AccountVoucherDataFix: vouchers of the company and year whose debit and credit totals differ.
CREATE PROCEDURE usp_tally_voucher_discrepancy_list
    @company_name varchar(200),
    @financial_year varchar(10)
AS
BEGIN
    SELECT vd.vcd_vouchertype AS [Voucher Type], vd.vcd_voucherno AS [Voucher No], convert(varchar(10), min(vd.vcd_voucherdt), 103) AS [Voucher Date],
        sum(vd.vcd_debit) AS Debit, sum(vd.vcd_credit) AS Credit
    FROM voucher_detail AS vd INNER JOIN company_master AS cm ON cm.cmp_id = vd.vcd_companycode
    WHERE cm.cmp_name = @company_name AND vd.vcd_tranyear = @financial_year
    GROUP BY vd.vcd_vouchertype, vd.vcd_voucherno
    HAVING sum(vd.vcd_debit) <> sum(vd.vcd_credit)
    ORDER BY vd.vcd_vouchertype, vd.vcd_voucherno;
END
GO
