using System;
using System.Collections.Generic;

namespace Daldaren.UI
{
    /// <summary>
    /// Event arguments carrying the ids of a changed selection
    /// </summary>
    public class SelectionChangeEventArgs : EventArgs
    {
        public IList<Guid> SelectedIds { get; internal set; }

        public object CommandModelUpdateInfo { get; internal set; }

        /// <summary>
        /// The selection list is stored by reference; null or empty sets are not checked here.
        /// </summary>
        public SelectionChangeEventArgs(IList<Guid> selectionSet, object commandModelUpdateInfo = null)
        {
            SelectedIds = selectionSet;
            CommandModelUpdateInfo = commandModelUpdateInfo;
        }
    }
}
