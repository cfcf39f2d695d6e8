/*
 * Flattens JSON into a parent DataTable and, when rows hold arrays, one child DataTable.
 * DataTableConvert turns the first array it finds into rows of scalar fields, numbers them in a
 * LinkID column and returns each row's nested array items alongside. ToDatatable calls it once for
 * the parent. It then calls it again for each parent row that has nested items, passing that row's
 * LinkID and the child table built so far, so all child rows collect in a single table. Only one
 * level of nesting is expanded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Calleria.Tools.Common
{
    public class DynamicJsonArray
    {
        private Tuple<DataTable, List<Tuple<string,object>>> DataTableConvert(string jsonData, int LinkIDValue, DataTable dtMerge)   
        {
            //Root JSon Name.
            try
            {
                // Input that is not a JSON object, such as a top-level array, fails this parse and
                // is wrapped as {"data": ...} so it can be parsed as an object below.
                JObject ttt = JObject.Parse(jsonData);
            }
            catch (Exception)
            {
                jsonData = "{ \"data\":" + jsonData + "}";
            }
            JObject jObject = JObject.Parse(jsonData);
            // Only the first array found in document order is converted; JSON that holds no
            // array becomes a single row.
            JToken token = jObject.Descendants().Where(d => d is JArray).FirstOrDefault() ?? new JArray(jObject);

            // Separate those fields that are JValue and those which are JArray
            JArray jArray = new JArray();
            List<Tuple<string,object>> nestedArray = new List<Tuple<string,object>>();
            foreach (JObject jO in token.Children<JObject>())
            {
                JObject tempObject = new JObject();
                JArray rowNested = null;
                string rowNestedName = null;

                foreach (JProperty jP in jO.Properties())
                {
                    // Properties whose value is an object match neither branch and are left out of
                    // the row.
                    if (jP.Value is JValue)
                    {
                        tempObject.Add(jP.Name, jP.Value);
                    }
                    else if (jP.Value is JArray)
                    {
                        // Nested arrays of one row are combined into a single entry, so index i
                        // belongs to the parent row with LinkID i+1.
                        if (rowNested == null)
                        {
                            rowNested = new JArray();
                            rowNestedName = jP.Name;
                        }
                        foreach (JToken item in (JArray)jP.Value)
                        {
                            rowNested.Add(item);
                        }
                    }
                }

                // Every row adds one entry, null when it holds no nested array.
                nestedArray.Add(new Tuple<string, object>(rowNestedName, rowNested));
                jArray.Add(tempObject);
            }// Seperated Group Created Over
            
            // This generate group data
            // Separated records of Field with simple and complex.
            DataTable dtNew = JsonConvert.DeserializeObject<DataTable>(jArray.ToString());

            DataColumn dtColumn = new DataColumn();
            dtColumn.ColumnName = "LinkID";
            dtColumn.DataType = typeof(Int32);
            dtNew.Columns.Add(dtColumn);

            // With LinkIDValue 0, rows are numbered 1, 2, 3 in order; with a positive value, every
            // row gets that value, which is how child rows point at their parent.
            int linkValue = 0;

            foreach (DataRow dtRow in dtNew.Rows)
            {
                if (LinkIDValue > 0)
                {
                    linkValue = LinkIDValue;
                }
                else
                {
                    linkValue = linkValue + 1;

                }
                
                dtRow["LinkID"] = linkValue;
            }

            // dtMerge holds the child rows from earlier calls; the new rows are appended to it and
            // dtNew is refilled from the combined table, so the returned table holds all child
            // rows so far.
            if (dtMerge != null)
            {
                dtMerge.Merge(dtNew);
                dtNew.Clear();
                dtNew.Merge(dtMerge);
            }

            return new Tuple<DataTable, List<Tuple<string, object>>>(dtNew, nestedArray);
        }

        public List<DataTable> ToDatatable(string jsonData)
        {

            List<DataTable> dtManager = new List<DataTable>();

            Tuple<DataTable, List<Tuple<string, object>>> dtParent = DataTableConvert(jsonData, 0, null);
            dtManager.Add(dtParent.Item1);


            if (dtParent.Item2.Any(n => n.Item2 != null))
            {
                DataTable dtConvertNested = null;
                foreach (DataRow dr in dtParent.Item1.Rows)                
                {                    
                    // The parent LinkID starts at 1 and follows row order, so LinkID minus 1 is
                    // the index of that row's entry in the nested list.
                    Int32 linkIDVal = Convert.ToInt32(dr["LinkId"].ToString());
                    if (dtParent.Item2[linkIDVal - 1].Item2 == null)
                    {
                        continue;
                    }
                    // The nested items are wrapped as {"data": [...]} so the child call finds them
                    // as the first array of the object.
                    string convert = "{ \"data\":" + dtParent.Item2[linkIDVal - 1].Item2.ToString() + "}";                    
                    Tuple<DataTable, List<Tuple<string, object>>> dtChild = DataTableConvert(convert,linkIDVal, dtConvertNested);
                    dtConvertNested = dtChild.Item1;
                }
                dtManager.Add(dtConvertNested);
            }
            return dtManager;
        }

    }
}
