/*
 * Checks and opens a structure for an explicit facility. The check takes the IModelStructure and
 * IPermissionFacility interfaces, while the open takes the concrete types.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface ISimpleOpenExternalProgramValidator
	{
		bool CanOpenStructure(IModelStructure structure, IPermissionFacility facility);

		void OpenStructure(Structure structure, Facility facility);
	}
}
