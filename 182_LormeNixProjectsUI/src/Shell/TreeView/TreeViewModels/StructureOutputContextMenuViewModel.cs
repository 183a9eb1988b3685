/*
 * Builds a structure's output submenu: check-out, check-in, force check-in, export and import.
 * Each entry's command delegates to RemoteUserService or ImportExportService, and the service's
 * Can method decides whether the entry is enabled. Check-out and check-in appear only when the
 * current user has Create on the CheckOutCheckIn permission for the facility, checked once at
 * construction. Check-out, export and import first save the shell and continue only if the save
 * returns true. The async check-in and check-out set the IsBusy flag while they run.
 */
using LormeNix.Admin.UI.Access;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Fusion.Resources.Properties;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Resources;
using LormeNix.Projects.UI.Services;
using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class StructureOutputContextMenuViewModel : ContextMenuViewModel
    {
        private readonly IProjectsController _projectsController;
        private readonly RemoteUserService _remoteUserService;
        private readonly ImportExportService _importExportService;
        private readonly Guid _shellId;
        private readonly Structure _structure;
        private readonly Guid? _facilityId;
        private bool _isBusy = false;
        /// <summary>
        /// For a user without Create privilege, the CheckOut and CheckIn values fall through to
        /// null and are skipped, leaving ForceCheckIn, Export and Import.
        /// </summary>
        private void CreateSubmenuItems()
        {

            foreach (StructureOutputView outputValue in Enum.GetValues(typeof(StructureOutputView)))
            {
                ContextMenuViewModel outputModel = null;
                if (outputValue == StructureOutputView.CheckOut && IsCheckOutCheckinUser())
                {
                    // AsyncCommand lets the awaited service call run without blocking the caller;
                    // the can-execute check passes the shell id to the service.
                    outputModel = new ContextMenuViewModel(
                        Resource.ProjectTree_CheckOut,
                        new AsyncCommand(() => CheckOut(_structure), () => _remoteUserService.CanCheckOut(_structure, _shellId)),
                        outputValue);
                }
                else if (outputValue == StructureOutputView.CheckIn && IsCheckOutCheckinUser())
                {
                    outputModel = new ContextMenuViewModel(
                        Resource.ProjectTree_CheckIn,
                        new AsyncCommand(() => CheckIn(_structure), () => _remoteUserService.CanCheckIn(_structure, _shellId)),
                        outputValue);
                }
                else if (outputValue == StructureOutputView.ForceCheckIn)
                {
                    outputModel = new ContextMenuViewModel(
                        Resource.ProjectTree_ForceCheckInUnlock,
                        new DelegateCommand(() => _remoteUserService.ForceCheckIn(_structure, _shellId), () => _remoteUserService.CanForceCheckIn(_structure, _facilityId)),
                        outputValue);
                }
                else if (outputValue == StructureOutputView.Export)
                {
                    outputModel = new ContextMenuViewModel(
                        Resource.ProjectTree_ExportStructure,
                        new DelegateCommand(() => ExportStructure(), () => _importExportService.CanExportStructure()),
                        outputValue);
                }
                else if (outputValue == StructureOutputView.Import)
                {
                    outputModel = new ContextMenuViewModel(
                        Resource.ProjectTree_ImportStructure,
                        new DelegateCommand(() => ImportStructure(), () => _importExportService.CanImportStructure()),
                        outputValue);
                }
                // Enum values with no branch produce null and are left out of the menu.
                if (outputModel != null)
                {
                    SubmenuItems.Add(outputModel);
                }
            }
        }

        public StructureOutputContextMenuViewModel(
            String displayName,
            IProjectsController projectsController,
            RemoteUserService remoteUserService,
            ImportExportService importExportService,
            Guid shellId,
            Structure structure,
            Guid? facilityId)
            : base(displayName)
        {
            _projectsController = projectsController;
            _remoteUserService = remoteUserService;
            _importExportService = importExportService;
            _shellId = shellId;
            _structure = structure;
            _facilityId = facilityId;

            // Called last because the commands and the privilege check read the fields assigned
            // above.
            CreateSubmenuItems();
        }

        private async Task CheckOut(Structure structure)
        {
            // If the shell save returns false, nothing is checked out and IsBusy stays false.
            if (_projectsController.ExecuteShellSave())
            {
                // IsBusy is a plain field with no change notification, so bindings do not see it
                // flip; it is reset even if the service throws.
                _isBusy = true;
                try
                {
                    await _remoteUserService.CheckOut(structure, _shellId);
                }
                finally
                {
                    _isBusy = false;
                }
            }
        }

        /// <summary>
        /// Unlike CheckOut, the shell is not saved before checking in.
        /// </summary>
        private async Task CheckIn(Structure structure)
        {
            _isBusy = true;
            try
            {
                await _remoteUserService.CheckIn(structure, _shellId);
            }
            finally
            {
                _isBusy = false;
            }
        }

        /// <summary>
        /// Export proceeds only after the shell save returns true.
        /// </summary>
        private void ExportStructure()
        {
                if (_projectsController.ExecuteShellSave())
                {
                    _importExportService.ExportStructure();
                }
        }

        /// <summary>
        /// Import proceeds only after the shell save returns true.
        /// </summary>
        private void ImportStructure()
        {
                if (_projectsController.ExecuteShellSave())
                {
                    _importExportService.ImportStructure();
                }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
        }

        private bool IsCheckOutCheckinUser()
        {
            // Privileges are read for the current user, scoped to _facilityId, which may be null.
            Privilege privilege = SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.CheckOutCheckIn, _facilityId);
            // HasFlag treats Privilege as flags, so any combination that includes Create
            // qualifies.
            return privilege.HasFlag(Privilege.Create);
        }
    }
}
