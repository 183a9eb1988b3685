/*
 * Runs one macro test step through the abstract RunTest hook, then records the outcome and
 * publishes any error text. RunTestStep calls RunTest, catches exceptions, stops the step's timer
 * with the result and the collected ErrorMessage, and then publishes the message and the full
 * exception details. SQL exceptions take a separate path: they set StopAndReRunTest and return
 * false before anything is added to ErrorMessage. Parameters parses the step's parameter string
 * once and caches the list that TryGetParameterValue reads.
 */
using System;
using System.Collections.Generic;
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Logging;
using System.Linq;
using System.Data.SqlClient;

namespace MacroHelpers.MacroSteps
{
    public abstract class BaseTestStepCommand
    {
        /// <summary>
        /// Step supplied at construction; its ParameterString feeds Parameters and its Result
        /// receives the timing and outcome.
        /// </summary>
        readonly TestStep step;
        string errorMessage;
        /// <summary>
        /// Null until Parameters is first read; after that it holds the parsed list, so later
        /// changes to Step.ParameterString are not seen.
        /// </summary>
        List<UserCommandParameter> cachedParameters = null;

        /// <summary>
        /// Subclasses do the step's work here and may set ErrorMessage; false marks failure, and
        /// any exception is caught by RunTestStep.
        /// </summary>
        protected abstract bool RunTest(ref IViewRouter viewRouter);

        protected TestStep Step { get { return step;  } }
        protected string ErrorMessage { get { return errorMessage; } set { errorMessage = value; } }
        /// <summary>
        /// Set when a SQL error occurs so the caller can rerun the test; this class never clears
        /// it.
        /// </summary>
        public bool StopAndReRunTest { get; set; }

        protected BaseTestStepCommand(TestStep step)
        {
            this.step = step;
            errorMessage = null;
        }

        public bool RunTestStep(ref IViewRouter viewRouter)
        {
            bool result = false;
            string exceptionMessage = null;
            try
            {
                result = RunTest(ref viewRouter);
            }
            catch (Exception ex)
            {
                // Checks both the exception and its innermost cause, so a SqlException wrapped in
                // other exceptions is still handled here.
                if (ex is SqlException || ex.GetBaseException() is SqlException)
                {
                    ExceptionHelper.NotifyOfError(ex, "Sql Connection Error During Test", "The test encountered a SQL Error while running. The test will re-run", "");
                    StopAndReRunTest = true;
                    // The finally block still runs before this return, so the step is recorded as
                    // failed, but the publishing below is skipped.
                    return false;
                }

                // Appends rather than replaces, so a message RunTest set before throwing is kept,
                // with a newline before the exception text.
                if (ErrorMessage == null)
                {
                   ErrorMessage = ex.Message;
                }
                else
                {
                    ErrorMessage += "\n" + ex.Message;
                }

                exceptionMessage = ExceptionHelper.GetExceptionInfo(ex);
                result = false;
            }
            finally
            {
                // Runs on success, on failure and on the SQL early return; the null-conditionals
                // skip recording when Step or its Result is null.
                Step?.Result?.StopTimerAndSetResult(result, ErrorMessage);
            }
 
            if (!string.IsNullOrWhiteSpace(ErrorMessage))
            {
                // The readable message goes out at Information level, while the fuller exception
                // details below use the Obsolete level.
                AppMessageService.Publish_ErrorMessage(ErrorLevel.Information, ErrorMessage, "MAT");
            }
            if (!string.IsNullOrWhiteSpace(exceptionMessage))
            {
                AppMessageService.Publish_ErrorMessage(ErrorLevel.Obsolete, exceptionMessage, "MAT");
            }

            return result;
        }

        public List<UserCommandParameter> Parameters
        {
            get
            {
                //We might need to remove this function call since it's really slow with large parameter sets
                if (cachedParameters == null)
                {
                    // A null or empty parameter string yields an empty list without parsing.
                    if (!string.IsNullOrEmpty(Step.ParameterString))
                    {
                        cachedParameters = CommandParameterConverter.FromParamString(Step.ParameterString).ToList();
                    }
                    else
                    {
                        cachedParameters = new List<UserCommandParameter>();
                    }
                }
                return cachedParameters;
            }
        }

        protected bool TryGetParameterValue<T>(string parameterName, out T value)
        {
            return Parameters.TryGetParameterValue<T>(parameterName, out value);
        }

        internal virtual IEnumerable<Action> GetCleanupActions()
        {
            return Enumerable.Empty<Action>();
        }
    }
}
