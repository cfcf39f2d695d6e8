/*
 * Calls the ServerIIS HTTP service. getServerIISUrl builds the base address from the SQL server
 * name in the ini and a port from the setup ini; each public method appends an operation name, and
 * HttpRequest sends the call and returns the raw response text. Request objects are turned into
 * JSON, and responses parsed back, through ServerIISDataContract, with the ArgumentSecureKeys
 * entry and pass keys attached where an operation takes them. A server-reported Error flag becomes
 * an exception, an empty string or null, depending on the method.
 */
using System;
using System.Net;
using System.IO;
using GarreDor.Common;
using Calleria.Tools.Common;
using Calleria.Activation;

namespace ObsaRen
{
    public class ServerIISRequest
    {
        /// <summary>
        /// Empty or whitespace postData sends a bodyless request with the default GET method;
        /// anything else is POSTed as JSON. HTTP/1.0 without keep-alive opens a new connection per
        /// call, and the infinite timeouts make a call block until the server answers or the
        /// connection drops. A non-success status makes GetResponse throw WebException to the
        /// caller, and null postData throws on Trim.
        /// </summary>
        private string HttpRequest(string url, string postData)
        {
            HttpWebRequest httpReq = (HttpWebRequest)HttpWebRequest.Create(url);
            httpReq.ProtocolVersion = HttpVersion.Version10;
            httpReq.ServicePoint.ConnectionLimit = 500;
            httpReq.Timeout = System.Threading.Timeout.Infinite;
            httpReq.ReadWriteTimeout = System.Threading.Timeout.Infinite;
            httpReq.KeepAlive = false;
            if (postData.Trim().Length > 0)
            {
                httpReq.Headers.Add("UserAgent", "Pentia; MSI");
                httpReq.ContentType = "application/json";
                httpReq.Method = "POST";
                using (StreamWriter sw = new StreamWriter(httpReq.GetRequestStream()))
                {
                    sw.Write(postData);
                    sw.Flush();
                    sw.Close();
                }
            }
            string responseData = "";
            HttpWebResponse response = (HttpWebResponse)httpReq.GetResponse();
            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                responseData = sr.ReadToEnd();
            }
            return responseData;
        }
        public string getServerIISUrl(ServerIISURLType sut)
        {
            GlobalVariables.ReadINI();
            string serverName = "";
            // The SQL server name may carry an instance after '\' and a port after ','; both are
            // stripped, e.g. DBHOST\INST,1433 gives DBHOST. Split always returns at least one
            // element, so temp[0] exists.
            string[] temp = GlobalVariables.ServerName.Split(new char[] { '\\' });
            int n = temp.Length;
            if (n > 0)
            {
                temp = temp[0].Split(new char[] { ',' });
            }
            if (temp.Length > 0)
            {
                serverName = temp[0];
            }
            // When nothing precedes the separators, e.g. \INST, the full ServerName is used
            // unchanged.
            if (serverName.Equals(""))
            {
                serverName = GlobalVariables.ServerName;
            }
            // '.' denotes the local SQL server, and it becomes localhost only when this machine is
            // the server.
            if (serverName.Equals(".") && GlobalVariables.IsServer)
            {
                serverName = "localhost";
            }
            // An empty ServerIISPort setting falls back to 9293.
            string serverIISPort = SetupConfigIni.read("ServerIISPort", "InstallSettings");
            if (serverIISPort.Equals(""))
            {
                serverIISPort = "9293";
            }
            serverName = "http://" + serverName + ":" + serverIISPort + "/";
            if (sut == ServerIISURLType.service)
            {
                serverName += "ServerIIS.svc";
            }
            else if (sut == ServerIISURLType.backupdb)
            {
                serverName += "backupdb";
            }
            else if (sut == ServerIISURLType.servicepack)
            {
                serverName += "ServicePack";
            }
            serverName += "/";
            return serverName;
        }
        public bool CheckServerIIS(int RequestTimeOut = 100000)
        {
            bool Error = false;
            try
            {
                // Returns whatever weburl.Exists reports for the ServerIISStatus address, despite
                // the variable's name; RequestTimeOut is forwarded to it.
                Error = weburl.Exists(getServerIISUrl(ServerIISURLType.service) + "ServerIISStatus", 500, RequestTimeOut);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Error;
        }
        public objServerDiskFreeSpaceCheck RequestServerDiskFreeSpaceCheck()
        {
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerDiskFreeSpaceCheck", "");
            objServerDiskFreeSpaceCheck oBDCS = ServerIISDataContract.json_To_objServerDiskFreeSpaceCheck(responsedata);
            return oBDCS;
        }
        public objClientBackupDownloadStatus RequestClientBackupDownloadStatus()
        {
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ClientBackupDownloadStatus", "");
            objClientBackupDownloadStatus oCBD = ServerIISDataContract.json_To_objClientBackupDownloadStatus(responsedata);
            return oCBD;
        }
        public string ServerInformationDetail()
        {
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerInfo", "");
            return responsedata;
        }
        public string OnlineOrderSetting()
        {
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oos", "");
            return responsedata;
        }
        public string OnlineOrderDashboardData()
        {
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oodb", "");
            return responsedata;
        }
        public byte[] XMLDataToExcel(string xmlData)
        {
            objXMLDataToExcel oXMLDataToExcel = new objXMLDataToExcel()
            {
                EntryKey = ArgumentSecureKeys.Keys.Item1,
                PassKey = ArgumentSecureKeys.Keys.Item2,
                XMLData = xmlData
            };
            string postData = ServerIISDataContract.objXMLDataToExcel_To_JSON(oXMLDataToExcel);
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "XMLDataToExcel", postData);
            oXMLDataToExcel = ServerIISDataContract.json_To_objXMLDataToExcel(responsedata);
            // A server-side error yields null rather than an exception, so callers must check for
            // null.
            if (oXMLDataToExcel.Error)
            {
                return null;
            }
            return oXMLDataToExcel.BinaryData;
        }
        public string Alert(int alertId, string argumentValue)
        {
            string messages = "";
            objAlert oAlert = new objAlert()
            {
                EntryKey = ArgumentSecureKeys.Keys.Item1,
                PassKey = ArgumentSecureKeys.Keys.Item2,
                AlertId = alertId,
                SQLArgumentValue = argumentValue
            };
            string postData = ServerIISDataContract.objAlert_To_JSON(oAlert);
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "Alert", postData);
            oAlert = ServerIISDataContract.json_To_objAlert(responsedata);
            // The server's message is returned only when it reports an error; an empty string
            // means the alert went through.
            if (oAlert.Error)
            {
                messages = oAlert.Message;
            }
            return messages;
        }
        public void LicenseUpdate()
        {
            // The response body is discarded, but the call still waits for it, and HTTP errors
            // still throw.
            HttpRequest(getServerIISUrl(ServerIISURLType.service) + "LicenseUpdate", "");
        }
        public void TakeBackup()
        {
            HttpRequest(getServerIISUrl(ServerIISURLType.service) + "TakeBackup", "");
        }
        public bool CheckSQLServiceStatus(string serviceName)
        {
            bool Ok = false;
            try
            {
                objSQLService oSQLService = new objSQLService()
                {
                    ServiceName = serviceName,
                    Message = "",
                    Error = false
                };
                string postData = ServerIISDataContract.objSQLService_To_JSON(oSQLService);
                string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "SQLServiceStatus", postData);
                oSQLService = ServerIISDataContract.json_To_objSQLService(responsedata);
                // An Error reply becomes an exception carrying the server's message. Otherwise the
                // method returns true, so it never returns false.
                Ok = oSQLService.Error;
                if (Ok)
                {
                    throw new Exception(oSQLService.Message);
                }
                Ok = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Ok;
        }
        public objBackupFileAction RequestBackupFileAction(string deleteFile)
        {
            // Identifies this machine by its name and NewVersionSystemID; the other fields are
            // sent at their defaults along with the file to delete.
            objBackupFileAction oBFA = new objBackupFileAction()
            {
                SystemName = Environment.MachineName,
                SystemUniqueID = NewVersionSystemID.@get(),
                URL = "",
                BackupURL = "",
                BackupProcessStarted = false,
                Message = "",
                Error = false,
                BackupFileNameWithPath = "",
                CreatedDateTime = "",
                DeleteFile = deleteFile,
                FileSize = 0
            };
            string postData = ServerIISDataContract.objBackupFileAction_To_JSON(oBFA);
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupFileAction", postData);
            oBFA = ServerIISDataContract.json_To_objBackupFileAction(responsedata);
            return oBFA;
        }
        public objDownloadBackupFileResponce DownloadBackupFileResponce(string systemname, string systemuniqueid, string url, string backupurl, bool downloadstarted, bool downloadcompleted)
        {
            objDownloadBackupFileResponce oDBFR = new objDownloadBackupFileResponce()
            {
                URL = url,
                BackupURL = backupurl,
                SystemName = systemname,
                SystemUniqueID = systemuniqueid,
                DownloadStarted = downloadstarted,
                DownloadCompleted = downloadcompleted
            };
            // Posts the download-started and download-completed flags and returns the server's
            // reply object.
            string postData = ServerIISDataContract.objDownloadBackupFileResponce_To_JSON(oDBFR);
            string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "objDownloadBackupFileResponce", postData);
            oDBFR = ServerIISDataContract.json_To_objDownloadBackupFileResponce(responsedata);
            return oDBFR;
        }
        public System.Data.DataTable RequestBackupPendingFile()
        {
            System.Data.DataTable dt = null;
            try
            {
                string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupPendingFile", "");
                objBackupPendingFile oBPF = ServerIISDataContract.json_To_objBackupPendingFile(responsedata);
                // Returns null when the server sends no pending list; otherwise the JSON rows are
                // converted into a DataTable.
                if (oBPF.BackupPendingFileList != null)
                {
                    dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable(oBPF.BackupPendingFileList);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        public System.Tuple<string, int> RequestManualBackupRemainder()
        {
            // Defaults to ("", 0), which is returned when the reminder message is blank; a
            // server-reported error is thrown with its message.
            System.Tuple<string, int> results = new System.Tuple<string, int>("", 0);
            try
            {
                string responsedata = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ManualBackupRemainder", "");
                objManualBackupRemainder oMBR = ServerIISDataContract.json_To_objManualBackupRemainder(responsedata);
                if (oMBR.Error)
                {
                    throw new Exception(oMBR.Message);
                }
                if (!oMBR.RemainderMessage.Trim().Equals(""))
                {
                    results = new Tuple<string, int>(oMBR.RemainderMessage, oMBR.TotalDaysPending);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return results;
        }
    }
}
