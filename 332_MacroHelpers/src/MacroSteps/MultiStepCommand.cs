/*
 * Runs a recorded command by its id and feeds the recorded user steps into the prompts that
 * command raises. The constructor subscribes to the portal's CommandStepComplete event. The
 * handler records the latest command step and any requested view change, and it answers modal
 * grids at once. RunTest executes the command and replays the user steps against the last command
 * step. If a view change was announced, it swaps in the new router, and it unsubscribes in a
 * finally block. Because subscription happens in the constructor and removal in RunTest, each
 * instance is meant to have RunTest called once. Success means ErrorMessage stayed empty.
 */
using System;
using LormeNix.UIFramework.Control;
using LormeNix.UIFramework.Tab;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.ServiceInterfaces.Geometry;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.TrussInterfaces;
using Daldaren.Shared;
using LormeNix.ML.Connector.Database;
using LormeNix.DisplayProperties.Filter.Control;
using LormeNix.DisplayProperties.Layout;
using LormeNix.DisplayProperties;
using MacroHelpers.UserTest;
using MacroHelpers.Helpers;
using Daldaren.Validation;

namespace MacroHelpers.MacroSteps
{
    public class MultiStepCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        /// <summary>
        /// Set by the handler when a command step announces a view change; RunTest adopts it and
        /// clears it.
        /// </summary>
        IViewRouter newViewRouter;
        /// <summary>
        /// The most recent command step raised while the command runs; each raise overwrites it.
        /// </summary>
        CommandStep currentCommandStep;

        public MultiStepCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
            this.appPortal.CommandStepComplete += CommandStepComplete;
        }

        private void CommandStepComplete(IViewRouter sender, CommandStep step)
        {
            currentCommandStep = step;
            // Any message that shows buttons has them switched to YesNoCancel; messages with no
            // buttons are left alone.
            if (step.UserMessage != null && step.UserMessage.Buttons != CommandStep.MessageSettings.MessageButtons.None)
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.YesNoCancel;
            if (step.ViewChange != null)
            {
                newViewRouter = step.ViewChange.ViewRouter;
                // The view type from the change is applied to the new router straight away, while
                // the command is still running.
                newViewRouter.ViewType = step.ViewChange.Type;
            }

            // Save this for easy access later
            Step.CommandStep = step;

            // Modal grids are answered inside the handler, while the command is still waiting on
            // them. On success the buttons become YesNoCancel; otherwise the errors are appended
            // to ErrorMessage.
            if (step.ModalGridStyle != null)
            {
                string errors;
                // sender is passed by ref, so a user step may replace the handler's router; that
                // replacement does not reach RunTest.
                if (Step.HandleUserSteps(out errors, ref sender, appPortal))
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.YesNoCancel;
                else
                    ErrorMessage += errors;
            }
            // A modeless popup only gets its buttons switched; its user steps are left to RunTest.
            if (step.ModelessPopupStyle != null)
            {
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.YesNoCancel;
            }
        }



        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            try
            {
                viewRouter?.Activate();
                if (Step.CommandId != Guid.Empty)
                {
                    Command myCommand;
                    if (appPortal.TryGetCommandFromGuid(Step.CommandId, viewRouter, out myCommand))
                    {
                        if (!string.IsNullOrEmpty(Step.ParameterString))
                        {
                            // The parameter string primes the command's execution state before
                            // DoCommand; an empty string leaves the state as it was.
                            myCommand.InitializeExecutionState(Step.ParameterString);
                        }

                        appPortal.DoCommand(myCommand, viewRouter);

                        // Called through ?. because the command may run with no job open.
                        viewRouter?.GetDrawingBuffer();

                        // The handler may have fired several times, so this restores the last
                        // command step seen before the user steps are replayed.
                        Step.CommandStep = currentCommandStep;
                        string errors;
                        // The boolean result is ignored; failure shows up only through the errors
                        // text.
                        Step.HandleUserSteps(out errors, ref viewRouter, appPortal);

                        ErrorMessage += errors;

                        if (newViewRouter != null)
                        {
                            viewRouter = newViewRouter;
                            // The adopted router is subscribed with its new view type, and the
                            // field is cleared so a stale router is never reused.
                            viewRouter.Subscribe(null, viewRouter.ViewType);
                            newViewRouter = null;
                        }
                    }
                    else
                    {
                        var error = $"Unable to find the command with CommandId {Step.CommandId}.";
                        if (viewRouter == null)
                            error += " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
                        ErrorMessage = error;
                    }
                }
                else
                {
                    ErrorMessage = $"Test step {Step.Name} has an empty CommandId";
                }
            }
            finally
            {
                // Removed in finally, so the handler is detached even when the command or a user
                // step throws.
                appPortal.CommandStepComplete -= CommandStepComplete;
            }

            // return true if running this command didn't make an error message
            return string.IsNullOrWhiteSpace(ErrorMessage);
        }
        
    }
}
