/*
 * A WPF DataGrid whose column headers hold text boxes used as filters. Typing in one records its
 * text under the column's SortMemberPath. ApplyFilters then rebuilds SQL-style condition strings
 * from every non-empty filter and hands them to the FilterChanged subscriber. The subscriber's
 * bool answer is kept in Getresult, and false makes the grid strip the last typed character, which
 * re-runs the filter. ColumnProperties must hold the Model of each filtered column, because type
 * and format decide how each condition is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using GarreDor.Common;
using System.Data;
using System.Reflection;

namespace LOVFiltering
{
    public class FilteringDataGrid : System.Windows.Controls.DataGrid
    {
        public static DependencyProperty IsFilteringCaseSensitiveProperty = DependencyProperty.Register("IsFilteringCaseSensitive", typeof(bool), typeof(FilteringDataGrid), new PropertyMetadata(true));
        /// <summary>
        /// ApplyFilters treats "C" as match-anywhere (like '%x%'). Any other value, including the
        /// default empty string, means match-from-start (like 'x%').
        /// </summary>
        public static DependencyProperty StringFilterModeProperty = DependencyProperty.Register("StringFilterMode", typeof(string), typeof(FilteringDataGrid), new PropertyMetadata(""));
        double gWidth = 0;

        public bool IsFilteringCaseSensitive
        {
            get { return (bool)GetValue(IsFilteringCaseSensitiveProperty); }
            set { SetValue(IsFilteringCaseSensitiveProperty, value); }
        }


        public string StringFilterMode
        {
            get { return (string)GetValue(StringFilterModeProperty); }
            set { SetValue(StringFilterModeProperty, value); }
        }
        /// <summary>
        /// Maps a column's SortMemberPath to its filter text, with single quotes doubled. An entry
        /// cleared to empty text stays in the map but is skipped when conditions are built.
        /// </summary>
        private Dictionary<string, string> columnFilters;
        /// <summary>
        /// Last character and full text of the most recent non-empty filter box. They are passed to
        /// FilterChanged and keep their old values when a box is cleared.
        /// </summary>
        private string Lastchar = "";
        private string CurrentText = "";

        /// <summary>
        /// Returning false makes the grid undo the last keystroke in the filter box.
        /// </summary>
        public delegate bool FilterTextChangedEventHandler(string param, string Lastcharater, string CurrentText, string CurrentColumntype, string sqlFilterQuery, string SqlHavningFilter);

        public FilteringDataGrid()
          : base()
        {
            columnFilters = new Dictionary<string, string>();

            propertyCache = new Dictionary<string, PropertyInfo>();

            ColumnProp = new ObservableCollection<Model>();
            // Both handlers use handledEventsToo, so they still run after the header text box or
            // the grid has marked the event handled.
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnTextChanged), true);
            AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(OnTextKeyDown), true);
            DataContextChanged += new DependencyPropertyChangedEventHandler(FilteringDataGrid_DataContextChanged);
            // only to increase performance
            base.EnableRowVirtualization = true;
            base.EnableColumnVirtualization = true;
        }
        ObservableCollection<Model> ColumnProp;
        public ObservableCollection<Model> ColumnProperties
        {
            get
            {
                return ColumnProp;
            }
            set
            {
                ColumnProp = value;
            }
        }
        #region Overrides

        private void FilteringDataGrid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Cached PropertyInfo entries are keyed by name only, so they are dropped when the
            // data context, and possibly the item type, changes.
            propertyCache.Clear();
        }
        /// <summary>
        /// Result of the last FilterChanged call. It starts true and keeps its last value when no
        /// handler is attached.
        /// </summary>
        bool Getresult = true;
        private void OnTextKeyDown(object sender, KeyEventArgs e)
        {
            // KeyDownEvent is the UIElement routed event, so this catches Up, Down, Next and Prior
            // from any element in the grid, not only text boxes.
            if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Next ||
                e.Key == Key.Prior)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// For example, 'abc' becomes 'ab'; null and empty strings come back unchanged.
        /// </summary>
        private string TrimLastCharacter(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            return str.Substring(0, str.Length - 1);
        }
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;
            // Only text boxes inside a column header act as filters; cell editors have no header
            // ancestor and are ignored.
            System.Windows.Controls.Primitives.DataGridColumnHeader header = TryFindParent<System.Windows.Controls.Primitives.DataGridColumnHeader>(textBox);

            if (header != null)
            {
                if (textBox.Text == "%")
                {
                    return;
                }
                UpdateFilter(textBox, header);
                ApplyFilters();
                if (!Getresult)
                {
                    try
                    {

                        // Setting Text raises TextChanged again, so the shortened text is filtered
                        // before this returns. This repeats while the handler keeps returning
                        // false and text remains.
                        textBox.Text = TrimLastCharacter(textBox.Text);
                        textBox.CaretIndex = textBox.Text.Length;
                    }
                    catch { }
                }
            }
        }
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        private void UpdateFilter(TextBox textBox, System.Windows.Controls.Primitives.DataGridColumnHeader header)
        {
            // A column without a SortMemberPath is never recorded, but ApplyFilters still runs and
            // re-sends the existing filters.
            String headerValue = (header.Column.SortMemberPath != null) ? header.Column.SortMemberPath : "";
            if (!String.IsNullOrEmpty(headerValue))
            {
                // Doubling apostrophes lets the value sit inside the quoted literals ApplyFilters
                // builds; for example, O'Neil is stored as O''Neil.
                columnFilters[headerValue] = textBox.Text.Replace("'", "''");
            }

            if (textBox.Text.ToString().Length > 0)
            {
                Lastchar = textBox.Text.ToString().Substring(textBox.Text.ToString().Length - 1);
                CurrentText = textBox.Text.ToString();
            }
        }

        #endregion Overrides
        /// <summary>
        /// Builds three strings from the non-empty filters. param holds every condition keyed by
        /// the column key. The same conditions are also split by ColumnFormat: "True" goes to
        /// currency and anything else to SqlHavningFilter. For example, with mode "C", Name="ab"
        /// (varchar, False) and then Code="7" (int, True) give param "Name like '%ab%' and Code
        /// ='7'", SqlHavningFilter "Name like '%ab%'" and currency "Code ='7'".
        /// </summary>
        private void ApplyFilters()
        {
            string param=string.Empty;
            string SqlHavningFilter =string.Empty;
            var currency=string.Empty;
            var columntype=string.Empty;
            string shouldAddCurrencyCondition = "False";

            int totalford = 0;
            int Iscurrencycount = 0, Nocurrencycount = 0;
            foreach (var header in columnFilters)
            {
                if (!String.IsNullOrEmpty(header.Value))
                {
                   // Overwritten for each filter, so the type sent to FilterChanged is that of the
                   // last non-empty filter.
                   columntype = GarreDor.Common.DataClass.CurrentProperty(ColumnProperties, header.Key).ColumnType.ToString();
                   shouldAddCurrencyCondition = GarreDor.Common.DataClass.CurrentProperty(ColumnProperties, header.Key).ColumnFormat.ToString();
                    

                    // A string gets " and " only when it already holds a condition. The having
                    // list also needs the format to be exactly "False".
                    if (totalford > 0)
                    {
                      
                          param += " and ";
                      
                    }
                    if (Nocurrencycount > 0 && shouldAddCurrencyCondition == "False")
                    {
                        SqlHavningFilter += " and ";
                    }

                    if (Iscurrencycount > 0 && shouldAddCurrencyCondition == "True")
                    {
                        currency += " and ";
                    }

                    string ColumnName = header.Key;
                    try
                    {
                        // If a Model for this column has a non-empty ColumnParamValue, its
                        // ColumnParamName replaces the name in the two split lists, while param
                        // keeps the key. The last match wins, and errors leave the key unchanged.
                        IEnumerable<Model> firstSourceStore = ColumnProp.Where(w => w.ColumnName.Equals(ColumnName));
                        List<Model> item = firstSourceStore.ToList();
                        foreach (var coledit in item)
                        {
                            if (!string.IsNullOrEmpty(coledit.ColumnParamValue))
                            {
                                ColumnName = coledit.ColumnParamName;
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (columntype == "varchar" || columntype == "text" || columntype == "date")
                    {
                        if (StringFilterMode.Equals("C"))
                        {
                            param += header.Key + " like '%" + header.Value + "%'";
                            if (shouldAddCurrencyCondition == "True")
                            {
                                currency += ColumnName + " like '%" + header.Value + "%'";
                            }
                            else
                            {
                                SqlHavningFilter += ColumnName + " like '%" + header.Value + "%'";
                            }
                        }
                        else
                        {
                            param += header.Key + " like '" + header.Value + "%'";
                            if (shouldAddCurrencyCondition == "True")
                            {
                                currency += ColumnName + " like '" + header.Value + "%'";
                            }
                            else
                            {
                                SqlHavningFilter += ColumnName + " like '" + header.Value + "%'";
                            }
                        }
                    }
                    else if (columntype == "monthyear")
                    {
                        // SQL Server style 103 renders dd/mm/yyyy, and right(...,7) keeps the
                        // mm/yyyy part, which must equal the typed text.
                        param += "right(convert(varchar(10)," + header.Key + ",103),7)='" + header.Value + "'";
                        if (shouldAddCurrencyCondition == "True")
                        {
                            currency += "right(convert(varchar(10)," + ColumnName + ",103),7)='" + header.Value + "'";
                        }
                        else
                        {
                            SqlHavningFilter += "right(convert(varchar(10)," + ColumnName + ",103),7)='" + header.Value + "'";
                        }
                    }
                    else
                    {
                        param += header.Key + " ='" + header.Value + "'";
                        if (shouldAddCurrencyCondition == "True")
                        {
                            currency += ColumnName + " ='" + header.Value + "'";
                        }
                        else
                        {
                            SqlHavningFilter += ColumnName + " ='" + header.Value + "'";
                        }
                    }

                    if (shouldAddCurrencyCondition == "True")
                    {
                        Iscurrencycount = Iscurrencycount + 1;
                    }
                    else
                    {
                        Nocurrencycount = Nocurrencycount + 1;
                    }
                    totalford = totalford + 1;
                }
            }

            try
            {
                // The local SqlHavningFilter fills the sqlFilterQuery slot and currency fills the
                // last slot. A handler exception is shown in a message box and leaves Getresult
                // unchanged.
                FilterChangedEvent(param, Lastchar, CurrentText, columntype, SqlHavningFilter, currency);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Returns the nearest ancestor of type T, or null at the top of the tree; child itself is
        /// never tested.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = GetParentObject(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return TryFindParent<T>(parentObject);
            }
        }

        /// <summary>
        /// Content elements are not in the visual tree, so their parent comes from
        /// ContentOperations.GetParent, then FrameworkContentElement.Parent.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null) return null;
            ContentElement contentElement = child as ContentElement;

            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            return VisualTreeHelper.GetParent(child);
        }

        public event FilterTextChangedEventHandler FilterChanged;

        public void FilterChangedEvent(string param, string Lastcharater, string CurrentText, string CurrentColumntype, string sqlFilterQuery, string SqlHavningFilter)
        {
            if (FilterChanged != null)
            {
                Getresult = FilterChanged(param,Lastcharater,CurrentText,CurrentColumntype,sqlFilterQuery,SqlHavningFilter);
            }

        }




        public event EventHandler RecordsChanged;
        /// <summary>
        /// The count is boxed and passed as the sender, so handlers read it from sender.
        /// </summary>
        protected virtual void OnRecordsChanged(long totrec)
        {
            if (RecordsChanged != null)
                RecordsChanged(totrec, EventArgs.Empty);
        }

        private Dictionary<string, PropertyInfo> propertyCache;

        /// <summary>
        /// Caches the PropertyInfo per name, including null for a missing property, so repeat
        /// lookups skip reflection and still return null.
        /// </summary>
        private object GetPropertyValue(object item, string property)
        {
            object propertyValue = null;
            PropertyInfo propertyInfo = null;
            if (propertyCache.ContainsKey(property))
            {
                propertyInfo = propertyCache[property];
            }
            else
            {
                propertyInfo = item.GetType().GetProperty(property);
                propertyCache.Add(property, propertyInfo);
            }
            if (propertyInfo != null)
                propertyValue = propertyInfo.GetValue(item, null);
            return propertyValue;
        }

    }
}
