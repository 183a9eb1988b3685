using System;

namespace LormeNix.SortEngine.UI
{
    /// <summary>
    /// Tells the sort scheme editor's owner whether the edited scheme now has unsaved changes.
    /// </summary>
    public class HasChangesEventArgs : EventArgs
    {
        public HasChangesEventArgs(bool hasChanges)
        {
            HasChanges = hasChanges;
        }

        public bool HasChanges { get; }
    }
}
