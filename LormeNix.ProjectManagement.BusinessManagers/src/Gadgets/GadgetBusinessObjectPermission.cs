using System;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessManagers.Gadgets
{
    /// <summary>
    /// The edit permission of an editable gadget's cells for the properties of some business
    /// objects: where the cell's property belongs to one of them, the user's update privilege on the
    /// permissions decides (all of them: full, some: partial, none: none); the other cells are not
    /// this permission's to restrict, so they stay fully editable (the gadget takes the least of all
    /// the registered permissions).
    /// </summary>
    public abstract class GadgetBusinessObjectPermission : IEditBusinessObjectPermission
    {
        private readonly Guid[] _businessObjectIds;
        private readonly Enum[] _permissions;

        protected GadgetBusinessObjectPermission(Guid[] businessObjectIds, params Enum[] permissions)
        {
            _businessObjectIds = businessObjectIds ?? new Guid[0];
            _permissions = permissions ?? new Enum[0];
        }

        public virtual BusinessObjectPermission CanEdit(EditBusinessObjectRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var property = request.Property;
            if (property == null || !Concerns(property))
            {
                return BusinessObjectPermission.Full;
            }

            // A request asked for a user is answered with that user's privileges, else the current user's.
            int granted = _permissions.Count(permission => (request.UserId.HasValue
                ? SecurityLogicAPI.GetUserPrivilege(request.UserId.Value, permission)
                : SecurityLogicAPI.GetCurrentUserPrivilege(permission)).CanEdit());
            if (granted == 0)
            {
                return BusinessObjectPermission.None;
            }

            return granted == _permissions.Length ? BusinessObjectPermission.Full : BusinessObjectPermission.Partial;
        }

        /// <summary>
        /// Whether the property is one of this permission's business objects.
        /// </summary>
        protected virtual bool Concerns(BusinessPropertyMetadata property)
        {
            return _businessObjectIds.Contains(property.BusinessObjectMetadataId);
        }
    }
}
