/*
 * Selection-changed payload extended with the details of an import or export file; sender, current
 * and previous selection, shell id and module name pass unchanged to SelectedItemChangedEventArgs.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.Projects.UI.Services;

namespace LormeNix.Projects.UI.Events
{
    public class ImportSelectedExportFileEventArgs : SelectedItemChangedEventArgs
    {
        private readonly ImportExportFileDetails _importExportFileDetails;

        public ImportSelectedExportFileEventArgs(
            object sender,
            object selectedEntity,
            object previousSelectedEntity,
            ImportExportFileDetails importExportFileDetails,
            Guid shellId,
            string moduleName)
            : base(sender, selectedEntity, previousSelectedEntity, shellId, moduleName)
        {
            // Stored read-only; only this constructor sets it.
            _importExportFileDetails = importExportFileDetails;
        }

        public ImportExportFileDetails ImportExportFileDetails
        {
            get { return _importExportFileDetails; }
        }
    }
}
