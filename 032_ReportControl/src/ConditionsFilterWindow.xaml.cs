/*
 * Lets the user build a filter from field/value conditions and hands the result back as a single
 * condition string. FilterData comes from the caller, and each LovFilterData entry carries its own
 * ConditionString. The key handler fills that string when a value is picked from a list-of-values
 * dialog and clears it when the text is erased. On Loaded the window lists the filter fields and
 * adds the first grid row of input controls; the add icon appends more rows. Pressing OK joins
 * every non-empty ConditionString with " and " into FilterConditions, which the caller reads after
 * the window closes.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// Interaction logic for ConditionsFilterWindow.xaml
    /// </summary>
    public partial class ConditionsFilterWindow : Window
    {

        /// <summary>
        /// Shared with the caller, so condition strings written into its items stay visible outside
        /// this window.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.LovFilterData> FilterData;
        /// <summary>
        /// Fixed And/Or choices, set up in the constructor and offered in each row's last combo
        /// box.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<KeyValues> ConditionalOperators { get; private set; }
        public System.Collections.ObjectModel.ObservableCollection<KeyValues> FilterColumns { get; private set; }
        public DataTable ColumnProperties { get; set; }
        public string FilterConditions { get; set; }
        /// <summary>
        /// Index of the next grid row to create; it starts at 0, and the first row is built in
        /// Window_Loaded.
        /// </summary>
        int NoofRows;
        /// <summary>
        /// Set only while the list-of-values dialog is open.
        /// </summary>
        bool LovOpened = false;
        public ConditionsFilterWindow(System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.LovFilterData> lovdata)
        {
            InitializeComponent();
            FilterData = lovdata;
            ConditionalOperators = new System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.KeyValues>();
            FilterColumns = new System.Collections.ObjectModel.ObservableCollection<GarreDor.Common.KeyValues>();
            ConditionalOperators.Add(new KeyValues("And", "And"));
            ConditionalOperators.Add(new KeyValues("Or", "Or"));

        }

        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBoxWatermarked.TextBoxWatermarked tc = sender as TextBoxWatermarked.TextBoxWatermarked;
            LovFilterData LovInput = tc.Tag as LovFilterData;
            // Only the Return key opens the lookup, and only when the box is empty; with text
            // already present it just moves focus on.
            if ((e.Key == Key.Return || ((e.Key == Key.Return) && (!this.LovOpened))))
            {
                if (string.IsNullOrEmpty(tc.Text)  ||  tc.Text.Length == 0)
                {
                    this.LovOpened = true;
                    DataRowView dr;
                    // The dialog is 500 by 500 and is owned by this window; a null result means
                    // nothing was chosen.
                    dr = LOV.ShowLOV(Window.GetWindow(this), 500, 500, LovInput.LovName);
                    this.LovOpened = false;
                    if (dr != null)
                    {
                        try
                        {
                            // The box shows the first column of the chosen row, but the condition
                            // is built from the column named by ReturnColumnName, so the two
                            // values can differ.
                            tc.Text = dr[0].ToString();

                            LovInput.ColumnValue = tc.Text;
                            // Any exception here, such as a missing return column, is swallowed;
                            // the entry then keeps whatever it had already been given.
                            LovInput.ConditionString = getOpearator(LovInput.ColumnName, dr [LovInput.ReturnColumnName].ToString(), LovInput.FieldType);
                        }
                        catch 
                        {
                        }

                    }

                }
                // Runs whether or not a value was picked, so Return always advances focus.
                CommonUtil.MoveNextField();
            }
            else if ((e.Key == Key.Back) || (e.Key == Key.Delete))
            {
                // Erasing the text down to blanks drops the condition, so OK leaves this field out
                // of the filter.
                if ((string.IsNullOrEmpty(tc.Text)) || (tc.Text.Trim().Length == 0))
                {
                    LovInput.ConditionString = "";
                    LovInput.ColumnValue = "";
                }
            }
            tc.Tag = LovInput;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (LovFilterData lF in FilterData)
            {
                // Caption is shown to the user; ColumnName is the value used for the field.
                FilterColumns.Add(new KeyValues(lF.ColumnCaption, lF.ColumnName));
            }
            CondnFilterGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            CreateRowControls(NoofRows);
            NoofRows++;
            
        }
        #region Methods
        /// <summary>
        /// Lays out one filter row in six grid columns: field, comparison operator, value, And/Or,
        /// then add and remove icons. All rows reuse the same control names.
        /// </summary>
        private void CreateRowControls(int row)
        {
            // The path is made absolute from the current working directory because a Uri built
            // from a relative path would throw.
            string imagePath = System.IO.Path.Combine(Environment.CurrentDirectory, @"../Resources");

            ComboBox cb = new ComboBox();
            cb.Name = "cbFieldName";
            cb.ItemsSource = FilterColumns;
            SetRowColumn(row, 0, cb);
            CondnFilterGrid.Children.Add(cb);

            cb = new ComboBox();
            cb.Name = "cbOperators";
            cb.ItemsSource = new string[] { "=", "<>", "<", ">", "<=", ">=" };
            SetRowColumn(row, 1, cb);
            CondnFilterGrid.Children.Add(cb);

            TextBoxWatermarked.TextBoxWatermarked txt = new TextBoxWatermarked.TextBoxWatermarked();
            txt.Name = "txtFilterValue";
            SetRowColumn(row, 2, txt);
            CondnFilterGrid.Children.Add(txt);

            cb = new ComboBox();
            cb.Name = "cbCondOperators";
            cb.ItemsSource = ConditionalOperators;
            SetRowColumn(row, 3, cb);
            CondnFilterGrid.Children.Add(cb);

            Image img = new Image();
            img.Name = "ImgAdd";
            img.Margin =new Thickness(10,0,0,0);
            img.Source =new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath + "/tick.png"));
            img.Stretch = Stretch.Uniform;
            // Both icons share one handler, which tells them apart by Name.
            img.MouseDown += new MouseButtonEventHandler(Icon_MouseDown);
                      
            Grid.SetRow(img, row);
            Grid.SetColumn(img, 4);
            CondnFilterGrid.Children.Add(img);

            img = new Image();
            img.Name = "ImgRemove";
            img.Margin = new Thickness(10, 0, 0, 0);
            img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath + "/Remove.png"));
            img.Stretch = Stretch.Uniform;
            img.MouseDown += new MouseButtonEventHandler(Icon_MouseDown);

            Grid.SetRow(img, row);
            Grid.SetColumn(img, 5);
            CondnFilterGrid.Children.Add(img);
        }

        private void Icon_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Image img = sender as Image;
            // The add icon appends a 30-pixel grid row and fills it using the current counter
            // before incrementing it.
            if (img.Name.Equals("ImgAdd"))
            {
                CondnFilterGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
                CreateRowControls(NoofRows);
                NoofRows++;
            }
            else
            {
                int row = Grid.GetRow(img);
                // Any other image, meaning the remove icon, only decrements the row counter.
                NoofRows--;
            }
        }

        private void SetRowColumn(int row, int column, Control ct)
        {
            Grid.SetRow(ct, row);
            Grid.SetColumn(ct, column);
        }

        #endregion

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;
            if (b.Name.Equals("btnOk"))
            {
                int i = 0;
                System.Text.StringBuilder strFinCond = new System.Text.StringBuilder();
                // Entries are joined in FilterData order, not in the order they were filled. For
                // example, with conditions only on the first and third entries, the result is "A
                // and C", and with none it is an empty string.
                foreach (LovFilterData li in FilterData)
                {
                    if ((!string.IsNullOrEmpty(li.ConditionString)) && (li.ConditionString.Length > 0))
                    {
                        if (i != 0)
                        {
                            strFinCond.Append(" and ");
                        }
                        strFinCond.Append(li.ConditionString);
                        i++;
                    }
                } 
                FilterConditions = strFinCond.ToString();
            }
            // Every button closes the window, but FilterConditions is set only for btnOk, so the
            // caller sees null or its earlier value after a cancel.
            this.Close();
        }

        /// <summary>
        /// Builds "field = value" for the given type. For varchar, char and date, the value is
        /// quoted and single quotes are doubled; for example, value a'b gives Name = 'a''b'. For
        /// int, the value is inserted without quotes. Any other type, or null, returns an empty
        /// string, which btn_Click then skips.
        /// </summary>
        private string getOpearator(string field, string value, string dataType)
        {
            string condString = string.Empty;
            switch (dataType)
            {
                case "varchar":
                case "char":
                    condString = field + " = '" + (value ?? string.Empty).Replace("'", "''") + "'";
                    break;
                case "date":
                    condString =  field + " ='" + (value ?? string.Empty).Replace("'", "''") + "'";
                    break;
                case "int":
                    condString = field + " = " + value;
                    break;
            }
            return condString;
        }
    }
}
