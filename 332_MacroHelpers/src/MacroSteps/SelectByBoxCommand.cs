/*
 * Reproduces a box selection. The first two user steps give the corners, and everything selectable
 * in the current view inside that rectangle becomes the job's selection. User steps without a
 * location then apply their property changes to that selection. Afterwards the job runs its
 * command-completed tasks, and an undo step is saved only when at least one property change was
 * present. A failed change sets result to false, but the loop goes on, so every change is
 * attempted.
 */
using System;
using System.Collections.Generic;
using MacroHelpers.UserTest;
using Microsoft.SqlServer.Server;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Service;
using Daldaren.ServiceInterfaces.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using MacroHelpers.Helpers;
using Daldaren.Shared.Validation;
using LormeNix.ML.Connector.Database.dblogic;
using LormeNix.Settings;
using Daldaren.ServiceInterfaces.DesignConfiguration;
using Daldaren.Validation;

namespace MacroHelpers.MacroSteps
{
    public class SelectByBoxCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;

        public SelectByBoxCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            bool result = true;
            if (viewRouter != null)
            {
                var jp = viewRouter.JobPortalEx();
                var job = jp.Job;
                bool areAnyPropertyChanges = false;
                // The view is activated through the job portal, and the drawing buffer is
                // refreshed before the selectables are read from it.
                jp.ActivateView(viewRouter);

                viewRouter.GetDrawingBuffer();
                // Cleared first, so the selection holds only what falls inside the recorded box.
                job.SelectedItems.Clear();
                // At least two user steps are required, and the first two must have locations;
                // otherwise this throws instead of setting ErrorMessage.
                var pointOne = Step.UserSteps[0].Location ?? throw new Exception("UserSteps[0].Location for SelectBoxCommand should never be null");
                var pointTwo = Step.UserSteps[1].Location ?? throw new Exception("UserSteps[1].Location for SelectBoxCommand should never be null");
                var selectablesInBox = jp.GetAllSelectablesInCurrentView().
                    RectangleTestForAll(jp, pointOne, pointTwo, Mask.MinusOne);
                job.SelectedItems.AddRange(selectablesInBox);

                foreach (UserStep userStep in Step.UserSteps)
                {
                    // Steps with a location are treated as box corners and skipped; only steps
                    // without a location carry property changes to apply here.
                    if (userStep.Location == null)
                    {
                        foreach (PropertyChange change in userStep.PropertyChanges)
                        {
                            // The flag is set for any change that exists, even one that fails, so
                            // the undo step is still saved.
                            areAnyPropertyChanges = true;
                            if (!change.ApplyToSelectedEntities(job.SelectedItems, viewRouter, out string errorMessage))
                            {
                                ErrorMessage += errorMessage;
                                result = false;
                            }
                        }
                    }
                }

                // Runs on every path where a router exists, whether or not any change failed.
                jp.CommandIsCompletedTasks(null);
                if (areAnyPropertyChanges)
                {
                    PropertiesHelper.SavePropertyChangeUndoStep(appPortal, viewRouter, jp);
                }
            }
            else
            {
                result = false;
                ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
            }

            return result;
        }

    }
}
