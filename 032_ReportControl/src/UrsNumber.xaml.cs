/*
 * Numeric search input with a comparison-operator combo box and a second value box that appears
 * only for "Between". The operator list is read from the SearchConditions table rows whose
 * datatype is integer, with "Between" appended. The constructor stores the preset operator and the
 * lock flag. The Loaded handler applies them once the XAML controls exist, and also shows or hides
 * the mandatory marker.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GarreDor.Common;


namespace ReportControl
{
    /// <summary>
    /// Interaction logic for UrsNumber.xaml
    /// </summary>
    public partial class UrsNumber : UserControl
    {
        /// <summary>
        /// The default is false; setting it to true through the CLR setter also turns both input
        /// borders red.
        /// </summary>
        static readonly DependencyProperty MandatoryProperty =  DependencyProperty.Register("IsMandatory", typeof(bool), typeof(UrsNumber), new PropertyMetadata(false));

        public bool IsMandatory
        {
            get { return (bool)this.GetValue(MandatoryProperty); }
            set
            {
                this.SetValue(MandatoryProperty, value);
                // Setting the value back to false leaves the red borders in place.
                if (value)
                {
                    txtInputBox.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255,75,75));
                    txtInputBox1.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 75, 75));
                }
            }
        }
        int Dntallowtochange;
        
       
        /// <summary>
        /// Static, so it is shared by every UrsNumber; each new instance clears and reloads it, and
        /// all instances are bound to the same list.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<KeyValues> Operator { get; set; }

        string _StrOperator = "=";

        public UrsNumber( string StrOperator,int DntAllowtoChagned)
        {
            InitializeComponent();
            this.DataContext = this;
            Operator = new System.Collections.ObjectModel.ObservableCollection<KeyValues>();
            LoadIntOperator();         
            Dntallowtochange = DntAllowtoChagned;
            _StrOperator = StrOperator;
            // A null or empty operator falls back to "=".
            if (string.IsNullOrEmpty(_StrOperator))
            {
                _StrOperator = "=";
            }
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.CboOperator.SelectedValue = _StrOperator;
            // A value of 1 locks the preset operator; any other value leaves the combo box
            // editable.
            if(Dntallowtochange == 1)
            {
                CboOperator.IsEnabled = false;
            }
            tbMandatory.Visibility = IsMandatory ? Visibility.Visible : Visibility.Collapsed;
            // The marker column takes 10 pixels when the input is mandatory and collapses to zero
            // otherwise.
            ClmMandatory.Width = IsMandatory ? new GridLength(10) : new GridLength(0);
        }

        private void LoadIntOperator()
        {
            try
            {
                // Clearing before the query means a failed query leaves the list empty, without
                // even "Between", because the exception is swallowed.
                Operator.Clear();
                DataTable dtFilter = new DatabaseUtil().ExecuteQuery("Select sc_symbol from SearchConditions where  sc_datatype='integer'", false);
                foreach (DataRow row in dtFilter.Rows)
                {
                    Operator.Add(new KeyValues(row["sc_symbol"].ToString(), row["sc_symbol"].ToString()));
                }
                Operator.Add(new KeyValues("Between", "Between"));
            }
            catch
            {
            }
        }

        private void CboOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CboOperator.SelectedValue != null)
                {
                    // "Between" gives the second input half of the row as a star-sized column; any
                    // other operator collapses that column to zero.
                    if (CboOperator.SelectedValue.ToString() == "Between")
                    {
                        txtInputBox1.Visibility = Visibility.Visible;
                        txtSecondinput.Width =new GridLength(1, GridUnitType.Star);
                    }
                    else
                    {
                        txtSecondinput.Width = new GridLength(0);
                        txtInputBox1.Visibility = Visibility.Collapsed;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
