using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// This is the observable wrapper over a StaticCategories item list. Each static member gets a
    /// DesignStaticMember, which is the same wrapper used for static series.
    /// </summary>
    internal class DesignStaticCategories : ObservableFacadeCollection<DesignStaticMember, StaticMember>
    {
        private StaticCategories _rdlStaticCategories;


        /// <summary>
        /// Initialises a new instance of the DesignStaticCategories class.
        /// </summary>
        /// <param name="parent">The parent observable item to this instance</param>
        /// <param name="rdlStaticCategories">The core RD.NET structure this instance will wrap</param>
        internal DesignStaticCategories(BaseDesignItem parent, StaticCategories rdlStaticCategories)
            : base("StaticCategories", parent, rdlStaticCategories.Items)
        {
            _rdlStaticCategories = rdlStaticCategories;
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
