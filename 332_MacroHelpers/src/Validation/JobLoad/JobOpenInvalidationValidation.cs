/*
 * Job-load check that fails when the open results report an invalidation during opening, and
 * passes with an empty error otherwise.
 */
using System;
using Daldaren.Interfaces;

namespace MacroHelpers.Validation.JobLoad
{
    public class JobOpenInvalidationValidation : Handlers.BaseClasses.BaseJobLoadValidation
    {
        public JobOpenInvalidationValidation()
        {
            DisplayName = "Ensure no invalidation during job load";
        }

        public override bool ValidateJobOpen(OpenJobResults jobOpenResults, out string error)
        {
            bool result = true;
            error = String.Empty;
            if ( jobOpenResults.InvalidatedDuringOpen )
            {
                error = "The job invalidated while opening.";
                result = false;
            }
            return result;
        }
    }
}
