using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// The common data an application model offers: the application selection lists, their
    /// categories and items.
    /// </summary>
    public interface ICommonModel
    {
        IList<ApplicationSelectionListCategory> ApplicationSelectionListCategories { get; }

        IList<ApplicationSelectionListItem> ApplicationSelectionListItems { get; }
    }
}
