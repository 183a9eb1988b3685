/*
 * Looks up user details, either for a single user or as lists for one facility or for all
 * facilities. ExecuteNonEntityBCMethod checks the enum type and the parameters and then dispatches
 * to one of three private readers. Each reader passes straight through to a UserDetailDAC. The DAC
 * is rebuilt whenever the data context is assigned.
 */
namespace LormeNix.Common.BusinessLogic.WorkAssignments
{
    using System;
    using System.Collections.Generic;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.WorkAssignments;
    using LormeNix.Common.DataAccess.WorkAssignments;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// A wrapper class which provides plurality of APIs pertaining to user detail lookups
    /// </summary>
    [NonEntityBC]
    public class UserDetailBC : BaseNonEntityBC
    {
        /// <summary>
        /// Bound to the data context current when it was last built.
        /// </summary>
        private UserDetailDAC _dac;

        public UserDetailBC()
        {
            // Builds the DAC from the context the base holds at construction.
            ResetDAC();
        }

        private void ResetDAC()
        {
            _dac = new UserDetailDAC(DataContext);
        }

        public override IDataContext DataContext
        {
            set
            {
                // Sets the base first so that ResetDAC picks up the new context.
                base.DataContext = value;
                ResetDAC();
            }
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects values of any enum other than this class's CustomFunction before the cast
            // below.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction customFunctionAsEnum = (CustomFunction)customFunction;

            object toReturn = null;
            switch (customFunctionAsEnum)
            {
                // Takes no parameters, so none are verified.
                case CustomFunction.GetUserDetailListForAllUsersInAllFacilities:
                    toReturn = this.GetUserDetailListForAllUsersInAllFacilities();
                    break;
                case CustomFunction.GetUserDetailListForUsersInFacility:
                    // Checks that the array carries a Guid, the facility id, before it is cast.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customFunctionAsEnum, parameters);
                    toReturn = this.GetUserDetailListForUsersInFacility((Guid)parameters[0]);
                    break;
                case CustomFunction.GetUserDetailForUser:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(customFunctionAsEnum, parameters);
                    toReturn = this.GetUserDetailForUser((Guid)parameters[0]);
                    break;
            }

            // Null when the value has no case.
            return toReturn;
        }

        private List<UserDetail> GetUserDetailListForAllUsersInAllFacilities()
        {
            return this._dac.GetAllUserEmployeesFromAllFacilities();
        }

        private List<UserDetail> GetUserDetailListForUsersInFacility(Guid facilityId)
        {
            return this._dac.GetUserEmployeesFromFacility(facilityId);
        }

        private UserDetail GetUserDetailForUser(Guid userId)
        {
            return this._dac.GetUserEmployeeFromUser(userId);
        }

        public enum CustomFunction
        {
            GetUserDetailListForAllUsersInAllFacilities,
            GetUserDetailListForUsersInFacility,
            GetUserDetailForUser
        }
    }
}
