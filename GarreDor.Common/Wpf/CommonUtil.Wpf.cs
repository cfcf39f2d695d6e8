using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace GarreDor.Common
{
    /// <summary>
    /// The WPF helpers of CommonUtil, called as CommonUtil members (static extension members): CommonUtil itself
    /// names no WPF type, so WinForms code under Mono (no PresentationCore) can load it, as the C# binder does
    /// for a dynamic argument.
    /// </summary>
    public static class CommonUtilWpf
    {
    extension(CommonUtil)
    {
        /// <summary>Moves the keyboard focus to the next field (what Tab does).</summary>
        public static void MoveNextField()
        {
            UIElement element = Keyboard.FocusedElement as UIElement;
            if (element != null)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>Lets WPF process the pending work (layout, rendering) before going on.</summary>
        public static void DoEvents()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        /// <summary>The letter or digit key held down now ("S" while Ctrl+S is pressed), or "".</summary>
        public static string Iskeydown()
        {
            for (Key key = Key.A; key <= Key.Z; key++)
            {
                if (Keyboard.IsKeyDown(key))
                    return key.ToString();
            }
            for (Key key = Key.D0; key <= Key.D9; key++)
            {
                if (Keyboard.IsKeyDown(key))
                    return key.ToString().Substring(1);
            }
            return "";
        }

        /// <summary>The first child of type T named <paramref name="childName"/> (any T when the name is empty) under <paramref name="parent"/>.</summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T typed = child as T;
                if (typed != null && (string.IsNullOrEmpty(childName) || (child is FrameworkElement && ((FrameworkElement)child).Name == childName)))
                    return typed;
                T found = FindChild<T>(child, childName);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The first child of type T under <paramref name="parent"/>, in visual-tree order.</summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            return FindChild<T>(parent, "");
        }

        /// <summary>The nearest parent of type T of <paramref name="child"/>.</summary>
        public static T FindVisualParent<T>(UIElement child) where T : UIElement
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }

        /// <summary>Right-aligns the column's cells that hold numbers.</summary>
        public static void AddTriggerToToolKitColumnStyle(DataGridColumn column)
        {
            DataGridBoundColumn boundColumn = column as DataGridBoundColumn;
            if (boundColumn == null || !(boundColumn.Binding is Binding))
                return;
            column.CellStyle = new Style(typeof(DataGridCell))
            {
                BasedOn = column.CellStyle,
                Triggers =
                {
                    new DataTrigger
                    {
                        Binding = new Binding(((Binding)boundColumn.Binding).Path.Path) { Converter = new IsNumericConverter() },
                        Value = true,
                        Setters = { new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Right) }
                    }
                }
            };
        }

        /// <summary>True when the year end of <paramref name="tranYear"/> is done (financialyear_details.fyd_IsSubmitted) for the company.</summary>
        public static bool IsYearEndComplated(string tranYear)
        {
            return IsYearEndComplated(tranYear, true, false);
        }

        /// <param name="showMessage">Tell the user that the year is closed.</param>
        /// <param name="allCompanies">Check every company of the multi-company group, not only the current one.</param>
        public static bool IsYearEndComplated(string tranYear, bool showMessage, bool allCompanies)
        {
            List<KeyValuePair> parameters = new List<KeyValuePair> { new KeyValuePair("@tranyear", tranYear) };
            string companies = "@company";
            if (allCompanies && !string.IsNullOrEmpty(GlobalVariables.MulticompanyCodes))
            {
                string[] codes = GlobalVariables.MulticompanyCodes.Split(',');
                companies = "";
                for (int i = 0; i < codes.Length; i++)
                {
                    companies += (i > 0 ? "," : "") + "@company" + i;
                    parameters.Add(new KeyValuePair("@company" + i, CommonUtil.ConvertToInt(codes[i])));
                }
            }
            else
            {
                parameters.Add(new KeyValuePair("@company", GlobalVariables.companyCode));
            }
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select count(0) from financialyear_details where fyd_tranyear=@tranyear and fyd_IsSubmitted=1 and fyd_CompanyID in (" + companies + ")", parameters);
            bool completed = CommonUtil.ConvertToInt(dt.Rows[0][0]) > 0;
            if (completed && showMessage)
            {
                AppMessages.DisplayAlertMessage("Year End Completed. Changes are not allowed.");
            }
            return completed;
        }

        /// <summary>
        /// False when the current year is frozen for transactions (financialyear_details.fyd_IsFreezed)
        /// for the company; true when entries may be made.
        /// </summary>
        public static bool Transactionsfreeze(int companyWise, int transactionId, bool showMessage)
        {
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select count(0) from financialyear_details where fyd_tranyear=@tranyear and fyd_CompanyID=@company and fyd_IsFreezed=1",
                new List<KeyValuePair> { new KeyValuePair("@tranyear", GlobalVariables.TranYear), new KeyValuePair("@company", GlobalVariables.companyCode) });
            bool frozen = CommonUtil.ConvertToInt(dt.Rows[0][0]) > 0;
            if (frozen && showMessage)
            {
                AppMessages.DisplayAlertMessage("Transactions are frozen for this year.");
            }
            return !frozen;
        }

        /// <summary>True when <paramref name="date"/> falls in the current financial year of the company.</summary>
        public static bool CheckDataIseCurrentYear(string date)
        {
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select fyd_startdate, fyd_enddate from financialyear_details where fyd_tranyear=@tranyear and fyd_CompanyID=@company",
                new List<KeyValuePair> { new KeyValuePair("@tranyear", GlobalVariables.TranYear), new KeyValuePair("@company", GlobalVariables.companyCode) });
            if (dt.Rows.Count == 0)
                return false;
            DateTime day = CommonUtil.ParseDate(date).Date;
            return day >= Convert.ToDateTime(dt.Rows[0]["fyd_startdate"]).Date && day <= Convert.ToDateTime(dt.Rows[0]["fyd_enddate"]).Date;
        }
    

        /// <summary>
        /// Registers the columns of a dynamic report's data as report columns (report_dtl) so the
        /// report shows them: every column not yet registered and not named in
        /// <paramref name="skipColumns"/> (",a,b,"), numbers right-aligned, rounded to whole numbers
        /// when <paramref name="round"/>. <paramref name="condition"/> is the report's column condition text.
        /// </summary>
        public static void DataTableToColumnproperty(DataTable data, string reportId, string condition, string skipColumns, bool round)
        {
            DatabaseUtil db = new DatabaseUtil();
            foreach (DataColumn column in data.Columns)
            {
                if (skipColumns.Contains("," + column.ColumnName + ","))
                    continue;
                List<KeyValuePair> key = new List<KeyValuePair> { new KeyValuePair("@reportid", reportId), new KeyValuePair("@name", column.ColumnName) };
                if (CommonUtil.ConvertToInt(db.ExecuteQuery("Select count(0) from report_dtl where rd_report_id=@reportid and rd_column_name=@name", key).Rows[0][0]) > 0)
                    continue;
                bool number = column.DataType == typeof(decimal) || column.DataType == typeof(double) || column.DataType == typeof(int) || column.DataType == typeof(long);
                db.ExecuteStatement("Insert into report_dtl (rd_report_id, rd_column_name, rd_column_width, rd_column_type, rd_column_format, rd_column_align, rd_column_order) values (@reportid, @name, 100, @type, @format, @align, @order)",
                    new List<KeyValuePair>
                    {
                        new KeyValuePair("@reportid", reportId),
                        new KeyValuePair("@name", column.ColumnName),
                        new KeyValuePair("@type", number ? (round ? "nodecimal" : "numeric") : "varchar"),
                        new KeyValuePair("@format", number ? (round ? "0" : "0.00") : ""),
                        new KeyValuePair("@align", number ? "right" : "left"),
                        new KeyValuePair("@order", column.Ordinal + 1)
                    });
            }
        }
    

        /// <summary>Typed text keeps a signed whole number ("INT" columns).</summary>
        public static bool CheckIsInteger(TextCompositionEventArgs e)
        {
            return e.Text.All(c => char.IsDigit(c) || c == '-');
        }

        /// <summary>Typed text keeps a whole number; unsigned refuses the minus sign ("UNSIGINT" columns).</summary>
        public static bool CheckIsInteger(Control ctl, TextCompositionEventArgs e, bool unsigned)
        {
            return IsNumberText(NewText(ctl, e.Text), false, unsigned);
        }

        /// <summary>Typed text keeps a signed decimal number ("DECIMAL" columns).</summary>
        public static bool CheckIsNumber(Control ctl, TextCompositionEventArgs e)
        {
            return CheckIsNumber(ctl, e, false);
        }

        /// <summary>Typed text keeps a decimal number; unsigned refuses the minus sign ("UNSIGDECIMAL" columns).</summary>
        public static bool CheckIsNumber(Control ctl, TextCompositionEventArgs e, bool unsigned)
        {
            return IsNumberText(NewText(ctl, e.Text), true, unsigned);
        }

        /// <summary>Typed text is part of a month/year ("MONTHYEAR" columns): digits and '/'.</summary>
        public static bool CheckIsDate(TextCompositionEventArgs e)
        {
            return e.Text.All(c => char.IsDigit(c) || c == '/');
        }

        /// <summary>A key pressed in a signed whole-number cell is allowed (digits, minus, editing keys).</summary>
        public static bool CheckIsInteger(KeyEventArgs e)
        {
            return IsEditKey(e.Key) || IsDigitKey(e.Key) || IsMinusKey(e.Key);
        }

        /// <summary>A key pressed in a whole-number box is allowed; unsigned refuses the minus, a signed box takes it first only.</summary>
        public static bool CheckIsInteger(Control ctl, KeyEventArgs e, bool unsigned)
        {
            return IsEditKey(e.Key) || IsDigitKey(e.Key) || (!unsigned && IsMinusKey(e.Key) && CaretAtStart(ctl));
        }

        public static bool CheckIsNumber(Control ctl, KeyEventArgs e)
        {
            return CheckIsNumber(ctl, e, false);
        }

        /// <summary>A key pressed in a decimal box is allowed: digits, one decimal point, the minus first unless unsigned.</summary>
        public static bool CheckIsNumber(Control ctl, KeyEventArgs e, bool unsigned)
        {
            TextBox box = ctl as TextBox;
            bool point = (e.Key == Key.OemPeriod || e.Key == Key.Decimal) && (box == null || !box.Text.Contains("."));
            return IsEditKey(e.Key) || IsDigitKey(e.Key) || point || (!unsigned && IsMinusKey(e.Key) && CaretAtStart(ctl));
        }

        /// <summary>A key pressed in a month/year cell is allowed: digits, '/', editing keys.</summary>
        public static bool CheckIsDate(KeyEventArgs e)
        {
            return IsEditKey(e.Key) || IsDigitKey(e.Key) || e.Key == Key.Oem2 || e.Key == Key.Divide;
        }

        static bool IsDigitKey(Key key)
        {
            return (key >= Key.D0 && key <= Key.D9 && (Keyboard.Modifiers & ModifierKeys.Shift) == 0) || (key >= Key.NumPad0 && key <= Key.NumPad9);
        }

        static bool IsMinusKey(Key key)
        {
            return key == Key.OemMinus || key == Key.Subtract;
        }

        static bool IsEditKey(Key key)
        {
            return key == Key.Back || key == Key.Delete || key == Key.Tab || key == Key.Enter || key == Key.Escape || key == Key.Left
                || key == Key.Right || key == Key.Up || key == Key.Down || key == Key.Home || key == Key.End || (key >= Key.F1 && key <= Key.F12);
        }

        static bool CaretAtStart(Control ctl)
        {
            TextBox box = ctl as TextBox;
            return box == null || box.CaretIndex == 0;
        }

        /// <summary>
        /// Checks expiry text while it is typed (the same rule as BatchWindow's own copy): after the
        /// first digit, two digits making a month up to 12 get the "/" put in (and false is returned,
        /// the digit being placed already); after the slash the text may be at most 7 characters for
        /// "MONTHYEAR" (MM/yyyy), else 10.
        /// </summary>
        public static bool IsValidMonthYear(TextBox txtbox, string txt, string inputType)
        {
            bool bretvl = false;
            string vNewTxt = txtbox.Text + txt;
            int caretpos = txtbox.CaretIndex;
            if (caretpos == 0)
            {
                bretvl = true;
            }
            else if (caretpos == 1)
            {
                int vMonth;
                if (vNewTxt.Length > 0 && (!int.TryParse(vNewTxt, out vMonth) || vMonth > 12))
                {
                    bretvl = false;
                }
                else
                {
                    txtbox.Text = vNewTxt + "/";
                    txtbox.CaretIndex = txtbox.Text.Length;
                }
            }
            else if (caretpos > 2)
            {
                bretvl = vNewTxt.Length <= (inputType.ToUpper().Equals("MONTHYEAR") ? 7 : 10);
            }
            return bretvl;
        }

        /// <summary>Checks a date (dd/MM/yyyy) while it is typed: digits, the '/' put in after day and month, 10 characters at most.</summary>
        public static bool IsValidDate(TextBox txtbox, string txt)
        {
            if (!txt.All(char.IsDigit))
                return false;
            string vNewTxt = txtbox.Text + txt;
            if (vNewTxt.Length > 10)
                return false;
            if (vNewTxt.Length == 2 || vNewTxt.Length == 5)
            {
                txtbox.Text = vNewTxt + "/";
                txtbox.CaretIndex = txtbox.Text.Length;
                return false;
            }
            return true;
        }

        /// <summary>True when the text after typing stays within <paramref name="maxLength"/> characters (0: no limit).</summary>
        public static bool CheckIsExceedMaxLenght(Control ctl, decimal maxLength, string typed)
        {
            return maxLength <= 0 || NewText(ctl, typed).Length <= maxLength;
        }

        /// <summary>True when the number after typing is above <paramref name="maxValue"/> (0: no limit).</summary>
        public static bool CheckIsExceedMaxValue(Control ctl, decimal maxValue, string typed)
        {
            return CheckIsExceedMaxValue(ctl, maxValue, typed, -1);
        }

        /// <summary>True when the number after typing is above <paramref name="maxValue"/> (0: no limit) or has more than <paramref name="decimalPlaces"/> decimals.</summary>
        public static bool CheckIsExceedMaxValue(Control ctl, decimal maxValue, string typed, int decimalPlaces)
        {
            string text = NewText(ctl, typed);
            int dot = text.IndexOf('.');
            if (decimalPlaces >= 0 && dot >= 0 && text.Length - dot - 1 > decimalPlaces)
                return true;
            decimal value;
            return maxValue > 0 && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) && value > maxValue;
        }

        static string NewText(Control ctl, string typed)
        {
            TextBox box = ctl as TextBox;
            if (box == null)
                return typed;
            return box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, typed);
        }

        static bool IsNumberText(string text, bool allowDecimal, bool unsigned)
        {
            int start = !unsigned && text.StartsWith("-") ? 1 : 0;
            int dots = 0;
            for (int i = start; i < text.Length; i++)
            {
                if (text[i] == '.' && allowDecimal && ++dots == 1)
                    continue;
                if (!char.IsDigit(text[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The zero-rate tax of the kind given ("P" purchase / "S" sales): GST (tax_type 3), or IGST
        /// (tax_type 4) for an inter-state (CST) party.
        /// </summary>
        public static DataTable GetZeroTax(string taxFor, bool isCstCustomer)
        {
            return new DatabaseUtil().ExecuteQuery("Select * from tax_master where tax_type=@type and tax_taxfor=@taxfor and (tax_vat+tax_CGST+tax_cess)=0 order by tax_code",
                new List<KeyValuePair> { new KeyValuePair("@type", isCstCustomer ? 4 : 3), new KeyValuePair("@taxfor", taxFor) });
        }

        /// <summary>
        /// Works out formula <paramref name="formulaId"/> of the rate formulas (GetSRateformula, as
        /// the selling-rate formula window does) for a transaction row: an "FN" formula is a SQL
        /// function, a "PR" formula a procedure, each given the row values its parameter list names.
        /// </summary>
        public static object GetFormultoValue(TransactionData row, int formulaId)
        {
            DataTable formulas = new DatabaseUtil().ExecuteProcedure("GetSRateformula", new List<KeyValuePair> { new KeyValuePair("@Id", formulaId) });
            if (formulas == null || formulas.Rows.Count == 0)
                return 0;
            DataRow formula = formulas.Rows[0];
            List<KeyValuePair> values = new List<KeyValuePair>();
            foreach (string name in formula["SRF_Paramater"].ToString().Split(','))
            {
                System.Reflection.PropertyInfo property = typeof(TransactionData).GetProperty(name.Trim());
                if (property != null)
                    values.Add(new KeyValuePair("@" + property.Name, property.GetValue(row, null)));
            }
            DataTable result;
            if (formula["SRF_FNtype"].ToString() == "PR")
            {
                result = new DatabaseUtil().ExecuteProcedure(formula["SRF_FunctionName"].ToString(), values);
            }
            else
            {
                result = new DatabaseUtil().ExecuteQuery("Select " + formula["SRF_FunctionName"].ToString() + "(" + string.Join(",", values.Select(v => v.Name)) + ")", values);
            }
            return result != null && result.Rows.Count > 0 ? result.Rows[0][0] : 0;
        }
    }
    }
}
