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

namespace LormeNix.Fusion.Gadgets.ColumnChart
{
    /// <summary>
    /// Interaction logic for ColumnChartGadget.xaml
    /// </summary>
    public partial class ColumnChartGadget : UserControl, IColumnChartGadget
    {
        public ColumnChartGadget()
        {
            InitializeComponent();
        }

        public ColumnChartGadgetViewModel ViewModel
        {
            get { return DataContext as ColumnChartGadgetViewModel; }
            set
            {
                // This skips reassigning the same instance, so DataContext-changed handlers do not
                // fire again.
                if (DataContext != value)
                    DataContext = value;
            }
        }

        public void ClearChartSourceBinding()
        {
            BindingOperations.ClearBinding(_columnChart, DataPointSeries.ItemsSourceProperty);
        }

        public void SetChartSourceBinding()
        {
            // The path is resolved against the DataContext, so the view model must expose
            // DataSourceView.
            BindingOperations.SetBinding(_columnChart, DataPointSeries.ItemsSourceProperty, new Binding("DataSourceView"));
        }
    }

    /// <summary>
    /// Each view model builds its own view and sets itself as the DataContext, so the pair is
    /// created together.
    /// </summary>
    public sealed class ColumnChartGadgetViewModel : GadgetBase, IPlugin, IDisposable
    {
        private readonly IColumnChartGadget _view;

        public ColumnChartGadgetViewModel()
        {
            _view = new ColumnChartGadget {ViewModel = this };
        }

        public override GadgetType GadgetType
        {
            get { return GadgetType.ColumnChart; }
        }

        public override FrameworkElement View
        {
            get { return _view as FrameworkElement; }
        }

        public string Description { get { return GadgetType.ColumnChart.ToString(); } }

        protected override IList<Common.BusinessEntities.BusinessPropertyMetadata> GetDataSource()
        {
            // The binding is detached while the base refills the source and columns are added, so
            // the chart never renders a half-built table.
            _view.ClearChartSourceBinding();

            var availableBusinessProperties = base.GetDataSource();

            // Only calculated values marked selected become extra columns on the table.
            DataTableUtilities.AddCalculatedValueDataColumnsToTable(DataSourceView, Settings.QueryModel.CalculatedValues.Where(cv => cv.IsSelected));

            // Rebinding after the columns exist lets the series pick up the final table.
            _view.SetChartSourceBinding();

            return availableBusinessProperties;
        }
    }
}
