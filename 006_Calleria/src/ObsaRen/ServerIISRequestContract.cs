/*
 * Converts request and response objects to and from JSON text with DataContractJsonSerializer, and
 * declares several of those objects as data contracts. Each To_JSON method writes its object into
 * a new MemoryStream and decodes the bytes as UTF-8. Each json_To method does the reverse: it
 * wraps the UTF-8 bytes of the text in a MemoryStream and casts what ReadObject returns. The
 * methods share no state, and every call builds its own serializer and stream, so they can be
 * called in any order. The JSON key of each property comes from its DataMember Name, so the two
 * directions agree only while those names stay the same.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;

namespace ObsaRen
{
    /// <summary>
    /// Static holder of paired converters. The pairs differ only in the contract type given to the
    /// serializer, with two exceptions: objBackupPendingFileList_To_JSON adds a wrapper object
    /// around its output, and objRegisterDevice is given the serializing direction only.
    /// </summary>
    public static class ServerIISDataContract
    {
        // XML Data To Excel
        public static string objXMLDataToExcel_To_JSON(objXMLDataToExcel oxte)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objXMLDataToExcel));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, oxte);
            // ToArray copies exactly Length bytes, so offset 0 with count (int)ms.Length decodes
            // the whole buffer. WriteObject on a stream writes UTF-8, which is why UTF-8 is used
            // to turn it back into text.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            // The result is the bare JSON object with no wrapper. With no Order set, the keys come
            // out in ordinal order: BinaryData, EntryKey, Error, Message, PassKey, XMLData.
            return ret;
        }

        /// <summary>
        /// Parses text shaped like the output of objXMLDataToExcel_To_JSON back into an
        /// objXMLDataToExcel. A null string makes Encoding.UTF8.GetBytes throw
        /// ArgumentNullException. Text the serializer cannot parse surfaces as an exception from
        /// ReadObject, not as a null result.
        /// </summary>
        public static objXMLDataToExcel json_To_objXMLDataToExcel(string jsonData)
        {
            // A new serializer is built on every call, so nothing is cached between conversions.
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objXMLDataToExcel));
            // ReadObject reads a stream, not text, so the string is encoded back to UTF-8 bytes.
            // The new stream starts at position 0, so no seek is needed before reading.
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            // Keys absent from the JSON leave their properties at the type default, e.g. Error
            // false and strings null, because no member is marked required. Keys the contract does
            // not declare are ignored.
            objXMLDataToExcel objJsonDeSerialized = (objXMLDataToExcel)objJsonDeSerializer.ReadObject(deserStM);
            // Close is reached only after a successful read; if ReadObject throws, the exception
            // leaves the method before this line.
            deserStM.Close();

            // For a non-null result the cast above holds, because the serializer was built for
            // exactly this type.
            return objJsonDeSerialized;
        }

        // Alert to Server
                public static string objAlert_To_JSON(objAlert oa)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objAlert));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, oa);
            // Same steps as the other To_JSON methods. For objAlert the keys come out as AlertId,
            // EntryKey, Error, Message, PassKey, SQLArgumentValue, SystemName, with AlertId
            // written as a JSON number rather than a string.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads an objAlert back. A missing AlertId becomes 0, so after parsing an id of 0 cannot
        /// be told apart from an absent one.
        /// </summary>
        public static objAlert json_To_objAlert(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objAlert));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            // SQLArgumentValue comes back exactly as the JSON string held it; nothing inside it is
            // parsed here.
            objAlert objJsonDeSerialized = (objAlert)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        // Check SQL service
        public static string objSQLService_To_JSON(objSQLService oss)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objSQLService));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, oss);
            // objSQLService has only three members, so the text is a three-key object such as
            // {"Error":false,"Message":null,"ServiceName":"svc"}. A null string is still written,
            // as null.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reverse of objSQLService_To_JSON. There is no PassKey or EntryKey to read, since that
        /// contract does not declare them.
        /// </summary>
        public static objSQLService json_To_objSQLService(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objSQLService));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objSQLService objJsonDeSerialized = (objSQLService)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objBackupFileAction. FileSize is a long and is written as a plain JSON
        /// number. CreatedDateTime is a string, so the serializer's own date format is never
        /// applied to it.
        /// </summary>
        public static string objBackupFileAction_To_JSON(objBackupFileAction orbfa)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objBackupFileAction));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, orbfa);
            // The output has thirteen keys in ordinal order, from BackupFileNameWithPath through
            // URL.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads an objBackupFileAction back. CreatedDateTime, DeleteFile and BackupProcessList
        /// return as the strings the JSON held; none of them is parsed here.
        /// </summary>
        public static objBackupFileAction json_To_objBackupFileAction(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objBackupFileAction));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objBackupFileAction objJsonDeSerialized = (objBackupFileAction)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objBackupPendingFile, whose BackupPendingFileList member is a single string,
        /// not the list of the same key in objBackupPendingFileList.
        /// </summary>
        public static string objBackupPendingFile_To_JSON(objBackupPendingFile obpa)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objBackupPendingFile));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, obpa);
            // The string member is written as a quoted JSON string, so any structure it holds is
            // escaped inside the quotes rather than nested as JSON.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Expects BackupPendingFileList as a JSON string value. The same key holding an array
        /// belongs to objBackupPendingFileList and is read by json_To_objBackupPendingFileList
        /// instead.
        /// </summary>
        public static objBackupPendingFile json_To_objBackupPendingFile(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objBackupPendingFile));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objBackupPendingFile objJsonDeSerialized = (objBackupPendingFile)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Unlike the other To_JSON methods, this takes a bare List. It builds its serializer for
        /// List&lt;objBackupPendingFileListProperties&gt;, which yields a JSON array rather than an
        /// object.
        /// </summary>
        public static string objBackupPendingFileList_To_JSON(List<objBackupPendingFileListProperties> obafp)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(List<objBackupPendingFileListProperties>));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, obafp);
            // ret holds only the array, e.g.
            // [{"BackupURL":"a","CreatedDateTime":"b","FileNameDateTime":"c"}] for one item, or []
            // for an empty list.
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            // Wrapping the array under the key BackupPendingFileList gives the shape of
            // objBackupPendingFileList, so json_To_objBackupPendingFileList can read this output.
            // The one-item example becomes {"BackupPendingFileList":[{...}]}. This literal key
            // must stay equal to the DataMember Name on objBackupPendingFileList.
            return "{\"BackupPendingFileList\":" + ret + "}";
        }

        /// <summary>
        /// Reads the wrapped object and returns the holder, not the list; the entries are reached
        /// through its BackupPendingFileList property.
        /// </summary>
        public static objBackupPendingFileList json_To_objBackupPendingFileList(string jsonData)
        {
            // Built for the holder type rather than the list, which is why the serializing side
            // adds the wrapper.
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objBackupPendingFileList));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            // If the key is missing, BackupPendingFileList stays null rather than becoming an
            // empty list.
            objBackupPendingFileList objJsonDeSerialized = (objBackupPendingFileList)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Same UTF-8 round trip as the other converters, applied to objManualBackupRemainder.
        /// </summary>
        public static string objManualBackupRemainder_To_JSON(objManualBackupRemainder ombr)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objManualBackupRemainder));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ombr);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reverse of objManualBackupRemainder_To_JSON; its keys must match that type's DataMember
        /// names.
        /// </summary>
        public static objManualBackupRemainder json_To_objManualBackupRemainder(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objManualBackupRemainder));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objManualBackupRemainder objJsonDeSerialized = (objManualBackupRemainder)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objOnlineOrderDashboard with its own serializer instance; the steps match the
        /// other To_JSON methods.
        /// </summary>
        public static string objOnlineOrderDashboard_To_JSON(objOnlineOrderDashboard ooodb)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objOnlineOrderDashboard));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ooodb);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads text shaped like the output of objOnlineOrderDashboard_To_JSON; malformed text
        /// throws from ReadObject.
        /// </summary>
        public static objOnlineOrderDashboard json_To_objOnlineOrderDashboard(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objOnlineOrderDashboard));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objOnlineOrderDashboard objJsonDeSerialized = (objOnlineOrderDashboard)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objOnlineOrderSetting; the key names come from that type's DataMember
        /// attributes.
        /// </summary>
        public static string objOnlineOrderSetting_To_JSON(objOnlineOrderSetting ooos)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objOnlineOrderSetting));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ooos);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reverse of objOnlineOrderSetting_To_JSON; a null argument fails in GetBytes before any
        /// parsing.
        /// </summary>
        public static objOnlineOrderSetting json_To_objOnlineOrderSetting(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objOnlineOrderSetting));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objOnlineOrderSetting objJsonDeSerialized = (objOnlineOrderSetting)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objRegistrationMasterData by the same steps as the other To_JSON methods.
        /// </summary>
        public static string objRegistrationMasterData_To_JSON(objRegistrationMasterData ormd)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objRegistrationMasterData));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ormd);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads an objRegistrationMasterData; members missing from the JSON keep their type
        /// defaults.
        /// </summary>
        public static objRegistrationMasterData json_To_objRegistrationMasterData(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objRegistrationMasterData));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objRegistrationMasterData objJsonDeSerialized = (objRegistrationMasterData)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objServerInformation into a UTF-8 JSON string.
        /// </summary>
        public static string objServerInformation_To_JSON(objServerInformation osi)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objServerInformation));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, osi);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reverse of objServerInformation_To_JSON, using a serializer built for that type.
        /// </summary>
        public static objServerInformation json_To_objServerInformation(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objServerInformation));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objServerInformation objJsonDeSerialized = (objServerInformation)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objDownloadBackupFileResponce; the type name is used as it stands in both
        /// directions.
        /// </summary>
        public static string objDownloadBackupFileResponce_To_JSON(objDownloadBackupFileResponce odbfr)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objDownloadBackupFileResponce));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, odbfr);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads text back into objDownloadBackupFileResponce; the serializer type must match the
        /// one used to write it.
        /// </summary>
        public static objDownloadBackupFileResponce json_To_objDownloadBackupFileResponce(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objDownloadBackupFileResponce));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objDownloadBackupFileResponce objJsonDeSerialized = (objDownloadBackupFileResponce)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// The method name says DiskFreeSpaceMessage, but the type serialized is
        /// objServerDiskFreeSpaceCheck, the same type json_To_objServerDiskFreeSpaceCheck reads
        /// back.
        /// </summary>
        public static string objDiskFreeSpaceMessage_To_JSON(objServerDiskFreeSpaceCheck osdfsc)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objServerDiskFreeSpaceCheck));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, osdfsc);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Pairs with objDiskFreeSpaceMessage_To_JSON despite the different name, because both are
        /// built on objServerDiskFreeSpaceCheck.
        /// </summary>
        public static objServerDiskFreeSpaceCheck json_To_objServerDiskFreeSpaceCheck(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objServerDiskFreeSpaceCheck));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objServerDiskFreeSpaceCheck objJsonDeSerialized = (objServerDiskFreeSpaceCheck)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        /// <summary>
        /// Serializes objClientBackupDownloadStatus by the common steps.
        /// </summary>
        public static string objClientBackupDownloadStatus_To_JSON(objClientBackupDownloadStatus ocbds)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objClientBackupDownloadStatus));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ocbds);
            string ret = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reverse of objClientBackupDownloadStatus_To_JSON.
        /// </summary>
        public static objClientBackupDownloadStatus json_To_objClientBackupDownloadStatus(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objClientBackupDownloadStatus));
            var deserStM = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(jsonData));
            objClientBackupDownloadStatus objJsonDeSerialized = (objClientBackupDownloadStatus)objJsonDeSerializer.ReadObject(deserStM);
            deserStM.Close();

            return objJsonDeSerialized;
        }

        // Tender Predictor
        public static string objTender_To_JSON(objTender ot)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objTender));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ot);
            // Encoding resolves to System.Text.Encoding through the using directive, the same
            // UTF-8 encoder the earlier methods name in full.
            string ret = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }

        /// <summary>
        /// Reads an objTender; errors and missing keys behave as in the other json_To methods.
        /// </summary>
        public static objTender json_To_objTender(string jsonData)
        {
            DataContractJsonSerializer objJsonDeSerializer = new DataContractJsonSerializer(typeof(objTender));
            var deserStM = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objTender objJsonDeSerialized = (objTender)objJsonDeSerializer.ReadObject(deserStM);
            // The stream holds only the copied bytes, so closing it releases nothing that jsonData
            // depends on.
            deserStM.Close();

            return objJsonDeSerialized;
        }

        // Register Device
        public static string objRegisterDevice_To_JSON(objRegisterDevice ord)
        {
            //Create an instance of the DataContractJsonSerializer class specifying your class' type
            DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(objRegisterDevice));

            // Create a MemoryStream.
            MemoryStream ms = new MemoryStream();

            // Serialize the class to the stream.
            js.WriteObject(ms, ord);
            // Only the serializing direction is defined for objRegisterDevice; text produced here
            // is not read back anywhere in this class.
            string ret = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

            return ret;
        }
    }

    /// <summary>
    /// DataContract makes serialization opt-in: only members carrying DataMember are written or
    /// read. With no Order set, they are written in ordinal key order.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objXMLDataToExcel
    {
        /// <summary>
        /// Each Name below sets the JSON key, so a C# property can be renamed without changing the
        /// text, but changing a Name changes the wire format.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "PassKey")]
        public string PassKey { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "EntryKey")]
        public string EntryKey { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "XMLData")]
        public string XMLData { get; set; }

        /// <summary>
        /// DataContractJsonSerializer writes a byte[] as a JSON array of numbers, one per byte, so
        /// bytes 1, 2, 3 become [1,2,3] and the text grows to several characters per byte.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BinaryData")]
        public byte[] BinaryData { get; set; }

        /// <summary>
        /// Error and Message appear in most contracts here. A bool defaults to false, so JSON
        /// without an Error key reads as no error.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Contract read and written by objAlert_To_JSON and json_To_objAlert.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objAlert
    {
        [System.Runtime.Serialization.DataMember(Name = "PassKey")]
        public string PassKey { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "EntryKey")]
        public string EntryKey { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "SystemName")]
        public string SystemName { get; set; }


        /// <summary>
        /// Written as a JSON number, and 0 when the key is absent on reading.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "AlertId")]
        public int AlertId { get; set; }

        /// <summary>
        /// Carried as one string; the serializer does not look inside it.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "SQLArgumentValue")]
        public string SQLArgumentValue { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// The smallest contract here; unlike objXMLDataToExcel and objAlert, it has no PassKey or
    /// EntryKey.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objSQLService
    {
        [System.Runtime.Serialization.DataMember(Name = "ServiceName")]
        public string ServiceName { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// The widest contract here, with thirteen members that mix flags, sizes, paths and message
    /// text.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objBackupFileAction
    {
        [System.Runtime.Serialization.DataMember(Name = "SystemUniqueID")]
        public string SystemUniqueID { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "SystemName")]
        public string SystemName { get; set; }

        /// <summary>
        /// A bool flag, false whenever the key is absent from the JSON being read.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BackupProcessStarted")]
        public bool BackupProcessStarted { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "BackupProcessMessage")]
        public string BackupProcessMessage { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "URL")]
        public string URL { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "BackupURL")]
        public string BackupURL { get; set; }

        /// <summary>
        /// A long holds sizes above 2,147,483,647 bytes, about 2 GB, which an int could not.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "FileSize")]
        public long FileSize { get; set; }

        /// <summary>
        /// Kept as a string, so any date text passes through unchanged instead of being converted
        /// to the serializer's date form.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CreatedDateTime")]
        public string CreatedDateTime { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "BackupFileNameWithPath")]
        public string BackupFileNameWithPath { get; set; }

        /// <summary>
        /// A string rather than a bool, so its value is whatever text the producer put there.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DeleteFile")]
        public string DeleteFile { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "BackupProcessList")]
        public string BackupProcessList { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Contract for objBackupPendingFile_To_JSON and json_To_objBackupPendingFile.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objBackupPendingFile
    {
        [System.Runtime.Serialization.DataMember(Name = "BackupPendingFileList")]
        public string BackupPendingFileList { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Error")]
        public bool Error { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "Message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A holder whose only member is the list. Its key matches the wrapper text written by
    /// objBackupPendingFileList_To_JSON.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objBackupPendingFileList
    {
        /// <summary>
        /// Null after reading JSON that lacks this key, and [] for an empty array.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "BackupPendingFileList")]
        public List<objBackupPendingFileListProperties> BackupPendingFileList { get; set; }
    }

    /// <summary>
    /// One entry of the pending list. All three values are strings, so dates travel in whatever
    /// text form they were written.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objBackupPendingFileListProperties
    {
        [System.Runtime.Serialization.DataMember(Name = "BackupURL")]
        public string BackupURL { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "CreatedDateTime")]
        public string CreatedDateTime { get; set; }

        /// <summary>
        /// A separate string from CreatedDateTime; the two are never compared or converted here.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "FileNameDateTime")]
        public string FileNameDateTime { get; set; }
    }

}
