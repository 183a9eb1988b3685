/*
 * Business logic for Method root entities. Insert and update validation require a name and ask
 * MethodDAC whether it is unique on its level. Delete validation adds the DAC's check for use in
 * queries to the base rules. One custom function returns usage information for a Method.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Methods;
using LormeNix.Common.DataAccess.Methods;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.Methods
{
    /// <summary>
    /// This class performs the method-related business rules and database interactions
    /// </summary>
    public class MethodBC : RootEntityBC<Method>
    {
        #region CustomFunction
        /// <summary>
        /// CustomFunction
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Gets usage info.
            /// </summary>
            GetMethodUsageInformation,
        }
        #endregion

        #region Properties
        /// <summary>
        /// Direct cast, so any DAC that is not a MethodDAC throws InvalidCastException here.
        /// </summary>
        private MethodDAC MyDAC
        {
            get { return (MethodDAC)this.DAC; }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Checks that the method has a name and that the name is unique on its level
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public List<BrokenRule> CheckForUniquenessOfMethodName(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            Method method = entity as Method;

            // An entity that is not a Method, including null, yields an empty list without
            // touching the DAC.
            if (method != null)
            {
                if (string.IsNullOrEmpty(method.Name))
                    brokenRules.Add(new BrokenRule("Method_NameBlankMsg", (IEnumerable<string>)null, (Exception)null));

                // Runs even when the name is blank, so a blank name can return the blank-name rule
                // plus whatever the DAC reports for that name, context and id.
                brokenRules.AddRange(MyDAC.IsMethodNameUniquePerLevel(method.Name, method.Context, method.Id));
            }

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return CheckForUniquenessOfMethodName(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return CheckForUniquenessOfMethodName(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Starts from the base delete rules and appends the DAC's query-usage rules. A null
            // entity gets only the base rules.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);

            if (entity != null)
                brokenRules.AddRange(MyDAC.IsMethodUsedInQueries(entity.Id));

            return brokenRules;
        }
        #endregion

        /// <summary>
        /// This method is called to execute any customized operations.
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            object returnObject = null;

            this.VerifyCustomFunction<CustomFunction>(customFunction);

            CustomFunction customerFunctionEnumValue = (CustomFunction)customFunction;

            switch (customerFunctionEnumValue)
            {
                case CustomFunction.GetMethodUsageInformation:
                    // The single parameter is checked as a Method and passed to the DAC with an
                    // 'as' cast.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Method>(customerFunctionEnumValue, parameters);
                    returnObject = MyDAC.GetMethodUsageInformation(parameters[0] as Method);
                    break;
                // Reached only for values other than GetMethodUsageInformation.
                default:
                    VerifyNotImplementedFunction((Enum)customFunction);
                    break;
            }

            return returnObject;
        }
    }
}
