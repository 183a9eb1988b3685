/*
 * Builds the estimator and designer pickers for an order transaction. It loads the structure
 * personnel models linked to the order transaction and the design facilities of the given
 * structures, then settles on one design facility. Each selection list, its personnel table and a
 * getter-setter over those models go into a PersonnelDetailWrapper. Both getter-setters receive
 * the same model collection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public class OTPersonnelDetailBuilder : PersonnelDetailBuilder
    {
        #region Fields
        private readonly IPermissionsService _permissionsService;
        #endregion fields

        #region Constructor(s)
        public OTPersonnelDetailBuilder(IPermissionsService permissionsService)
        {
            _permissionsService = permissionsService;
        }
        #endregion Constructor(s)

        #region Public Methods
        public override bool CanCreate(Administration.BusinessEntities.TrackingPoints.BusinessObjectType businessObjectType)
        {
            // PersonnelDetailsFactory selects this builder for order transactions only.
            return businessObjectType == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.OrderTransaction;
        }

        public override IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input)
        {
            var unitOfWork = input.UnitOfWork;
            var structurePersonnel = unitOfWork.SchedulingPersonnelRepository.GetStructurePersonnelByOrderTransaction(input.DatabaseId);
            var designFacilityIds = unitOfWork.SchedulingPersonnelRepository.GetFacilitiesByIdsAndType(input.StructureIds, Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityRelationEntityType.Role, Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityTypes.Design);

            // If every returned id is the same facility (for example F, F, F), that facility is
            // used. If the ids differ, or none come back, the input's FacilityId is used instead.
            var designFacilityId = designFacilityIds.GroupBy(x => x).Count() == 1
                ? designFacilityIds.First()
                : input.FacilityId;

            // The estimator comes first and the designer second, and callers receive them in that
            // order.
            var personnelDetailWrappers = new[]
            {
                BuildEstimator(input, structurePersonnel, designFacilityId),
                BuildDesigner(input, structurePersonnel, designFacilityId)
            };

            return personnelDetailWrappers;
        }

        private PersonnelDetailWrapper BuildEstimator(SimplePersonnelInput input, IEnumerable<StructurePersonnelModel> structurePersonnelModel, Guid designFacilityId)
        {
            var (selectionListModel, dataTable) = GetEstimatorValues(input.UnitOfWork);
            // A single object acts as both the getter and the setter for the wrapper.
            var getterSetter = new OTEstimatorGetterSetter(structurePersonnelModel);
            // Whether the estimator entry can be edited depends on the ChangeDesigner update
            // permission.
            var hasPermission = _permissionsService.HasPermission(ProjectManagementPermission.ChangeDesigner, Privilege.Update);

            return new PersonnelDetailWrapper(selectionListModel.ListName, dataTable, getterSetter, getterSetter, designFacilityId, hasPermission);
        }

        private PersonnelDetailWrapper BuildDesigner(SimplePersonnelInput input, IEnumerable<StructurePersonnelModel> structurePersonnelModel, Guid designFacilityId)
        {
            var (selectionListModel, dataTable) = GetDesignerValues(input.UnitOfWork);
            var getterSetter = new OTDesignerGetterSetter(structurePersonnelModel);
            var hasPermission = _permissionsService.HasPermission(ProjectManagementPermission.ChangeDesigner, Privilege.Update);

            return new PersonnelDetailWrapper(selectionListModel.ListName, dataTable, getterSetter, getterSetter, designFacilityId, hasPermission);
        }
        #endregion Public Methods
    }
}
