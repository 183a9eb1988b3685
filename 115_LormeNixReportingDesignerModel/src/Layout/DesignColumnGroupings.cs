/*
 * Keeps the designer's column groupings in step with the definition's ColumnGroupings items. The
 * base collection calls CreateItem to wrap each definition item in a DesignColumnGrouping under
 * the given parent.
 */
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using System;
namespace LormeNix.Reporting.DesignerModel.Layout
{
    #region Class: DesignColumnGroupings
    /// <summary>
    /// Summary description for DesignColumnGroupings.
    /// </summary>
    [Serializable]
    internal class DesignColumnGroupings : ObservableFacadeCollection<DesignColumnGrouping, ColumnGrouping>
    {
        private ColumnGroupings _rdlColumnGroupings;

        internal DesignColumnGroupings(BaseDesignItem parent, ColumnGroupings rdlColumnGroupings)
            : base("ColumnGroupings", parent, rdlColumnGroupings.Items)
        {
            _rdlColumnGroupings = rdlColumnGroupings;
        }

        protected internal override DesignColumnGrouping CreateItem(BaseDesignItem parent, ColumnGrouping rdlItem)
        {
            // Each wrapper's constructor fills in any missing height and column parts of the
            // definition item it receives.
            return new DesignColumnGrouping(parent,
                                            rdlItem);
        }
    }
    #endregion
}
