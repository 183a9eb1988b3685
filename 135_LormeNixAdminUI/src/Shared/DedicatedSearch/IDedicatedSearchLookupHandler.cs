using System;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
    /// <summary>
    /// Interface class for DedicatedSearch Handler.
    /// Defines the behavior that can be performed on dedicated
    /// search type views that have Selected and Completed events.
    /// This is the MVP interface for a dedicated search type window. 
    /// </summary>
    public interface IDedicatedSearchLookupViewModel
    {
        /// <summary>
        /// Selects the row whose entity has the given id, as a result of a dedicated search lookup.
        /// </summary>
        void SelectRow(Guid entityId);
    }

    /// <summary>
    /// Method signature for SelectedResultEventArgs
    /// </summary>
    public delegate void SelectedEventHandler(object sender, SelectedResultEventArgs e);
}
