/*
 * Maps spreadsheet columns to fixed import columns and saves those mappings. ClsBRSMapping keeps
 * one mapping per ledger. GetClearData uses that mapping to read an Excel sheet into rows with
 * Withdrawal, Deposit, ClearanceDate, ChequeNumber and Description, and rewrites each date as
 * dd/MM/yyyy text through GetExpDate, which falls back to CustomeDateFormat. Both date methods
 * read the DateFormat property, which GetClearData sets from the saved mapping before it converts
 * any row. ClsOrderMap stores column mappings and ordered filter conditions per profile and
 * transaction type, and gets a new ProfileID back from the save procedure.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPurchaseImport
{
    /// <summary>
    /// LedgerCode, DateFormat and StartRow are the state that SaveMapdetails writes, so a caller
    /// must set all three before saving; GetClearData overwrites DateFormat with the stored value.
    /// </summary>
    public class ClsBRSMapping
    {
        /// <summary>
        /// Instance() replaces this field on every call.
        /// </summary>
        static ClsBRSMapping instance;

        int _LedgerCode;

        public int LedgerCode
        {
            get { return _LedgerCode; }
            set { _LedgerCode = value; }
        }

        /// <summary>
        /// Holds a date pattern: GetExpDate compares it against six exact strings, and for any
        /// other value CustomeDateFormat finds the month, year and day tokens in it.
        /// </summary>
        string _DateFormat;

        public string DateFormat
        {
            get { return _DateFormat; }
            set { _DateFormat = value; }
        }

        /// <summary>
        /// Saved by SaveMapdetails as the number of leading sheet rows to skip; GetClearData reads
        /// the stored BIM_StartRow instead of this property.
        /// </summary>
        int _StartRow;

        public int StartRow
        {
            get { return _StartRow; }
            set { _StartRow = value; }
        }

        /// <summary>
        /// Builds a new object on every call, so properties set on an earlier instance are not
        /// carried over.
        /// </summary>
        public static ClsBRSMapping Instance()
        {
            instance = new ClsBRSMapping();
            return instance;
        }

        /// <summary>
        /// Wraps a name as a bracketed identifier for the OLE DB select, e.g. Chq No becomes [Chq
        /// No]; a bracket inside the name would end the identifier early, so such names are
        /// rejected with ArgumentException.
        /// </summary>
        private static string BracketExcelName(string name)
        {
            if (name.IndexOf(']') >= 0 || name.IndexOf('[') >= 0)
            {
                throw new ArgumentException("Column name cannot contain square brackets: " + name);
            }
            return "[" + name + "]";
        }

        /// <summary>
        /// ShowDialog blocks until the mapping form is closed.
        /// </summary>
        public void BRSMapping()
        {
            FrmImportMap oStudent = new PrjPurchaseImport.FrmImportMap();
            oStudent.ShowDialog();
        }

        public void OrderMapping()
        {
            FrmOrderMap oStudent = new PrjPurchaseImport.FrmOrderMap();
            oStudent.ShowDialog();
        }

        /// <summary>
        /// Returns null when the ledger has no column rows or the sheet yields no rows. If any step
        /// throws, the error is logged and Dt is returned with whatever rows were added before the
        /// failure. The mapping must include columns named Withdrawal, Deposit, ClearanceDate and
        /// ChequeNumber, because these are indexed by name below.
        /// </summary>
        public DataTable GetClearData(int LedgerCode, string StrPath)
        {
            DataTable Dt = new DataTable();
            DataTable TempDt = new DataTable();
            string StrSelect = "";
            string StrFrom = "";

            try
            {

                DataTable GetDt = GetColumnName(LedgerCode);
                if (GetDt == null || GetDt.Rows.Count == 0)
                {
                    return null;
                }
                foreach (DataRow Dtrow in GetDt.Rows)
                {

                    // A mapped column is selected under its fixed name. An unmapped one is filled
                    // with a one-space literal, so every fixed column still exists in the result.
                    // Trailing asterisks are trimmed off the mapped name before bracketing.
                    if (Dtrow["MapColumn"].ToString() != "")
                    {
                        StrSelect += BracketExcelName(Dtrow["MapColumn"].ToString().TrimEnd('*')) + " As " + BracketExcelName(Dtrow["BIC_ColumnName"].ToString()) + ",";
                    }
                    else
                    {
                        StrSelect += "' '" + " As " + BracketExcelName(Dtrow["BIC_ColumnName"].ToString()) + ",";
                    }
                }
                // Drops the trailing comma; GetDt has at least one row here, so StrSelect is never
                // empty at this point.
                StrSelect = StrSelect.Substring(0, StrSelect.Length - 1);
                StrFrom = "Select " + StrSelect + " from [<<SheetName>>]";

                TempDt = ClsExcel.ImportExcelFile(StrPath, "", StrFrom, "ChequeNumber");
                if (TempDt == null || TempDt.Rows.Count == 0)
                {
                    return null;
                }



                // The skip count and the date pattern come from the first mapping row in column
                // order. Rows are removed from the top that many times, e.g. start row 3 on 10
                // sheet rows leaves 7, and removal stops once the table is empty.
                decimal intStartRow = CommonUtil.ConvertToDecimal(GetDt.Rows[0]["BIM_StartRow"].ToString());
                DateFormat = GetDt.Rows[0]["BIM_DateFormat"].ToString();
                for (decimal i = 0; i < intStartRow; i++)
                {
                    if (TempDt.Rows.Count > 0)
                    {
                        TempDt.Rows.RemoveAt(0);
                    }

                }


                // Clone copies only the schema. Because the clone has no rows, the date and cheque
                // columns can change to string and hold the raw cell text whatever type was
                // inferred from the sheet.
                DataTable StrDataSql = new DataTable();
                StrDataSql = TempDt.Clone();
                StrDataSql.Columns["ClearanceDate"].DataType = typeof(string);
                StrDataSql.Columns["ChequeNumber"].DataType = typeof(string);
                // Adds Description when it is not mapped, so every output row has the column.
                if (!StrDataSql.Columns.Contains("Description"))
                {
                    StrDataSql.Columns.Add("Description", typeof(string));
                }
                foreach (DataRow TDTrow in TempDt.Rows)
                {
                    // Rows where both amounts convert to zero are dropped, such as blank lines or
                    // text-only lines in the sheet.
                    if (CommonUtil.ConvertToDecimal(TDTrow["Withdrawal"].ToString()) != 0 || CommonUtil.ConvertToDecimal(TDTrow["Deposit"].ToString()) != 0)
                    {
                        DataRow SDrow = StrDataSql.NewRow();
                        SDrow["Withdrawal"] = CommonUtil.ConvertToDecimal(TDTrow["Withdrawal"].ToString());
                        SDrow["Deposit"] = CommonUtil.ConvertToDecimal(TDTrow["Deposit"].ToString());
                        SDrow["ClearanceDate"] = TDTrow["ClearanceDate"].ToString();
                        SDrow["ChequeNumber"] = TDTrow["ChequeNumber"].ToString();
                        if (TempDt.Columns.Contains("Description"))
                        {
                            SDrow["Description"] = TDTrow["Description"].ToString();
                        }
                        else
                        {
                            SDrow["Description"] = "";
                        }
                        StrDataSql.Rows.Add(SDrow);
                    }
                }

                // Dt gets the same string-typed schema as StrDataSql, and only rows whose date
                // converts are copied into it.
                Dt = StrDataSql.Clone();

                foreach (DataRow SDrowRow in StrDataSql.Rows)
                {
                    string StrExpdate = "";


                    // A row with an empty date is kept with an empty ClearanceDate. A row whose
                    // date gives an empty result or throws is skipped without stopping the import.
                    if (!string.IsNullOrEmpty(SDrowRow["ClearanceDate"].ToString()))
                    {
                        try
                        {
                            StrExpdate = GetExpDate(SDrowRow["ClearanceDate"].ToString());
                            if (string.IsNullOrEmpty(StrExpdate))
                            {
                                continue;
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    // Writes an explicit zero wherever the amount converts to zero, so neither
                    // amount column is left blank.
                    if (CommonUtil.ConvertToDecimal(SDrowRow["Withdrawal"].ToString()) == 0)
                    {
                        SDrowRow["Withdrawal"] = 0;
                    }

                    if (CommonUtil.ConvertToDecimal(SDrowRow["Deposit"].ToString()) == 0)
                    {
                        SDrowRow["Deposit"] = 0;
                    }


                    // Trims whitespace and then leading zeros, e.g. "  000123 " becomes "123"; a
                    // cheque number of all zeros becomes an empty string.
                    SDrowRow["ChequeNumber"] = SDrowRow["ChequeNumber"].ToString().TrimStart().TrimEnd().TrimStart('0');
                    SDrowRow["ClearanceDate"] = StrExpdate;
                    // ImportRow copies the row, because SDrowRow belongs to StrDataSql and cannot
                    // be added to Dt directly.
                    Dt.ImportRow(SDrowRow);
                }




            }
            catch (Exception ex)
            {
                // Any failure shows the same date-format alert with the exception text, including
                // a missing fixed column or a failed sheet read.
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage("Invalid Date Format..." + ex.Message.ToString());

            }
            return Dt;
        }
        /// <summary>
        /// Finds the month, year and day tokens in DateFormat and cuts the input at the same
        /// character positions, so the input must line up character for character with the pattern.
        /// With "yyyy.MM.dd", for example, the year comes from characters 0 to 3, the month from 5
        /// and 6, and the day from 8 and 9. Longer tokens are tried first so that "MMM" is not
        /// matched as "MM". The result is "" when a token is missing, when a part fails
        /// CommonUtil.CheckIsNumber, or when Substring or parsing throws; those errors are logged.
        /// </summary>
        public string CustomeDateFormat(string StrExpdate)
        {

            string dateFormat = "";
            DateTime StrDateFormat;
            bool ISM = false, ISY = false, ISD = false;
            string Month = "", Year = "", Date = "";
            try
            {

                int intIndex = DateFormat.IndexOf("MMMM");
                if (intIndex >= 0)
                {
                    ISM = true;
                    Month = StrExpdate.Substring(intIndex, 4);
                }
                if (!ISM)
                {
                    intIndex = DateFormat.IndexOf("MMM");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                        Month = StrExpdate.Substring(intIndex, 3);
                    }
                }

                if (!ISM)
                {
                    intIndex = DateFormat.IndexOf("MM");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                        Month = StrExpdate.Substring(intIndex, 2);
                    }
                }
                if (!ISM)
                {
                    intIndex = DateFormat.IndexOf("M");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                        Month = StrExpdate.Substring(intIndex, 1);
                    }
                }


                //Year
                intIndex = DateFormat.IndexOf("yyyy");

                if (intIndex >= 0)
                {
                    ISY = true;
                    Year = StrExpdate.Substring(intIndex, 4);
                }

                if (!ISY)
                {
                    intIndex = DateFormat.IndexOf("yyy");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                        Year = StrExpdate.Substring(intIndex, 3);
                    }
                }

                if (!ISY)
                {
                    intIndex = DateFormat.IndexOf("yy");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                        Year = StrExpdate.Substring(intIndex, 2);
                    }
                }

                if (!ISY)
                {
                    intIndex = DateFormat.IndexOf("y");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                        Year = StrExpdate.Substring(intIndex, 1);
                    }
                }

                //Day


                intIndex = DateFormat.IndexOf("dd");
                // Only "dd" or "DD" counts as a day token; a single "d" leaves ISD false and the
                // result empty.
                if (intIndex >= 0)
                {
                    ISD = true;
                    Date = StrExpdate.Substring(intIndex, 2);
                }

                if (!ISD)
                {
                    intIndex = DateFormat.IndexOf("DD");
                    if (intIndex >= 0)
                    {
                        ISD = true;
                        Date = StrExpdate.Substring(intIndex, 2);
                    }
                }



                if (ISM)
                {

                    if (ISY)
                    {

                        if (ISD && CommonUtil.CheckIsNumber(Date) && CommonUtil.CheckIsNumber(Month) && CommonUtil.CheckIsNumber(Year))
                        {

                            // The day/month/year string is read with fixed formats, so the result does
                            // not depend on the machine's regional settings.
                            StrDateFormat = DateTime.ParseExact(Date + "/" + Month + "/" + Year, new[] { "d/M/yyyy", "d/M/yyy", "d/M/y" }, CultureInfo.InvariantCulture, DateTimeStyles.None);

                            // The formats accept one- or two-digit day and month, and the output
                            // is always zero-padded dd/MM/yyyy. A day out of range for its month
                            // makes ParseExact throw, so the method returns "".
                            dateFormat = StrDateFormat.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
            }
            return dateFormat;

        }
        /// <summary>
        /// Cuts the input at the first space to drop any time part. For the six known patterns it
        /// rearranges the pieces into day/month/year without checking them. Any other pattern, or a
        /// trimmed input of seven characters or fewer, goes to CustomeDateFormat. Errors from split
        /// or Substring are not caught here; GetClearData catches them and skips the row.
        /// </summary>
        public string GetExpDate(string StrExpdate)
        {
            string dateFormat = "";

            string RTnExp = StrExpdate;
            // The check is > 0, so a space at index 0 does not cut the string, which would leave
            // it empty.
            if (StrExpdate.IndexOf(" ") > 0)
            {
                StrExpdate = StrExpdate.Substring(0, StrExpdate.IndexOf(" "));
            }

            if (StrExpdate != "")
            {

                // Short inputs such as a one-digit day and month with a two-digit year fall
                // through to the positional parser.
                if (StrExpdate.Length > 7)
                {

                    if (DateFormat == "MM/dd/yyyy")
                    {
                        // Needs at least three parts after splitting on
                        // GlobalVariables.DateSeperator; with fewer, indexing arrExpdate[2]
                        // throws.
                        string[] arrExpdate = StrExpdate.Split(GlobalVariables.DateSeperator);

                        dateFormat = arrExpdate[1].ToString() + "/" + arrExpdate[0].ToString() + "/" + arrExpdate[2].ToString();

                    }
                    else if (DateFormat == "dd/MM/yyyy")
                    {

                        string[] arrExpdate = StrExpdate.Split(GlobalVariables.DateSeperator);

                        dateFormat = arrExpdate[0].ToString() + "/" + arrExpdate[1].ToString() + "/" + arrExpdate[2].ToString();
                    }
                    else if (DateFormat == "yyyy-MM-dd")
                    {

                        string[] arrExpdate = StrExpdate.Split('-');

                        // For "yyyy-MM-dd" the parts are reversed, so year, month and day become
                        // day/month/year.
                        dateFormat = arrExpdate[2].ToString() + "/" + arrExpdate[1].ToString() + "/" + arrExpdate[0].ToString();

                    }
                    else if (DateFormat == "dd-MM-yyyy")
                    {
                        string[] arrExpdate = StrExpdate.Split('-');
                        dateFormat = arrExpdate[0].ToString() + "/" + arrExpdate[1].ToString() + "/" + arrExpdate[2].ToString();
                    }
                    else if (DateFormat == "ddMMyyyy")
                    {
                        // Fixed character positions: day is 0 and 1, month is 2 and 3, year is 4
                        // to 7; MMddyyyy below swaps the first two pairs.
                        dateFormat = StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(4, 4);
                    }
                    else if (DateFormat == "MMddyyyy")
                    {
                        dateFormat = StrExpdate.Substring(2, 2) + "/" + StrExpdate.Substring(0, 2) + "/" + StrExpdate.Substring(4, 4);
                    }
                    else
                    {
                        // Passes RTnExp, the full input including any time part, because the token
                        // positions are measured against the full pattern.
                        return CustomeDateFormat(RTnExp);
                    }
                }
                else
                {
                    return CustomeDateFormat(RTnExp);
                }
            }
            else
            {
                dateFormat = "";
            }
            return dateFormat;
        }

        /// <summary>
        /// Uses the same token search as CustomeDateFormat without extracting anything. It returns
        /// true only when a month token (M to MMMM), a year token (y to yyyy) and a day token (dd
        /// or DD) are all present; otherwise it shows the required-character message. A null
        /// pattern throws, which is caught, and false is returned.
        /// </summary>
        public bool CheckDateFormat(string dateFrmt)
        {
            bool isValid = false;
            bool ISM = false, ISY = false, ISD = false;
            try
            {
                //Month
                int intIndex = dateFrmt.IndexOf("MMMM");
                if (intIndex >= 0)
                {
                    ISM = true;
                }
                if (!ISM)
                {
                    intIndex = dateFrmt.IndexOf("MMM");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                    }
                }

                if (!ISM)
                {
                    intIndex = dateFrmt.IndexOf("MM");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                    }
                }

                if (!ISM)
                {
                    intIndex = dateFrmt.IndexOf("M");
                    if (intIndex >= 0)
                    {
                        ISM = true;
                    }
                }


                //Year
                intIndex = dateFrmt.IndexOf("yyyy");

                if (intIndex >= 0)
                {
                    ISY = true;
                }

                if (!ISY)
                {
                    intIndex = dateFrmt.IndexOf("yyy");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                    }
                }

                if (!ISY)
                {
                    intIndex = dateFrmt.IndexOf("yy");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                    }
                }

                if (!ISY)
                {
                    intIndex = dateFrmt.IndexOf("y");
                    if (intIndex >= 0)
                    {
                        ISY = true;
                    }
                }

                //Day


                intIndex = dateFrmt.IndexOf("dd");
                if (intIndex >= 0)
                {
                    ISD = true;
                }

                if (!ISD)
                {
                    intIndex = dateFrmt.IndexOf("DD");
                    if (intIndex >= 0)
                    {
                        ISD = true;
                    }
                }



                if (ISM && ISY != false && ISD != false)
                {
                    isValid = true;
                }
                else
                {
                    MessageBox.Show("Invalid Date Format Please  Following charater Mandatory \n Date- dd DD  \n Month -  M MM MMM MMMM \n Year yy yyy yyyy");

                }
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage("Invalid Date Format...");

            }
            return isValid;

        }
        /// <summary>
        /// The left join returns every BRSImt_Columns row even when the ledger has no mapping for
        /// it: MapColumn is '' and BIM_StartRow is 0 for unmapped columns. ColumnName ends in '*'
        /// for mandatory columns. The BIC_Columnorder order also sets the column order of the
        /// select built in GetClearData.
        /// </summary>
        public DataTable GetColumnName(int LedgerCode)
        {

            return new DatabaseUtil().ExecuteQuery("Select C.BIC_ColumnDesc + case when  BIC_mandatory=0 then '' else '*' end As ColumnName,isnull(BIM_MapColumn,'') As MapColumn,BIC_ColumnName,BIM_DateFormat,isnull(BIM_StartRow,0) BIM_StartRow From BRSImt_Columns  As C left  join BRSImt_Mapping AS M on C.BIC_ColumnName=M.[BIM_ColumnName]  and BIM_LedgerCode='" + LedgerCode + "'  Order by BIC_Columnorder");

        }

        /// <summary>
        /// Lists every column with an empty MapColumn, the starting point for a ledger with no
        /// saved mapping.
        /// </summary>
        public DataTable GetColumnName()
        {

            return new DatabaseUtil().ExecuteQuery("Select BIC_ColumnDesc + case when  BIC_mandatory=0 then '' else '*' end As ColumnName,'' As MapColumn,BIC_ColumnName from BRSImt_Columns order by BIC_Columnorder");
        }

        /// <summary>
        /// True when at least one column has a non-empty MapColumn. A failed query is logged and
        /// returns false.
        /// </summary>
        public bool BankMapped(int ledgercode)
        {
            bool IsHaving = false;
            try
            {
                DataTable GetData = GetColumnName(ledgercode);

                if (GetData != null && GetData.Rows.Count > 0)
                {
                    int intMapCount = GetData.Select("MapColumn <> ''").Length;
                    if (intMapCount > 0)
                    {
                        IsHaving = true;

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage("Invalid Date Format...");
            }
            return IsHaving;
        }
        /// <summary>
        /// Makes one stored-procedure call per row and reads columns by position, as row[1] for the
        /// map column and row[2] for the column name. This matches the column order of
        /// GetColumnName: ColumnName, MapColumn, BIC_ColumnName. The same LedgerCode, DateFormat
        /// and StartRow values go with every row.
        /// </summary>
        public void SaveMapdetails(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                List<KeyValuePair> sqlParam = new List<KeyValuePair>();
                sqlParam.Add(new KeyValuePair("@ledgerCode", LedgerCode));
                sqlParam.Add(new KeyValuePair("@ColumnName", row[2].ToString().TrimEnd('*')));
                sqlParam.Add(new KeyValuePair("@MapColumn", row[1].ToString()));
                sqlParam.Add(new KeyValuePair("@DateFormat", DateFormat));
                sqlParam.Add(new KeyValuePair("@StartRow", StartRow));
                new DatabaseUtil().ExecuteNonQueryProcedure("SaveBRSImtMapping", sqlParam);

            }
        }
    }


    /// <summary>
    /// ProfileID 0 stands for a profile not yet saved; SaveMapdetails fills it in from the
    /// procedure result.
    /// </summary>
    public class ClsOrderMap
    {
        private static ClsOrderMap instance;
        int _ProfileID;

        public int ProfileID
        {
            get { return _ProfileID; }
            set { _ProfileID = value; }
        }

        string _ProfileName;
        public string ProfileName
        {
            get { return _ProfileName; }
            set { _ProfileName = value; }
        }
        public static ClsOrderMap Instance()
        {
            instance = new ClsOrderMap();
            return instance;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        public void OrderMapping()
        {
            FrmOrderMap oStudent = new PrjPurchaseImport.FrmOrderMap();
            oStudent.ShowDialog();
        }

        /// <summary>
        /// Blank template with ProfileID 0 and FileMode '' so its columns match the profile
        /// overload below. Callers must cast the returned object.
        /// </summary>
        public object GetColumnName(string Tranasation)
        {
            return new DatabaseUtil().ExecuteQuery("Select PIC_ColumnDesc + case when  PIC_mandatory=0 then '' else '*' end As ColumnName,'' As MapColumn,PIC_ColumnName,0 ProfileID,'' FileMode,PIC_MoreSetting from PurImt_Columns where PIC_ColumnFor='" + EscapeSql(Tranasation) + "' order by PIC_Columnorder");

        }

        public object GetColumnName(int ProfileID, string Tranasation)
        {
            // The join is limited to this profile and transaction type, so every column of the
            // transaction appears once and unmapped ones get ''.
            DataTable ds = new DatabaseUtil().ExecuteQuery("Select C.PIC_ColumnDesc + case when  PIC_mandatory=0 then '' else '*' end As ColumnName" +
                                                            ",isnull(OIH_MapColumn,'') As PIM_MapColumn,PIC_ColumnName,isnull(OIH_ProfileID,'') As ProfileID,OIH_FileMode FileMode,PIC_MoreSetting " +
                                                            " From PurImt_Columns  As C " +
                                                            " left  join OrdImt_Mapping AS M" +
                                                            " on C.PIC_ColumnName=M.OIH_ColumnName  " +
                                                             "and C.PIC_ColumnFor=M.OIH_ProfileFor and OIH_ProfileID='" + ProfileID + "'" +
                                                            "  where C.PIC_ColumnFor='" + EscapeSql(Tranasation) + "' " +
                                                            " Order by PIC_Columnorder");
            return ds;
        }

        /// <summary>
        /// An existing profile's mapping rows are deleted and then written again row by row. For a
        /// new profile, the first procedure call returns JSON with the new ProfileID. That ID is
        /// kept, so every later row in the loop and the caller use it. Columns are read by position
        /// as in the overloads above: row[1] is the map column, row[2] the column name.
        /// </summary>
        public void SaveMapdetails(DataTable dt, string Tranasation, string SheetName)
        {
            if (ProfileID != 0)
            {
                new DatabaseUtil().ExecuteStatement("Delete from  OrdImt_Mapping Where OIH_ProfileID='" + ProfileID + "' and OIH_ProfileFor='" + EscapeSql(Tranasation) + "'");

            }
            foreach (DataRow row in dt.Rows)
            {

                List<KeyValuePair> sqlParam = new List<KeyValuePair>();
                sqlParam.Add(new KeyValuePair("@ProfileID", ProfileID));
                sqlParam.Add(new KeyValuePair("@ProfileName", ProfileName));
                sqlParam.Add(new KeyValuePair("@ColumnName", row[2].ToString().TrimEnd('*')));
                sqlParam.Add(new KeyValuePair("@MapColumn", row[1].ToString()));
                sqlParam.Add(new KeyValuePair("@FileID", "Excel"));
                sqlParam.Add(new KeyValuePair("@Tranasation", Tranasation));
                sqlParam.Add(new KeyValuePair("@SheetName", SheetName));
                object result = new DatabaseUtil().ExecuteNonQueryProcedure("dbo.SaveOrderImtMapping", sqlParam, null, "@returnresult");
                // The @returnresult output must be a JSON object with a "ProfileID" key; a null
                // deserialization leaves ProfileID unchanged.
                Dictionary<string, dynamic> vJsonValue = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(result.ToString());
                if (vJsonValue != null)
                {
                    if (ProfileID == 0)
                    {
                        ProfileID = CommonUtil.ConvertToInt(vJsonValue["ProfileID"].ToString());
                    }



                }
            }
        }

        /// <summary>
        /// Rows come back in OIH_Orderby order, the sequence number that Savecondition writes.
        /// </summary>
        public DataTable Getcondition(int Profile, string Tranasation)
        {
            DataTable Dt = new DatabaseUtil().ExecuteQuery("Select * from OrdImt_Condition where OIC_ProfileID='" + Profile + "'" +
                                                                                "  and OIC_ProfileFor='" + EscapeSql(Tranasation) + "' Order by OIH_Orderby");
            return Dt;
        }

        /// <summary>
        /// Replaces all conditions of the profile and transaction type. Passing an empty table
        /// leaves none. Each row needs ColumnName, Conditionid, Value1, Value2 and ConditionOrder
        /// columns.
        /// </summary>
        public void Savecondition(DataTable dt, int Profile, string Tranasation)
        {
            new DatabaseUtil().ExecuteStatement("Delete from  OrdImt_Condition Where OIC_ProfileID='" + Profile + "' and OIC_ProfileFor='" + EscapeSql(Tranasation) + "'");
            int intorderid = 0;
            foreach (DataRow row in dt.Rows)
            {
                // Numbers the rows 1, 2, 3 in table order, so Getcondition returns them in the
                // order they were saved; ConditionOrder is stored separately in OIH_cndid.
                intorderid++;

                string StrQuery = "Insert  into OrdImt_Condition (OIC_ProfileID,OIH_ColumnName,OIH_conditionId,OIH_Value1,OIH_Value2,OIH_Orderby,OIH_cndid,OIC_ProfileFor)Values ";

                StrQuery += "('" + Profile + "','" + EscapeSql(row["ColumnName"].ToString()) + "','" + EscapeSql(row["Conditionid"].ToString()) + "','" + EscapeSql(row["Value1"].ToString()) + "','" + EscapeSql(row["Value2"].ToString()) + "','" + intorderid.ToString() + "','" + EscapeSql(row["ConditionOrder"].ToString()) + "','" + EscapeSql(Tranasation) + "')";

                new DatabaseUtil().ExecuteStatement(StrQuery);

            }
        }
    }
}
