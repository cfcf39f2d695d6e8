/*
 * Plain data contracts carrying status, settings, disk and login data, with no logic of their own.
 * Every property has a DataMember attribute with an explicit Name, so a DataContract serializer
 * reads and writes those names rather than the property names. Nothing here sets defaults or
 * checks values, so a freshly created or partly deserialized object keeps 0, false or null in any
 * member not filled in. Several classes repeat the same members, such as ServerIISBGPStopped,
 * Internet and ExceptionObj, or an Error flag paired with a message string.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaRen
{
    /// <summary>
    /// Reports a pending-day count and a reminder text, plus the Error and Message pair. A payload
    /// without Error deserializes with it false, because the members are not marked as required.
    /// </summary>
    [DataContract()]
    public class objManualBackupRemainder
    {
        [DataMember(Name = "TotalDaysPending")]  public int TotalDaysPending { get; set; }
        [DataMember(Name = "RemainderMessage")]  public string RemainderMessage { get; set; }
        [DataMember(Name = "Error")]             public bool Error { get; set; }
        [DataMember(Name = "Message")]           public string Message { get; set; }
    }
    
    
    [DataContract()]
    public class objOnlineOrderDashboard
    {
        /// <summary>
        /// A plain int, not a bool, so it can hold values other than 0 and 1. The same name and
        /// type appear in the setting, registration and server information contracts.
        /// </summary>
        [DataMember(Name = "ServerIISBGPStopped")] public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "CRMCustomerID")] public long CRMCustomerID { get; set; }
        [DataMember(Name = "Internet")] public bool Internet { get; set; }
        [DataMember(Name = "OODBData")] public String OODBData { get; set; }
        /// <summary>
        /// Declared as the base Exception type. To round-trip an instance of a derived exception
        /// class, the serializer must also know that derived type.
        /// </summary>
        [DataMember(Name = "ExceptionObj")] public Exception ExceptionObj { get; set; }
    }

    /// <summary>
    /// Extends the dashboard-style contract with three separate activation and connection flags.
    /// The code does not tie these flags to one another.
    /// </summary>
    [DataContract()]
    public class objOnlineOrderSetting
    {
        [DataMember(Name = "ServerIISBGPStopped")] public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "CRMCustomerID")] public long CRMCustomerID { get; set; }
        [DataMember(Name = "Internet")] public bool Internet { get; set; }
        [DataMember(Name = "DashboardDetail")] public string DashboardDetail { get; set; }
        [DataMember(Name = "SettingData")] public string SettingData { get; set; }
        [DataMember(Name = "OnlineOrderActivated")] public bool OnlineOrderActivated { get; set; }
        [DataMember(Name = "CalleriaWOActivated")] public bool CalleriaWOActivated { get; set; }
        [DataMember(Name = "CalleriaWODBConnected")] public bool CalleriaWODBConnected { get; set; }
        [DataMember(Name = "ExceptionObj")] public Exception ExceptionObj { get; set; }
    }

    [DataContract()]
    public class objRegistrationMasterData
    {
        [DataMember(Name = "ServerIISBGPStopped")] public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "Internet")] public bool Internet { get; set; }
        /// <summary>
        /// Nests a contract from the Calleria.Activation namespace, so that type must also be
        /// serializable for this member to be written.
        /// </summary>
        [DataMember(Name = "OAR")] public Calleria.Activation.objActivationResponce OAR { get; set; }
        [DataMember(Name = "ExceptionObj")] public Exception ExceptionObj { get; set; }
    }


    /// <summary>
    /// Gathers version, install path, drive and database details in one response object.
    /// </summary>
    [DataContract()]
    public class objServerInformation
    {
        [DataMember(Name = "Version")] public int Version { get; set; }
        [DataMember(Name = "ServerIISBGPStopped")] public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "InstallPath")] public string InstallPath { get; set; }
        [DataMember(Name = "InstallPathDrive")] public string InstallPathDrive { get; set; }
        /// <summary>
        /// Holds an int, while the disk size members below are doubles. No code here derives one
        /// kind from the other.
        /// </summary>
        [DataMember(Name = "DatabaseSizeEachGBRequiredSize")] public int DatabaseSizeEachGBRequiredSize { get; set; }
        /// <summary>
        /// Holds a null array until it is assigned.
        /// </summary>
        [DataMember(Name = "ServerDriveInfo")] public System.IO.DriveInfo[] ServerDriveInfo { get; set; }
        /// <summary>
        /// These four size values are set on their own, and nothing enforces that used plus
        /// available equals total, or that required fits in available.
        /// </summary>
        [DataMember(Name = "InstallPathDiskTotalSize")] public double InstallPathDiskTotalSize { get; set; }
        [DataMember(Name = "InstallPathDiskTotalAvailableSize")] public double InstallPathDiskTotalAvailableSize { get; set; }
        [DataMember(Name = "InstallPathDiskTotalUsedSize")] public double InstallPathDiskTotalUsedSize { get; set; }
        /// <summary>
        /// The misspelled member name is the wire name, so a caller must use exactly this spelling
        /// to match.
        /// </summary>
        [DataMember(Name = "InstallPathDiskTotalRequierdSize")] public double InstallPathDiskTotalRequierdSize { get; set; }
        [DataMember(Name = "DatabaseInformation")] public String DatabaseInformation { get; set; }
        [DataMember(Name = "ShutdownTime")] public string ShutdownTime { get; set; }
        [DataMember(Name = "ExceptionObj")] public Exception ExceptionObj { get; set; }
    }

    /// <summary>
    /// Tracks one backup download with separate started and completed flags. Both can be true or
    /// both false, since nothing orders them.
    /// </summary>
    [DataContract()]
    public class objDownloadBackupFileResponce
    {
        [DataMember(Name = "SystemUniqueID")] public string SystemUniqueID { get; set; }
        [DataMember(Name = "SystemName")] public string SystemName { get; set; }
        [DataMember(Name = "URL")] public string URL { get; set; }
        [DataMember(Name = "BackupURL")] public string BackupURL { get; set; }
        [DataMember(Name = "AllowDownload")] public bool AllowDownload { get; set; }
        [DataMember(Name = "DownloadStarted")] public bool DownloadStarted { get; set; }
        [DataMember(Name = "DownloadCompleted")] public bool DownloadCompleted { get; set; }
        [DataMember(Name = "Error")] public bool Error { get; set; }
        [DataMember(Name = "Message")] public string Message { get; set; }
    }

    [DataContract()]
    public class objServerDiskFreeSpaceCheck
    {
        /// <summary>
        /// Stored as a double. Its unit is not fixed by this code.
        /// </summary>
        [DataMember(Name = "MinimumDiskFreeSpace")] public double MinimumDiskFreeSpace { get; set; }
        [DataMember(Name = "DiskFreeSpacePopupStoppedForAllClient")] public bool DiskFreeSpacePopupStoppedForAllClient { get; set; }
        [DataMember(Name = "PopupMessage")] public string PopupMessage { get; set; }
        [DataMember(Name = "Error")] public bool Error { get; set; }
        [DataMember(Name = "Message")] public string Message { get; set; }
    }

    [DataContract()]
    public class objClientBackupDownloadStatus
    {
        [DataMember(Name = "PopupMessage")] public string PopupMessage { get; set; }
        [DataMember(Name = "ExceptionObj")] public Exception ExceptionObj { get; set; }
    }
    
    [DataContract()]
    public class objCompanyList
    {
        /// <summary>
        /// A missing cmp_id deserializes as 0, and cmp_activemode and SessionEnabled as false.
        /// </summary>
        [DataMember(Name = "cmp_id")]           public int cmp_id { get; set; }
        [DataMember(Name = "cmp_name")]         public string cmp_name { get; set; }
        [DataMember(Name = "cmp_street")]       public string cmp_street { get; set; }
        [DataMember(Name = "cmp_address")]      public string cmp_address { get; set; }
        [DataMember(Name = "cmp_place")]        public string cmp_place { get; set; }
        [DataMember(Name = "cmp_city")]         public string cmp_city { get; set; }
        [DataMember(Name = "cmp_state")]        public string cmp_state { get; set; }
        [DataMember(Name = "cmp_pincode")]      public string cmp_pincode { get; set; }
        [DataMember(Name = "cmp_mobileno")]     public string cmp_mobileno { get; set; }
        [DataMember(Name = "cmp_OfficePhone1")] public string cmp_OfficePhone1 { get; set; }
        [DataMember(Name = "cmp_OfficePhone2")] public string cmp_OfficePhone2 { get; set; }
        [DataMember(Name = "cmp_gstno")]        public string cmp_gstno { get; set; }
        [DataMember(Name = "cmp_activemode")]   public bool cmp_activemode { get; set; }
        [DataMember(Name = "SessionEnabled")]   public bool SessionEnabled { get; set; }
        [DataMember(Name = "Error")]            public bool Error { get; set; }
        /// <summary>
        /// The property is named Message but travels as "ErrorMessage", unlike the Message member
        /// of the backup contracts. A client must read "ErrorMessage" to get this text.
        /// </summary>
        [DataMember(Name = "ErrorMessage")]     public string Message { get; set; }

    }

    /// <summary>
    /// Uses lowercase and underscore wire names (companyid, um_name, um_id), while
    /// objApplicationLoginUsers uses CompanyId and UserName. The two contracts are therefore not
    /// interchangeable on the wire.
    /// </summary>
    [DataContract()]
    public class objApplicationCounterLoginUsers
    {
        [DataMember(Name = "companyid")] public int companyid { get; set; }
        [DataMember(Name = "RoleId")]    public int RoleId { get; set; }
        [DataMember(Name = "um_name")]   public string um_name { get; set; }
        [DataMember(Name = "um_id")]     public int um_id { get; set; }
        [DataMember(Name = "um_password")] public string um_password { get; set; }
        /// <summary>
        /// Holds accesscompany as a single string. How several companies would be encoded in it is
        /// not defined here.
        /// </summary>
        [DataMember(Name = "accesscompany")] public string accesscompany { get; set; }
        [DataMember(Name = "tag")] public int tag { get; set; }
    }
    
    [DataContract()]
    public class objApplicationLoginUsers
    {
        [DataMember(Name = "CompanyId")] public int CompanyId { get; set; }
        [DataMember(Name = "RoleId")]    public int RoleId { get; set; }
        [DataMember(Name = "UserName")] public string UserName { get; set; }
        [DataMember(Name = "Password")] public string Password { get; set; }
        [DataMember(Name = "Error")] public bool Error { get; set; }
        /// <summary>
        /// Like objCompanyList, this Message is serialized under the name "ErrorMessage".
        /// </summary>
        [DataMember(Name = "ErrorMessage")] public string Message { get; set; }
    }

    
}
