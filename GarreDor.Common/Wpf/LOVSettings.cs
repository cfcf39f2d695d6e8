using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace GarreDor.Common
{
    /// <summary>LOV settings dialog: lists the LOV's columns (lov_dtl) and saves the widths typed.</summary>
    public partial class LOVSettings : Window
    {
        readonly string lovName;
        readonly DataTable columns;

        public LOVSettings(string lovName)
        {
            this.lovName = lovName;
            Title = "LOV Settings";
            Width = 420;
            Height = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            columns = new DatabaseUtil().ExecuteQuery("Select ld_column_name, ld_column_width from lov_dtl where ld_id=@lov",
                new List<KeyValuePair> { new KeyValuePair("@lov", lovName) });
            DockPanel panel = new DockPanel();
            Button save = new Button { Content = "Save", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            save.Click += (s, e) => { Save(); Close(); };
            DockPanel.SetDock(save, Dock.Bottom);
            panel.Children.Add(save);
            panel.Children.Add(new DataGrid { ItemsSource = columns.DefaultView, AutoGenerateColumns = true, CanUserAddRows = false });
            Content = panel;
        }

        void Save()
        {
            foreach (DataRow dr in columns.Rows)
            {
                new DatabaseUtil().ExecuteStatement("Update lov_dtl Set ld_column_width=@width where ld_column_name=@name and ld_id=@lov",
                    new List<KeyValuePair>
                    {
                        new KeyValuePair("@width", CommonUtil.ConvertToInt(dr["ld_column_width"])),
                        new KeyValuePair("@name", dr["ld_column_name"].ToString()),
                        new KeyValuePair("@lov", lovName)
                    });
            }
        }
    }
}
