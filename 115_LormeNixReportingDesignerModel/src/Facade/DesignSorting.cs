/*
 * Observable collection facade over the Items of an RDL Sorting element. It creates a DesignSortBy
 * for each SortBy it holds and renders the list as text.
 */
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using System;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    class DesignSorting : ObservableFacadeCollection<DesignSortBy, SortBy>
    {
        #region Member variables
        private Sorting _rdlSorting;
        #endregion
        #region Constructors
        internal DesignSorting(BaseDesignItem parent, Sorting rdlSorting) : base("Sorting", parent, rdlSorting.Items)
        {
            _rdlSorting = rdlSorting;
        }
        #endregion
        #region Methods
        protected internal override DesignSortBy CreateItem(BaseDesignItem parent, SortBy rdlItem)
        {
            return new DesignSortBy(parent, rdlItem);
        }

        /// <summary>
        /// Text representation of sorting
        /// </summary>
        public override string ToString()
        {
            string sorts = string.Empty;
            // Joins "expression direction" pairs with ", ", as in "A Ascending, B Descending". An
            // empty list gives an empty string.
            foreach (DesignSortBy sortBy in this.Items)
            {
                if (sorts != string.Empty)
                    sorts += ", ";
                sorts += string.Format("{0} {1}", sortBy.SortExpression, sortBy.Direction);
            }
            return sorts;
        }
        #endregion
        /// <summary>
        /// Builds a new SortBy against DesignParent. This method does not insert it into the
        /// collection.
        /// </summary>
        public DesignSortBy CreateDesignSortBy()
        {
            var newSortByItemNode = ObservableItem.CreateRDLFragment("<SortBy/>");
            var rdlSortBy = new SortBy(DesignParent.GetOwnerReport(), DesignParent.Link, newSortByItemNode);
            return new DesignSortBy(DesignParent, rdlSortBy);
        }
    }
}
