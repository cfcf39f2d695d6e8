/*
 * Calls a web service by endpoint name and turns its replies into objects, text or DataTables.
 * getServerIISUrl builds the base address from the configured server name and a port read from the
 * setup INI. Each public method appends an endpoint name, and HttpRequest sends a GET, or a JSON
 * POST when there is a body. ServerIISDataContract converts request and reply objects to and from
 * JSON, and some requests carry the keys from ArgumentSecureKeys. No state is kept between calls.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using Calleria.Activation;
using Calleria.DataSync;
using Calleria.Tools.Common;
using CalleriaSoft.Common;

namespace ObsaRen
{
    public class ServerIISRequest
    {
        /// <summary>
        /// Sends one request and returns the reply body as text. It uses HTTP/1.0 without
        /// keep-alive and with no timeouts, so a call waits as long as the server takes; a
        /// non-success status makes GetResponse throw a WebException.
        /// </summary>
        string HttpRequest(string url, string postData)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.ProtocolVersion = HttpVersion.Version10;
            request.ServicePoint.ConnectionLimit = 500;
            request.Timeout = -1;
            request.ReadWriteTimeout = -1;
            request.KeepAlive = false;
            // A blank body leaves the default GET method; a non-blank one turns the request into a
            // JSON POST with an extra UserAgent header.
            if (postData.Trim().Length > 0)
            {
                request.Headers.Add("UserAgent", "Veldanex; MSI");
                request.ContentType = "application/json";

                request.Method = "POST";
                using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(postData);
                    streamWriter.Flush();
                    streamWriter.Close();

                }
            }
            var httpResponse = (HttpWebResponse)request.GetResponse();
            string result = "";
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                result = streamReader.ReadToEnd();
            }
            return result;
        }
        /// <summary>
        /// Takes the host as the part of the server name before the first '\', or before the first
        /// ',' when there is no '\'; for example, 'PC1\INST' and 'PC1,INST' both give PC1.
        /// </summary>
        public string getServerIISUrl(ServerIISURLType sut)
        {
            GlobalVariables.ReadINI();

            string host = "";
            var servernamesplit = GlobalVariables.ServerName.Split('\\');
            int splitcount = servernamesplit.Length;
            if (splitcount <= 1)
            {
                servernamesplit = GlobalVariables.ServerName.Split(',');
            }
            if (servernamesplit.Length > 0)
            {
                host = servernamesplit[0];
            }
            // An empty first part, as from a name that starts with the separator, falls back to
            // the whole name.
            if (host.Equals(""))
            {
                host = GlobalVariables.ServerName;
            }

            // '.' becomes localhost only when IsServer is set; otherwise it stays '.' in the URL.
            if(host.Equals(".") && GlobalVariables.IsServer)
            {
                host = "localhost";
            }

            // The port is read from the setup INI and defaults to 9293 when blank.
            string port = SetupConfigIni.read("ServerIISPort", "InstallSettings");
            if (port.Equals(""))
            {
                port = "9293";
            }

            host = "http://" + host + ":" + port + "/";
            if (sut == ServerIISURLType.service)
            {
                host = host + "ServerIIS.svc";
            }
            else if (sut == ServerIISURLType.backupdb)
            {
                host = host + "backupdb";
            }
            else if (sut == ServerIISURLType.servicepack)
            {
                host = host + "ServicePack";
            }
            host = host + "/";

            return host;
        }
        /// <summary>
        /// Checks the status endpoint through weburl.Exists, passing 500 and the timeout;
        /// exceptions are passed on to the caller.
        /// </summary>
        public bool CheckServerIIS(int RequestTimeOut = 100000)
        {
            bool validUrl = false;
            try
            {
                validUrl = weburl.Exists(getServerIISUrl(ServerIISURLType.service) + "ServerIISStatus", 500, RequestTimeOut);
            }
            catch (Exception ecx)
            {
                throw ecx;
            }
            return validUrl;
        }
        /// <summary>
        /// Each Request method sends a GET to its endpoint and converts the JSON reply with the
        /// matching ServerIISDataContract method.
        /// </summary>
        public objServerDiskFreeSpaceCheck RequestServerDiskFreeSpaceCheck()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerDiskFreeSpaceCheck", "");
            return ServerIISDataContract.json_To_objServerDiskFreeSpaceCheck(jsonResult);
        }
        public objClientBackupDownloadStatus RequestClientBackupDownloadStatus()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ClientBackupDownloadStatus", "");
            return ServerIISDataContract.json_To_objClientBackupDownloadStatus(jsonResult);
        }
        /// <summary>
        /// This and the next two methods return the raw JSON reply without converting it.
        /// </summary>
        public string ServerInformationDetail()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerInfo", "");
            return jsonResult;
        }
        public string OnlineOrderSetting()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oos", "");
            return jsonResult;
        }
        public string OnlineOrderDashboardData()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "oodb", "");
            return jsonResult;
        }
        /// <summary>
        /// Posts the XML with the secure keys; returns null when the reply's Error flag is set,
        /// otherwise the reply's BinaryData.
        /// </summary>
        public byte[] XMLDataToExcel(string xmlData)
        {
            objXMLDataToExcel obj = new objXMLDataToExcel()
            {
                EntryKey = ArgumentSecureKeys.Keys.Item1,
                PassKey = ArgumentSecureKeys.Keys.Item2,
                XMLData = xmlData
            };
            string jsonData = ServerIISDataContract.objXMLDataToExcel_To_JSON(obj);
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "XMLDataToExcel", jsonData);
            obj = ServerIISDataContract.json_To_objXMLDataToExcel(jsonResult);
            if(obj.Error)
            {
                return null;
            }
            return obj.BinaryData;
        }
        /// <summary>
        /// Returns an empty string when the server reports no error, otherwise the server's
        /// message.
        /// </summary>
        public string Alert(int alertId, string argumentValue)
        {
            string errMsg = "";
            objAlert obj = new objAlert()
            {
                EntryKey = ArgumentSecureKeys.Keys.Item1,
                PassKey = ArgumentSecureKeys.Keys.Item2,
                AlertId = alertId,
                SQLArgumentValue = argumentValue

            };
            string jsonData = ServerIISDataContract.objAlert_To_JSON(obj);
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "Alert", jsonData);
            obj = ServerIISDataContract.json_To_objAlert(jsonResult);
            if (obj.Error)
            {
                errMsg = obj.Message;
            }
            return errMsg;
        }
        /// <summary>
        /// The reply is read but not used here or in TakeBackup; only a failed request, raised as
        /// an exception, signals a problem.
        /// </summary>
        public void LicenseUpdate()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "LicenseUpdate", "");
        }
        public void TakeBackup()
        {
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "TakeBackup", "");
        }
        /// <summary>
        /// Returns true or throws: a reply with Error set becomes an exception carrying its
        /// message, so false is never returned.
        /// </summary>
        public bool CheckSQLServiceStatus(string serviceName)
        {
            bool result = false;
            try
            {
                objSQLService obj = new objSQLService()
                {
                    ServiceName = serviceName,
                    Message = "",
                    Error = false
                };

                string jsonData = ServerIISDataContract.objSQLService_To_JSON(obj);
                string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "SQLServiceStatus", jsonData);
                obj = ServerIISDataContract.json_To_objSQLService(jsonResult);
                result = obj.Error;
                if (result)
                {
                    throw new Exception(obj.Message);
                }
                result = true;
            }
            catch (Exception ecx)
            {
                throw ecx;
            }
            return result;
        }
        /// <summary>
        /// Only the machine name, the system ID and deleteFile carry data; the other fields are
        /// sent blank, false or zero, and the server's reply object is returned as it is.
        /// </summary>
        public objBackupFileAction RequestBackupFileAction(string deleteFile)
        {
            objBackupFileAction obj = new objBackupFileAction()
            {
                SystemName = Environment.MachineName,
                SystemUniqueID = NewVersionSystemID.get(),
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

            string jsonData = ServerIISDataContract.objBackupFileAction_To_JSON(obj);
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupFileAction", jsonData);
            obj = ServerIISDataContract.json_To_objBackupFileAction(jsonResult);
            return obj;
        }
        /// <summary>
        /// Reports download progress; the endpoint name is the same as the request type's name.
        /// </summary>
        public objDownloadBackupFileResponce DownloadBackupFileResponce(
            string systemname,
            string systemuniqueid,
            string url,
            string backupurl,
            bool downloadstarted,
            bool downloadcompleted
            )
        {
            objDownloadBackupFileResponce obj = new objDownloadBackupFileResponce()
            {
                URL = url,
                BackupURL = backupurl,
                SystemName = systemname,
                SystemUniqueID = systemuniqueid,
                DownloadStarted = downloadstarted,
                DownloadCompleted = downloadcompleted
            };
            string jsonData = ServerIISDataContract.objDownloadBackupFileResponce_To_JSON(obj);
            string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "objDownloadBackupFileResponce", jsonData);
            obj = ServerIISDataContract.json_To_objDownloadBackupFileResponce(jsonResult);
            return obj;
        }
        /// <summary>
        /// Returns null when the reply has no list or the list is '[]'. Otherwise the list text is
        /// parsed by Convertion.nRowsJSONToDataTable, so all columns are strings.
        /// </summary>
        public DataTable RequestBackupPendingFile()
        {
            DataTable dt = null;
            try
            {
                string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupPendingFile", "");
                objBackupPendingFile obj = ServerIISDataContract.json_To_objBackupPendingFile(jsonResult);
                if (obj.BackupPendingFileList != null)
                {
                    dt = Convertion.nRowsJSONToDataTable(obj.BackupPendingFileList);
                }
            }
            catch (Exception ecx)
            {
                throw ecx;
            }
            return dt;
        }
        /// <summary>
        /// Returns ("", 0) when the reminder message is blank; an Error reply becomes an exception
        /// carrying its message.
        /// </summary>
        public Tuple<string, int> RequestManualBackupRemainder()
        {
            Tuple<string, int> result = new Tuple<string, int>("", 0);
            try
            {
                string jsonResult = HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ManualBackupRemainder", "");
                objManualBackupRemainder obj = ServerIISDataContract.json_To_objManualBackupRemainder(jsonResult);
                if(obj.Error)
                {
                    throw new Exception(obj.Message);
                }
                if(!obj.RemainderMessage.Trim().Equals(""))
                {
                    result = new Tuple<string, int>(obj.RemainderMessage, obj.TotalDaysPending);
                }
            }
            catch (Exception ecx)
            {
                throw ecx;
            }
            return result;
        }
    }
}
