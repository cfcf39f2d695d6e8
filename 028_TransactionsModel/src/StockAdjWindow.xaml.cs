/*
 * Lets the user edit the batch rows of one product and saves only the rows that changed. On load,
 * a stored procedure result fills two collections: StockData is bound to the DGVRtn grid, and
 * TmpStockData keeps the values as loaded. Key handlers restrict what each column accepts and open
 * tax pick lists. Save runs ValidateValue, which gathers changed rows into ValidStockData and
 * checks each one, and only then hands them to SaveData. Closing the window by any route raises
 * BatchFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using GarreDor.Common;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Data;
using System.ComponentModel;
using DataGridCell = System.Windows.Controls.DataGridCell;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;
using DataGridBoundColumn = System.Windows.Controls.DataGridBoundColumn;

namespace TransactionsModel
{
    /// <summary>
    /// Interaction logic for StockAdjWindow.xaml
    /// </summary>
    public partial class StockAdjWindow : Window
    {
        /// <summary>
        /// Product whose batches are loaded. It is set once in the constructor and passed to the
        /// stored procedure.
        /// </summary>
        private int ProductCode = 0;

        public delegate void BatchFinishedEventHandler();
        public event BatchFinishedEventHandler BatchFinished;

        ObservableCollection<TransactionData> StockData = new ObservableCollection<TransactionData>();
        /// <summary>
        /// Baseline loaded from the same query. ValidateValue compares each edited row against the
        /// row here with the same BatchCode.
        /// </summary>
        ObservableCollection<TransactionData> TmpStockData = new ObservableCollection<TransactionData>();
        /// <summary>
        /// Rebuilt on every save attempt with just the changed rows; only these rows are saved.
        /// </summary>
        ObservableCollection<TransactionData> ValidStockData = new ObservableCollection<TransactionData>();
        /// <summary>
        /// Set from Prod_MustMRP of the first loaded row. While true, a changed row with MRPRate 0
        /// is rejected.
        /// </summary>
        private bool MustMRP = true;

        public void RaiseBatchFinishedEvent()
        {
            if (BatchFinished != null)
                this.BatchFinished();
        }

        /// <summary>
        /// A non-empty strbatch only changes the caption label. The grid handlers are attached to
        /// the Preview events so they run before the DataGrid handles the key itself.
        /// </summary>
        public StockAdjWindow(int ProductCode, String strbatch = "")
        {
            InitializeComponent();
            this.ProductCode = ProductCode;

            if (strbatch != "")
                labbatch.Content = "Batch:" + strbatch;
                     
            Closing += new CancelEventHandler(BatchWindow_Closing);
            this.Loaded += new RoutedEventHandler(BatchWindow_Loaded);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(StockAdjWindow_KeyDown);
            this.ContentRendered += StockAdjWindow_ContentRendered;
            DGVRtn.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(DGVRtn_PreviewKeyDown);
            DGVRtn.PreviewTextInput += new TextCompositionEventHandler(DGVRtn_PreviewTextInput);
        }

        /// <summary>
        /// Column 3 is editable only when GlobalVariables.VerticalId is 1.
        /// </summary>
        private void StockAdjWindow_ContentRendered(object sender, EventArgs e)
        {
            if (GlobalVariables.VerticalId == 1)
            {
                DGVRtn.Columns[3].IsReadOnly = false;
            }
            else {
                DGVRtn.Columns[3].IsReadOnly = true;
            }
        }

        /// <summary>
        /// Escape and F3 act as the Cancel and Save buttons by raising their Click events, so the
        /// same handlers run as for a mouse click.
        /// </summary>
        private void StockAdjWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                btnCancel.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
            if (e.Key == Key.F3)
            {
                btnSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Checks typed characters while the current cell holds a TextBox; holding Backspace skips
        /// the check. Setting Handled to true drops the character. Expiry input must keep a valid
        /// month/year pattern, and the three rate columns refuse characters that
        /// CommonUtil.CheckIsExceedMaxValue flags.
        /// </summary>
        private void DGVRtn_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!Keyboard.IsKeyDown(Key.Back))
            {
                TextBox txt = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(DGVRtn.CurrentCell),"");
                if (txt != null)
                {
                    switch (DGVRtn.CurrentColumn.SortMemberPath)
                    {
                        case "Expiry":
                            e.Handled = !CommonUtil.IsValidMonthYear(txt, e.Text, "MONTHYEAR");
                            return;
                        case "MRPRate":
                        case "Rate":
                        case "PRate":
                            e.Handled = CommonUtil.CheckIsExceedMaxValue(txt, 0, e.Text, 2);
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the current cell's editor if there is one, otherwise its display TextBlock. The
        /// key handler uses this so Backspace and Delete clear the whole value rather than one
        /// character.
        /// </summary>
        private void ClearText()
        {
            TextBox txt = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(DGVRtn.CurrentCell),"");
            TextBlock lbl = CommonUtil.FindChild<TextBlock>(DataGridUtil.GetCell(DGVRtn.CurrentCell), "");
            if (txt != null)
                txt.Text = "";
            else if (lbl != null)
                lbl.Text = "";
        }

        /// <summary>
        /// Navigation keys, Escape and F3 pass through untouched, so the grid can still move and
        /// the window shortcuts still fire. Any other key is filtered by the column's
        /// SortMemberPath; columns not listed accept the key as it is.
        /// </summary>
        void DGVRtn_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Down 
                && e.Key != Key.Up
                && e.Key != Key.Left
                && e.Key != Key.Right
                && e.Key != Key.Next
                && e.Key != Key.Prior
                && e.Key != Key.Home
                && e.Key != Key.Escape
                && e.Key != Key.F3)
            {
                if (DGVRtn.CurrentColumn == null)
                    return;
                // Ignore readonly columns.
                if (DGVRtn.CurrentColumn.IsReadOnly)
                {
                    e.Handled = true;
                    return;
                }
                string lovname;
                Dictionary<string, string> ParamValues;
                Window window;
                switch (DGVRtn.CurrentColumn.SortMemberPath)
                {
                    // Quantity columns accept only what CommonUtil.CheckIsInteger allows, and
                    // Backspace or Delete clears the value.
                    case "BaseUnit":
                    case "Qty":
                    case "Free":
                        if (e.Key == Key.Back || e.Key == Key.Delete)
                        {
                            ClearText();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            e.Handled = !CommonUtil.CheckIsInteger(e);
                            return;
                        }
                    case "MRPRate":
                    case "Rate":
                    case "PRate":
                        if (e.Key == Key.Back || e.Key == Key.Delete)
                        {
                            ClearText();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            // In edit mode the TextBox content is used to judge decimal input.
                            // Outside edit mode only integer keys may start an edit.
                            TextBox txt = CommonUtil.FindChild<TextBox>(DataGridUtil.GetCell(DGVRtn.CurrentCell), "");
                            if (txt != null)
                                e.Handled = !CommonUtil.CheckIsNumber(txt, e);
                            else
                                e.Handled = !CommonUtil.CheckIsInteger(e);
                            return;
                        }
                    case "Expiry":
                        if (e.Key == Key.Back || e.Key == Key.Delete)
                        {
                            ClearText();
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            e.Handled = !CommonUtil.CheckIsDate(e);
                            return;
                        }
                    // Tax cells are never typed into. Enter passes through so the grid can commit
                    // and move on; every other key is swallowed and opens a pick list instead.
                    case "Tax":
                    case "STax":
                        if (e.Key == Key.Enter || e.Key == Key.Return)
                        {
                            e.Handled = false;
                            return;
                        }
                        else
                        {
                            e.Handled = true;
                            ParamValues = new Dictionary<String, String>();
                            ParamValues.Add("<<TAXTYPE>>", "1");
                            window = Window.GetWindow(this);
                            // Tax uses the purtax list and fills TaxCode and Tax; STax uses the
                            // tax list and fills STaxCode and STax. Both pass <<TAXTYPE>> as 1. A
                            // null result from ShowLOV leaves the row unchanged, and a tax_code
                            // that is not an integer makes int.Parse throw.
                            if (DGVRtn.CurrentColumn.SortMemberPath.Equals("Tax"))
                            {
                                lovname = "purtax";
                                DataRowView objRow = GarreDor.Common.LOV.ShowLOV(window, 500, 500, lovname, "", ParamValues);

                                if (objRow != null)
                                {
                                    TransactionData item;
                                    if ((item = DGVRtn.CurrentItem as TransactionData) != null)
                                    {
                                        item.TaxCode = int.Parse(objRow["tax_code"].ToString());
                                        item.Tax = objRow["tax_description"].ToString();
                                    }
                                }
                                return;
                            }
                            else
                            {
                                lovname = "tax";
                                DataRowView objRow = GarreDor.Common.LOV.ShowLOV(window, 500, 500, lovname, "", ParamValues);

                                if (objRow != null)
                                {
                                    TransactionData item;
                                    if ((item = DGVRtn.CurrentItem as TransactionData) != null)
                                    {
                                        
                                        item.STaxCode = int.Parse(objRow["tax_code"].ToString());
                                        item.STax = objRow["tax_description"].ToString();
                                    }
                                }
                                return;
                            }
                            
                        }
                }

                return;
            }
        }


        void BatchWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Loaddetails();
        }

        /// <summary>
        /// Resets MustMRP before the query, so a product with no rows keeps requiring MRP. Both
        /// collections are filled from the same DataTable. When rows exist, the cell at row 0,
        /// column 1 is selected and focused so typing can start at once.
        /// </summary>
        private void Loaddetails()
        {
            MustMRP = true;
            List<KeyValuePair> dbkeyvaluepair = new List<KeyValuePair>();
            dbkeyvaluepair.Add(new KeyValuePair("@ProductCode", ProductCode));
            dbkeyvaluepair.Add(new KeyValuePair("@companyid", GlobalVariables.companyCode));
            DatabaseUtil dbhelper = new DatabaseUtil();
            DataTable dt = dbhelper.ExecuteProcedure("getProductDataForStockUpdate", dbkeyvaluepair);
            GarreDor.Common.DataClass.SetDataToObject(dt, StockData);
            GarreDor.Common.DataClass.SetDataToObject(dt, TmpStockData);
            DGVRtn.ItemsSource = StockData;
            if(StockData!=null && StockData.Count > 0)
            {
                // Only the first row's Prod_MustMRP decides the flag for every batch; the value
                // "1" means MRP is required.
                MustMRP = dt.Rows[0]["Prod_MustMRP"].ToString() == "1" ? true : false;
                DataGridCell cell = DataGridUtil.GetNextCell(DGVRtn, 0, 1);
                if (cell != null)
                {
                    cell.IsSelected = true;
                    cell.Focus();
                }
            }
        }


        /// <summary>
        /// Fires on every close: after a successful save, on Cancel and on Escape.
        /// </summary>
        void BatchWindow_Closing(object sender, CancelEventArgs e)
        {
            RaiseBatchFinishedEvent();
        }

        /// <summary>
        /// Nothing is saved unless every changed row passes ValidateValue. A successful save shows
        /// a message and closes the window. When SaveStockAdjustments returns false, the window
        /// stays open and no message is shown here. With no changed rows, only a warning is shown.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (!ValidateValue())
                return;
            SaveData bData = new SaveData(1);
            if (ValidStockData.Count>0)
            {
                if (bData.SaveStockAdjustments(ValidStockData))
                {
                    AppMessages.DisplayMessage("Success", "Updated Successfully", "Updated Successfully  ");
                    Close();
                }
            }
            else
                AppMessages.DisplayMessage("Warning", "Warning", "No Changes to Update  ");
        }

        /// <summary>
        /// Works in two passes. The first collects rows whose ten compared fields differ from the
        /// baseline row with the same BatchCode. The second checks each collected row in order. The
        /// first failure shows a message naming the row's Sno and returns false, so later rows are
        /// not checked. True means every changed row passed, or none changed.
        /// </summary>
        private bool ValidateValue()
        {
            Boolean Success = false;

            ValidStockData.Clear();

            foreach (TransactionData data in StockData)
            {
                TransactionData tdata = TmpStockData.FirstOrDefault(x => x.BatchCode == data.BatchCode);

                if (data.Batch != tdata.Batch
                    || data.Expiry != tdata.Expiry
                    || data.Qty != tdata.Qty 
                    || data.Free != tdata.Free
                    || data.BaseUnit != tdata.BaseUnit
                    || data.MRPRate != tdata.MRPRate
                    || data.Rate != tdata.Rate
                    || data.PRate != tdata.PRate
                    || data.STaxCode!=tdata.STaxCode
                    || data.TaxCode!=tdata.TaxCode
                   )
                {
                    ValidStockData.Add(data);
                }
            }

            foreach (TransactionData ValidData in ValidStockData)
            {
                if (ValidData.BaseUnit == 0)
                {
                    AppMessages.DisplayAlertMessage("BaseUnit Should be greater than 0"+"\nPlease Check the Row "+ValidData.Sno);
                    return Success;
                }

                if (ValidData.MRPRate == 0 && MustMRP==true)
                {
                    AppMessages.DisplayAlertMessage("MRP Rate Should be greater than 0" + "\nPlease Check the Row " + ValidData.Sno);
                    return Success;
                }

                // Rate may exceed MRPRate only when MRPRate is 0, which the check above allows
                // while MustMRP is false. Example: MRPRate 100 with Rate 110 fails; MRPRate 0 with
                // Rate 110 passes this check.
                if (ValidData.Rate > ValidData.MRPRate && ValidData.MRPRate>0)
                {
                    AppMessages.DisplayAlertMessage("MRP Should be Greater than or equal to Sales Rate " + "\nPlease Check the Row " + ValidData.Sno);
                    return Success;
                }

                // Purchase rate must not exceed sales rate; for example, PRate 50 with Rate 40
                // fails.
                if (ValidData.PRate > ValidData.Rate)
                {
                    AppMessages.DisplayAlertMessage("Sales Rate Should be Greater than or equal to Purchase Rate " + "\nPlease Check the Row " + ValidData.Sno);
                    return Success;
                }

                Boolean ChkDate = (new ValidateFuncions()).CheckIsValidExpiryDate(ValidData.Expiry);
                if (!ChkDate)
                {
                    AppMessages.DisplayErrorMessage(this, "Enter Valid Expiry Date");
                    return Success;
                }
                String ValidExpiry = (new ValidateFuncions()).ChangeDateFormat(ValidData.Expiry);
                // An empty AllowExpiryDays setting counts as 0 days; a non-numeric one makes
                // int.Parse throw.
                String strExpiry = GlobalVariables.GetConfiguration("AllowExpiryDays").ToString();
                if (string.IsNullOrEmpty(strExpiry) || strExpiry.Trim().Length == 0)
                {
                    strExpiry = "0";
                }
                int ExpiryDays = int.Parse(strExpiry);
                DateTime dtExpiryDays = Convert.ToDateTime(System.DateTime.Today);
                Int64 dday = Convert.ToInt64(ExpiryDays);
                dtExpiryDays = dtExpiryDays.AddDays(dday);
                if (ValidExpiry != null && ValidExpiry.Length > 0)
                {
                    // The expiry must fall after both the current time and today plus
                    // AllowExpiryDays. Example: with 30 configured, an expiry exactly 30 days from
                    // today is rejected and one 31 days away passes. An empty converted date skips
                    // this test.
                    if ( DateTime.Parse(ValidExpiry) <= System.DateTime.Now || DateTime.Parse(ValidExpiry) <= dtExpiryDays)
                    {
                        AppMessages.DisplayAlertMessage("Minimum Expiry Day Should be " + ExpiryDays + " Days " + "\nPlease Check the Row " + ValidData.Sno);
                        return Success;
                    }
                }               
            }
            Success = true;
            return Success;
        }

        void txtExpiry_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        /// <summary>
        /// Checks a month/year entry keystroke by keystroke from the caret position. At caret 0 any
        /// character is accepted. At caret 1 the two digits form the month: a value above 12 is
        /// refused. Otherwise the box becomes the month plus a slash (typing "2" after "1" gives
        /// "12/"), the caret moves to the end, and false is returned because the digit is already
        /// written. Caret 2 is refused. Past caret 2 the text may reach 7 characters for MONTHYEAR,
        /// or 10 otherwise.
        /// </summary>
        private Boolean IsValidMonthYear(TextBoxWatermarked.TextBoxWatermarked txtbox, string txt, string inputType)
        {
            Boolean isValid = false;
            int chkrIndex = txtbox.CaretIndex;
            String monthYear = txtbox.Text + txt;
            if (chkrIndex == 0)
            {
                isValid = true;
            }
            if (chkrIndex == 1)
            {
                if (monthYear.Length > 0 && int.Parse(monthYear) > 12)
                {
                    isValid = false;
                }
                else
                {
                    txtbox.Text = monthYear + "/";
                    txtbox.CaretIndex = txtbox.Text.Length;
                }
            }
            else if (chkrIndex > 2)
            {
                if (inputType.ToUpper().Equals("MONTHYEAR"))
                {
                    isValid = monthYear.Length > 7 ? false : true;
                }
                else
                {
                    isValid = monthYear.Length > 10 ? false : true;
                }
            }
            return isValid;
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    /// Text column whose display and editing elements use different bindings. The display element
    /// keeps the column's Path and Converter with the default mode. The editing element uses the
    /// same Path two-way without the converter, so the user edits the raw value rather than the
    /// formatted text.
    /// </summary>
    public class ExDataGridTextColumn : DataGridTextColumn
    {
        public static string GetName(DependencyObject obj)
        {
            return (String)obj.GetValue(NameProperty);
        }

        public static void SetName(DependencyObject obj, string value)
        {
            obj.SetValue(NameProperty, value);
        }

        /// <summary>
        /// Attached string property registered on this type, defaulting to an empty string.
        /// </summary>
        public static readonly DependencyProperty NameProperty =
          DependencyProperty.RegisterAttached("Name", typeof(string),
           typeof(ExDataGridTextColumn), new UIPropertyMetadata(""));

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var ele = (TextBlock)base.GenerateElement(cell, dataItem);

            ele.SetBinding(TextBlock.TextProperty, GetFormattedTextBinding());
            return ele;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            var ele = (TextBox)base.GenerateEditingElement(cell, dataItem);

            ele.SetBinding(TextBox.TextProperty, GetTextBinding());
            return ele;
        }

        private Binding GetTextBinding()
        {
            // Returns a blank Binding when the column has none. The field is replaced on every
            // call, so each generated editor gets its own Binding object.
            var originalBinding = (System.Windows.Data.Binding)((DataGridBoundColumn)this).Binding;

            if (originalBinding == null)
                return new Binding();

            unformattedBinding = new Binding
            {
                Path = originalBinding.Path,
                Mode = BindingMode.TwoWay,
            };

            return unformattedBinding;
        }

        Binding formattedBinding;
        private Binding GetFormattedTextBinding()
        {
            // Same pattern as GetTextBinding, but the Converter is kept so the display element
            // shows the formatted value.
            var originalBinding = (System.Windows.Data.Binding)((DataGridBoundColumn)this).Binding;
            if (originalBinding == null)
                return new Binding();

            formattedBinding = new Binding
            {
                Path = originalBinding.Path,
                Converter = originalBinding.Converter,
            };

            return formattedBinding;
        }

        Binding unformattedBinding;
    }
}
