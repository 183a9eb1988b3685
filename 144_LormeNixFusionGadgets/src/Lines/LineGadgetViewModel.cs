using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Shared;
namespace LormeNix.Fusion.Gadgets.Lines
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Common.UI.Shared;
    using LormeNix.Foundation.PluginsAPI;

    using DevExpress.Data.Filtering;

    /// <summary>
    /// Line gadget view model.
    /// </summary>
    public class LineGadgetViewModel : GadgetBase, IPlugin, IDisposable
    {
        /// <summary>
        /// The view of the line gadget
        /// </summary>
        private readonly ILineGadget _view;

        public LineGadgetViewModel()
        {
            // Create the view and set its DataContext.
            this._view = new LineGadget();
            // The view's bindings, including the chart source, resolve against this instance.
            this._view.ViewModel = this;
        }

        /// <summary>
        /// Gets the type of the gadget.
        /// </summary>
        /// <value>
        /// The type of the gadget.
        /// </value>
        public override GadgetType GadgetType
        {
            get { return GadgetType.LineChart; }
        }

        /// <summary>
        /// Gadget UI View
        /// </summary>
        public override System.Windows.FrameworkElement View
        {
            get { return this._view as System.Windows.FrameworkElement; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description => GadgetType.LineChart.ToString();

        /// <summary>
        /// Gets the gadget data source.
        /// </summary>
        /// <returns></returns>
        protected override IList<BusinessPropertyMetadata> GetDataSource()
        {
            // Unbind before anything changes DataSourceView, so the chart never plots a half-built
            // table.
            this._view.ClearChartSourceBinding();
            // The calculated columns below are added to DataSourceView after this call, so this
            // call must come first.
            IList<BusinessPropertyMetadata> retVal = base.GetDataSource();

            // Only calculated values marked IsSelected are passed, so unselected ones never get a
            // column.
            DataTableUtilities.AddCalculatedValueDataColumnsToTable(this.DataSourceView,
                ((Query)this.Settings.QueryModel).CalculatedValues.Where(cv => cv.IsSelected), null, -1);

            // Rebind only after the columns exist, so the chart picks up the finished view;
            // without this step the chart stays unbound.
            this._view.SetChartSourceBinding();
            return retVal;
        }
    }
}
