// Stand-in for the WPF Toolkit's charting assembly, which the package registry here does not serve.
// A chart renderer is not rebuilt: these types hold what obbevan sets on them and draw nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public enum AxisOrientation { None, X, Y }

    public class Chart : Control
    {
        public Collection<LinearAxis> Axes { get; } = new Collection<LinearAxis>();
        public Collection<LineSeries> Series { get; } = new Collection<LineSeries>();
        public object Title { get; set; }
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
