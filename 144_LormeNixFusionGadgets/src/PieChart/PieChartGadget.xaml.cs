using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.PluginsAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using LormeNix.Common.UI.Shared;

namespace LormeNix.Fusion.Gadgets.PieChart
{
    /// <summary>
    /// Interaction logic for PieChartGadget.xaml (written from IPieChartGadget and the column and
    /// bar gadgets, which it mirrors: only the series kind and GadgetType differ).
    /// </summary>
    public partial class PieChartGadget : UserControl, IPieChartGadget
    {
        public PieChartGadget()
        {
            InitializeComponent();
        }

        public PieChartGadgetViewModel ViewModel
        {
            get { return DataContext as PieChartGadgetViewModel; }
            set
            {
                if (DataContext != value)
                    DataContext = value;
            }
        }

        public void ClearChartSourceBinding()
        {
            BindingOperations.ClearBinding(_pieChart, DataPointSeries.ItemsSourceProperty);
        }

        public void SetChartSourceBinding()
        {
            // Resolved against the DataContext: the view model's DataSourceView.
            BindingOperations.SetBinding(_pieChart, DataPointSeries.ItemsSourceProperty, new Binding("DataSourceView"));
        }
    }

    /// <summary>
    /// The pie chart gadget: builds its own view and sets itself as its DataContext.
    /// </summary>
    public sealed class PieChartGadgetViewModel : GadgetBase, IPlugin, IDisposable
    {
        private readonly IPieChartGadget _view;

        public PieChartGadgetViewModel()
        {
            _view = new PieChartGadget { ViewModel = this };
        }

        public override GadgetType GadgetType
        {
            get { return GadgetType.PieChart; }
        }

        public override FrameworkElement View
        {
            get { return _view as FrameworkElement; }
        }

        public string Description { get { return GadgetType.PieChart.ToString(); } }

        protected override IList<Common.BusinessEntities.BusinessPropertyMetadata> GetDataSource()
        {
            // Detach the series while the base refills the source and the calculated columns are added.
            _view.ClearChartSourceBinding();

            var availableBusinessProperties = base.GetDataSource();

            DataTableUtilities.AddCalculatedValueDataColumnsToTable(DataSourceView, Settings.QueryModel.CalculatedValues.Where(cv => cv.IsSelected));

            // Rebind once the table has every column.
            _view.SetChartSourceBinding();

            return availableBusinessProperties;
        }
    }
}
