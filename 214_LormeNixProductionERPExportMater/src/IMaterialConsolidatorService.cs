using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Production.ERPExport.ERPExportManager;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
    /// <summary>
    /// Reads job files, builds the consolidated material list, writes the export and asks the user
    /// about folders and duplicates.
    /// </summary>
    public interface IMaterialConsolidatorService
    {
        /// <summary>
        /// Gets the material information from the job files
        /// </summary>
        /// <param name="inputFiles">The input job files to be read</param>
        /// <returns>The material information</returns>
        IEnumerable<ProductionOutputMaterial> GetMaterialInformation(IEnumerable<InputModel> inputFiles, Guid? facilityId = null);

        string[] GetInputFileNames(string importPath);

        /// <summary>
        /// Exports the material list to a file
        /// </summary>
        /// <param name="selectedScheme">The current export scheme</param>
        /// <param name="productionMaterials">The materials to be exported</param>
        void ExportToFile(ImportExportSettingsScheme selectedScheme, IEnumerable<ProductionOutputMaterial> productionMaterials, string exportFileDefaultName, string workOrderNumber, string description);

        void UpdateSchemes(ObservableCollection<ImportExportSettingsScheme> schemeList);

        /// <summary>
        /// Returns the folder to store; initialPath is the starting point for the browse.
        /// </summary>
        string GetPath(string initialPath);

        /// <summary>
        /// Returns the user's answer when export files already exist.
        /// </summary>
        bool ShowDuplicateFileMessage(IEnumerable<string> duplicateFileNames);
    }
}
