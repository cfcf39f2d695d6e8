/*
 * Client side of the server's HTTP service: each public method builds a URL from the configured
 * server name and port, sends an empty GET or a JSON POST through HttpRequest, and turns the reply
 * into a typed object, string, byte array or table. Requests run synchronously with no timeout, so
 * the caller waits until the server answers or the connection fails. Some methods turn an Error
 * flag in the reply into an exception, while others return null or a message. Callers must know
 * which style each method uses.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Calleria.Tools.Common;

namespace ObsaRen
{
    public class ServerIISRequest
    {
        /// <summary>
        /// Sends a GET when postData is empty or whitespace and a JSON POST otherwise, and returns
        /// the response body as text. postData must not be null because it is trimmed first.
        /// Non-success HTTP statuses surface as WebException from GetResponse.
        /// </summary>
        private string HttpRequest(string url, string postData)
        {
            HttpWebRequest weburl = (HttpWebRequest)WebRequest.Create(url);
            weburl.ProtocolVersion = HttpVersion.Version10;
            // HTTP/1.0 without keep-alive opens a fresh connection per request; the limit applies
            // to the ServicePoint shared for this host, and -1 on both timeouts means wait
            // indefinitely.
            weburl.ServicePoint.ConnectionLimit = 500;
            weburl.Timeout = -1;
            weburl.ReadWriteTimeout = -1;
            weburl.KeepAlive = false;

            if (postData.Trim().Length > 0)
            {
                weburl.Headers.Add("UserAgent", "Pentia; MSI");
                weburl.ContentType = "application/json";
                weburl.Method = "POST";
                using (var sw = new StreamWriter(weburl.GetRequestStream()))
                {
                    sw.Write(postData);
                    sw.Flush();
                    sw.Close();
                }
            }
            string jsonResponse = string.Empty;
            var res = (HttpWebResponse)weburl.GetResponse();
            using (var sr = new StreamReader(res.GetResponseStream()))
            {
                jsonResponse = sr.ReadToEnd();
            }
            return jsonResponse;
        }
        public string getServerIISUrl(ServerIISURLType sut)
        {
            // Reloads settings on each call, so a changed server name is picked up by the next
            // request.
            CalleriaSoft.Common.GlobalVariables.ReadINI();
            string servername = "";
            string[] servernameArray = CalleriaSoft.Common.GlobalVariables.ServerName.Split('\\');
            // A backslash marks a named instance; failing that, a comma marks a port. The part
            // before either is the host.
            if (servernameArray.Length <= 1)
            {
                servernameArray = CalleriaSoft.Common.GlobalVariables.ServerName.Split(',');
            }
            if (servernameArray.Length > 0)
            {
                servername = servernameArray[0];
            }
            if (servername.Equals(""))
            {
                servername = CalleriaSoft.Common.GlobalVariables.ServerName;
            }
            // '.' becomes localhost only when GlobalVariables.IsServer is set; otherwise '.' is
            // kept as the host.
            if (servername.Equals(".") && CalleriaSoft.Common.GlobalVariables.IsServer)
            {
                servername = "localhost";
            }
            string port = SetupConfigIni.read("ServerIISPort", "InstallSettings");
            if (port.Equals(""))
            {
                port = "9293";
            }
            servername = "http://" + servername + ":" + port + "/";

            if (sut == ServerIISURLType.service)
            {
                servername += "ServerIIS.svc";
            }
            else if (sut == ServerIISURLType.backupdb)
            {
                servername += "backupdb";
            }
            else if (sut == ServerIISURLType.servicepack)
            {
                servername += "ServicePack";
            }
            // Every result ends in '/', so callers append an operation name directly; other
            // ServerIISURLType values add no path segment.
            servername += "/";
            return servername;
        }
        /// <summary>
        /// Probes the ServerIISStatus operation; any exception from the probe reaches the caller.
        /// </summary>
        public bool CheckServerIIS(Int32 RequestTimeOut = 100000)
        {
            bool s = false;
            try
            {
                s = Calleria.Tools.Common.weburl.Exists(getServerIISUrl(ServerIISURLType.service) + "ServerIISStatus", 500, RequestTimeOut);
            }
            catch (Exception e)
            {
                throw e;
            }
            return s;
        }
        public objServerDiskFreeSpaceCheck RequestServerDiskFreeSpaceCheck()
        {
            string json = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerDiskFreeSpaceCheck", "");
            return ServerIISDataContract.json_To_objServerDiskFreeSpaceCheck(json);
        }
        public objClientBackupDownloadStatus RequestClientBackupDownloadStatus()
        {
            string json = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ClientBackupDownloadStatus", "");
            return ServerIISDataContract.json_To_objClientBackupDownloadStatus(json);
        }

        public string ServerInformationDetail()
        {
            return HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerInfo", "");
        }

        public string OnlineOrderSetting()
        {
            return HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oos", "");
        }
        public string OnlineOrderDashboardData()
        {
            return HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oodb", "");
        }
        /// <summary>
        /// Posts the XML together with the two entry keys. Returns the reply's BinaryData, or null
        /// when the reply sets Error.
        /// </summary>
        public byte[] XMLDataToExcel(string xmlData)
        {
            objXMLDataToExcel ex = new objXMLDataToExcel() { EntryKey = ArgumentSecureKeys.Keys.Item1, PassKey=ArgumentSecureKeys.Keys.Item2, XMLData = xmlData };
            string json = ServerIISDataContract.objXMLDataToExcel_To_JSON(ex);
            string jsonresponce = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "XMLDataToExcel", json);
            ex = ServerIISDataContract.json_To_objXMLDataToExcel(jsonresponce);
            if (ex.Error)
            {
                return null;
            }

            return ex.BinaryData;
        }
        /// <summary>
        /// Returns an empty string on success and the server's message when the reply sets Error; a
        /// server-side error is not thrown.
        /// </summary>
        public string Alert(int alertId, string argumentValue)
        {
            string error = "";
            objAlert objAlert = new objAlert()
            {
                EntryKey=ArgumentSecureKeys.Keys.Item1, PassKey = ArgumentSecureKeys.Keys.Item2,
                AlertId= alertId, SQLArgumentValue=argumentValue
            };
            string json = ServerIISDataContract.objAlert_To_JSON(objAlert);
            string jsonresponce = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "Alert", json);
            objAlert = ServerIISDataContract.json_To_objAlert(jsonresponce);
            if (objAlert.Error)
            {
                error = objAlert.Message;            }
            return error;
        }

        /// <summary>
        /// The reply body is read and discarded, but the call still blocks until the server
        /// responds.
        /// </summary>
        public void LicenseUpdate()
        {
            HttpRequest(getServerIISUrl(ServerIISURLType.service) + "LicenseUpdate", "");

        }
        public void TakeBackup()
        {
            HttpRequest(getServerIISUrl(ServerIISURLType.service) + "TakeBackup", "");
        }
        /// <summary>
        /// Returns true or throws: a reply with Error set raises an exception carrying the server's
        /// message, so false is never returned.
        /// </summary>
        public bool CheckSQLServiceStatus(string serviceName)
        {
            bool success = false;
            try
            {
                objSQLService jsonRequest = new objSQLService() { ServiceName = serviceName, Message = "", Error = false };
                string json = ServerIISDataContract.objSQLService_To_JSON(jsonRequest);
                string jsonresponce = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "SQLServiceStatus", json);
                jsonRequest = ServerIISDataContract.json_To_objSQLService(jsonresponce);
                // At this point success holds the reply's Error flag, not the outcome.
                success = jsonRequest.Error;
                if (success)
                {
                    //throw exception if sql service not runnig on server pc
                    throw new Exception(jsonRequest.Message);
                }
                success = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return success;

        }
        /// <summary>
        /// Posts this machine's name and system id with deleteFile, other fields blank or zero, and
        /// returns the parsed reply without checking its Error flag.
        /// </summary>
        public objBackupFileAction RequestBackupFileAction(string deleteFile)
        {
            objBackupFileAction jsonRequest = new objBackupFileAction()
            {
                SystemName = System.Environment.MachineName,
                SystemUniqueID = Calleria.Activation.NewVersionSystemID.get(),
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
            string json = ServerIISDataContract.objBackupFileAction_To_JSON(jsonRequest);
            string jsonresponce = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupFileAction", json);
            jsonRequest = ServerIISDataContract.json_To_objBackupFileAction(jsonresponce);

            return jsonRequest;
        }
        public objDownloadBackupFileResponce DownloadBackupFileResponce(string systemname, string systemuniqueid, string url, string backupurl, bool downloadstarted, bool downloadcompleted)
        {
            objDownloadBackupFileResponce jsonRequest = new objDownloadBackupFileResponce()
            {
                URL = url,
                BackupURL = backupurl,
                SystemName = systemname,
                SystemUniqueID = systemuniqueid,
                DownloadStarted = downloadstarted,
                DownloadCompleted = downloadcompleted
            };
            string json = ServerIISDataContract.objDownloadBackupFileResponce_To_JSON(jsonRequest);
            // The operation name repeats the class name objDownloadBackupFileResponce and must
            // match the server route as written.
            string jsonresponce = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "objDownloadBackupFileResponce", json);
            jsonRequest = ServerIISDataContract.json_To_objDownloadBackupFileResponce(jsonresponce);

            return jsonRequest;
        }
        public DataTable RequestBackupPendingFile()
        {
            DataTable pendingBackupList = null;
            try
            {
                string json = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupPendingFile", "");
                objBackupPendingFile jsonResponse = ServerIISDataContract.json_To_objBackupPendingFile(json);
                if (jsonResponse.BackupPendingFileList != null)
                {
                    // Converted only when the list is present; otherwise the method returns null
                    // rather than an empty table.
                    pendingBackupList = Calleria.DataSync.Convertion.nRowsJSONToDataTable(jsonResponse.BackupPendingFileList);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return pendingBackupList;
        }
        /// <summary>
        /// Returns ("", 0) when there is no reminder text, the message and pending day count when
        /// there is, and throws when the reply sets Error.
        /// </summary>
        public Tuple<string, int> RequestManualBackupRemainder()
        {
            Tuple<string, int> returnValue = new Tuple<string, int>("", 0);
            try
            {
                string json = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ManualBackupRemainder", "");
                objManualBackupRemainder jsonResponse = ServerIISDataContract.json_To_objManualBackupRemainder(json);
                if (jsonResponse.Error)
                {
                    throw new Exception(jsonResponse.Message);
                }
                if (!jsonResponse.RemainderMessage.Trim().Equals(""))
                {
                    returnValue = new Tuple<string, int>(jsonResponse.RemainderMessage, jsonResponse.TotalDaysPending);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return returnValue;

        }
    }

}
