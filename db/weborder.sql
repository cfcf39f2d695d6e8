-- The web order site (WebOrder: 033 + its pages): the masters it reads (customers, reps, products, stock),
-- its own settings and users, the cookie cart, and the views, functions and procedures its pages, the
-- .asmx and the mobile REST service call. Orders themselves land in salesorder_header/_detail
-- (transactions.sql, written by GarreDor.Common SaveData, transaction 13); bills are sales_header/_detail.
-- Masters shared with other programs are created only when no other file made them first.

IF OBJECT_ID('customer_master') IS NULL
CREATE TABLE customer_master (
    cus_code Int NOT NULL PRIMARY KEY,
    cus_alternatecode VarChar(10),
    cus_abbre VarChar(5),
    cus_name VarChar(60) NOT NULL DEFAULT '',
    cus_street VarChar(60) NOT NULL DEFAULT '',
    cus_address VarChar(60) NOT NULL DEFAULT '',
    cus_place VarChar(60) NOT NULL DEFAULT '',
    cus_location VarChar(60) NOT NULL DEFAULT '',
    cus_landmark VarChar(60) NOT NULL DEFAULT '',
    cus_state VarChar(60) NOT NULL DEFAULT '',
    cus_country VarChar(60) NOT NULL DEFAULT '',
    cus_pin VarChar(6) NOT NULL DEFAULT '',
    cus_email VarChar(100) NOT NULL DEFAULT '',
    cus_mobile VarChar(25) NOT NULL DEFAULT '',
    cus_officephone1 VarChar(40) NOT NULL DEFAULT '',
    cus_officephone2 VarChar(40) NOT NULL DEFAULT '',
    cus_dlno1 VarChar(50) NOT NULL DEFAULT '',
    cus_dlno2 VarChar(50) NOT NULL DEFAULT '',
    cus_dlexpdate DateTime,
    cus_cstarea SmallInt NOT NULL DEFAULT 0,
    cus_csttax Money NOT NULL DEFAULT 0,
    cus_cstno VarChar(15) NOT NULL DEFAULT '',
    cus_tinno VarChar(15) NOT NULL DEFAULT '',
    cus_fssaino VarChar(20) NOT NULL DEFAULT '',
    cus_contactperson VarChar(50) NOT NULL DEFAULT '',
    cus_contactpersonphone VarChar(25) NOT NULL DEFAULT '',
    cus_businessincharge VarChar(50) NOT NULL DEFAULT '',
    cus_businessinchargephone VarChar(25) NOT NULL DEFAULT '',
    cus_transportcode SmallInt NOT NULL DEFAULT 0,
    cus_repcode SmallInt NOT NULL DEFAULT 0,
    cus_areacode SmallInt NOT NULL DEFAULT 0,
    cus_collectionrepcode SmallInt NOT NULL DEFAULT 0,
    cus_delyrepcode SmallInt NOT NULL DEFAULT 0,
    cus_crlimit Money NOT NULL DEFAULT 0,
    cus_crdays SmallInt NOT NULL DEFAULT 0,
    cus_duebillsallowed SmallInt NOT NULL DEFAULT 0,
    cus_noofdcallowed SmallInt NOT NULL DEFAULT 0,
    cus_allowbill Bit NOT NULL DEFAULT 0,
    cus_allowsr Bit NOT NULL DEFAULT 0,
    cus_allowdc Bit NOT NULL DEFAULT 0,
    cus_allowcreditorcash Bit NOT NULL DEFAULT 0,
    cus_repcomm Money NOT NULL DEFAULT 0,
    cus_increaserateperc Money NOT NULL DEFAULT 0,
    cus_creditdiscperc Money NOT NULL DEFAULT 0,
    cus_cashdiscperc Money NOT NULL DEFAULT 0,
    cus_discforexciseduty Money NOT NULL DEFAULT 0,
    cus_grade SmallInt NOT NULL DEFAULT 0,
    cus_duedays SmallInt NOT NULL DEFAULT 0,
    cus_allowproddisc Bit NOT NULL DEFAULT 0,
    cus_custcatcode SmallInt NOT NULL DEFAULT 0,
    cus_bankcode SmallInt NOT NULL DEFAULT 0,
    cus_remarks VarChar(200) NOT NULL DEFAULT '',
    cus_currencyid SmallInt NOT NULL DEFAULT 0,
    cus_paymentmode SmallInt NOT NULL DEFAULT 0,
    cus_invoicetype SmallInt NOT NULL DEFAULT 0,
    cus_custbillmode SmallInt NOT NULL DEFAULT 0,
    cus_crnadjustmode SmallInt NOT NULL DEFAULT 0,
    cus_deductpercinexpdamage Money NOT NULL DEFAULT 0,
    cus_activemode Bit NOT NULL DEFAULT 0,
    cus_maxdisclimit Money NOT NULL DEFAULT 0,
    cus_minmarginctrl Money NOT NULL DEFAULT 0,
    cus_drcode SmallInt NOT NULL DEFAULT 0,
    cus_doordelivery Bit NOT NULL DEFAULT 0,
    cus_dob DateTime,
    cus_gender VarChar(10) NOT NULL DEFAULT '',
    cus_age SmallInt NOT NULL DEFAULT 0,
    cus_anniversarydate DateTime,
    cus_customerofficename VarChar(50) NOT NULL DEFAULT '',
    cus_customerdesignation VarChar(50) NOT NULL DEFAULT '',
    cus_customerofficephone VarChar(25) NOT NULL DEFAULT '',
    cus_spousename VarChar(50) NOT NULL DEFAULT '',
    cus_spousebirthdate DateTime,
    cus_childname VarChar(50) NOT NULL DEFAULT '',
    cus_childbirthdate DateTime,
    cus_child2name VarChar(50) NOT NULL DEFAULT '',
    cus_child2birthdate DateTime,
    cus_lanquagerequest SmallInt NOT NULL DEFAULT 0,
    cus_reminderrequired Bit NOT NULL DEFAULT 0,
    cus_printoutstandinginbill Bit NOT NULL DEFAULT 0,
    cus_webpassword VarChar(25) NOT NULL DEFAULT '',
    cus_webbillautoupload Bit NOT NULL DEFAULT 0,
    cus_webshowoffer Bit NOT NULL DEFAULT 0,
    cus_webshowrate Bit NOT NULL DEFAULT 0,
    cus_webautobill Bit NOT NULL DEFAULT 0,
    cus_companyid SmallInt NOT NULL DEFAULT 0,
    cus_createdt DateTime NOT NULL DEFAULT getdate(),
    cus_ts DateTime,
    cus_tsid Decimal(18,0) NOT NULL DEFAULT 0,
    cus_ledgercode Int,
    cus_contactpersonemail VarChar(50),
    cus_businessinchargeemail VarChar(50),
    cus_timestamp timestamp,
    cus_mfrcode int NOT NULL DEFAULT 0,
    cus_gstno varchar(20) NOT NULL DEFAULT '',
    cus_outstand_amount money NOT NULL DEFAULT 0,
    cus_outstand_bill_count int NOT NULL DEFAULT 0,
    cus_fifo_tran_crdays_count int NOT NULL DEFAULT 0
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_alternatecode') ALTER TABLE customer_master ADD cus_alternatecode VarChar(10)
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_abbre') ALTER TABLE customer_master ADD cus_abbre VarChar(5)
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_name') ALTER TABLE customer_master ADD cus_name VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_street') ALTER TABLE customer_master ADD cus_street VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_address') ALTER TABLE customer_master ADD cus_address VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_place') ALTER TABLE customer_master ADD cus_place VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_location') ALTER TABLE customer_master ADD cus_location VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_landmark') ALTER TABLE customer_master ADD cus_landmark VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_state') ALTER TABLE customer_master ADD cus_state VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_country') ALTER TABLE customer_master ADD cus_country VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_pin') ALTER TABLE customer_master ADD cus_pin VarChar(6) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_email') ALTER TABLE customer_master ADD cus_email VarChar(100) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_mobile') ALTER TABLE customer_master ADD cus_mobile VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_officephone1') ALTER TABLE customer_master ADD cus_officephone1 VarChar(40) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_officephone2') ALTER TABLE customer_master ADD cus_officephone2 VarChar(40) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_dlno1') ALTER TABLE customer_master ADD cus_dlno1 VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_dlno2') ALTER TABLE customer_master ADD cus_dlno2 VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_dlexpdate') ALTER TABLE customer_master ADD cus_dlexpdate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_cstarea') ALTER TABLE customer_master ADD cus_cstarea SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_csttax') ALTER TABLE customer_master ADD cus_csttax Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_cstno') ALTER TABLE customer_master ADD cus_cstno VarChar(15) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_tinno') ALTER TABLE customer_master ADD cus_tinno VarChar(15) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_fssaino') ALTER TABLE customer_master ADD cus_fssaino VarChar(20) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_contactperson') ALTER TABLE customer_master ADD cus_contactperson VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_contactpersonphone') ALTER TABLE customer_master ADD cus_contactpersonphone VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_businessincharge') ALTER TABLE customer_master ADD cus_businessincharge VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_businessinchargephone') ALTER TABLE customer_master ADD cus_businessinchargephone VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_transportcode') ALTER TABLE customer_master ADD cus_transportcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_repcode') ALTER TABLE customer_master ADD cus_repcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_areacode') ALTER TABLE customer_master ADD cus_areacode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_collectionrepcode') ALTER TABLE customer_master ADD cus_collectionrepcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_delyrepcode') ALTER TABLE customer_master ADD cus_delyrepcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_crlimit') ALTER TABLE customer_master ADD cus_crlimit Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_crdays') ALTER TABLE customer_master ADD cus_crdays SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_duebillsallowed') ALTER TABLE customer_master ADD cus_duebillsallowed SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_noofdcallowed') ALTER TABLE customer_master ADD cus_noofdcallowed SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_allowbill') ALTER TABLE customer_master ADD cus_allowbill Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_allowsr') ALTER TABLE customer_master ADD cus_allowsr Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_allowdc') ALTER TABLE customer_master ADD cus_allowdc Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_allowcreditorcash') ALTER TABLE customer_master ADD cus_allowcreditorcash Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_repcomm') ALTER TABLE customer_master ADD cus_repcomm Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_increaserateperc') ALTER TABLE customer_master ADD cus_increaserateperc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_creditdiscperc') ALTER TABLE customer_master ADD cus_creditdiscperc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_cashdiscperc') ALTER TABLE customer_master ADD cus_cashdiscperc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_discforexciseduty') ALTER TABLE customer_master ADD cus_discforexciseduty Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_grade') ALTER TABLE customer_master ADD cus_grade SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_duedays') ALTER TABLE customer_master ADD cus_duedays SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_allowproddisc') ALTER TABLE customer_master ADD cus_allowproddisc Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_custcatcode') ALTER TABLE customer_master ADD cus_custcatcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_bankcode') ALTER TABLE customer_master ADD cus_bankcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_remarks') ALTER TABLE customer_master ADD cus_remarks VarChar(200) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_currencyid') ALTER TABLE customer_master ADD cus_currencyid SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_paymentmode') ALTER TABLE customer_master ADD cus_paymentmode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_invoicetype') ALTER TABLE customer_master ADD cus_invoicetype SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_custbillmode') ALTER TABLE customer_master ADD cus_custbillmode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_crnadjustmode') ALTER TABLE customer_master ADD cus_crnadjustmode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_deductpercinexpdamage') ALTER TABLE customer_master ADD cus_deductpercinexpdamage Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_activemode') ALTER TABLE customer_master ADD cus_activemode Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_maxdisclimit') ALTER TABLE customer_master ADD cus_maxdisclimit Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_minmarginctrl') ALTER TABLE customer_master ADD cus_minmarginctrl Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_drcode') ALTER TABLE customer_master ADD cus_drcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_doordelivery') ALTER TABLE customer_master ADD cus_doordelivery Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_dob') ALTER TABLE customer_master ADD cus_dob DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_gender') ALTER TABLE customer_master ADD cus_gender VarChar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_age') ALTER TABLE customer_master ADD cus_age SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_anniversarydate') ALTER TABLE customer_master ADD cus_anniversarydate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_customerofficename') ALTER TABLE customer_master ADD cus_customerofficename VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_customerdesignation') ALTER TABLE customer_master ADD cus_customerdesignation VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_customerofficephone') ALTER TABLE customer_master ADD cus_customerofficephone VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_spousename') ALTER TABLE customer_master ADD cus_spousename VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_spousebirthdate') ALTER TABLE customer_master ADD cus_spousebirthdate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_childname') ALTER TABLE customer_master ADD cus_childname VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_childbirthdate') ALTER TABLE customer_master ADD cus_childbirthdate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_child2name') ALTER TABLE customer_master ADD cus_child2name VarChar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_child2birthdate') ALTER TABLE customer_master ADD cus_child2birthdate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_lanquagerequest') ALTER TABLE customer_master ADD cus_lanquagerequest SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_reminderrequired') ALTER TABLE customer_master ADD cus_reminderrequired Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_printoutstandinginbill') ALTER TABLE customer_master ADD cus_printoutstandinginbill Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_webpassword') ALTER TABLE customer_master ADD cus_webpassword VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_webbillautoupload') ALTER TABLE customer_master ADD cus_webbillautoupload Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_webshowoffer') ALTER TABLE customer_master ADD cus_webshowoffer Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_webshowrate') ALTER TABLE customer_master ADD cus_webshowrate Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_webautobill') ALTER TABLE customer_master ADD cus_webautobill Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_companyid') ALTER TABLE customer_master ADD cus_companyid SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_createdt') ALTER TABLE customer_master ADD cus_createdt DateTime NOT NULL DEFAULT getdate()
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_ts') ALTER TABLE customer_master ADD cus_ts DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_tsid') ALTER TABLE customer_master ADD cus_tsid Decimal(18,0) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_ledgercode') ALTER TABLE customer_master ADD cus_ledgercode Int
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_contactpersonemail') ALTER TABLE customer_master ADD cus_contactpersonemail VarChar(50)
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_businessinchargeemail') ALTER TABLE customer_master ADD cus_businessinchargeemail VarChar(50)
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_timestamp') ALTER TABLE customer_master ADD cus_timestamp timestamp
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_mfrcode') ALTER TABLE customer_master ADD cus_mfrcode int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_gstno') ALTER TABLE customer_master ADD cus_gstno varchar(20) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_outstand_amount') ALTER TABLE customer_master ADD cus_outstand_amount money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_outstand_bill_count') ALTER TABLE customer_master ADD cus_outstand_bill_count int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_master') AND name = 'cus_fifo_tran_crdays_count') ALTER TABLE customer_master ADD cus_fifo_tran_crdays_count int NOT NULL DEFAULT 0
GO

IF OBJECT_ID('product_master') IS NULL
CREATE TABLE product_master (
    prod_code Int NOT NULL PRIMARY KEY,
    prod_alternatecode VarChar(10) NOT NULL DEFAULT '',
    prod_name VarChar(60) NOT NULL DEFAULT '',
    prod_drugname VarChar(1000) NOT NULL DEFAULT '',
    prod_pack VarChar(15) NOT NULL DEFAULT '',
    prod_boxpack VarChar(15) NOT NULL DEFAULT '',
    prod_caseunit Int NOT NULL DEFAULT 0,
    prod_boxunit Int NOT NULL DEFAULT 0,
    prod_baseunit Int NOT NULL DEFAULT 0,
    prod_weightperunit Float NOT NULL DEFAULT 0,
    prod_uom VarChar(10) NOT NULL DEFAULT '',
    prod_kom VarChar(20) NOT NULL DEFAULT '',
    prod_scheduletype SmallInt NOT NULL DEFAULT 0,
    prod_allowsales Bit NOT NULL DEFAULT 0,
    prod_allowdc Bit NOT NULL DEFAULT 0,
    prod_allowpur Bit NOT NULL DEFAULT 0,
    prod_allowreplace Bit NOT NULL DEFAULT 0,
    prod_allowsalrtn Bit NOT NULL DEFAULT 0,
    prod_allowstockin Bit NOT NULL DEFAULT 0,
    prod_allowstockout Bit NOT NULL DEFAULT 0,
    prod_rackno VarChar(25) NOT NULL DEFAULT '',
    prod_catcode SmallInt NOT NULL DEFAULT 0,
    prod_mfrcode Int NOT NULL DEFAULT 0,
    prod_mfrshortname VarChar(10),
    prod_recent_costrate Money NOT NULL DEFAULT 0,
    prod_recent_purrate Money NOT NULL DEFAULT 0,
    prod_recent_salrate Money NOT NULL DEFAULT 0,
    prod_recent_mrp Money NOT NULL DEFAULT 0,
    prod_recent_ptr Money NOT NULL DEFAULT 0,
    prod_recent_pts Money NOT NULL DEFAULT 0,
    prod_recent_purtax SmallInt NOT NULL DEFAULT 0,
    prod_recent_saltax SmallInt NOT NULL DEFAULT 0,
    prod_salesdisc Money NOT NULL DEFAULT 0,
    prod_purdisc Money NOT NULL DEFAULT 0,
    prod_maxdisc Money NOT NULL DEFAULT 0,
    prod_allowanydisc Bit NOT NULL DEFAULT 0,
    prod_allowloyalty Bit NOT NULL DEFAULT 0,
    prod_allowloosesales Bit NOT NULL DEFAULT 0,
    prod_allownegativestock Bit NOT NULL DEFAULT 0,
    prod_eancode VarChar(20) NOT NULL DEFAULT '',
    prod_minbillqty Money NOT NULL DEFAULT 0,
    prod_maxbillqty Money NOT NULL DEFAULT 0,
    prod_minstocklevel Money NOT NULL DEFAULT 0,
    prod_maxstocklevel Money NOT NULL DEFAULT 0,
    prod_lastpurdate DateTime,
    prod_lastsaledate DateTime,
    prod_companyid SmallInt NOT NULL DEFAULT 0,
    prod_activemode Bit NOT NULL DEFAULT 0,
    prod_createdt DateTime NOT NULL DEFAULT getdate(),
    prod_ts DateTime,
    prod_tsid Decimal(18,0) NOT NULL DEFAULT 0,
    prod_recent_supcode Int,
    prod_increaserateperc Money,
    prod_timestamp bigint NOT NULL DEFAULT 0,
    prod_totalstock Money NOT NULL DEFAULT 0,
    prod_offer varchar(100) NOT NULL DEFAULT '',
    prod_tax_vat Money NOT NULL DEFAULT 0
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_alternatecode') ALTER TABLE product_master ADD prod_alternatecode VarChar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_name') ALTER TABLE product_master ADD prod_name VarChar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_drugname') ALTER TABLE product_master ADD prod_drugname VarChar(1000) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_pack') ALTER TABLE product_master ADD prod_pack VarChar(15) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_boxpack') ALTER TABLE product_master ADD prod_boxpack VarChar(15) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_caseunit') ALTER TABLE product_master ADD prod_caseunit Int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_boxunit') ALTER TABLE product_master ADD prod_boxunit Int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_baseunit') ALTER TABLE product_master ADD prod_baseunit Int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_weightperunit') ALTER TABLE product_master ADD prod_weightperunit Float NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_uom') ALTER TABLE product_master ADD prod_uom VarChar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_kom') ALTER TABLE product_master ADD prod_kom VarChar(20) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_scheduletype') ALTER TABLE product_master ADD prod_scheduletype SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowsales') ALTER TABLE product_master ADD prod_allowsales Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowdc') ALTER TABLE product_master ADD prod_allowdc Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowpur') ALTER TABLE product_master ADD prod_allowpur Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowreplace') ALTER TABLE product_master ADD prod_allowreplace Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowsalrtn') ALTER TABLE product_master ADD prod_allowsalrtn Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowstockin') ALTER TABLE product_master ADD prod_allowstockin Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowstockout') ALTER TABLE product_master ADD prod_allowstockout Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_rackno') ALTER TABLE product_master ADD prod_rackno VarChar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_catcode') ALTER TABLE product_master ADD prod_catcode SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_mfrcode') ALTER TABLE product_master ADD prod_mfrcode Int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_mfrshortname') ALTER TABLE product_master ADD prod_mfrshortname VarChar(10)
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_costrate') ALTER TABLE product_master ADD prod_recent_costrate Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_purrate') ALTER TABLE product_master ADD prod_recent_purrate Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_salrate') ALTER TABLE product_master ADD prod_recent_salrate Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_mrp') ALTER TABLE product_master ADD prod_recent_mrp Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_ptr') ALTER TABLE product_master ADD prod_recent_ptr Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_pts') ALTER TABLE product_master ADD prod_recent_pts Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_purtax') ALTER TABLE product_master ADD prod_recent_purtax SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_saltax') ALTER TABLE product_master ADD prod_recent_saltax SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_salesdisc') ALTER TABLE product_master ADD prod_salesdisc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_purdisc') ALTER TABLE product_master ADD prod_purdisc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_maxdisc') ALTER TABLE product_master ADD prod_maxdisc Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowanydisc') ALTER TABLE product_master ADD prod_allowanydisc Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowloyalty') ALTER TABLE product_master ADD prod_allowloyalty Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allowloosesales') ALTER TABLE product_master ADD prod_allowloosesales Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_allownegativestock') ALTER TABLE product_master ADD prod_allownegativestock Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_eancode') ALTER TABLE product_master ADD prod_eancode VarChar(20) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_minbillqty') ALTER TABLE product_master ADD prod_minbillqty Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_maxbillqty') ALTER TABLE product_master ADD prod_maxbillqty Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_minstocklevel') ALTER TABLE product_master ADD prod_minstocklevel Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_maxstocklevel') ALTER TABLE product_master ADD prod_maxstocklevel Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_lastpurdate') ALTER TABLE product_master ADD prod_lastpurdate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_lastsaledate') ALTER TABLE product_master ADD prod_lastsaledate DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_companyid') ALTER TABLE product_master ADD prod_companyid SmallInt NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_activemode') ALTER TABLE product_master ADD prod_activemode Bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_createdt') ALTER TABLE product_master ADD prod_createdt DateTime NOT NULL DEFAULT getdate()
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_ts') ALTER TABLE product_master ADD prod_ts DateTime
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_tsid') ALTER TABLE product_master ADD prod_tsid Decimal(18,0) NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_recent_supcode') ALTER TABLE product_master ADD prod_recent_supcode Int
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_increaserateperc') ALTER TABLE product_master ADD prod_increaserateperc Money
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_timestamp') ALTER TABLE product_master ADD prod_timestamp bigint NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_totalstock') ALTER TABLE product_master ADD prod_totalstock Money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_offer') ALTER TABLE product_master ADD prod_offer varchar(100) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('product_master') AND name = 'prod_tax_vat') ALTER TABLE product_master ADD prod_tax_vat Money NOT NULL DEFAULT 0
GO

IF OBJECT_ID('rep_master') IS NULL
CREATE TABLE rep_master (
    rep_code int NOT NULL PRIMARY KEY,
    rep_name varchar(60) NOT NULL DEFAULT '',
    rep_pwd varchar(25) NOT NULL DEFAULT '',
    rep_address varchar(60) NOT NULL DEFAULT '',
    rep_street varchar(60) NOT NULL DEFAULT '',
    rep_place varchar(60) NOT NULL DEFAULT '',
    rep_mobile varchar(25) NOT NULL DEFAULT '',
    rep_activemode bit NOT NULL DEFAULT 1,
    rep_accesscompany varchar(200) NOT NULL DEFAULT '',
    rep_mapcustonly bit NOT NULL DEFAULT 0,
    rep_dob datetime NULL,
    rep_maxallowrateless money NOT NULL DEFAULT 0
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_name') ALTER TABLE rep_master ADD rep_name varchar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_pwd') ALTER TABLE rep_master ADD rep_pwd varchar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_address') ALTER TABLE rep_master ADD rep_address varchar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_street') ALTER TABLE rep_master ADD rep_street varchar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_place') ALTER TABLE rep_master ADD rep_place varchar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_mobile') ALTER TABLE rep_master ADD rep_mobile varchar(25) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_activemode') ALTER TABLE rep_master ADD rep_activemode bit NOT NULL DEFAULT 1
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_accesscompany') ALTER TABLE rep_master ADD rep_accesscompany varchar(200) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_mapcustonly') ALTER TABLE rep_master ADD rep_mapcustonly bit NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_dob') ALTER TABLE rep_master ADD rep_dob datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('rep_master') AND name = 'rep_maxallowrateless') ALTER TABLE rep_master ADD rep_maxallowrateless money NOT NULL DEFAULT 0
GO

IF OBJECT_ID('area_master') IS NULL
CREATE TABLE area_master (
    area_code int NOT NULL PRIMARY KEY,
    area_name varchar(60) NOT NULL DEFAULT '',
    area_pincode varchar(10) NOT NULL DEFAULT '',
    area_companyid int NOT NULL DEFAULT 0,
    area_cityid int NOT NULL DEFAULT 0,
    area_districtid int NOT NULL DEFAULT 0,
    area_stateid int NOT NULL DEFAULT 0,
    area_countryid int NOT NULL DEFAULT 0,
    area_type int NOT NULL DEFAULT 0,
    area_timestamp timestamp
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_name') ALTER TABLE area_master ADD area_name varchar(60) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_pincode') ALTER TABLE area_master ADD area_pincode varchar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_companyid') ALTER TABLE area_master ADD area_companyid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_cityid') ALTER TABLE area_master ADD area_cityid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_districtid') ALTER TABLE area_master ADD area_districtid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_stateid') ALTER TABLE area_master ADD area_stateid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_countryid') ALTER TABLE area_master ADD area_countryid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_type') ALTER TABLE area_master ADD area_type int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('area_master') AND name = 'area_timestamp') ALTER TABLE area_master ADD area_timestamp timestamp
GO

-- Stock of each product per company (the order page's stock column and rules)
IF OBJECT_ID('company_wise_total_stock') IS NULL
CREATE TABLE company_wise_total_stock (
    cwts_company_code int NOT NULL,
    cwts_product_code int NOT NULL,
    cwts_total_stock money NOT NULL DEFAULT 0,
    cwts_min_expiry datetime NULL,
    cwts_changed_date datetime NULL DEFAULT getdate(),
    cwts_timestamp timestamp,
    PRIMARY KEY (cwts_company_code, cwts_product_code)
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_company_code') ALTER TABLE company_wise_total_stock ADD cwts_company_code int NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_product_code') ALTER TABLE company_wise_total_stock ADD cwts_product_code int NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_total_stock') ALTER TABLE company_wise_total_stock ADD cwts_total_stock money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_min_expiry') ALTER TABLE company_wise_total_stock ADD cwts_min_expiry datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_changed_date') ALTER TABLE company_wise_total_stock ADD cwts_changed_date datetime NULL DEFAULT getdate()
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('company_wise_total_stock') AND name = 'cwts_timestamp') ALTER TABLE company_wise_total_stock ADD cwts_timestamp timestamp
GO

-- What a customer owes, bill by bill (uvw_outstanding_detail, the outstanding pages)
IF OBJECT_ID('outstanding_detail') IS NULL
CREATE TABLE outstanding_detail (
    osd_companycode int NOT NULL,
    osd_tranyear varchar(10) NOT NULL DEFAULT '',
    osd_seqno bigint NOT NULL DEFAULT 0,
    osd_cus_code int NOT NULL,
    osd_voucherno varchar(50) NOT NULL DEFAULT '',
    osd_billdate datetime NULL,
    osd_billamount money NOT NULL DEFAULT 0,
    osd_balance money NOT NULL DEFAULT 0,
    osd_timestamp timestamp
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_companycode') ALTER TABLE outstanding_detail ADD osd_companycode int NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_tranyear') ALTER TABLE outstanding_detail ADD osd_tranyear varchar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_seqno') ALTER TABLE outstanding_detail ADD osd_seqno bigint NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_cus_code') ALTER TABLE outstanding_detail ADD osd_cus_code int NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_voucherno') ALTER TABLE outstanding_detail ADD osd_voucherno varchar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_billdate') ALTER TABLE outstanding_detail ADD osd_billdate datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_billamount') ALTER TABLE outstanding_detail ADD osd_billamount money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_balance') ALTER TABLE outstanding_detail ADD osd_balance money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('outstanding_detail') AND name = 'osd_timestamp') ALTER TABLE outstanding_detail ADD osd_timestamp timestamp
GO

CREATE TABLE wo_user_configuration (
    wuc_id int NOT NULL PRIMARY KEY,
    wuc_type varchar(5) NOT NULL DEFAULT 'C',
    wuc_caption varchar(200) NOT NULL DEFAULT '',
    wuc_description varchar(500) NOT NULL DEFAULT '',
    wuc_description_image_script varchar(max) NULL,
    wuc_value varchar(500) NULL,
    wuc_control_type varchar(50) NOT NULL DEFAULT 'checkbox',
    wuc_control_script varchar(max) NULL,
    wuc_panel varchar(100) NOT NULL DEFAULT '',
    wuc_ref_key varchar(100) NOT NULL DEFAULT '',
    wuc_affect_detail_table bit NOT NULL DEFAULT 0,
    wuc_active bit NOT NULL DEFAULT 1,
    wuc_mobile_url varchar(200) NULL,
    wuc_mobile_url_argument varchar(200) NULL,
    wuc_mobile_parent_id int NOT NULL DEFAULT 0,
    wuc_mobile_position int NOT NULL DEFAULT 0,
    wuc_mobile_home_screen bit NOT NULL DEFAULT 0,
    wuc_mobile_screen_landscape bit NOT NULL DEFAULT 0
)
GO

-- The site's settings and menus. wuc_type 'C': the settings the site reads by id; panel 'A' the site's own, set on the
-- admin's configuration page (frmadminmenusettings.aspx?tag=config), panel 'U' each login's own, set on
-- frmusersettings.aspx and kept in wo_user_configuration_detail (wuc_affect_detail_table 1); 16: 2 hides the order
-- page's stock column. 'UM': the site's menu (frmadminmenusettings.aspx?tag=menu), wuc_ref_key =
-- MainPage's menu item; MainPage opens the stock order (4), else the order page (3). 'AM': the admin panel's menu
-- (tag=adminmenu, per admin user in the detail table), wuc_ref_key = the admin master page's item. 'MM': the mobile
-- app's menu (usp_mobile_menu_list). Control types the pages draw: chk (1/0), txt, tym (a time), ddl (values and texts
-- from wuc_control_script; @logins: B customers and reps, C customers, E reps, H nobody, as MainPage, Outstand
-- (33, negative balances shown to) and OrderPage (43, the order value hidden from) read them).
DECLARE @logins varchar(300) = 'select ''B'' as value, ''Customers and reps'' as text union all select ''C'', ''Customers'' union all select ''E'', ''Reps'' union all select ''H'', ''Nobody'''
INSERT INTO wo_user_configuration (wuc_id, wuc_type, wuc_caption, wuc_value, wuc_control_type, wuc_control_script, wuc_panel, wuc_affect_detail_table) VALUES
(1, 'C', 'Product Entry Descending', '0', 'chk', NULL, 'U', 1),
(14, 'C', 'Show Only Stock Items In Product LOV', '0', 'chk', NULL, 'A', 0),
(16, 'C', 'Display Format Of Qty Column In LOV', '1', 'txt', NULL, 'A', 0),
(17, 'C', 'Show Available Stock Column In Order Page', '1', 'chk', NULL, 'A', 0),
(18, 'C', 'LOV Search By Alternate Code And Product Name', '0', 'chk', NULL, 'A', 0),
(19, 'C', 'Is Printed Excel Download', '0', 'chk', NULL, 'A', 0),
(30, 'C', 'Is Promotion Shown In Login Screen', '0', 'chk', NULL, 'A', 0),
(31, 'C', 'Show Drug Name In LOV', '0', 'chk', NULL, 'A', 0),
(33, 'C', 'Show Negative Balance In Outstanding', 'H', 'ddl', @logins, 'A', 0),
(36, 'C', 'Is MFR Shown In Login Screen', '1', 'chk', NULL, 'A', 0),
(37, 'C', 'Enable WebOrder Scheduling', '0', 'chk', NULL, 'A', 0),
(38, 'C', 'Schedule Time', '', 'tym', NULL, 'A', 0),
(39, 'C', 'Schedule Content', '', 'txt', NULL, 'A', 0),
(42, 'C', 'Direct Save Cart', '0', 'chk', NULL, 'U', 1),
(43, 'C', 'Hide Order Value', 'H', 'ddl', @logins, 'A', 0)
INSERT INTO wo_user_configuration (wuc_id, wuc_type, wuc_caption, wuc_value, wuc_ref_key, wuc_control_type, wuc_control_script, wuc_panel) VALUES
(101, 'UM', 'Home', 'B', 'homepage', 'ddl', @logins, 'A'),
(3, 'UM', 'Order', 'B', 'orderpage', 'ddl', @logins, 'A'),
(4, 'UM', 'Stock Order', 'B', 'stockorder', 'ddl', @logins, 'A'),
(104, 'UM', 'Order Summary', 'B', 'today', 'ddl', @logins, 'A'),
(105, 'UM', 'Invoice', 'C', 'invoice', 'ddl', @logins, 'A'),
(106, 'UM', 'Outstanding', 'B', 'outstand', 'ddl', @logins, 'A'),
(107, 'UM', 'Unsaved Orders', 'B', 'unsaved', 'ddl', @logins, 'A'),
(108, 'UM', 'Order Report', 'E', 'orderreport', 'ddl', @logins, 'A'),
(109, 'UM', 'Expiry', 'B', 'expiry', 'ddl', @logins, 'A'),
(110, 'UM', 'Import Order', 'C', 'importorder', 'ddl', @logins, 'A'),
(111, 'UM', 'Bill Summary', 'E', 'repinvoice', 'ddl', @logins, 'A'),
(112, 'UM', 'Credit Days Exceeded', 'E', 'creditdays', 'ddl', @logins, 'A'),
(113, 'UM', 'Outstanding Summary', 'E', 'outstandsummary', 'ddl', @logins, 'A')
INSERT INTO wo_user_configuration (wuc_id, wuc_type, wuc_caption, wuc_value, wuc_ref_key, wuc_control_type, wuc_panel, wuc_affect_detail_table) VALUES
(201, 'AM', 'Web users', '1', 'adminuser', 'chk', 'A', 1),
(202, 'AM', 'Scroll messages', '1', 'adminscroll', 'chk', 'A', 1),
(203, 'AM', 'Menu settings', '1', 'adminsettings', 'chk', 'A', 1),
(204, 'AM', 'Admin menu settings', '1', 'adminmenu', 'chk', 'A', 1),
(205, 'AM', 'Mobile sync', '1', 'adminmobilesync', 'chk', 'A', 1),
(206, 'AM', 'Web customers', '1', 'admincustomerreport', 'chk', 'A', 1),
(207, 'AM', 'Maintenance mode', '1', 'adminserver', 'chk', 'A', 1),
(208, 'AM', 'Order sync', '1', 'admindatasync', 'chk', 'A', 1)
INSERT INTO wo_user_configuration (wuc_id, wuc_type, wuc_caption, wuc_value, wuc_mobile_url, wuc_mobile_url_argument, wuc_mobile_position, wuc_mobile_home_screen) VALUES
(301, 'MM', 'Order', 'B', 'MobileOrderPage.aspx', 'mview=1', 1, 1),
(302, 'MM', 'Orders', 'B', 'Today.aspx', 'mview=1&tag=FTD', 2, 0),
(303, 'MM', 'Bills', 'C', 'InvoiceBill.aspx', 'mview=1&tag=cbs', 3, 0),
(304, 'MM', 'Bill Summary', 'E', 'InvoiceBill.aspx', 'mview=1&tag=rbs', 3, 0),
(305, 'MM', 'Outstanding', 'B', 'Outstand.aspx', 'mview=1', 4, 0)
GO

CREATE TABLE wo_user_configuration_detail (
    wucd_wuc_id int NOT NULL,
    wucd_user_id int NOT NULL,
    wucd_type varchar(5) NOT NULL DEFAULT '',
    wucd_value varchar(500) NULL,
    wucd_created_date datetime NULL DEFAULT getdate(),
    wucd_modified_date datetime NULL
)
GO

-- Admin panel users (wa_password: CryptoGraphy.EncryptText of the password)
CREATE TABLE weborder_users (
    wa_id int NOT NULL PRIMARY KEY,
    wa_user varchar(100) NOT NULL,
    wa_password varchar(200) NOT NULL,
    wa_active bit NOT NULL DEFAULT 1,
    wa_allow_edit bit NOT NULL DEFAULT 1,
    wa_created_date datetime NULL DEFAULT getdate(),
    wa_modified_date datetime NULL
)
GO

CREATE TABLE web_scroll_setting (
    wss_id int NOT NULL PRIMARY KEY,
    wss_title varchar(200) NOT NULL DEFAULT '',
    wss_message varchar(max) NOT NULL DEFAULT '',
    wss_from_date datetime NULL,
    wss_to_date datetime NULL,
    wss_order int NOT NULL DEFAULT 0,
    wss_active bit NOT NULL DEFAULT 1,
    wss_timestamp timestamp,
    wss_created_date datetime NULL DEFAULT getdate(),
    wss_modified_date datetime NULL
)
GO

-- The cart kept per login and screen ('WO' order page, 'SO' stock order, 'EX' expiry ...)
CREATE TABLE cookies_data (
    cd_loginid varchar(50) NOT NULL,
    cd_screen_tag varchar(10) NOT NULL DEFAULT 'WO',
    cd_header_value varchar(max) NULL,
    cd_detail_value varchar(max) NULL,
    cd_modified_date datetime NULL DEFAULT getdate()
)
GO

-- This installation as the CRM knows it (login page company lines, site active flag)
CREATE TABLE crm_customer_webserver_setting_detail (
    ccwsd_ccwsh_id bigint NOT NULL DEFAULT 0,
    ccwsd_crm_id bigint NOT NULL DEFAULT 0,
    ccwsd_crm_cust_code bigint NOT NULL DEFAULT 0,
    ccwsd_local_server varchar(200) NULL,
    ccwsd_database_name varchar(200) NULL,
    ccwsd_sql_server varchar(200) NULL,
    ccwsd_sql_instance varchar(200) NULL,
    ccwsd_sql_port varchar(20) NULL,
    ccwsd_sql_user varchar(200) NULL,
    ccwsd_sql_password varchar(200) NULL,
    ccwsd_main_url varchar(500) NULL,
    ccwsd_service_url varchar(500) NULL,
    ccwsd_display_company_name varchar(200) NULL,
    ccwsd_display_street varchar(200) NULL,
    ccwsd_display_place varchar(200) NULL,
    ccwsd_display_city varchar(200) NULL,
    ccwsd_display_pincode varchar(20) NULL,
    ccwsd_display_mobile varchar(50) NULL,
    ccwsd_display_phone varchar(50) NULL,
    ccwsd_display_only_in_login bit NOT NULL DEFAULT 0,
    ccwsd_active bit NOT NULL DEFAULT 1
)
GO

CREATE TABLE mobile_data_sync_api_setting (
    mdsas_id int NOT NULL PRIMARY KEY,
    mdsas_name varchar(200) NOT NULL DEFAULT '',
    mdsas_api_url_name varchar(200) NOT NULL DEFAULT '',
    mdsas_order int NOT NULL DEFAULT 0,
    mdsas_sync_active bit NOT NULL DEFAULT 1,
    mdsas_ismandatory bit NOT NULL DEFAULT 0,
    mdsas_login_sync_ismandatory bit NOT NULL DEFAULT 0,
    mdsas_allow_user_access bit NOT NULL DEFAULT 1,
    mdsas_opp_mdsas_id int NOT NULL DEFAULT 0,
    mdsas_timestampvalue bigint NOT NULL DEFAULT 0,
    mdsas_timestamp timestamp
)
GO

-- Columns of the product pick list (LOV) the pages show: wlfd_column_name the product list's column,
-- wlfd_base_column 1 a column always shown (the LOV settings page, frmadminmenusettings.aspx?tag=lov, lists the
-- others to switch); WebCommon reads Price (4) and Box (13) for the order page.
CREATE TABLE web_lov_framework_detail (
    wlfd_id int NOT NULL PRIMARY KEY,
    wlfd_name varchar(100) NOT NULL DEFAULT '',
    wlfd_column_name varchar(100) NOT NULL DEFAULT '',
    wlfd_base_column bit NOT NULL DEFAULT 0,
    wlfd_array_index int NOT NULL DEFAULT 0,
    wlfd_active bit NOT NULL DEFAULT 1,
    wlfd_always_hiden bit NOT NULL DEFAULT 0,
    wlfd_usertype varchar(5) NOT NULL DEFAULT ''
)
GO
INSERT INTO web_lov_framework_detail (wlfd_id, wlfd_name, wlfd_column_name, wlfd_base_column, wlfd_array_index) VALUES
(1, 'Code', 'prod_alternatecode', 1, 1), (2, 'Product', 'prod_name', 1, 2), (13, 'Box', 'prod_boxpack', 0, 3), (4, 'Price', 'prod_recent_salrate', 0, 4)
GO

CREATE TABLE order_import_column_mapped (
    oicm_cust_code int NOT NULL,
    oicm_columns varchar(max) NULL,
    oicm_created_date datetime NULL DEFAULT getdate(),
    oicm_modified_date datetime NULL
)
GO

CREATE TABLE order_import_product_mapped (
    oipm_cust_code int NOT NULL,
    oipm_imp_prod_code varchar(100) NOT NULL DEFAULT '',
    oipm_imp_prod_name varchar(200) NOT NULL DEFAULT '',
    oipm_prod_code int NOT NULL DEFAULT 0,
    oipm_created_date datetime NULL DEFAULT getdate(),
    oipm_modified_date datetime NULL
)
GO

-- The columns of a screen's download (ExportToExcel.ExportDT; wofdc_data_type a System type's name without
-- "System."): 1 the invoice's lines (ufn_xml_sales_invoice_detail), 2 the order report's order lines (OrderItem).
CREATE TABLE web_order_file_download_columns (
    wofdc_screen_id int NOT NULL,
    wofdc_field_name varchar(100) NOT NULL,
    wofdc_caption varchar(100) NOT NULL DEFAULT '',
    wofdc_data_type varchar(50) NOT NULL DEFAULT 'String',
    wofdc_visible bit NOT NULL DEFAULT 1,
    wofdc_order int NOT NULL DEFAULT 0
)
GO
INSERT INTO web_order_file_download_columns (wofdc_screen_id, wofdc_field_name, wofdc_caption, wofdc_data_type, wofdc_order) VALUES
(1, 'sno', 'S.No', 'Int32', 1), (1, 'prod_code', 'Code', 'String', 2), (1, 'prod_name', 'Product', 'String', 3), (1, 'qty', 'Qty', 'Decimal', 4),
(1, 'free', 'Free', 'Decimal', 5), (1, 'rate', 'Rate', 'Decimal', 6), (1, 'amount', 'Amount', 'Decimal', 7),
(2, 'Row_Number', 'S.No', 'Int32', 1), (2, 'Product_Code', 'Code', 'String', 2), (2, 'Product_Name', 'Product', 'String', 3),
(2, 'Quantity', 'Qty', 'Decimal', 4), (2, 'Free', 'Free', 'Decimal', 5), (2, 'Price', 'Rate', 'Decimal', 6), (2, 'total', 'Amount', 'Decimal', 7)
GO

CREATE TABLE user_order_sequence_master (
    uosm_user_type varchar(5) NOT NULL,
    uosm_user_id int NOT NULL,
    uosm_seqno bigint NOT NULL DEFAULT 0,
    uosm_timestampvalue bigint NOT NULL DEFAULT 0,
    uosm_timestamp timestamp NULL -- rowversion: OrderService reads (uosm_timestamp+0) as the row's change stamp
)
GO

-- A customer's latest transactions (bills, receipts, returns) for the mobile app; whoever writes a row gives it
-- a ctth_timestamp above every earlier one (the app asks for the rows above its last).
IF OBJECT_ID('customer_top_transaction_history') IS NULL
CREATE TABLE customer_top_transaction_history (
    ctth_pkid bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    ctth_customercode int NOT NULL DEFAULT 0,
    ctth_customername varchar(100) NOT NULL DEFAULT '',
    ctth_trantype varchar(20) NOT NULL DEFAULT '',
    ctth_trannumber varchar(50) NOT NULL DEFAULT '',
    ctth_trandate datetime NULL,
    ctth_tranamount money NOT NULL DEFAULT 0,
    ctth_refdate datetime NULL,
    ctth_refnumber varchar(50) NULL,
    ctth_remarks varchar(500) NOT NULL DEFAULT '',
    ctth_companyid int NOT NULL DEFAULT 0,
    ctth_timestamp bigint NOT NULL DEFAULT 0,
    ctth_sync_date datetime NULL DEFAULT getdate()
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_customercode') ALTER TABLE customer_top_transaction_history ADD ctth_customercode int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_customername') ALTER TABLE customer_top_transaction_history ADD ctth_customername varchar(100) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_trantype') ALTER TABLE customer_top_transaction_history ADD ctth_trantype varchar(20) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_trannumber') ALTER TABLE customer_top_transaction_history ADD ctth_trannumber varchar(50) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_trandate') ALTER TABLE customer_top_transaction_history ADD ctth_trandate datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_tranamount') ALTER TABLE customer_top_transaction_history ADD ctth_tranamount money NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_refdate') ALTER TABLE customer_top_transaction_history ADD ctth_refdate datetime NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_refnumber') ALTER TABLE customer_top_transaction_history ADD ctth_refnumber varchar(50) NULL
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_remarks') ALTER TABLE customer_top_transaction_history ADD ctth_remarks varchar(500) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_companyid') ALTER TABLE customer_top_transaction_history ADD ctth_companyid int NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_timestamp') ALTER TABLE customer_top_transaction_history ADD ctth_timestamp bigint NOT NULL DEFAULT 0
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('customer_top_transaction_history') AND name = 'ctth_sync_date') ALTER TABLE customer_top_transaction_history ADD ctth_sync_date datetime NULL DEFAULT getdate()
GO

-- Expiry / return entries made on the web (ExpiryManagement): one header per save, its items.
CREATE TABLE weborder_expiry_header (
    weh_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY,
    weh_custcode int NOT NULL DEFAULT 0,
    weh_companyid int NOT NULL DEFAULT 0,
    weh_created_date datetime NULL DEFAULT getdate()
)
GO

CREATE TABLE weborder_expiry_detail (
    wemd_weh_id int NOT NULL,
    wemd_rowno int NOT NULL DEFAULT 0,
    wemd_product_code int NOT NULL DEFAULT 0,
    wemd_batchno varchar(50) NULL,
    wemd_expiry varchar(20) NULL,
    wemd_qty money NOT NULL DEFAULT 0,
    wemd_mrp money NOT NULL DEFAULT 0,
    wemd_reason varchar(200) NULL
)
GO

-- The rows ExpiryManagement.ExpirySave passes (the page's JSON rows without screentag/customername/utype).
CREATE TYPE weborder_expiry_type AS TABLE (
    weh_custcode int,
    weh_companyid int,
    wemd_rowno int,
    wemd_product_code int,
    wemd_batchno varchar(50),
    wemd_expiry varchar(20),
    wemd_qty money,
    wemd_mrp money,
    wemd_reason varchar(200)
)
GO

IF OBJECT_ID('mfr_master') IS NULL
CREATE TABLE mfr_master (
    mfr_code int NOT NULL PRIMARY KEY,
    mfr_name varchar(100) NOT NULL DEFAULT '',
    mfr_shortname varchar(10) NOT NULL DEFAULT '',
    mfr_activemode bit NOT NULL DEFAULT 1
)
GO
-- when another area made the table first, the columns this site reads are added to it
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_name') ALTER TABLE mfr_master ADD mfr_name varchar(100) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_shortname') ALTER TABLE mfr_master ADD mfr_shortname varchar(10) NOT NULL DEFAULT ''
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID('mfr_master') AND name = 'mfr_activemode') ALTER TABLE mfr_master ADD mfr_activemode bit NOT NULL DEFAULT 1
GO

-- Who may log in to the site: customers (Utype C, login name = alternate code, else the code) and
-- representatives (R; RC = a rep who sees only the customers mapped to him).
CREATE VIEW QryGetWebUser
AS
SELECT cus_code AS code,
       CASE WHEN ltrim(rtrim(cus_alternatecode)) = '' THEN cast(cus_code AS varchar(20)) ELSE ltrim(rtrim(cus_alternatecode)) END AS name,
       cus_webpassword AS pwd, 'C' AS Utype, cus_activemode AS isactive, cus_companyid AS companyid
FROM customer_master
UNION ALL
SELECT rep_code AS code, rep_name AS name, rep_pwd AS pwd,
       CASE WHEN rep_mapcustonly = 1 THEN 'RC' ELSE 'R' END AS Utype, rep_activemode AS isactive, 0 AS companyid
FROM rep_master
GO

-- Products as the web shows them: stock of the product's company, sales tax percentage, offer text.
CREATE VIEW QryGetWebProduct
AS
SELECT pm.prod_baseunit, pm.prod_code, pm.prod_companyid, pm.prod_drugname, pm.prod_mfrshortname, pm.prod_name,
       pm.prod_pack, pm.prod_rackno, pm.prod_recent_mrp, isnull(cwts.cwts_total_stock, 0) AS qty,
       isnull(tm.tax_vat, 0) AS tax, pm.prod_recent_salrate, '' AS Offer,
       CASE WHEN pm.prod_activemode = 1 THEN 1 ELSE 0 END AS PStatus
FROM product_master AS pm
LEFT JOIN company_wise_total_stock AS cwts ON cwts.cwts_product_code = pm.prod_code AND cwts.cwts_company_code = pm.prod_companyid
LEFT JOIN tax_master AS tm ON tm.tax_code = pm.prod_recent_saltax
WHERE pm.prod_activemode = 1
GO

-- Bills (sales_header/_detail) as the invoice report and the home page count them.
CREATE VIEW uvw_Sales_Invoice_Detail
AS
SELECT sh.sh_seqno AS sid_seqno, sh.sh_companyid AS sid_companyid, sh.sh_tranyear AS sid_tranyear,
       sh.sh_billno AS sid_billno, sh.sh_billdate AS sid_billdate, convert(date, sh.sh_billdate) AS flt_sid_billdate,
       sh.sh_custcode AS sid_cust_code, cm.cus_name AS sid_cust_name, cm.cus_repcode AS sid_rep_code,
       sh.sh_billamount AS sid_billamount, sh.sh_orderno AS sid_orderno,
       CASE WHEN isnull(sh.sh_orderno, '') = '' THEN 'Direct Bill' ELSE 'Order Bill' END AS sid_ordertype
FROM sales_header AS sh
LEFT JOIN customer_master AS cm ON cm.cus_code = sh.sh_custcode
WHERE sh.sh_billmode = 0
GO

CREATE VIEW uvw_outstanding_detail
AS
SELECT osd.osd_companycode, osd.osd_tranyear, osd.osd_seqno, osd.osd_cus_code, osd.osd_voucherno, osd.osd_billdate,
       osd.osd_billamount, osd.osd_balance, datediff(day, osd.osd_billdate, getdate()) AS osd_days, osd.osd_timestamp
FROM outstanding_detail AS osd
WHERE osd.osd_balance <> 0
GO

-- Companies a login may order from ('' = none): the site's companies (configuration WOCompanyid),
-- for a rep only those in his access list when he has one.
CREATE FUNCTION dbo.ufn_check_company_access_login_user (@usertype varchar(5), @code int)
RETURNS varchar(200)
AS
BEGIN
    DECLARE @companies varchar(200)
    SELECT @companies = isnull((SELECT TOP 1 Conf_value FROM configuration WHERE conf_name = 'WOCompanyid'), '1')
    IF ltrim(rtrim(@companies)) = '' SET @companies = '1'
    IF @usertype = 'C'
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM customer_master WHERE cus_code = @code AND cus_activemode = 1) RETURN ''
        RETURN @companies
    END
    DECLARE @access varchar(200)
    SELECT @access = ltrim(rtrim(rep_accesscompany)) FROM rep_master WHERE rep_code = @code AND rep_activemode = 1
    IF @access IS NULL RETURN ''
    IF @access = '' RETURN @companies
    RETURN @access
END
GO

CREATE PROCEDURE usp_web_configuration_setting
AS
BEGIN
    SELECT conf_name, Conf_value AS conf_value FROM configuration
END
GO

CREATE PROCEDURE usp_mfr_list
    @activeonly int = 1,
    @mfrcode int = 0,
    @companyid int = 0,
    @withproducts int = 1
AS
BEGIN
    SELECT mfr_code, mfr_name, mfr_shortname FROM mfr_master
    WHERE (@activeonly = 0 OR mfr_activemode = 1) AND (@mfrcode = 0 OR mfr_code = @mfrcode)
    ORDER BY mfr_name
END
GO

-- One customer with company, rep and outstanding (bills with a balance; negative balances are on-account money).
CREATE PROCEDURE usp_customer_detail
    @cuscode varchar(20)
AS
BEGIN
    SELECT cm.cus_code, cm.cus_name, cm.cus_alternatecode, cm.cus_street, cm.cus_address, cm.cus_place, cm.cus_pin,
           cm.cus_mobile, cm.cus_companyid, cmp.cmp_name, cm.cus_mfrcode, cm.cus_repcode, isnull(rm.rep_name, '') AS rep_name,
           cm.cus_crdays, cm.cus_crlimit, cm.cus_gstno,
           isnull((SELECT sum(osd_balance) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance > 0), 0) AS cus_outstand_amount,
           isnull((SELECT count(*) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance > 0), 0) AS cus_outstand_bill_count,
           isnull((SELECT sum(osd_balance) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code), 0) AS totaloutstandingwithsalereturn,
           isnull((SELECT -sum(osd_balance) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance < 0), 0) AS onaccountamount,
           isnull((SELECT max(osd_days) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance > 0), 0) AS mincrdayscount
    FROM customer_master AS cm
    LEFT JOIN company_master AS cmp ON cmp.cmp_id = cm.cus_companyid
    LEFT JOIN rep_master AS rm ON rm.rep_code = cm.cus_repcode
    WHERE cast(cm.cus_code AS varchar(20)) = ltrim(rtrim(@cuscode))
END
GO

-- Product pick list: @stockonly 1 = only products in stock; @search part of the name or code; @top rows
-- (0 = all); @prodcodes a comma list of codes ('' = any); @activeonly 1 = active products only;
-- @lasttimestamp > 0: only products changed after it (mobile sync).
CREATE PROCEDURE usp_web_product_list
    @stockonly int = 0,
    @custid bigint = 0,
    @search varchar(200) = '',
    @startswith varchar(5) = '0',
    @top int = 0,
    @prodcodes varchar(max) = '',
    @activeonly int = 1,
    @lasttimestamp bigint = -1
AS
BEGIN
    IF @top <= 0 SET @top = 2147483647
    SELECT TOP (@top) pm.prod_code, pm.prod_name, pm.prod_alternatecode, pm.prod_drugname, pm.prod_pack, pm.prod_boxpack,
           pm.prod_recent_salrate, pm.prod_recent_mrp, pm.prod_mfrshortname, pm.prod_companyid, pm.prod_minbillqty,
           pm.prod_baseunit, pm.prod_timestamp, isnull(cmp.cmp_shortname, '') AS cmp_shortname,
           isnull(cwts.cwts_total_stock, 0) AS qty, isnull(cwts.cwts_total_stock, 0) AS config_qty,
           isnull(tm.tax_vat, 0) AS tax, '' AS Offer,
           isnull(datediff(day, getdate(), cwts.cwts_min_expiry), 9999) AS prod_expiry_age, pm.prod_mfrcode,
           convert(varchar(10), cwts.cwts_min_expiry, 120) AS prod_recent_expiry, pm.prod_timestamp AS Prodtimestamp,
           CASE WHEN pm.prod_activemode = 1 THEN 1 ELSE 0 END AS PStatus, count(*) OVER () AS totalrecord, 1 AS pagecount, @top AS incrementalcount,
           replace(replace(replace(upper(pm.prod_name), ' ', ''), '-', ''), '.', '') AS Prod_NameAZ09,
           convert(varchar(10), isnull(cwts.cwts_min_expiry, dateadd(year, 5, getdate())), 120) AS prod_min_expiry
    FROM product_master AS pm
    LEFT JOIN company_wise_total_stock AS cwts ON cwts.cwts_product_code = pm.prod_code AND cwts.cwts_company_code = pm.prod_companyid
    LEFT JOIN company_master AS cmp ON cmp.cmp_id = pm.prod_companyid
    LEFT JOIN tax_master AS tm ON tm.tax_code = pm.prod_recent_saltax
    WHERE (@activeonly = 0 OR pm.prod_activemode = 1)
      AND (@stockonly = 0 OR isnull(cwts.cwts_total_stock, 0) > 0)
      AND (@search = '' OR pm.prod_name LIKE (CASE WHEN @startswith = '1' THEN '' ELSE '%' END) + @search + '%' OR pm.prod_alternatecode LIKE @search + '%')
      AND (@prodcodes = '' OR charindex(',' + cast(pm.prod_code AS varchar(20)) + ',', ',' + replace(@prodcodes, ' ', '') + ',') > 0)
      AND (@lasttimestamp <= 0 OR pm.prod_timestamp > @lasttimestamp)
    ORDER BY pm.prod_name
END
GO

-- The pick-list columns for a login type, as one JSON array in one row:
-- [{"id":..,"name":..,"column":..,"index":..,"active":0/1,"hidden":0/1}, ...]
CREATE PROCEDURE usp_get_lov_setting_json_format
    @lovtype int = 1,
    @usertype varchar(5) = ''
AS
BEGIN
    SELECT '[' + isnull(stuff((SELECT ',{"id":' + cast(wlfd_id AS varchar(10)) + ',"name":"' + wlfd_name + '","column":"' + wlfd_column_name
              + '","index":' + cast(wlfd_array_index AS varchar(10)) + ',"active":' + cast(cast(wlfd_active AS int) AS varchar(1))
              + ',"hidden":' + cast(cast(wlfd_always_hiden AS int) AS varchar(1)) + '}'
           FROM web_lov_framework_detail
           WHERE wlfd_usertype = '' OR wlfd_usertype = @usertype
           ORDER BY wlfd_array_index
           FOR XML PATH('')), 1, 1, ''), '') + ']' AS lov_columns
END
GO

-- Keeps a login's cart for a screen; empty header and detail clear it.
CREATE PROCEDURE usp_save_cookies_data
    @loginid varchar(50),
    @header varchar(max),
    @detail varchar(max),
    @screentag varchar(10)
AS
BEGIN
    DELETE FROM cookies_data WHERE cd_loginid = @loginid AND cd_screen_tag = @screentag
    IF isnull(@header, '') <> '' OR isnull(@detail, '') <> ''
        INSERT INTO cookies_data (cd_loginid, cd_screen_tag, cd_header_value, cd_detail_value, cd_modified_date)
        VALUES (@loginid, @screentag, @header, @detail, getdate())
END
GO

-- Web orders (soh_generatedby 'C' customer, 'R'/'RC' rep; generatedBy 'Customer' or 'Rep') of a login between two dates.
-- @type '0' = saved orders, '1' = orders still being entered (not saved). @usertype/@code '' = everyone; 'RCM' (the
-- mobile app's rep who sees only his mapped customers) = the orders of the customers mapped to the rep @code.
-- The dates come either as dates ('yyyy-MM-dd') or as T-SQL date expressions ('convert(date,getdate())').
-- soh_orderno: the order's number, as the order page tells it (its billno), or the mobile app's own (soh_weborderno).
CREATE PROCEDURE usp_webOrderStatus
    @type varchar(5),
    @usertype varchar(5),
    @code varchar(20),
    @fromdate varchar(200),
    @todate varchar(200)
AS
BEGIN
    DECLARE @f varchar(250), @t varchar(250), @where varchar(1000), @sql varchar(max)
    SET @f = CASE WHEN isdate(ltrim(rtrim(@fromdate))) = 1 THEN '''' + ltrim(rtrim(@fromdate)) + '''' ELSE @fromdate END
    SET @t = CASE WHEN isdate(ltrim(rtrim(@todate))) = 1 THEN '''' + ltrim(rtrim(@todate)) + '''' ELSE @todate END
    SET @where = ' WHERE soh.soh_billmode = ' + CASE WHEN @type = '1' THEN '1' ELSE '0' END
    IF @type <> '1' AND ltrim(rtrim(@fromdate)) <> ''
        SET @where = @where + ' AND convert(date, soh.soh_billdate) BETWEEN convert(date, ' + @f + ') AND convert(date, ' + @t + ')'
    IF @usertype = 'C' AND @code <> ''
        SET @where = @where + ' AND soh.soh_customercode = ' + cast(cast(@code AS int) AS varchar(20))
    IF @usertype IN ('R', 'RC') AND @code <> ''
        SET @where = @where + ' AND soh.soh_userid = ' + cast(cast(@code AS int) AS varchar(20)) + ' AND soh.soh_generatedby <> ''C'''
    IF @usertype = 'RCM' AND @code <> ''
        SET @where = @where + ' AND cm.cus_repcode = ' + cast(cast(@code AS int) AS varchar(20))
    SET @sql = 'SELECT soh.soh_seqno, soh.soh_companyid, soh.soh_tranyear, soh.soh_billno, soh.soh_billdate, soh.soh_customercode,'
        + ' cm.cus_name, cm.cus_street, cm.cus_address, cm.cus_place, cm.cus_repcode, cmp.cmp_name, soh.soh_amount, soh.soh_visittype, soh.soh_remarks, soh.soh_weborderno,'
        + ' isnull(nullif(soh.soh_weborderno, ''''), cast(soh.soh_billno AS varchar(30))) AS soh_orderno,'
        + ' isnull((SELECT sum(o.osd_balance) FROM uvw_outstanding_detail AS o WHERE o.osd_cus_code = soh.soh_customercode AND o.osd_balance > 0), 0) AS cus_outstand_amount,'
        + ' CASE WHEN soh.soh_generatedby = ''C'' THEN ''Customer'' ELSE ''Rep'' END AS generatedBy,'
        + ' CASE WHEN soh.soh_generatedby = ''C'' THEN cm.cus_name ELSE isnull(rm.rep_name, '''') END AS generatedByName,'
        + ' CASE WHEN NOT EXISTS (SELECT 1 FROM salesorder_billed_detail AS b WHERE b.sobd_seqno = CASE WHEN soh.soh_visittype IN (''VD'', ''VP'') THEN soh.soh_weborderno ELSE cast(soh.soh_seqno AS varchar(30)) END AND b.sobd_companyid = soh.soh_companyid AND b.sobd_tranyear = soh.soh_tranyear) THEN ''Pending'''
        + ' WHEN EXISTS (SELECT 1 FROM salesorder_detail AS d WHERE d.sod_seqno = soh.soh_seqno AND d.sod_companyid = soh.soh_companyid AND d.sod_tranyear = soh.soh_tranyear'
        + '   AND d.sod_qty > isnull((SELECT sum(b.sobd_billed_qty) FROM salesorder_billed_detail AS b WHERE b.sobd_seqno = CASE WHEN soh.soh_visittype IN (''VD'', ''VP'') THEN soh.soh_weborderno ELSE cast(soh.soh_seqno AS varchar(30)) END AND b.sobd_companyid = d.sod_companyid AND b.sobd_tranyear = d.sod_tranyear AND b.sobd_product_code = d.sod_product_code), 0)) THEN ''Partial Billed'''
        + ' ELSE ''Billed'' END AS orderstatus,'
        + ' CASE WHEN soh.soh_generatedby = ''M'' THEN ''Mobile Order'' ELSE ''Web Order'' END AS OrderType,'
        + ' cast(soh.soh_seqno AS varchar(30)) + ''~'' + cast(soh.soh_companyid AS varchar(10)) + ''~'' + soh.soh_tranyear AS sod_billno'
        + ' FROM salesorder_header AS soh'
        + ' LEFT JOIN customer_master AS cm ON cm.cus_code = soh.soh_customercode'
        + ' LEFT JOIN rep_master AS rm ON rm.rep_code = soh.soh_userid'
        + ' LEFT JOIN company_master AS cmp ON cmp.cmp_id = soh.soh_companyid'
        + @where
        + ' ORDER BY soh.soh_billdate DESC, soh.soh_seqno DESC'
    EXEC (@sql)
END
GO

-- What the CRM is sent after a web order is saved (order group = seqno~company~tranyear of the first order).
CREATE PROCEDURE usp_order_summary_with_json_data
    @group_seqno varchar(250)
AS
BEGIN
    SELECT TOP 1 isnull((SELECT TOP 1 rm_customerid FROM registration_master), 0) AS cwos_crm_cust_code,
           soh.soh_customercode AS cwos_soh_customercode,
           isnull(cm.cus_name, '') + ', ' + isnull(cm.cus_place, '') AS cwos_soh_customer_information,
           soh.soh_tranyear AS cwos_soh_tranyear, soh.soh_group_seqno AS cwos_soh_group_seqno,
           soh.soh_billdate AS cwos_soh_billdate,
           (SELECT sum(h.soh_amount) FROM salesorder_header AS h WHERE h.soh_group_seqno = @group_seqno) AS cwos_soh_amount,
           isnull(stuff((SELECT ',' + cast(h.soh_billno AS varchar(20)) FROM salesorder_header AS h WHERE h.soh_group_seqno = @group_seqno FOR XML PATH('')), 1, 1, ''), '') AS cwos_soh_billno_collection,
           0 AS cwos_soh_timestamp_value,
           '[' + isnull(stuff((SELECT ',{"prod_code":' + cast(d.sod_product_code AS varchar(20)) + ',"qty":' + cast(d.sod_qty AS varchar(30)) + ',"rate":' + cast(d.sod_rate AS varchar(30)) + '}'
                 FROM salesorder_detail AS d INNER JOIN salesorder_header AS h ON h.soh_seqno = d.sod_seqno AND h.soh_companyid = d.sod_companyid AND h.soh_tranyear = d.sod_tranyear
                 WHERE h.soh_group_seqno = @group_seqno FOR XML PATH('')), 1, 1, ''), '') + ']' AS cwos_order_data
    FROM salesorder_header AS soh
    LEFT JOIN customer_master AS cm ON cm.cus_code = soh.soh_customercode
    WHERE soh.soh_group_seqno = @group_seqno
END
GO

-- The parts of a delimited list, one row each (data).
CREATE FUNCTION dbo.ufn_string_split (@list varchar(max), @separator varchar(5))
RETURNS @parts TABLE (data varchar(500))
AS
BEGIN
    DECLARE @pos int
    SET @list = isnull(@list, '')
    WHILE len(@list) > 0
    BEGIN
        SET @pos = charindex(@separator, @list)
        IF @pos = 0
        BEGIN
            INSERT INTO @parts (data) VALUES (ltrim(rtrim(@list)))
            SET @list = ''
        END
        ELSE
        BEGIN
            INSERT INTO @parts (data) VALUES (ltrim(rtrim(substring(@list, 1, @pos - 1))))
            SET @list = substring(@list, @pos + len(@separator), len(@list))
        END
    END
    RETURN
END
GO

-- Reps for the mobile app login (@userid 0 = all).
CREATE PROCEDURE GetUserDetails
    @userid int = 0,
    @Companyid varchar(200) = ''
AS
BEGIN
    SELECT rep_code AS Uid, rep_name AS Name, rep_pwd AS Password, isnull(convert(varchar(10), rep_dob, 103), '') AS birthday,
           rep_maxallowrateless AS MaxAllowRatePre, rep_name AS RepName, rep_accesscompany, rep_mapcustonly
    FROM rep_master
    WHERE rep_activemode = 1 AND (@userid = 0 OR rep_code = @userid)
END
GO

-- Customers for the order pages and the mobile sync: one customer, or all (of a rep) changed after @custtimestamp.
CREATE PROCEDURE getCustomerMasterData_WO
    @CustId int = 0,
    @Companyid varchar(200) = '',
    @RepCode int = 0,
    @custtimestamp bigint = 0,
    @getmaxtoprecordcount bigint = 0
AS
BEGIN
    IF @getmaxtoprecordcount <= 0 SET @getmaxtoprecordcount = 2147483647
    SELECT TOP (@getmaxtoprecordcount) cm.cus_code AS Cus_Code, cm.cus_name AS Cus_Name, cm.cus_alternatecode, cm.cus_street AS Cus_Street,
           cm.cus_address AS Cus_Address, cm.cus_place AS Cus_Place, cm.cus_mobile AS Cus_Mobile, cm.cus_officephone1 AS Cus_OfficePhone1,
           cm.cus_companyid AS Cus_CompanyID, cm.cus_crdays AS Cus_CrDays, cm.cus_crlimit AS Cus_CrLimit, cm.cus_repcode,
           (SELECT rm.rep_name FROM rep_master AS rm WHERE rm.rep_code = cm.cus_repcode) AS rep_name,
           cm.cus_mfrcode, cm.cus_webshowoffer, cm.cus_fifo_tran_crdays_count,
           isnull((SELECT sum(osd_balance) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance > 0), 0) AS Cus_outstand_amount,
           isnull((SELECT count(*) FROM uvw_outstanding_detail WHERE osd_cus_code = cm.cus_code AND osd_balance > 0), 0) AS Cus_outstand_bill_count,
           CASE WHEN cm.cus_activemode = 1 THEN 1 ELSE 0 END AS CStatus, (cm.cus_timestamp + 0) AS Custimestamp
    FROM customer_master AS cm
    WHERE (@CustId = 0 OR cm.cus_code = @CustId)
      AND (@RepCode = 0 OR cm.cus_repcode = @RepCode)
      AND cm.cus_timestamp >= @custtimestamp
    ORDER BY cm.cus_timestamp
END
GO

-- Outstanding per customer and company (getOutstandingSummary) and bill by bill (getOutstandingDetail).
CREATE PROCEDURE getOutstandingSummary
    @CustId int = 0,
    @custtimestamp bigint = 0,
    @Companyid varchar(200) = '',
    @RepCode int = 0,
    @getmaxtoprecordcount bigint = 0
AS
BEGIN
    IF @getmaxtoprecordcount <= 0 SET @getmaxtoprecordcount = 2147483647
    SELECT TOP (@getmaxtoprecordcount) osd.osd_cus_code AS osd_Cus_code, osd.osd_companycode, cmp.cmp_name, cmp.cmp_shortname,
           sum(osd.osd_balance) AS Balance, count(*) AS BillCount, max(osd.osd_timestamp + 0) AS osdmaxtimestamp
    FROM uvw_outstanding_detail AS osd
    INNER JOIN customer_master AS cm ON cm.cus_code = osd.osd_cus_code
    LEFT JOIN company_master AS cmp ON cmp.cmp_id = osd.osd_companycode
    WHERE (@CustId = 0 OR osd.osd_cus_code = @CustId) AND (@RepCode = 0 OR cm.cus_repcode = @RepCode)
      AND (@Companyid = '' OR @Companyid = '0' OR charindex(',' + cast(osd.osd_companycode AS varchar(10)) + ',', ',' + @Companyid + ',') > 0)
    GROUP BY osd.osd_cus_code, osd.osd_companycode, cmp.cmp_name, cmp.cmp_shortname
    HAVING max(osd.osd_timestamp) >= @custtimestamp
END
GO

CREATE PROCEDURE getOutstandingDetail
    @CustId int,
    @Companyid varchar(200) = '',
    @getmaxtoprecordcount bigint = 0
AS
BEGIN
    IF @getmaxtoprecordcount <= 0 SET @getmaxtoprecordcount = 2147483647
    SELECT TOP (@getmaxtoprecordcount) osd.osd_cus_code, osd.osd_companycode, osd.osd_tranyear, osd.osd_seqno, osd.osd_voucherno,
           'Sales' AS osd_TransType, convert(varchar(10), osd.osd_billdate, 103) AS osd_voucherdate,
           convert(varchar(10), (SELECT min(o.osd_billdate) FROM uvw_outstanding_detail AS o WHERE o.osd_cus_code = osd.osd_cus_code), 103) AS osd_minvoucherdate,
           convert(varchar(10), (SELECT max(o.osd_billdate) FROM uvw_outstanding_detail AS o WHERE o.osd_cus_code = osd.osd_cus_code), 103) AS osd_maxvoucherdate,
           convert(varchar(10), dateadd(day, isnull(cm.cus_crdays, 0), osd.osd_billdate), 103) AS osd_duedate,
           osd.osd_days AS Days, osd.osd_billamount, osd.osd_balance, cmp.cmp_name, cmp.cmp_shortname
    FROM uvw_outstanding_detail AS osd
    INNER JOIN customer_master AS cm ON cm.cus_code = osd.osd_cus_code
    LEFT JOIN company_master AS cmp ON cmp.cmp_id = osd.osd_companycode
    WHERE osd.osd_cus_code = @CustId
      AND (@Companyid = '' OR @Companyid = '0' OR charindex(',' + cast(osd.osd_companycode AS varchar(10)) + ',', ',' + @Companyid + ',') > 0)
    ORDER BY osd.osd_billdate
END
GO

-- The outstanding page: bills of a customer with a balance (@negative 1 = show credit balances too).
CREATE PROCEDURE usp_outstanding_detail
    @cuscode varchar(20),
    @negative int = 0
AS
BEGIN
    SELECT row_number() OVER (ORDER BY osd.osd_billdate) AS Num, osd.osd_voucherno AS osd_billno, osd.osd_billdate,
           osd.osd_days AS Days, osd.osd_billamount, osd.osd_balance, cmp.cmp_name, osd.osd_seqno, osd.osd_companycode, osd.osd_tranyear,
           cast(osd.osd_seqno AS varchar(20)) + ';' + cast(osd.osd_companycode AS varchar(10)) + ';' + osd.osd_tranyear AS osd_key
    FROM uvw_outstanding_detail AS osd
    LEFT JOIN company_master AS cmp ON cmp.cmp_id = osd.osd_companycode
    WHERE cast(osd.osd_cus_code AS varchar(20)) = ltrim(rtrim(@cuscode)) AND (@negative = 1 OR osd.osd_balance > 0)
    ORDER BY osd.osd_billdate
END
GO

-- Bills between two dates: @summary 1 = bill count and value per customer (of a rep), 0 = the bills of one customer.
CREATE PROCEDURE usp_Sales_Invoice_Detail
    @repcode int,
    @custcode int,
    @fromdate varchar(30),
    @todate varchar(30),
    @summary int
AS
BEGIN
    IF @summary = 1
        SELECT sid.sid_cust_code, cm.cus_name, cm.cus_address, count(*) AS billcount, sum(sid.sid_billamount) AS billvalue
        FROM uvw_Sales_Invoice_Detail AS sid
        INNER JOIN customer_master AS cm ON cm.cus_code = sid.sid_cust_code
        WHERE sid.flt_sid_billdate BETWEEN convert(date, @fromdate) AND convert(date, @todate)
          AND (@custcode = 0 OR sid.sid_cust_code = @custcode) AND (@repcode = 0 OR cm.cus_repcode = @repcode)
        GROUP BY sid.sid_cust_code, cm.cus_name, cm.cus_address
    ELSE
        SELECT sid.sid_seqno, sid.sid_companyid, sid.sid_tranyear, sid.sid_billno, sid.sid_billdate, sid.sid_cust_code, cm.cus_name,
               cm.cus_repcode, cmp.cmp_name, sid.sid_billamount, sid.sid_ordertype,
               cast(sid.sid_seqno AS varchar(20)) + '~' + cast(sid.sid_companyid AS varchar(10)) + '~' + sid.sid_tranyear AS sid_key
        FROM uvw_Sales_Invoice_Detail AS sid
        INNER JOIN customer_master AS cm ON cm.cus_code = sid.sid_cust_code
        LEFT JOIN company_master AS cmp ON cmp.cmp_id = sid.sid_companyid
        WHERE sid.flt_sid_billdate BETWEEN convert(date, @fromdate) AND convert(date, @todate)
          AND (@custcode = 0 OR sid.sid_cust_code = @custcode)
        ORDER BY sid.sid_billdate DESC
END
GO

-- One bill's items as XML (<NewDataSet><Table>..</Table></NewDataSet>, read by ExportToExcel.LoadXml) with its bill number, date and kind.
CREATE FUNCTION dbo.ufn_xml_sales_invoice_detail (@seqno bigint, @companyid int, @tranyear varchar(10))
RETURNS @bill TABLE (sid_xml varchar(max), sid_billno bigint, sid_billdate varchar(10), sid_ordertype varchar(50))
AS
BEGIN
    DECLARE @xml varchar(max)
    SET @xml = ''
    SELECT @xml = @xml + '<Table><sno>' + cast(sd.sd_sno AS varchar(10)) + '</sno><prod_code>' + cast(sd.sd_product_code AS varchar(20))
                + '</prod_code><prod_name>' + replace(replace(replace(isnull(sd.sd_product_name, ''), '&', '&amp;'), '<', '&lt;'), '>', '&gt;')
                + '</prod_name><qty>' + cast(sd.sd_qty AS varchar(30)) + '</qty><free>' + cast(sd.sd_free AS varchar(30))
                + '</free><rate>' + cast(sd.sd_rate AS varchar(30)) + '</rate><amount>' + cast(sd.sd_amount AS varchar(30)) + '</amount></Table>'
    FROM sales_detail AS sd
    WHERE sd.sd_seqno = @seqno AND sd.sd_companyid = @companyid AND sd.sd_tranyear = @tranyear
    ORDER BY sd.sd_sno
    INSERT INTO @bill (sid_xml, sid_billno, sid_billdate, sid_ordertype)
    SELECT '<NewDataSet>' + @xml + '</NewDataSet>', sh.sh_billno, convert(varchar(10), sh.sh_billdate, 103),
           CASE WHEN isnull(sh.sh_orderno, '') = '' THEN 'Direct Bill' ELSE 'Order Bill' END
    FROM sales_header AS sh
    WHERE sh.sh_seqno = @seqno AND sh.sh_companyid = @companyid AND sh.sh_tranyear = @tranyear
    RETURN
END
GO

-- Customers (of a rep, 0 = all) with bills older than their credit days; mincrdayscount = age of the oldest such bill.
CREATE FUNCTION dbo.ufn_CreditDaysExceedCustomers (@repcode int)
RETURNS TABLE
AS
RETURN (
    SELECT cm.cus_code, cm.cus_name, cm.cus_address, cm.cus_crdays AS Cus_CrDays, cm.cus_mobile AS Cus_Mobile,
           sum(osd.osd_balance) AS Cus_outstand_amount, count(*) AS Cus_outstand_bill_count, max(osd.osd_days) AS mincrdayscount
    FROM customer_master AS cm
    INNER JOIN uvw_outstanding_detail AS osd ON osd.osd_cus_code = cm.cus_code
    WHERE (@repcode = 0 OR cm.cus_repcode = @repcode OR cm.cus_code = @repcode) AND osd.osd_balance > 0 AND osd.osd_days > cm.cus_crdays
    GROUP BY cm.cus_code, cm.cus_name, cm.cus_address, cm.cus_crdays, cm.cus_mobile
)
GO

-- Scroll messages changed after a timestamp (mobile sync).
CREATE FUNCTION dbo.ufn_web_scroll_setting (@lasttimestamp bigint)
RETURNS TABLE
AS
RETURN (
    SELECT wss_id, wss_title, wss_message, wss_from_date, wss_to_date, wss_order, wss_active, (wss_timestamp + 0) AS wss_timestamp_value
    FROM web_scroll_setting
    WHERE (wss_timestamp + 0) > @lasttimestamp
)
GO

-- Companies and the site settings for the mobile app (configuration rows changed after nothing: all).
CREATE PROCEDURE usp_configration_list
    @lasttimestamp bigint = 0
AS
BEGIN
    SELECT cmp.cmp_id AS Cmp_id, cmp.cmp_name AS Cmp_Name, cmp.cmp_address, cmp.cmp_mobileno, cmp.cmp_email, cmp.cmp_shortname,
           c.conf_name, c.Conf_value AS conf_value, c.conf_name AS cm_config_caption
    FROM configuration AS c
    CROSS JOIN company_master AS cmp
    WHERE cmp.cmp_id = isnull((SELECT TOP 1 cast(Conf_value AS int) FROM configuration WHERE conf_name = 'WOdefaultCompany'), 1)
END
GO

-- The mobile app's menu for a login type (wo_user_configuration 'MM' rows; wuc_value B both, C customers, E reps).
CREATE PROCEDURE usp_mobile_menu_list
    @usertype varchar(5)
AS
BEGIN
    SELECT wuc_id, wuc_caption, wuc_mobile_url, wuc_mobile_url_argument, wuc_mobile_parent_id, wuc_mobile_position,
           wuc_mobile_home_screen, wuc_mobile_screen_landscape
    FROM wo_user_configuration
    WHERE wuc_type = 'MM' AND wuc_active = 1
      AND (wuc_value = 'B' OR (wuc_value = 'C' AND @usertype = 'C') OR (wuc_value = 'E' AND @usertype <> 'C'))
    ORDER BY wuc_mobile_position
END
GO

-- Last order number a mobile user used (kept so the app continues its own numbering).
CREATE PROCEDURE usp_save_user_order_sequence_master
    @usertype varchar(5),
    @userid int,
    @seqno bigint
AS
BEGIN
    IF EXISTS (SELECT 1 FROM user_order_sequence_master WHERE uosm_user_type = @usertype AND uosm_user_id = @userid)
        UPDATE user_order_sequence_master SET uosm_seqno = @seqno, uosm_timestampvalue = uosm_timestampvalue + 1
        WHERE uosm_user_type = @usertype AND uosm_user_id = @userid
    ELSE
        INSERT INTO user_order_sequence_master (uosm_user_type, uosm_user_id, uosm_seqno, uosm_timestampvalue) VALUES (@usertype, @userid, @seqno, 1)
END
GO

-- Web orders of a financial year per month: how many were sent to the CRM and how many not.
CREATE FUNCTION dbo.ufn_get_sync_status_weborder_to_crm (@tranyear varchar(10))
RETURNS TABLE
AS
RETURN (
    SELECT datename(month, soh_billdate) + ' ' + cast(year(soh_billdate) AS varchar(4)) AS Month,
           month(soh_billdate) AS MonthNo,
           sum(CASE WHEN soh_data_uploaded_in_crm = 1 THEN 1 ELSE 0 END) AS Synced,
           sum(CASE WHEN soh_data_uploaded_in_crm = 1 THEN 0 ELSE 1 END) AS NotSynced
    FROM salesorder_header
    WHERE soh_tranyear = @tranyear AND soh_billmode = 0 AND isnull(soh_group_seqno, '') <> ''
    GROUP BY datename(month, soh_billdate) + ' ' + cast(year(soh_billdate) AS varchar(4)), month(soh_billdate)
)
GO

-- Order groups of a month to send again (@sendtype 0 = only those not sent, 1 = all).
CREATE PROCEDURE usp_get_web_order_group_seqno
    @sendtype int,
    @tranyear varchar(10),
    @month varchar(20)
AS
BEGIN
    SELECT DISTINCT soh_group_seqno
    FROM salesorder_header
    WHERE soh_tranyear = @tranyear AND soh_billmode = 0 AND isnull(soh_group_seqno, '') <> ''
      AND (cast(month(soh_billdate) AS varchar(2)) = @month OR datename(month, soh_billdate) = @month)
      AND (@sendtype = 1 OR soh_data_uploaded_in_crm = 0)
END
GO

-- Saves an expiry entry; @result is JSON {"Result": entry number, "ErrorMessage": ""}.
CREATE PROCEDURE usp_save_weborder_expiry_detail
    @expiry_detail weborder_expiry_type READONLY,
    @result varchar(500) OUTPUT
AS
BEGIN
    DECLARE @id int
    IF NOT EXISTS (SELECT 1 FROM @expiry_detail)
    BEGIN
        SET @result = '{"Result":"","ErrorMessage":"No items to save."}'
        RETURN
    END
    INSERT INTO weborder_expiry_header (weh_custcode, weh_companyid)
    SELECT TOP 1 weh_custcode, weh_companyid FROM @expiry_detail
    SET @id = SCOPE_IDENTITY()
    INSERT INTO weborder_expiry_detail (wemd_weh_id, wemd_rowno, wemd_product_code, wemd_batchno, wemd_expiry, wemd_qty, wemd_mrp, wemd_reason)
    SELECT @id, wemd_rowno, wemd_product_code, wemd_batchno, wemd_expiry, wemd_qty, wemd_mrp, wemd_reason FROM @expiry_detail
    DELETE FROM cookies_data WHERE cd_loginid = (SELECT TOP 1 cast(weh_custcode AS varchar(50)) FROM @expiry_detail) AND cd_screen_tag = 'WE'
    SET @result = '{"Result":"' + cast(@id AS varchar(20)) + '","ErrorMessage":""}'
END
GO
