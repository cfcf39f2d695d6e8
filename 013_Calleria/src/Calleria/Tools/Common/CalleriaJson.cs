/*
 * Turns JSON text into DataTables in two ways. DynamicJsonArray takes the first array in the
 * document and keeps each object's plain values as a row, numbered in a LinkID column. It gathers
 * arrays nested one level down into a single second table, whose LinkID points back at the parent
 * row. CalleriaJson returns a "Header" table for the whole document plus one table per array
 * property name, with each sub-table row stamped with its object's primary key value;
 * setJsonToDataTable cleans and converts the text for it. Both rely on Json.NET's DataTable
 * conversion.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;
using System.Web.Script.Serialization;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calleria.Tools.Common
{
    public class DynamicJsonArray
    {
        /// <summary>
        /// Returns the table plus every nested array it skipped, each as its property name and the
        /// live array token, whose Parent chain ToDatatable walks later. Object-valued properties
        /// end up in neither.
        /// </summary>
        private Tuple<DataTable, List<Tuple<String, Object>>> DataTableConvert(String jsonData,
                                                            Int32 LinkIDValue,
                                                            DataTable dtMerge)
        {
            // A top-level array fails this parse and is wrapped under "data"; text that is not
            // JSON at all still throws on the second parse.
            try
            {
                JObject objJsonDataFill = JObject.Parse(jsonData);
            }
            catch (Exception)
            {
                jsonData = "{ \"data\":" + jsonData + "}";
            }

            // Descendants walks in document order, so for {"a":{"b":[...]},"c":[...]} the array
            // under b is the one turned into rows.
            JObject json = JObject.Parse(jsonData);
            // A document that holds no array at all becomes a single row.
            JToken objJson = json.Descendants().Where(d => d is JArray).FirstOrDefault() ?? new JArray(json);

            JArray serializedJson = new JArray();
            List<Tuple<String, Object>> listSubTable = new List<Tuple<String, Object>>();

            // Only object items become rows; an array of plain values such as [1,2] gives none.
            foreach (JObject content in objJson.Children<JObject>())
            {
                JObject serializedContent = new JObject();
                foreach (JProperty prop in content.Properties())
                {
                    if (prop.Value is JValue)
                    {
                        serializedContent.Add(prop.Name, prop.Value);
                    }
                    else if (prop.Value is JArray)
                    {
                        listSubTable.Add(new Tuple<String, Object>(prop.Name, prop.Value));
                    }
                }

                serializedJson.Add(serializedContent);
            }

            DataTable dtResultTable = JsonConvert.DeserializeObject<DataTable>(serializedJson.ToString());

            // LinkID is added after conversion, so a JSON property already named LinkID makes
            // Columns.Add throw DuplicateNameException.
            DataColumn dtc = new DataColumn();
            dtc.ColumnName = "LinkID";
            dtc.DataType = typeof(Int32);
            dtResultTable.Columns.Add(dtc);
            Int32 counter = 0;

            foreach (DataRow dr in dtResultTable.Rows)
            {
                // With three rows, LinkIDValue 0 gives 1, 2, 3; LinkIDValue 2 gives 2 to every
                // row, tying all of them to the parent's row 2.
                if (LinkIDValue > 0)
                {
                    counter = LinkIDValue;
                }
                else
                {
                    counter++;
                }

                dr["LinkID"] = counter;
            }

            // dtMerge takes the new rows and columns, then the fresh table is emptied and refilled
            // from it, so the result holds every row gathered so far across calls; dtMerge itself
            // is changed too.
            if (dtMerge != null)
            {
                dtMerge.Merge(dtResultTable);
                dtResultTable.Clear();
                dtResultTable.Merge(dtMerge);
            }

            return new Tuple<DataTable, List<Tuple<String, Object>>>(dtResultTable, listSubTable);
        }

        /// <summary>
        /// The second table appears only when some row had array properties and holds rows from all
        /// of them, whatever their names; arrays inside those nested rows are not expanded.
        /// </summary>
        public List<DataTable> ToDatatable(String jsonData)
        {
            List<DataTable> lstResultTable = new List<DataTable>();
            Tuple<DataTable, List<Tuple<String, Object>>> td = DataTableConvert(jsonData, 0, null);
            lstResultTable.Add(td.Item1);

            if (td.Item2.Count > 0)
            {
                DataTable dtMerge = null;

                foreach (Tuple<String, Object> subTable in td.Item2)
                {
                    // The array's Parent is its JProperty and that property's Parent is the owning
                    // object; the object's Parent is the array whose items became the first
                    // table's rows.
                    JToken parentObject = ((JToken)subTable.Item2).Parent.Parent;
                    Int32 linkIDValue = parentObject.Parent.Children<JObject>().ToList().IndexOf((JObject)parentObject) + 1;
                    // The link ID is the position, counting from 1, of the parent object that holds
                    // this nested array, which matches that parent's row.
                    String _jsonData = "{ \"data\":" + subTable.Item2.ToString() + "}";
                    Tuple<DataTable, List<Tuple<String, Object>>> _td = DataTableConvert(_jsonData, linkIDValue, dtMerge);

                    dtMerge = _td.Item1;
                }

                lstResultTable.Add(dtMerge);
            }

            return lstResultTable;
        }
    }

    public class CalleriaJson
    {
        /// <summary>
        /// An object at the top level has only properties as children, so it yields just the Header
        /// table. For a top-level array, each array property becomes a table shared by every object
        /// using that name. Header is always last in the list.
        /// </summary>
        public List<listJsonDataTable> JsonToDataTable(String jsonString, String headerPrimaryKeyName)
        {
            DataTable dt = setJsonToDataTable("Header", jsonString);
            List<listJsonDataTable> lstJsonTable = new List<listJsonDataTable>();
            Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JToken.Parse(jsonString);
            Boolean isPrimaryValue = false;

            foreach (JObject node in token.Children<JObject>())
            {
                String primaryValue = "";
                var jss1 = new JavaScriptSerializer();
                var dict1 = jss1.Deserialize<Dictionary<String, dynamic>>(node.ToString());
                isPrimaryValue = false;

                foreach (var keyItem in dict1)
                {
                    if (keyItem.Value != null)
                    {
                        // Matching ignores case and outer spaces, so " OrderId " matches
                        // "orderid"; with several matches the last wins, a null value leaves the
                        // key blank, and a null headerPrimaryKeyName throws here.
                        if (headerPrimaryKeyName.ToLower().Trim().Equals(keyItem.Key.ToLower().Trim()))
                        {
                            primaryValue = keyItem.Value.ToString();
                        }
                    }
                }

                foreach (var item1 in dict1)
                {
                    String itemKey = item1.Key.ToString();
                    ArrayList _subList = null;

                    if(item1.Value != null)
                    {
                        // A value that is not an array fails the ArrayList cast (a dynamic cast, so
                        // it throws RuntimeBinderException); that error is caught and the property
                        // is skipped. Any other failure reaches the caller.
                        try
                        {
                            _subList = (ArrayList)dict1[itemKey];

                            JavaScriptSerializer jserializer = new JavaScriptSerializer();
                            var jsonString1 = jserializer.Serialize(_subList);
                            DataTable subDataTable = setJsonToDataTable(item1.Key.ToString(), jsonString1.ToString());

                            // An empty array was rewritten to [{}], which yields no columns, so
                            // EmptyDataFound marks it; "Lines": [] gives one row with the flag
                            // true and the key set.
                            Boolean isEmptyDataFound = (subDataTable.Columns.Count.Equals(0) ? true : false);
                            subDataTable.Columns.Add("EmptyDataFound", typeof(Boolean));
                            if (!subDataTable.Columns.Contains(headerPrimaryKeyName))
                            {
                                subDataTable.Columns.Add(headerPrimaryKeyName, typeof(String));
                            }

                            // The primary value is read before the arrays, so it is stamped
                            // wherever the key property appears in the object.
                            if (primaryValue.Trim().Length > 0)
                            {
                                isPrimaryValue = true;
                            }

                            foreach (DataRow dr in subDataTable.Rows)
                            {
                                dr[headerPrimaryKeyName] = primaryValue;
                                dr["EmptyDataFound"] = isEmptyDataFound;
                            }

                            subDataTable.AcceptChanges();

                            listJsonDataTable js1 = new listJsonDataTable();
                            js1.jsonData = null;
                            js1.jsonArrayName = "";

                            // Names compare case-sensitively, so "Lines" and "lines" get separate
                            // tables. On a match, the rows and any new columns merge into the
                            // existing table, and js1.jsonData is set only to record the match.
                            foreach (listJsonDataTable li1 in lstJsonTable)
                            {
                                if (li1.jsonArrayName.Equals(itemKey))
                                {
                                    js1.jsonData = subDataTable;
                                    li1.jsonData.Merge(subDataTable);
                                    break;
                                }
                            }

                            if (js1.jsonData == null)
                            {
                                js1.jsonData = subDataTable;
                                js1.jsonArrayName = item1.Key.ToString();
                                lstJsonTable.Add(js1);
                            }
                        }
                        catch(Microsoft.CSharp.RuntimeBinder.RuntimeBinderException ex1)
                        {
                            String errMsg = ex1.Message;
                        }
                    }
                }

                // isPrimaryValue is reset for each object, so this backfill runs for any object
                // without a key value.
                if (!isPrimaryValue)
                {
                    if (lstJsonTable.Count > 0)
                    {
                        // Only the most recently added table is searched, and the key name goes
                        // into the filter expression as written.
                        DataTable dt1 = lstJsonTable[lstJsonTable.Count - 1].jsonData;
                        DataRow[] drTemp = dt1.Select(headerPrimaryKeyName + "=''");

                        foreach (DataRow dr1 in drTemp)
                        {
                            dr1[headerPrimaryKeyName] = primaryValue;
                        }

                        dt1.AcceptChanges();
                        isPrimaryValue = false;
                    }
                }
            }
            
            listJsonDataTable js = new listJsonDataTable();
            js.jsonData = dt;
            js.jsonArrayName = "Header";

            lstJsonTable.Add(js);
            return lstJsonTable;
        }

        /// <summary>
        /// Accepts an array or a single object; any failure is rethrown as a plain Exception whose
        /// message ends with the cleaned JSON text.
        /// </summary>
        private DataTable setJsonToDataTable(String tableName, String jsonString)
        {
            try
            {
                // Spaces after "[" are removed so the "[]" check below also catches "[ ]". Quoted
                // strings are matched first and put back as they were, so values keep their text.
                jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=\[) +", "$1");

                if (jsonString.Contains("[]"))
                {
                    // Only space characters were removed, so a line break inside brackets keeps
                    // the array as it is. {"a":[ ],"b":"x[]"} becomes {"a":[],"b":"x[]"} and then
                    // {"a":[{}],"b":"x[]"}.
                    jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|\[\]", m => m.Groups[1].Success ? m.Value : "[{}]");
                }

                JToken token = JToken.Parse(jsonString);

                if (token.Type == JTokenType.Object)
                {
                    // An object is wrapped in an array, so it becomes a single row.
                    token = new JArray(token);
                }

                DataTable table = token.ToObject<DataTable>();
                table.TableName = tableName;

                return table;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + Environment.NewLine + jsonString);
            }
        }
    }

    /// <summary>
    /// Pairs a table with its source name: an array property name, or "Header" for the whole
    /// document.
    /// </summary>
    public class listJsonDataTable
    {
        public DataTable jsonData { get; set; }
        public String jsonArrayName { get; set; }
    }
}
