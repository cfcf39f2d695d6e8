/*
 * Holds a report's DataTable and turns a table of column settings into Model objects. Assigning
 * ColumnProperties empties the public ColumnProp collection and refills it with one Model per row,
 * so anything holding ColumnProp sees the new list.
 */
using System;
using System.Collections.ObjectModel;
using GarreDor.Common;
using System.Data;

namespace LOVFiltering
{
    public class DataModel
    {
        /// <summary>
        /// A public field that is always the same instance, because the ColumnProperties setter
        /// clears and refills it instead of replacing it.
        /// </summary>
        public ObservableCollection<Model> ColumnProp = new ObservableCollection<Model>();
        DataTable data;

        public DataTable ReportData
        {
            get { return data; }
            set { data = value; }
        }

        public DataTable ColumnProperties
        {
            set
            {
                // Clearing comes first, so if a later row fails to parse, the collection keeps
                // only the rows read before it.
                ColumnProp.Clear();
                foreach (DataRow row in value.Rows)
                {
                    // Int32.Parse reads report id, width, order and ColumnVisible as text, so an
                    // empty cell or a non-integer there throws. The caption comes from the
                    // langstring column.
                    Model m = new Model
                    {
                        ReportId = Int32.Parse(row["rd_report_id"].ToString()),
                        ColumnName = row["rd_column_name"].ToString(),
                        ColumnCaption = row["langstring"].ToString(),
                        ColumnWidth = Int32.Parse(row["rd_column_width"].ToString()),
                        ColumnType = row["rd_column_type"].ToString(),
                        ColumnFormat = row["rd_column_format"].ToString(),
                        ColumnImage = row["rd_column_image"].ToString(),
                        ColumnOrder = Int32.Parse(row["rd_column_order"].ToString()),
                        ColumnAlign = row["rd_column_align"].ToString(),
                        ColumnParamName = row["rd_column_paramnames"].ToString(),
                        ColumnParamValue = row["rd_column_paramcolumn"].ToString(),
                        ColumnPosition = row["rd_column_position"].ToString(),
                        ColumnStyle = row["columnstyle"].ToString(),
                        ColumnVisible = Int32.Parse(row["ColumnVisible"].ToString()),
                        IsSelected = 0

                    };
                    ColumnProp.Add(m);
                }
            }
        }

    }
}
