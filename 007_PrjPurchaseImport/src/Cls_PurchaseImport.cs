/*
 * Stages supplier purchase files for import. It keeps per-supplier column mappings in
 * PurImt_Mapping, turns raw expiry and invoice-date text into fixed day/month/year or month/year
 * strings, and writes validated item rows to a staging table through stored procedures. Callers
 * fill the header properties on one instance before calling the save methods, because those
 * methods read the properties rather than taking arguments: supplier code, type, invoice number
 * and date, cash discount, amount and date format. SavePurdetails loads the expiry output mode
 * into a field that GetExpDate and CustomeDateFormat later read, so any conversion done before it
 * uses the default mode "1" (month/year). Validation failures are reported with message boxes and
 * a false or empty return value.
 */
using System;
using System.Windows.Forms;
using GarreDor.Common;
using System.Collections.Generic;
using System.IO;
using System.Data;


namespace PrjPurchaseImport
{
    /// <summary>
    /// One instance carries the state of one import. The static Instance method never reuses an
    /// object, so each call hands back a new one with every property at its default.
    /// </summary>
    class Cls_PurchaseImport
    {
        /// <summary>
        /// Shared helper for the stored-procedure calls. Plain queries in this class create their
        /// own DatabaseUtil each time instead.
        /// </summary>
        DatabaseUtil dbUtil = new DatabaseUtil();
         /// <summary>
         /// Overwritten by Instance on every call with the most recently created object; nothing in
         /// this class reads it back.
         /// </summary>
         static Cls_PurchaseImport instance;
        private int _SupplierCode;
        private int _ItemMapOn;
        private string _InvNO;
        private string _Strtype;
        private DateTime _Invdate;
        private float _Cashdisc;
        private float _InvAmt;
        private string _StrdateFrmt;
        /// <summary>
        /// Expiry output mode. "2" makes conversions produce dd/MM/yyyy and any other value
        /// produces MM/yyyy. It starts as "1" and is replaced by the configuration value at the
        /// start of SavePurdetails.
        /// </summary>
        string ExpiryFormat = "1";
        #region Variable
        /// <summary>
        /// Code of the party being imported from. GetExpdate looks it up in the supplier master
        /// when Strtype is "S" and in the branch master otherwise, and most queries and procedure
        /// calls here filter or tag rows with it.
        /// </summary>
        public int SupplierCode
        {
            get
            {
                return _SupplierCode;
            }
            set
            {
                _SupplierCode = value;
            }
        }
        public int ItemMapOn
        {
            get
            {
                return _ItemMapOn;
            }
            set
            {
                _ItemMapOn = value;
            }
        }
        /// <summary>
        /// Invoice number copied onto every staged row by SavePurdetails, which calls ToString on
        /// it, so it must be set before saving.
        /// </summary>
        public string StrInvNo
        {
            get
            {
                return _InvNO;
            }
            set
            {
                _InvNO = value;
            }
        }
        /// <summary>
        /// Import type code, stored with mappings and staged rows and used to pick the mapping set
        /// in GetColumnName(int). getImportDtl shows 'B' as Inward and 'S' as Purchase.
        /// </summary>
        public string Strtype
        {
            get
            {
                return _Strtype;
            }
            set
            {
                _Strtype = value;
            }
        }
        /// <summary>
        /// Invoice date, written on each staged row as text in GlobalVariables.DateFormat.
        /// </summary>
        public DateTime DtInvDate
        {
            get
            {
                return _Invdate;
            }
            set
            {
                _Invdate = value;
            }
        }
        public float FlCashdisc
        {
            get
            {
                return _Cashdisc;
            }
            set
            {
                _Cashdisc = value;
            }
        }
        public float FlInvAmt
        {
            get
            {
                return _InvAmt;
            }
            set
            {
                _InvAmt = value;
            }
        }
        /// <summary>
        /// Pattern describing how dates appear in the incoming file. GetExpDate and GetInvDate
        /// compare it exactly against a fixed list of patterns, and CustomeDateFormat reads token
        /// positions from it for anything else. SaveImportdetails sets it from the rows' ExpDate
        /// column.
        /// </summary>
        public string StrdateFrmt
        {
            get
            {
                return _StrdateFrmt;
            }
            set
            {
                _StrdateFrmt = value;
            }
        }

        #endregion
        #region export
        /// <summary>
        /// Builds a fresh object on each call and records it in the static field, so two callers
        /// never share header state through this method.
        /// </summary>
        public static Cls_PurchaseImport Instance()
        {
            instance = new Cls_PurchaseImport();
            return instance;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. ab'c
        /// becomes ab''c. A null value passes through as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region XML
        /// <summary>
        /// Writes the mapping rows of one fixed supplier code to PurImp.xml on the current user's
        /// desktop as dataset XML. The query forces the supplier code column to 0 and the expiry
        /// format column to 'ddMMyyyy', so the written rows do not carry the source supplier code.
        /// The dataset and table names set below become the root and row element names in the file.
        /// </summary>
        public void export()
        {
            DataSet dsKeyid = new DataSet();
            DataTable dtpurimt = new DatabaseUtil().ExecuteQuery("Select PIM_Id,0 PIM_SupplierCode,PIM_ColumnName,PIM_MapColumn,PIM_ItemMapOn,PIM_type,PIM_HeaderTag,PIM_FileMode,'ddMMyyyy' ExpDate From PurImt_Mapping where PIM_suppliercode='1316'  ", false);
            dtpurimt.Namespace = "PurImt_Mapping";
            dtpurimt.TableName = "PurImt_Mapping";
            dsKeyid.Namespace = "DORREZOPurchaseImport";
            dsKeyid.DataSetName = "DORREZOPurchaseImport";
            dsKeyid.Tables.Add(dtpurimt);
            string StrFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string StrFileName = StrFolderPath + "//PurImp.xml";
            // An existing file of the same name is removed before writing.
            if (File.Exists(StrFileName.ToString()))
            {
                File.Delete(StrFileName.ToString());
            }
            dsKeyid.WriteXml(StrFileName);
        }
        #endregion

        #region  CheckDate formats
        /// <summary>
        /// Checks that a date pattern contains a month token and a year token; no day token is
        /// required. Each cascade stops at the longest match, but a single 'M' or 'y' is found
        /// whenever a longer run is, so the result amounts to at least one 'M' and one 'y'. For
        /// example "ddMMyyyy" and "MMM/yy" pass, while "dd/yyyy" fails and shows the message. A
        /// null pattern throws inside the try, which logs the error, shows an alert and returns
        /// false.
        /// </summary>
        public bool CheckDateFormat(string dateFrmt)
        {
            bool lblnOkay = false;
            bool lblnDtOk = false;
            bool lblnYearOk = false;
            try
            {
                int i = dateFrmt.IndexOf("MMMM");
                if (i >= 0)
                {
                    lblnDtOk = true;
                }
                if (!lblnDtOk)
                {
                    i = dateFrmt.IndexOf("MMM");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                    }
                }
                if (!lblnDtOk)
                {
                    i = dateFrmt.IndexOf("MM");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                    }
                }
                if (!lblnDtOk)
                {
                    i = dateFrmt.IndexOf("M");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                    }
                }
                i = dateFrmt.IndexOf("yyyy");
                if (i >= 0)
                {
                    lblnYearOk = true;
                }
                if (!lblnYearOk)
                {
                    i = dateFrmt.IndexOf("yyy");
                    if (i >= 0)
                    {
                        lblnYearOk = true;
                    }
                }
                if (!lblnYearOk)
                {
                    i = dateFrmt.IndexOf("yy");
                    if (i >= 0)
                    {
                        lblnYearOk = true;
                    }
                }
                if (!lblnYearOk)
                {
                    i = dateFrmt.IndexOf("y");
                    if (i >= 0)
                    {
                        lblnYearOk = true;
                    }
                }
                if (lblnDtOk && lblnYearOk != false)
                {
                    lblnOkay = true;
                }
                else
                {
                    MessageBox.Show("Invalid Date Format Please  Following charater Mandatory   \n Month -  M MM MMM MMMM \n Year yy yyy yyyy");
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage("Invalid Date Format...");
            }
            return lblnOkay;
        }

        #endregion
        #region Import Details

        #region Save and get details
        /// <summary>
        /// Saves mapping rows from a table that has the PurImt_Mapping columns plus ExpDate, which
        /// is the shape that export writes. If the supplier already has any mapping of any type,
        /// the user is asked first, and a No answer returns false without saving anything. Each row
        /// goes through SavePurImtMapping under the current SupplierCode, not under the code held
        /// in the row.
        /// </summary>
        public bool SaveImportdetails(DataTable dt)
        {
            DataTable dtmap = new DatabaseUtil().ExecuteQuery("select * from PurImt_Mapping where PIM_SupplierCode=" + SupplierCode, false);
            if (dtmap.Rows.Count > 0)
            {
                DialogResult overwriteAnswer = MessageBox.Show("Do you want overwrite mapping details....?", "Sure", MessageBoxButtons.YesNo);
                if (overwriteAnswer == DialogResult.No)
                {
                    return false;
                }

            }
            foreach (DataRow dr in dt.Rows)
            {
                // Each row overwrites StrdateFrmt, so the format saved after the loop is the last
                // row's ExpDate. With an empty table the earlier StrdateFrmt value is saved
                // unchanged.
                StrdateFrmt = dr["ExpDate"].ToString();
                List<KeyValuePair> sparam = new List<KeyValuePair>();
                // The trailing '*' that GetColumnName adds to mandatory columns is trimmed, so the
                // stored name matches PIC_ColumnDesc in the join used by GetColumnName(int).
                sparam.Add(new KeyValuePair("@SupplierCode", SupplierCode)); sparam.Add(new KeyValuePair("@ColumnName", dr["PIM_ColumnName"].ToString().TrimEnd(new Char[] { '*' })));
                sparam.Add(new KeyValuePair("@MapColumn", dr["PIM_MapColumn"].ToString())); sparam.Add(new KeyValuePair("@ItemMapOn", dr["PIM_ItemMapOn"].ToString()));
                sparam.Add(new KeyValuePair("@PIM_type", dr["PIM_type"].ToString()));
                sparam.Add(new KeyValuePair("@PIM_HeaderTag", dr["PIM_HeaderTag"].ToString()));
                sparam.Add(new KeyValuePair("@PIM_FileMode", dr["PIM_FileMode"].ToString()));
                dbUtil.ExecuteNonQueryProcedure("SavePurImtMapping", sparam);
            }
            {
                // The expiry format is saved once per call, keyed by SupplierCode with the Strtype
                // property as the map column, while the rows above keep their own PIM_type values.
                List<KeyValuePair> sparam = new List<KeyValuePair>();
                sparam.Add(new KeyValuePair("@SupplierCode", SupplierCode)); sparam.Add(new KeyValuePair("@ColumnName", StrdateFrmt));
                sparam.Add(new KeyValuePair("@MapColumn", Strtype));
                dbUtil.ExecuteNonQueryProcedure("SavePurImtExpiryforamt", sparam);
            }
            return true;
        }
        /// <summary>
        /// Lists every purchase import column in display order with an empty map column. Mandatory
        /// columns end in '*', so a mandatory column described as Qty is shown as "Qty*".
        /// </summary>
        public object GetColumnName()
        {
            return new DatabaseUtil().ExecuteQuery("Select PIC_ColumnDesc + case when  PIC_mandatory=0 then '' else '*' end As ColumnName,'' As MapColumn from PurImt_Columns where PIC_ColumnFor='PUR' order by PIC_Columnorder", false);
        }
        /// <summary>
        /// Returns the same column list, left-joined to the mappings of the given supplier and the
        /// current Strtype. Columns with no mapping still appear, with an empty PIM_MapColumn and
        /// PIM_ItemMapOn 0. Inside this method the parameter hides the SupplierCode property.
        /// </summary>
        public object GetColumnName(int SupplierCode)
        {
            return new DatabaseUtil().ExecuteQuery("Select C.PIC_ColumnDesc + case when  PIC_mandatory=0 then '' else '*' end As ColumnName,isnull(PIM_MapColumn,'') As PIM_MapColumn,isnull(PIM_SupplierCode,'') As PIM_SupplierCode,isnull(PIM_ItemMapOn,0) As PIM_ItemMapOn,PIM_FileMode,PIM_HeaderTag,PIM_ColumnName  From PurImt_Columns  As C left  join PurImt_Mapping AS M on C.PIC_ColumnDesc=M.PIM_ColumnName and PIM_SupplierCode='" + SupplierCode + "'  and  PIM_type='" + SqlText(Strtype) + "' where C.PIC_ColumnFor='PUR'  Order by PIC_Columnorder", false);
        }

        /// <summary>
        /// Removes the staged rows of one purchase number for the current SupplierCode.
        /// </summary>
        public void DeleteImtpur(int intpurno)
        {
            new DatabaseUtil().ExecuteQuery("Delete From PurImt_Purchase where PI_SupplierCode='" + SupplierCode + "' and PI_PurNo=" + intpurno + "", false);
        }


        /// <summary>
        /// Removes one mapping set, chosen by the arguments rather than by the properties.
        /// </summary>
        public void DeleteMapping(int SupplierCode, string StrType)
        {
            new DatabaseUtil().ExecuteQuery("Delete from  PurImt_Mapping  where PIM_SupplierCode='" + SupplierCode +
                "' and PIM_type='" + SqlText(StrType) + "'", false);
        }

        /// <summary>
        /// Saves mappings from a two-column grid table: column 0 is the display name (trailing '*'
        /// trimmed) and column 1 is the file column it maps to. ItemMapOn and Strtype come from the
        /// properties, the header tag is empty and the file mode is always "Excel". Unlike
        /// SaveImportdetails it does not ask before overwriting. StrdateFrmt must be set
        /// beforehand, because it is saved as the expiry format.
        /// </summary>
        public void SaveMapdetails(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                List<KeyValuePair> sparam = new List<KeyValuePair>();
                sparam.Add(new KeyValuePair("@SupplierCode", SupplierCode)); sparam.Add(new KeyValuePair("@ColumnName", dr[0].ToString().TrimEnd(new Char[] { '*' })));
                sparam.Add(new KeyValuePair("@MapColumn", dr[1].ToString())); sparam.Add(new KeyValuePair("@ItemMapOn", ItemMapOn));
                sparam.Add(new KeyValuePair("@PIM_type", Strtype));
                sparam.Add(new KeyValuePair("@PIM_HeaderTag", ""));
                sparam.Add(new KeyValuePair("@PIM_FileMode", "Excel"));
                dbUtil.ExecuteNonQueryProcedure("SavePurImtMapping", sparam);
            }
            {
                List<KeyValuePair> sparam = new List<KeyValuePair>();
                sparam.Add(new KeyValuePair("@SupplierCode", SupplierCode)); sparam.Add(new KeyValuePair("@ColumnName", StrdateFrmt));
                sparam.Add(new KeyValuePair("@MapColumn", Strtype));
                dbUtil.ExecuteNonQueryProcedure("SavePurImtExpiryforamt", sparam);
            }
        }

        /// <summary>
        /// Lists staged imports for the current SupplierCode. Only types 'B' and 'S' are selected,
        /// so the CASE labels 'B' as Inward and 'S' as Purchase.
        /// </summary>
        public DataTable getImportDtl()
        {
            return new DatabaseUtil().ExecuteQuery("Select PI_PurNo As [Pur No],PI_InvNo As [Inv No],PI_InvDate As [Inv Date],Amount,case when PI_type='B' then 'Inward' else 'Purchase' end As Type  From VwPurImt Where PI_type in ('B','S') and   PI_SupplierCode='" + SupplierCode + "' ", false);
        }
        /// <summary>
        /// Reads the stored expiry format for the current party: from the supplier master when
        /// Strtype is "S" and from the branch master for any other type, both keyed by
        /// SupplierCode. isnull turns a missing column value into "". Any exception is swallowed
        /// and also yields "". The name differs only in letter case from GetExpDate, which converts
        /// values.
        /// </summary>
        public string GetExpdate()
        {
            try
            {
                string StrExp;
                if (Strtype == "S")
                {
                    StrExp = new DatabaseUtil().GetValue("Select isnull(Sup_ImpExpFormat,'') from Supplier_master where   Sup_Code='" + SupplierCode + "' ", null, false).ToString();
                }
                else
                {
                    StrExp = new DatabaseUtil().GetValue("Select isnull(branch_ImpExpFormat,'') from branch_master where  branch_Code='" + SupplierCode + "' ", null, false).ToString();
                }
                return StrExp;
            }
            catch
            {
                return "";
            }
        }
        #endregion
        #region BillUpload
        /// <summary>
        /// Replaces the first three columns of each row with the product details that
        /// GetMapProdName returns for that row. The lookup uses the row's product name, its numeric
        /// product code (0 when the code is not a number), the supplier and the type. The
        /// '|'-separated result is written by column position, so the table's first three columns
        /// must be the ones meant to receive it. The table is changed in place and also returned;
        /// null is returned as null.
        /// </summary>
        public DataTable getMapProdcuct(DataTable dt)
        {
            if (dt == null)
            {
                return dt;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                List<KeyValuePair> sparam = new List<KeyValuePair>();
                sparam.Add(new KeyValuePair("@proName", dt.Rows[i]["Product Name"].ToString()));
                sparam.Add(new KeyValuePair("@prodNum", Convrint(dt.Rows[i]["Product Code"].ToString())));
                sparam.Add(new KeyValuePair("@suppliercode", SupplierCode));
                sparam.Add(new KeyValuePair("@PIP_type", Strtype));
                string StrBatch = dbUtil.ExecuteNonQueryProcedure("GetMapProdName", sparam, "@returnresult").ToString();
                // The output parameter comes back as text, and "" means no mapping was found,
                // leaving the row as it was.
                if (StrBatch != "")
                {
                    string[] BatchArr = StrBatch.Split('|');
                    dt.Rows[i][0] = BatchArr[0].ToString();
                    dt.Rows[i][1] = BatchArr[1].ToString();
                    dt.Rows[i][2] = BatchArr[2].ToString();
                }
            }
            return dt;
        }

        /// <summary>
        /// Validates and then stages all item rows of one invoice under a single new purchase
        /// number. The first loop checks every non-empty expiry before anything is written, so one
        /// bad expiry returns false with nothing saved. The second loop writes only rows whose
        /// mapped product code is a non-zero number.
        /// </summary>
        public bool SavePurdetails(DataTable dt)
        {
            int purno, intTaxCode;
            string StrTranDate = "";
            // Loads the expiry output mode that GetExpDate reads below; "1" is the fallback passed
            // to GetValue.
            ExpiryFormat = new DatabaseUtil().GetValue("Select  Conf_value  from configuration where conf_name='ExpiryDateFormat' and conf_role_id=1 and conf_company_id='" + GlobalVariables.companyCode + "'", "1", false).ToString();
            List<KeyValuePair> sparamtrno = new List<KeyValuePair>();
            sparamtrno.Add(new KeyValuePair("@companycode", GlobalVariables.companyCode));
            // One number from GetPurImtNo is shared by every row saved in this call. int.Parse
            // throws if the procedure returns non-numeric text.
            purno = int.Parse(dbUtil.ExecuteNonQueryProcedure("GetPurImtNo", sparamtrno, "@returnresult").ToString());
            int RoleID = GlobalVariables.roleId;
            // A role of 0 is treated as role 1 for the AllowExpiryDays lookup.
            if (RoleID == 0)
            {
                RoleID = 1;
            }
            string strPeriod = new DatabaseUtil().GetValue("Select  Conf_value  from configuration where conf_name='AllowExpiryDays' and conf_role_id='" +
                RoleID + "' and conf_company_id='" + GlobalVariables.companyCode + "'", "", false).ToString();
            // A missing or blank setting means zero extra days, so only expiries after today pass.
            if (string.IsNullOrEmpty(strPeriod) || strPeriod.Trim().Length == 0)
            {
                strPeriod = "0";
            }
            int intPeriod = CommonUtil.ConvertToInt(strPeriod);
            // The cutoff is today plus the allowed days. With 30 days, any expiry falling on or
            // before the thirtieth day from today is refused.
            DateTime LastExpDate = Convert.ToDateTime(DateTime.Today);
            LastExpDate = LastExpDate.AddDays(intPeriod);
            foreach (DataRow dr in dt.Rows)
            {
                string StrExpdate = "";
                if (!string.IsNullOrEmpty(dr["Expiry"].ToString()))
                {
                    StrExpdate = GetExpDate(dr["Expiry"].ToString());
                    if (string.IsNullOrEmpty(StrExpdate))
                    {
                        MessageBox.Show(dr["Product Name"].ToString() + "\n Expiry Day empty.Please Check Expiry days.", "Expiry Date Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // A seven-character result is month/year, so "01/" is prepended and the check
                    // uses the first day of that month. With a 30-day allowance, an expiry in next
                    // month is refused whenever the first of that month lies within 30 days of
                    // today.
                    if (StrExpdate.Length == 7)
                    {
                        DateTime seed = DateTime.Parse("01/" + StrExpdate.ToString());
                        StrTranDate = seed.ToString("dd/MM/yyyy");
                    }
                    else
                    {
                        DateTime seed = DateTime.Parse(StrExpdate.ToString());
                        StrTranDate = seed.ToString("dd/MM/yyyy");
                    }
                    // Refuses expiries on or before the current moment and on or before the
                    // cutoff. With a negative allowance the cutoff falls before today, and the
                    // first test still refuses past dates.
                    if (DateTime.Parse(StrTranDate) <= DateTime.Now || DateTime.Parse(StrTranDate) <= LastExpDate)
                    {
                        MessageBox.Show(dr["Product Name"].ToString() + "\n Expiry Day less then " + intPeriod + " Days.Please Check Expiry days.", "Expiry Date Validation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;

                    }
                }
            }
            // The serial number increases only for rows that are saved, so the staged rows get 1,
            // 2, 3… with no gaps for skipped rows.
            int intsno = 0; 
            foreach (DataRow dr in dt.Rows)
            {
                // Rows whose mapped product code is empty, non-numeric or zero are skipped without
                // a message.
                if (Convrint(dr["Dorrezo product Code"].ToString()) != 0)
                {
                    intsno = intsno + 1;
                    string StrExpdate = "";
                    if (!string.IsNullOrEmpty(dr["Expiry"].ToString()))
                    {
                        // The expiry is converted again for saving and goes to @PI_Expiry as text
                        // in the configured output mode; an empty value is sent as "".
                        StrExpdate = GetExpDate(dr["Expiry"].ToString());
                        if (string.IsNullOrEmpty(StrExpdate))
                        {
                            return false;
                        }
                    }
                    List<KeyValuePair> sparamtr = new List<KeyValuePair>();
                    sparamtr.Add(new KeyValuePair("@ProdCode", CommonUtil.ConvertToInt(dr["Dorrezo product Code"].ToString())));
                    DataColumnCollection columns = dt.Columns;
                    // Chooses the tax percentage sent to GetTaxCode. When all three tax columns
                    // exist, SGST+CGST is used if the single tax column reads 0 or SGST is
                    // non-zero; otherwise the single column is used. For example: Tax 12, SGST 6,
                    // CGST 6 gives 12 from the sum; Tax 12, SGST 0 gives 12 from the tax column.
                    // With only one kind of column, that one is used; with neither, no @taxper is
                    // sent.
                    if (columns.Contains("Tax /GST Perc") && columns.Contains("SGST") && columns.Contains("CGST"))
                    {
                        if (CommonUtil.ConvertToInt(dr["Tax /GST Perc"].ToString()) == 0 || CommonUtil.ConvertToInt(dr["SGST"].ToString()) != 0)
                        {
                            decimal dectax = CommonUtil.ConvertToDecimal(dr["SGST"].ToString()) + CommonUtil.ConvertToDecimal(dr["CGST"].ToString());
                            sparamtr.Add(new KeyValuePair("@taxper", dectax));
                        }
                        else
                        {
                            sparamtr.Add(new KeyValuePair("@taxper", CommonUtil.ConvertToDecimal(dr["Tax /GST Perc"].ToString())));
                        }
                    }
                    else if (columns.Contains("Tax /GST Perc"))
                    {
                        sparamtr.Add(new KeyValuePair("@taxper", CommonUtil.ConvertToDecimal(dr["Tax /GST Perc"].ToString())));
                    }
                    else if (columns.Contains("SGST") && columns.Contains("CGST"))
                    {
                        decimal dectax = CommonUtil.ConvertToDecimal(dr["SGST"].ToString()) + CommonUtil.ConvertToDecimal(dr["CGST"].ToString());
                        sparamtr.Add(new KeyValuePair("@taxper", dectax));
                    }
                    // The procedure result is parsed with int.Parse, so a non-numeric reply throws
                    // out of the method after earlier rows were already saved.
                    intTaxCode = int.Parse(dbUtil.ExecuteNonQueryProcedure("GetTaxCode", sparamtr, "@returnresult").ToString());
                    List<KeyValuePair> sparamSave = new List<KeyValuePair>();

                    // Header fields (invoice number, date, cash discount, amount, type) are
                    // repeated on every row. Item fields are read from the row by column name, so
                    // the table must contain each of these columns.
                    sparamSave.Add(new KeyValuePair("@PI_SupplierCode", SupplierCode)); sparamSave.Add(new KeyValuePair("@PI_Product_code", Convrint(dr["Dorrezo product Code"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_BatchNo", dr["Batch No"].ToString())); sparamSave.Add(new KeyValuePair("@PI_Qty", Convrdouble(dr["Qty"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_free", Convrdouble(dr["Free"].ToString()))); sparamSave.Add(new KeyValuePair("@PI_Expiry", StrExpdate));
                    sparamSave.Add(new KeyValuePair("@PI_MRP", Convrdouble(dr["MRP"].ToString()))); sparamSave.Add(new KeyValuePair("@PI_PurRate", Convrdouble(dr["Pur Rate"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_salRate", Convrdouble(dr["sales Rate"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_taxCode", intTaxCode)); sparamSave.Add(new KeyValuePair("@Prod_name", dr["Product Name"].ToString()));
                    sparamSave.Add(new KeyValuePair("@Prod_Code", Convrint(dr["Product Code"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_purno", purno)); sparamSave.Add(new KeyValuePair("@PI_Packing", dr["Packing"].ToString())); sparamSave.Add(new KeyValuePair("@PI_InvNo", StrInvNo.ToString()));
                    sparamSave.Add(new KeyValuePair("@PI_InvDate", DtInvDate.ToString(GlobalVariables.DateFormat))); sparamSave.Add(new KeyValuePair("@PI_cdiscperc", FlCashdisc));
                    sparamSave.Add(new KeyValuePair("@PI_amount", FlInvAmt)); sparamSave.Add(new KeyValuePair("@PI_type", Strtype));
                    sparamSave.Add(new KeyValuePair("@PI_Pdiscperc", Convrdouble(dr["Prod Disc%"].ToString())));
                    sparamSave.Add(new KeyValuePair("@PI_ComapnyCode", GlobalVariables.companyCode));
                    sparamSave.Add(new KeyValuePair("@PI_HSNCode", dr["HSN"].ToString()));
                    sparamSave.Add(new KeyValuePair("@PI_SchDisc", dr["Scheme Disc"].ToString()));
                    sparamSave.Add(new KeyValuePair("@Posttype", "PI"));
                    sparamSave.Add(new KeyValuePair("@PI_PTR", dr["PTR"].ToString()));
                    sparamSave.Add(new KeyValuePair("@PI_PTS", dr["PTS"].ToString()));
                    // The batch-id and barcode columns are optional; tables without them are saved
                    // with "0" and "" instead.
                    if (columns.Contains("DORREZOBatchid"))
                    {
                        sparamSave.Add(new KeyValuePair("@PI_VSTbatchid", dr["DORREZOBatchid"].ToString()));
                    }
                    else
                    {
                        sparamSave.Add(new KeyValuePair("@PI_VSTbatchid", "0"));
                    }
                    if (columns.Contains("DORREZOBarCode"))
                    {
                        sparamSave.Add(new KeyValuePair("@PI_DORREZOBarCode", dr["DORREZOBarCode"].ToString()));
                    }
                    else
                    {
                        sparamSave.Add(new KeyValuePair("@PI_DORREZOBarCode", ""));
                    }
                    sparamSave.Add(new KeyValuePair("@FromCompanyID", GlobalVariables.companyCode));
                    sparamSave.Add(new KeyValuePair("@SNo", intsno.ToString()));
                    dbUtil.ExecuteNonQueryProcedure("SavePurImt_Purchase", sparamSave);
                }
            }
            // Also returns true when no row had a usable product code; in that case nothing was
            // written, although GetPurImtNo has still been called.
            return true;
        }
        /// <summary>
        /// Converts an expiry by slicing the value at the positions where the month, year and (in
        /// mode "2") day tokens sit in StrdateFrmt; GetExpDate calls it for patterns it does not
        /// list. Slice lengths follow the longest token found: with pattern "yyMM", the year is
        /// characters 0–1 and the month characters 2–3. The pieces are joined as day/month/year,
        /// parsed, and returned as dd/MM/yyyy in mode "2" or MM/yyyy otherwise. Any failure logs
        /// the error, shows a message and returns "".
        /// </summary>
        public string CustomeDateFormat(string StrExpdate)
        {
            string StrDateReturn = "";
            DateTime seed;
            bool lblnDtOk = false;
            bool lblnOkay = false;
            bool lblnDayOk = false;
            string StrDate = "";
            string StrTime = "";
            string StrDay = "";
            try
            {
                int i = StrdateFrmt.IndexOf("MMMM");
                if (i >= 0)
                {
                    // Full month names vary in length, so fixed offsets cannot be used; the whole
                    // value is parsed against the stored format instead.
                    seed = DateTime.ParseExact(StrExpdate.Trim(), StrdateFrmt, null);
                    // This path returns directly in either output mode and skips the day handling
                    // below.
                    return seed.ToString(ExpiryFormat.Equals("2") ? "dd/MM/yyyy" : "MM/yyyy");
                }
                if (!lblnDtOk)
                {
                    // The value must line up character for character with the pattern. A shorter
                    // value makes Substring throw, which lands in the catch and yields "".
                    i = StrdateFrmt.IndexOf("MMM");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                        StrDate = StrExpdate.Substring(i, 3);
                    }
                }
                if (!lblnDtOk)
                {
                    i = StrdateFrmt.IndexOf("MM");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                        StrDate = StrExpdate.Substring(i, 2);
                    }
                }

                if (!lblnDtOk)
                {
                    i = StrdateFrmt.IndexOf("M");
                    if (i >= 0)
                    {
                        lblnDtOk = true;
                        StrDate = StrExpdate.Substring(i, 1);
                    }
                }
                i = StrdateFrmt.IndexOf("yyyy");
                if (i >= 0)
                {
                    lblnOkay = true;
                    StrTime = StrExpdate.Substring(i, 4);
                }
                if (!lblnOkay)
                {
                    i = StrdateFrmt.IndexOf("yyy");
                    if (i >= 0)
                    {
                        lblnOkay = true;
                        StrTime = StrExpdate.Substring(i, 3);
                    }
                }
                if (!lblnOkay)
                {
                    i = StrdateFrmt.IndexOf("yy");
                    if (i >= 0)
                    {
                        lblnOkay = true;
                        StrTime = StrExpdate.Substring(i, 2);
                    }
                }
                if (!lblnOkay)
                {
                    i = StrdateFrmt.IndexOf("y");
                    if (i >= 0)
                    {
                        lblnOkay = true;
                        StrTime = StrExpdate.Substring(i, 1);
                    }
                }
                // In mode "2" the day comes from "dd" or "DD" in the pattern, or defaults to "01"
                // when the pattern has neither. In any other mode the day is always "01", because
                // only month and year are returned.
                if (ExpiryFormat.Equals("2"))
                {
                    i = StrdateFrmt.IndexOf("dd");
                    if (i >= 0)
                    {
                        lblnDayOk = true;
                        StrDay = StrExpdate.Substring(i, 2);
                    }

                    if (!lblnDayOk)
                    {
                        i = StrdateFrmt.IndexOf("DD");
                        if (i >= 0)
                        {
                            lblnDayOk = true;
                            StrDay = StrExpdate.Substring(i, 2);
                        }
                    }
                    if (!lblnDayOk)
                    {
                        lblnDayOk = true;
                        StrDay = "01";
                    }
                }
                else
                {
                    lblnDayOk = true;
                    StrDay = "01";
                }
                if (lblnDtOk && lblnOkay != false && lblnDayOk != false)
                {
                    // DateTime.Parse reads this day/month/year text using the current culture's
                    // date order.
                    seed = DateTime.Parse(StrDay + "/" + StrDate + "/" + StrTime);
                    if (ExpiryFormat.Equals("2"))
                    {
                        StrDateReturn = DateTime.Parse(seed.ToString()).ToString("dd/MM/yyyy");
                    }
                    else
                    {
                        StrDateReturn = DateTime.Parse(seed.ToString()).ToString("MM/yyyy");
                    }
                }
                else
                {
                    MessageBox.Show("Invalid Date Format");
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                MessageBox.Show("Invalid Date Format...");
            }
            return StrDateReturn;
        }
        /// <summary>
        /// Converts a raw expiry cell to the output mode: dd/MM/yyyy when ExpiryFormat is "2",
        /// MM/yyyy otherwise. Known full-date patterns are reordered by splitting or by fixed
        /// offsets, and known month-year patterns are passed through or parsed. Any other pattern
        /// goes to CustomeDateFormat with the original text. An empty value returns "".
        /// </summary>
        public string GetExpDate(string StrExpdate)
        {
            string StrReturnExpdate = "";
            string StrOrgExpadte = StrExpdate;
            // Keeps only the text before the first space, dropping, for example, a trailing time
            // part. A value starting with a space is left whole, because the index must be above
            // 0.
            if (StrExpdate.IndexOf(" ") > 0)
            {
                StrExpdate = StrExpdate.Substring(0, StrExpdate.IndexOf(" "));
            }
            if (StrExpdate != "")
            {
                // Values longer than seven characters are handled as full dates and shorter ones
                // as month/year. For "ddMMyyyy", characters 0–1 are the day, 2–3 the month and 4–7
                // the year; mode "1" returns month/year from the last two.
                if (StrExpdate.Length > 7)
                {
                    if (StrdateFrmt == "MM/dd/yyyy")
                    {
                        // Slash patterns split on GlobalVariables.DateSeperator while dash
                        // patterns split on '-', so for the slash cases the file must use the
                        // configured separator.
                        string[] Arrdate = StrExpdate.Split(GlobalVariables.DateSeperator);
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = Arrdate[1].ToString() + "/" + Arrdate[0].ToString() + "/" + Arrdate[2].ToString();
                        }
                        else
                        {
                            StrReturnExpdate = Arrdate[0].ToString() + "/" + Arrdate[2].ToString();
                        }
                    }
                    else if (StrdateFrmt == "dd/MM/yyyy")
                    {
                        string[] Arrdate = StrExpdate.Split(GlobalVariables.DateSeperator);
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = Arrdate[0].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                        }
                        else
                        {
                            StrReturnExpdate = Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                        }
                    }
                    else if (StrdateFrmt == "yyyy-MM-dd")
                    {
                        string[] Arrdate = StrExpdate.Split('-');
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = Arrdate[2].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[0].ToString();
                        }
                        else
                        {
                            StrReturnExpdate = Arrdate[1].ToString() + "/" + Arrdate[0].ToString();
                        }
                    }
                    else if (StrdateFrmt == "dd-MM-yyyy")
                    {
                        string[] Arrdate = StrExpdate.Split('-');
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = Arrdate[0].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                        }
                        else
                        {
                            StrReturnExpdate = Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                        }
                    }
                    else if (StrdateFrmt == "ddMMyyyy")
                    {
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(4, 4); 
                        }
                        else
                        {
                            StrReturnExpdate = StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(4, 4); 
                        }
                    }
                    else if (StrdateFrmt == "MMddyyyy")
                    {
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(4, 4);
                        }
                        else
                        {
                            StrReturnExpdate = StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(4, 4);
                        }
                    }
                    else
                    {
                        // Unlisted long patterns fall back to slicing, using the text from before
                        // the time part was removed.
                        return CustomeDateFormat(StrOrgExpadte);
                    }
                }
                else
                {
                    // For "MM/yyyy" the value is already month/year; mode "2" only prepends the
                    // first day.
                    if (StrdateFrmt == "MM/yyyy")
                    {
                        if (ExpiryFormat.Equals("2"))
                        {
                            StrReturnExpdate = "01/" + StrExpdate;
                        }
                        else
                        {
                            StrReturnExpdate = StrExpdate;
                        }
                    }
                    else if (StrdateFrmt == "MMM/yyyy")
                    {
                        // "MMM/yyyy" gets "01/" prepended and is parsed with DateTime.Parse, so
                        // the month abbreviation must be one the current culture recognises.
                        if (ExpiryFormat.Equals("2"))
                        {
                            DateTime seed = DateTime.Parse("01/" + StrExpdate.ToString());
                            StrReturnExpdate = seed.ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            StrReturnExpdate = DateTime.Parse("01/" + StrExpdate.ToString()).ToString("MM/yyyy");
                        }
                    }
                    else
                    {
                        return CustomeDateFormat(StrOrgExpadte);
                    }
                }
            }
            else
            {
                StrReturnExpdate = "";
            }
            return StrReturnExpdate;
        }
        /// <summary>
        /// Converts an invoice date cell to dd/MM/yyyy using the same pattern list as GetExpDate,
        /// but with no output mode and no custom fallback: short values and unlisted patterns
        /// return "". For "yyyy-MM-dd", the dash-split parts are reversed into day/month/year.
        /// </summary>
        public string GetInvDate(string StrExpdate)
        {
            string StrReturnExpdate = "";
            if (StrExpdate.IndexOf(" ") > 0)
            {
                StrExpdate = StrExpdate.Substring(0, StrExpdate.IndexOf(" "));
            }
            if (StrExpdate != "")
            {
                if (StrExpdate.Length > 7)
                {
                    if (StrdateFrmt == "MM/dd/yyyy")
                    {
                        string[] Arrdate = StrExpdate.Split(GlobalVariables.DateSeperator);
                        StrReturnExpdate = Arrdate[1].ToString() + "/" + Arrdate[0].ToString() + "/" + Arrdate[2].ToString();
                    }
                    else if (StrdateFrmt == "dd/MM/yyyy")
                    {
                        string[] Arrdate = StrExpdate.Split(GlobalVariables.DateSeperator);
                        StrReturnExpdate = Arrdate[0].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                    }
                    else if (StrdateFrmt == "yyyy-MM-dd")
                    {
                        string[] Arrdate = StrExpdate.Split('-');
                        StrReturnExpdate = Arrdate[2].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[0].ToString();
                    }
                    else if (StrdateFrmt == "dd-MM-yyyy")
                    {
                        string[] Arrdate = StrExpdate.Split('-');
                        StrReturnExpdate = Arrdate[0].ToString() + "/" + Arrdate[1].ToString() + "/" + Arrdate[2].ToString();
                    }
                    else if (StrdateFrmt == "ddMMyyyy")
                    {
                        StrReturnExpdate = StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(4, 4);
                    }
                    else if (StrdateFrmt == "MMddyyyy")
                    {
                        StrReturnExpdate = StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(4, 4);
                    }
                }
            }
            else
            {
                StrReturnExpdate = "";
            }
            return StrReturnExpdate;
        }
        /// <summary>
        /// Lenient integer parse. Empty, null or non-numeric text gives 0, which SavePurdetails
        /// treats as no mapped product.
        /// </summary>
        public int Convrint(string StrValue)
        {
            int Intreturn = 0;
            int.TryParse(StrValue, out Intreturn);
            return Intreturn;
        }
        /// <summary>
        /// Lenient float parse for quantities, rates and discounts; unparsable text gives 0.
        /// float.TryParse follows the current culture's number format.
        /// </summary>
        public float Convrdouble(string StrValue)
        {
            float flreturn = 0;
            float.TryParse(StrValue, out flreturn);
            return flreturn;
        }

        #endregion

        #endregion
        #endregion
       
    }

}
