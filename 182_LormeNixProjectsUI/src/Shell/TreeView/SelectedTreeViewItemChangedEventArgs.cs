using System;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// Carries the selection change for the project tree, adding a flag on top of the shared
    /// selection arguments.
    /// </summary>
    public class SelectedTreeViewItemChangedEventArgs : SelectedItemChangedEventArgs
    {
        public SelectedTreeViewItemChangedEventArgs(object sender, object data, object oldData, Guid shellId, string moduleName)
            : base(sender, data, oldData, shellId, moduleName)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the old data's unprocessed model objects have been
        /// accounted for before the event was raised.
        /// </summary>
        public bool OldDataProcessedChanges { get; set; }
    }
}
