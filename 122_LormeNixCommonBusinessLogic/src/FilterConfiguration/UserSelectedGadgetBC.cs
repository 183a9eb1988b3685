/*
 * Business component for gadgets a user has selected. The Enum override checks that the value is a
 * CustomFunction and passes it to a strongly typed overload, which verifies parameters and routes
 * to the UserSelectedGadgetDAC. One lookup finds which of a given set of public gadgets are in
 * use, and the other loads all gadgets for a user. New entities created under a parent take the
 * parent's id as their user id.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Common.DataAccess.FilterConfiguration;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    public class UserSelectedGadgetBC : RootEntityBC<UserSelectedGadget>
    {
        public enum CustomFunction
        {
            GetInUsePublicGadget,
            GetAllGadgetsByUserId,
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Public, so callers can pass the typed enum directly; this path skips the enum-type check
        /// done by the Enum overload.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            switch (customFunction)
            {
                case CustomFunction.GetInUsePublicGadget:
                    VerifyParameters<Guid, Guid[]>(customFunction, parameters);
                    returnValue = GetInUsePublicGadgets((Guid)parameters[0], (Guid[])parameters[1]);
                    break;
                case CustomFunction.GetAllGadgetsByUserId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // Casts to RootEntityDAC<UserSelectedGadget> to reach GetAllItems, passing the
                    // User type and the id from parameters[0].
                    returnValue = ((RootEntityDAC<UserSelectedGadget>)(DAC as UserSelectedGadgetDAC)).GetAllItems(typeof(User), (Guid)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Populate UserId for new entity
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            UserSelectedGadget newEntity = new UserSelectedGadget();
            // The parent must be non-null; its Id becomes UsersId.
            newEntity.UsersId = parent.Id;
            return newEntity;
        }

        private Guid[] GetInUsePublicGadgets(Guid userId, Guid[] gadgetsToCheck)
        {
            // The argument order flips here: the DAC takes the gadget ids first and the user id
            // second.
            return ((UserSelectedGadgetDAC)DAC).GetInUsePublicGadgets(gadgetsToCheck, userId);
        }
    }
}
