/*
 * Applies business rules to output tasks: a static check that a task wraps something, and a
 * custom-function dispatcher that asks the task data-access class for summaries. Callers go
 * through the Enum overload, which checks that the value belongs to CustomFunction before casting
 * it and handing off to the typed overload.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.DataAccess.Output;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    public class OutputTaskBC : ChildEntityBC<OutputTask>
    {
        #region enum CustomFunction

        public enum CustomFunction
        {
            GetTaskSummary,
            GetTaskSummaryByParent
        }

        #endregion enum CustomFunction

        #region message ids

        private const String OutputTaskNameNotUniqueDescriptionId = "OutputTask_NameMustBeUnique";

        #endregion

        #region constants

        public const int NameMaxLength = 50;
        public const int DescriptionMaxLength = 200;

        private const String NamePropertyName = "Name";

        #endregion

        #region methods

        /// <summary>
        /// Returns a rule on the WrapWhat property only when both OutputScheme and ReportDefinition
        /// are null; a task that holds either one, or both, yields null, meaning no rule is broken.
        /// </summary>
        public static BrokenRule HasWrappedItem(OutputTask outputTask)
        {
            return (outputTask.OutputScheme == null) && (outputTask.ReportDefinition == null)
                ? new BrokenRule(outputTask, "WrapWhat", "OutputTask_NoWrappedItemSpecified")
                : null;
        }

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
                // Both summary functions call the same DAC method: this one checks its parameters
                // and passes null in place of a parent-id list, while GetTaskSummaryByParent
                // passes its single IEnumerable<Guid> parameter.
                case CustomFunction.GetTaskSummary:
                    VerifyParameters(customFunction, parameters);
                    returnValue = this.MyDAC.GetTaskSummary(null);
                    break;
                case CustomFunction.GetTaskSummaryByParent:
                    VerifyParameters<IEnumerable<Guid>>(customFunction, parameters);
                    returnValue = this.MyDAC.GetTaskSummary((IEnumerable<Guid>)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        private OutputTaskDAC MyDAC => (OutputTaskDAC) DAC;

        #endregion
    }
}
