// Stands in for the WPF Toolkit charting controls (Chart, ColumnSeries, LineSeries, PieSeries,
// AreaSeries): the chart draws each series from its ItemsSource, reading the category through
// IndependentValuePath and the number through DependentValuePath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DataPointSeries
    {
        public string DependentValuePath { get; set; }
        public string IndependentValuePath { get; set; }
        public IEnumerable ItemsSource { get; set; }

        internal List<KeyValuePair<string, double>> Points()
        {
            List<KeyValuePair<string, double>> points = new List<KeyValuePair<string, double>>();
            if (ItemsSource == null)
            {
                return points;
            }
            foreach (object item in ItemsSource)
            {
                object key = item.GetType().GetProperty(IndependentValuePath).GetValue(item, null);
                object value = item.GetType().GetProperty(DependentValuePath).GetValue(item, null);
                points.Add(new KeyValuePair<string, double>(Convert.ToString(key), Convert.ToDouble(value)));
            }
            return points;
        }
    }

    public class ColumnSeries : DataPointSeries { }
    public class LineSeries : DataPointSeries { }
    public class AreaSeries : DataPointSeries { }
    public class PieSeries : DataPointSeries { }

    public class Chart : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Chart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Chart()
        {
            Series = new ObservableCollection<DataPointSeries>();
            Series.CollectionChanged += (s, e) => InvalidateVisual();
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ObservableCollection<DataPointSeries> Series { get; private set; }

        protected override void OnRender(DrawingContext dc)
        {
            Typeface face = new Typeface("Sans");
            double top = 0;
            if (Title != null)
            {
                dc.DrawText(new FormattedText(Title.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 14, Brushes.Black), new Point(4, 2));
                top = 22;
            }
            Rect area = new Rect(30, top + 4, Math.Max(ActualWidth - 40, 1), Math.Max(ActualHeight - top - 30, 1));
            foreach (DataPointSeries series in Series)
            {
                List<KeyValuePair<string, double>> points = series.Points();
                if (points.Count == 0)
                {
                    continue;
                }
                if (series is PieSeries)
                {
                    DrawPie(dc, points, area);
                    continue;
                }
                double max = Math.Max(points.Max(p => p.Value), 1);
                double step = area.Width / points.Count;
                Pen pen = new Pen(Brushes.SteelBlue, 2);
                StreamGeometry line = new StreamGeometry();
                using (StreamGeometryContext ctx = line.Open())
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        double x = area.Left + step * i + step / 2;
                        double y = area.Bottom - area.Height * Math.Max(points[i].Value, 0) / max;
                        if (series is ColumnSeries)
                        {
                            dc.DrawRectangle(Brushes.SteelBlue, null, new Rect(x - step / 3, y, step * 2 / 3, area.Bottom - y));
                        }
                        else if (i == 0)
                        {
                            ctx.BeginFigure(series is AreaSeries ? new Point(x, area.Bottom) : new Point(x, y), series is AreaSeries, series is AreaSeries);
                            if (series is AreaSeries) ctx.LineTo(new Point(x, y), true, false);
                        }
                        else
                        {
                            ctx.LineTo(new Point(x, y), true, false);
                        }
                        dc.DrawText(new FormattedText(points[i].Key, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 10, Brushes.Black), new Point(x - step / 3, area.Bottom + 2));
                    }
                    if (series is AreaSeries)
                    {
                        ctx.LineTo(new Point(area.Left + step * (points.Count - 1) + step / 2, area.Bottom), true, false);
                    }
                }
                if (!(series is ColumnSeries))
                {
                    dc.DrawGeometry(series is AreaSeries ? Brushes.LightSteelBlue : null, pen, line);
                }
            }
        }

        private static void DrawPie(DrawingContext dc, List<KeyValuePair<string, double>> points, Rect area)
        {
            Brush[] brushes = { Brushes.SteelBlue, Brushes.Orange, Brushes.SeaGreen, Brushes.IndianRed, Brushes.MediumPurple, Brushes.Goldenrod };
            double total = points.Sum(p => Math.Max(p.Value, 0));
            double radius = Math.Min(area.Width, area.Height) / 2;
            Point centre = new Point(area.Left + radius, area.Top + radius);
            double start = 0;
            for (int i = 0; i < points.Count && total > 0; i++)
            {
                double sweep = 2 * Math.PI * Math.Max(points[i].Value, 0) / total;
                StreamGeometry slice = new StreamGeometry();
                using (StreamGeometryContext ctx = slice.Open())
                {
                    ctx.BeginFigure(centre, true, true);
                    ctx.LineTo(new Point(centre.X + radius * Math.Cos(start), centre.Y + radius * Math.Sin(start)), true, false);
                    ctx.ArcTo(new Point(centre.X + radius * Math.Cos(start + sweep), centre.Y + radius * Math.Sin(start + sweep)),
                        new Size(radius, radius), 0, sweep > Math.PI, SweepDirection.Clockwise, true, false);
                }
                dc.DrawGeometry(brushes[i % brushes.Length], null, slice);
                dc.DrawText(new FormattedText(points[i].Key, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Sans"), 10, Brushes.Black),
                    new Point(centre.X + radius + 8, area.Top + i * 14));
                start += sweep;
            }
        }
    }
}
