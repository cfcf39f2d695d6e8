using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Calleria.Activation
{
    /// <summary>
    /// CRM DataContract serialize deserialize methods (the methods of 033 CRMDataContract.cs, with the contract
    /// types top-level in this namespace). The other pairs are in CRMDataContract.Json.cs.
    /// </summary>
    public static partial class CRMDataContract
    {
        /// <summary>
        /// Each _To_JSON method builds a serializer for one fixed type and writes into a MemoryStream.
        /// Passing null writes the JSON literal null rather than throwing.
        /// </summary>
        public static string objCRMLogin_To_JSON(objCRMLogin ocl)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objCRMLogin));
            MemoryStream ms = new System.IO.MemoryStream();
            ser.WriteObject(ms, ocl);
            // Decodes the whole stream as UTF-8, matching the encoding DataContractJsonSerializer
            // writes by default. ms.Length is cast to int, so output of more than int.MaxValue bytes
            // cannot be handled here.
            string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
            return retVal;
        }
        public static objCRMLogin json_To_objCRMLogin(string jsonData)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objCRMLogin));
            // The input is encoded back to UTF-8 bytes, the same encoding the _To_JSON methods decode
            // with. A null jsonData throws in GetBytes before any parsing starts. Malformed or
            // mismatched JSON makes ReadObject throw, and the stream is not closed on that path.
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            // Members missing from the JSON keep their CLR defaults (0, false, null), since none is
            // marked IsRequired. Unknown keys are ignored.
            objCRMLogin retVal = (objCRMLogin)ds.ReadObject(stream); stream.Close();
            return retVal;
        }
        public static string objWebServerSettingDetail_To_JSON(objWebServerSettingDetail owssd)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objWebServerSettingDetail));
            MemoryStream ms = new System.IO.MemoryStream();
            ser.WriteObject(ms, owssd);
            string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
            return retVal;
        }
        public static objWebServerSettingDetail json_To_objWebServerSettingDetail(string jsonData)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objWebServerSettingDetail));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objWebServerSettingDetail retVal = (objWebServerSettingDetail)ds.ReadObject(stream); stream.Close();
            return retVal;
        }
        public static string objWebOrderSummary_To_JSON(objWebOrderSummary owos)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objWebOrderSummary));
            MemoryStream ms = new System.IO.MemoryStream();
            ser.WriteObject(ms, owos);
            string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
            return retVal;
        }
        public static objWebOrderSummary json_To_objWebOrderSummary(string jsonData)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objWebOrderSummary));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objWebOrderSummary retVal = (objWebOrderSummary)ds.ReadObject(stream); stream.Close();
            return retVal;
        }
        public static string objActivationResponce_To_JSON(objActivationResponce oar)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objActivationResponce));
            MemoryStream ms = new System.IO.MemoryStream();
            ser.WriteObject(ms, oar);
            string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
            return retVal;
        }
        public static objActivationResponce json_To_objActivationResponce(string jsonData)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(objActivationResponce));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            objActivationResponce retVal = (objActivationResponce)ds.ReadObject(stream); stream.Close();
            return retVal;
        }
        /// <summary>
        /// Takes the list itself rather than lstActivateProductDetails, so the wrapping object is added
        /// by hand below.
        /// </summary>
        public static string objActivateProductDetails_To_JSON(List<objActivateProductDetails> oapd)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(List<objActivateProductDetails>));
            MemoryStream ms = new System.IO.MemoryStream();
            ser.WriteObject(ms, oapd);
            string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
            // The list serializes as a bare JSON array, so it is wrapped in an object under the key
            // "ActivateProductDetails"; this is the shape lstActivateProductDetails expects, so
            // json_To_objActivateProductDetails can read this output back. An empty list gives
            // {"ActivateProductDetails":[]}.
            return "{\"ActivateProductDetails\":" + retVal + "}";
        }
        /// <summary>
        /// Expects an object with an "ActivateProductDetails" array, as written by
        /// objActivateProductDetails_To_JSON, not a bare array. If the key is absent, the returned list
        /// property stays null rather than empty.
        /// </summary>
        public static lstActivateProductDetails json_To_objActivateProductDetails(string jsonData)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(lstActivateProductDetails));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
            lstActivateProductDetails retVal = (lstActivateProductDetails)ds.ReadObject(stream); stream.Close();
            return retVal;
        }
    }
}
