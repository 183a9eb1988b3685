// Stand-in for System.Windows.Controls.DataVisualization.Charting.Chart and the series kinds the
// dashboard's chart gadgets place (WPF Toolkit): a chart control holding its series, each series
// reading its points from ItemsSource through DataPointSeries.
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>A chart: its title and the series it plots.</summary>
    [ContentProperty("Series")]
    public class Chart : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Chart));

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Collection<DataPointSeries> Series { get; } = new ObservableCollection<DataPointSeries>();
    }

    /// <summary>Points joined by a line, in the order of ItemsSource.</summary>
    public class LineSeries : DataPointSeries
    {
    }

    /// <summary>A vertical bar for each point.</summary>
    public class ColumnSeries : DataPointSeries
    {
    }

    /// <summary>A horizontal bar for each point.</summary>
    public class BarSeries : DataPointSeries
    {
    }

    /// <summary>A slice for each point, sized by its dependent value.</summary>
    public class PieSeries : DataPointSeries
    {
    }
}
