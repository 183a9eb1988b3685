/*
 * Exposes bulk deletion of parameter values as custom functions; each one removes the values tied
 * to one kind of owner: a report parameter definition, a report definition, an output scheme or an
 * output report. The Enum overload checks that the value belongs to CustomFunction, and the typed
 * overload verifies a single Guid parameter before calling the matching data-access method.
 */
using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.DataAccess.OutputContext;

namespace LormeNix.Reporting.BusinessLogic.OutputContext
{
    public class ParameterValueBC : ChildEntityBC<ParameterValue>
    {
        #region enum CustomFunction

        public enum CustomFunction
        {
            DeleteParameterValuesByReportParameterDefinitionId,
            DeleteParameterValuesByReportDefinitionId,
            DeleteParameterValuesByOutputSchemeId,
            DeleteParameterValuesByOutputReportId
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

        /// <summary>
        /// returnValue is never assigned after its declaration, so every function returns null and
        /// callers get no count of deleted rows from here.
        /// </summary>
        public Object ExecuteCustomFunction(CustomFunction customFunction, Object[] parameters)
        {
            Object returnValue = null;

            switch (customFunction)
            {
                case CustomFunction.DeleteParameterValuesByReportParameterDefinitionId:
                    // The single parameter is verified as a Guid before the cast; it is the Id of
                    // the owner whose parameter values are deleted.
                    VerifyParameters<Guid>(customFunction, parameters);
                    this.MyDAC.DeleteParameterValuesByReportParameterDefinitionId((Guid) parameters[0]);
                    break;
                case CustomFunction.DeleteParameterValuesByReportDefinitionId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    this.MyDAC.DeleteParameterValuesByReportDefinitionId((Guid) parameters[0]);
                    break;
                case CustomFunction.DeleteParameterValuesByOutputSchemeId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    this.MyDAC.DeleteParameterValuesByOutputSchemeId((Guid) parameters[0]);
                    break;
                case CustomFunction.DeleteParameterValuesByOutputReportId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    this.MyDAC.DeleteParameterValuesByOutputReportId((Guid) parameters[0]);
                    break;
                // Any value outside the four handled members goes to VerifyNotImplementedFunction,
                // and null is returned if that call returns.
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        private ParameterValueDAC MyDAC => (ParameterValueDAC) DAC;

        #endregion
    }
}
