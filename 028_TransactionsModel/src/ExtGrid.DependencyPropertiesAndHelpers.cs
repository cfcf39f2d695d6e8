/*
 * Provides the transaction grid's dependency properties, a clipboard copy handler and a temp-file
 * name helper, plus a few helpers used alongside the grid. searchByEnter.getValue looks up an SQL
 * template by list id and fills its placeholders from configuration and the transaction id. It
 * then runs the filled template and returns the rows. InputBox is a modal dialog that returns a
 * quantity whose sign comes from the Due/Excess check boxes. ModeTemplateSelecter picks a cell
 * template from a row's Editable text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data.SqlClient;
using GarreDor.Common;
using System.Collections.ObjectModel;
using TransactionsModel;


namespace TransactionsModel
{
    public partial class ExtGrid : UserControl, INotifyPropertyChanged
    {
        #region DependencyProperty

        /// <summary>
        /// The registered names differ from the field names (for example "TransactionId" for
        /// TranIdProperty), and bindings must use the registered name; the default here is 0.
        /// </summary>
        public static readonly DependencyProperty TranIdProperty = DependencyProperty.Register("TransactionId", typeof(int), typeof(ExtGrid), new PropertyMetadata(0));
        /// <summary>
        /// OperationMode defaults to 1 when no value is set.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("OperationMode", typeof(int), typeof(ExtGrid), new PropertyMetadata(1));
        public static readonly DependencyProperty AutoScreenProperty = DependencyProperty.Register("AutoScreen", typeof(Boolean), typeof(ExtGrid), new PropertyMetadata(false));
        /// <summary>
        /// No metadata is given, so the default value of this collection property is null.
        /// </summary>
        public static readonly DependencyProperty TransDetailDataProperty = DependencyProperty.Register("TransDetailData", typeof(ObservableCollection<TransactionData>), typeof(ExtGrid));
        public static readonly DependencyProperty RowNavigationProperty = DependencyProperty.Register("AllowRowNavigation", typeof(Boolean), typeof(ExtGrid), new PropertyMetadata(true));
        public static readonly DependencyProperty MultiCompanyTranIdProperty = DependencyProperty.Register("MultiCompanyTransactionId", typeof(int), typeof(ExtGrid), new PropertyMetadata(0));
        #endregion

        #region Events
        /// <summary>
        /// Selects every cell and copies through the Copy command, so the clipboard receives the
        /// grid's contents; any exception shows an alert and is logged instead of propagating.
        /// </summary>
        private void BtnCopyData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                myGrid.SelectAllCells();
                // IncludeHeader makes the copied text start with a line of column headers.
                myGrid.ClipboardCopyMode = System.Windows.Controls.DataGridClipboardCopyMode.IncludeHeader;
                // Targeting the command at myGrid runs the DataGrid's own copy handling, which
                // uses the selection and copy mode set just above.
                ApplicationCommands.Copy.Execute(null, myGrid);
                String resultat = (string)Clipboard.GetData(DataFormats.CommaSeparatedValue);
                String result = (string)Clipboard.GetData(DataFormats.Text);
                // Clears the temporary select-all so the user's view returns to no selection.
                myGrid.UnselectAllCells();
                AppMessages.DisplayAlertMessage("Data Copied..");
            }
            catch (Exception ex)
            {
                AppMessages.DisplayAlertMessage("Unable to Copy data...");
                CommonUtil.WriteErrorLog(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Joins the temp directory, a slash and a new GUID with the extension appended; the
        /// extension is used as given, so ".csv" yields a name ending in "&lt;guid&gt;.csv".
        /// </summary>
        public static string GetUniqueTempFileName(string sExtension)
        {
            string ret;
            ret = System.IO.Path.GetTempPath();
            string u = System.Guid.NewGuid().ToString() + sExtension;
            ret = ret + "/" + u;
            return ret;
        }
        #endregion

        public delegate void InvokeParentMethodEventHandler(object sender, RoutedEventArgs e);
    }

    internal static class searchByEnter
    {
        /// <summary>
        /// Uses three connections in turn: read the active template for lovId, read the detail
        /// field list, then run the filled template; if no template is found, the new empty
        /// DataTable is returned.
        /// </summary>
        public static DataTable getValue(string searchValue, string lovId, int TransactionID)
        {
            DataTable dt = new DataTable();
            SqlConnection mycon = new SqlConnection(GlobalVariables.SqlConnectionString);
            mycon.Open();
            SqlCommand cmd = new SqlCommand("select hlsh_query from Hierarchal_LOV_Setting_Head with(nolock) where hlsh_status=1 and hlsh_lovid=@lovId", mycon);
            // A null lovId is sent as an empty string rather than as a null parameter value.
            cmd.Parameters.AddWithValue("@lovId", lovId ?? string.Empty);
            var result = cmd.ExecuteScalar();
            cmd.Dispose();
            mycon.Close();
            mycon.Dispose();
            // ExecuteScalar returns null when no active row matches, which skips all further
            // queries.
            if (result != null)
            {
                // Doubling single quotes keeps the search value inside a quoted SQL literal in the
                // template, for example O'Neil becomes O''Neil.
                result = result.ToString().Replace("<<SEARCHVALUE>>", (searchValue ?? string.Empty).Replace("'", "''"));
                // Only the exact value "FIFO" selects MIN; any other BatchOrder value selects MAX.
                if (GlobalVariables.GetConfiguration("BatchOrder").Equals("FIFO"))
                {
                    result = result.ToString().Replace("<<MINMAX>>", "MIN");
                }
                else
                {
                    result = result.ToString().Replace("<<MINMAX>>", "MAX");
                }
                // Transaction ids 2 and 3 always get "=0"; other ids get "=0" only when
                // AllowNegativeStock is "1", otherwise "0". The two texts differ only by "=", so
                // the template text before the placeholder decides the resulting comparison.
                if (TransactionID == 2 || TransactionID == 3)
                {
                    result = result.ToString().Replace("<<QTYCONDITION>>", "=0");
                }
                else
                {
                    if (GlobalVariables.GetConfiguration("AllowNegativeStock").Equals("1"))
                    {
                        result = result.ToString().Replace("<<QTYCONDITION>>", "=0");
                    }
                    else
                    {
                        result = result.ToString().Replace("<<QTYCONDITION>>", "0");
                    }
                }
                // With multi-company on and a non-empty code list, the whole list replaces
                // <<COMPANYID>>; otherwise the single current company code is used.
                if (GlobalVariables.BlnmultiCompany && !string.IsNullOrEmpty(GlobalVariables.MulticompanyCodes))
                {
                    result = result.ToString().Replace("<<COMPANYID>>", GlobalVariables.MulticompanyCodes.ToString());
                }
                else
                {
                    result = result.ToString().Replace("<<COMPANYID>>", GlobalVariables.companyCode.ToString());
                }
                mycon = new SqlConnection(GlobalVariables.SqlConnectionString);
                mycon.Open();
                // Loads every active detail row in hlsd_order sequence.
                cmd = new SqlCommand("select hlsd_fieldname,hlsd_fielddatatype from Hierarchal_LOV_Setting_Detail with(nolock) where hlsd_status=1 order by hlsd_order ", mycon);
                DataTable columns = new DataTable();
                columns.Load(cmd.ExecuteReader());
                cmd.Dispose();
                mycon.Close();
                mycon.Dispose();                
                
                mycon = new SqlConnection(GlobalVariables.SqlConnectionString);
                mycon.Open();
                // The filled template runs as the command text, so dt's columns are whatever that
                // query returns.
                cmd = new SqlCommand(result.ToString(), mycon);
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                mycon.Close();
                mycon.Dispose();
            }
            return dt;
        }

    }

    public class FilteringDataGrid : System.Windows.Controls.DataGrid
    {
        bool LovOpened = false;
        string CurrentItemDataType = "varchar";
        string mode="add";

        /// <summary>
        /// Initializes a new instance of the **FilteringDataGrid** class
        /// </summary>
        public FilteringDataGrid()
            : base()
        {

        }
        
        protected override void OnAutoGeneratedColumns(EventArgs e)
        {
            base.OnAutoGeneratedColumns(e);
            if(mode=="add")
            {
                int count = this.Columns.Count;
            }
        }   
    }

    public partial class InputBox : Window
    {
        /// <summary>
        /// Read by the caller after the dialog closes: empty on cancel, otherwise the entered
        /// amount, negated when Excess is checked.
        /// </summary>
        public string StrRtn;
        /// <summary>
        /// Upper limit used to check the entered value when the caption is "Due quantity".
        /// </summary>
        public string Validatevalue;

        /// <summary>
        /// A negative starting value is shown as its positive amount with Excess checked, so "-5"
        /// displays "5"; otherwise Due is checked.
        /// </summary>
        public InputBox(string Strcaption, string Stroptionvalue = "",string Value="") 
        {
            InitializeComponent();
            Caption.Text = Strcaption;
            InputTextBox.Text = Stroptionvalue;
            Validatevalue = Value;
            ChkDue.IsChecked = true;
            if(CommonUtil.ConvertToDecimal(InputTextBox.Text)<0)
            {
                ChkDue.IsChecked = false;
                ChkExcess.IsChecked = true;
                InputTextBox.Text = (CommonUtil.ConvertToDecimal(InputTextBox.Text) * -1).ToString();
             }
        }

        /// <summary>
        /// The limit check runs only when the caption is exactly "Due quantity" and Due is checked.
        /// With Validatevalue "10", input "12" shows an alert and leaves the dialog open. Otherwise
        /// Excess turns "5" into "-5" before DialogResult true closes the dialog.
        /// </summary>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            StrRtn = InputTextBox.Text;
            if (Caption.Text == "Due quantity")
            {
                if (ChkDue.IsChecked == true)
                {
                    if (CommonUtil.ConvertToDecimal(Validatevalue) < CommonUtil.ConvertToDecimal(StrRtn))
                    {
                        AppMessages.DisplayAlertMessage("Due Qty greater than  Qty...!");
                        return;                    
                    }
                }
            }
            if(ChkExcess.IsChecked==true)
            {
                StrRtn = (CommonUtil.ConvertToDecimal(StrRtn) * -1).ToString();
            }
            this.DialogResult = true;
            this.Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            StrRtn = string.Empty;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Return follows the same steps as the Yes button but ignores an empty box. Escape raises
        /// NoButton's Click routed event, so cancelling runs through whatever handler is attached
        /// to that button.
        /// </summary>
        private void InputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (InputTextBox.Text != "")
                {
                    StrRtn = InputTextBox.Text;
                    if (Caption.Text == "Due quantity")
                    {
                        if (ChkDue.IsChecked == true)
                        {
                            if (CommonUtil.ConvertToDecimal(Validatevalue) < CommonUtil.ConvertToDecimal(StrRtn))
                            {
                                AppMessages.DisplayAlertMessage("Due Qty greater than  Qty...!");
                                return;                                
                            }
                        }
                    }
                    if (ChkExcess.IsChecked == true)
                    {
                        StrRtn = (CommonUtil.ConvertToDecimal(StrRtn) *(-1)).ToString();
                    }
                    this.DialogResult = true;
                    this.Close();
                }
            }
            else if (e.Key == Key.Escape)
            {
                NoButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Rejects any typed text that is not all number characters, so "-" and "." cannot be typed
        /// and the sign comes only from the check boxes.
        /// </summary>
        private void InputTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Text))
            {
                if (e.Text.All(Char.IsNumber))
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Return on the Due check box moves focus to the input with its text selected, so the next
        /// keystrokes replace it.
        /// </summary>
        private void ChkDue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                InputTextBox.SelectAll();
                InputTextBox.Focus();
            }
        }
    }

    /*Transaction Grid Supporting Class*/
    public class ModeTemplateSelecter : DataTemplateSelector
    {
        public DataTemplate NormalTemplate { get; set; }
        public DataTemplate EditTemplate { get; set; }

        /// <summary>
        /// Editable "Add" gives NormalTemplate and "Edit" gives EditTemplate. Any other value, or
        /// an item that is not TransactionData, returns null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var trndata = item as TransactionData;
            if (trndata != null)
            {
                if (trndata.Editable.Equals("Add"))
                {
                    return NormalTemplate;
                }
                if (trndata.Editable.Equals("Edit"))
                {
                    return EditTemplate;
                }
                return null;
            }
            else
            {
                return null;
            }           
        }
    }
}
