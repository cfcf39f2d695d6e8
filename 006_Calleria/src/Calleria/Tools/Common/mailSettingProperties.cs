/*
 * Loads one SMTP account from the mailconfig table into public fields when constructed, selecting
 * either the default row or a row by id. Errors are reported through the isError out flag instead
 * of being thrown.
 */
using System;
using System.Data;
using System.Linq;
namespace Calleria.Tools.Common
{
    public class mailSettingProperties
    {
        common pv_Common = new common();
        public string hostName = "";
        public int port = 0;
        public string fromMail = "";
        public string passWord = "";
        public bool ssl = false;
        public bool tsl = false;
        private string _sqlConnection = string.Empty;
        /// <summary>
        /// An id of 0 selects the row with mail_default=1; any other id selects that mail_id. If no
        /// row matches, the fields keep their initial values and isError is still false.
        /// </summary>
        public mailSettingProperties(string sqlConnection, int configMailId, out bool isError)
        {
            try
            {
                _sqlConnection = sqlConnection;
                DataView dv = SQLDV.DataView("select mail_serverid, mail_smtp, mail_port, mail_Enablessl, mail_fromemail, mail_password, mail_default, mail_id, mail_tsl from mailconfig", _sqlConnection, 5000);
                if (configMailId.Equals(0))
                {
                    dv.RowFilter = "mail_default=1";
                }
                else
                {
                    dv.RowFilter = "mail_id=" + configMailId;
                }
                // Only the first matching row is used when several match.
                if (dv.Count > 0)
                {
                    hostName = dv[0]["mail_smtp"].ToString();
                    // A non-numeric port throws here, which sets isError with the earlier fields
                    // already assigned.
                    port = Convert.ToInt32(dv[0]["mail_port"].ToString());
                    fromMail = dv[0]["mail_fromemail"].ToString();
                    passWord = dv[0]["mail_password"].ToString();
                    ssl = false;tsl = false;
                    // The two flags read differently: ssl is true only for the text "1", while tsl
                    // is true for anything but "0", so a DBNull or empty mail_tsl turns tsl on.
                    if (dv[0]["mail_Enablessl"].ToString().Equals("1")) { ssl = true; } if (!dv[0]["mail_tsl"].ToString().Equals("0")) { tsl = true; }
                }
                dv.Dispose();    
                isError = false;
            }
            catch(Exception ex)
            { isError = true; }
        }
    }
}
