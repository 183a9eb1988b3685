using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// What the multi-context selection dialog hands back: how it closed, the last search used, the
    /// contexts selected and the print quantities entered.
    /// </summary>
    public interface IMultiContextSelectionDialogResult
    {
        bool? DialogResult { get; }

        Guid? LastSearchId { get; }

        IEnumerable<ContextEntity> SelectedEntities { get; }

        /// <summary>
        /// Gets the first selected context, or null when none was selected.
        /// </summary>
        ContextEntity SelectedEntity { get; }

        /// <summary>
        /// Gets whether the dialog closed with OK and at least one context selected.
        /// </summary>
        bool HasSelectedEntity { get; }

        IList<KeyValuePair<long, int>> PrintItemQuantities { get; }
    }

    /// <summary>
    /// The result of the multi-context selection dialog.
    /// </summary>
    public sealed class MultiContextSelectionDialogResult : IMultiContextSelectionDialogResult
    {
        public MultiContextSelectionDialogResult(bool? dialogResult, Guid? lastSearchId, IEnumerable<ContextEntity> selectedEntities, IList<KeyValuePair<long, int>> printItemQuantities)
        {
            DialogResult = dialogResult;
            LastSearchId = lastSearchId;
            SelectedEntities = (selectedEntities ?? Enumerable.Empty<ContextEntity>()).ToList();
            PrintItemQuantities = printItemQuantities;
        }

        public bool? DialogResult { get; }

        public Guid? LastSearchId { get; }

        public IEnumerable<ContextEntity> SelectedEntities { get; }

        public ContextEntity SelectedEntity => SelectedEntities.FirstOrDefault();

        public bool HasSelectedEntity => DialogResult == true && SelectedEntity != null;

        public IList<KeyValuePair<long, int>> PrintItemQuantities { get; }
    }
}
