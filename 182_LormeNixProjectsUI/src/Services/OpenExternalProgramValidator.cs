/*
 * Decides whether the current structure can be opened through the model or engineering application
 * plug-in, and opens it. Each Can method combines the base class's structure-operation check on
 * GetStructure() with a plug-in availability flag from the injected external programs service.
 * Each Open method repeats that check and then requires the controller's shell save to succeed.
 * Only then does it hand the structure, plus the selected ComponentItem for elevation and
 * engineering, to that service.
 */
namespace LormeNix.Projects.UI.Services
{
    #region Assembly References
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessManagers;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;
    #endregion Assembly References

    public class OpenExternalProgramValidator : StructureServiceBase, IOpenExternalProgramValidator
    {
        #region Fields

        /// <summary>
        /// Supplies the plug-in availability flags read by the Can methods and carries out the
        /// actual open calls.
        /// </summary>
        private readonly IExternalProgramsService _externalProgramsService;

        #endregion Fields

        #region Constructors

        public OpenExternalProgramValidator(
            IFilepathService filepathService,
            IProjectsController controller,
            ISecurityAPI securityAPI,
            IExternalProgramsService externalProgramsService,
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService) :
            base(filepathService, controller, businessOrganizationConfigurationService, securityAPI)
        {
            _externalProgramsService = externalProgramsService;
        }

        #endregion Constructors

        #region Methods

        public bool CanOpenStructure()
        {
            return this.CanPerformStructureOperation(this.GetStructure()) && _externalProgramsService.IsModelApplicationPlugInAvailable;
        }

        public bool CanOpenElevation()
        {
            // Elevation reuses the structure check, so it also needs the model application
            // plug-in, and the selected entity must additionally be an eligible ComponentItem.
            if (this.CanOpenStructure())
            {
                var componentItem = _controller.ClonedSelectedEntity as ComponentItem;
                // Any other selection type, or no selection, yields null from the as cast and
                // falls through to false.
                if (componentItem != null)
                {
                    return componentItem.IsEligibleForElevationView;
                }
            }
            return false;
        }

        public bool CanOpenEngineering()
        {
            return this.CanPerformStructureOperation(this.GetStructure())
                   && _externalProgramsService.IsEngineeringApplicationPlugInAvailable;
        }

        public void OpenStructure()
        {
            // The && short-circuits, so the shell save runs only after the check passes, and the
            // open call is skipped when the save returns false.
            if (this.CanOpenStructure() && _controller.ExecuteShellSave(false))
            {
                _externalProgramsService.OpenStructure(this.GetStructure());
            }
        }

        public void OpenElevation()
        {
            if (this.CanOpenElevation() && _controller.ExecuteShellSave(false))
            {
                _externalProgramsService.OpenElevation(this.GetStructure(), _controller.ClonedSelectedEntity as ComponentItem);
            }
        }

        public void OpenEngineering()
        {
            if (this.CanOpenEngineering() && _controller.ExecuteShellSave(false))
            {
                // CanOpenEngineering does not check the selection type, so this as cast passes
                // null when the selection is not a ComponentItem.
                _externalProgramsService.OpenEngineering(this.GetStructure(), _controller.ClonedSelectedEntity as ComponentItem);
            }
        }

        #endregion Methods
    }
}
