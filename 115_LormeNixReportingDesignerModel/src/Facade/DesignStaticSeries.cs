using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// This is the observable wrapper over a StaticSeries item list. A DesignSeriesGrouping exposes
    /// it as its StaticSeries collection and writes it after the dynamic series.
    /// </summary>
    internal class DesignStaticSeries : ObservableFacadeCollection<DesignStaticMember, StaticMember>
    {
        private StaticSeries _rdlStaticSeries;


        /// <summary>
        /// Initialises a new instance of the DesignStaticSeries class.
        /// </summary>
        /// <param name="parent">The parent observable item to this instance</param>
        /// <param name="rdlStaticSeries">The core RD.NET structure this instance will wrap</param>
        internal DesignStaticSeries(BaseDesignItem parent, StaticSeries rdlStaticSeries)
            : base("StaticSeries", parent, rdlStaticSeries.Items)
        {
            _rdlStaticSeries = rdlStaticSeries;
        }


        /// <summary>
        /// Creates the design-time item wrapping the supplied static member
        /// </summary>
        /// <param name="parent">the parent item, which will be the owner of the returned item</param>
        /// <param name="rdlItem">the item that the design-time instance will wrap</param>
        /// <returns>the created item</returns>
        protected internal override DesignStaticMember CreateItem(BaseDesignItem parent, StaticMember rdlItem)
        {
            return new DesignStaticMember(parent, rdlItem);
        }
    }
}
