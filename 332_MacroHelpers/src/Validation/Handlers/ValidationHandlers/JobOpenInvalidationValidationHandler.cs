/*
 * Provides a job-open check that needs neither a baseline nor a node tree. Both node-listing
 * methods yield nothing, and UtilizesBaselineFile and HasChildNodes are false.
 * GetValidationData_Job returns an empty marker object, which IsMyValidation recognises by exact
 * type. CreateValidation turns that marker into a JobOpenInvalidationValidation. Selected entities
 * receive null data, so the check exists only for the whole job.
 */
using MacroHelpers.Validation.TypeValidations;
using Microsoft.Win32;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class JobOpenInvalidationValidationHandler : BaseClasses.BaseValidationHandler
    {
        public override BaseClasses.ValidationCategory Category => BaseClasses.ValidationCategory.JobOpen;

        public override bool UtilizesBaselineFile => false;

        public override bool HasChildNodes => false;

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            yield break;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            yield break;
        }

        /// <summary>
        /// Carries no state; only its type is used to route nodes to this handler.
        /// </summary>
        internal class JobOpenInvalidationValidationData
        {
            public override string ToString()
            {
                return "Job Open Invalidation Data";
            }

            public JobOpenInvalidationValidationData()
            {
            }
        }

        public override object GetValidationData_Job(IViewRouter view)
        {
            return new JobOpenInvalidationValidationData();
        }

        public override object GetValidationData_SelectedEntities(IViewRouter view)
        {
            // Null here means the check is not offered for a selection.
            return null;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            return node.ValidationData.GetType() == typeof(JobOpenInvalidationValidationData);
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath=null)
        {
            var first = nodes.First();
            if (first.ValidationData is JobOpenInvalidationValidationData)
            {
                // Any baseline path passed in is ignored.
                return new Validation.JobLoad.JobOpenInvalidationValidation();
            }

            return null;
        }
    }
}
