/*
 * WPF user control whose line chart series gets its items by binding the path DataSourceView
 * against the DataContext, which the ViewModel property sets. While the view model rebuilds its
 * data table, it clears this binding and then re-creates it.
 */
using System.Windows.Controls;

namespace LormeNix.Fusion.Gadgets.Lines
{
    using System.Windows.Data;
    using System.Windows.Controls.DataVisualization.Charting;

    /// <summary>
    /// Interaction logic for LineGadget.xaml
    /// </summary>
    public partial class LineGadget : UserControl, ILineGadget
    {
        public LineGadget()
        {
            this.InitializeComponent();
        }

        public LineGadgetViewModel ViewModel
        {
            // Yields null when the DataContext is unset or holds another type.
            get { return this.DataContext as LineGadgetViewModel; }
            set
            {
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
        }

        /// <summary>
        /// Clears the chart source binding.
        /// </summary>
        public void ClearChartSourceBinding()
        {
            BindingOperations.ClearBinding(this._lineChart, DataPointSeries.ItemsSourceProperty);
        }

        public void SetChartSourceBinding()
        {
            // No source is given, so the path resolves against the chart's DataContext.
            BindingOperations.SetBinding(this._lineChart, DataPointSeries.ItemsSourceProperty, new Binding("DataSourceView"));
        }
    }
}
