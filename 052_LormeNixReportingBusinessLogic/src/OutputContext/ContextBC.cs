/*
 * Handles contexts and the per-report text-active-preview entry kept among a context's parameter
 * values. Lookups match on the fixed name together with the report definition Id, so each report
 * definition has its own entry; the get method can create one and optionally attach it, and the
 * remove method detaches it. ExecuteCustomFunction resolves a context string to an Id through the
 * data-access class.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.DataAccess.OutputContext;

namespace LormeNix.Reporting.BusinessLogic.OutputContext
{
    public class ContextBC : RootEntityBC<Context>
    {
        #region enum CustomFunction

        public enum CustomFunction
        {
            GetByContextString
        }

        private static readonly string _activePreviewParameterName = "#TextActivePreview";

        #endregion enum CustomFunction

        #region methods

        /// <summary>
        /// Returns the existing entry when one is found. Otherwise it builds a new value with a
        /// fresh Guid, the fixed name and an empty string value, and adds it to the context only
        /// when addIfMissing is true; without that flag the caller gets a detached value, and a
        /// later call builds another one.
        /// </summary>
        public static ParameterValue GetTextActivePreviewParameterValue(Context context, Guid reportDefinitionId, bool addIfMissing)
        {
            ParameterValue result = FindTextActivePreviewParameter(context, reportDefinitionId);

            if (result is null)
            {
                result = new ParameterValue(Guid.NewGuid(), null, reportDefinitionId, null, null, _activePreviewParameterName, string.Empty, null, null);

                if (addIfMissing)
                {
                    context.GetEditableParameterValues().Add(result);
                }
            }

            return result;
        }
        /// <summary>
        /// Does nothing when no matching entry exists; otherwise it removes the first match from
        /// the editable collection.
        /// </summary>
        public static void RemoveTextActivePreviewParameterValue(Context context, Guid reportDefinitionId)
        {
            ParameterValue existing = FindTextActivePreviewParameter(context, reportDefinitionId);

            if (existing is not null)
            {
                context.GetEditableParameterValues().Remove(existing);
            }
        }
        public override Object ExecuteCustomFunction(Enum customFunction, Object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction) customFunction, parameters);
        }
        /// <summary>
        /// Searches the context's ParameterValues and returns the first entry whose name and report
        /// definition Id both match, or null.
        /// </summary>
        private static ParameterValue FindTextActivePreviewParameter(Context context, Guid reportDefinitionId)
        {
            foreach (ParameterValue value in context.ParameterValues)
            {
                if (value.Name == _activePreviewParameterName && value.ReportDefinitionId == reportDefinitionId)
                {
                    return value;

                }
            }
            return null;
        }
        #endregion

        #region implemented methods

        public Object ExecuteCustomFunction(CustomFunction customFunction, Object[] parameters)
        {
            object returnValue = null;

            if (customFunction == CustomFunction.GetByContextString)
            {
                VerifyParameters<string>(customFunction, parameters);
                returnValue = MyDAC.GetIdByContextString((string)parameters[0]);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }

            return returnValue;
        }

        private ContextDAC MyDAC => (ContextDAC) DAC;

        #endregion
    }
}
