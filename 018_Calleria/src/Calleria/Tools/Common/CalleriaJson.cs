using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Script.Serialization;
using System.Collections;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Splits a JSON array of header objects into one table per child array name plus a "Header"
    /// table of the whole input.
    /// </summary>
    public class CalleriaJson
    {
        public List<listJsonDataTable> JsonToDataTable(string jsonString, string headerPrimaryKeyName)
        {
            try
            {
                DataTable mainDataTable = new DataTable();

                // The whole input is converted first, so a parse failure throws before any child
                // table is built.
                mainDataTable = setJsonToDataTable("Header", jsonString);

                List<listJsonDataTable> listJsonData = new List<listJsonDataTable>();
                JToken jArray = JToken.Parse(jsonString);

                bool emptyRowFound = false;

                foreach (JObject group in jArray.Children<JObject>())
                {

                    string LinkId = "";
                    var jsonResult = new JavaScriptSerializer();
                    // JavaScriptSerializer yields nested JSON arrays as ArrayList, which the cast
                    // below relies on.
                    var jsonObject = jsonResult.Deserialize<Dictionary<string, object>>(group.ToString());
                    // Key names match ignoring case and surrounding spaces; the link value is read before the child
                    // arrays, so it is taken wherever the key appears in the object.
                    foreach (var child in jsonObject)
                    {
                        if (child.Value != null && headerPrimaryKeyName.ToLower().Trim().Equals(child.Key.ToLower().Trim()))
                        { LinkId = child.Value.ToString(); }
                    }
                    foreach (var child in jsonObject)
                    {
                        string childName = child.Key.ToString();
                        ArrayList arJson = null;
                        if (child.Value != null)
                        {

                            // Values that are not arrays fail the cast and are skipped silently by
                            // the catch below; any other failure reaches the caller.
                            try
                            {
                                // Child Json Convert to DataTable

                                arJson = (ArrayList)jsonObject[childName];
                                JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                                string jsonStr = jsonSerializer.Serialize(arJson);
                                DataTable TempData = setJsonToDataTable(child.Key.ToString(), jsonStr);
                                bool emptyData = false;

                                // A table with no columns comes from an empty array that was
                                // turned into [{}], so its rows are flagged as empty data.
                                if (TempData.Columns.Count.Equals(0))
                                {
                                    emptyData = true;
                                }

                                // Add EmptyDataFound Boolean Column
                                TempData.Columns.Add("EmptyDataFound", typeof(Boolean));

                                // Linkid Add
                                if (!TempData.Columns.Contains(headerPrimaryKeyName))
                                {
                                    TempData.Columns.Add(headerPrimaryKeyName, typeof(string));
                                }

                                if (LinkId.Trim().Length > 0)
                                {
                                    // Once set, this flag stays true for later header objects,
                                    // since it is reset only inside the branch that needs it
                                    // false.
                                    emptyRowFound = true;
                                }

                                foreach (DataRow drLinkIdWrite in TempData.Rows)
                                {
                                    drLinkIdWrite[headerPrimaryKeyName] = LinkId;
                                    drLinkIdWrite["EmptyDataFound"] = emptyData;
                                }
                                TempData.AcceptChanges();
                                // Check Child Json Array name from list.
                                listJsonDataTable listJsonDataTable_addData = new listJsonDataTable();

                                listJsonDataTable_addData.jsonData = null;
                                listJsonDataTable_addData.jsonArrayName = "";

                                foreach (listJsonDataTable ljsonChildAddData in listJsonData)
                                {
                                    // Arrays of the same name from different header objects are
                                    // merged into the first table added under that name.
                                    if (ljsonChildAddData.jsonArrayName.Equals(childName))
                                    {
                                        listJsonDataTable_addData.jsonData = TempData;

                                        ljsonChildAddData.jsonData.Merge(TempData);
                                        break;
                                    }
                                }

                                if (listJsonDataTable_addData.jsonData == null)
                                {
                                    listJsonDataTable_addData.jsonData = TempData;
                                    listJsonDataTable_addData.jsonArrayName = child.Key.ToString();
                                    listJsonData.Add(listJsonDataTable_addData);
                                }
                            }
                            catch (InvalidCastException ex)
                            {                                
                                string strConvertException = ex.Message;
                            }
                        }
                    }
                    // When All Header Field Empty // If empty Row Not Found then Update Last Child Table.
                    if (!emptyRowFound && listJsonData.Count > 0)
                    {
                        // When no header object has yet supplied a link value, rows of the last
                        // child table with an empty link are given the current LinkId.
                        DataTable dtUpdate = listJsonData[listJsonData.Count - 1].jsonData;

                        DataRow[] dtdr = dtUpdate.Select(headerPrimaryKeyName + "=''");
                        foreach (DataRow dr in dtdr)
                        {
                            dr[headerPrimaryKeyName] = LinkId;
                        }
                        dtUpdate.AcceptChanges();
                        emptyRowFound = false;
                    }
                }

                listJsonDataTable listJsonDataTable_mainData = new listJsonDataTable();
                listJsonDataTable_mainData.jsonData = mainDataTable;
                listJsonDataTable_mainData.jsonArrayName = "Header";
                // The Header table is always the last entry in the returned list.
                listJsonData.Add(listJsonDataTable_mainData);

                return listJsonData;
            }
            catch (Exception)
            {
                throw;
            }
        }
        // Convert Json to DataTable
        // Each value Convert to all types.
        // Numeric Convert to String.
        private DataTable setJsonToDataTable(string tableName, string jsonString)
        {
            try
            {
                // Spaces after an opening bracket are removed so "[ ]" becomes "[]" and the
                // empty-array check below catches it. Quoted strings are matched first and put back
                // as they were, so values such as "[ urgent ]" or "[]" keep their text.
                jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=\[) +", "$1");
                if (jsonString.Contains("[]"))
                {
                    // An empty array becomes one empty object, giving a table with a row but no
                    // columns instead of failing.
                    jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|\[\]", m => m.Groups[1].Success ? m.Value : "[{}]");
                }
                //Root JSon Name.
                JToken jsonToken = JToken.Parse(jsonString);
                if (jsonToken.Type == JTokenType.Object)
                {
                    // An object is wrapped in an array before conversion, so it becomes a
                    // single row.
                    jsonToken = new JArray(jsonToken);

                }
                //Convert JSon to DataTable

                DataTable dataTable = jsonToken.ToObject<DataTable>();
                dataTable.TableName = tableName;

                return dataTable;
            }
            catch (Exception ex)
            {
                // The rethrown message carries the JSON after the bracket rewrites above.
                throw new Exception(ex.Message + Environment.NewLine + jsonString);
            }

        }

    }
    public class listJsonDataTable
    {
        private DataTable _jsonData;
        private string _jsonArrayName;

        public DataTable jsonData
        {
            get { return _jsonData; }
            set { _jsonData = value; }
        }

        public string jsonArrayName
        {
            get { return _jsonArrayName; }
            set { _jsonArrayName = value; }
        }
    }
}
