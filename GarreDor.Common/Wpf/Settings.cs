using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace GarreDor.Common
{
    /// <summary>
    /// Report column settings: the dialog lists the report's columns (getReportProperty, table 1)
    /// and saves their width and order into report_dtl; built from the report's own column table
    /// (columnname / columnorder / columnwidth) it saves at once.
    /// </summary>
    public partial class Settings : Window
    {
        readonly int reportId;
        readonly DataTable columns;

        public Settings(int reportId, DataSet colProp, int menuId)
            : this(reportId, colProp, menuId, false, false, false)
        {
        }

        public Settings(int reportId, DataSet colProp, int menuId, bool editCaption, bool editWidth, bool isProcedure)
        {
            this.reportId = reportId;
            columns = colProp.Tables[1];
            Title = "Report Settings";
            Width = 500;
            Height = 450;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            DockPanel panel = new DockPanel();
            Button save = new Button { Content = "Save", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            save.Click += (s, e) => { Save(); Close(); };
            DockPanel.SetDock(save, Dock.Bottom);
            panel.Children.Add(save);
            panel.Children.Add(new DataGrid { ItemsSource = columns.DefaultView, AutoGenerateColumns = true, CanUserAddRows = false });
            Content = panel;
        }

        /// <summary>Saves the column order and widths of a shown report at once.</summary>
        public Settings(int reportId, DataSet columnData)
        {
            this.reportId = reportId;
            foreach (DataRow dr in columnData.Tables[1].Rows)
            {
                SaveColumn(dr["columnname"].ToString(), CommonUtil.ConvertToInt(dr["columnorder"]), CommonUtil.ConvertToInt(dr["columnwidth"]));
            }
            AppMessages.DisplayAlertMessage("Saved...");
        }

        void Save()
        {
            foreach (DataRow dr in columns.Rows)
            {
                SaveColumn(dr["rd_column_name"].ToString(), CommonUtil.ConvertToInt(dr["rd_column_order"]), CommonUtil.ConvertToInt(dr["rd_column_width"]));
            }
        }

        void SaveColumn(string columnName, int order, int width)
        {
            new DatabaseUtil().ExecuteStatement("Update report_dtl Set rd_column_order=@order, rd_column_width=@width where rd_report_id=@reportid and rd_column_name=@name",
                new List<KeyValuePair>
                {
                    new KeyValuePair("@order", order),
                    new KeyValuePair("@width", width),
                    new KeyValuePair("@reportid", reportId),
                    new KeyValuePair("@name", columnName)
                });
        }
    }
}
