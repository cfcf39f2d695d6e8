/*
 * Flattens JSON into at most two DataTables. The first holds the scalar fields of the first
 * array's objects, each numbered in a LinkID column. The second gathers the items of those
 * objects' own arrays into one table whose LinkID points back at the owning row. DataTableConvert
 * does one level of this and returns the rows plus the set-aside arrays. ToDatatable calls it for
 * the top level and then once per top-level row, merging each result into the table built so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calleria.Tools.Common
{
    public class DynamicJsonArray
    {
        Tuple<DataTable, List<Tuple<string, object>>> DataTableConvert(string jsonData, int LinkIDValue, DataTable dtMerge)
        {
            try
            {
                // Text that is not a JSON object, such as a root array, is wrapped under a data
                // property; text that is not JSON at all then throws at the next parse.
                var tmpJObject = JObject.Parse(jsonData);
            }
            catch (Exception ex)
            {
                jsonData = "{ \"data\":" + jsonData + "}";
            }

            JObject objJsonTable = JObject.Parse(jsonData);
            // The first array in document order supplies the rows, so scalars outside it are
            // dropped; with no array at all, the whole object becomes one row.
            var insideData = objJsonTable.Descendants().Where(d => d is JArray).FirstOrDefault() ?? new JArray(objJsonTable);

            JArray selectedDataTable = new JArray();
            List<Tuple<string, object>> sbList = new List<Tuple<string, object>>();

            foreach (JObject d in insideData.Children<JObject>())
            {
                var content = new JObject();
                var rowArrays = new JArray();
                string rowArrayName = null;
                // Scalar properties become columns of this row; the array properties of each row are
                // combined into one sbList entry in row order, and nested objects are dropped.
                foreach (JProperty prop in d.Properties())
                {
                    if (prop.Value is JValue)
                    {
                        content.Add(prop.Name, prop.Value);
                    }
                    else if (prop.Value is JArray)
                    {
                        rowArrayName = rowArrayName ?? prop.Name;
                        foreach (var item in prop.Value)
                        {
                            rowArrays.Add(item);
                        }
                    }
                }
                sbList.Add(new Tuple<string, object>(rowArrayName, rowArrays));
                selectedDataTable.Add(content);
            }
            // If no row had an array property the list is emptied, which tells ToDatatable there
            // is no child table.
            if (sbList.All(t => t.Item1 == null))
            {
                sbList.Clear();
            }

            DataTable dtInputRunAlone = JsonConvert.DeserializeObject<DataTable>(selectedDataTable.ToString());

            var col1 = new DataColumn();
            col1.ColumnName = "LinkID";
            col1.DataType = typeof(int);

            dtInputRunAlone.Columns.Add(col1);

            int iLink = 0;
            foreach (var rowLink in dtInputRunAlone.Rows)
            {
                #region Row Increment
                // A positive LinkIDValue tags every row with that parent's id; otherwise rows are
                // numbered 1, 2, 3 in order, matching their sbList positions.
                if (LinkIDValue > 0)
                {
                    iLink = LinkIDValue;
                }
                else
                {
                    iLink++;
                }

                ((DataRow)rowLink)["LinkID"] = iLink;
                #endregion
            }

            // dtMerge itself also gains the new rows, and the result holds the earlier rows
            // followed by these.
            if (dtMerge != null)
            {
                dtMerge.Merge(dtInputRunAlone);
                dtInputRunAlone.Clear();
                dtInputRunAlone.Merge(dtMerge);
            }

            var returnResult = new Tuple<DataTable, List<Tuple<string, object>>>(dtInputRunAlone, sbList);
            return returnResult;

        }

        /// <summary>
        /// To convert nested json object to datatable. Key values can be able to read or search. Array data will split into another table. 
        /// </summary>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public List<DataTable> ToDatatable(string jsonData)
        {
            List<DataTable> returnList = new List<DataTable>();
            var returnDt = DataTableConvert(jsonData, 0, null);
            returnList.Add(returnDt.Item1);
            if (returnDt.Item2.Count > 0)
            {
                DataTable mergedDt = null;
                foreach (DataRow dr in returnDt.Item1.Rows)
                {
                    // The name LinkId finds the LinkID column, because DataRow column lookup
                    // ignores case when no other column differs only by case.
                    int ilinkid = Convert.ToInt32(dr["LinkId"].ToString());

                    // Index ilinkid - 1 relies on one set-aside entry per top-level row, in the same
                    // order as the rows.
                    var modifiedJsonString = "{ \"data\":" + returnDt.Item2[ilinkid - 1].Item2.ToString() + "}"; ;

                    // Arrays nested inside these child items are not expanded, so only one level
                    // of children is kept; a top-level row with no array adds no child rows.
                    var promotionDt = DataTableConvert(modifiedJsonString, ilinkid, mergedDt);

                    mergedDt = promotionDt.Item1;
                }

                // The second table is added only when some row had arrays, so the list then holds
                // the top table and the merged child table.
                returnList.Add(mergedDt);

            }

            return returnList;
        }
    }
}
