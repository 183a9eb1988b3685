using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// Any view that exposes a current selection, as both a cloned entity and a cached object.
    /// </summary>
    public interface ISelectionContainer
    {
        #region Events

        /// <summary>
        /// Raised whenever the selected object changes.
        /// </summary>
        event EventHandler<SelectedItemChangedEventArgs> SelectedObjectChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Cloned model of the current item in the selection container.
        /// </summary>
        BaseEntity ClonedSelectedEntity { get; }

        /// <summary>
        /// Cached model of the current item in the selection container.
        /// </summary>
        object CachedSelectedObject { get; }

        #endregion
    }
}
