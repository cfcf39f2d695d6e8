-- Tally export add-on (023 Calleria.Tally): the Tally server setting, the company <-> Tally company mapping, the
-- log of what was posted to Tally and the abstract voucher type setting. company_master and financialyear_details
-- are in core.sql. Then the accounts the export sends (groups, ledgers, vouchers) and the export screen's data
-- procedures.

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
    vtm_name varchar(100) NULL,
    vtm_tally_vchtype varchar(50) NULL -- the Tally voucher type the vouchers go in as (Sales, Receipt, Journal ...)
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
    vcd_narration varchar(500) NULL,
    vcd_timestamp timestamp
)
GO

-- The company's account groups; gm_parentcode 0 is a primary group (Sundry Debtors, Sales Accounts ...).
CREATE TABLE group_master (
    gm_companyid int NOT NULL,
    gm_groupcode int NOT NULL,
    gm_groupname varchar(100) NOT NULL,
    gm_parentcode int NOT NULL DEFAULT 0,
    gm_createddate datetime NOT NULL DEFAULT getdate(),
    gm_timestamp timestamp,
    PRIMARY KEY (gm_companyid, gm_groupcode)
)
GO

-- The company's ledgers (vcd_ledgercode), each under a group; a ledger's opening balance is its lines of the year's
-- opening vouchers (type OP).
CREATE TABLE ledger_master (
    lm_companycode int NOT NULL,
    lm_ledgercode int NOT NULL,
    lm_ledgername varchar(200) NOT NULL,
    lm_groupcode int NOT NULL,
    lm_refcode varchar(50) NULL,
    lm_alternatecode varchar(50) NULL,
    lm_street varchar(200) NULL,
    lm_address varchar(500) NULL,
    lm_place varchar(100) NULL,
    lm_location varchar(100) NULL,
    lm_landmark varchar(100) NULL,
    lm_state varchar(100) NULL,
    lm_country varchar(100) NULL,
    lm_pin varchar(20) NULL,
    lm_email varchar(200) NULL,
    lm_mobile varchar(50) NULL,
    lm_createddate datetime NOT NULL DEFAULT getdate(),
    lm_timestamp timestamp,
    PRIMARY KEY (lm_companycode, lm_ledgercode)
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

-- The export screen (TallyDataTransfer) lists groups, ledgers and a month's vouchers with the outcome of their last
-- post to the open Tally company (tally_responce_log: key, status, reply, the XML sent) and its Tally status: New (never
-- posted), Failed, Success, or Modified (posted, changed since: its timestamp is not the one logged). The screen writes
-- those columns of the rows it reads, so the lists are built in table variables (plain columns, not expressions).
CREATE PROCEDURE get_tally_group
    @companyid int,
    @tally_guid varchar(200),
    @financial_year varchar(10)
AS
BEGIN
    DECLARE @group TABLE (gm_groupcode int, gm_parentcode int, tgm_group_name varchar(100), tgm_parent_group_name varchar(100),
        gm_trl_table_pk_value varchar(200), gm_tsdate datetime, gm_timestampvalue bigint, trl_responce_status varchar(20),
        trl_responce_date varchar(30), trl_responce_data varchar(max), trl_xml_data varchar(max), TallyStatus varchar(20));
    INSERT INTO @group
    SELECT g.gm_groupcode, g.gm_parentcode, g.gm_groupname, isnull(p.gm_groupname, g.gm_groupname), g.pk, g.gm_createddate, g.ts,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 1 THEN 'Success' ELSE 'Failed' END,
        convert(varchar(19), l.trl_responce_date, 120), l.trl_responce_data, l.trl_xml_data,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 0 THEN 'Failed' WHEN l.trl_timestamp_value = g.ts THEN 'Success' ELSE 'Modified' END
    FROM (SELECT *, 'GM-' + cast(gm_groupcode AS varchar(20)) AS pk, convert(bigint, gm_timestamp) AS ts FROM group_master WHERE gm_companyid = @companyid) AS g
    LEFT JOIN group_master AS p ON p.gm_companyid = g.gm_companyid AND p.gm_groupcode = g.gm_parentcode
    LEFT JOIN tally_responce_log AS l ON l.trl_type = 'group' AND l.trl_table_pk_value = g.pk AND l.trl_companyid = @companyid
        AND l.trl_financial_year = @financial_year AND l.trl_tally_guid = @tally_guid;
    SELECT * FROM @group ORDER BY gm_groupcode;
END
GO

-- The ledgers, with their group and its parent (tgm_*), the party details the screen shows, the opening balance of
-- the year (debit positive), the Tally status of the ledger and of its group ([Group Pending]). A new opening
-- voucher line makes a posted ledger Modified: its timestamp is the later of the ledger's and its opening lines'.
CREATE PROCEDURE get_tally_ledger
    @companyid int,
    @tally_guid varchar(200),
    @financial_year varchar(10)
AS
BEGIN
    DECLARE @ledger TABLE (lm_ledgercode int, lm_ledgername varchar(200), lm_groupcode int, tgm_group_name varchar(100),
        tgm_parent_group_name varchar(100), lm_openingbalance decimal(18, 2), lm_refcode varchar(50), cus_tinno varchar(50),
        lm_alternatecode varchar(50), lm_street varchar(200), lm_address varchar(500), lm_place varchar(100), lm_location varchar(100),
        lm_landmark varchar(100), lm_state varchar(100), lm_country varchar(100), lm_pin varchar(20), lm_email varchar(200),
        lm_mobile varchar(50), lm_trl_table_pk_value varchar(200), lm_tsDate datetime, lm_timestampvalue bigint,
        lm_trl_responce_status varchar(20), lm_trl_responce_date varchar(30), lm_trl_responce_data varchar(max), trl_xml_data varchar(max),
        TallyStatus varchar(20), grouptallystatus bit, [Group Pending] varchar(20));
    INSERT INTO @ledger
    SELECT m.lm_ledgercode, m.lm_ledgername, m.lm_groupcode, g.gm_groupname, isnull(p.gm_groupname, g.gm_groupname), isnull(op.balance, 0),
        m.lm_refcode, (SELECT max(cus_tinno) FROM customer_master WHERE cus_ledgercode = m.lm_ledgercode), m.lm_alternatecode, m.lm_street,
        m.lm_address, m.lm_place, m.lm_location, m.lm_landmark, m.lm_state, m.lm_country, m.lm_pin, m.lm_email, m.lm_mobile, m.pk,
        m.lm_createddate, m.ts,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 1 THEN 'Success' ELSE 'Failed' END,
        convert(varchar(19), l.trl_responce_date, 120), l.trl_responce_data, l.trl_xml_data,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 0 THEN 'Failed' WHEN l.trl_timestamp_value = m.ts THEN 'Success' ELSE 'Modified' END,
        isnull(gl.trl_responce_status, 0),
        CASE WHEN gl.trl_id IS NULL THEN 'New' WHEN gl.trl_responce_status = 1 THEN 'Success' ELSE 'Failed' END
    FROM (SELECT lm.*, 'LM-' + cast(lm.lm_ledgercode AS varchar(20)) AS pk,
            CASE WHEN o.ts > convert(bigint, lm.lm_timestamp) THEN o.ts ELSE convert(bigint, lm.lm_timestamp) END AS ts
          FROM ledger_master AS lm
          LEFT JOIN (SELECT vcd_ledgercode, max(convert(bigint, vcd_timestamp)) AS ts FROM voucher_detail
                     WHERE vcd_companycode = @companyid AND vcd_tranyear = @financial_year AND vcd_vouchertype = 'OP' GROUP BY vcd_ledgercode) AS o
            ON o.vcd_ledgercode = lm.lm_ledgercode
          WHERE lm.lm_companycode = @companyid) AS m
    INNER JOIN group_master AS g ON g.gm_companyid = m.lm_companycode AND g.gm_groupcode = m.lm_groupcode
    LEFT JOIN group_master AS p ON p.gm_companyid = g.gm_companyid AND p.gm_groupcode = g.gm_parentcode
    LEFT JOIN (SELECT vcd_ledgercode, sum(vcd_debit - vcd_credit) AS balance FROM voucher_detail
               WHERE vcd_companycode = @companyid AND vcd_tranyear = @financial_year AND vcd_vouchertype = 'OP' GROUP BY vcd_ledgercode) AS op
        ON op.vcd_ledgercode = m.lm_ledgercode
    LEFT JOIN tally_responce_log AS l ON l.trl_type = 'ledger' AND l.trl_table_pk_value = m.pk AND l.trl_companyid = @companyid
        AND l.trl_financial_year = @financial_year AND l.trl_tally_guid = @tally_guid
    LEFT JOIN tally_responce_log AS gl ON gl.trl_type = 'group' AND gl.trl_table_pk_value = 'GM-' + cast(g.gm_groupcode AS varchar(20))
        AND gl.trl_companyid = @companyid AND gl.trl_financial_year = @financial_year AND gl.trl_tally_guid = @tally_guid;
    SELECT * FROM @ledger ORDER BY lm_ledgername;
END
GO

-- The voucher rows the export screen lists, one shape for its vouchers and its abstracts.
CREATE TYPE uty_tally_voucher AS TABLE (companyid int, tranyear varchar(10), vcd_vouchertype varchar(10), vcd_voucherno bigint, vcd_voucherdt datetime,
    tallyvoucherdate varchar(8), vtm_type varchar(100), vtm_tally_vchtype varchar(50), Total decimal(18, 2), vcd_narration varchar(500),
    vcd_trl_table_pk_value varchar(200), vcd_timestampvalue bigint, isabstract bit, vcd_trl_responce_status varchar(20),
    vcd_trl_responce_date varchar(30), vcd_trl_responce_data varchar(max), trl_xml_data varchar(max), TallyStatus varchar(20));
GO

-- The month's vouchers (the screen's month menu: types other than OP, vcd_actype 1), one row a voucher (key
-- VD-<type>-<number>) with its Tally voucher type, date (tallyvoucherdate: Tally's yyyyMMdd), value and narration.
CREATE PROCEDURE get_tally_voucherGroup
    @month int,
    @year int,
    @companyid int,
    @tally_guid varchar(200),
    @financial_year varchar(10)
AS
BEGIN
    DECLARE @voucher uty_tally_voucher;
    INSERT INTO @voucher
    SELECT v.vcd_companycode, v.vcd_tranyear, v.vcd_vouchertype, v.vcd_voucherno, v.dt, convert(varchar(8), v.dt, 112), v.vtm_type,
        v.vtm_tally_vchtype, v.total, v.narration, v.pk, v.ts, 0,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 1 THEN 'Success' ELSE 'Failed' END,
        convert(varchar(19), l.trl_responce_date, 120), l.trl_responce_data, l.trl_xml_data,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 0 THEN 'Failed' WHEN l.trl_timestamp_value = v.ts THEN 'Success' ELSE 'Modified' END
    FROM (SELECT vd.vcd_companycode, vd.vcd_tranyear, vd.vcd_vouchertype, vd.vcd_voucherno, min(vd.vcd_voucherdt) AS dt,
            isnull(max(t.vtm_name), vd.vcd_vouchertype) AS vtm_type, max(t.vtm_tally_vchtype) AS vtm_tally_vchtype, sum(vd.vcd_debit) AS total,
            max(vd.vcd_narration) AS narration, 'VD-' + vd.vcd_vouchertype + '-' + cast(vd.vcd_voucherno AS varchar(20)) AS pk,
            max(convert(bigint, vd.vcd_timestamp)) AS ts
          FROM voucher_detail AS vd INNER JOIN vouchertype_master AS t ON t.vtm_prefix = vd.vcd_vouchertype AND t.vtm_prefix <> 'OP'
          WHERE vd.vcd_companycode = @companyid AND vd.vcd_tranyear = @financial_year AND vd.vcd_actype = 1
            AND month(vd.vcd_voucherdt) = @month AND year(vd.vcd_voucherdt) = @year
          GROUP BY vd.vcd_companycode, vd.vcd_tranyear, vd.vcd_vouchertype, vd.vcd_voucherno) AS v
    LEFT JOIN tally_responce_log AS l ON l.trl_type = 'voucher' AND l.trl_table_pk_value = v.pk AND l.trl_companyid = @companyid
        AND l.trl_financial_year = @financial_year AND l.trl_tally_guid = @tally_guid;
    SELECT * FROM @voucher ORDER BY vcd_voucherdt, vcd_vouchertype, vcd_voucherno;
END
GO

-- The month's vouchers of the types set to go to Tally as abstracts (tally_abstract_voucher_type_setting): one row
-- a type and day (key VD-<type>-<yyyy-MM-dd>, number yyyyMMdd), the same columns as get_tally_voucherGroup.
CREATE PROCEDURE usp_tally_abstract_vouchergroup
    @month int,
    @year int,
    @companyid int,
    @tally_guid varchar(200),
    @financial_year varchar(10)
AS
BEGIN
    DECLARE @voucher uty_tally_voucher;
    INSERT INTO @voucher
    SELECT v.vcd_companycode, v.vcd_tranyear, v.vcd_vouchertype, cast(convert(varchar(8), v.dt, 112) AS bigint), v.dt, convert(varchar(8), v.dt, 112),
        v.vtm_type, v.vtm_tally_vchtype, v.total, '', v.pk, v.ts, 1,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 1 THEN 'Success' ELSE 'Failed' END,
        convert(varchar(19), l.trl_responce_date, 120), l.trl_responce_data, l.trl_xml_data,
        CASE WHEN l.trl_id IS NULL THEN 'New' WHEN l.trl_responce_status = 0 THEN 'Failed' WHEN l.trl_timestamp_value = v.ts THEN 'Success' ELSE 'Modified' END
    FROM (SELECT vd.vcd_companycode, vd.vcd_tranyear, vd.vcd_vouchertype, min(vd.vcd_voucherdt) AS dt,
            isnull(max(t.vtm_name), vd.vcd_vouchertype) AS vtm_type, max(t.vtm_tally_vchtype) AS vtm_tally_vchtype, sum(vd.vcd_debit) AS total,
            'VD-' + vd.vcd_vouchertype + '-' + convert(varchar(10), vd.vcd_voucherdt, 120) AS pk, max(convert(bigint, vd.vcd_timestamp)) AS ts
          FROM voucher_detail AS vd INNER JOIN vouchertype_master AS t ON t.vtm_prefix = vd.vcd_vouchertype AND t.vtm_prefix <> 'OP'
          INNER JOIN tally_abstract_voucher_type_setting AS s ON s.tavts_vtm_prefix = vd.vcd_vouchertype AND s.tavts_active = 1
          WHERE vd.vcd_companycode = @companyid AND vd.vcd_tranyear = @financial_year AND vd.vcd_actype = 1
            AND month(vd.vcd_voucherdt) = @month AND year(vd.vcd_voucherdt) = @year
          GROUP BY vd.vcd_companycode, vd.vcd_tranyear, vd.vcd_vouchertype, convert(varchar(10), vd.vcd_voucherdt, 120)) AS v
    LEFT JOIN tally_responce_log AS l ON l.trl_type = 'voucher' AND l.trl_table_pk_value = v.pk AND l.trl_companyid = @companyid
        AND l.trl_financial_year = @financial_year AND l.trl_tally_guid = @tally_guid;
    SELECT * FROM @voucher ORDER BY vcd_voucherdt, vcd_vouchertype;
END
GO

-- A voucher's lines (the voucher view's detail, and the ledger entries of the voucher posted): each ledger with its
-- debit or credit.
CREATE PROCEDURE get_tally_voucher
    @trl_table_pk_value varchar(200),
    @companyid int,
    @financial_year varchar(10)
AS
BEGIN
    SELECT vd.vcd_ledgercode, isnull(m.lm_ledgername, '') AS tallypartyledgername, vd.vcd_debit, vd.vcd_credit
    FROM voucher_detail AS vd
    LEFT JOIN ledger_master AS m ON m.lm_companycode = vd.vcd_companycode AND m.lm_ledgercode = vd.vcd_ledgercode
    WHERE vd.vcd_companycode = @companyid AND vd.vcd_tranyear = @financial_year
        AND 'VD-' + vd.vcd_vouchertype + '-' + cast(vd.vcd_voucherno AS varchar(20)) = @trl_table_pk_value;
END
GO

-- An abstract voucher's lines: the day's vouchers of its type summed by ledger, each ledger's net as a debit or a
-- credit (the post takes a line's debit before its credit).
CREATE PROCEDURE get_tally_voucher_abstract
    @trl_table_pk_value varchar(200),
    @companyid int,
    @financial_year varchar(10)
AS
BEGIN
    SELECT vd.vcd_ledgercode, isnull(max(m.lm_ledgername), '') AS tallypartyledgername,
        CASE WHEN sum(vd.vcd_debit) > sum(vd.vcd_credit) THEN sum(vd.vcd_debit) - sum(vd.vcd_credit) ELSE 0 END AS vcd_debit,
        CASE WHEN sum(vd.vcd_credit) > sum(vd.vcd_debit) THEN sum(vd.vcd_credit) - sum(vd.vcd_debit) ELSE 0 END AS vcd_credit
    FROM voucher_detail AS vd
    LEFT JOIN ledger_master AS m ON m.lm_companycode = vd.vcd_companycode AND m.lm_ledgercode = vd.vcd_ledgercode
    WHERE vd.vcd_companycode = @companyid AND vd.vcd_tranyear = @financial_year
        AND 'VD-' + vd.vcd_vouchertype + '-' + convert(varchar(10), vd.vcd_voucherdt, 120) = @trl_table_pk_value
    GROUP BY vd.vcd_ledgercode;
END
GO

-- The export screen's log rows as its log query reads them (saveTallyResponceLogTable passes the rows it added or
-- changed); a row already logged for the key, company, year and Tally company is updated, any other added.
CREATE TYPE uty_tally_responce_log AS TABLE (
    trl_tally_guid varchar(200),
    trl_type varchar(20),
    trl_table_pk_value varchar(200),
    trl_responce_data varchar(max),
    trl_responce_status bit,
    trl_responce_date datetime,
    trl_companyid int,
    trl_financial_year varchar(10),
    trl_xml_data varchar(max),
    trl_transaction_date varchar(10),
    trl_timestamp_value bigint,
    trl_isabstract bit,
    trl_id int
)
GO

CREATE PROCEDURE usp_tally_responce_log
    @responce_log uty_tally_responce_log READONLY
AS
BEGIN
    UPDATE l SET trl_responce_data = r.trl_responce_data, trl_responce_status = r.trl_responce_status,
        trl_responce_date = r.trl_responce_date, trl_xml_data = r.trl_xml_data, trl_transaction_date = r.trl_transaction_date,
        trl_timestamp_value = r.trl_timestamp_value, trl_isabstract = r.trl_isabstract
    FROM tally_responce_log AS l INNER JOIN @responce_log AS r ON r.trl_type = l.trl_type AND r.trl_table_pk_value = l.trl_table_pk_value
        AND r.trl_companyid = l.trl_companyid AND r.trl_financial_year = l.trl_financial_year AND r.trl_tally_guid = l.trl_tally_guid;
    INSERT INTO tally_responce_log (trl_tally_guid, trl_type, trl_table_pk_value, trl_responce_data, trl_responce_status, trl_responce_date,
        trl_companyid, trl_financial_year, trl_xml_data, trl_transaction_date, trl_timestamp_value, trl_isabstract)
    SELECT r.trl_tally_guid, r.trl_type, r.trl_table_pk_value, r.trl_responce_data, r.trl_responce_status, r.trl_responce_date,
        r.trl_companyid, r.trl_financial_year, r.trl_xml_data, r.trl_transaction_date, r.trl_timestamp_value, r.trl_isabstract
    FROM @responce_log AS r
    WHERE NOT EXISTS (SELECT 1 FROM tally_responce_log AS l WHERE l.trl_type = r.trl_type AND l.trl_table_pk_value = r.trl_table_pk_value
        AND l.trl_companyid = r.trl_companyid AND l.trl_financial_year = r.trl_financial_year AND l.trl_tally_guid = r.trl_tally_guid);
END
GO
