/*
 * Business logic for CustomizationControl root entities, which are looked up by container and user
 * and optionally by a dependent entity id. Callers go through ExecuteCustomFunction with a
 * CustomFunction value and an object array. The typed overload checks the parameter types, casts
 * them and calls one of the internal wrappers, each of which forwards to CustomizationControlDAC.
 * When the current DAC is not a CustomizationControlDAC, each wrapper returns a fixed fallback
 * instead: an empty array for queries, false for save and delete, and true for the customized
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Common.DataAccess.ControlSettings;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Common.BusinessLogic.ControlSettings
{
    public class CustomizationControlBC : RootEntityBC<CustomizationControl>
    {

        #region CustomFunction

        /// <summary>
        /// CustomFunction
        /// </summary> 
        public enum CustomFunction
        {
            /// <summary>
            /// GetControlsByContainerAndUser.
            /// </summary>
            GetControlsByContainerAndUser,
            
            /// <summary>
            /// GetByContainerAndUserIdAndDependentEntityId.
            /// </summary>
            GetByContainerAndUserIdAndDependentEntityId,
            
            /// <summary>
            /// GetControlsByContainerAndUserWithDependentEntities.
            /// </summary>
            GetControlsByContainerAndUserWithDependentEntities,
            
            /// <summary>
            /// GetControlsByContainerAndUserWithoutDependentEntities.
            /// </summary>
            GetControlsByContainerAndUserWithoutDependentEntities,

            /// <summary>
            /// SaveControls.
            /// </summary>
            SaveControls,


            /// <summary>
            /// DeleteControlsByContainerAndUser.
            /// </summary>
            DeleteControlsByContainerAndUser,

            /// <summary>
            /// DeleteControlAttributesByUserId.
            /// </summary>
            DeleteControlAttributesByUserId,

            /// <summary>
            /// DeleteControlsByContainerAndUserAndDependentEntity.
            /// </summary>
            DeleteControlsByContainerAndUserAndDependentEntity,

            /// <summary>
            /// GetIsControlCustomizedForUser.
            /// </summary>
            GetIsControlCustomizedForUser
        }
        #endregion

        /// <summary>
        /// Uses 'as', so it yields null instead of throwing when DAC is missing or of another type.
        /// The wrappers test for that null before each call, and each access repeats the cast.
        /// </summary>
        private CustomizationControlDAC MyDAC
        {
            get 
            {
                return DAC as CustomizationControlDAC;
            }
        }
        /// <summary>
        /// Returns the DAC's result directly. Without a CustomizationControlDAC, this branch hands
        /// back a new empty array rather than null.
        /// </summary>
        internal CustomizationControl[] GetControlsByContainerAndUser(string container, Guid userID)
        {
            if (MyDAC != null)
                return MyDAC.GetControlsByContainerAndUser(container, userID);
            else
                return new CustomizationControl[] { };
        }

        internal CustomizationControl[] GetControlsByContainerAndUserWithDependentEntities(string container, Guid userID)
        {
            if (MyDAC != null)
                return MyDAC.GetControlsByContainerAndUserWithDependentEntities(container, userID);
            else
                return new CustomizationControl[] { };
        }

        /// <summary>
        /// Also backs the WithoutDependentEntities function, which passes Guid.Empty as
        /// dependentEntityId.
        /// </summary>
        internal CustomizationControl[] GetByContainerAndUserIdAndDependentEntityId(string container, Guid userID, Guid dependentEntityId)
        {
            if (MyDAC != null)
                return MyDAC.GetByContainerAndUserIdAndDependentEntityId(container, userID, dependentEntityId);
            else
                return new CustomizationControl[] { };

        }

        /// <summary>
        /// The DAC's boolean is returned as-is. False also stands for having no
        /// CustomizationControlDAC, so the result alone does not tell the two cases apart.
        /// </summary>
        internal bool SaveCustomizationControls(IEnumerable<CustomizationControl> customControls)
        {
            if (MyDAC != null)
                return MyDAC.SaveCustomizationControls(customControls);
            else
                return false;

        }

        internal bool DeleteControlsByContainerAndUser(string container, Guid userId)
        {
            if (MyDAC != null)
                return MyDAC.DeleteControlsByContainerAndUser(container, userId);
            else
                return false;

        }

        /// <summary>
        /// Without a CustomizationControlDAC this answers true, unlike the other boolean wrappers,
        /// which answer false.
        /// </summary>
        internal bool GetIsControlCustomizedForUser(string control, Guid userId)
        {
            if (MyDAC != null)
                return MyDAC.GetIsControlCustomizedForUser(control, userId);
            else
                return true;
        }

        internal bool DeleteControlsByContainerAndUserAndDependentEntity(string container, Guid userId, Guid dependentEntityId)
        {
            if (MyDAC != null)
                return MyDAC.DeleteControlsByContainerAndUserAndDependentEntity(container, userId, dependentEntityId);
            else
                return false;
        }

        /// <summary>
        /// Only the user id is passed, to the DAC method DeleteControlAttributesByUserIdEntity.
        /// </summary>
        internal bool DeleteControlAttributesByUserId(Guid userId)
        {
            if (MyDAC != null)
                return MyDAC.DeleteControlAttributesByUserIdEntity(userId);
            else
                return false;
        }

        /// <summary>
        /// ExecuteCustomFunction
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Rejects a value of another enum type before the cast on the next line.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }


        /// <summary>
        /// ExecuteCustomFunction
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            // Each of the nine CustomFunction members has a case. Each case calls VerifyParameters
            // with type arguments in the same order as the casts that follow, so parameters[0],
            // [1] and [2] are read by position.
            switch (customFunction)
            {
                case CustomFunction.GetControlsByContainerAndUser:
                    VerifyParameters<string, Guid>(customFunction, parameters);
                    result = this.GetControlsByContainerAndUser((string)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.GetControlsByContainerAndUserWithDependentEntities:
                    VerifyParameters<string, Guid>(customFunction, parameters);
                    result = this.GetControlsByContainerAndUserWithDependentEntities((string)parameters[0], (Guid)parameters[1]);
                    break;
                // Reuses the dependent-entity query with Guid.Empty, so only two parameters are
                // expected. For example, (container, userId) becomes
                // GetByContainerAndUserIdAndDependentEntityId(container, userId, Guid.Empty).
                case CustomFunction.GetControlsByContainerAndUserWithoutDependentEntities:
                    VerifyParameters<string, Guid>(customFunction, parameters);
                    result = this.GetByContainerAndUserIdAndDependentEntityId((string)parameters[0], (Guid)parameters[1], Guid.Empty);
                    break;
                case CustomFunction.GetByContainerAndUserIdAndDependentEntityId:
                    VerifyParameters<string, Guid, Guid>(customFunction, parameters);
                    result = this.GetByContainerAndUserIdAndDependentEntityId((string)parameters[0], (Guid)parameters[1], (Guid)parameters[2]);
                    break;
                // The single parameter must be an IEnumerable<CustomizationControl>, and the bool
                // result is boxed into result.
                case CustomFunction.SaveControls:
                    VerifyParameters<IEnumerable<CustomizationControl>>(customFunction, parameters);
                    result = this.SaveCustomizationControls((IEnumerable<CustomizationControl>)parameters[0]);
                    break;
                case CustomFunction.DeleteControlsByContainerAndUser:
                    VerifyParameters<string, Guid>(customFunction, parameters);
                    result = this.DeleteControlsByContainerAndUser((string)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.DeleteControlAttributesByUserId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = this.DeleteControlAttributesByUserId((Guid)parameters[0]);
                    break;
                case CustomFunction.DeleteControlsByContainerAndUserAndDependentEntity:
                    VerifyParameters<string, Guid, Guid>(customFunction, parameters);
                    result = this.DeleteControlsByContainerAndUserAndDependentEntity((string)parameters[0], (Guid)parameters[1], (Guid)parameters[2]);
                    break;
                case CustomFunction.GetIsControlCustomizedForUser:
                    VerifyParameters<string, Guid>(customFunction, parameters);
                    result = this.GetIsControlCustomizedForUser((string)parameters[0], (Guid)parameters[1]);
                    break;

                // Reached only for a value outside the nine named members. That value is handed to
                // VerifyNotImplementedFunction, and if that call returns, the method returns null.
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            };

            return result;

        }
    }
}
