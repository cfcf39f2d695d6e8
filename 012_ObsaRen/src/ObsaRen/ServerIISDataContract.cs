/*
 * Converts the data-contract classes declared below to and from JSON text with
 * DataContractJsonSerializer. Each writer serializes into an empty MemoryStream and decodes the
 * whole buffer as UTF-8. Each reader encodes the text as UTF-8 bytes and reads back one object of
 * its fixed type. Every JSON key comes from a DataMember Name, and here each Name matches its
 * property. Renaming a property therefore leaves the wire format unchanged, while changing a Name
 * changes it. The pending-file list is the one conversion that adds its own wrapper object around
 * the serializer output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.IO;

namespace ObsaRen
{
    public static class ServerIISDataContract
    {
        /// <summary>
        /// No member sets an Order, so members are written in ordinal order of their names: the
        /// JSON starts with BinaryData and ends with XMLData. BinaryData is written as a JSON array
        /// of numbers, so new byte[] { 1, 2 } becomes [1,2], and a null array becomes null.
        /// </summary>
        public static string objXMLDataToExcel_To_JSON(objXMLDataToExcel oxte)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objXMLDataToExcel));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, oxte);
            // ToArray returns exactly Length bytes, so the offset and count cover the whole buffer
            // and the text holds the complete object.
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        /// <summary>
        /// The text is turned into bytes with UTF-8 encoding. Malformed JSON throws a
        /// SerializationException.
        /// </summary>
        public static objXMLDataToExcel json_To_objXMLDataToExcel(string jsonData)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objXMLDataToExcel));
            // If jsonData is null, GetBytes throws ArgumentNullException before any reading
            // starts.
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            // ReadObject builds an instance of the type given to the constructor, so the cast
            // holds for any object it returns. A JSON null literal yields a null response, which
            // the caller has to check.
            objXMLDataToExcel response = (objXMLDataToExcel)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// AlertId is an int and Error is a bool, so they are written as a bare number and as true
        /// or false. The string members are written as quoted text or null.
        /// </summary>
        public static string objAlert_To_JSON(objAlert oa)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objAlert));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, oa);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        /// <summary>
        /// Same UTF-8 byte conversion as the other readers. Members missing from the JSON keep
        /// their defaults, such as 0, false or null.
        /// </summary>
        public static objAlert json_To_objAlert(string jsonData)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objAlert));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objAlert response = (objAlert)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// Three keys are written, in the order Error, Message, ServiceName.
        /// </summary>
        public static string objSQLService_To_JSON(objSQLService oss)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objSQLService));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, oss);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objSQLService json_To_objSQLService(string jsonData)
        {
            // An empty jsonData string gives an empty stream, and ReadObject throws on it instead
            // of returning a default object.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objSQLService));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objSQLService response = (objSQLService)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// FileSize is a long and is written as a plain JSON number. CreatedDateTime is a string,
        /// so it is copied as given and does not use the serializer's own date format.
        /// </summary>
        public static string objBackupFileAction_To_JSON(objBackupFileAction orbfa)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objBackupFileAction));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, orbfa);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objBackupFileAction json_To_objBackupFileAction(string jsonData)
        {
            // Keys are matched case-sensitively against the DataMember names, so JSON carrying
            // fileSize instead of FileSize leaves FileSize at its default.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objBackupFileAction));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objBackupFileAction response = (objBackupFileAction)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }
        /// <summary>
        /// Here BackupPendingFileList is a single string, so its text is escaped into one quoted
        /// JSON value. objBackupPendingFileList_To_JSON below writes the same key as an array.
        /// </summary>
        public static string objBackupPendingFile_To_JSON(objBackupPendingFile obpa)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objBackupPendingFile));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, obpa);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objBackupPendingFile json_To_objBackupPendingFile(string jsonData)
        {
            // Any list text held in BackupPendingFileList comes back as a plain string, and the
            // caller must parse it separately.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objBackupPendingFile));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objBackupPendingFile response = (objBackupPendingFile)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// Serializes the bare list to a JSON array, then wraps it by hand under the key
        /// BackupPendingFileList, which gives it the shape of objBackupPendingFileList so
        /// json_To_objBackupPendingFileList can read it back. For example, one item gives
        /// {"BackupPendingFileList":[{"BackupURL":…,"CreatedDateTime":…,"FileNameDateTime":…}]},
        /// and an empty list gives {"BackupPendingFileList":[]}.
        /// </summary>
        public static string objBackupPendingFileList_To_JSON(List<objBackupPendingFileListProperties> obafp)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<objBackupPendingFileListProperties>));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, obafp);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            // This literal key must stay identical to the DataMember Name on
            // objBackupPendingFileList. Otherwise the reader finds no matching key and leaves the
            // list at its default, null.
            return "{\"BackupPendingFileList\":" + json + "}";
        }
        public static objBackupPendingFileList json_To_objBackupPendingFileList(string jsonData)
        {
            // Expects the wrapper object written above, with the array under its key, rather than
            // a bare array.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objBackupPendingFileList));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objBackupPendingFileList response = (objBackupPendingFileList)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// TotalDaysPending is an int and is written as a JSON number. The key order is Error,
        /// Message, RemainderMessage, TotalDaysPending.
        /// </summary>
        public static string objManualBackupRemainder_To_JSON(objManualBackupRemainder ombr)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objManualBackupRemainder));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ombr);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objManualBackupRemainder json_To_objManualBackupRemainder(string jsonData)
        {
            // A TotalDaysPending key missing from the JSON reads as 0, which looks the same as an
            // explicit 0.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objManualBackupRemainder));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objManualBackupRemainder response = (objManualBackupRemainder)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }


        /// <summary>
        /// OODBData is a string, so it is written as one escaped JSON string even when its text is
        /// itself JSON. CRMCustomerID is a long and is written as a plain number.
        /// </summary>
        public static string objOnlineOrderDashboard_To_JSON(objOnlineOrderDashboard ooodb)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objOnlineOrderDashboard));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ooodb);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objOnlineOrderDashboard json_To_objOnlineOrderDashboard(string jsonData)
        {
            // Text nested inside OODBData comes back as a plain string and needs its own parse by
            // the caller.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objOnlineOrderDashboard));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objOnlineOrderDashboard response = (objOnlineOrderDashboard)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// DashboardDetail and SettingData are strings, so any nested JSON in them is escaped, as
        /// with OODBData. The four bool members are written as true or false.
        /// </summary>
        public static string objOnlineOrderSetting_To_JSON(objOnlineOrderSetting ooos)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objOnlineOrderSetting));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ooos);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objOnlineOrderSetting json_To_objOnlineOrderSetting(string jsonData)
        {
            // A flag missing from the JSON reads as false, so a missing flag cannot be told apart
            // from an explicit false.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objOnlineOrderSetting));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objOnlineOrderSetting response = (objOnlineOrderSetting)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// OAR is serialised with its own contract from Calleria.Activation, so its JSON shape
        /// follows that type.
        /// </summary>
        public static string objRegistrationMasterData_To_JSON(objRegistrationMasterData ormd)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objRegistrationMasterData));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ormd);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objRegistrationMasterData json_To_objRegistrationMasterData(string jsonData)
        {
            // OAR is filled only with the members that the Calleria.Activation type's own contract
            // reads. Unknown keys, at this level or inside OAR, are skipped.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objRegistrationMasterData));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objRegistrationMasterData response = (objRegistrationMasterData)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// The four install-path disk sizes are doubles and are written as JSON numbers.
        /// ServerDriveInfo is an array, so a null array is written as null and an empty one as [].
        /// </summary>
        public static string objServerInformation_To_JSON(objServerInformation osi)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objServerInformation));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, osi);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objServerInformation json_To_objServerInformation(string jsonData)
        {
            // The disk sizes are read as doubles, so an integer such as 500 in the JSON becomes
            // 500.0.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objServerInformation));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objServerInformation response = (objServerInformation)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// Like every writer here, the serializer is built for the exact declared type. An instance
        /// of a subclass that is not registered as a known type makes WriteObject throw.
        /// </summary>
        public static string objDownloadBackupFileResponce_To_JSON(objDownloadBackupFileResponce odbfr)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objDownloadBackupFileResponce));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, odbfr);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objDownloadBackupFileResponce json_To_objDownloadBackupFileResponce(string jsonData)
        {
            // Encodes the text as UTF-8 bytes and reads one objDownloadBackupFileResponce from
            // them, following the same steps as the other readers.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objDownloadBackupFileResponce));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objDownloadBackupFileResponce response = (objDownloadBackupFileResponce)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// The method is named for a disk free space message but serializes
        /// objServerDiskFreeSpaceCheck. Its counterpart reader is
        /// json_To_objServerDiskFreeSpaceCheck.
        /// </summary>
        public static string objDiskFreeSpaceMessage_To_JSON(objServerDiskFreeSpaceCheck osdfsc)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objServerDiskFreeSpaceCheck));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, osdfsc);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objServerDiskFreeSpaceCheck json_To_objServerDiskFreeSpaceCheck(string jsonData)
        {
            // Reads one objServerDiskFreeSpaceCheck, so JSON written by
            // objDiskFreeSpaceMessage_To_JSON round-trips through it.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objServerDiskFreeSpaceCheck));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objServerDiskFreeSpaceCheck response = (objServerDiskFreeSpaceCheck)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// Writes objClientBackupDownloadStatus through its own contract, which alone decides the
        /// keys and their order.
        /// </summary>
        public static string objClientBackupDownloadStatus_To_JSON(objClientBackupDownloadStatus ocbds)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objClientBackupDownloadStatus));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ocbds);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objClientBackupDownloadStatus json_To_objClientBackupDownloadStatus(string jsonData)
        {
            // Reads the JSON as objClientBackupDownloadStatus. Keys that its contract does not
            // declare are skipped.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objClientBackupDownloadStatus));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objClientBackupDownloadStatus response = (objClientBackupDownloadStatus)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }

        /// <summary>
        /// Writes objTender through its own contract, so the keys and their order follow that
        /// type's DataMember names.
        /// </summary>
        public static string objTender_To_JSON(objTender ot)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objTender));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ot);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
        public static objTender json_To_objTender(string jsonData)
        {
            // Reads the JSON into a new objTender, and members missing from the text are left
            // unset.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objTender));
            MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objTender response = (objTender)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            return response;
        }
        /// <summary>
        /// Writes objRegisterDevice the same way as the other writers: UTF-8 serializer output
        /// decoded to a string.
        /// </summary>
        public static string objRegisterDevice_To_JSON(objRegisterDevice ord)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(objRegisterDevice));
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, ord);
            string json = Encoding.UTF8.GetString(memoryStream.ToArray(), 0, (int)memoryStream.Length);
            return json;
        }
    }

    /// <summary>
    /// With [DataContract], only members marked [DataMember] are serialized, and here all six
    /// properties are marked.
    /// </summary>
    [DataContract]
    public class objXMLDataToExcel
    {
        [DataMember(Name = "PassKey")]
        public string PassKey { get; set; }
        [DataMember(Name = "EntryKey")]
        public string EntryKey { get; set; }
        [DataMember(Name = "XMLData")]
        public string XMLData { get; set; }
        [DataMember(Name = "BinaryData")]
        public byte[] BinaryData { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
    /// <summary>
    /// AlertId and Error are value types, so every output includes them, as 0 and false when they
    /// were never set.
    /// </summary>
    [DataContract]
    public class objAlert
    {
        [DataMember(Name = "PassKey")]
        public string PassKey { get; set; }
        [DataMember(Name = "EntryKey")]
        public string EntryKey { get; set; }
        [DataMember(Name = "SystemName")]
        public string SystemName { get; set; }
        [DataMember(Name = "AlertId")]
        public int AlertId { get; set; }
        [DataMember(Name = "SQLArgumentValue")]
        public string SQLArgumentValue { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
    /// <summary>
    /// Three keys, all marked: ServiceName plus the Error and Message pair.
    /// </summary>
    [DataContract]
    public class objSQLService
    {
        [DataMember(Name = "ServiceName")]
        public string ServiceName { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
    /// <summary>
    /// Thirteen members, written from BackupFileNameWithPath through to URL in ordinal name order.
    /// URL and BackupURL are separate keys and are read independently.
    /// </summary>
    [DataContract]
    public class objBackupFileAction
    {
        [DataMember(Name = "SystemUniqueID")]
        public string SystemUniqueID { get; set; }
        [DataMember(Name = "SystemName")]
        public string SystemName { get; set; }
        [DataMember(Name = "BackupProcessStarted")]
        public bool BackupProcessStarted { get; set; }
        [DataMember(Name = "BackupProcessMessage")]
        public string BackupProcessMessage { get; set; }
        [DataMember(Name = "URL")]
        public string URL { get; set; }
        [DataMember(Name = "BackupURL")]
        public string BackupURL { get; set; }
        [DataMember(Name = "FileSize")]
        public long FileSize { get; set; }
        [DataMember(Name = "CreatedDateTime")]
        public string CreatedDateTime { get; set; }
        [DataMember(Name = "BackupFileNameWithPath")]
        public string BackupFileNameWithPath { get; set; }
        [DataMember(Name = "DeleteFile")]
        public string DeleteFile { get; set; }
        [DataMember(Name = "BackupProcessList")]
        public string BackupProcessList { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
    /// <summary>
    /// Shares the key BackupPendingFileList with objBackupPendingFileList, but here the value is a
    /// string and there it is an array of objects.
    /// </summary>
    [DataContract]
    public class objBackupPendingFile
    {
        [DataMember(Name = "BackupPendingFileList")]
        public string BackupPendingFileList { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }
    /// <summary>
    /// Root object for the list that objBackupPendingFileList_To_JSON wraps by hand. Its single key
    /// has to match that method's literal.
    /// </summary>
    [DataContract]
    public class objBackupPendingFileList
    {
        [DataMember(Name = "BackupPendingFileList")]
        public List<objBackupPendingFileListProperties> BackupPendingFileList { get; set; }
    }
    /// <summary>
    /// All three members are strings, so date-like values are kept exactly as given and are never
    /// reformatted by the serializer.
    /// </summary>
    [DataContract]
    public class objBackupPendingFileListProperties
    {
        [DataMember(Name = "BackupURL")]
        public string BackupURL { get; set; }
        [DataMember(Name = "CreatedDateTime")]
        public string CreatedDateTime { get; set; }
        [DataMember(Name = "FileNameDateTime")]
        public string FileNameDateTime { get; set; }
    }
    /// <summary>
    /// One int and three strings. Error and Message follow the same pattern as the other reply
    /// contracts in this file.
    /// </summary>
    [DataContract]
    public class objManualBackupRemainder
    {
        [DataMember(Name = "TotalDaysPending")]
        public int TotalDaysPending { get; set; }
        [DataMember(Name = "RemainderMessage")]
        public string RemainderMessage { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// ServerIISBGPStopped is declared as an int, so it is written as a number rather than true or
    /// false. CRMCustomerID is a long.
    /// </summary>
    [DataContract]
    public class objOnlineOrderDashboard
    {
        [DataMember(Name = "ServerIISBGPStopped")]
        public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "CRMCustomerID")]
        public long CRMCustomerID { get; set; }
        [DataMember(Name = "Internet")]
        public bool Internet { get; set; }
        [DataMember(Name = "OODBData")]
        public string OODBData { get; set; }
        [DataMember(Name = "ExceptionObj")]
        public Exception ExceptionObj { get; set; }
    }
    /// <summary>
    /// Extends the dashboard members with two string payloads and three more bool flags, each
    /// written under its own name.
    /// </summary>
    [DataContract]
    public class objOnlineOrderSetting
    {
        [DataMember(Name = "ServerIISBGPStopped")]
        public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "CRMCustomerID")]
        public long CRMCustomerID { get; set; }
        [DataMember(Name = "Internet")]
        public bool Internet { get; set; }
        [DataMember(Name = "DashboardDetail")]
        public string DashboardDetail { get; set; }
        [DataMember(Name = "SettingData")]
        public string SettingData { get; set; }
        [DataMember(Name = "OnlineOrderActivated")]
        public bool OnlineOrderActivated { get; set; }
        [DataMember(Name = "CalleriaWOActivated")]
        public bool CalleriaWOActivated { get; set; }
        [DataMember(Name = "CalleriaWODBConnected")]
        public bool CalleriaWODBConnected { get; set; }
        [DataMember(Name = "ExceptionObj")]
        public Exception ExceptionObj { get; set; }
    }

    /// <summary>
    /// OAR is typed from Calleria.Activation, so that assembly must load before the serializer for
    /// this contract can be built.
    /// </summary>
    [DataContract]
    public class objRegistrationMasterData
    {
        [DataMember(Name = "ServerIISBGPStopped")]
        public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "Internet")]
        public bool Internet { get; set; }
        [DataMember(Name = "OAR")]
        public Calleria.Activation.objActivationResponce OAR { get; set; }
        [DataMember(Name = "ExceptionObj")]
        public Exception ExceptionObj { get; set; }
    }

    /// <summary>
    /// ServerDriveInfo is an array of System.IO.DriveInfo. The install-path totals are doubles, and
    /// the other members are ints and strings.
    /// </summary>
    [DataContract]
    public class objServerInformation
    {
        [DataMember(Name = "Version")]
        public int Version { get; set; }
        [DataMember(Name = "ServerIISBGPStopped")]
        public int ServerIISBGPStopped { get; set; }
        [DataMember(Name = "InstallPath")]
        public string InstallPath { get; set; }
        [DataMember(Name = "InstallPathDrive")]
        public string InstallPathDrive { get; set; }
        [DataMember(Name = "DatabaseSizeEachGBRequiredSize")]
        public int DatabaseSizeEachGBRequiredSize { get; set; }
        [DataMember(Name = "ServerDriveInfo")]
        public System.IO.DriveInfo[] ServerDriveInfo { get; set; }
        [DataMember(Name = "InstallPathDiskTotalSize")]
        public double InstallPathDiskTotalSize { get; set; }
        [DataMember(Name = "InstallPathDiskTotalAvailableSize")]
        public double InstallPathDiskTotalAvailableSize { get; set; }
        [DataMember(Name = "InstallPathDiskTotalUsedSize")]
        public double InstallPathDiskTotalUsedSize { get; set; }
        [DataMember(Name = "InstallPathDiskTotalRequierdSize")]
        public double InstallPathDiskTotalRequierdSize { get; set; }
        [DataMember(Name = "DatabaseInformation")]
        public string DatabaseInformation { get; set; }
        [DataMember(Name = "ShutdownTime")]
        public string ShutdownTime { get; set; }
        [DataMember(Name = "ExceptionObj")]
        public Exception ExceptionObj { get; set; }
    }
}
