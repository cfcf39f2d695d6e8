/*
 * Converts between DataTable objects and XML or JSON text for the data-sync code. XML goes through
 * DataSet.ReadXml and DataTable.WriteXml. JSON is read in one of two ways: by splitting the text
 * by hand on brackets, braces and commas, or through Json.NET after the text is shaped into an
 * array of objects, with a per-object retry when the whole-array parse gives nothing. JSON is
 * written through Json.NET with optional string replacements, or by building each row by hand as
 * string values. The methods share no state, and each works only on its arguments.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Calleria.Tools;
using Calleria.Tools.Common.JSON;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Calleria.DataSync
{
    static class Convertion
    {
        #region XML_To_Datatable
        /// <summary>
        /// Writes a copy of the table to XML text through a memory stream. Working on a copy means
        /// the default name below never renames the caller's table.
        /// </summary>
        public static String DatatableToXML(DataTable dt)
        {
            DataTable tbl = dt.Copy();
            // DataTable.WriteXml throws when the table has no name, so a null or empty name
            // becomes xmlData.
            if (tbl.TableName == null) { tbl.TableName = "xmlData"; }
            if (tbl.TableName.Equals("")) { tbl.TableName = "xmlData"; }
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The true argument also writes descendant tables reached through the table's
            // relations.
            tbl.WriteXml(ms, true);
            // WriteXml leaves the stream positioned at its end, so it is rewound here; otherwise
            // ReadToEnd would return an empty string.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            System.IO.StreamReader sr = new System.IO.StreamReader(ms);
            // Despite its name, this variable holds the XML text.
            String json = sr.ReadToEnd();
            return json;
        }

        /// <summary>
        /// Returns only the first table that DataSet inference finds in the file. If the file
        /// yields no table, Tables[0] throws.
        /// </summary>
        public static DataTable XMLFileToDataTable(string xmlFilePath)
        {
            DataSet dsSource = new DataSet();
            dsSource.ReadXml(xmlFilePath);
            return (dsSource.Tables[0]);
        }

        /// <summary>
        /// Parses XML text into a table. If the first parse infers no table, it tries again with
        /// the body wrapped in a new &lt;data&gt; root, so that the original top element sits
        /// inside a root and can be inferred as a table.
        /// </summary>
        public static DataTable XMLDataToDataTable(string xmlData)
        {
            StringReader sr = new StringReader(xmlData);
            DataSet dsSource = new DataSet();

            dsSource.ReadXml(sr);

            if (dsSource.Tables.Count.Equals(0))
            {
                // xml_ns keeps the XML declaration line so that it can stay in front of the new
                // root element.
                string xml_ns = "";
                string removeFirstTag = "";

                StringReader xs = new StringReader(xmlData);
                string line = "";

                while ((line = xs.ReadLine()) != null)
                {
                    // Only the first line that mentions both version and encoding is taken as the
                    // declaration. Every other line is trimmed and joined with no separator, so
                    // text content that spans lines is joined without a space.
                    if (xml_ns.Trim().Equals("") && line.ToLower().Contains("version") && line.ToLower().Contains("encoding"))
                    {
                        xml_ns = line;
                        continue;
                    }

                    removeFirstTag += line.Trim();
                }

                // Example: a declaration line, then "<row>" and "<a>1</a></row>" on separate
                // lines, become the declaration, a newline and "<data><row><a>1</a></row></data>".
                // With no declaration found, the text starts with a bare newline.
                removeFirstTag = xml_ns + Environment.NewLine + "<data>" + removeFirstTag + "</data>";

                sr = new StringReader(removeFirstTag);
                dsSource = new DataSet();
                dsSource.ReadXml(sr);
            }

            // If the second parse also infers no table, this index throws.
            return (dsSource.Tables[0]);
        }

        #endregion

        #region JSON_To_Datatable

        /// <summary>
        /// Parses a flat JSON array of objects by splitting strings rather than with a JSON parser.
        /// Every value is stored as a string, or as DBNull for null. Input that trims to exactly
        /// "[]" returns null.
        /// </summary>
        public static System.Data.DataTable nRowsJSONToDataTable(string jsonString)
        {
            if (jsonString.Trim().Equals("[]"))
            {
                return null;
            }
            else
            {
                System.Data.DataTable dt = new System.Data.DataTable();

                // jsonParts[1] is the text between the first and the second "[", and nothing after
                // a second "[" is read.
                string[] jsonParts = jsonString.Split('[');

                // All "]" characters are removed, and rows are split on the exact sequence "},{".
                // Example: [{"a":"1"},{"a":"2"}] gives the pieces {"a":"1" and "a":"2"}.
                string[] rows = System.Text.RegularExpressions.Regex.Split(jsonParts[1].Replace("]", ""), "},{");

                bool columnsAdded = false;

                foreach (var row in rows)
                {
                    // Braces are removed anywhere in the row, including inside values.
                    string newRow = row.Replace("{", "");
                    newRow = newRow.Replace("}", "");

                    // These three replacements tighten the spacing around a comma between a
                    // closing quote and an opening quote, so the split below finds a comma
                    // directly followed by a quote.
                    newRow = newRow.Replace("\" , \"", "\",\"");
                    newRow = newRow.Replace("\" ,\"", "\",\"");
                    newRow = newRow.Replace("\", \"", "\",\"");

                    // Fields are split where a comma is followed by a quote. A comma inside a
                    // value that is not followed by a quote stays part of the value.
                    string[] columns = System.Text.RegularExpressions.Regex.Split(newRow, ",\"");

                    List<Object> dataRow = new List<object>();

                    foreach (var col in columns)
                    {
                        if (col.Trim().Length > 0)
                        {
                            // The field is split on every colon, so a value that holds colons
                            // produces more than two parts and is rejoined below.
                            string[] keyValue = System.Text.RegularExpressions.Regex.Split(col, ":");
                            if (keyValue.Length > 0)
                            {
                                string _columnName = keyValue[0].Replace("\"", "").Trim();
                                // Quotes are removed here. In a two-part field backslashes are
                                // kept, while the rejoin below removes them as well.
                                string _value = keyValue[1].Replace("\"", "").Trim();

                                // Example: "t":"10:30" splits into t, "10 and 30", which are
                                // rejoined as 10:30.
                                if (keyValue.Length > 2)
                                {
                                    _value = "";
                                    for (int i = 1; i < keyValue.Length; i++)
                                    {
                                        if (_value.Length > 0) { _value += ":"; }

                                        _value += keyValue[i].Replace("\"", "").Replace("\\", "");
                                    }
                                }

                                // The text null in any letter case, quoted or not, becomes DBNull,
                                // because the quotes are already gone at this point.
                                if (_value.ToLower().Equals("null"))
                                {
                                    dataRow.Add(System.DBNull.Value);
                                }
                                else
                                {
                                    dataRow.Add(_value);
                                }

                                // Columns are taken from the first row only. Later rows are
                                // matched to those columns by position, not by key name, so every
                                // row needs its fields in the same order.
                                if (!columnsAdded)
                                {
                                    try
                                    {
                                        if (!dt.Columns.Contains(_columnName))
                                        {
                                            dt.Columns.Add(_columnName);
                                        }
                                    }
                                    catch (Exception)
                                    {

                                        // Rethrows with the raw field text; the original exception
                                        // is not attached.
                                        throw new System.Exception( string.Format( "Error Parsing Column Name : {0}",col));
                                    }
                                    
                                }
                            }
                        }
                    }

                    // This flag is set after the first row even when that row produced no fields,
                    // which leaves the table with no columns.
                    columnsAdded = true;

                    dt.Rows.Add(dataRow.ToArray());
                }

                return dt;
            }
        }

        /// <summary>
        /// Parses JSON into a table with Json.NET. The text is first compacted and wrapped into an
        /// array if it is a lone object. If parsing the whole array fails or gives no rows, each
        /// object is parsed on its own and the results are merged. Input that trims to "[]" returns
        /// null, and an exception from the fallback is rethrown wrapped.
        /// </summary>
        public static System.Data.DataTable nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(string jsonString)
        {
            System.Data.DataTable dt = null;

            try
            {
                if (jsonString.Trim().Equals("[]"))
                {
                    return dt;
                }
                else
                {
                    jsonString = jsonString.Trim();

                    // Drops line breaks and tabs, then removes runs of spaces after "[", "{" or ","
                    // and before "]" or "}", but only outside quoted strings (group 1 puts each
                    // string back as it was), so values such as "12, Main Road" keep their text.
                    jsonString = jsonString.Replace(Environment.NewLine, "");
                    jsonString = jsonString.Replace("\n", "");
                    jsonString = jsonString.Replace("\r", "");
                    jsonString = jsonString.Replace("\t", "");

                    jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=[\[{,]) +| +(?=[\]}])", "$1");


                    // A lone object is turned into an array because DeserializeObject<DataTable>
                    // reads an array of objects. The start and the end are checked separately, so
                    // a "]" is added after a trailing "}" even when the text already began with
                    // "[".
                    if (jsonString.Substring(0, 1).Equals("{"))
                    {
                        jsonString = "[" + jsonString;
                    }

                    // Example: {"a":1} gets "[" added above and "]" added here, giving [{"a":1}].
                    int _lenth = jsonString.Length;
                    if (jsonString.Substring(_lenth - 1, 1).Equals("}"))
                    {
                        jsonString = jsonString + "]";
                    }

                    DataTable temp = null;

                    try
                    {
                        temp = JsonConvert.DeserializeObject<DataTable>(jsonString);

                        // dt is still null at this point, so the clone supplies the columns and
                        // Merge adds the rows.
                        if (dt == null)
                        {
                            dt = temp.Clone();
                        }
                        dt.Merge(temp);

                        // A parse that yields no rows counts as a failure. Clearing temp sends
                        // control into the per-object fallback below.
                        if (dt.Rows.Count.Equals(0) && jsonString.Length > 0)
                        {
                            temp = null;
                            dt = null;
                        }

                    }
                    catch (Exception _ex)
                    {
                        // A parse error is swallowed here. It leaves temp null, and that selects
                        // the fallback below.
                        Exception ex = _ex;
                    }

                    if (temp == null)
                    {
                        // The text is split on the exact "},{" left between objects by the
                        // compaction above. Each piece becomes a one-object array parsed on its
                        // own, and Merge adds any column missing from earlier pieces.
                        string[] rows = System.Text.RegularExpressions.Regex.Split(jsonString, "},{");
                        foreach (string row in rows)
                        {
                            string rowString = row.Trim();

                            // Example: [{"a":1},{"a":2}] splits into [{"a":1 and "a":2}]. The
                            // first piece gets "}]" appended and the second gets "[{" put in
                            // front.
                            if (!rowString.Substring(0, 2).Equals("[{"))
                            {
                                rowString = "[{" + rowString.Trim();
                            }

                            int lenth = rowString.Trim().Length;
                            rowString = rowString + (rowString.Trim().Substring(lenth - 2, 2).Equals("}]") ? "" : "}]");

                            // Unlike the first attempt, an error here is not swallowed; it reaches
                            // the outer catch.
                            temp = JsonConvert.DeserializeObject<DataTable>(rowString);

                            if (dt == null)
                            {
                                dt = temp.Clone();
                            }
                            dt.Merge(temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception carries the text built by ExceptionTrace.Trace; the original
                // exception is not attached as the inner exception.
                throw new Exception ( Calleria.Tools.Common.ExceptionTrace.Trace( ex));
            }

            return dt;
        }

        /// <summary>
        /// Joins the input's lines, each trimmed, makes sure the result is bracketed as an array,
        /// and lets Json.NET turn the parsed token into a DataTable.
        /// </summary>
        public static System.Data.DataTable jsonToDataTable(string jsonData)
        {
            string cleanedJsonData = "";
            string str = "";

            StringReader SR = new StringReader(jsonData);

            while ((str = SR.ReadLine()) != null)
            {
                cleanedJsonData = cleanedJsonData + str.Trim();
            }

            // The untrimmed input is used again only when every line trims to nothing.
            if (cleanedJsonData.Equals(""))
            {
                cleanedJsonData = jsonData;
            }

            // Example: {"a":1} becomes [{"a":1}]. Text that already starts with "[" and ends with
            // "]" is left unchanged.
            if (!cleanedJsonData.Trim().Substring(0, 1).Equals("["))
            {
                cleanedJsonData = "[" + cleanedJsonData;
            }

            if (!cleanedJsonData.Trim().Substring(cleanedJsonData.Trim().Length - 1, 1).Equals("]"))
            {
                cleanedJsonData = cleanedJsonData + "]";
            }

            var root = JToken.Parse(cleanedJsonData);

            if (root.Type == JTokenType.Object)
            {
                root = new JArray(root.First);
            }

            DataTable dt = root.ToObject<DataTable>();
            return dt;
        }

        /// <summary>
        /// Returns the JSON text of the property named tagName on the root object. The input comes
        /// back unchanged when tagName is blank or the lookup fails. Parsing runs outside the try,
        /// so invalid JSON still throws when a tag is given.
        /// </summary>
        public static string getJsonDataAfterTagName(string jsonData, string tagName)
        {
            string tagJsonData = jsonData;

            if (tagName.Trim().Length > 0)
            {
                var root = JToken.Parse(jsonData);
                try
                {
                    // A missing property gives null, and calling ToString on it throws. A root
                    // that is not an object makes the indexer throw. The empty catch turns either
                    // case into returning the whole input.
                    tagJsonData = root[tagName].ToString();
                }
                catch
                {

                }
            }

            return tagJsonData;
        }

        /// <summary>
        /// Serialises the table with Json.NET, then deletes every occurrence of each
        /// comma-separated entry from the whole text, including keys and punctuation. Example:
        /// "#,~" removes every # and ~. A null list counts as empty.
        /// </summary>
        public static string DataTableToJsonWithJsonNet(DataTable table, string removeSpecialChrectorInGeneraterData)
        {
            string JsonString = string.Empty;
            JsonString = JsonConvert.SerializeObject(table);

            if (removeSpecialChrectorInGeneraterData == null) { removeSpecialChrectorInGeneraterData = ""; }

            if (removeSpecialChrectorInGeneraterData.Trim().Length > 0)
            {
                string[] replaceSpecialChractor = removeSpecialChrectorInGeneraterData.Split(',');
                foreach (string chractor in replaceSpecialChractor)
                {
                    if (chractor.Trim().Length > 0)
                    {
                        // An entry is checked for being blank after trimming but is used
                        // untrimmed, so " #" removes only a space directly followed by #.
                        JsonString = JsonString.Replace(chractor, "");
                    }
                }
            }

            return JsonString;
        }

        /// <summary>
        /// Serialises the table with Json.NET, then applies "from,to" replacement pairs. Each
        /// entry's first two comma-separated parts are the old text and the new text, and an entry
        /// with no comma makes the [1] index throw.
        /// </summary>
        public static string DataTableToJsonWithJsonNet(DataTable table, List<string> replaceSpecialChrectorInGeneraterData)
        {
            string JsonString = string.Empty;
            JsonString = JsonConvert.SerializeObject(table);

            // An empty table serialises to "[]" and is returned without change.
            if (!JsonString.Equals("[]"))
            {
                // Every "[{" and "}]" is swapped for a marker string, so the replacements cannot
                // change them, and is restored afterwards.
                JsonString = JsonString.Replace("[{", "Æô");
                JsonString = JsonString.Replace("}]", "ôÆ");

                if (replaceSpecialChrectorInGeneraterData != null)
                {
                    foreach (string chractor in replaceSpecialChrectorInGeneraterData)
                    {
                        if (chractor.Trim().Length > 0)
                        {
                            string fromValue = chractor.Split(',')[0];
                            string toValue = chractor.Split(',')[1];
                            JsonString = JsonString.Replace(fromValue, toValue);
                        }
                    }
                }

                JsonString = JsonString.Replace("Æô", "[{");
                JsonString = JsonString.Replace("ôÆ", "}]");

                // If a replacement still changed the first or last two characters, those
                // characters are overwritten with "[{" or "}]".
                string firstChar = JsonString.Trim().Substring(0, 2);
                if (!firstChar.Equals("[{")) { JsonString = JsonString.Trim().Substring(2, JsonString.Length - 2); JsonString = "[{" + JsonString.Trim(); }

                string lastChar = JsonString.Trim().Substring(JsonString.Trim().Length - 2, 2);
                if (!lastChar.Equals("}]")) { JsonString = JsonString.Trim().Substring(0, JsonString.Length - 2); JsonString = JsonString.Trim() + "}]"; }
            }
            return JsonString;
        }

        /// <summary>
        /// Builds JSON by hand. Each row becomes an object whose values are the quoted ToString
        /// text of each column, inserted as-is. The columns are the given list or, when it is null,
        /// every table column in order. Example: a=1 and b=DBNull give {"a":"1","b":""}; an empty
        /// table gives "[]".
        /// </summary>
        public static string DataTableToJson(DataTable table, List<string> SpecifiedColumnsList)
        {
            List<string> columnsList = SpecifiedColumnsList == null ? table.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList() : SpecifiedColumnsList;

            List<string> JsonString = new List<string>();

            foreach (DataRow row in table.Rows)
            {
                string JsonStringRow = "";
                foreach (string headerColumn in columnsList)
                {
                    JsonStringRow = JsonStringRow + ((JsonStringRow.Trim().Length > 0) ? "," : "") + "\"" + headerColumn + "\":\"" + row[headerColumn].ToString() + "\"";
                }
                JsonString.Add("{" + JsonStringRow + "}");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("[" + string.Join(",", JsonString) + "]");

            string out_Text = sb.ToString();

            return out_Text;
        }

        /// <summary>
        /// Returns the distinct rows over the named columns. When a filter is given, the rows are
        /// first narrowed with a DataTable.Select expression. The column names are not trimmed, so
        /// "a, b" looks for a column named " b".
        /// </summary>
        public static DataTable getSelectedColumnFromDataTable(DataTable sourceDataTable, string specifiedColumnList, string filterColumnWithValue)
        {
            DataTable selectedColDt = new DataTable();
            string[] loginInfoColumns = specifiedColumnList.Split(',');

            if (filterColumnWithValue.Length > 0)
            {
                // CopyToDataTable throws when the filter matches no rows.
                DataTable demoMsgUserCodesTable = sourceDataTable.Select(filterColumnWithValue).CopyToDataTable();
                selectedColDt = demoMsgUserCodesTable.DefaultView.ToTable(true, loginInfoColumns);
            }
            else
            {
                selectedColDt = sourceDataTable.DefaultView.ToTable(true, loginInfoColumns);
            }

            return selectedColDt;
        }

        /// <summary>
        /// Copies the row into a one-row clone of its table, so Json.NET writes it as a one-element
        /// array. It then removes each comma-separated entry as the string overload above does,
        /// except that the list must not be null here.
        /// </summary>
        public static string DataRowToJsonWithJsonNet(DataRow datarow, string removeSpecialChrectorInGeneraterData)
        {
            string JsonString = string.Empty;

            DataTable dt = new DataTable();
            dt = datarow.Table.Clone();
            DataRow dr = dt.NewRow();
            dr.ItemArray = datarow.ItemArray;
            dt.Rows.Add(dr);

            JsonString = JsonConvert.SerializeObject(dt);

            string[] replaceSpecialChractor = removeSpecialChrectorInGeneraterData.Split(',');
            foreach (string chractor in replaceSpecialChractor)
            {
                if (chractor.Trim().Length > 0)
                {
                    JsonString = JsonString.Replace(chractor, "");
                }
            }

            return JsonString;
        }

        /// <summary>
        /// Returns the index of the first table whose lower-cased name equals the argument, or -1.
        /// The argument is compared as given, so the caller passes it already lower-cased. Index 0,
        /// the header table, is searched too.
        /// </summary>
        private static int getDataTableDetailListGroupName(List<System.Data.DataTable> lsDataTable, string detailListGroupName)
        {
            int dtNo = -1;

            for (int i = 0; i < lsDataTable.Count; i++)
            {
                if (lsDataTable[i].TableName.ToLower().Equals(detailListGroupName))
                {
                    dtNo = i;
                    break;
                }
            }

            return dtNo;
        }

        /// <summary>
        /// Turns a JSON array of header objects into the tables named in tableName. The first table
        /// gets one row per object, with every property as a string column. A property whose name
        /// matches a table name, ignoring case, is read as an array of objects whose rows go into
        /// that table. Each of those rows gets the header's key value under headerPrimaryKeyName.
        /// </summary>
        public static List<System.Data.DataTable> jsonToDataTable(string jsonData, string headerPrimaryKeyName, List<string> detailListGroupName, List<string> tableName)
        {
            List<System.Data.DataTable> lsDataTable = new List<System.Data.DataTable>();

            // Tables follow the order of tableName, and index 0 is the header table, so the list
            // needs at least one name.
            for (int i = 0; i < tableName.Count; i++)
            {
                DataTable _dt = new DataTable();
                _dt.TableName = tableName[i].ToString();
                lsDataTable.Add(_dt);
            }

            string headerPrimaryKeyValue = "";

            var root = JToken.Parse(jsonData);

            // Only object children are visited. A root that is itself one object has no object
            // children and gives no rows.
            foreach (JObject rootOb in root.Children<JObject>())
            {
                // JavaScriptSerializer turns nested arrays into ArrayList and nested objects into
                // Dictionary<string, object>, and the casts below rely on that.
                System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
                var dict = ser.Deserialize<Dictionary<string, object>>(rootOb.ToString());

                // Header columns come from the first object's keys. A later object with a key not
                // seen there makes the assignment below throw.
                if (lsDataTable[0].Columns.Count.Equals(0))
                {
                    foreach (string _key in dict.Keys)
                    {
                        lsDataTable[0].Columns.Add(_key, typeof(string));
                    }
                }

                System.Data.DataRow newRow = lsDataTable[0].NewRow();

                foreach (var element in dict)
                {
                    // Every property, detail arrays included, is also written to the header row.
                    newRow[element.Key] = element.Value;

                    // Properties are visited in order. Detail arrays read before the key property
                    // are stamped with the previous object's key value, or with an empty string
                    // for the first object.
                    if (headerPrimaryKeyName.ToLower().Trim().Equals(element.Key.ToLower().Trim()))
                    {
                        headerPrimaryKeyValue = element.Value.ToString();
                    }

                    int dtNo = getDataTableDetailListGroupName(lsDataTable, element.Key.ToLower());

                    if (dtNo > -1)
                    {
                        // The matched property must be a JSON array; any other value makes this
                        // cast throw.
                        ArrayList dictLine = (ArrayList)dict[element.Key];

                        for (int j = 0; j < dictLine.Count; j++)
                        {
                            Dictionary<string, object> _rowDict = new Dictionary<string, object>();
                            _rowDict = dictLine[j] as Dictionary<string, object>;

                            // Detail columns come from the first element of the first array seen
                            // for this table, with the key column placed first.
                            if (lsDataTable[dtNo].Columns.Count.Equals(0))
                            {
                                if (headerPrimaryKeyName.Trim().Length > 0 && !lsDataTable[dtNo].Columns.Contains(headerPrimaryKeyName))
                                {
                                    lsDataTable[dtNo].Columns.Add(headerPrimaryKeyName, typeof(string));
                                }
                                foreach (string _key in _rowDict.Keys)
                                {
                                    if (!lsDataTable[dtNo].Columns.Contains(_key))
                                    {
                                        lsDataTable[dtNo].Columns.Add(_key, typeof(string));
                                    }
                                }
                            }

                            DataRow newRowLine = lsDataTable[dtNo].NewRow();
                            if (headerPrimaryKeyName.Trim().Length > 0)
                            {
                                // Example: {"id":"7","lines":[{"q":1},{"q":2}]} with key id and
                                // tableName hdr, lines gives one hdr row with id 7, and two lines
                                // rows, both with id 7 and with q 1 and q 2.
                                newRowLine[headerPrimaryKeyName] = headerPrimaryKeyValue;
                            }

                            foreach (KeyValuePair<string, object> pair in _rowDict)
                            {
                                newRowLine[pair.Key] = pair.Value;
                            }

                            lsDataTable[dtNo].Rows.Add(newRowLine);
                        }
                    }
                }

                lsDataTable[0].Rows.Add(newRow);
            }

            return lsDataTable;
        }

        #endregion
    }
}
