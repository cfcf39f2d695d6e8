/*
 * Builds a modal filter dialog from a collection of LovFilterData entries, adding one grid row per
 * entry grouped by FilterType ("LOV", then "Number", then "LOVTEXT") and a final row of buttons.
 * Each input control carries its entry in Tag, and the key handlers write that entry's
 * ColumnValue, ConditionString and ConditionStringToDisplay as the user picks list values or types
 * numbers and text. Go (button or F2) runs ApplyFilters, which validates, rebuilds number and text
 * conditions from the controls, and splits entries into ReportParams or an " and "-joined
 * FilterConditions string with a matching display string. Cancel or Escape stores "WinClose" in
 * FilterConditions before closing, so callers read these properties after the window closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarreDor.Common;
using WatermarkedTextBox = TextBoxWatermarked.TextBoxWatermarked;

namespace ReportControl
{
    /// <summary>
    /// LovFilterWindow
    /// </summary>
    public partial class LovFilterWindow : Window
    {
        /// <summary>
        /// Holds the collection passed to the constructor; LovFilterData is a reference type, so
        /// the handlers update the caller's own entries in place and the chosen values survive
        /// after the dialog closes.
        /// </summary>
        public ObservableCollection<LovFilterData> FilterData;

        /// <summary>
        /// Set to true only for the duration of each LOV.ShowLOV or LOV.MultiShowLOV call, and back
        /// to false when the call returns.
        /// </summary>
        private bool LovOpened;

        /// <summary>
        /// Mirrors the enabled state of the Skip button; Window_Loaded sets it to false when any
        /// LOV entry is mandatory, and the F3 shortcut checks it so the keyboard cannot reach a
        /// disabled Skip.
        /// </summary>
        private bool BtnSkip = true;

        public LovFilterWindow(ObservableCollection<LovFilterData> lovdata)
        {
            InitializeComponent();
            FilterData = lovdata;
            // Created here rather than in Window_Loaded so that btn_Click can clear it on any
            // path, including a shortcut pressed before loading finishes.
            ReportParams = new List<KeyValuePair>();
            // Handled at window level so the shortcuts work whichever child control has focus.
            this.KeyDown += new KeyEventHandler(LovFilterWindow_KeyDown);
        }

        /// <summary>
        /// Returns WPF's built-in placeholder command, which is never executed, for use in
        /// bindings.
        /// </summary>
        public ICommand NotACommand
        {
            get { return ApplicationCommands.NotACommand; }
        }

        public DataTable ColumnProperties { get; set; }

        /// <summary>
        /// After the window closes this is the joined condition string after Go, an empty string
        /// after Skip, or "WinClose" after Cancel or Escape.
        /// </summary>
        public string FilterConditions { get; set; }

        /// <summary>
        /// Display form of the conditions built by ApplyFilters, using ColumnCaption and the raw
        /// typed values; it also receives the display text of entries that carry a ParamaterName.
        /// </summary>
        public string FilterConditionstring { get; set; }

        /// <summary>
        /// One key/value pair per entry with a non-empty ParamaterName, filled by ApplyFilters;
        /// cleared at the start of every button action.
        /// </summary>
        public List<KeyValuePair> ReportParams { get; private set; }

        /// <summary>
        /// F2, F3 and F4 reuse btn_Click by passing a new Button whose Name matches the real button
        /// and null event arguments, which is why btn_Click checks e for null before setting
        /// Handled.
        /// </summary>
        private void LovFilterWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Same result as the Cancel button: callers recognise "WinClose" as a cancelled
                // dialog.
                FilterConditions = "WinClose";
                e.Handled = true;
                Close();
            }
            else if (e.Key == Key.F2)
            {
                btn_Click(new Button { Name = "btnOk" }, null);
            }
            else if (e.Key == Key.F3 && BtnSkip)
            {
                // F3 is ignored while BtnSkip is false, matching the disabled Skip button.
                btn_Click(new Button { Name = "btnSkip" }, null);
            }
            else if (e.Key == Key.F4)
            {
                btn_Click(new Button { Name = "btnclear" }, null);
            }
        }

        /// <summary>
        /// A typed character in an LOV box never edits the text directly; it is swallowed and
        /// passed as the starting search text for the list dialog. UrsNumber and UrsText also
        /// subscribe, but the exact type check returns early for them, so their typing is
        /// untouched.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender.GetType() != typeof(WatermarkedTextBox))
                return;

            // Marking the event handled stops the character from reaching the box, so the text
            // only changes through a list selection.
            e.Handled = true;
            WatermarkedTextBox textBox = (WatermarkedTextBox)sender;
            LovFilterData filter = textBox.Tag as LovFilterData;
            // Strips carriage return and line feed so an Enter composition does not become search
            // text.
            string searchText = e.Text.ToString().Replace("\r", "").Replace("\n", "");

            // A lovMultiselect of 0 opens the single-choice list; any other value opens the
            // multi-choice list.
            if (filter.lovMultiselect == 0)
            {
                LovOpened = true;
                DataRowView selectedRow = LOV.ShowLOV(Window.GetWindow(this), 500d, 500d, filter.LovName, searchText);
                LovOpened = false;
                // A null result means the list was closed without a choice, so the entry keeps its
                // previous value and condition.
                if (selectedRow != null)
                    ApplySingleSelection(textBox, filter, selectedRow);
            }
            else
            {
                LovOpened = true;
                ObservableCollection<DataRowView> selectedRows = LOV.MultiShowLOV(Window.GetWindow(this), 500d, 500d, filter.LovName, searchText);
                LovOpened = false;
                if (selectedRows != null)
                    ApplyMultiSelection(textBox, filter, selectedRows);
            }
            // Focus moves to the next field whether or not a value was chosen.
            CommonUtil.MoveNextField();
        }

        /// <summary>
        /// Dispatches on the exact runtime type of the sender; only WatermarkedTextBox reacts to
        /// Back and Delete, while UrsNumber and UrsText react only to Enter.
        /// </summary>
        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender.GetType() == typeof(WatermarkedTextBox))
            {
                WatermarkedTextBox textBox = (WatermarkedTextBox)sender;
                LovFilterData filter = textBox.Tag as LovFilterData;

                if (e.Key == Key.Return)
                {
                    // Enter on an empty LOV box opens the list with no search text; on a filled
                    // box it only moves focus on.
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        if (filter.lovMultiselect == 0)
                        {
                            LovOpened = true;
                            DataRowView selectedRow = LOV.ShowLOV(Window.GetWindow(this), 500d, 500d, filter.LovName);
                            LovOpened = false;
                            if (selectedRow != null)
                                ApplySingleSelection(textBox, filter, selectedRow);
                        }
                        else
                        {
                            LovOpened = true;
                            ObservableCollection<DataRowView> selectedRows = LOV.MultiShowLOV(Window.GetWindow(this), 500d, 500d, filter.LovName);
                            LovOpened = false;
                            if (selectedRows != null)
                                ApplyMultiSelection(textBox, filter, selectedRows);
                        }
                    }
                    CommonUtil.MoveNextField();
                }
                else if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    // Emptying the box, or leaving only whitespace, clears the condition and value
                    // so the entry stops filtering; EmailValue and ConditionStringToDisplay are
                    // not reset here.
                    if (string.IsNullOrEmpty(textBox.Text) || textBox.Text.Trim().Length == 0)
                    {
                        filter.ConditionString = "";
                        filter.ColumnValue = "";
                    }
                }
                textBox.Tag = filter;
            }
            else if (sender.GetType() == typeof(UrsNumber))
            {
                if (e.Key != Key.Return)
                    return;

                UrsNumber numberBox = (UrsNumber)sender;
                LovFilterData filter = numberBox.Tag as LovFilterData;
                string operatorText = numberBox.CboOperator.Text;
                string fromValue = numberBox.txtInputBox.Text;
                string toValue = numberBox.txtInputBox1.Text;

                string fromNumber;
                string toNumber;
                // For Between both values must parse; if either fails nothing on the entry
                // changes. Example: "1,000" and "2,000" in an en-US culture with ColumnName "Amt"
                // and no ParamaterName give ColumnValue "1,000~2,000" and ConditionString "Amt
                // Between 1000 and 2000".
                if (operatorText == "Between")
                {
                    if (TryFormatSqlNumber(fromValue, out fromNumber) && TryFormatSqlNumber(toValue, out toNumber))
                    {
                        filter.ColumnValue = fromValue + "~" + toValue;
                        // For number and text entries EmailColumnName stores the chosen operator
                        // text, which Window_Loaded reads back to preselect the operator when the
                        // dialog is reopened.
                        filter.EmailColumnName = operatorText;
                        filter.ConditionString = getOpearator(filter.ColumnName, "  " + operatorText + " " + fromNumber + " and " + toNumber, "Operator", filter.ParamaterName);
                        filter.ConditionStringToDisplay = getOpearator(filter.ColumnCaption, operatorText + " " + fromValue + " and " + toValue, "Operator", "");
                    }
                }
                else if (TryFormatSqlNumber(fromValue, out fromNumber))
                {
                    filter.ColumnValue = fromValue;
                    filter.EmailColumnName = operatorText;
                    filter.ConditionString = getOpearator(filter.ColumnName, operatorText + " " + fromNumber, "Operator", filter.ParamaterName);
                    filter.ConditionStringToDisplay = getOpearator(filter.ColumnCaption, operatorText + " " + fromValue, "Operator", "");
                }
                CommonUtil.MoveNextField();
            }
            else if (sender.GetType() == typeof(UrsText))
            {
                if (e.Key != Key.Return)
                    return;

                UrsText textFilterBox = (UrsText)sender;
                LovFilterData filter = textFilterBox.Tag as LovFilterData;
                string inputText = textFilterBox.txtInputBox.Text;

                // An empty box leaves the entry unchanged here; ApplyFilters resets it later.
                if (!string.IsNullOrEmpty(inputText))
                {
                    filter.ColumnValue = inputText;
                    filter.EmailColumnName = textFilterBox.CboOperator.Text;
                    // The operator's SelectedValue is a template whose "<<VAL>>" placeholder is
                    // replaced by the input with single quotes doubled, while the display text
                    // uses the operator's visible Text and the raw input.
                    filter.ConditionString = filter.ColumnName + textFilterBox.CboOperator.SelectedValue.ToString().Replace("<<VAL>>", EscapeSqlText(inputText));
                    filter.ConditionStringToDisplay = filter.ColumnCaption + textFilterBox.CboOperator.Text + " " + inputText;
                }
                CommonUtil.MoveNextField();
            }
        }

        /// <summary>
        /// Column 0 of the chosen row becomes the box text and ColumnValue, the ReturnColumnName
        /// column supplies the SQL value, and the ReturnColumnValue column supplies the display
        /// value. Any exception, for example a missing column, is swallowed, and fields already
        /// assigned before the failure keep their new values.
        /// </summary>
        private void ApplySingleSelection(WatermarkedTextBox textBox, LovFilterData filter, DataRowView selectedRow)
        {
            try
            {
                textBox.Text = selectedRow[0].ToString();
                filter.ColumnValue = textBox.Text;
                // FieldType picks the quoting in getOpearator; for example FieldType "varchar",
                // ColumnName "CUST" and value "A1" give "CUST = 'A1'". With a ParamaterName the
                // bare value is stored instead.
                filter.ConditionString = getOpearator(filter.ColumnName, selectedRow[filter.ReturnColumnName].ToString(), filter.FieldType, filter.ParamaterName);
                filter.ConditionStringToDisplay = getOpearator(filter.ColumnCaption, selectedRow[filter.ReturnColumnValue].ToString(), filter.FieldType, "");
                // Here EmailColumnName names a column of the list row, unlike number and text
                // entries where it holds an operator.
                string email = selectedRow[filter.EmailColumnName].ToString();
                filter.EmailValue = string.IsNullOrEmpty(email) ? "" : email;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Joins column 1 of every chosen row for the box text (the single-choice path uses column
        /// 0) and builds an "in" condition from the ReturnColumnName column; for example rows with
        /// column 1 values "X" and "Y" show "X,Y".
        /// </summary>
        private void ApplyMultiSelection(WatermarkedTextBox textBox, LovFilterData filter, ObservableCollection<DataRowView> selectedRows)
        {
            try
            {
                string displayValues = "";
                string email = "";
                foreach (DataRowView selectedRow in selectedRows)
                {
                    displayValues = displayValues + selectedRow[1].ToString() + ",";
                    // The inner catch keeps a missing email column from aborting the rest of the
                    // selection.
                    try
                    {
                        // An email is taken only when exactly one row is chosen; with several rows
                        // EmailValue ends up empty.
                        if (selectedRows.Count == 1)
                        {
                            string rowEmail = selectedRow[filter.EmailColumnName].ToString();
                            email = string.IsNullOrEmpty(rowEmail) ? "" : rowEmail;
                        }
                    }
                    catch
                    {
                    }
                }
                textBox.Text = displayValues.TrimEnd(',');
                filter.ColumnValue = textBox.Text;
                // With FieldType "varchar", ColumnName "CODE" and values a and b this gives "CODE
                // in  ('a','b')".
                filter.ConditionString = getMultiOpearator(filter.ColumnName, selectedRows, filter.FieldType, filter.ReturnColumnName, filter.ParamaterName);
                filter.ConditionStringToDisplay = getMultiOpearator(filter.ColumnCaption, selectedRows, filter.FieldType, filter.ReturnColumnValue, "");
                filter.EmailValue = email;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rows are added from index 1 in three passes, LOV entries first, then Number, then
        /// LOVTEXT, each ordered by LovOrder; row 0 is not filled here, and entries with any other
        /// FilterType get no row.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int rowIndex = 1;

            foreach (LovFilterData filter in FilterData.Where(x => x.FilterType == "LOV").OrderBy(x => x.LovOrder))
            {
                LovFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
                AddCaption(filter, rowIndex);

                WatermarkedTextBox textBox = new WatermarkedTextBox();
                textBox.IsMandatory = filter.IsMandatory == 1;
                textBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
                textBox.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                textBox.Tag = filter;
                // Prefilling from ColumnValue lets a reopened dialog on the same collection show
                // the earlier choices.
                textBox.Text = filter.ColumnValue;
                Grid.SetRow(textBox, rowIndex);
                Grid.SetColumn(textBox, 1);
                LovFilterGrid.Children.Add(textBox);
                rowIndex++;
            }

            foreach (LovFilterData filter in FilterData.Where(x => x.FilterType == "Number").OrderBy(x => x.LovOrder))
            {
                LovFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
                AddCaption(filter, rowIndex);

                // The operator saved in EmailColumnName by a previous apply wins; otherwise
                // LovName supplies the default operator, the same value ClearFilters reselects.
                string operatorText = !string.IsNullOrEmpty(filter.EmailColumnName) ? filter.EmailColumnName : filter.LovName;
                UrsNumber numberBox = new UrsNumber(operatorText, CommonUtil.ConvertToInt(filter.ReturnColumnValue));
                numberBox.IsMandatory = filter.IsMandatory == 1;
                numberBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
                numberBox.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                numberBox.Tag = filter;

                if (!string.IsNullOrEmpty(filter.ColumnValue))
                {
                    // A Between value is stored as "from~to"; if the '~' is missing, indexing part
                    // 1 throws after the from box is set, and the catch leaves the to box
                    // unchanged.
                    if (operatorText == "Between")
                    {
                        try
                        {
                            string[] rangeValues = filter.ColumnValue.Split('~');
                            numberBox.txtInputBox.Text = rangeValues[0].Trim();
                            numberBox.txtInputBox1.Text = rangeValues[1].Trim();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        numberBox.txtInputBox.Text = filter.ColumnValue.Trim();
                    }
                }
                else
                {
                    // With no saved value, ReturnColumnName is used as the default text for both
                    // boxes.
                    numberBox.txtInputBox.Text = filter.ReturnColumnName.Trim();
                    numberBox.txtInputBox1.Text = filter.ReturnColumnName.Trim();
                }

                Grid.SetRow(numberBox, rowIndex);
                Grid.SetColumn(numberBox, 1);
                LovFilterGrid.Children.Add(numberBox);
                rowIndex++;
            }

            foreach (LovFilterData filter in FilterData.Where(x => x.FilterType == "LOVTEXT").OrderBy(x => x.LovOrder))
            {
                LovFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30d) });
                AddCaption(filter, rowIndex);

                string operatorText = !string.IsNullOrEmpty(filter.EmailColumnName) ? filter.EmailColumnName : filter.LovName;
                UrsText textFilterBox = new UrsText(operatorText, CommonUtil.ConvertToInt(filter.ReturnColumnValue));
                textFilterBox.IsMandatory = filter.IsMandatory == 1;
                textFilterBox.KeyUp += new KeyEventHandler(TextBox_KeyUp);
                textFilterBox.PreviewTextInput += new TextCompositionEventHandler(TextBox_PreviewTextInput);
                textFilterBox.Tag = filter;
                // As with numbers, a saved ColumnValue wins over the ReturnColumnName default.
                textFilterBox.txtInputBox.Text = !string.IsNullOrEmpty(filter.ColumnValue) ? filter.ColumnValue : filter.ReturnColumnName;

                Grid.SetRow(textFilterBox, rowIndex);
                Grid.SetColumn(textFilterBox, 1);
                LovFilterGrid.Children.Add(textFilterBox);
                rowIndex++;
            }

            // The button row is taller (50 instead of 30) and sits at the first free row index
            // after all filter rows.
            LovFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50d) });

            StackPanel buttonPanel = new StackPanel();
            buttonPanel.Orientation = Orientation.Horizontal;
            buttonPanel.HorizontalAlignment = HorizontalAlignment.Right;

            buttonPanel.Children.Add(CreateButton("btnOk", "F2 Go"));

            Button skipButton = CreateButton("btnSkip", "F3 Skip");
            buttonPanel.Children.Add(skipButton);
            BtnSkip = true;
            // Skip is disabled when any LOV entry is mandatory, whether or not it already has a
            // value.
            if (FilterData.Count > 0 && FilterData.Count(x => x.FilterType == "LOV" && x.IsMandatory == 1) > 0)
            {
                skipButton.IsEnabled = false;
                BtnSkip = false;
            }

            buttonPanel.Children.Add(CreateButton("btnclear", "F4 Clear"));
            buttonPanel.Children.Add(CreateButton("btnCancel", "Esc Cancel"));

            Grid.SetRow(buttonPanel, rowIndex);
            Grid.SetColumn(buttonPanel, 0);
            Grid.SetColumnSpan(buttonPanel, 2);
            LovFilterGrid.Children.Add(buttonPanel);

            // With no entries there are no input rows, so no focus is attempted.
            if (FilterData.Count > 0)
                FocusFirstTextBox();
        }

        private void AddCaption(LovFilterData filter, int rowIndex)
        {
            TextBlock caption = new TextBlock { Margin = new Thickness(5d, 0d, 0d, 0d), Text = filter.ColumnCaption.ToString() };
            Grid.SetRow(caption, rowIndex);
            Grid.SetColumn(caption, 0);
            LovFilterGrid.Children.Add(caption);
        }

        private Button CreateButton(string name, string caption)
        {
            Button button = new Button();
            button.Name = name;
            button.Width = 100d;
            button.Height = 30d;
            button.Content = caption;
            button.Margin = new Thickness(10d, 0d, 0d, 0d);
            button.Click += new RoutedEventHandler(btn_Click);
            return button;
        }

        /// <summary>
        /// Focuses the first WatermarkedTextBox found under the grid; the layout, redraw and
        /// template calls run first because the box may have been created moments earlier in
        /// Window_Loaded.
        /// </summary>
        private void FocusFirstTextBox()
        {
            WatermarkedTextBox firstTextBox = CommonUtil.FindVisualChild<WatermarkedTextBox>(LovFilterGrid);
            if (firstTextBox != null)
            {
                firstTextBox.UpdateLayout();
                firstTextBox.InvalidateVisual();
                firstTextBox.OnApplyTemplate();
                firstTextBox.IsEnabled = true;
                firstTextBox.Focusable = true;
                firstTextBox.Focus();
                firstTextBox.SelectAll = true;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Reset before dispatching, so every path that returns early (Clear, a refused Skip,
            // failed validation) leaves FilterConditions empty and ReportParams empty.
            FilterConditions = "";
            ReportParams.Clear();
            string buttonName = (sender as Button).Name;

            if (buttonName.Equals("btnCancel"))
            {
                FilterConditions = "WinClose";
                // e is null when the call comes from a keyboard shortcut.
                if (e != null)
                    e.Handled = true;
                Close();
                return;
            }

            // Clear keeps the dialog open; any exception while clearing is swallowed.
            if (buttonName.Equals("btnclear"))
            {
                try
                {
                    if (FilterData.Count > 0)
                        ClearFilters();
                }
                catch
                {
                }
                if (e != null)
                    e.Handled = true;
                return;
            }

            // Skip is refused whenever a mandatory LOV entry exists, even if it already has a
            // value.
            if (FilterData.Count(x => x.FilterType == "LOV" && x.IsMandatory == 1) > 0 && buttonName.Equals("btnSkip"))
            {
                AppMessages.DisplayAlertMessage(null, "Please Select Value for Mandatory Columns ", 0);
                return;
            }

            if (buttonName.Equals("btnOk"))
            {
                // A false result means a message was shown, so the window stays open for
                // correction.
                if (!ApplyFilters())
                    return;
            }

            if (e != null)
                e.Handled = true;
            // Skip reaches this point without ApplyFilters, so it closes with empty
            // FilterConditions and ReportParams while the entries keep whatever conditions the key
            // handlers set.
            Close();
        }

        /// <summary>
        /// Makes three passes over the grid: LOV boxes are found by comparing ToString() with the
        /// type's full name and lose only ConditionString and ColumnValue, while number and text
        /// controls are emptied, get their LovName operator back, and are fully reset.
        /// </summary>
        private void ClearFilters()
        {
            int childCount = VisualTreeHelper.GetChildrenCount(LovFilterGrid);
            for (int childIndex = 0; childIndex < childCount; childIndex++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(LovFilterGrid, childIndex);
                try
                {
                    if (child.ToString() != "TextBoxWatermarked.TextBoxWatermarked")
                        continue;
                    WatermarkedTextBox textBox = (WatermarkedTextBox)child;
                    LovFilterData filter = textBox.Tag as LovFilterData;
                    filter.ConditionString = "";
                    filter.ColumnValue = "";
                    textBox.Text = "";
                }
                catch
                {
                }
            }

            if (FilterData.Count(x => x.FilterType == "Number") > 0)
            {
                foreach (object child in LovFilterGrid.Children)
                {
                    if (child.GetType() != typeof(UrsNumber))
                        continue;
                    UrsNumber numberBox = child as UrsNumber;
                    LovFilterData filter = numberBox.Tag as LovFilterData;
                    numberBox.txtInputBox.Text = "";
                    numberBox.txtInputBox1.Text = "";
                    numberBox.CboOperator.SelectedValue = filter.LovName;
                    // ResetFilter also clears EmailColumnName, so the next Window_Loaded falls
                    // back to LovName for the operator.
                    ResetFilter(filter);
                }
            }

            if (FilterData.Count(x => x.FilterType == "LOVTEXT") > 0)
            {
                foreach (object child in LovFilterGrid.Children)
                {
                    if (child.GetType() != typeof(UrsText))
                        continue;
                    UrsText textFilterBox = child as UrsText;
                    LovFilterData filter = textFilterBox.Tag as LovFilterData;
                    textFilterBox.txtInputBox.Text = "";
                    textFilterBox.CboOperator.SelectedValue = filter.LovName;
                    ResetFilter(filter);
                }
            }

            FocusFirstTextBox();
        }

        /// <summary>
        /// Empties every value and condition field an entry can carry for number and text filters,
        /// so the entry contributes nothing to FilterConditions or falls back to its default
        /// parameter value.
        /// </summary>
        private static void ResetFilter(LovFilterData filter)
        {
            filter.ColumnValue = "";
            filter.EmailColumnName = "";
            filter.ConditionString = "";
            filter.ConditionStringToDisplay = "";
        }

        /// <summary>
        /// Order matters: the mandatory check and the Between range checks run before any entry is
        /// rebuilt, so those failures leave entries untouched; a parse failure in the rebuild loop,
        /// however, returns after earlier boxes have already been written.
        /// </summary>
        private bool ApplyFilters()
        {
            // A mandatory LOV entry counts as filled only when its ConditionString is non-empty.
            if (FilterData.Count(x => x.FilterType == "LOV" && x.IsMandatory == 1 && string.IsNullOrEmpty(x.ConditionString)) > 0)
            {
                AppMessages.DisplayAlertMessage(null, "Please Select Value for Mandatory Columns ", 0);
                return false;
            }

            if (FilterData.Count(x => x.FilterType == "Number") > 0)
            {
                foreach (object child in LovFilterGrid.Children)
                {
                    if (child.GetType() != typeof(UrsNumber))
                        continue;
                    UrsNumber numberBox = child as UrsNumber;
                    LovFilterData filter = numberBox.Tag as LovFilterData;
                    if (numberBox.CboOperator.Text != "Between")
                        continue;

                    bool hasFrom = !string.IsNullOrEmpty(numberBox.txtInputBox.Text);
                    bool hasTo = !string.IsNullOrEmpty(numberBox.txtInputBox1.Text);
                    // Between needs both ends or neither; both empty is allowed and resets the
                    // entry in the rebuild loop below.
                    if (hasFrom && !hasTo)
                    {
                        AppMessages.DisplayAlertMessage(null, "Please Enter the To Value for " + filter.ColumnName, 0);
                        return false;
                    }
                    if (hasTo && !hasFrom)
                    {
                        AppMessages.DisplayAlertMessage(null, "Please Enter the From Value for " + filter.ColumnName, 0);
                        return false;
                    }
                    if (hasFrom && hasTo)
                    {
                        decimal fromValue = CommonUtil.ConvertToDecimal(numberBox.txtInputBox.Text);
                        decimal toValue = CommonUtil.ConvertToDecimal(numberBox.txtInputBox1.Text);
                        // Example: from "10" and to "5" is rejected, while equal values pass.
                        if (fromValue > toValue)
                        {
                            AppMessages.DisplayAlertMessage(null, "From Value Should be less than To value for " + filter.ColumnName, 0);
                            return false;
                        }
                    }
                }
            }

            // Counts the conditions already added so " and " is placed only between conditions,
            // never before the first.
            int conditionCount = 0;
            StringBuilder conditions = new StringBuilder();
            StringBuilder displayConditions = new StringBuilder();

            if (FilterData.Count(x => x.FilterType == "Number") > 0)
            {
                foreach (object child in LovFilterGrid.Children)
                {
                    if (child.GetType() != typeof(UrsNumber))
                        continue;
                    UrsNumber numberBox = child as UrsNumber;
                    LovFilterData filter = numberBox.Tag as LovFilterData;
                    string operatorText = numberBox.CboOperator.Text;
                    string fromValue = numberBox.txtInputBox.Text;
                    string toValue = numberBox.txtInputBox1.Text;

                    string fromNumber;
                    string toNumber;
                    // The rebuild repeats the KeyUp logic from the current box contents, so values
                    // typed without pressing Enter still count, and an emptied box resets a stale
                    // condition.
                    if (operatorText == "Between")
                    {
                        if (!string.IsNullOrEmpty(fromValue) && !string.IsNullOrEmpty(toValue))
                        {
                            if (!TryFormatSqlNumber(fromValue, out fromNumber) || !TryFormatSqlNumber(toValue, out toNumber))
                            {
                                AppMessages.DisplayAlertMessage(null, "Please Enter a Numeric Value for " + filter.ColumnName, 0);
                                return false;
                            }
                            filter.ColumnValue = fromValue + "~" + toValue;
                            filter.EmailColumnName = operatorText;
                            filter.ConditionString = getOpearator(filter.ColumnName, "  " + operatorText + " " + fromNumber + " and " + toNumber, "Operator", filter.ParamaterName);
                            filter.ConditionStringToDisplay = getOpearator(filter.ColumnCaption, operatorText + " " + fromValue + " and " + toValue, "Operator", "");
                        }
                        else
                        {
                            ResetFilter(filter);
                        }
                    }
                    else if (!string.IsNullOrEmpty(fromValue))
                    {
                        if (!TryFormatSqlNumber(fromValue, out fromNumber))
                        {
                            AppMessages.DisplayAlertMessage(null, "Please Enter a Numeric Value for " + filter.ColumnName, 0);
                            return false;
                        }
                        filter.ColumnValue = fromValue;
                        filter.EmailColumnName = operatorText;
                        filter.ConditionString = getOpearator(filter.ColumnName, operatorText + " " + fromNumber, "Operator", filter.ParamaterName);
                        filter.ConditionStringToDisplay = getOpearator(filter.ColumnCaption, operatorText + " " + fromValue, "Operator", "");
                    }
                    else
                    {
                        ResetFilter(filter);
                    }
                }
            }

            if (FilterData.Count(x => x.FilterType == "LOVTEXT") > 0)
            {
                foreach (object child in LovFilterGrid.Children)
                {
                    if (child.GetType() != typeof(UrsText))
                        continue;
                    UrsText textFilterBox = child as UrsText;
                    LovFilterData filter = textFilterBox.Tag as LovFilterData;
                    string inputText = textFilterBox.txtInputBox.Text;

                    if (!string.IsNullOrEmpty(inputText))
                    {
                        filter.ColumnValue = inputText;
                        // Unlike the KeyUp handler, this stores the operator's SelectedValue
                        // rather than its visible Text.
                        filter.EmailColumnName = textFilterBox.CboOperator.SelectedValue.ToString();
                        filter.ConditionString = filter.ColumnName + textFilterBox.CboOperator.SelectedValue.ToString().Replace("<<VAL>>", EscapeSqlText(inputText));
                        filter.ConditionStringToDisplay = filter.ColumnCaption + textFilterBox.CboOperator.Text + " " + inputText;
                    }
                    else
                    {
                        ResetFilter(filter);
                    }
                }
            }

            // Entries with a ParamaterName go to ReportParams under part 0 of the name split on
            // '|'; with no condition, part 1 is the default value, so such names need a '|'.
            // Example: "P1|0" with no condition adds ("P1", "0"). Other entries with a condition
            // join FilterConditions.
            foreach (LovFilterData filter in FilterData)
            {
                if (filter.ParamaterName != "")
                {
                    string[] parameterParts = filter.ParamaterName.Split('|');
                    if (filter.ConditionString != "")
                    {
                        ReportParams.Add(new KeyValuePair(parameterParts[0], filter.ConditionString));
                        displayConditions.Append(filter.ConditionStringToDisplay);
                    }
                    else
                    {
                        ReportParams.Add(new KeyValuePair(parameterParts[0], parameterParts[1]));
                    }
                }
                else if (!string.IsNullOrEmpty(filter.ConditionString))
                {
                    // Example: conditions "A = 1" and "B = 'x'" join to "A = 1 and B = 'x'".
                    if (conditionCount != 0)
                    {
                        conditions.Append(" and ");
                        displayConditions.Append(" and ");
                    }
                    conditions.Append(filter.ConditionString);
                    displayConditions.Append(filter.ConditionStringToDisplay);
                    conditionCount++;
                }
            }

            FilterConditions = conditions.ToString();
            FilterConditionstring = displayConditions.ToString();
            return true;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with the current culture and writes the number with the invariant culture, so the
        /// SQL text always uses '.' and no group separators; for example "1.234,5" in a German
        /// culture becomes "1234.5". Null, empty or unparsable text returns false with a null
        /// result.
        /// </summary>
        private static bool TryFormatSqlNumber(string value, out string formatted)
        {
            decimal number;
            if (!string.IsNullOrEmpty(value) && decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
            {
                formatted = number.ToString(CultureInfo.InvariantCulture);
                return true;
            }
            formatted = null;
            return false;
        }

        /// <summary>
        /// A non-empty Paramater returns the value unchanged because it becomes a report parameter,
        /// not a WHERE fragment. Otherwise text types give "F = 'v'", date types "F ='v'",
        /// "Operator" joins field and value directly, and any other type gives "F = v" unquoted,
        /// for example "QTY = 5".
        /// </summary>
        private string getOpearator(string field, string value, string dataType, string Paramater)
        {
            if (Paramater != "")
                return value;

            switch (dataType)
            {
                case "varchar":
                case "char":
                case "nvarchar":
                    return field + " = '" + EscapeSqlText(value) + "'";
                case "date":
                case "datetime":
                case "monthyear":
                    return field + " ='" + EscapeSqlText(value) + "'";
                case "Operator":
                    return field + value;
                default:
                    return field + " = " + value;
            }
        }

        /// <summary>
        /// Builds a comma list from the Rtnclm column of each row; text and date types are quoted
        /// and escaped only when Paramater is empty, and a parameter gets the bare list. Example:
        /// varchar values a and b'c give "COL in  ('a','b''c')"; an empty selection gives "COL in
        /// ()".
        /// </summary>
        private string getMultiOpearator(string field, ObservableCollection<DataRowView> dr, string dataType, string Rtnclm, string Paramater)
        {
            string values = string.Empty;
            foreach (DataRowView row in dr)
            {
                string value = row[Rtnclm].ToString();
                if (Paramater == "")
                {
                    switch (dataType)
                    {
                        case "varchar":
                        case "char":
                        case "nvarchar":
                        case "date":
                        case "datetime":
                        case "monthyear":
                            values = values + "'" + EscapeSqlText(value) + "',";
                            // continue skips the unquoted append below, so each value is added
                            // once.
                            continue;
                    }
                }
                values = values + value + ",";
            }
            values = values.TrimEnd(',');

            if (Paramater != "")
                return values;
            return field + " in  (" + values + ")";
        }
    }
}
