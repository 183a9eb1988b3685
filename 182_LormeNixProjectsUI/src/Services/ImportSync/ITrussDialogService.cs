/*
 * Declares the yes or no prompts shown while importing trusses, plus the manual component settings
 * dialog.
 */
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    public interface ITrussDialogService
    {
        /// <summary>
        /// applyToAll comes back through an out parameter alongside the bool result, so the caller
        /// can reuse the answer for later trusses.
        /// </summary>
        bool ShowImportTrussOptionsDialog(Component existingComponent, out bool applyToAll);
        bool ShowImportTrussDuplicateRemovalWarningDialog(string trussName, string pathInStructure, string pathInModel);

        /// <summary>
        /// Returns a nullable bool, which gives the caller three outcomes: true, false or null.
        /// </summary>
        bool? ShowManualComponentSettingsDialog(List<ManualComponentSetting> existingSettings);
    }
}
