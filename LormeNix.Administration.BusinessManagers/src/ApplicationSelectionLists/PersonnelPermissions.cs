using System;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Administration.BusinessManagers.ApplicationSelectionLists
{
    /// <summary>
    /// The cells of the personnel picked from a skill's selection list (the structures' and order
    /// transactions' designer or estimator): editable with the update privilege on changing that
    /// person; the other cells are not this permission's to restrict.
    /// </summary>
    public abstract class PersonnelPermission : IEditBusinessObjectPermission
    {
        private readonly Guid[] _propertyIds;
        private readonly ProjectManagementPermission _permission;

        protected PersonnelPermission(ProjectManagementPermission permission, params Guid[] propertyIds)
        {
            _permission = permission;
            _propertyIds = propertyIds;
        }

        public BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var property = request.Property;
            if (property == null || !_propertyIds.Contains(property.Id))
            {
                return BusinessObjectPermission.Full;
            }

            return SecurityLogicAPI.GetCurrentUserPrivilege(_permission).CanEdit() ? BusinessObjectPermission.Full : BusinessObjectPermission.None;
        }
    }

    public class DesignerPermission : PersonnelPermission
    {
        public DesignerPermission()
            : base(ProjectManagementPermission.ChangeDesigner, Metadata.StructureBusinessPropertyDesigner, Metadata.OrderTransactionBusinessPropertyOTDesigner)
        {
        }
    }

    public class EstimatorPermission : PersonnelPermission
    {
        public EstimatorPermission()
            : base(ProjectManagementPermission.ChangeEstimator, Metadata.StructureBusinessPropertyEstimator, Metadata.OrderTransactionBusinessPropertyOTEstimator)
        {
        }
    }
}
