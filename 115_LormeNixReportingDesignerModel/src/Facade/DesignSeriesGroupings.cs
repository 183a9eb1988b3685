using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// This is the observable wrapper over a SeriesGroupings item list. Each entry is wrapped as a
    /// DesignSeriesGrouping, whose constructor fills in any missing dynamic or static series.
    /// </summary>
    internal class DesignSeriesGroupings : ObservableFacadeCollection<DesignSeriesGrouping, SeriesGrouping>
    {
        private SeriesGroupings _rdlSeriesGroupings;


        /// <summary>
        /// Initialises a new instance of the DesignSeriesGroupings class.
        /// </summary>
        /// <param name="parent">The parent observable item to this instance</param>
        /// <param name="rdlSeriesGroupings">The core RD.NET structure this instance will wrap</param>
        internal DesignSeriesGroupings(BaseDesignItem parent, SeriesGroupings rdlSeriesGroupings)
            : base("SeriesGroupings", parent, rdlSeriesGroupings.Items)
        {
            _rdlSeriesGroupings = rdlSeriesGroupings;
        }


        /// <summary>
        /// Creates the design-time item wrapping the supplied series grouping
        /// </summary>
        /// <param name="parent">the parent item, which will be the owner of the returned item</param>
        /// <param name="rdlItem">the item that the design-time instance will wrap</param>
        /// <returns>the created item</returns>
        protected internal override DesignSeriesGrouping CreateItem(BaseDesignItem parent, SeriesGrouping rdlItem)
        {
            // A new wrapper is built for each item, so the grouping's constructor defaults are
            // applied to it here.
            return new DesignSeriesGrouping(parent, rdlItem);
        }
    }
}
