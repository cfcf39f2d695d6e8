/*
 * Shows a dialog where the user picks one of several date columns and enters a date or a date
 * range, then builds a filter condition for it. The constructor fills the column list from the
 * supplied LovFilterData entries, selects the last entry that already holds a date, and hides the
 * second date box for single-date filter types. Window_Loaded then fills both boxes from that
 * entry or with today's date. On OK, btn_Click builds FilterCondition and FilterConditionString
 * and stores the typed dates. Cancel sets FilterCondition to "WinClose", and Skip leaves both
 * strings empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Linq;
using GarreDor.Common;
using TextBoxWatermarked;

namespace ReportControl
{
/// <summary>
/// Interaction logic for DateFilterWindow.xaml
/// </summary>
public partial class DateFilterWindow : Window
    {
    public DateFilterWindow(ObservableCollection<GarreDor.Common.LovFilterData> lovdata)
        {
        this.InitializeComponent();
        this.DataContext = this;
        FromDate.DateFormat=GlobalVariables.DateFormat;
        ToDate.DateFormat=GlobalVariables.DateFormat;
        // Operator is static, so every open instance shares one list; it must exist before
        // LoadIntOperator clears and refills it.
        Operator=new ObservableCollection<KeyValues>();
        DateFilterData = lovdata;
        // LoadIntOperator already selects the first entry; the loop below may then move the
        // selection.
        LoadIntOperator();
        if (DateFilterData != null && DateFilterData.Count > 0)
            {
            // Finds the last entry with a non-empty FromDate or ToDate, or keeps 0 if none has
            // one; for example, with three entries where only the second has a date, i ends as 1.
            int index = 0;
            int i = 0;
            foreach (var t in DateFilterData)
                {
                if (!String.IsNullOrEmpty(t.FromDate) || !String.IsNullOrEmpty(t.ToDate))
                    {
                    i = index;
                    }
                index++;
                }

            CurrentFilterData = DateFilterData[i];
            ColumnTitle.SelectedValue = CurrentFilterData.ColumnName;
            // These four types use only one date, so the To box is hidden; FROMTODATE keeps both
            // boxes visible.
            if (CurrentFilterData.FilterType.ToUpper().Equals("FROMDATE") ||
                CurrentFilterData.FilterType.ToUpper().Equals("ASONDATE") ||
                CurrentFilterData.FilterType.ToUpper().Equals("GREATERTHAN") ||
                CurrentFilterData.FilterType.ToUpper().Equals("GREATERTHANEQUAL"))
                {
                ToDate.Visibility = System.Windows.Visibility.Hidden;
                }
            // The key and render handlers are attached only for a non-empty list; with a null or
            // empty list, Window_Loaded closes the window instead.
            KeyDown += DateFilterWindow_KeyDown;
            ContentRendered += new EventHandler(DateFilterWindow_ContentRendered);
            // A mandatory filter disables Cancel and Skip; the F3 handler checks btnSkip.IsEnabled
            // before skipping.
            if (CurrentFilterData.IsMandatory == 1)
                {
                btnCancel.IsEnabled = false;
                btnSkip.IsEnabled = false;
                }
            }
        }

    void DateFilterWindow_ContentRendered(object sender, EventArgs e)
        {
        FromDate.Focusable=true;
        Keyboard.Focus(FromDate);
        try
        {
            // Sends a synthetic Tab key-down after focusing FromDate, so Tab handling runs as if
            // the user had pressed it; any failure is ignored.
            KeyEventArgs k = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, Key.Tab);
            k.RoutedEvent = Keyboard.KeyDownEvent;
            InputManager.Current.ProcessInput(k);
        }
        catch { }

        }

    /// <summary>
    /// F2 acts as OK, Escape as Cancel and F3 as Skip; e is passed as null, so btn_Click does not
    /// mark any routed event handled.
    /// </summary>
    void DateFilterWindow_KeyDown(object sender, KeyEventArgs e)
        {
        if (e.Key == Key.Escape)
            {
            btn_Click(btnCancel, null);
            return;
            }
        if (e.Key == Key.F2)
            {
            btn_Click(btnOk, null);
            return;
            }
        if (e.Key == Key.F3)
            {
            if (btnSkip.IsEnabled) btn_Click(btnSkip, null);
            return;
            }
        }

        public string FilterCondition { get; set; }
        public string FilterConditionString { get; set; }
public ObservableCollection<GarreDor.Common.LovFilterData> DateFilterData;
public GarreDor.Common.LovFilterData CurrentFilterData;
private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        if (CurrentFilterData != null)
            {
            // A null date or "01/01/0001" counts as unset and is replaced with today's date in
            // GlobalVariables.DateFormat.
            if (CurrentFilterData.FromDate != null && !CurrentFilterData.FromDate.Equals("01/01/0001"))
                {
                FromDate.Text = CurrentFilterData.FromDate.ToString();
                }
            else
                {
                FromDate.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
                }

            if (CurrentFilterData.ToDate != null && !CurrentFilterData.ToDate.Equals("01/01/0001"))
                {
                ToDate.Text = CurrentFilterData.ToDate.ToString();
                }
            else
                {
                ToDate.Text = DateTime.Today.ToString(GlobalVariables.DateFormat);
                }
            }
        else
            {
            // CurrentFilterData is null when the constructor got a null or empty list, so the
            // dialog closes at once with FilterCondition still null.
            e.Handled=true;
            Close();
            return;
            }
        }
private void btn_Click(object sender, RoutedEventArgs e)
        {
        // Both strings are reset first, so any button other than OK or Cancel, such as Skip,
        // returns them empty.
        FilterCondition = "";
        FilterConditionString = "";
        if ((sender as Button).Name.Equals("btnOk"))
            {
            // Starts from the first entry and ends on the last entry, by LovOrder, whose
            // ColumnName matches the selected column; with no match it stays the first entry.
            GarreDor.Common.LovFilterData tlovdata = DateFilterData[0];
            foreach (GarreDor.Common.LovFilterData t in DateFilterData.Where(x => (object)x.ColumnName == ColumnTitle.SelectedValue).OrderBy(x => x.LovOrder))
                {
                tlovdata = t;
                }

            if (tlovdata.FilterType.ToUpper().Equals("FROMTODATE"))
                {
                DateTime sDate = CommonUtil.ParseDate(FromDate.Text);
                DateTime eDate = CommonUtil.ParseDate(ToDate.Text);
                TimeSpan dif = eDate - sDate;
                int days = dif.Days;
                // A negative day count means To is before From, so the alert is shown and the
                // method returns without closing, letting the user correct it; equal dates give 0
                // and pass.
                if (days < 0)
                    {
                    AppMessages.DisplayAlertMessage(this, "From Date Should be less than To date", 2);
                    return;
                    }
                // FilterCondition uses the column name and the CommonUtil.GetDate result, while
                // FilterConditionString uses the caption and the text as typed.
                FilterCondition = tlovdata.ColumnName + " BETWEEN '" + CommonUtil.GetDate(FromDate.Text) + "' AND '" + CommonUtil.GetDate(ToDate.Text) + "'";
                FilterConditionString = tlovdata.ColumnCaption + " BETWEEN '" + FromDate.Text + "' AND '" + ToDate.Text + "'";
                CurrentFilterData.FromDate = FromDate.Text;
                CurrentFilterData.ToDate = ToDate.Text;
                }
            else if (tlovdata.FilterType.ToUpper().Equals("ASONDATE"))
                {
                FilterConditionString = tlovdata.ColumnCaption + " <= '" + FromDate.Text + "'";
                FilterCondition = tlovdata.ColumnName + " <= '" + CommonUtil.GetDate(FromDate.Text) + "'";
                CurrentFilterData.FromDate = FromDate.Text;
                }
            else if (tlovdata.FilterType.ToUpper().Equals("GREATERTHAN"))
                {
                FilterConditionString = tlovdata.ColumnCaption + " > '" + FromDate.Text + "'";
                FilterCondition = tlovdata.ColumnName + " > '" + CommonUtil.GetDate(FromDate.Text) + "'";
                CurrentFilterData.FromDate = FromDate.Text;
                }
            else if (tlovdata.FilterType.ToUpper().Equals("GREATERTHANEQUAL"))
                {
                FilterConditionString = tlovdata.ColumnCaption + " >= '" + FromDate.Text + "'";
                FilterCondition = tlovdata.ColumnName + " >= '" + CommonUtil.GetDate(FromDate.Text) + "'";
                CurrentFilterData.FromDate = FromDate.Text;
                }
            else
                {
                // Any other filter type, FROMDATE included, falls back to an equality test on the
                // From date.
                FilterConditionString = tlovdata.ColumnCaption + " = '" + FromDate.Text + "'";
                FilterCondition = tlovdata.ColumnName + " = '" + CommonUtil.GetDate(FromDate.Text) + "'";
                CurrentFilterData.FromDate = FromDate.Text;
                }

            // Blanks the saved dates of every other column, so the constructor's search next time
            // finds the column just used.
            foreach (GarreDor.Common.LovFilterData t in DateFilterData.Where(x => (object)x.ColumnName != ColumnTitle.SelectedValue).OrderBy(x => x.LovOrder))
                {
                t.FromDate = "";
                t.ToDate = "";
                }
            }
        else if ((sender as Button).Name.Equals("btnCancel"))
            {
            FilterCondition = "WinClose";
            }
        // e is null when called from the key handler.
        if (e != null)
            {
            e.Handled = true;
            }
        Close();
        }
private void DatePicker_KeyDown(object sender, KeyEventArgs e)
    {
    if (e.Key == Key.Enter || e.Key == Key.Return)
        {
        // Enter saves the box's text to CurrentFilterData; after From it moves to the next field,
        // after To it focuses OK.
        if ((sender as DateControl).Name.Equals("FromDate"))
            {
            CurrentFilterData.FromDate=FromDate.Text;
            CommonUtil.MoveNextField();
            }
        else if ((sender as DateControl).Name.Equals("ToDate"))
            {
            CurrentFilterData.ToDate = ToDate.Text;
            btnOk.Focus();
            }
        }
    }

	private void CboOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // Keeps CurrentFilterData in step with the chosen column, the last match by LovOrder
            // winning; exceptions are swallowed.
            if (ColumnTitle.SelectedValue != null)
            {
                foreach (GarreDor.Common.LovFilterData lovdata in DateFilterData.Where(x => (object)x.ColumnName == ColumnTitle.SelectedValue).OrderBy(x => x.LovOrder))
                {
                    CurrentFilterData = lovdata;
                }
            }
        }
        catch { }
    }

    public static ObservableCollection<KeyValues> Operator { get; set; }
    private void LoadIntOperator()
    {
        try
        {
            Operator.Clear();
            foreach (GarreDor.Common.LovFilterData t in DateFilterData)
            {
                Operator.Add(new KeyValues(t.ColumnCaption, t.ColumnName));
            }
            // With a single column there is nothing to choose, so the selector is disabled.
            if (DateFilterData.Count == 1)
                {
                ColumnTitle.IsEnabled = false;
                }
            // Throws on an empty list, and the catch swallows it; a null list already fails at the
            // foreach.
            CurrentFilterData = DateFilterData[0];
            ColumnTitle.SelectedValue = CurrentFilterData.ColumnName;
		}
        catch { }
    }
}
}
