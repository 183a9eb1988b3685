/*
 * Carries the state of one import or export: a file path, an import working directory and the
 * import details, each exposed as an unvalidated get/set property over a private field.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;

namespace LormeNix.Projects.UI.Services
{
   public sealed class ImportExportFileDetails
   {
      private string _importExportFilePathName;
      private string _importWorkingDirectoryPath;
      private ImportExportDetails _dataToImportDetails;

      /// <summary>
      /// Paths start as empty strings, not null; the details stay null until a caller assigns them.
      /// </summary>
      public ImportExportFileDetails()
      {
         _importExportFilePathName = string.Empty;
         _importWorkingDirectoryPath = string.Empty;
         _dataToImportDetails = null;
      }

      public string ImportExportFilePathName 
      { 
         get => _importExportFilePathName; 
         set => _importExportFilePathName = value; 
      }

      public string ImportWorkingDirectoryPath
      {
         get => _importWorkingDirectoryPath;
         set => _importWorkingDirectoryPath = value;
      }

      public ImportExportDetails DataToImportDetails
      {
         get => _dataToImportDetails;
         set => _dataToImportDetails = value;
      }
   }
}
