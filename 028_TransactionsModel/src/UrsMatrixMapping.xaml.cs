/*
 * Provides a WPF control that picks a matrix entry for one product and config. Any typed
 * character, or Enter, in the text box runs a stored procedure to read the matrix codes mapped to
 * the product and turns them into an IN condition. It then opens the MatrixMaster lookup with the
 * config ID, group ID and that condition as placeholder values. A chosen row puts its caption in
 * the text box and its code in Tag. A missing mapping or an empty choice shows a warning. In every
 * case RowCompleted is raised and Updated records whether a value was picked. Caption, ConfigID,
 * GroupID and ProdCode must be set before the user types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GarreDor.Common;
using LOVFiltering;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for UrsMatrixMapping.xaml
    /// </summary>
    public partial class UrsMatrixMapping : UserControl
    {
        /// <summary>
        /// DtRow is backed by a dependency property. WPF bindings call SetValue directly, so the
        /// NotifyPropertyChanged in the CLR setter only runs when code assigns the property.
        /// </summary>
        public static readonly DependencyProperty DTrowProperty = DependencyProperty.Register("DtRow", typeof(DataTable), typeof(UrsMatrixMapping), new UIPropertyMetadata(null));

        public DataTable DtRow
        {
            get { return (DataTable)GetValue(DTrowProperty); }
            set { SetValue(DTrowProperty, value); NotifyPropertyChanged("DtRow"); }
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(UrsMatrixMapping), new UIPropertyMetadata(null));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); NotifyPropertyChanged("Caption"); }
        }

        public static readonly DependencyProperty ConfigIDProperty = DependencyProperty.Register("ConfigID", typeof(int), typeof(UrsMatrixMapping), new UIPropertyMetadata(0));

        public int ConfigID
        {
            get { return (int)GetValue(ConfigIDProperty); }
            set { SetValue(ConfigIDProperty, value); }
        }

        public static readonly DependencyProperty GroupIDProperty = DependencyProperty.Register("GroupID", typeof(int), typeof(UrsMatrixMapping), new UIPropertyMetadata(0));

        public int GroupID
        {
            get { return (int)GetValue(GroupIDProperty); }
            set { SetValue(GroupIDProperty, value); }
        }

        public static readonly DependencyProperty ProdCodeProperty = DependencyProperty.Register("ProdCode", typeof(int), typeof(UrsMatrixMapping), new UIPropertyMetadata(0));

        public int ProdCode
        {
            get { return (int)GetValue(ProdCodeProperty); }
            set { SetValue(ProdCodeProperty, value); }
        }

        /// <summary>
        /// Holds the outcome of the most recent lookup. OnRowComplete writes it just before
        /// RowCompleted fires, so handlers can read it.
        /// </summary>
        public static readonly DependencyProperty UpdatedProperty = DependencyProperty.Register("Updated", typeof(bool), typeof(UrsMatrixMapping), new UIPropertyMetadata(false));
        public bool Updated
        {
            get { return (bool)GetValue(UpdatedProperty); }
            set { SetValue(UpdatedProperty, value); }
        }

        private string mode = "";

        bool _hideRequest;
        bool _result;
        UIElement _parent;
        int tranid;
        bool LovOpened;

        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<ReportColumns> FilterData;

        public UrsMatrixMapping()
        {
            InitializeComponent();
            // Binds the XAML to the control's own dependency properties rather than to an
            // inherited context.
            this.DataContext = this;
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The label is copied once, so LoadData must run after Caption is set; later Caption
        /// changes do not reach the label.
        /// </summary>
        public void LoadData()
        {
            lblCattype.Content = Caption;
        }

        private void MyentryGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        public event EventHandler RowCompleted;

        /// <summary>
        /// Updated is written only when RowCompleted has a subscriber; without one, the outcome is
        /// not stored.
        /// </summary>
        protected virtual void OnRowComplete(bool Valid)
        {
            if (RowCompleted != null)
            {
                Updated = Valid;
                RowCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reads the matrix codes mapped to this product and config, then opens the MatrixMaster
        /// lookup limited to them. If there is no table, no row or an empty first cell, a warning
        /// is shown, RowCompleted reports false and the lookup is not opened.
        /// </summary>
        private void loadAttitudeData()
        {
            // Stays empty until a mapping is found. Every path that reaches the lookup has filled
            // it first.
            string cond = "";
            DatabaseUtil dbu = new DatabaseUtil();
            List<KeyValuePair> list = new List<KeyValuePair>();
            list.Add(new KeyValuePair("@CompanyCode", GlobalVariables.companyCode));
            list.Add(new KeyValuePair("@ProdCode", ProdCode));
            list.Add(new KeyValuePair("@ConfigID", ConfigID));
            // Only the first cell of the first row is used. It is spliced into an IN list, so a
            // value "3,7" gives the condition " and  MM_Code  in (3,7)".
            DataTable MMdata = dbu.ExecuteProcedure("GetProductMatrixcode", list);
            if (MMdata != null)
            {
                if(MMdata.Rows.Count > 0)
                {
                    // DBNull converts to an empty string, so a NULL mapping also takes this
                    // warning path.
                    if(String.IsNullOrEmpty(MMdata.Rows[0][0].ToString()))
                    {
                        AppMessages.DisplayAlertMessage(null, "Please Map " + Caption + " in Product Master and Try again..!", LogMessageType.Warning);
                        OnRowComplete(false);
                        return;
                    }
                    else
                    {
                        cond = " and  MM_Code  in (" + MMdata.Rows[0][0].ToString() + ")";
                    }
                }
                else
                {
                    AppMessages.DisplayAlertMessage(null, "Please Map " + Caption + " in Product Master and Try again..!", LogMessageType.Warning);
                    OnRowComplete(false);
                    return;
                }
            }
            else
            {
                AppMessages.DisplayAlertMessage(null, "Please Map " + Caption + " in Product Master and Try again..!", LogMessageType.Warning);
                OnRowComplete(false);
                return;
            }
            // The lookup receives these token/value pairs together with the MatrixMaster lookup
            // name. Condition narrows the list to the mapped codes.
            Dictionary<string, string> cValue = new Dictionary<string, string>();
            cValue.Add("<<MtxConfigID>>", ConfigID.ToString());
            cValue.Add("<<GroupCode>>", GroupID.ToString());
            cValue.Add("<<Condition>>", cond);
            LOV Lov = new LOV();
            // dr is null when the lookup closes without a selection. That case is reported as a
            // failure below.
            DataRowView dr = Lov.ShowLOV(null, 500, 500, "MatrixMaster", "", cValue, "");

            if (dr != null)
            {
                txtAttitude.Text = dr["MM_Caption"].ToString();
                // Tag carries the selected MM_Code as a string, for the handler of RowCompleted to
                // read.
                this.Tag = dr["MM_Code"].ToString();
                OnRowComplete(true);
            }
            else
            {
                AppMessages.DisplayAlertMessage(null, "Please Create New " + Caption + " and Try again..!", LogMessageType.Warning);
                OnRowComplete(false);
                return;
            }
        }

        private void root_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape is marked handled so it does not travel further, and _result is cleared.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                _result = false;
            }
        }

        private void txtAttitude_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                loadAttitudeData();
            }
        }

        /// <summary>
        /// Every typed character is swallowed and opens the lookup instead. The box therefore only
        /// ever shows a chosen caption, and each keystroke triggers a new procedure call and
        /// lookup.
        /// </summary>
        private void txtAttitude_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = true;
            loadAttitudeData();
        }
    }
}
