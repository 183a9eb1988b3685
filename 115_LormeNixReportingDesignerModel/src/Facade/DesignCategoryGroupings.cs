/*
 * Keeps the designer's category grouping wrappers in step with the engine's CategoryGroupings item
 * list, using the shared observable facade collection base. CreateItem turns each engine item into
 * a wrapper.
 */
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    internal class DesignCategoryGroupings : ObservableFacadeCollection<DesignCategoryGrouping, LormeNix.Reporting.ReportEngine.Core.CategoryGrouping>
    {
        LormeNix.Reporting.ReportEngine.Core.CategoryGroupings _rdlCategoryGroupings;
        /// <summary>
        /// The engine's Items list is passed to the base class as the backing list, and
        /// "CategoryGroupings" is passed as the collection name.
        /// </summary>
        internal DesignCategoryGroupings(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.CategoryGroupings rdlCategoryGroupings) : base("CategoryGroupings", parent, rdlCategoryGroupings.Items)
        {
            _rdlCategoryGroupings = rdlCategoryGroupings;
        }

        /// <summary>
        /// Factory the base collection calls to wrap each engine CategoryGrouping.
        /// </summary>
        protected override internal DesignCategoryGrouping CreateItem(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.CategoryGrouping rdlItem)
        {
            return new DesignCategoryGrouping(parent, rdlItem);
        }
    }
}
