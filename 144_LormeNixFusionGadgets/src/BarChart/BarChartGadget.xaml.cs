using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Projects.UI.Shell.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using LormeNix.Common.UI.Shared;

namespace LormeNix.Fusion.Gadgets.BarChart
{
    /// <summary>
    /// Interaction logic for BarChartGadget.xaml
    /// </summary>
    public partial class BarChartGadget : UserControl, IBarChartGadget
    {
        public BarChartGadget()
        {
            InitializeComponent();
        }

        public BarChartGadgetViewModel ViewModel
        {
            get { return DataContext as BarChartGadgetViewModel; }
            // Assigning the current view model again is a no-op, so bindings are not refreshed
            // needlessly.
            set
            {
                if (DataContext != value)
                    DataContext = value;
            }
        }

        public void ClearChartSourceBinding()
        {
            BindingOperations.ClearBinding(_barChart, DataPointSeries.ItemsSourceProperty);
        }

        public void SetChartSourceBinding()
        {
            // Binds to DataSourceView on the DataContext, which the view model provides.
            BindingOperations.SetBinding(_barChart, DataPointSeries.ItemsSourceProperty, new Binding("DataSourceView"));
        }
    }

    public interface IBarChartGadget
    {
        BarChartGadgetViewModel ViewModel { get; set; }

        void ClearChartSourceBinding();

        void SetChartSourceBinding();
    }

    /// <summary>
    /// This mirrors the column gadget; only the series type and GadgetType differ.
    /// </summary>
    public sealed class BarChartGadgetViewModel : GadgetBase, IPlugin, IDisposable
    {
        private readonly IBarChartGadget _view;

        public BarChartGadgetViewModel()
        {
            _view = new BarChartGadget {ViewModel = this };
        }

        public override GadgetType GadgetType
        {
            get { return GadgetType.BarChart; }
        }

        public override FrameworkElement View
        {
            get { return _view as FrameworkElement; }
        }

        public string Description { get { return GadgetType.BarChart.ToString(); } }

        protected override IList<Common.BusinessEntities.BusinessPropertyMetadata> GetDataSource()
        {
            // Detach the series first so it does not observe the data source while it is rebuilt.
            _view.ClearChartSourceBinding();

            var availableBusinessProperties = base.GetDataSource();

            // Selected calculated values are appended as columns after the base data is loaded.
            DataTableUtilities.AddCalculatedValueDataColumnsToTable(DataSourceView, Settings.QueryModel.CalculatedValues.Where(cv => cv.IsSelected));

            // Restoring the binding last makes the chart read the table with every added column.
            _view.SetChartSourceBinding();

            return availableBusinessProperties;
        }
    }
}
