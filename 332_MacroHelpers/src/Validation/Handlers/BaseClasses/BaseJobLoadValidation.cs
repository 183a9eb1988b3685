/*
 * Base for validations that check the results of opening a job. The portal-based Validate always
 * passes, and the static runner applies a step's job-load validations to the open-job results.
 */
using System.Linq;
using MacroHelpers.UserTest;
using Daldaren.Interfaces;

namespace MacroHelpers.Validation.Handlers.BaseClasses
{
	public abstract class BaseJobLoadValidation : BaseValidation
	{
		public abstract bool ValidateJobOpen(OpenJobResults jobOpenResults, out string error);

		public override bool Validate(Daldaren.ServiceInterfaces.IJobPortalEx jobPortal,out string error)
		{
			error = string.Empty;
			return true ;
		}

		internal static bool RunJobLoadValidations(TestStep step, OpenJobResults openJobResults, out string errorMessage)
		{
			bool passed = true;
				
			errorMessage = string.Empty;

			//check each job test
			if (step.Validation != null)
			{
				foreach (var jobLoadValidation in step.Validation.OfType<BaseJobLoadValidation>())
				{

					// Every validation runs, even after an earlier failure. Error texts are joined
					// with no separator, and a step with null Validation passes with an empty
					// message.
					if (!jobLoadValidation.ValidateJobOpen(openJobResults, out var error))
					{
						passed = false;
						errorMessage += error;
					}
				}
			}

			return passed;
		}
		
	}
}
