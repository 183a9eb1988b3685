/*
 * Business logic for QueryModel root entities. One custom function looks up a gadget model id from
 * two Guids through QueryModelDAC, and insert and update share one validation. That validation
 * returns at most one broken rule: it first requires a filter type to be set, and only then asks
 * the DAC whether the query model is unique.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.DataAccess.FilterConfiguration;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    public class QueryModelBC : Infrastructure.BC.RootEntityBC<LormeNix.Common.BusinessEntities.FilterConfiguration.QueryModel>
    {
        #region CustomFunction
        /// <summary>
        /// CustomFunction
        /// </summary> 
        public enum CustomFunction
        {
            /// <summary>
            /// GetGadgetIdByBusinessObjectAndUser.
            /// </summary>
            GetGadgetIdByBusinessObjectAndUser
        }
        #endregion
        #region Errors
        /// <summary>
        /// A resource key and a field name passed to BrokenRule, each together with a string array
        /// of arguments naming the field.
        /// </summary>
        private readonly string GadgetModelNameNotUnique =
         "Validation_Format_FieldIsUnique";
        private readonly string GadgetModelFilterName =
      "Name";
        private readonly string SystemFieldRequired =
       "Validation_Format_FieldIsRequired";

        #endregion
        #region Overrides
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            object result = null;

            switch ((CustomFunction)customFunction)
            {
                case CustomFunction.GetGadgetIdByBusinessObjectAndUser:
                    VerifyParameters<Guid, Guid>(customFunction, parameters);
                    // parameters[0] and parameters[1] are passed in that order to
                    // GetGadgetModelIdByBusinessObjectAndUser.
                    result = ((QueryModelDAC)this.DAC).GetGadgetModelIdByBusinessObjectAndUser((Guid)parameters[0],(Guid)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }


            return result;
        }

        public override List<LormeNix.Foundation.Validation.BrokenRule> ValidateForDatabaseInsert(Infrastructure.Entity.BaseEntity entity)
        {
            // Inserts get exactly the update checks, including the uniqueness query.
            return ValidateForDatabaseUpdate(entity);

        }
        public override List<LormeNix.Foundation.Validation.BrokenRule> ValidateForDatabaseUpdate(Infrastructure.Entity.BaseEntity entity)
        {
            List<LormeNix.Foundation.Validation.BrokenRule> brokenRules = new List<LormeNix.Foundation.Validation.BrokenRule>();
            // The cast assumes a QueryModel, so any other BaseEntity throws InvalidCastException.
            LormeNix.Common.BusinessEntities.FilterConfiguration.QueryModel queryModel = (LormeNix.Common.BusinessEntities.FilterConfiguration.QueryModel)entity;

            // A FilterType still at its default value counts as unset. The uniqueness query is
            // then skipped, so such a model reports only the required-field rule.
            if (queryModel.FilterType == default(LormeNix.Common.BusinessEntities.FilterConfiguration.FilterType))

                brokenRules.Add(new LormeNix.Foundation.Validation.BrokenRule(queryModel,
                       "Query Type",
                       this.SystemFieldRequired, new string[] { "Query Type" }));

            else if (!((QueryModelDAC)this.DAC).IsUnique(queryModel))
                brokenRules.Add(new LormeNix.Foundation.Validation.BrokenRule(queryModel,
                                    this.GadgetModelFilterName,
                                    this.GadgetModelNameNotUnique, new string[] { this.GadgetModelFilterName }));

            return brokenRules;
        }

        #endregion
    }
}
