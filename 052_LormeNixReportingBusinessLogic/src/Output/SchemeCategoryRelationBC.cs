/*
 * Dispatches custom functions for scheme-category relations to the relation data-access class. The
 * Enum overload checks that the value belongs to CustomFunction before the typed overload switches
 * on it; one function returns the category ids for a scheme, the other a relation summary.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.DataAccess.Output;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    public class SchemeCategoryRelationBC : ChildEntityBC<SchemeCategoryRelation>
    {
        #region enum CustomFunction

        public enum CustomFunction
        {
            GetCategoryIdsForSchemeId,
            GetRelationSummary
        }

        #endregion enum CustomFunction

        #region methods

        public override Object ExecuteCustomFunction(Enum customFunction, Object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction) customFunction, parameters);
        }

        #endregion

        #region implemented methods

        public Object ExecuteCustomFunction(CustomFunction customFunction, Object[] parameters)
        {
            Object returnValue = null;

            switch (customFunction)
            {
                case CustomFunction.GetCategoryIdsForSchemeId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = GetCategoryIdsForSchemeId((Guid) parameters[0]);
                    break;
                // This branch uses no parameters, so it asks the DAC for the summary without a
                // VerifyParameters call.
                case CustomFunction.GetRelationSummary:
                    returnValue = this.MyDAC.GetRelationSummary();
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Takes the scheme Id, already verified as a single Guid, and returns the DAC's array of
        /// category ids unchanged.
        /// </summary>
        private Guid[] GetCategoryIdsForSchemeId(Guid schemeId)
        {
            return MyDAC.GetCategoryIdsForSchemeId(schemeId);
        }

        private SchemeCategoryRelationDAC MyDAC => (SchemeCategoryRelationDAC) DAC;

        #endregion
    }
}
