/*
 * Turns user-defined values into wrappers resolved from the container for a facility, dropping
 * values whose field is hidden for the system, and yields an empty list when the user lacks read
 * permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessManagers.UserDefinedFields;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Projects.UI.Shared.UserDefinedValues;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
    public class UserDefinedValueService
    {
        private readonly IUnityContainer _container;

        public UserDefinedValueService(IUnityContainer container)
        {
            _container = container;
        }

        public IEnumerable<UserDefinedValueWrapper> CreateUserDefinedValueWrappers(IEnumerable<UserDefinedValue> userDefinedValues, Guid? facilityId)
        {
            if (userDefinedValues == null)
            {
                throw new ArgumentNullException(nameof(userDefinedValues));
            }

            // Each kept value is resolved through Unity with constructor overrides named value and
            // facilityId, so the wrapper's constructor parameters must keep those names.
            if (UserDefinedFieldPermission.UserHasReadPermissionForUserDefinedField(facilityId))
            {
                // we need to scrub out the hidden ones
                return new List<UserDefinedValueWrapper>(userDefinedValues
                    .Where(u=>!u.UserDefinedField.IsHiddenForSystem)
                    .Select(v => _container.Resolve<UserDefinedValueWrapper>(
                        new ParameterOverride("value", v), new ParameterOverride("facilityId", facilityId))));
            }

            // Users without permission get an empty list, never null.
            return new List<UserDefinedValueWrapper>();
        }
    }
}
