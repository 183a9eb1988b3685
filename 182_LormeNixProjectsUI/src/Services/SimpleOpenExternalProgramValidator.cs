/*
 * Decides whether a structure may be opened in an external program and opens it only when allowed.
 * Permission comes from the base class's structure-operation check, combined with whether the
 * model application plug-in is available.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;

namespace LormeNix.Projects.UI.Services
{
    public class SimpleOpenExternalProgramValidator : MinimalAuditStructureService, ISimpleOpenExternalProgramValidator
    {
        private readonly IExternalProgramsService _externalProgramsService;

        public SimpleOpenExternalProgramValidator(IFilepathService filepathService, ISecurityAPI securityApi, IExternalProgramsService externalProgramsService)
            : base(filepathService, securityApi)
        {
            _externalProgramsService = externalProgramsService;
        }

        /// <summary>
        /// Both conditions must hold. The &amp;&amp; short-circuits, so plug-in availability is not
        /// queried when the operation check fails.
        /// </summary>
        public bool CanOpenStructure(IModelStructure structure, IPermissionFacility facility)
        {
            return CanPerformStructureOperation(structure, facility) && _externalProgramsService.IsModelApplicationPlugInAvailable;
        }

        public void OpenStructure(Structure structure, Facility facility)
        {
            // The check is repeated here, so a caller that skips CanOpenStructure still cannot
            // open a structure it is not allowed to open; when it is not allowed, nothing happens
            // and nothing is reported.
            if (CanOpenStructure(structure, facility))
            {
                _externalProgramsService.OpenStructure(structure);
            }
        }
    }
}
