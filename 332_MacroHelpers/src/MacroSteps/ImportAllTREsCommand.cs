/*
 * Imports every .tre file in the step's folder into the open job. It hands the file list to the
 * truss design manager and then runs the step's recorded command. The manager holds the names only
 * while the command runs and clears them in a finally block. A missing view router, a missing
 * manager or an empty command id each set ErrorMessage, and the step succeeds only when no message
 * was set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MacroHelpers.UserTest;
using Daldaren.EntityManager.Drawing;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Truss.GridManager;
using MacroHelpers.Helpers;
using Daldaren.GridManager;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    public class ImportAllTREsCommand : BaseTestStepCommand
    {
        /// <summary>
        /// A lazy sequence that is built in the constructor and turned into an array in RunTest.
        /// </summary>
        private IEnumerable<string> _importPaths;
        private readonly IAppPortal appPortal;

        public ImportAllTREsCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
            // Step.FileName is treated as a folder here, and only files matching *.tre inside it
            // are picked up.
            _importPaths = Directory.EnumerateFiles(step.FileName, "*.tre");
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            if (viewRouter != null)
            {
                // The view is activated before the manager lookup and the command run, so both
                // work on this job.
                viewRouter.Activate();
                var jp = (viewRouter.JobPortal() as IJobPortalEx);
                // The manager is looked up by its interface type, and a null result leads to the
                // error branch below.
                var trussManager = (ITrussDesignManager)jp.Managers.FindManager(typeof(ITrussDesignManager));
                if (trussManager != null)
                {
                    // The names must be set before the command runs, because the command is what
                    // reads them.
                    trussManager.SetTreFileNames(_importPaths.ToArray());
                    try
                    {

                    if (Step.CommandId != Guid.Empty)
                    {
                        Command myCommand;
                        // The return value is ignored; if no command is found, nothing runs and no
                        // error message is set, so the step still counts as a success.
                        appPortal.TryGetCommandFromGuid(Step.CommandId, viewRouter, out myCommand);
                        if (myCommand != null)
                        {
                            appPortal.DoCommand(myCommand, viewRouter);
                        }
                    }
                    else
                    {
                        ErrorMessage = $"Test step {Step.Name} has an empty CommandId";
                    }

                    }
                    finally
                    {
                        // Runs even if the command throws, so the manager does not keep these file
                        // names for later steps.
                        trussManager.ClearTreFileNames();
                    }
                }
                else
                {
                    ErrorMessage = $"Test step {Step.Name} cannot find TrussDesignManager";
                }
            }
            else
            {
                ErrorMessage =
                    " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
            }
            
            // return true if running this command didn't make an error message
            return string.IsNullOrWhiteSpace(ErrorMessage);
        }
    }
}
