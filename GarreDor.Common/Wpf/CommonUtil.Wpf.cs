using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace GarreDor.Common
{
    public static partial class CommonUtil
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
                    parameters.Add(new KeyValuePair("@company" + i, ConvertToInt(codes[i])));
                }
            }
            else
            {
                parameters.Add(new KeyValuePair("@company", GlobalVariables.companyCode));
            }
            DataTable dt = new DatabaseUtil().ExecuteQuery("Select count(0) from financialyear_details where fyd_tranyear=@tranyear and fyd_IsSubmitted=1 and fyd_CompanyID in (" + companies + ")", parameters);
            bool completed = ConvertToInt(dt.Rows[0][0]) > 0;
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
            bool frozen = ConvertToInt(dt.Rows[0][0]) > 0;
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
            DateTime day = ParseDate(date).Date;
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
                if (ConvertToInt(db.ExecuteQuery("Select count(0) from report_dtl where rd_report_id=@reportid and rd_column_name=@name", key).Rows[0][0]) > 0)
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
    }
}
