/*
 * Declares a WCF service contract whose operations are exposed as HTTP routes through WebGet and
 * WebInvoke, each bound to a fixed UriTemplate with JSON as the message format. GET operations
 * take no body; only RackListWithDeviceMappedStatus takes input, read from two path segments. POST
 * operations use bare body style, so the JSON body maps straight onto the single parameter with no
 * wrapping object. Operations fall into two regions: server status, backup, licensing and
 * dashboard calls, and calls for consumers. The contract only fixes routes, verbs and formats; it
 * holds no logic or state.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Calleria.Tools.Common;
using System.ServiceModel;
using System.Web;
using System.Web.SessionState;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.ServiceProcess;

namespace ObsaRen
{
    /// <summary>
    /// WCF contract served as plain HTTP with JSON bodies.
    /// </summary>
    [ServiceContract]
    public interface IServerIIS
    {
        #region [OperationContract]

        /// <summary>
        /// A GET with no arguments returning a string, which the JSON response format writes as a
        /// quoted JSON string rather than raw text.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "ServerIISStatus", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        string ServerIISStatus();


        /// <summary>
        /// Same shape as ServerIISStatus: a GET with no arguments and a string result.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "LicenseUpdate", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        string LicenseUpdate();

        /// <summary>
        /// With bare body style the POST body is the JSON of objXMLDataToExcel itself, not nested
        /// under a property named after the parameter, and the returned object comes back unwrapped
        /// in the same way.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "XMLDataToExcel", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objXMLDataToExcel XMLDataToExcel(objXMLDataToExcel oxte);

        /// <summary>
        /// The route is Alert, not the method name; clients address the UriTemplate, so renaming
        /// the method keeps the URL while changing the template breaks existing callers.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Alert", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objAlert AlertProcess(objAlert oa);

        /// <summary>
        /// The request and response use the same type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SQLServiceStatus", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objSQLService SQLServiceStatus(objSQLService oss);

        /// <summary>
        /// Route TakeBackup maps to BackupRequest; as a GET with no arguments, the call carries no
        /// options and returns only a string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "TakeBackup", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        string BackupRequest();

        /// <summary>
        /// Bare style again, so the posted JSON is the objBackupFileAction object itself and the
        /// response is the same type returned directly.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "BackupFileAction", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objBackupFileAction BackupFileAction(objBackupFileAction orcsbf);

        /// <summary>
        /// A GET that takes no arguments and returns a single objBackupPendingFile object
        /// serialized as JSON.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "BackupPendingFile", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objBackupPendingFile BackupPendingFile();

        /// <summary>
        /// Like BackupPendingFile, a GET with no arguments returning one object.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "ManualBackupRemainder", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objManualBackupRemainder ManualBackupRemainder();

        /// <summary>
        /// The short routes OODB, OOS and ORMData map to OnlineOrderDashboardData,
        /// OnlineOrderSetting and RegistrationMasterData, so the URL gives no hint of the method
        /// name.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "OODB", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objOnlineOrderDashboard OnlineOrderDashboardData();

        [OperationContract]
        [WebGet(UriTemplate = "OOS", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objOnlineOrderSetting OnlineOrderSetting();

        [OperationContract]
        [WebGet(UriTemplate = "ORMData", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objRegistrationMasterData RegistrationMasterData();

        /// <summary>
        /// Route ServerInfo maps to ServerInformation.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "ServerInfo",
           RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json,
           ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objServerInformation ServerInformation();

        /// <summary>
        /// The route repeats the type name objDownloadBackupFileResponce exactly as spelled, so
        /// clients must post to that exact path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "objDownloadBackupFileResponce", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objDownloadBackupFileResponce DownloadBackupFileResponce(objDownloadBackupFileResponce odbfr);

        /// <summary>
        /// The UriTemplate matches the method name, unlike the shortened routes above.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "ServerDiskFreeSpaceCheck",
            RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json,
            ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objServerDiskFreeSpaceCheck ServerDiskFreeSpaceCheck();

        /// <summary>
        /// A GET with no arguments returning one objClientBackupDownloadStatus object.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "ClientBackupDownloadStatus", RequestFormat = System.ServiceModel.Web.WebMessageFormat.Json, ResponseFormat = System.ServiceModel.Web.WebMessageFormat.Json)]
        objClientBackupDownloadStatus ClientBackupDownloadStatus();
        #endregion

        #region [For Consumer]

        /// <summary>
        /// Takes no parameter, so nothing from the POST body is bound; callers still have to use
        /// POST, because WebInvoke fixes the method, and the list is returned as a JSON array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CompanyList", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        List<objCompanyList> CompanyList();

        /// <summary>
        /// One posted objApplicationLoginUsers object in, one object of the same type out.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "ApplicationLoginUsers", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objApplicationLoginUsers ApplicationLoginUsers(objApplicationLoginUsers oalu);

        /// <summary>
        /// Takes one object but returns a List, so the response is a JSON array even when it holds
        /// a single entry.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "ApplicationCounterLoginUsers", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        List<objApplicationCounterLoginUsers> ApplicationCounterLoginUsers(objApplicationCounterLoginUsers oaclu);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "PasswordVerification", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objPasswordVerification PasswordVerification(objPasswordVerification opv);

        /// <summary>
        /// Same bare request and response type, objTender.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SaveTender", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objTender SaveTender(objTender ot);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "RegisterDevice", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        objRegisterDevice RegisterDevice(objRegisterDevice ord);

        /// <summary>
        /// Posts one objCompanyRackList and returns a JSON array of the same type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "CompanyRackList", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
        List<objCompanyRackList> CompanyRackList(objCompanyRackList ocrl);

        /// <summary>
        /// The path variables {companyid} and {deviceid} bind by name to the string parameters, so
        /// GET RackListWithDeviceMappedStatus/5/ABC gives companyid "5" and deviceid "ABC"; the
        /// result is a JSON array.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "RackListWithDeviceMappedStatus/{companyid}/{deviceid}",RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        List<objRackList> RackListWithDeviceMappedStatus(string companyid, string deviceid);


        #endregion

    }

   
}
