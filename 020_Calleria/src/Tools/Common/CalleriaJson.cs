/*
 * Converts a JSON payload into DataTables: one table for each distinct array property found on the
 * payload's top-level objects, plus a table of the whole payload, named Header, at the end. Each
 * array row is stamped with its owning object's header id and with a flag marking an empty array.
 * Arrays with the same name across objects are merged into one table. setJsonToDataTable does the
 * conversion itself after normalising empty arrays, and listJsonDataTable pairs each table with
 * its array name.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;

namespace Calleria.Tools.Common
{
    public class CalleriaJson
    {
        public List<listJsonDataTable> JsonToDataTable(string jsonString, string headerPrimaryKeyName)
        {
            // The whole payload becomes the Header table first, so a payload that cannot be
            // converted throws before any child table is built.
            DataTable dt = setJsonToDataTable("Header", jsonString);

            List<listJsonDataTable> returnResult = new List<listJsonDataTable>();

            JToken jt = JToken.Parse(jsonString);
            bool headerPrimaryKeyFound = false;

            // Only object elements of a root array are visited. A root that is a single object has
            // property children rather than objects, so then only the Header table is returned.
            foreach (JObject fields in jt.Children<JObject>())
            {
                string mainPrimaryId = "";
                var javaScriptSerializer = new JavaScriptSerializer();
                var deserializedJson = javaScriptSerializer.Deserialize<Dictionary<string, object>>(fields.ToString());
                // The header id is read before the arrays (the key match ignores case and surrounding spaces), so it is
                // stamped on their rows wherever it appears in the object.
                foreach (var item in deserializedJson)
                {
                    if (item.Value != null && headerPrimaryKeyName.ToLower().Trim().Equals(item.Key.ToLower().Trim()))
                    { mainPrimaryId = item.Value.ToString(); }
                }

                foreach (var item in deserializedJson)
                {
                    var objName = item.Key.ToString();

                    ArrayList objValue = null;
                    if (item.Value != null)
                    {
                        // Values that are not arrays fail the ArrayList cast and are skipped by
                        // the catch below, so only array properties yield child tables; an array
                        // that fails to convert or merge throws to the caller.
                        try
                        {
                            objValue = (ArrayList)deserializedJson[objName];

                            var childjavaScriptSerializer = new JavaScriptSerializer();
                            var childdeserialized = childjavaScriptSerializer.Serialize(objValue);

                            var dtChildData = setJsonToDataTable(item.Key.ToString(), childdeserialized.ToString());

                            // A table with no columns, as produced for an empty array, marks each
                            // of its rows with EmptyDataFound true.
                            bool EmptyDatatFound = (dtChildData.Columns.Count.Equals(0) ? true : false);

                            dtChildData.Columns.Add("EmptyDataFound", typeof(Boolean));
                            if (!dtChildData.Columns.Contains(headerPrimaryKeyName))
                            {
                                dtChildData.Columns.Add(headerPrimaryKeyName, typeof(String));
                            }

                            if (mainPrimaryId.Trim().Length > 0)
                            {
                                headerPrimaryKeyFound = true;
                            }

                            foreach (DataRow drChild in dtChildData.Rows)
                            {
                                // Every row gets this object's id, overwriting any value the array
                                // item had under the same name; without a header id it gets an
                                // empty string.
                                drChild[headerPrimaryKeyName] = mainPrimaryId;
                                drChild["EmptyDataFound"] = EmptyDatatFound;
                            }

                            dtChildData.AcceptChanges();

                            // to check exists data
                            var returnresultItem = new listJsonDataTable();
                            returnresultItem.jsonData = null;
                            returnresultItem.jsonArrayName = "";

                            // Names are compared exactly, with case. A repeated name appends its
                            // rows to the first table of that name, and the new table is not
                            // listed again.
                            foreach (var itemReturnResult in returnResult)
                            {
                                if (itemReturnResult.jsonArrayName.Equals(objName))
                                {
                                    returnresultItem.jsonData = dtChildData;
                                    itemReturnResult.jsonData.Merge(dtChildData);
                                    break;
                                }
                            }
                            // to add searched data
                            if (returnresultItem.jsonData == null)
                            {
                                returnresultItem.jsonData = dtChildData;
                                returnresultItem.jsonArrayName = item.Key.ToString();
                                returnResult.Add(returnresultItem);
                            }


                        }
                        catch (InvalidCastException ex)
                        {
                            string strError = ex.Message;
                        }
                    }
                }

                // This block runs only while no object so far has had both a non-blank header id
                // and an array. It fills blank ids in the last listed table with this object's id,
                // which is non-blank only when this object had an id but no arrays.
                if (!headerPrimaryKeyFound && returnResult.Count > 0)
                {
                    var dtLastHeader = returnResult[returnResult.Count - 1].jsonData;

                    var drs2 = dtLastHeader.Select(headerPrimaryKeyName + "=''");
                    foreach (var drChild in drs2)
                    {
                        drChild[headerPrimaryKeyName] = mainPrimaryId;
                    }

                    dtLastHeader.AcceptChanges();
                    headerPrimaryKeyFound = false;
                }

            }

            var returnresultIteHeaderm = new listJsonDataTable();
            returnresultIteHeaderm.jsonData = dt;
            returnresultIteHeaderm.jsonArrayName = "Header";
            // Header is always the last entry, after the child tables in the order their names
            // first appeared.
            returnResult.Add(returnresultIteHeaderm);

            return returnResult;

        }

        /// <summary>
        /// Converts one JSON text into a DataTable named tableName, and rethrows any failure with
        /// the normalised JSON appended.
        /// </summary>
        DataTable setJsonToDataTable(string tableName, string jsonString)
        {
            try
            {
                // Spaces after "[" are removed first so that "[ ]" also becomes "[]" and then the
                // placeholder "[{}]". Quoted strings are matched first and put back as they were, so
                // values such as "[ urgent ]" or "[]" keep their text.
                jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=\[) +", "$1");
                // Example: [ ] becomes [] and then [{}]. Only spaces are stripped, so an array
                // holding just a line break is left as it is.
                if (jsonString.Contains("[]"))
                {
                    jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|\[\]", m => m.Groups[1].Success ? m.Value : "[{}]");
                }

                JToken jt = JToken.Parse(jsonString);
                if (jt.Type == JTokenType.Object)
                {
                    // A single object is wrapped in an array before conversion.
                    jt = new JArray(jt);
                }

                DataTable dt = jt.ToObject<DataTable>();
                dt.TableName = tableName;

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + jsonString);
            }
        }
    }

    /// <summary>
    /// Pairs a converted table with the JSON array name it came from; the name Header marks the
    /// whole-payload table.
    /// </summary>
    public class listJsonDataTable
    {
        DataTable _jsonData;
        public DataTable jsonData
        {
            set { _jsonData = value; }
            get { return _jsonData; }
        }
        string _jsonArrayName;
        public string jsonArrayName
        {
            set { _jsonArrayName = value; }
            get { return _jsonArrayName; }
        }
    }

}
