/*
 * Hosts the lovfilter grid as a modal picker. The constructor applies the configured
 * ScreenFontSize when it is nonzero and passes the search text, query parameters, multi-select
 * flag, LOV id and default focus to the grid. When the grid raises ExecuteMethod, the sender is
 * stored in drv if it is a DataRowView, or in Cldrv if it is a collection of them, and the window
 * closes. LOV then reads Result or MResult.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LOVFiltering;
using GarreDor.Common;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for LOVWindow.xaml
    /// </summary>
    public partial class LOVWindow : Window
    {
        private System.Data.DataRowView drv;
        private ObservableCollection<System.Data.DataRowView> Cldrv;

        public LOVWindow(string lovid, string defaultsearch, System.Collections.Generic.Dictionary<string, string> param, bool MultiSelect, string defaultfocus)
        {
            InitializeComponent();
            if (CommonUtil.ConvertTodouble(GlobalVariables.GetConfiguration("ScreenFontSize").ToString()) != 0)
                this.FontSize = CommonUtil.ConvertTodouble(GlobalVariables.GetConfiguration("ScreenFontSize").ToString());
            NoRecord = false;
            lovfilter.ExecuteMethod += new LovGrid.MyOwnLovEventHandler(this.lovfilter_ExecuteMethod);
            lovfilter.DefaultSearch = defaultsearch;
            lovfilter.QueryParam = param;
            lovfilter.AllowMultiSearch = MultiSelect;
            lovfilter.LovId = lovid;
            lovfilter.Defaultfocus = defaultfocus;
            // Read only after every filter property has been set, so NoRecord reflects the
            // configured filter.
            NoRecord = lovfilter.NoRecord;
        }


        /// <summary>
        /// The sender carries the selection: a DataRowView for single select, or an
        /// ObservableCollection for multi select. A null sender just closes the window without
        /// storing a selection.
        /// </summary>
        private void lovfilter_ExecuteMethod(object sender, EventArgs e)
        {
            NoRecord = lovfilter.NoRecord;
            if (sender != null)
            {
                if (sender.GetType().Name == "DataRowView")
                {
                    System.Data.DataRowView drvtest = sender as System.Data.DataRowView;
                    if (drvtest != null)
                        this.drv = drvtest as System.Data.DataRowView;
                }
                else
                {
                    ObservableCollection<System.Data.DataRowView> Cldrvtest = sender as ObservableCollection<System.Data.DataRowView>;
                    if (Cldrvtest != null)
                    {
                        Cldrv = new ObservableCollection<System.Data.DataRowView>();
                        Cldrv = Cldrvtest as ObservableCollection<System.Data.DataRowView>;
                    }
                }
            }
            Close();
        }

        /// <summary>
        /// Escape or Return closes the window without storing a selection; marking the event
        /// handled stops further key processing.
        /// </summary>
        void winMain_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                Close();
                e.Handled = true;
            }
        }

        public System.Data.DataRowView Result
        {
            get
            {
                return drv;
            }
        }
        public ObservableCollection<System.Data.DataRowView> MResult
        {
            get
            {
                return Cldrv;
            }
        }

        /// <summary>
        /// True when the filter has nothing to show; LOV checks it to decide whether to show the
        /// dialog.
        /// </summary>
        public bool NoRecord
        {
            get;
            set;
        }
    }
}
