/*
 * Draws a one-series chart from a two-column DataTable. The chart type is picked from a fixed
 * list. Setting ItemData or SelectedChartType both lead to loadDetailData, which refills
 * ChartValues from the rows and replaces the series on barChart with one new series bound to that
 * list. ChartType seeds SelectedChartType only while no selection exists.
 * IsDataGenerationInProgress drops to false after each load attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using GarreDor.Common;

namespace DetailGridView
{
    public partial class ChartInfo : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Making the control its own DataContext lets its XAML bind to ChartTypes,
        /// SelectedChartType and the other properties here. The lower-case strings passed to
        /// ChartTypes are the same strings the switch in loadDetailData compares against.
        /// </summary>
        public ChartInfo()
        {
            InitializeComponent();
            this.DataContext = this;
            ChartTypes = new ObservableCollection<KeyValues>();
            this.SizeChanged += new System.Windows.SizeChangedEventHandler(ChartInfo_SizeChanged);
            ChartTypes.Add(new KeyValues("Column", "column"));
            ChartTypes.Add(new KeyValues("Bar", "bar"));
            ChartTypes.Add(new KeyValues("Line", "line"));
            ChartTypes.Add(new KeyValues("Pie", "pie"));
            ChartTypes.Add(new KeyValues("Area", "area"));
        }
        /// <summary>
        /// Keeps barChart as tall as the control after every resize.
        /// </summary>
        private void ChartInfo_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            barChart.Height = e.NewSize.Height;
        }
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(String), typeof(ChartInfo));
        /// <summary>
        /// The extra logic runs only when code assigns through this wrapper, because WPF bindings
        /// and styles call SetValue directly and skip it. The first such assignment also becomes
        /// the selected type; later ones leave an existing selection alone.
        /// </summary>
        public String ChartType
        {
            get { return (String)GetValue(ChartTypeProperty); ; }
            set
            {
                SetValue(ChartTypeProperty, value);
                if (SelectedChartType == null)
                    SelectedChartType = value;
            }
        }

        private String _ChartTitle;
        public String ChartTitle
        {
            get { return _ChartTitle; }
            set
            {
                _ChartTitle = value;
                NotifyPropertyChanged("ChartTitle");
            }
        }
        private String _SelectedChartType;
        /// <summary>
        /// With data already present, a new selection redraws at once. For example, switching from
        /// "column" to "line" replaces the column series with a line series over the same rows.
        /// Before any data arrives, the value is only stored.
        /// </summary>
        public String SelectedChartType
        {
            get { return _SelectedChartType; }
            set
            {
                _SelectedChartType = value;
                if (ItemData != null)
                {
                    loadDetailData(ItemData);
                    IsDataGenerationInProgress = false;
                }
                NotifyPropertyChanged("SelectedChartType");
            }
        }

        public ObservableCollection<KeyValues> ChartTypes { get; private set; }

        /// <summary>
        /// Starts true and is set false after each load attempt, whether or not loadDetailData
        /// logged an error.
        /// </summary>
        bool isDataGenerationInProgress = true;
        public bool IsDataGenerationInProgress
        {
            get
            {
                return isDataGenerationInProgress;
            }
            set
            {
                isDataGenerationInProgress = value;
                NotifyPropertyChanged("IsDataGenerationInProgress");
            }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("ItemData", typeof(DataTable), typeof(ChartInfo), null);

        /// <summary>
        /// As with ChartType, the reload runs only through this wrapper, not when a binding sets
        /// DataProperty. Assigning null stores it but leaves the chart and ChartValues as they
        /// were.
        /// </summary>
        public DataTable ItemData
        {
            get { return (DataTable)GetValue(DataProperty); }
            set
            {
                SetValue(DataProperty, value);
                if (ItemData != null)
                {
                    loadDetailData(ItemData);
                    IsDataGenerationInProgress = false;
                }
            }
        }

        private List<KeyValuePair<string, double>> _ChartValues = new List<KeyValuePair<string, double>>();
        /// <summary>
        /// loadDetailData clears and refills this same list in place without raising a change for
        /// it; the fresh series it builds is what shows the new values.
        /// </summary>
        public List<KeyValuePair<string, double>> ChartValues
        {
            get { return _ChartValues; }
            set
            {
                _ChartValues = value;
                NotifyPropertyChanged("ChartValues");
            }
        }
        private void loadDetailData(DataTable dtPlBody)
        {
            try
            {
                ChartValues.Clear();

                foreach (DataRow dr in dtPlBody.Rows)
                {
                    ChartValues.Add(new KeyValuePair<string, double>(dr[0].ToString(), System.Convert.ToDouble(dr[1])));
                }

                // Clearing first means each call leaves at most one series on the chart.
                barChart.Series.Clear();

                // A SelectedChartType that matches no case, null included, leaves the chart with
                // no series.
                switch (SelectedChartType)
                {
                    case "column":
                        //Set up the Series
                        System.Windows.Controls.DataVisualization.Charting.ColumnSeries serials = new System.Windows.Controls.DataVisualization.Charting.ColumnSeries();
                        serials.DependentValuePath = "Value";
                        serials.IndependentValuePath = "Key";
                        serials.ItemsSource = ChartValues;
                        barChart.Series.Add(serials);
                        break;
                    case "bar":
                        //Set up the Series
                        System.Windows.Controls.DataVisualization.Charting.ColumnSeries serials1 = new System.Windows.Controls.DataVisualization.Charting.ColumnSeries();
                        serials1.DependentValuePath = "Value";
                        serials1.IndependentValuePath = "Key";
                        serials1.ItemsSource = ChartValues;
                        barChart.Series.Add(serials1);
                        break;
                    case "line":
                        //Set up the Series
                        System.Windows.Controls.DataVisualization.Charting.LineSeries serials2 = new System.Windows.Controls.DataVisualization.Charting.LineSeries();
                        serials2.DependentValuePath = "Value";
                        serials2.IndependentValuePath = "Key";
                        serials2.ItemsSource = ChartValues;
                        barChart.Series.Add(serials2);
                        break;
                    case "pie":
                        //Set up the Series
                        System.Windows.Controls.DataVisualization.Charting.PieSeries serials3 = new System.Windows.Controls.DataVisualization.Charting.PieSeries();
                        serials3.DependentValuePath = "Value";
                        serials3.IndependentValuePath = "Key";
                        serials3.ItemsSource = ChartValues;
                        barChart.Series.Add(serials3);
                        break;
                    case "area":
                        //Set up the Series
                        System.Windows.Controls.DataVisualization.Charting.AreaSeries serials4 = new System.Windows.Controls.DataVisualization.Charting.AreaSeries();
                        serials4.DependentValuePath = "Value";
                        serials4.IndependentValuePath = "Key";
                        serials4.ItemsSource = ChartValues;
                        barChart.Series.Add(serials4);
                        break;

                }

            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the calling setter still goes on to clear
                // IsDataGenerationInProgress.
                CommonUtil.WriteErrorLog(ex);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name; with no handler attached nothing happens.
        /// </summary>
        protected void NotifyPropertyChanged(String prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }




    }
}
