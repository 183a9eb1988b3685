/*
 * Builds the estimator and designer pickers for a single structure. It loads the structure's
 * personnel model and its design facility. It then wraps each selection list, its personnel table
 * and a getter-setter over that one model into a PersonnelDetailWrapper. The audit manager is
 * passed to both getter-setters, so edits from either picker land on the same model.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public class StructurePersonnelDetailBuilder : PersonnelDetailBuilder
    {
        #region Fields
        private readonly IPermissionsService _permissionsService;
        private readonly AuditManager _auditManager;
        #endregion fields

        #region Constructor(s)
        public StructurePersonnelDetailBuilder(
            IPermissionsService permissionsService,
            AuditManager auditManager)
        {
            _permissionsService = permissionsService;
            _auditManager = auditManager;
        }
        #endregion Constructor(s)

        #region Public Methods

        public override bool CanCreate(BusinessObjectType businessObjectType)
        {
            // PersonnelDetailsFactory selects this builder for structures only.
            return businessObjectType == BusinessObjectType.Structure;
        }

        public override IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input)
        {
            var unitOfWork = input.UnitOfWork;
            var structurePersonnelModel = unitOfWork.SchedulingPersonnelRepository.GetById(input.DatabaseId);
            // The facility lookup takes a list of ids, so the single structure id is wrapped in a
            // list.
            var ids = new List<long>() { input.DatabaseId };
            // First throws when the structure has no design facility, and when there are several
            // the first one returned is used.
            var designFacilityId = unitOfWork.SchedulingPersonnelRepository.GetFacilitiesByIdsAndType(ids, FacilityRelationEntityType.Role, FacilityTypes.Design).First();

            // The estimator comes first and the designer second, and callers receive them in that
            // order.
            var personnelDetailWrappers = new[]
            {
                BuildEstimator(input, structurePersonnelModel, designFacilityId),
                BuildDesigner(input, structurePersonnelModel, designFacilityId)
            };

            return personnelDetailWrappers;
        }

        private PersonnelDetailWrapper BuildEstimator(SimplePersonnelInput input, StructurePersonnelModel structurePersonnelModel, System.Guid designFacilityId)
        {
            var (selectionListModel, dataTable) = GetEstimatorValues(input.UnitOfWork);
            // A single object acts as both the getter and the setter for the wrapper.
            var getterSetter = new StructureEstimatorGetterSetter(structurePersonnelModel, _auditManager);
            // Whether the estimator entry can be edited depends on the ChangeDesigner update
            // permission, checked separately for each wrapper.
            var hasPermission = _permissionsService.HasPermission(ProjectManagementPermission.ChangeDesigner, Privilege.Update);

            return new PersonnelDetailWrapper(selectionListModel.ListName, dataTable, getterSetter, getterSetter, designFacilityId, hasPermission);
        }

        private PersonnelDetailWrapper BuildDesigner(SimplePersonnelInput input, StructurePersonnelModel structurePersonnelModel, System.Guid designFacilityId)
        {
            var (selectionListModel, dataTable) = GetDesignerValues(input.UnitOfWork);
            var getterSetter = new StructureDesignerGetterSetter(structurePersonnelModel, _auditManager);
            var hasPermission = _permissionsService.HasPermission(ProjectManagementPermission.ChangeDesigner, Privilege.Update);

            return new PersonnelDetailWrapper(selectionListModel.ListName, dataTable, getterSetter, getterSetter, designFacilityId, hasPermission);
        }
        #endregion Public Methods
    }
}
