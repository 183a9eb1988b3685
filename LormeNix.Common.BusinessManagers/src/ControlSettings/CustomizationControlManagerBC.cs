using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Common.BusinessLogic.ControlSettings;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.ControlSettings
{
    /// <summary>
    /// The manager controller of the controls a user customized (column widths, sorting, layouts)
    /// in a container.
    /// </summary>
    public class CustomizationControlManagerBC : RootEntityManagerBC<CustomizationControl, CustomizationControlManagerBC>
    {
        protected override bool Realize(CustomizationControl entity)
        {
            return true;
        }

        public CustomizationControl[] GetControlsByContainerAndUser(string container, Guid userId)
        {
            return Execute<CustomizationControl[]>(CustomizationControlBC.CustomFunction.GetControlsByContainerAndUser, container, userId);
        }

        public IEnumerable<CustomizationControl> GetControlsByContainerAndUserWithDependentEntities(string container, Guid userId)
        {
            return Execute<IEnumerable<CustomizationControl>>(CustomizationControlBC.CustomFunction.GetControlsByContainerAndUserWithDependentEntities, container, userId);
        }

        public bool SaveCustomizationControls(IEnumerable<CustomizationControl> controls)
        {
            return Execute<bool>(CustomizationControlBC.CustomFunction.SaveControls, controls);
        }

        public bool DeleteControlsByContainerAndUserAndDependentEntity(string container, Guid userId, Guid dependentEntityId)
        {
            return Execute<bool>(CustomizationControlBC.CustomFunction.DeleteControlsByContainerAndUserAndDependentEntity, container, userId, dependentEntityId);
        }

        public bool DeleteControlAttributesByUserId(Guid userId)
        {
            return Execute<bool>(CustomizationControlBC.CustomFunction.DeleteControlAttributesByUserId, userId);
        }

        public bool GetIsControlCustomizedForUser(string control, Guid userId)
        {
            return Execute<bool>(CustomizationControlBC.CustomFunction.GetIsControlCustomizedForUser, control, userId);
        }

        private static T Execute<T>(Enum function, params object[] parameters)
        {
            return (T)TransactionManager.DefaultInstance.ExecuteCustomFunction(function, typeof(CustomizationControl), parameters);
        }
    }
}
