-- Test data for the web order site: the installation's registration row (no licence data), one company with
-- its open financial year, a rep, two customers, three products with stock.
INSERT INTO registration_master (rm_customerid, rm_name) VALUES (4711, 'Test Pharma Distributors')
GO
INSERT INTO company_master (cmp_id, cmp_name, cmp_shortname, cmp_street, cmp_place, cmp_city, cmp_pincode, cmp_mobileno, cmp_officephone1, cmp_activemode)
VALUES (1, 'Test Pharma Distributors', 'TPD', '1 Main Street', 'Market', 'Chennai', '600001', '9000000001', '044-100100', 1)
GO
INSERT INTO financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault, fyd_issubmitted)
VALUES (1, '2026-2027', '2026-04-01', '2027-03-31', 1, 0)
GO
INSERT INTO configuration (conf_name, Conf_value) VALUES ('WOCompanyid', '1')
INSERT INTO configuration (conf_name, Conf_value) VALUES ('WOdefaultCompany', '1')
INSERT INTO configuration (conf_name, Conf_value) VALUES ('WOmaxorderline', '50')
GO
INSERT INTO tax_master (tax_code, tax_description, tax_vat) VALUES (1, 'GST 12%', 12)
GO
INSERT INTO rep_master (rep_code, rep_name, rep_pwd, rep_activemode) VALUES (1, 'rep1', 'reppass', 1)
GO
INSERT INTO customer_master (cus_code, cus_alternatecode, cus_name, cus_street, cus_address, cus_place, cus_pin, cus_mobile, cus_webpassword, cus_repcode, cus_companyid, cus_activemode, cus_crdays)
VALUES (101, 'cust1', 'City Medicals', '5 Lake Road', 'Near Bus Stand', 'Chennai', '600002', '9000000101', 'custpass', 1, 1, 1, 30)
INSERT INTO customer_master (cus_code, cus_alternatecode, cus_name, cus_street, cus_address, cus_place, cus_pin, cus_mobile, cus_webpassword, cus_repcode, cus_companyid, cus_activemode, cus_crdays)
VALUES (102, 'cust2', 'Care Pharmacy', '9 Hill Street', 'Opp. Park', 'Chennai', '600003', '9000000102', 'custpass2', 1, 1, 1, 15)
GO
INSERT INTO product_master (prod_code, prod_alternatecode, prod_name, prod_pack, prod_baseunit, prod_mfrshortname, prod_recent_salrate, prod_recent_mrp, prod_recent_saltax, prod_companyid, prod_activemode)
VALUES (1001, 'PARA500', 'PARACETAMOL 500MG TAB', '10S', 1, 'ABC', 10.50, 15.00, 1, 1, 1)
INSERT INTO product_master (prod_code, prod_alternatecode, prod_name, prod_pack, prod_baseunit, prod_mfrshortname, prod_recent_salrate, prod_recent_mrp, prod_recent_saltax, prod_companyid, prod_activemode)
VALUES (1002, 'AMOX250', 'AMOXICILLIN 250MG CAP', '10S', 1, 'XYZ', 42.00, 55.00, 1, 1, 1)
INSERT INTO product_master (prod_code, prod_alternatecode, prod_name, prod_pack, prod_baseunit, prod_mfrshortname, prod_recent_salrate, prod_recent_mrp, prod_recent_saltax, prod_companyid, prod_activemode)
VALUES (1003, 'CETI10', 'CETIRIZINE 10MG TAB', '10S', 1, 'ABC', 8.00, 12.00, 1, 1, 1)
GO
INSERT INTO company_wise_total_stock (cwts_company_code, cwts_product_code, cwts_total_stock, cwts_min_expiry) VALUES (1, 1001, 500, '2028-06-30')
INSERT INTO company_wise_total_stock (cwts_company_code, cwts_product_code, cwts_total_stock, cwts_min_expiry) VALUES (1, 1002, 120, '2028-01-31')
INSERT INTO company_wise_total_stock (cwts_company_code, cwts_product_code, cwts_total_stock, cwts_min_expiry) VALUES (1, 1003, 0, '2027-12-31')
GO
INSERT INTO mfr_master (mfr_code, mfr_name, mfr_shortname) VALUES (1, 'ABC LABS', 'ABC')
INSERT INTO mfr_master (mfr_code, mfr_name, mfr_shortname) VALUES (2, 'XYZ PHARMA', 'XYZ')
GO
INSERT INTO outstanding_detail (osd_companycode, osd_tranyear, osd_seqno, osd_cus_code, osd_voucherno, osd_billdate, osd_billamount, osd_balance)
VALUES (1, '2026-2027', 1, 101, 'B/1', '2026-11-01', 1500, 1200)
GO
INSERT INTO configuration (conf_name, Conf_value) VALUES ('WODonotAllowZeroStock', '0')
INSERT INTO configuration (conf_name, Conf_value) VALUES ('WODonotAllowOrderQtyGreaterThanTotalStock', '0')
GO
-- a bill made today for customer 101 (invoice report, home page count)
INSERT INTO sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billserial, sh_billno, sh_billdate, sh_billmode, sh_custcode, sh_custname, sh_billamount, sh_orderno)
VALUES (1, 1, '2026-2027', 'A', 501, convert(date, getdate()), 0, 101, 'City Medicals', 117.60, '')
GO
INSERT INTO sales_detail (sd_seqno, sd_companyid, sd_tranyear, sd_sno, sd_billno, sd_custcode, sd_product_code, sd_product_name, sd_qty, sd_rate, sd_amount)
VALUES (1, 1, '2026-2027', 1, 501, 101, 1002, 'AMOXICILLIN 250MG CAP', 2, 42, 94.08)
GO
INSERT INTO mobile_data_sync_api_setting (mdsas_id, mdsas_name, mdsas_api_url_name, mdsas_order) VALUES (1, 'Customers', 'GetCustomerDetails', 1)
INSERT INTO mobile_data_sync_api_setting (mdsas_id, mdsas_name, mdsas_api_url_name, mdsas_order) VALUES (2, 'Products', 'GetProductDetails', 2)
GO
