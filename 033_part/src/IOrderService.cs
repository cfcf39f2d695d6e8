/*
 * Declares a WCF contract for a JSON-over-HTTP service, where WebGet and WebInvoke map each
 * request URL onto one method and serialize its return value as JSON. Read operations take all
 * their inputs as string path segments from their UriTemplate and leave any parsing to the
 * implementing class. The three POST operations instead each take a whole JSON request body,
 * deserialized into one object. Several reads take a LastTS segment alongside their lookup keys.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

/// <summary>
/// Only members marked OperationContract are exposed, and the WebGet and WebInvoke routing applies
/// only when the service is hosted with the web HTTP binding and behavior.
/// </summary>
[ServiceContract]
public interface IOrderService
{
    /// <summary>
    /// Takes no input, and its JSON response is just true or false.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetSiteResponce",
            RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json)]
    bool GetSiteResponce();

    //User Master Details
    [WebGet(UriTemplate = "/GetUserDetails/{UserID}",
                ResponseFormat = WebMessageFormat.Json,
                RequestFormat = WebMessageFormat.Json)]
    [OperationContract]
    List<userMaster> GetUserDetails(string UserID);

    /// <summary>
    /// Both segments are required, because a URL with one segment will not match this template.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetCustomerDetails/{CustID}/{UserID}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<CustomerMaster> GetCustomerDetails(string CustID, string UserID);

    /// <summary>
    /// The ProdID segment is passed through unparsed, so any conversion or checking is left to the
    /// implementation.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetProductDetails/{ProdID}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<ProductMaster> GetProductDetails(string ProdID);


    /// <summary>
    /// With a Bare body style, the JSON body must be the LOrderContract object itself and not
    /// wrapped in a property named after the parameter.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
    UriTemplate = "SavePlaceOrder",
    BodyStyle = WebMessageBodyStyle.Bare,
    ResponseFormat = WebMessageFormat.Json,
    RequestFormat = WebMessageFormat.Json)]
    List<PlaseOrderResponce> SavePlaceOrder(LOrderContract order);

    /// <summary>
    /// Takes a bare LReceipt JSON body and returns a string, which is serialized as a JSON string
    /// literal and not as a raw string.
    /// </summary>
    [OperationContract]
    [WebInvoke(Method = "POST",
        UriTemplate = "PlaceReceipt",
        BodyStyle = WebMessageBodyStyle.Bare,
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json)]
    string PlaceReceipt(LReceipt order);

    /// <summary>
    /// The template ends with a slash and has no variables, so the operation takes no parameters.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetCompanyDetails/",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<CompanyMaster> GetCompanyDetails();


    /// <summary>
    /// All three segments must be present, so a caller has to send some value for LastTS even on a
    /// first request.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetOutstandingSummary/{LastTS}/{UserID}/{CustCode}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<OutstandingSummary> GetOutstandingSummary(string LastTS, string UserID, string CustCode);

    [OperationContract]
    [WebGet(UriTemplate = "/GetOutstandingDetail/{CustCode}/{CompanyID}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<OutstandingDetail> GetOutstandingDetail(string CustCode, string CompanyID);

    [OperationContract]
    [WebGet(UriTemplate = "/GetConfigurationData/{LastTS}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<ConfigurationData> GetConfigurationData(string LastTS);

    [OperationContract]
    [WebGet(UriTemplate = "/GetCustomerTransactionHistory/{LastTS}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<CustomerTransactionHistory> GetCustomerTransactionHistory(string LastTS);

    [OperationContract]
    [WebGet(UriTemplate = "/GetCompanyWiseTotalStock/{LastTS}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<CompanyWiseTotalStock> GetCompanyWiseTotalStock(string LastTS);

    /// <summary>
    /// Segments bind to parameters by name and not by position, so the template order (userid
    /// first) and the parameter order (usertype first) can differ safely.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetUserOrderSeqNumber/{userid}/{usertype}/{seqno}/{lastts}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<UserOrderSeqNumber> GetUserOrderSeqNumber(string usertype, string userid, string seqno, string lastts);

    /// <summary>
    /// The route omits the Get prefix that the method name has, so clients must call
    /// /MobileOfflineDataSyncSettings/...; the {lastts} segment still binds to LastTS because
    /// UriTemplate variable names are case-insensitive.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/MobileOfflineDataSyncSettings/{lastts}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<MobileOfflineDataSyncSettings> GetMobileOfflineDataSyncSettings(string LastTS);

    [OperationContract]
    [WebGet(UriTemplate = "/GetAreaDetails/{lastts}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<AreMaster> GetAreaDetails(string lastts);

    /// <summary>
    /// The fromdate and todate values sit in path segments, so a date written with '/' separators
    /// must be escaped, or else it splits into extra segments and the URL stops matching.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetOrderList/{usertype}/{code}/{fromdate}/{todate}",
   RequestFormat = WebMessageFormat.Json,
   ResponseFormat = WebMessageFormat.Json)]
    List<OrderList> GetOrderList(string usertype, string code, string fromdate, string todate);

    /// <summary>
    /// The three segments together identify one order, and all three are needed to match.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetOrderItemList/{soh_seqno}/{soh_companyid}/{soh_tranyear}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<OrderItemList> GetOrderItemList(string soh_seqno, string soh_companyid, string soh_tranyear);

    [OperationContract]
    [WebGet(UriTemplate = "/GetBillSummaryList/{usertype}/{code}/{fromdate}/{todate}",
   RequestFormat = WebMessageFormat.Json,
   ResponseFormat = WebMessageFormat.Json)]
    List<BillSummaryList> GetBillSummaryList(string usertype, string code, string fromdate, string todate);

    /// <summary>
    /// Like the other date-range routes, any slash inside fromdate or todate must be escaped.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetBillList/{customercode}/{fromdate}/{todate}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<BillList> GetBillList(string customercode, string fromdate, string todate);

    [OperationContract]
    [WebGet(UriTemplate = "/GetBillItemList/{companyid}/{seqno}/{tranyear}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<BillItemList> GetBillItemList(string companyid, string seqno, string tranyear);

    [OperationContract]
    [WebGet(UriTemplate = "/GetCreditDaysExceedCustomers/{repcode}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<CreditDaysExceedCustomers> GetCreditDaysExceedCustomers(string repcode);

    [OperationContract]
    [WebGet(UriTemplate = "/GetScrollMessage/{lastts}",
    RequestFormat = WebMessageFormat.Json,
    ResponseFormat = WebMessageFormat.Json)]
    List<ScrollMessage> GetScrollMessage(string lastts);


    //Login Credentials Checking
    [OperationContract]
    [WebInvoke(Method = "POST",
    UriTemplate = "LoginCredentialsChecking",
    BodyStyle = WebMessageBodyStyle.Bare,
    ResponseFormat = WebMessageFormat.Json,
    RequestFormat = WebMessageFormat.Json)]
    ObjLoginCredentialsChecking LoginCredentialsChecking(ObjLoginCredentialsChecking olcc);

    /// <summary>
    /// The usertype segment is passed through to the implementation without being parsed.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/WeborderMobileMenuList/{usertype}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    List<objWeborderMobileMenuList> WeborderMobileMenuList(string usertype);

    /// <summary>
    /// The string result comes back JSON-encoded, wrapped in quotes with its characters escaped.
    /// </summary>
    [OperationContract]
    [WebGet(UriTemplate = "/GetConfigSettingURL/{configid}/{redirectpage}",
      RequestFormat = WebMessageFormat.Json,
      ResponseFormat = WebMessageFormat.Json)]
    string GetConfigSettingURL(string configid, string redirectpage);
}
