using System;
using System.Linq;
using System.Text;
namespace Calleria.DataSync
{
    /// <summary>
    /// Collects the details of one order-processing problem and renders them as a single JSON
    /// object through generateJSON.
    /// </summary>
    class ExceptionData
    {
        public bool Exception = false;
        public bool DuplicateOrder = false;
        public string API_Id = string.Empty;
        public string APIOrderNumber = string.Empty;
        public string APICustomerCode = string.Empty;
        public string OrderProductName = string.Empty;
        public string OrderProductCode = string.Empty;
        public string BarCode = string.Empty;
        public string BatchId = string.Empty;
        public string BatchNumber = string.Empty;
        public string BatchProductName = string.Empty;
        public string BatchProductCode = string.Empty;
        public string OrderQty = string.Empty;
        public string AvailabelQty = string.Empty;
        public string CompayCode = string.Empty;
        public string ExceptionMessage = string.Empty;
        public string Message = string.Empty;

        /// <summary>
        /// Inserted into the JSON without quotes, so it must already hold valid JSON text; an empty
        /// value yields "APIOrderData":, which no JSON parser accepts.
        /// </summary>
        public string APIOrderData = string.Empty;
        public bool CustomerMasterSaved = false;
        public bool OrderSaved = false;
        public bool DeliveryAddressSave = false;
        public readonly string DoubleQuotes = "\"";
        
        /// <summary>
        /// Values are concatenated without escaping, so a quote, backslash or newline in any field
        /// ends the string early. Booleans print as "True"/"False" in quotes, making them strings
        /// rather than JSON booleans. Exception is never written.
        /// </summary>
        public string generateJSON()
        {
            StringBuilder Text = new StringBuilder();
            Text.Append("{");
            Text.Append(DoubleQuotes + "DuplicateOrder" + DoubleQuotes + ":" + DoubleQuotes + DuplicateOrder + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "API_Id" + DoubleQuotes + ":" + DoubleQuotes + API_Id + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "APIOrderData" + DoubleQuotes + ":" + APIOrderData + ",");
            Text.Append(DoubleQuotes + "APIOrderNumber" + DoubleQuotes + ":" + DoubleQuotes + APIOrderNumber + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "APICustomerCode" + DoubleQuotes + ":" + DoubleQuotes + APICustomerCode + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "OrderProductName" + DoubleQuotes + ":" + DoubleQuotes + OrderProductName + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "OrderProductCode" + DoubleQuotes + ":" + DoubleQuotes + OrderProductCode + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "BarCode" + DoubleQuotes + ":" + DoubleQuotes + BarCode + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "BatchId" + DoubleQuotes + ":" + DoubleQuotes + BatchId + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "BatchNumber" + DoubleQuotes + ":" + DoubleQuotes + BatchNumber + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "BatchProductCode" + DoubleQuotes + ":" + DoubleQuotes + BatchProductCode + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "BatchProductName" + DoubleQuotes + ":" + DoubleQuotes + BatchProductName + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "OrderQty" + DoubleQuotes + ":" + DoubleQuotes + OrderQty + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "AvailabelQty" + DoubleQuotes + ":" + DoubleQuotes + AvailabelQty + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "CompayCode" + DoubleQuotes + ":" + DoubleQuotes + CompayCode + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "CustomerMasterSaved" + DoubleQuotes + ":" + DoubleQuotes + CustomerMasterSaved + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "DeliveryAddressSave" + DoubleQuotes + ":" + DoubleQuotes + DeliveryAddressSave + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "ExceptionMessage" + DoubleQuotes + ":" + DoubleQuotes + ExceptionMessage + DoubleQuotes + ",");
            Text.Append(DoubleQuotes + "Message" + DoubleQuotes + ":" + DoubleQuotes + Message + DoubleQuotes);
            // AppendLine adds Environment.NewLine after the closing brace, so callers get the
            // object plus a trailing line break.
            Text.AppendLine("}");
            return Text.ToString();
        }
    }
}
