/*
 * Colours each data grid row from its bound data once the row loads. A row whose StartBy value is
 * filled gets one fixed background. An unstarted row is shaded by how large its WaitingBill count
 * is. The LoadingRow handler only queues the work, and AlterRow reads the row and paints it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using GarreDor.Common;
using System.Data;

namespace DistributionProcess
{
    /// <summary>
    /// Interaction logic for UrsDataGrid.xaml
    /// </summary>
    public partial class UrsDataGrid : System.Windows.Controls.UserControl
    {
        public UrsDataGrid()
        {
            InitializeComponent();
        }

        private void DGVData_LoadingRow(System.Object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // The recolouring is queued at Render priority instead of running inline, so it runs
            // after the row has finished loading and works on the same event args.
            Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() =>
            {
                AlterRow(e);

            }));
        }

        /// <summary>
        /// Reads the row's underlying DataRow and picks at most one background per rule. Each
        /// branch builds a new SolidColorBrush from a hex string and assigns it to the row.
        /// </summary>
        private void AlterRow(System.Windows.Controls.DataGridRowEventArgs e)
        {
            try
            {
                DataRow dr = (e.Row.Item as System.Data.DataRowView).Row;
                if (dr == null)
                {
                    return;

                }

                // WaitingBill shading applies only to tables that have that column and only to
                // rows whose StartBy is empty. The thresholds are tested from highest down, so a
                // count of 18 fails the over-20 test and takes the over-15 brush.
                if (dr.Table.Columns.Contains("WaitingBill") && string.IsNullOrEmpty(dr["StartBy"].ToString()))
                {
                    if ((CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 20))
                    {
                        Color brushColor = (Color)ColorConverter.ConvertFromString("#f4767c");

                        Brush brush = new SolidColorBrush(brushColor);

                        e.Row.Background = brush;
                    }
                    else if ((CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 15))
                    {
                        Color brushColor = (Color)ColorConverter.ConvertFromString("#fde8e9");

                        Brush brush = new SolidColorBrush(brushColor);

                        e.Row.Background = brush;
                    }
                    else if ((CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) > 5))
                    {
                        Color brushColor = (Color)ColorConverter.ConvertFromString("#ffffcc");

                        Brush brush = new SolidColorBrush(brushColor);

                        e.Row.Background = brush;
                    }
                    else if ((CommonUtil.ConvertToInt(dr["WaitingBill"].ToString()) < 5))
                    {
                        Color brushColor = (Color)ColorConverter.ConvertFromString("#ffffff");

                        Brush brush = new SolidColorBrush(brushColor);

                        e.Row.Background = brush;
                    }
                }
                // A filled StartBy overrides any WaitingBill shading, because this check runs last
                // and sets the background whenever it matches.
                if (!string.IsNullOrEmpty(dr["StartBy"].ToString()))
                {
                    Color brushColor = (Color)ColorConverter.ConvertFromString("#d2f8d2");

                    Brush brush = new SolidColorBrush(brushColor);

                    e.Row.Background = brush;
                }


            }
            catch
            {

            }
        }

        private void DGVData_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }

}
