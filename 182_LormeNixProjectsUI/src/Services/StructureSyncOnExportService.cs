using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Services.ImportSync;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Asks the user whether out-of-date structures should be synced before a model export.
    /// </summary>
    public class StructureSyncOnExportService : IStructureSyncOnExportService
    {
        private readonly IProjectsController _controller;
        private readonly IImportSyncService _importSyncService;
        private readonly IMessageBoxService _messageBoxService;

        public StructureSyncOnExportService(IProjectsController controller, IImportSyncService importSyncService, IMessageBoxService messageBoxService)
        {
            _controller = controller;
            _importSyncService = importSyncService;
            _messageBoxService = messageBoxService;
        }

        #region Implementation of IStructureSyncOnExportService

        /// <summary>
        /// Syncs the export structures before export model.
        /// </summary>
        /// <param name="structuresOutOfSync">The structures out of sync.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <returns></returns>
        public bool SyncExportStructures(IEnumerable<Structure> structuresOutOfSync, OrderTransaction orderTransaction)
        {
            bool result = true;
            // If there are any structures out of sync ask if we want to sync or not.
            if (structuresOutOfSync.Any())
            {
                // Yes Sync, No Don't sync and close the Export model dialog and Cancel.
                if (_messageBoxService.ShowConfirmationMessage(Resource.ImportExport_StructureOutOfSync) ==  Foundation.UI.Controls.MessageBoxEx.ResultValue.Yes)
                {
                    // Structures are synced one at a time with the controller's pricing engine; a
                    // failure here propagates and stops the remaining syncs.
                    foreach (var structure in structuresOutOfSync)
                    {
                        _importSyncService.SyncModelToStructure(structure, orderTransaction, _controller.PricingEngine, _controller.ShellId, null);
                    }
                }
                else
                {
                    // Declining the sync cancels the export rather than exporting stale
                    // structures.
                    result = false;
                }
            }
            return result;
        }
    }
    #endregion
}
