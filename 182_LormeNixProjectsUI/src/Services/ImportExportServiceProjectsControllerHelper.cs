/*
 * Hands an order transaction import to an ImportExportService resolved from the Unity container on
 * each call, passing the file details and the pattern flag through unchanged. The container given
 * to the constructor is the only state it keeps.
 */
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.Common.UI.Services;
using LormeNix.Administration.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ModelDataFile;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.UserManagement;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
	public class ImportExportServiceProjectsControllerHelper
    {
        private readonly IUnityContainer _container;

        public ImportExportServiceProjectsControllerHelper(IUnityContainer container)
        {
            _container = container;
        }

		public void ImportOrderTransaction(ImportExportFileDetails importExportFileDetails, bool useExistingStructureImportPatterns)
		{
			// Resolving inside the method, not once in the constructor, leaves the container's
			// registration to decide whether each import gets a shared or new service.
			ImportExportService importExportService = _container.Resolve<ImportExportService>();
			// If resolving yields null, the null-conditional call skips the import silently, with
			// no error raised here.
			importExportService?.ImportOrderTransaction(importExportFileDetails, useExistingStructureImportPatterns);
		}
    }
}
