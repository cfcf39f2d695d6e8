/*
 * Shared static helpers for talking to Tally and to the server database that holds its settings.
 * getTallyServerSetting reads the Tally host and port from that database, retrying on two kinds of
 * SQL login failure. Every connection and request helper that takes no server argument calls it
 * first, so each such call costs a database read. HTTP helpers check whether Tally answers and
 * post export XML, judging success from text in the reply. ODBC helpers open one short-lived
 * connection per query to read the loaded Tally company's name, GUID and year dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreDor.Common;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Odbc;
using Calleria.DataSync;
using System.Drawing;
using Calleria.Activation;


namespace Calleria.Tally
{
    public static class TallyCommon
    {
        /// <summary>
        /// Shared colors and fonts so the Tally screens style new, modified, success, failed and
        /// total rows the same way.
        /// </summary>
        public static Color New_Color = Color.ForestGreen;
        public static Color Modified_Color = Color.Olive;
        public static Color Success_Color = Color.Green;
        public static Color Failed_Color = Color.Red;
        public static Color Total_Color =Color.Blue;

        public static Font GridView_LinkFont = new Font("Arial", 10, FontStyle.Bold|FontStyle.Underline);
        public static Font GridView_NormalFont = new Font("Arial", 10, FontStyle.Regular);
        public static Font GridView_LinkFontItalic = new Font("Arial", 10, FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);

        public static bool licenseCheck()
        {
            string message;
            // A licence counts as valid only when the add-on check returns an empty message and a
            // positive status.
            int status = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.TallyImportExport, out message);
            if (message.Equals("") && status>0)
            {
                var Expiry= LicenseVerification.ASALicenseValidate(true, true);

                // An expired licence returns false without a message box here, unlike the add-on
                // failure below.
                if (Expiry.Expiry)
                {
                    return false;
                }
                return true;
            }
            else
            {
                MessageBox.Show(message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

        }

        /// <summary>
        /// Written by getTallyServerSetting. When the settings query returns no rows, the values
        /// from an earlier successful call are kept and reused.
        /// </summary>
        public static string tss_server = string.Empty;
        public static int tss_port = 0;
        /// <summary>
        /// Filled by setTally_Abstract_Voucher_Type with only the active setting rows.
        /// </summary>
        public static DataTable dtTally_Abstract_Voucher_Type=null;
        public static DataTable getTallyCompanyMapping()
        {
            // The left join lists every company, and isnull turns unmapped Tally names and GUIDs
            // into empty strings.
            return Tools.Common.SQLDT.dataTable("select cmp_name as [Company Name], isnull(tcm_tally_company_name,'') as [Tally Company], isnull(tcm_tally_company_guid ,'') as [Tally Company GUID] from company_master as cm left join tally_company_mapping as tcm on tcm.tcm_cmp_id=cm.cmp_id", Tools.Common.SQLConnection.getServerConnection());
        }
        public static void deleteUnusedTallyGUID()
        {
            try
            {
                // Removes response log rows whose Tally GUID no longer belongs to any mapping; any
                // error is swallowed.
                Tools.Common.SQLCMD.executeNonQuery("delete from tally_responce_log where trl_tally_guid not in(select tcm_tally_company_guid from tally_company_mapping)", Tools.Common.SQLConnection.getServerConnection());
            }
            catch
            { }
        }
        public static void getTallyServerSetting(out string server, out int port)
        {
            // Both counters start at 1 and allow a retry while below 6. That gives one first try
            // plus up to 5 retries per error kind before the exception is rethrown.
            int repeatActivationNoSQLServerIssue = 1;
            int repeatActivationNoSQLIssue = 1;
            while (true)
            {
                // Reset at the top of each pass so both out values are assigned on every path out
                // of the loop.
                port = 0;
                server = "";
                try
                {
                    string stsMessage = "";

                    DataTable dt = Tools.Common.SQLDT.dataTable("select tss_server as server, tss_port as port  from tally_server_setting with(nolock)", Tools.Common.SQLConnection.getServerConnection());

                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        tss_port =Convert.ToInt32(dr["port"].ToString());
                        tss_server= dr["server"].ToString();
                    }
                    // An unset port counts as 0 and an unset server as blank after trimming, e.g.
                    // port 9000 with server "  " gives "Tally Server Name Not Configured".
                    if (tss_port.Equals(0) && tss_server.Trim().Length.Equals(0))
                    {
                        stsMessage = "Tally Server Not Configured";
                    }
                    else if (tss_port.Equals(0))
                    {   
                        stsMessage = "Tally Server Port Not Configured";
                    }
                    else if (tss_server.Trim().Length.Equals(0))
                    {
                        stsMessage = "Tally Server Name Not Configured";
                    }

                    // These configuration messages match neither retry pattern below, so they are
                    // rethrown on the first pass.
                    if (stsMessage.Length>0) throw new Exception(stsMessage);


                    port = tss_port;

                    server = tss_server;
                }
                catch (Exception ex)
                {
                    // Retries only when the message contains both login-failure phrases, compared
                    // in lower case.
                    if (ex.Message.ToLower().Contains("the login failed") && ex.Message.ToLower().Contains("login failed for user") && repeatActivationNoSQLServerIssue<6)
                    {
                        repeatActivationNoSQLServerIssue++;
                        continue;
                    }
                    // All four pipe-error phrases must appear together for this retry to apply.
                    if (ex.Message.ToLower().Contains("a connection was successfully established with the server") && ex.Message.ToLower().Contains("but then an error occurred during the login process") && ex.Message.ToLower().Contains("provider: shared memory provider") && ex.Message.ToLower().Contains("error: 0 - no process is on the other end of the pipe") && repeatActivationNoSQLIssue < 6)
                    {
                        repeatActivationNoSQLIssue++;
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
                // Reached only after a pass that neither threw nor continued.
                break;
            }
        }
        public static void setTally_Abstract_Voucher_Type()
        {

            try
            {

                dtTally_Abstract_Voucher_Type = Tools.Common.SQLDT.dataTable("select * from tally_abstract_voucher_type_setting where tavts_active=1", Tools.Common.SQLConnection.getServerConnection());
            }
            catch (Exception ex)
            {
                throw ex;
            }



        }
        public static bool connectionRequest()
        {

            int Tally_port = 0;

            string tally_server = "";
            // Called outside the try, so a missing or failing server setting throws instead of
            // returning false.
            getTallyServerSetting(out tally_server, out Tally_port);
            try
            {
                var responceMessage = WebRequestProcess.RequestGet(WebRequestProcess.contentType.XML, "http://" + tally_server + ":" + Tally_port, "", "", null);
                // Tally counts as reachable when the reply text contains "server is running" in
                // any letter case; any request exception means false.
                if (responceMessage.ToLower().Contains("server is running"))
                return true;
                else return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static bool connectionRequest(string server,int port)
        {

           

            try
            {
                var responceMessage = WebRequestProcess.RequestGet(WebRequestProcess.contentType.XML, "http://" + server + ":" + port, "", "", null);
                if (responceMessage.ToLower().Contains("server is running"))
                    return true;
                else return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static bool connectionRequest(string server, int port, out string responceData)
        {



            responceData = "";
            try
            {
                // On failure the exception message replaces the reply, so callers can show why the
                // check failed.
                responceData = WebRequestProcess.RequestGet(WebRequestProcess.contentType.XML, "http://" + server + ":" + port, "", "", null);
                if (responceData.ToLower().Contains("server is running"))
                    return true;
                else return false;
            }
            catch (Exception ex)
            {
                responceData = ex.Message;
                return false;
            }
        }
        public static OdbcConnection tallyConnectionOpen()
        {
            int Tally_port = 0;

            string tally_server = "";
            getTallyServerSetting(out tally_server, out Tally_port);



            // The host goes inside braces and parentheses in the ODBC string, e.g. host
            // "localhost" and port 9000 give PORT=9000 and SERVER={(localhost)}.
            OdbcConnection cn = new OdbcConnection("PORT=" + Tally_port + ";DRIVER=Tally ODBC Driver;SERVER={(" + tally_server + ")}");
            cn.Open();

            // The caller owns the open connection and should pass it to tallyConnectionClose.
            return cn;
        }
        public static void tallyConnectionClose(OdbcConnection OpenTallyConnection)
        {
            // Null and already-closed connections are ignored, so calling this twice does no harm.
            if (OpenTallyConnection != null && (OpenTallyConnection.State == ConnectionState.Open))
            {
                OpenTallyConnection.Close();
            }
        }

        public static string tallyConnectedCompany = "";
        public static string tallyConnectedCompanyGUID = "";

        public static string getCurrentCompanyName()
        {

            OdbcConnection cn = tallyConnectionOpen();
            DataTable dt = cn.GetSchema("Tables");
            tallyConnectionClose(cn);
            // The first schema row's catalog is taken as the loaded company name; with no rows
            // this indexing throws.
            string currentCompanyName = dt.Rows[0]["TABLE_CAT"].ToString();
            dt.Dispose();
            dt.Clear();
            return currentCompanyName;



        }
        public static DataTable getCurrentCompanyTables()
        {

            OdbcConnection cn = tallyConnectionOpen();
            DataTable dt = cn.GetSchema("Tables");
            tallyConnectionClose(cn);
            return dt;



        }
        public static DataTable getCurrentCompanyTableData(string companyName, string tableNamue)
        {

            // Builds a three-part name, company.TallyUser.table, from the arguments as given.
            return getData("select * from " + companyName + ".TallyUser." + tableNamue + "");
        }
        public static string getCurrentCompanyNameGUID()
        {
            string currentCompanyName = getCurrentCompanyName();

            DataTable dt = getData("select * from " + currentCompanyName + ".TallyUser.Company");
            string companyGUID = "";
            try
            {
                // The backticked column name is tried first; a DataRow indexer throws when the
                // column is absent, and the catch then falls back to $Guid.
                companyGUID = dt.Rows[0]["`$GUID`"].ToString();
            }
            catch
            {
                companyGUID = "";
            }
            if (companyGUID.Equals(""))
            {
                companyGUID = dt.Rows[0]["$Guid"].ToString();
            }
            string beginingFrom = getCurrentCompanyFinancialYearFrom();


            return companyGUID;
        }
        public static string getCurrentCompanyFinancialYearFrom()
        {
            string currentCompanyName = getCurrentCompanyName();

            DataTable dt = getData("select * from " + currentCompanyName + ".TallyUser.Company");
            string beginingFrom = "";
            try
            {
                beginingFrom = dt.Rows[0]["`$_ThisYearBeg`"].ToString();
            }
            catch
            {
                beginingFrom = "";
            }
            if (beginingFrom.Equals(""))
            {
                beginingFrom = dt.Rows[0]["$_ThisYearBeg"].ToString();
            }
            // Convert.ToDateTime parses with the current culture, and the result is always
            // rewritten as dd/MM/yyyy.
            return Convert.ToDateTime(beginingFrom).ToString("dd/MM/yyyy");
        }
        public static string getCurrentCompanyBookBeginningFrom()
        {
            string currentCompanyName = getCurrentCompanyName();

            DataTable dt = getData("select * from " + currentCompanyName + ".TallyUser.Company");
            string beginingFrom = "";
            try
            {
                // Reads the year-end column, with the same backticked-name fallback used for the
                // year start.
                beginingFrom = dt.Rows[0]["`$_ThisYearEnd`"].ToString();
            }
            catch
            {
                beginingFrom = "";
            }
            if (beginingFrom.Equals(""))
            {
                beginingFrom = dt.Rows[0]["$_ThisYearEnd"].ToString();
            }
            return Convert.ToDateTime(beginingFrom).ToString("dd/MM/yyyy");
        }
        public static DataTable getData(string query)
        {
            OdbcConnection cn = tallyConnectionOpen();
            OdbcCommand cmd = new OdbcCommand(query, cn);
            DataTable Sc = new DataTable();
            // Load reads the whole result before the connection closes, so the returned table
            // holds the data on its own.
            Sc.Load(cmd.ExecuteReader());
            tallyConnectionClose(cn);
            return Sc;



        }

        public static List<string> getMappedCompanyDetail()
        {
            List<string> listMappinyCompanyDetail = new List<string> ();
            // Four empty slots are added up front so indexes 0 to 2 can be assigned directly; slot
            // 3 is never filled here.
            listMappinyCompanyDetail.Add("");
            listMappinyCompanyDetail.Add("");
            listMappinyCompanyDetail.Add("");
            listMappinyCompanyDetail.Add("");
          
                string currentCompanyName =getCurrentCompanyName();
                string currentCompanyNameGUID =getCurrentCompanyNameGUID();
                // Matches the mapping on both Tally company name and GUID, with single quotes
                // doubled in each value.
                DataTable dt = Tools.Common.SQLDT.dataTable("select tcm_cmp_id, cmp_name, tcm_financial_year from tally_company_mapping as tcm inner join company_master as cm on cm.cmp_id=tcm.tcm_cmp_id where tcm_tally_company_name='" + currentCompanyName.Replace("'", "''") + "' and tcm_tally_company_guid='" + currentCompanyNameGUID.Replace("'", "''") + "'", Tools.Common.SQLConnection.getServerConnection());
                // With no matching mapping the caller gets four empty strings; otherwise the slots
                // are company id, name and financial year.
                if (dt.Rows.Count > 0)
            {
                listMappinyCompanyDetail[0]=dt.Rows[0]["tcm_cmp_id"].ToString();
                listMappinyCompanyDetail[1]=dt.Rows[0]["cmp_name"].ToString();
                listMappinyCompanyDetail[2]=dt.Rows[0]["tcm_financial_year"].ToString();
            }


            return listMappinyCompanyDetail;
        }
        public static string selectedCompanyId ="";
        public static string selectedCompanyName ="";
        public static string selectedFinancialYear = "";

        public static string TallyGroupXML = "";
        public static string TallyLedgerMasterXML = "";
        public static string TallyVoucherXML = "";
        public static string TallyVoucherDetailsXML = "";
        /// <summary>
        /// Nothing in this class resets these counters, so callers must reset them between export
        /// runs.
        /// </summary>
        public static int ProcessSuccessCount=0;
        public static int ProcessFailedCount = 0;
        public static int TotalProcessRecordCount = 0;
        public static string RunningDispalyGroupLedgerVoucherName = "";

        public static List<DataRow[]> listDataRowAccountGroupResponceLog = null;
        public static List<DataRow[]> listDataRowAccountLedgerResponceLog = null;
        public static List<DataRow[]> listDataRowAccountVoucherGroupResponceLog = null;

        public static DataTable dtTallyGroupResponceLog = new DataTable();
        public static DataTable dtTallyLedgerResponceLog = new DataTable();
        public static DataTable dtTallyVoucherResponceLog = new DataTable();
        public static bool exportRequest(string exportData,out string responceData)
        {
            int Tally_port = 0;

            string tally_server = "";
            // Called outside the try, so missing server settings throw instead of returning false.
            getTallyServerSetting(out tally_server, out Tally_port);
            responceData = "";
            try
            {
                responceData = WebRequestProcess.RequestPost(WebRequestProcess.contentType.XML, "http://" + tally_server + ":" + Tally_port, exportData, null);

              
                // Any line error in Tally's reply fails the export, compared in lower case.
                if(responceData.ToLower().Contains("<LINEERROR>".ToLower()))
                {
                    return false;
                }
                // Spaces are removed before matching, so a reply like "<ERRORS> 1 </ERRORS>" still
                // fails the export.
                if(responceData.ToLower().Replace(" ","").Contains("<ERRORS>1</ERRORS>".ToLower()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // On an exception the message replaces the reply text for the caller.
                responceData = ex.Message;
                return false;
            }
        }
    }
}
