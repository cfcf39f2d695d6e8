/*
 * Converts between DataTable and text formats: XML through DataSet, JSON through Json.NET or hand
 * parsing, and nested header-and-detail JSON through JavaScriptSerializer. Every method is static
 * and stands alone, and the class keeps no state between calls. The JSON readers expect an array
 * of objects, and some of them wrap a lone object in brackets first. Depending on the path,
 * columns come out as strings or with inferred types. The writers serialize a table or a single
 * row, then apply caller-given text deletions or replacements to the finished JSON string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Web.Script.Serialization;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    static class Convertion
    {
        #region "DataTable and XML Convertion Information"
        public static string DatatableToXML(DataTable dt)
        {
            DataTable dtData = dt.Copy();
            // WriteXml cannot write a table that has no name, so a null or empty name is replaced
            // with xmlData.
            if (dtData.TableName == null) { dtData.TableName = "xmlData"; }
            if (dtData.TableName.Equals("")) { dtData.TableName = "xmlData"; }
            MemoryStream ms = new MemoryStream();
            // Passing true writes the hierarchy without a schema; the XML stored by the sync keeps
            // this form, so its readers take every column back as text.
            dtData.WriteXml(ms, true);
            ms.Seek(0, SeekOrigin.Begin);
            StreamReader reader = new StreamReader(ms);
            string xmlExample = reader.ReadToEnd();
            return xmlExample;
        }

        public static DataTable XMLFileToDataTable(string xmlFilePath)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(xmlFilePath);
            // Only the first table inferred from the file is returned; if no table is inferred,
            // the indexer throws.
            return ds.Tables[0];
        }

        public static DataTable XMLDataToDataTable(string xmlData)
        {
            StringReader theReader = new StringReader(xmlData);
            DataSet ds = new DataSet();
            ds.ReadXml(theReader);
            // When DataSet inference finds no table, the text is rebuilt. The first line that
            // mentions both version and encoding is kept as the declaration, every other line is
            // trimmed and joined, and the result is wrapped in a data root and read again. For
            // example, the lines of <row><id>1</id></row> become
            // <data><row><id>1</id></row></data>, so the old root now sits under a new one.
            if (ds.Tables.Count.Equals(0))
            {
                string tmp = "";
                string processData = "";
                StringReader tstReader = new StringReader(xmlData);
                while (true)
                {
                    string xmlline = tstReader.ReadLine();
                    if (xmlline == null) { break; }
                    if (tmp.Trim().Equals("") && xmlline.ToLower().Contains("version") && xmlline.ToLower().Contains("encoding"))
                    { tmp = xmlline; }
                    else
                    {
                        processData += xmlline.Trim();
                    }
                }
                processData = tmp + Environment.NewLine + "<data>" + processData + "</data>";

                theReader = new StringReader(processData);
                ds = new DataSet();
                ds.ReadXml(theReader);
            }

            return ds.Tables[0];
        }

        public static DataTable nRowsJSONToDataTable(string jsonString)
        {
            // An empty array gives null rather than an empty table.
            if (jsonString.Trim().Equals("[]")) { return null; }
            DataTable dt = new DataTable();
            char c = '[';
            // Only the text between the first and second '[' is used, with every ']' removed, and
            // it is split into row texts at each '},{'.
            string[] arrdata1 = jsonString.Split(c);
            string[] arrData2 = Regex.Split(arrdata1[1].Replace("]", ""), "},{");
            bool columnsAdded = false;
            foreach (string rows in arrData2)
            {

                string newRows = rows.Replace("{", "");
                newRows = newRows.Replace("}", "");
                // Spaces around a comma between two quoted items are removed so that the split on
                // ,\" below finds each name-value pair.
                newRows = newRows.Replace("\" , \"", "\",\"");
                newRows = newRows.Replace("\" ,\"", "\",\"");
                newRows = newRows.Replace("\", \"", "\",\"");

                string[] data = Regex.Split(newRows, ",\"");
                List<object> newRowsList = new List<object>();
                foreach (string rowdata in data)
                {
                    string singledata = rowdata;
                    if (singledata.Trim().Length > 0)
                    {
                        // Each pair is split at ':'. When the value itself holds colons there are
                        // more than two parts, and they are joined back with ':' while quotes and
                        // backslashes are dropped. For example, \"t\":\"10:30\" splits into \"t\",
                        // \"10 and 30\", giving name t and value 10:30.
                        string[] detData = Regex.Split(singledata, ":");
                        if (detData.Length > 0)
                        {
                            string custName = detData[0].Replace("\"", "").Trim();
                            string custValue = detData[1].Replace("\"", "").Trim();
                            if (detData.Length > 2)
                            {
                                custValue = "";
                                for (int i = 1; i < detData.Length; i++)
                                {
                                    if (custValue.Length > 0) { custValue += ":"; }
                                    custValue += detData[i].Replace("\"", "").Replace("\\", "");
                                }
                            }

                            // A value of null in any letter case is stored as DBNull.
                            if (custValue.ToLower().Equals("null")) { newRowsList.Add(DBNull.Value); }
                            else { newRowsList.Add(custValue); }
                            // Columns come only from the first row and are added as strings. Later
                            // rows are added by position, so every row must list its keys in the
                            // same order as the first.
                            if (!columnsAdded)
                            {
                                try
                                {
                                    if (!dt.Columns.Contains(custName))
                                    {
                                        dt.Columns.Add(custName);
                                    }
                                }
                                catch (Exception ext)
                                {
                                    throw new Exception(string.Format("Error Parsing Column Name : {0}", singledata));
                                }
                            }
                        }
                    }
                }
                columnsAdded = true;
                dt.Rows.Add(newRowsList.ToArray());
            }
            return dt;
        }

        public static DataTable nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(string jsonString)
        {
            DataTable dt = null;
            int length;
            try
            {

                if (jsonString.Trim().Equals("[]")) { return dt; }
                jsonString = jsonString.Trim();
                jsonString = jsonString.Replace(Environment.NewLine, "");
                jsonString = jsonString.Replace("\n", "");
                jsonString = jsonString.Replace("\r", "");
                jsonString = jsonString.Replace("\t", "");
                // Runs of spaces after "[", "{" or "," and before "]" or "}" are removed, but only
                // outside quoted strings (group 1 puts each string back as it was), so values such
                // as "12, Main Road" keep their text.
                jsonString = Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=[\[{,]) +| +(?=[\]}])", "$1");



                // A single object is wrapped in brackets so that Json.NET sees an array of rows.
                if (jsonString.Substring(0, 1).Equals("{")) { jsonString = "[" + jsonString; }
                length = jsonString.Length;
                if (jsonString.Substring(length - 1, 1).Equals("}")) { jsonString = jsonString + "]"; }

                DataTable dtNew = null;
                try
                {
                    // Json.NET converts the whole array at once, and the result is merged into a
                    // clone of its own schema. If that gives no rows, both tables are set back to
                    // null so that the per-object fallback below runs. An exception thrown here
                    // before dtNew is set is swallowed and has the same effect.
                    dtNew = JsonConvert.DeserializeObject<DataTable>(jsonString);
                    if (dt == null) { dt = dtNew.Clone(); }
                    dt.Merge(dtNew);
                    if (dt.Rows.Count.Equals(0) && jsonString.Length > 0)
                    {
                        dtNew = null;
                        dt = null;
                    }
                }
                catch (Exception ex)
                {
                }


                if (dtNew == null)
                {
                    // In the fallback, the text is cut at each '},{' and each piece gets its '[{'
                    // and '}]' back so it parses as a one-row array. For example,
                    // [{\"a\":1},{\"a\":2}] gives [{\"a\":1}] and [{\"a\":2}]. Merge adds any
                    // column that a later piece has and the first lacked.
                    string[] alljs = Regex.Split(jsonString, "},{");

                    foreach (string js in alljs)
                    {
                        string customjs = js.Trim();
                        if (!customjs.Substring(0, 2).Equals("[{")) { customjs = "[{" + customjs.Trim(); }
                        length = customjs.Trim().Length;
                        customjs = customjs + (customjs.Trim().Substring(length - 2, 2).Equals("}]") == true ? "" : "}]");
                        dtNew = JsonConvert.DeserializeObject<DataTable>(customjs);
                        if (dt == null) { dt = dtNew.Clone(); }
                        dt.Merge(dtNew);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure is rethrown with a message built by ExceptionTrace.Trace.
                throw new Exception(ExceptionTrace.Trace(ex));
            }

            return dt;
        }

        public static DataTable jsonToDataTable(string jsonData)
        {
            string jsonString = "";

            // Lines are trimmed and joined, which drops line breaks and indentation; if nothing is
            // left, the input is used as given.
            StringReader theReader = new StringReader(jsonData);
            while (true)
            {
                string jsline = theReader.ReadLine();
                if (jsline == null) { break; }
                jsonString += jsline.Trim();
            }
            if (jsonString.Equals("")) { jsonString = jsonData; }

            /* START Convert JSON Data */
            if (!jsonString.Trim().Substring(0, 1).Equals("[")) { jsonString = "[" + jsonString; }
            // Brackets are added at either end where missing, so a single object parses as a
            // one-element array.
            if (!jsonString.Trim().EndsWith("]")) { jsonString = jsonString + "]"; }

            JToken jo = JToken.Parse(jsonString);
            if (jo.Type == JTokenType.Object) { jo = new JArray(jo.First); }

            // Json.NET builds the table from the array of objects, taking the columns and their
            // types from the first object's properties.
            return jo.ToObject<DataTable>();
            /* END Convert JSON Data */
        }

        public static string getJsonDataAfterTagName(string jsonData, string tagName)
        {
            string jsonString = jsonData;
            // A blank tag name returns the input unchanged, without parsing it.
            if (tagName.Trim().Length > 0)
            {
                JToken jo = JToken.Parse(jsonData);
                try
                {
                    // A missing property gives null and the ToString call throws; a string index
                    // on a top-level array throws as well. The empty catch then leaves the whole
                    // input as the result, while invalid JSON still throws from Parse above.
                    jsonString = jo[tagName].ToString();
                }
                catch
                {

                }
            }

            return jsonString;
        }

        public static string DataTableToJsonWithJsonNet(DataTable table, string removeSpecialChrectorInGeneraterData)
        {
            string jsonString = string.Empty;
            jsonString = JsonConvert.SerializeObject(table);
            // A null list is treated as empty, so the serialized text is returned as it is.
            if (removeSpecialChrectorInGeneraterData == null) { removeSpecialChrectorInGeneraterData = ""; }

            if (removeSpecialChrectorInGeneraterData.Trim().Length > 0)
            {
                // The list is comma-separated, and each non-blank entry is deleted everywhere in
                // the JSON text, names and structure included. For example, #,$ removes every #
                // and every $. A comma cannot itself be an entry, since it is the separator.
                string[] arrData = removeSpecialChrectorInGeneraterData.Split(',');
                if (arrData.Length > 0)
                {
                    foreach (string s in arrData)
                    {
                        if (s.Trim().Length > 0)
                        { jsonString = jsonString.Replace(s, ""); }
                    }
                }
            }

            return jsonString;
        }

        public static string DataTableToJsonWithJsonNet(DataTable table, List<string> replaceSpecialChrectorInGeneraterData)
        {
            string jsonString = string.Empty;
            jsonString = JsonConvert.SerializeObject(table);

            // An empty table serializes to [] and is returned unchanged.
            if (!jsonString.Equals("[]"))
            {

                // The opening [{ and closing }] are swapped for marker text while the caller's
                // replacements run, so replacements aimed at brackets or braces leave the array's
                // ends alone. They are put back afterwards.
                jsonString = jsonString.Replace("[{", "Æô");
                jsonString = jsonString.Replace("}]", "ôÆ");

                if (replaceSpecialChrectorInGeneraterData != null)
                {
                    string arrStartData;
                    string arrEndData;
                    foreach (string s in replaceSpecialChrectorInGeneraterData)
                    {
                        if (s.Trim().Length > 0)
                        {
                            // Each non-blank entry is an old,new pair; for example, -,_ turns
                            // every - into _. An entry with no comma throws when index 1 is read,
                            // and anything after a second comma is ignored.
                            arrStartData = s.Split(',')[0];
                            arrEndData = s.Split(',')[1];
                            jsonString = jsonString.Replace(arrStartData, arrEndData);
                        }
                    }
                }

                jsonString = jsonString.Replace("Æô", "[{");
                jsonString = jsonString.Replace("ôÆ", "}]");

                // If a replacement still changed the first or last two characters, those
                // characters are cut off and replaced with [{ or }], so the result keeps the
                // array-of-objects shape.
                string strStartData = jsonString.Trim().Substring(0, 2);
                if (!strStartData.Equals("[{"))
                {
                    jsonString = jsonString.Trim().Substring(2, jsonString.Length - 2);
                    jsonString = "[{" + jsonString.Trim();
                }
                string strEndata = jsonString.Trim().Substring(jsonString.Trim().Length - 2, 2);
                if (!strEndata.Equals("}]"))
                {
                    jsonString = jsonString.Trim().Substring(0, jsonString.Length - 2);
                    jsonString = jsonString.Trim() + "}]";
                }
            }

            return jsonString;
        }

        #region "ConverDataTableToJson >> Method with column and row name inside data"
        //Commont >> Condition based Convert Json
        public static string DataTableToJson(DataTable table, List<string> SpecifiedColumnsList)
        {
            var jsonString = new StringBuilder();
            // A null list means every column in table order. Otherwise only the listed names are
            // written, in list order, and a name the table lacks throws on lookup.
            List<string> dataList = SpecifiedColumnsList == null ? table.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList() : SpecifiedColumnsList;
            List<string> rowDataList = new List<string>();

            foreach (DataRow dr in table.Rows)
            {
                string str = "";
                foreach (string s in dataList)
                {
                    // Each value is written as a quoted string from ToString with no escaping, so
                    // DBNull becomes an empty string and numbers lose their type. For example, a
                    // row with id 1 and name A gives {\"id\":\"1\",\"name\":\"A\"}, and a table
                    // with no rows gives [].
                    str += (str.Trim().Length > 0 ? "," : "") + "\"" + s + "\":\"" + dr[s].ToString() + "\"";
                }
                rowDataList.Add("{" + str + "}");
            }

            
            jsonString.Append("[" + string.Join(",", rowDataList) + "]");
            string removeJsonStr = jsonString.ToString();

            return removeJsonStr;
        }
        #endregion
        public static System.Data.DataTable getSelectedColumnFromDataTable(System.Data.DataTable sourceDataTable, string specifiedColumnList, string filterColumnWithValue)
        {

            System.Data.DataTable outputdt = new System.Data.DataTable();
            System.Data.DataTable dt = new System.Data.DataTable();
            // Names are split at commas without trimming, so they must be given with no spaces
            // around them.
            string[] specColumn = specifiedColumnList.Split(',');

            if (filterColumnWithValue.Length > 0)
            {
                // The filter is a DataTable.Select expression, and CopyToDataTable throws when it
                // matches no rows.
                var view = sourceDataTable.Select(filterColumnWithValue);
                dt = view.CopyToDataTable();
                // Passing true to ToTable keeps only distinct rows over the chosen columns, so
                // duplicate rows collapse to one.
                outputdt = dt.DefaultView.ToTable(true, specColumn);
            }
            else
            {
                outputdt = sourceDataTable.DefaultView.ToTable(true, specColumn);
            }

            return outputdt;
        }

        public static string DataRowToJsonWithJsonNet(DataRow datarow, string removeSpecialChrectorInGeneraterData)
        {

            string jsonString = string.Empty;

            DataTable dt = new DataTable();
            // The row is copied into a one-row clone of its table, so the output has the same
            // array form as a serialized table.
            dt = datarow.Table.Clone();
            DataRow dr = dt.NewRow();
            dr.ItemArray = datarow.ItemArray;
            dt.Rows.Add(dr);
            jsonString = JsonConvert.SerializeObject(dt);
            // Deletions work as in the table overload, but here the list must not be null.
            string[] arrData = removeSpecialChrectorInGeneraterData.Split(',');
            foreach (string s in arrData)
            {
                if (s.Trim().Length > 0)
                { jsonString = jsonString.Replace(s, ""); }
            }

            return jsonString;
        }



        /// <summary>
        /// get >> listDataTable 
        /// </summary>
        /// <param name="lsDataTable"></param>
        /// <param name="detailListGroupName"></param>
        /// <returns></returns>
        private static int getDataTableDetailListGroupName(List<DataTable> lsDataTable, string detailListGroupName)
        {
            int dataTableIndex = -1;
            for (int i = 0; i < lsDataTable.Count; i++)
            {
                // Only the table name is lower-cased, so the caller passes a name that is already
                // lower case. The result is -1 when no table matches.
                if (lsDataTable[i].TableName.ToLower().Equals(detailListGroupName))
                {
                    dataTableIndex = i;
                    break;
                }
            }
            return dataTableIndex;
        }

        /// <summary>
        /// Convert >> Json Data and Convert >> TableName List<DataTable>
        /// </summary>
        /// <param name="jsonData"></param>
        /// <param name="headerPrimaryKeyName"></param>
        /// <param name="detailListGroupName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static List<DataTable> jsonToDataTable(string jsonData, string headerPrimaryKeyName, List<string> detailListGroupName, List<string> tableName)
        {
            List<DataTable> listDataTable = new List<DataTable>();

            //Genaration : DataTable 
            for (int i = 0; i < tableName.Count; i++)
            {
                // The first name in tableName is the header table, and each remaining name is a
                // detail table matched to an array property of the same name. The list must hold
                // at least one name.
                DataTable dt = new DataTable();
                dt.TableName = tableName[i].ToString();
                listDataTable.Add(dt);
            }

            //Convert : Json Data
            string headerKeyValue = "";
            // Only objects directly inside a top-level array are read, so a single top-level
            // object yields no rows.
            JToken jo = JToken.Parse(jsonData);

            //Convert >> Detail and Header Data
            foreach (var item in jo.Children<JObject>())
            {

                // JavaScriptSerializer turns each object into a dictionary whose nested arrays
                // come back as an ArrayList of dictionaries, which is the shape the detail step
                // below casts to.
                JavaScriptSerializer js = new JavaScriptSerializer();
                Dictionary<string, object>
                    objDictionary = js.Deserialize<Dictionary<string, object>>(item.ToString());

                //Genarate Headere Columns
                if (listDataTable[0].Columns.Count.Equals(0))
                {
                    // Header columns are all strings and come only from the first object's keys. A
                    // later object with a key the first one lacked throws when that cell is set.
                    foreach (var dictColName in objDictionary.Keys)
                    {
                        listDataTable[0].Columns.Add(dictColName, typeof(string));
                    }
                }
                DataRow headerDataRow = listDataTable[0].NewRow();
                // The key value is found in a first pass because a detail array may come before
                // the key property in the object.
                foreach (KeyValuePair<string, object> keyItem in objDictionary)
                {
                    if (headerPrimaryKeyName.ToLower().Trim().Equals(keyItem.Key.ToLower().Trim()))
                    { headerKeyValue = keyItem.Value.ToString(); }
                }

                //Convert Header Data with Details
                foreach (KeyValuePair<string, object> items in objDictionary)
                {
                    headerDataRow[items.Key] = items.Value;
                    if (headerPrimaryKeyName.ToLower().Trim().Equals(items.Key.ToLower().Trim()))
                    {
                        headerKeyValue = items.Value.ToString();
                    }

                    //Convert Header Data To Detail List to >> dataTable
                    int dataTableIndex = getDataTableDetailListGroupName(listDataTable, items.Key.ToLower());
                    // A property whose name matches a detail table is read as an array, and each
                    // element becomes one detail row that begins with the header's key value. For
                    // example, with tables Order and Lines and key OrderNo,
                    // {\"OrderNo\":\"7\",\"Lines\":[{\"Item\":\"X\"}]} gives an Order row with
                    // OrderNo 7 and a Lines row with OrderNo 7 and Item X.
                    if (dataTableIndex > -1)
                    {
                        ArrayList detailData = (ArrayList)objDictionary[items.Key];
                        for (int i = 0; i < detailData.Count; i++)
                        {
                            Dictionary<string, object> parameters = new Dictionary<string, object>();
                            parameters = detailData[i] as Dictionary<string, object>;

                            //Generate the >> Detail Data Table Columns
                            if (listDataTable[dataTableIndex].Columns.Count.Equals(0))
                            {
                                // Detail columns are built once, all as strings: the key column
                                // first, then the keys of the first element.
                                if (headerPrimaryKeyName.Trim().Length > 0 && !listDataTable[dataTableIndex].Columns.Contains(headerPrimaryKeyName))
                                { listDataTable[dataTableIndex].Columns.Add(headerPrimaryKeyName, typeof(string)); }

                                foreach (var detailCoumnsName in parameters.Keys)
                                {
                                    if (!listDataTable[dataTableIndex].Columns.Contains(detailCoumnsName))
                                    { listDataTable[dataTableIndex].Columns.Add(detailCoumnsName, typeof(string)); }
                                }
                            }

                            DataRow detailListDataTableRow = listDataTable[dataTableIndex].NewRow();
                            if (headerPrimaryKeyName.Trim().Length > 0)
                            { detailListDataTableRow[headerPrimaryKeyName] = headerKeyValue; }

                            //Rows Data Added to Detial Genarate Convert Json >> DataTable
                            foreach (KeyValuePair<string, object> detailItems in parameters)
                            {
                                detailListDataTableRow[detailItems.Key] = detailItems.Value;
                            }
                            listDataTable[dataTableIndex].Rows.Add(detailListDataTableRow);
                        }
                    }
                }
                // The header row is added only after all of its detail rows.
                listDataTable[0].Rows.Add(headerDataRow);

            }

            return listDataTable;
        }
        #endregion
    }
}
