using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DataGridEx
{
    /// <summary>
    /// The report grid of DataGridExtension: builds its columns from the report_dtl rows, each header
    /// holding a filter box named after the column (a change raises RefreshDataEvent with the box as
    /// sender), and hands out the report data a page at a time.
    /// </summary>
    public class FilterableDataGrid : DataGrid
    {
        public Dictionary<string, string> queryParam = new Dictionary<string, string>();
        public Dictionary<string, string> columnDataTypes = new Dictionary<string, string>();

        public event RoutedEventHandler RefreshDataEvent;

        DataTable source = new DataTable();

        public FilterableDataGrid()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            PageSize = 10;
            CurPage = 1;
            TotPage = 1;
        }

        public int CurPage { get; set; }

        public int TotPage { get; set; }

        public int PageSize { get; set; }

        public bool FullTextSearch { get; set; }

        public bool SetGridReadonly
        {
            set { IsReadOnly = value; }
        }

        /// <summary>Report columns (report_dtl rows): name, caption, width and data type.</summary>
        public DataTable ColumnProperties
        {
            set
            {
                Columns.Clear();
                columnDataTypes.Clear();
                queryParam.Clear();
                foreach (DataRow dr in value.Rows)
                {
                    string name = dr["rd_column_name"].ToString();
                    int width = Int32.Parse(dr["rd_column_width"].ToString());
                    columnDataTypes[name] = dr["rd_column_type"].ToString();

                    TextBox filter = new TextBox { Name = name, MinWidth = 40 };
                    filter.TextChanged += (s, e) => { if (RefreshDataEvent != null) RefreshDataEvent(s, e); };
                    StackPanel header = new StackPanel();
                    header.Children.Add(new TextBlock { Text = dr["langstring"].ToString() });
                    header.Children.Add(filter);

                    Columns.Add(new DataGridTextColumn
                    {
                        Header = header,
                        Binding = new Binding(name),
                        SortMemberPath = name,
                        Width = width,
                        Visibility = width > 0 ? Visibility.Visible : Visibility.Collapsed
                    });
                }
            }
        }

        /// <summary>The whole report data; paging starts again at page 1.</summary>
        public DataTable SourceProperties
        {
            set
            {
                source = value;
                CurPage = 1;
                TotPage = Math.Max(1, (source.Rows.Count + PageSize - 1) / PageSize);
            }
        }

        /// <summary>The rows of page <paramref name="page"/> (1 based).</summary>
        public DataTable ShowData(int page)
        {
            CurPage = Math.Min(Math.Max(page, 1), TotPage);
            DataTable pageData = source.Clone();
            int last = Math.Min(CurPage * PageSize, source.Rows.Count);
            for (int i = (CurPage - 1) * PageSize; i < last; i++)
            {
                pageData.ImportRow(source.Rows[i]);
            }
            return pageData;
        }

        public void SelectFirstRow(int index)
        {
            if (Items.Count > index)
            {
                SelectedIndex = index;
                ScrollIntoView(Items[index]);
            }
        }
    }
}
