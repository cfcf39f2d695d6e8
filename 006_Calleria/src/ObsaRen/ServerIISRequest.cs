/*
 * Calls endpoints of a service hosted in IIS on the configured server, and defines JSON
 * data-contract types exchanged with it. getServerIISUrl derives the host from the configured
 * server name and the port from setup settings. Each request method appends an endpoint name to
 * that base and sends it through HttpRequest. Methods that carry data serialize a contract object
 * to JSON with ServerIISDataContract, POST it and parse the reply into the same contract type.
 * Some then read its Error and Message fields. Methods without data send a GET and either parse
 * the body or return it raw.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.IO;
using Newtonsoft.Json;
using System.Data;

namespace ObsaRen
{
    /// <summary>
    /// Client To ServerIIS Communication
    /// </summary>
    public class ServerIISRequest
    {
        /// <summary>
        /// HttpRequest (POST when post data is given, otherwise GET)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <returns>response body</returns>
        private string HttpRequest(string url, string postData)
        {
            // Every call builds a fresh request using HTTP/1.0 with keep-alive off.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ProtocolVersion = HttpVersion.Version10;

            // The connection limit is set on the service point shared by requests to the same
            // host. Timeout and ReadWriteTimeout of -1 mean the call waits with no time limit for
            // the server.
            request.ServicePoint.ConnectionLimit = 500;
            request.Timeout = -1;
            request.ReadWriteTimeout = -1;
            request.KeepAlive = false;

            // postData must not be null because it is trimmed. An empty or whitespace-only string
            // leaves the request as a default GET. Any other text switches it to a JSON POST.
            if (postData.Trim().Length > 0)
            {
                request.Headers.Add("UserAgent", "Pentia; MSI");
                request.ContentType = "application/json";
                request.Method = "POST";

                // The body must be written and the request stream closed before GetResponse is
                // called, which the using block guarantees.
                using (StreamWriter stOut = new StreamWriter(request.GetRequestStream()))
                {
                    stOut.Write(postData);
                    stOut.Flush();
                    stOut.Close();
                }
            }


            string jsonString = "";
            // Non-success HTTP statuses surface as a WebException from GetResponse. On success the
            // whole body is returned as unparsed text.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
            {
                jsonString = sr.ReadToEnd();
            }
            return jsonString;
        }

        /// <summary>
        /// Server IIS base url
        /// </summary>
        /// <param name="sut"> ServerIISURLType.service,ServerIISURLType.backupdb,ServerIISURLType.servicepack</param>
        /// <returns></returns>
        public string getServerIISUrl(ServerIISURLType sut)
        {
            // ReadINI runs on every URL build, before ServerName is read.
            GarreDor.Common.GlobalVariables.ReadINI();
            string serverIP = "";


            // The host is the part of ServerName before the first backslash, or else before the
            // first comma. For example, SRV\INST gives SRV and SRV,1433 gives SRV. A name with
            // neither separator is used whole.
            string[] serverNameArray = GarreDor.Common.GlobalVariables.ServerName.Split('\\');
            
            if (serverNameArray.Length.Equals(1))
            {
                serverNameArray = GarreDor.Common.GlobalVariables.ServerName.Split(',');
            }

            // Split always returns at least one element, so this branch is always taken.
            if (serverNameArray.Length > 0)
            {
                serverIP = serverNameArray[0];
            }

            // An empty first part happens only when ServerName is empty or starts with the
            // separator. The whole ServerName is then used instead.
            if (serverIP.Equals(""))
            {
                serverIP = GarreDor.Common.GlobalVariables.ServerName;
            }

           
            // A dot becomes localhost only when this machine is flagged as the server. Otherwise
            // the dot is left in the URL as it is.
            if (serverIP.Equals(".") && GarreDor.Common.GlobalVariables.IsServer)
            {
                serverIP = "localhost";
            }


            // The port is read from ServerIISPort in the InstallSettings section and defaults to
            // 9293 when empty.
            string iisPort = Calleria.Tools.Common.SetupConfigIni.read("ServerIISPort", "InstallSettings");

            if (iisPort.Equals(""))
            {
                iisPort = "9293";
            }
                

            serverIP = "http://" + serverIP + ":" + iisPort + "/";
           
            if (sut == ServerIISURLType.service)
            {
                serverIP = serverIP + "ServerIIS.svc";
            }
            else if (sut == ServerIISURLType.backupdb)
            {
                serverIP = serverIP + "backupdb";
            }
            else if (sut == ServerIISURLType.servicepack)
            {
                serverIP = serverIP + "ServicePack";
            }
            // Callers append endpoint names directly, relying on this trailing slash.
            serverIP = serverIP + "/";
            return serverIP;
        }

        /// <summary>
        /// Server Check
        /// </summary>
        /// <param name="RequestTimeOut"></param>
        /// <returns></returns>
        public bool CheckServerIIS(int RequestTimeOut = 100000)
        {
            // Probes the ServerIISStatus endpoint through weburl.Exists with the given timeout.
            // Exceptions propagate to the caller rather than becoming false.
            bool retVal = false;

            try
            {
                retVal = Calleria.Tools.Common.weburl.Exists(getServerIISUrl(ServerIISURLType.service) + "ServerIISStatus", 500, RequestTimeOut);// check entry point url exits               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retVal;
        }

        /// <summary>
        /// Server Path Details
        /// </summary>
        /// <returns></returns>
        public objServerDiskFreeSpaceCheck RequestServerDiskFreeSpaceCheck()
        {
            // Sends a GET with empty post data and maps the JSON reply to the disk-space contract
            // object. HTTP errors propagate uncaught.
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerDiskFreeSpaceCheck", "");
            return ServerIISDataContract.json_To_objServerDiskFreeSpaceCheck(jsonString);
        }

        /// <summary>
        /// Client Backup Download Path Server Request
        /// </summary>
        /// <returns></returns>
        public objClientBackupDownloadStatus RequestClientBackupDownloadStatus()
        {
            // Sends a GET to ClientBackupDownloadStatus and parses the reply into its contract
            // object.
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ClientBackupDownloadStatus", "");
            return ServerIISDataContract.json_To_objClientBackupDownloadStatus(jsonString);
        }
        /// <summary>
        /// Returns the raw JSON from ServerInfo unparsed, leaving decoding to the caller.
        /// </summary>
        public string ServerInformationDetail()
        {  
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ServerInfo", "");
            return jsonString;
        }

        /// <summary>
        /// Returns the raw JSON from the OOS endpoint unparsed.
        /// </summary>
        public string OnlineOrderSetting()
        {
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "OOS", "");
            return jsonString;
        }

        /// <summary>
        /// Returns the raw JSON from the OODB endpoint unparsed.
        /// </summary>
        public string OnlineOrderDashboardData()
        {
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "OODB", "");
            return jsonString;
        }

        /// <summary>
        /// convert xml data to excel binaray file via IIS server app pool 
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns> return excel binary bytes</returns>
        public byte[] XMLDataToExcel(string xmlData)
        {
            // EntryKey and PassKey come from the two items of ArgumentSecureKeys.Keys and are sent
            // with the XML on every conversion.
            objXMLDataToExcel objSendData = new objXMLDataToExcel { EntryKey = Calleria.Tools.Common.ArgumentSecureKeys.Keys.Item1, PassKey = Calleria.Tools.Common.ArgumentSecureKeys.Keys.Item2, XMLData = xmlData };
            string postData = ServerIISDataContract.objXMLDataToExcel_To_JSON(objSendData);


            // Any non-blank postData makes this a POST, so the XML travels inside the JSON body.
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "XMLDataToExcel", postData);
            objSendData = ServerIISDataContract.json_To_objXMLDataToExcel(jsonString);
            // A reply with Error set yields null instead of an exception, so callers must test for
            // null before using the bytes.
            if (objSendData.Error)
            {
                return null;
            }
            else
                return objSendData.BinaryData;
        }

        /// <summary>
        /// SMS,EMAIL,WHATSAPP,Notification Alert via server app pool
        /// </summary>
        /// <param name="alertId"></param>
        /// <param name="argumentValue"></param>
        /// <returns>empty string for Success , any string(error/warning message) for fail</returns>
        public string Alert(int alertId, string argumentValue)
        {
            // An empty string means success. When the reply has Error set, the server's Message is
            // returned instead.
            string retVal = "";
            // argumentValue is sent as SQLArgumentValue together with the alert id and the same
            // key pair used for the Excel conversion.
            objAlert objSendData = new objAlert { EntryKey = Calleria.Tools.Common.ArgumentSecureKeys.Keys.Item1, PassKey = Calleria.Tools.Common.ArgumentSecureKeys.Keys.Item2, AlertId = alertId, SQLArgumentValue = argumentValue };
            string postData = ServerIISDataContract.objAlert_To_JSON(objSendData);


            // Reply parsing reuses the objAlert contract, so Error and Message come from the
            // server's JSON.
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "Alert", postData);
            objSendData = ServerIISDataContract.json_To_objAlert(jsonString);
            if (objSendData.Error)
            {
                retVal = objSendData.Message;
            }
            return retVal;
        }

        /// <summary>
        /// Sends the LicenseUpdate GET and discards the body. A failed request still throws from
        /// HttpRequest.
        /// </summary>
        public void LicenseUpdate()
        {
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "LicenseUpdate", "");
        }

        /// <summary>
        /// Backup this Command
        /// </summary>
        public void TakeBackup()
        {
            // Sends the TakeBackup GET and discards the body. The call returns once the server has
            // sent its full reply.
            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "TakeBackup", "");
        }

        /// <summary>
        /// Returns true only when the server replies with Error false. An Error reply throws with
        /// the server's message, so false is never returned.
        /// </summary>
        public bool CheckSQLServiceStatus(string serviceName)
        {
            bool retVal = false;
            try
            {
                objSQLService objSendData = new objSQLService { ServiceName = serviceName, Message = "", Error = false };
                string postData = ServerIISDataContract.objSQLService_To_JSON(objSendData);


                // Unlike the Alert and Excel requests, this request carries no key pair, only the
                // service name.
                string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "SQLServiceStatus", postData);
                objSendData = ServerIISDataContract.json_To_objSQLService(jsonString);
                retVal = objSendData.Error;
                if (retVal)
                {
                    throw new Exception(objSendData.Message);
                }
                else
                    retVal = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return retVal;
        }

        public objBackupFileAction RequestBackupFileAction(string deleteFile)
        {
            // Identifies this machine by its name and the NewVersionSystemID value. DeleteFile is
            // the only caller input, and every other field is sent blank, zero or false. The
            // parsed reply is returned without checking Error.
            objBackupFileAction objSendData = new objBackupFileAction { SystemName = Environment.MachineName, SystemUniqueID = Calleria.Activation.NewVersionSystemID.get(), URL = "", BackupURL = "", BackupProcessStarted = false, Message = "", Error = false, BackupFileNameWithPath = "", CreatedDateTime = "", DeleteFile = deleteFile, FileSize = 0 };
            string postData = ServerIISDataContract.objBackupFileAction_To_JSON(objSendData);


            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupFileAction", postData);
            objSendData = ServerIISDataContract.json_To_objBackupFileAction(jsonString);
            return objSendData;
        }

        public objDownloadBackupFileResponce DownloadBackupFileResponce(string systemname, string systemuniqueid, string url, string backupurl, bool downloadstarted, bool downloadcompleted)
        {
            // Reports the download-started and download-completed flags to the endpoint named
            // objDownloadBackupFileResponce. The parsed reply is returned without checking Error.
            objDownloadBackupFileResponce objSendData = new objDownloadBackupFileResponce { URL = url, BackupURL = backupurl, SystemName = systemname, SystemUniqueID = systemuniqueid, DownloadStarted = downloadstarted, DownloadCompleted = downloadcompleted };
            string postData = ServerIISDataContract.objDownloadBackupFileResponce_To_JSON(objSendData);


            string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "objDownloadBackupFileResponce", postData);
            objSendData = ServerIISDataContract.json_To_objDownloadBackupFileResponce(jsonString);
            return objSendData;
        }

        public DataTable RequestBackupPendingFile()
        {
            // Stays null when the reply has no BackupPendingFileList. Otherwise
            // nRowsJSONToDataTable converts the list into the returned table.
            DataTable dt = null;
            try
            {

                string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "BackupPendingFile", "");
                objBackupPendingFile result = ServerIISDataContract.json_To_objBackupPendingFile(jsonString);
                if (result.BackupPendingFileList != null)
                {
                    dt = Calleria.DataSync.Convertion.nRowsJSONToDataTable(result.BackupPendingFileList);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }

        public Tuple<String, int> RequestManualBackupRemainder()
        {
            // The default ("", 0) is returned when the reminder message is blank. An Error reply
            // throws with the server's message.
            Tuple<String, int> retVal = new Tuple<String, int>("", 0);
            try
            {
                string jsonString = this.HttpRequest(getServerIISUrl(ServerIISURLType.service) + "ManualBackupRemainder", "");
                objManualBackupRemainder result = ServerIISDataContract.json_To_objManualBackupRemainder(jsonString);

                if (result.Error)
                {
                    throw new Exception(result.Message);
                }

                // RemainderMessage must be non-null, since it is trimmed. For example, message
                // "Backup pending" with TotalDaysPending 3 returns ("Backup pending", 3).
                if (!result.RemainderMessage.Trim().Equals(""))
                {
                    retVal = new Tuple<string, int>(result.RemainderMessage, result.TotalDaysPending);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retVal;
        }
    }

    /// <summary>
    /// objPasswordVerification
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objPasswordVerification
    {
        private string strEcryptedPasswrod;
        private string strPassword;
        private string strMessage;

        [System.Runtime.Serialization.DataMember(Name = "EcryptedPasswrod")]
        public string EcryptedPasswrod
        {
            get
            {
                return strEcryptedPasswrod;
            }

            set
            {
                strEcryptedPasswrod = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Password")]
        public string Password
        {
            get
            {
                return strPassword;
            }

            set
            {
                strPassword = value;
            }
        }
        /// <summary>
        /// The property is named Message but its JSON key is ErrorMessage, so both sides must use
        /// that key.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ErrorMessage")]
        public string Message
        {
            get
            {
                return strMessage;
            }

            set
            {
                strMessage = value;
            }
        }
    }
    /// <summary>
    /// Holds identifying keys and one amount per tender type. No member is computed from another,
    /// so values such as CCServiceTaxAmt and CreditCardNetAmount must be set consistently by
    /// whoever fills the object.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objTender
    {
        private int intseqno;
        private string strtranyear;
        private int intcompanyid;
        private int inttenderuserid;
        private bool blnSuccess;
        private string strMessage;
        private decimal decCashAmount;
        private decimal decCreditCardAmount;
        private decimal decCreditAmount;
        private decimal decChequeAmount;
        private decimal decCouponAmount;
        private decimal decCCServiceTaxPerc;
        private decimal decCCServiceTaxAmt;
        private string strCardNo;
        private decimal decCreditCardNetAmount;
        private string strBankName;
        private string strChequeNo;
        private string strChequeDate;
        private int intOthTenderCode;
        private decimal decOthTenderAmount;
        private decimal decReturnTenderAmt;
        private decimal decLoyaltyAmount;

        [System.Runtime.Serialization.DataMember(Name = "seqno")]
        public int seqno
        {
            get
            {
                return intseqno;
            }

            set
            {
                intseqno = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "tranyear")]
        public string tranyear
        {
            get
            {
                return strtranyear;
            }

            set
            {
                strtranyear = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "companyid")]
        public int companyid
        {
            get
            {
                return intcompanyid;
            }

            set
            {
                intcompanyid = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "tenderuserid")]
        public int tenderuserid
        {
            get
            {
                return inttenderuserid;
            }

            set
            {
                inttenderuserid = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Success")]
        public bool Success
        {
            get
            {
                return blnSuccess;
            }

            set
            {
                blnSuccess = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message
        {
            get
            {
                return strMessage;
            }

            set
            {
                strMessage = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CashAmount")]
        public decimal CashAmount
        {
            get
            {
                return decCashAmount;
            }

            set
            {
                decCashAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CreditCardAmount")]
        public decimal CreditCardAmount
        {
            get
            {
                return decCreditCardAmount;
            }

            set
            {
                decCreditCardAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CreditAmount")]
        public decimal CreditAmount
        {
            get
            {
                return decCreditAmount;
            }

            set
            {
                decCreditAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "ChequeAmount")]
        public decimal ChequeAmount
        {
            get
            {
                return decChequeAmount;
            }

            set
            {
                decChequeAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CouponAmount")]
        public decimal CouponAmount
        {
            get
            {
                return decCouponAmount;
            }

            set
            {
                decCouponAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CCServiceTaxPerc")]
        public decimal CCServiceTaxPerc
        {
            get
            {
                return decCCServiceTaxPerc;
            }

            set
            {
                decCCServiceTaxPerc = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CCServiceTaxAmt")]
        public decimal CCServiceTaxAmt
        {
            get
            {
                return decCCServiceTaxAmt;
            }

            set
            {
                decCCServiceTaxAmt = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CardNo")]
        public string CardNo
        {
            get
            {
                return strCardNo;
            }

            set
            {
                strCardNo = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "CreditCardNetAmount")]
        public decimal CreditCardNetAmount
        {
            get
            {
                return decCreditCardNetAmount;
            }

            set
            {
                decCreditCardNetAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "BankName")]
        public string BankName
        {
            get
            {
                return strBankName;
            }

            set
            {
                strBankName = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "ChequeNo")]
        public string ChequeNo
        {
            get
            {
                return strChequeNo;
            }

            set
            {
                strChequeNo = value;
            }
        }
        /// <summary>
        /// ChequeDate travels as a string, not a DateTime, so its format is whatever the sender
        /// writes.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ChequeDate")]
        public string ChequeDate
        {
            get
            {
                return strChequeDate;
            }

            set
            {
                strChequeDate = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "OthTenderCode")]
        public int OthTenderCode
        {
            get
            {
                return intOthTenderCode;
            }

            set
            {
                intOthTenderCode = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "OthTenderAmount")]
        public decimal OthTenderAmount
        {
            get
            {
                return decOthTenderAmount;
            }

            set
            {
                decOthTenderAmount = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "ReturnTenderAmt")]
        public decimal ReturnTenderAmt
        {
            get
            {
                return decReturnTenderAmt;
            }

            set
            {
                decReturnTenderAmt = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "LoyaltyAmount")]
        public decimal LoyaltyAmount
        {
            get
            {
                return decLoyaltyAmount;
            }

            set
            {
                decLoyaltyAmount = value;
            }
        }
        
    }

    /// <summary>
    /// RackList nests objRackList entries and is null until assigned, since its backing field has
    /// no initializer.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objCompanyRackList
    {
        private string strDeviceId;
        private int intcmp_id;
        private string strcmp_name;
        private List<objRackList> lstRackList;

        [System.Runtime.Serialization.DataMember(Name = "DeviceId")]
        public string DeviceId
        {
            get
            {
                return strDeviceId;
            }

            set
            {
                strDeviceId = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "cmp_id")]
        public int cmp_id
        {
            get
            {
                return intcmp_id;
            }

            set
            {
                intcmp_id = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "cmp_name")]
        public string cmp_name
        {
            get
            {
                return strcmp_name;
            }

            set
            {
                strcmp_name = value;
            }
        }
        
        [System.Runtime.Serialization.DataMember(Name = "RackList")]
        public List<objRackList> RackList
        {
            get
            {
                return lstRackList;
            }

            set
            {
                lstRackList = value;
            }
        }
    }

    /// <summary>
    /// Each entry of objCompanyRackList.RackList; members missing from the JSON keep the defaults
    /// 0, null, 0 and false.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objRackList
    {
        private int introck_id;
        private string strrack_name;
        private int intrack_parentrackid;
        private bool blndevice_mapped;

        [System.Runtime.Serialization.DataMember(Name = "rack_id")]
        public int rack_id
        {
            get
            {
                return introck_id;
            }

            set
            {
                introck_id = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "rack_name")]
        public string rack_name
        {
            get
            {
                return strrack_name;
            }

            set
            {
                strrack_name = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "rack_parentrackid")]
        public int rack_parentrackid
        {
            get
            {
                return intrack_parentrackid;
            }

            set
            {
                intrack_parentrackid = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "device_mapped")]
        public bool device_mapped
        {
            get
            {
                return blndevice_mapped;
            }

            set
            {
                blndevice_mapped = value;
            }
        }
    }

    /// <summary>
    /// Combines device identity fields with outcome fields (Error, Message, Registered,
    /// Modifieddata) and three URL strings, all as plain get/set properties.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objRegisterDevice
    {
        private string strDeviceId;
        private string strDeviceName;
        private int intCompanyID;
        private string strCompanyName;
        private string strRackIds;
        private bool blnShowLogin;
        private string strURL;
        private string strBrowserAccessURL;
        private string strLoginURL;
        private string strMessage;
        private bool blnError;
        private bool blnRegistered;
        private bool blnModifieddata;

        [System.Runtime.Serialization.DataMember(Name = "DeviceId")]
        public string DeviceId
        {
            get
            {
                return strDeviceId;
            }

            set
            {
                strDeviceId = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "DeviceName")]
        public string DeviceName
        {
            get
            {
                return strDeviceName;
            }

            set
            {
                strDeviceName = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "CompanyID")]
        public int CompanyID
        {
            get
            {
                return intCompanyID;
            }

            set
            {
                intCompanyID = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "CompanyName")]
        public string CompanyName
        {
            get
            {
                return strCompanyName;
            }

            set
            {
                strCompanyName = value;
            }
        }

        /// <summary>
        /// RackIds is a single string here, whereas objCompanyRackList carries racks as a list of
        /// objects.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "RackIds")]
        public string RackIds
        {
            get
            {
                return strRackIds;
            }

            set
            {
                strRackIds = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "ShowLogin")]
        public bool ShowLogin
        {
            get
            {
                return blnShowLogin;
            }

            set
            {
                blnShowLogin = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "URL")]
        public string URL
        {
            get
            {
                return strURL;
            }

            set
            {
                strURL = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "BrowserAccessURL")]
        public string BrowserAccessURL
        {
            get
            {
                return strBrowserAccessURL;
            }

            set
            {
                strBrowserAccessURL = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "LoginURL")]
        public string LoginURL
        {
            get
            {
                return strLoginURL;
            }

            set
            {
                strLoginURL = value;
            }
        }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message
        {
            get
            {
                return strMessage;
            }

            set
            {
                strMessage = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error
        {
            get
            {
                return blnError;
            }

            set
            {
                blnError = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Registered")]
        public bool Registered
        {
            get
            {
                return blnRegistered;
            }

            set
            {
                blnRegistered = value;
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Modifieddata")]
        public bool Modifieddata
        {
            get
            {
                return blnModifieddata;
            }

            set
            {
                blnModifieddata = value;
            }
        }
    }
}
