/*
 * Keeps track of the level (structure, order or project) whose attachments are shown, limited to
 * the levels the current user's privileges grant. It also resolves the attachable entity for that
 * level from the navigation selection. The allowed levels are computed once, in the constructor.
 * After that, a change of level or of navigation selection raises PropertyChanged for
 * SelectedFileAttachableEntity and then OnSourceChange with the resolved entity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Management.Projects.UI.Services
{
    public sealed class MultiLevelAttachmentsService : ObservableObject, IMultiLevelAttachmentsService
    {
        /// <summary>
        /// A privilege grants a level when this bit is set: a value of 3 gives 3 &amp; 2 = 2, so
        /// access is granted; a value of 1 gives 0, so access is denied.
        /// </summary>
        private const int AccessGrantedFlag = 2;

        private readonly INavigationSelectionService _selectionService;

        private readonly Collection<BusinessObjectType> _availableLevels;

        private readonly ISecurityAPI _securityAPI;

        private BusinessObjectType _selectedLevel = BusinessObjectType.Structure;

        public event EventHandler<IFileAttachable> OnSourceChange;

        public MultiLevelAttachmentsService(INavigationSelectionService selectionService, ISecurityAPI securityAPI)
        {
            // Must be assigned before the permission lookup on the next line, because that lookup
            // reads _securityAPI.
            _securityAPI = securityAPI;
            _availableLevels = GetAttachmentPermissionsAndAvailableLevels();
            _selectionService = selectionService;
            _selectionService.SelectionChanged += SelectionService_SelectionChanged;
        }

        public Collection<BusinessObjectType> AvailableLevels => _availableLevels;

        public Guid? ProjectFacilityId => _selectionService.Facility?.Id;

        public BusinessObjectType SelectedLevel
        {
            get
            {
                return _selectedLevel;
            }
            set
            {
                // A level outside AvailableLevels is ignored without error, and re-selecting the
                // current level raises nothing.
                if (AvailableLevels.Contains(value) && Set(ref _selectedLevel, value, "SelectedLevel"))
                {
                    RaiseSourceChanged(SelectedFileAttachableEntity);
                }
            }
        }

        public IFileAttachable SelectedFileAttachableEntity
        {
            get
            {
                // Order returns the selected order transaction. Project returns the navigation
                // node whose DatabaseId equals that order's ParentDbId, or null if no node
                // matches. Any other level returns the selected node, or null if it is not
                // IFileAttachable.
                if (SelectedLevel == BusinessObjectType.Order)
                {
                    return _selectionService.SelectedOrderTransaction;
                }

                if (SelectedLevel == BusinessObjectType.Project)
                {
                    return _selectionService.ProjectNavigationNodes.FirstOrDefault((x) => x.DatabaseId == _selectionService.SelectedOrderTransaction.ParentDbId);
                }

                return _selectionService.SelectedNavigationNode as IFileAttachable;
            }
        }

        public void RaiseSourceChanged(IFileAttachable source)
        {
            // Bindings are refreshed first; OnSourceChange then carries the source passed by the
            // caller, which may differ from the current getter value.
            OnPropertyChanged("SelectedFileAttachableEntity");

            OnSourceChange?.Invoke(this, source);
        }

        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            // The entity is recomputed for the current level on every selection change, whatever
            // the level.
            RaiseSourceChanged(SelectedFileAttachableEntity);
        }

        private Collection<BusinessObjectType> GetAttachmentPermissionsAndAvailableLevels()
        {
            Collection<BusinessObjectType> availableLevels = new Collection<BusinessObjectType>();

            Privilege structurePrivilege = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.StructureAttachments);
            Privilege orderTransactionPrivilege = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.OrderTransactionAttachments);
            Privilege projectPrivilege = _securityAPI.GetCurrentUserPrivilege(ProjectManagementPermissionIds.ProjectAttachments);

            // The checks run in this order, so AvailableLevels lists Structure, then Order, then
            // Project, for whichever are granted.
            if (((int)structurePrivilege & AccessGrantedFlag) == AccessGrantedFlag)
            {
                availableLevels.Add(BusinessObjectType.Structure);
            }

            if (((int)orderTransactionPrivilege & AccessGrantedFlag) == AccessGrantedFlag)
            {
                availableLevels.Add(BusinessObjectType.Order);
            }

            if (((int)projectPrivilege & AccessGrantedFlag) == AccessGrantedFlag)
            {
                availableLevels.Add(BusinessObjectType.Project);
            }

            return availableLevels;
        }
    }
}
