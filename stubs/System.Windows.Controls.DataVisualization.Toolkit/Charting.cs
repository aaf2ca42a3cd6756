// Stand-in for the WPF Toolkit's charting assembly, which the package registry here does not serve.
// Chart draws its Title and a line for each LineSeries, scaled between the smallest and largest value
// (or a Y axis's Minimum and Maximum), with those values at the left and the first and last label at
// the bottom. No legend, point markers, axis styles or animation; the other members only hold values.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation { None, X, Y }

    public class Chart : Control
    {
        private static readonly Brush[] lineBrushes = { Brushes.SteelBlue, Brushes.OrangeRed, Brushes.ForestGreen };

        public Collection<LinearAxis> Axes { get; } = new Collection<LinearAxis>();
        public ObservableCollection<LineSeries> Series { get; } = new ObservableCollection<LineSeries>();
        public object Title { get; set; }

        public Chart()
        {
            // Draws again when the series change; WPF itself calls OnRender again when the size changes.
            Series.CollectionChanged += (sender, e) => InvalidateVisual();
        }

        protected override void OnRender(DrawingContext dc)
        {
            double width = ActualWidth, height = ActualHeight, top = 4;
            // A transparent background, so a right click anywhere on the chart opens its context menu.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, width, height));
            if (Title != null)
            {
                FormattedText title = Text(Title.ToString(), FontSize * 1.2);
                dc.DrawText(title, new Point((width - title.Width) / 2, top));
                top += title.Height + 4;
            }

            List<List<KeyValuePair<string, double>>> lines = Series.Select(Points).Where(l => l.Count > 0).ToList();
            if (lines.Count == 0) return;
            LinearAxis yAxis = Axes.FirstOrDefault(a => a.Orientation == AxisOrientation.Y);
            double min = yAxis?.Minimum ?? lines.SelectMany(l => l).Min(p => p.Value);
            double max = yAxis?.Maximum ?? lines.SelectMany(l => l).Max(p => p.Value);
            if (max <= min) max = min + 1;

            FormattedText low = Text(min.ToString("N0"), FontSize), high = Text(max.ToString("N0"), FontSize);
            FormattedText first = Text(lines[0][0].Key, FontSize), last = Text(lines[0][lines[0].Count - 1].Key, FontSize);
            double left = System.Math.Max(low.Width, high.Width) + 8, right = width - 8, bottom = height - first.Height - 6;
            if (right <= left || bottom <= top) return;

            Pen axisPen = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axisPen, new Point(left, top), new Point(left, bottom));
            dc.DrawLine(axisPen, new Point(left, bottom), new Point(right, bottom));
            dc.DrawText(high, new Point(left - 4 - high.Width, top - high.Height / 2));
            dc.DrawText(low, new Point(left - 4 - low.Width, bottom - low.Height / 2));
            dc.DrawText(first, new Point(left, bottom + 3));
            dc.DrawText(last, new Point(right - last.Width, bottom + 3));

            for (int s = 0; s < lines.Count; s++)
            {
                Pen pen = new Pen(lineBrushes[s % lineBrushes.Length], 2);
                List<KeyValuePair<string, double>> line = lines[s];
                // Items are spaced evenly from left to right; a single item stands at the left.
                double step = line.Count > 1 ? (right - left) / (line.Count - 1) : 0;
                Point previous = new Point(left, bottom - (line[0].Value - min) / (max - min) * (bottom - top));
                for (int i = 1; i < line.Count; i++)
                {
                    Point point = new Point(left + i * step, bottom - (line[i].Value - min) / (max - min) * (bottom - top));
                    dc.DrawLine(pen, previous, point);
                    previous = point;
                }
            }
        }

        // Each item's label by IndependentValuePath and its value, as a number, by DependentValuePath.
        private static List<KeyValuePair<string, double>> Points(LineSeries series)
        {
            List<KeyValuePair<string, double>> points = new List<KeyValuePair<string, double>>();
            if (series.ItemsSource == null) return points;
            foreach (object item in series.ItemsSource)
            {
                object label = item.GetType().GetProperty(series.IndependentValuePath).GetValue(item, null);
                object value = item.GetType().GetProperty(series.DependentValuePath).GetValue(item, null);
                points.Add(new KeyValuePair<string, double>(System.Convert.ToString(label, CultureInfo.CurrentCulture), System.Convert.ToDouble(value, CultureInfo.CurrentCulture)));
            }
            return points;
        }

        private FormattedText Text(string text, double size)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), size, Foreground ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }

    public class LinearAxis : Control
    {
        public AxisOrientation Orientation { get; set; }
        public bool ShowGridLines { get; set; }
        public Style AxisLabelStyle { get; set; }
        public object Title { get; set; }
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class LineSeries : Control
    {
        public object Title { get; set; }
        public string DependentValuePath { get; set; }
        public string IndependentValuePath { get; set; }
        public IEnumerable ItemsSource { get; set; }
        public Style DataPointStyle { get; set; }
    }

    public class DataPoint : Control
    {
        public static readonly DependencyProperty DependentValueStringFormatProperty =
            DependencyProperty.Register("DependentValueStringFormat", typeof(string), typeof(DataPoint));
    }

    public class LineDataPoint : DataPoint
    {
    }
}
