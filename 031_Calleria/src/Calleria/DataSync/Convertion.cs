/*
 * Static helpers move tabular data between DataTable and XML or JSON text. XML goes out through
 * DataTable.WriteXml and comes back through DataSet.ReadXml. JSON is read in three ways: by
 * splitting the text by hand on brackets, braces, commas and colons; through Json.NET; or through
 * JavaScriptSerializer when one JSON array must fill a main table plus detail tables. JSON is
 * written through Json.NET or by plain string building, and several writers let the caller strip
 * or replace substrings in the finished text. The methods keep no shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    internal static class Convertion
    {
        /// <summary>
        /// Returns the table as XML text; the copy is named 'xmlData' when it has no name, because
        /// WriteXml needs a table name.
        /// </summary>
        public static string DatatableToXML(DataTable dt)
        {
            DataTable xmlDataTable = dt.Copy();
            if (xmlDataTable.TableName == null)
            {
                xmlDataTable.TableName = "xmlData";
            }
            if (xmlDataTable.TableName.Equals(""))
            {
                xmlDataTable.TableName = "xmlData";
            }
            MemoryStream memXmlStream = new MemoryStream();
            // The true argument tells WriteXml to include related child tables; the stream is then
            // rewound so the reader starts from the beginning.
            xmlDataTable.WriteXml(memXmlStream, true);
            memXmlStream.Seek(0, SeekOrigin.Begin);
            StreamReader stream = new StreamReader(memXmlStream);
            string xmlData = stream.ReadToEnd();
            return xmlData;
        }
        /// <summary>
        /// Returns the first table that the file's XML produces; a file that yields no table makes
        /// Tables[0] throw.
        /// </summary>
        public static DataTable XMLFileToDataTable(string xmlFilePath)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(xmlFilePath);
            return ds.Tables[0];
        }
        public static DataTable XMLDataToDataTable(string xmlData)
        {
            StringReader xmlStringReader = new StringReader(xmlData);
            DataSet ds = new DataSet();
            ds.ReadXml(xmlStringReader);
            // When the first read yields no table, the text is rebuilt one level deeper. The first
            // line holding both 'version' and 'encoding' (in any case) is kept as the declaration,
            // every other line is trimmed and joined with no separator, and the result is wrapped
            // in <data>. For example, '<row><a>1</a></row>' becomes
            // '<data><row><a>1</a></row></data>', so the old root is now a child element.
            if (ds.Tables.Count.Equals(0))
            {
                string xmlRootNode = "";
                string userData = "";
                StringReader sr = new StringReader(xmlData);
                while (true)
                {
                    string line = sr.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    else
                    {
                        if (xmlRootNode.Trim().Equals("") &&
                            line.ToLower().Contains("version") &&
                            line.ToLower().Contains("encoding"))
                        {
                            xmlRootNode = line;
                        }
                        else
                        {
                            userData += line.Trim();
                        }
                    }
                }
                xmlData = xmlRootNode + Environment.NewLine + "<data>" + userData + "</data>";
                xmlStringReader = new StringReader(xmlData);
                ds = new DataSet();
                ds.ReadXml(xmlStringReader);
            }
            // If the second read also yields no table, Tables[0] throws.
            return ds.Tables[0];
        }
        /// <summary>
        /// Parses a JSON array of flat objects by splitting the text rather than with a JSON
        /// parser; every column is a string column, and the text '[]' gives null.
        /// </summary>
        public static DataTable nRowsJSONToDataTable(string jsonString)
        {
            if (jsonString.Trim().Equals("[]"))
            {
                return null;
            }
            DataTable dt = new DataTable();
            char ch = '[';
            // Arrays[1] is the text between the first and second '['; every ']' is dropped and
            // '},{' marks the record borders. For example, [{"a":"1","b":null}] gives the single
            // record {"a":"1","b":null}.
            var Arrays = jsonString.Split(ch);
            string[] result = System.Text.RegularExpressions.Regex.Split(
                Arrays[1].Replace("]", ""),
                "},{"
                );

            bool isHeader = false;
            foreach (var item in result)
            {
                // Braces are removed and spaces around '","' are closed up, so that splitting on
                // ',"' yields one name:value pair each; the example record becomes "a":"1" and
                // b":null.
                string str = item.Replace("{", "");
                str = str.Replace("}", "");
                str = str.Replace("\" , \"", "\",\"");
                str = str.Replace("\" ,\"", "\",\"");
                str = str.Replace("\", \"", "\",\"");
                var Arrays2 = System.Text.RegularExpressions.Regex.Split(str, ",\"");

                System.Collections.Generic.List<object> lst = new System.Collections.Generic.List<object>();
                foreach (var color in Arrays2)
                {
                    if (color.Trim().Length > 0)
                    {
                        var Arrays3 = System.Text.RegularExpressions.Regex.Split(color, ":");
                        if (Arrays3.Length > 0)
                        {
                            string columnname = Arrays3[0].Replace("\"", "").Trim();
                            string columndata = Arrays3[1].Replace("\"", "").Trim();
                            // A value that itself contains colons splits into more parts, which
                            // are joined back with ':' and stripped of quotes and backslashes; for
                            // example, "t":"10:30" splits into "t", "10 and 30" and yields 10:30.
                            if (Arrays3.Length > 2)
                            {
                                columndata = "";
                                for (int i = 1; i < Arrays3.Length; i++)
                                {
                                    if (columndata.Length > 0)
                                    {
                                        columndata += ":";
                                    }
                                    columndata += Arrays3[i].Replace("\"", "").Replace(@"\", "");
                                }
                            }
                            // The word null in any case becomes DBNull, so in the example b is
                            // stored as DBNull.
                            if (columndata.ToLower().Equals("null"))
                            {
                                lst.Add(System.DBNull.Value);
                            }
                            else
                            {
                                lst.Add(columndata);
                            }
                            // Columns come only from the first record, and values are added by
                            // position, so every later record needs the same keys in the same
                            // order.
                            if (!isHeader)
                            {
                                try
                                {
                                    if (!dt.Columns.Contains(columnname))
                                    {
                                        dt.Columns.Add(columnname);
                                    }
                                }
                                catch (Exception)
                                {
                                    throw new Exception(string.Format("Error Parsing Column Name : {0}", color));
                                }
                            }
                        }
                    }
                }
                isHeader = true;
                dt.Rows.Add(lst.ToArray());
            }
            return dt;
        }

        /// <summary>
        /// Does the same job as nRowsJSONToDataTable but through Json.NET's DataTable conversion.
        /// The whole text is tried first; if that throws or yields no rows, each record is
        /// converted on its own and merged. Returns null for '[]'.
        /// </summary>
        public static DataTable nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(string jsonString)
        {
            DataTable dtjsondata = null;
            try
            {
                if (jsonString.Trim().Equals("[]"))
                {
                    return dtjsondata;
                }
                jsonString = jsonString.Trim();
                jsonString = jsonString.Replace(Environment.NewLine, "");
                jsonString = jsonString.Replace("\n", "");
                jsonString = jsonString.Replace("\r", "");
                jsonString = jsonString.Replace("\t", "");
                // Spaces next to brackets, braces and commas are removed so the "},{" split below
                // finds the record borders. Quoted strings are matched first and put back as they
                // were (group 1), so string values keep those spaces.
                jsonString = System.Text.RegularExpressions.Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=[\[{,]) +| +(?=[\]}])", "$1");
                // A single object becomes a one-element array once the missing outer brackets are
                // added, so {"a":1} becomes [{"a":1}].
                if (jsonString.Substring(0, 1).Equals("{"))
                {
                    jsonString = "[" + jsonString;
                }
                int len = jsonString.Length;
                if (jsonString.Substring(len - 1, 1).Equals("}"))
                {
                    jsonString = jsonString + "]";
                }
                DataTable dtdummy = null;
                try
                {
                    dtdummy = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(jsonString);
                    if (dtjsondata == null)
                    {
                        // The result starts as a schema copy of the first converted table, and
                        // rows are merged into it.
                        dtjsondata = dtdummy.Clone();
                    }
                    dtjsondata.Merge(dtdummy);
                    // Zero rows from non-empty text counts as a failure: both tables are cleared
                    // so that the per-record path below runs.
                    if (dtjsondata.Rows.Count.Equals(0) &&
                        jsonString.Length > 0)
                    {
                        dtdummy = null;
                        dtjsondata = null;
                    }
                }
                catch (Exception)
                {
                }
                // dtdummy is null here if the whole-text conversion threw or was cleared above.
                if (dtdummy == null)
                {
                    //If the whole string could not be deserialized, each record is deserialized on its own.
                    string[] result = System.Text.RegularExpressions.Regex.Split(jsonString, "},{");
                    foreach (var item in result)
                    {
                        string str = item.Trim();
                        // Each piece gets back the '[{' and '}]' that the split removed. For
                        // example, [{"a":1},{"a":"x"}] splits into [{"a":1 and "a":"x"}], which
                        // become [{"a":1}] and [{"a":"x"}].
                        if (!str.Substring(0, 2).Equals("[{"))
                        {
                            str = "[{" + str.Trim();
                        }
                        len = str.Trim().Length;
                        str = str + (str.Trim().Substring(len - 2, 2).Equals("}]") ? "" : "}]");
                        dtdummy = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(str);
                        if (dtjsondata == null)
                        {
                            dtjsondata = dtdummy.Clone();
                        }
                        // DataTable.Merge adds missing schema by default, so a column that only a
                        // later record has is added to the result.
                        dtjsondata.Merge(dtdummy);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in either path surfaces as a new exception that carries the traced
                // original.
                throw new Exception(ExceptionTrace.Trace(e));
            }
            return dtjsondata;
        }
        /// <summary>
        /// Converts JSON text holding an array of objects, or one object, into a DataTable through
        /// Json.NET.
        /// </summary>
        public static DataTable jsonToDataTable(string jsonData)
        {
            string josnSingleString = "";
            string text;
            StringReader r = new StringReader(jsonData);
            while (true)
            {
                text = r.ReadLine();
                if (text == null)
                {
                    break;
                }
                else
                {
                    // Lines are trimmed and joined with no separator. This removes indentation and
                    // line breaks, but it also drops spaces at line ends inside string values.
                    josnSingleString += text.Trim();
                }
            }
            if (josnSingleString.Equals(""))
            {
                josnSingleString = jsonData;
            }
            // The checks look at the first and last characters, so brackets are added only when
            // the text does not already have them.
            if (!josnSingleString.Trim().Substring(0, 1).Equals("["))
            {
                josnSingleString = "[" + josnSingleString;
            }
            if (!josnSingleString.Trim().Substring(josnSingleString.Trim().Length - 1, 1).Equals("]"))
            {
                josnSingleString = josnSingleString + "]";
            }
            var token = JToken.Parse(josnSingleString);
            if (token.Type == JTokenType.Object)
                token = new JArray(token.First);
            // ToObject<DataTable> expects an array of objects and turns each object into a row.
            return token.ToObject<DataTable>();
        }
        /// <summary>
        /// Returns the JSON under the named top-level property, or the input unchanged when the
        /// name is blank.
        /// </summary>
        public static string getJsonDataAfterTagName(string jsonData, string tagName)
        {
            string jsonDataReturn = jsonData;
            if (tagName.Trim().Length > 0)
            {
                // Parse errors here are not caught and reach the caller.
                var token = JToken.Parse(jsonData);
                try
                {
                    // A missing property or a root that is not an object throws inside the try,
                    // and the input is returned. A string value comes back without quotes; an
                    // object or array comes back as indented JSON.
                    jsonDataReturn = token[tagName].ToString();
                }
                catch
                {

                }
            }
            return jsonDataReturn;
        }
        /// <summary>
        /// Serializes the table with Json.NET, then deletes every occurrence of each
        /// comma-separated item from the whole text, property names and punctuation included; for
        /// example, '#,$' removes all '#' and '$'. A null or blank list means nothing is removed.
        /// </summary>
        public static string DataTableToJsonWithJsonNet(
            DataTable table,
            string removeSpecialChrectorInGeneraterData
            )
        {
            string jsonString = string.Empty;
            jsonString = JsonConvert.SerializeObject(table);
            if (removeSpecialChrectorInGeneraterData == null)
            {
                removeSpecialChrectorInGeneraterData = "";
            }
            if (removeSpecialChrectorInGeneraterData.Trim().Length > 0)
            {
                string[] removeList =
                    removeSpecialChrectorInGeneraterData.Split(',');
                if (removeList.Length > 0)
                {
                    foreach (string item in removeList)
                    {
                        // Blank items, such as the gap in 'a,,b', are skipped; items are not
                        // trimmed, so ' a' removes a space followed by a.
                        if (item.Trim().Length > 0)
                        {
                            jsonString = jsonString.Replace(item, "");
                        }
                    }
                }
            }
            return jsonString;
        }
        /// <summary>
        /// Serializes the table and applies a list of 'old,new' replacements. Each non-blank item
        /// must contain a comma, and only the text before the first comma and between the first and
        /// second commas is used, so neither side can contain a comma. An empty table returns '[]'
        /// as it is.
        /// </summary>
        public static string DataTableToJsonWithJsonNet(
            DataTable table,
            List<string> replaceSpecialChrectorInGeneraterData
            )
        {
            string jsonString = string.Empty;
            jsonString = JsonConvert.SerializeObject(table);
            if (!jsonString.Equals("[]"))
            {
                // Every '[{' and '}]' is swapped for a marker string while the replacements run
                // and restored afterwards, so a replacement aimed at these pairs does not reach
                // them.
                jsonString = jsonString.Replace("[{", "Æô");
                jsonString = jsonString.Replace("}]", "ôÆ");

                if (replaceSpecialChrectorInGeneraterData != null)
                {

                    foreach (var item in replaceSpecialChrectorInGeneraterData)
                    {
                        if (item.Trim().Length > 0)
                        {
                            string oldvalue = item.Split(',')[0];
                            string newvalue = item.Split(',')[1];
                            jsonString = jsonString.Replace(oldvalue, newvalue);
                        }
                    }
                }

                jsonString = jsonString.Replace("Æô", "[{");
                jsonString = jsonString.Replace("ôÆ", "}]");
                {
                    // Forces the text to start with '[{' and end with '}]' by dropping the first
                    // or last two characters and adding the pair.
                    var spstring = jsonString.Trim().Substring(0, 2);
                    if (!spstring.Equals("[{"))
                    {
                        jsonString = jsonString.Trim().Substring(
                            2,
                            jsonString.Length - 2
                            );
                        jsonString = "[{" + jsonString.Trim();
                    }
                    var epstring = jsonString.Trim().Substring(jsonString.Trim().Length - 2, 2);
                    if (!epstring.Equals("}]"))
                    {
                        jsonString = jsonString.Trim().Substring(
                            0,
                            jsonString.Length - 2
                            );
                        jsonString = jsonString.Trim() + "}]";
                    }
                }
            }
            return jsonString;
        }
        /// <summary>
        /// Builds JSON by string concatenation: one object per row, with keys in list order and
        /// every value written as quoted ToString text, so DBNull gives an empty string. A null
        /// list means all columns in table order. For example, columns a and b with the row (1, x)
        /// give [{"a":"1","b":"x"}], and no rows give [].
        /// </summary>
        public static string DataTableToJson(
            DataTable table,
            System.Collections.Generic.List<string> SpecifiedColumnsList
        )
        {
            var SpecifiedColumns = SpecifiedColumnsList == null ?
                table.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList()
                : SpecifiedColumnsList;

            // construct Json string
            List<String> list = new List<String>();

            foreach (DataRow row in table.Rows)
            {
                string data = "";
                foreach (string item in SpecifiedColumns)
                {
                    // A listed name that is not a column of the table makes row[item] throw.
                    data = data + (data.Trim().Length > 0 ? "," : "") + "\"" + item + "\":\"" + row[item] + "\"";
                }
                list.Add("{" + data + "}");
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("[" + string.Join(",", list) + "]");

            return sb.ToString();

        }
        /// <summary>
        /// Returns the distinct rows over the listed columns, after an optional filter in DataTable
        /// expression syntax. The list is split on commas without trimming, so 'a, b' asks for a
        /// column named ' b'. CopyToDataTable throws when no row matches; without a filter, any
        /// RowFilter or Sort set on the source's DefaultView applies.
        /// </summary>
        public static DataTable getSelectedColumnFromDataTable(
            DataTable sourceDataTable,
            string specifiedColumnList, 
            string filterColumnWithValue
        )
        {
            DataTable copyDt = new DataTable();
            string[] splitColumnString = specifiedColumnList.Split(',');
            if (filterColumnWithValue.Length > 0)
            {
                DataTable dt2 = sourceDataTable.Select(filterColumnWithValue).CopyToDataTable();
                copyDt = dt2.DefaultView.ToTable(true, splitColumnString);
            }
            else
            {
                copyDt = sourceDataTable.DefaultView.ToTable(true, splitColumnString);
            }
            return copyDt;
        }
        /// <summary>
        /// Serializes one row as a one-element JSON array. The row's values are copied into a new
        /// row of a schema clone, so the source table is not touched, and then the listed
        /// substrings are removed as in the table version; here the remove list must not be null.
        /// </summary>
        public static string DataRowToJsonWithJsonNet(
            DataRow datarow,
            string removeSpecialChrectorInGeneraterData
            )
        {
            string jsonString = string.Empty;
            DataTable dt = new DataTable();
            dt = datarow.Table.Clone();
            DataRow dr;
            dr = dt.NewRow();
            dr.ItemArray = datarow.ItemArray;
            dt.Rows.Add(dr);
            jsonString = JsonConvert.SerializeObject(dt);
            string[] removeList =
                removeSpecialChrectorInGeneraterData.Split(',');
            foreach (string item in removeList)
            {
                if (item.Trim().Length > 0)
                {
                    jsonString = jsonString.Replace(item, "");
                }
            }
            return jsonString;
        }
        /// <summary>
        /// Returns the index of the first table whose lowercased name equals the given name, or -1.
        /// The name is compared as passed, so callers lowercase it; index 0, the main table, can
        /// also match.
        /// </summary>
        static int getDataTableDetailListGroupName(List<DataTable> lsDataTable, string detailListGroupName)
        {
            int position = -1;
            for (int i = 0; i < lsDataTable.Count; i++)
            {
                if (lsDataTable[i].TableName.ToLower().Equals(detailListGroupName))
                {
                    position = i;
                    break;
                }
            }
            return position;
        }
        /// <summary>
        /// Splits a JSON array of objects into one main table and detail tables. Each object
        /// becomes a main row. A property whose lowercased name matches a table's name must hold an
        /// array of objects; each of them becomes a row in that table, tagged with the object's
        /// headerPrimaryKeyName value. All columns are strings, and tables that are never matched
        /// stay empty.
        /// </summary>
        public static List<DataTable> jsonToDataTable(
            string jsonData,
            string headerPrimaryKeyName,
            List<string> detailListGroupName,
            //Note: first table name should be allways main table name, ex: lsOrder
            List<string> tableName
        )
        {
            List<DataTable> dtlstRecord = new List<DataTable>();

            // One empty table is made per name, in order; the list index is how the rest of the
            // method finds each table.
            for (int i = 0; i < tableName.Count; i++)
            {
                DataTable dt = new DataTable();
                dt.TableName = tableName[i].ToString();
                dtlstRecord.Add(dt);
            }

            
            string headerPrimaryKeyValue = "";


            var token = JToken.Parse(jsonData);
            foreach (JObject rec in token.Children<JObject>())
            {
                // JavaScriptSerializer returns nested arrays as ArrayList and nested objects as
                // Dictionary<string, object>, which the casts below rely on.
                var jss = new JavaScriptSerializer();
                var list = jss.Deserialize<Dictionary<string, object>>(rec.ToString());

                // Main-table columns come from the first object's keys only, so a later object
                // with a new key makes drmain[key.Key] throw.
                int columncount = dtlstRecord[0].Columns.Count;
                if(columncount.Equals(0))
                {
                    foreach (var key in list.Keys)
                    {
                        dtlstRecord[0].Columns.Add(key, typeof(String));
                    }
                }

                DataRow drmain = dtlstRecord[0].NewRow();
                
                foreach (var key in list)
                {
                    drmain[key.Key] = key.Value;

                    // The primary key is matched ignoring case and surrounding spaces. Detail rows
                    // get the value stored so far, so in enumeration order the key must come
                    // before the detail arrays; otherwise those rows get the previous object's
                    // value or an empty string.
                    if(headerPrimaryKeyName.ToLower().Trim().Equals(key.Key.ToLower().Trim()))
                    {
                        headerPrimaryKeyValue = key.Value.ToString();
                    }

                    int position = getDataTableDetailListGroupName(dtlstRecord, key.Key.ToLower());
                    if(position > -1)
                    {
                        ArrayList arrayList = (ArrayList)list[key.Key];
                        for (int i = 0; i < arrayList.Count; i++)
                        {
                            var personDictionary = new System.Collections.Generic.Dictionary<string, object>();
                            personDictionary = arrayList[i] as Dictionary<string, object>;
                            // A detail table's columns are set once, from the primary-key name
                            // (when given) plus the first element's keys, so later elements must
                            // not bring new keys.
                            if(dtlstRecord[position].Columns.Count.Equals(0))
                            {
                                if (
                                    headerPrimaryKeyName.Trim().Length > 0 &&
                                    !dtlstRecord[position].Columns.Contains(headerPrimaryKeyName)
                                )
                                {
                                    dtlstRecord[position].Columns.Add(headerPrimaryKeyName, typeof(String));
                                }

                                foreach (var pd in personDictionary)
                                {
                                    if (!dtlstRecord[position].Columns.Contains(pd.Key))
                                    {
                                        dtlstRecord[position].Columns.Add(pd.Key, typeof(String));

                                    }
                                }
                            }
                            
                            // For example, tables lsOrder and items with key id and
                            // [{"id":7,"items":[{"sku":"a"},{"sku":"b"}]}] give items the columns
                            // id and sku and the rows (7, a) and (7, b).
                            DataRow drdetail = dtlstRecord[position].NewRow();
                            if (headerPrimaryKeyName.Trim().Length > 0)
                            {
                                drdetail[headerPrimaryKeyName] = headerPrimaryKeyValue;
                            }
                            foreach (var pd in personDictionary)
                            {
                                drdetail[pd.Key] = pd.Value;
                            }
                            dtlstRecord[position].Rows.Add(drdetail);
                        }

                    }
                }

                // The main row is added only after all its keys, detail arrays included, have been
                // processed.
                dtlstRecord[0].Rows.Add(drmain);
            }

            return dtlstRecord;
        }

        
    }
}
