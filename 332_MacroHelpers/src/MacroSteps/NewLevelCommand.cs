/*
 * Adds a new level to the open job by running the job properties command and answering its modal
 * grid. RunTest attaches a CommandStepComplete handler, runs the command, and reads the
 * addedLevelSuccess flag that the handler sets. The handler triggers the grid's New action and
 * then replays the step's user steps. The handler is removed in a finally block. The flag is never
 * reset, so once one add succeeds the instance reports success.
 */
using System.Windows.Forms;
using MacroHelpers.Forms;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Layout;
using MacroHelpers.UserTest;
using MacroHelpers.Helpers;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Truss.JobServices;

namespace MacroHelpers.MacroSteps
{
    public class NewLevelCommand : BaseTestStepCommand
    {
        private readonly IAppPortal appPortal;
        /// <summary>
        /// Written only by the handler, and read by RunTest after DoCommand returns.
        /// </summary>
        bool addedLevelSuccess = false;

        public NewLevelCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            this.appPortal = appPortal;
        }

        private void CommandStepComplete(IViewRouter sender, CommandStep step)
        {
            // Every raise of the event tries to add a level; a later failure appends a message but
            // does not clear an earlier success.
            if (AddLevel(step))
            {
                // Buttons are switched to YesNoCancel only after a successful add.
                step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.YesNoCancel;
                addedLevelSuccess = true;
            }
            else
                ErrorMessage += " Something went wrong when trying to add the level.";
        }

        private bool AddLevel(CommandStep step)
        {
            bool result = false;
            if (step.ModalGridStyle != null)
            {
                // Only the first action named New is triggered. If there is none, nothing is
                // triggered and the user steps still run.
                foreach (ObjectAction action in step.ModalGridStyle.Properties.Actions)
                {
                    if (action.Name == "New")
                    {
                        action.TriggerEvent(null, null, null);
                        break;
                    }
                }

                Step.CommandStep = step;
                IViewRouter irouter = null;
                // A local null router and a null portal are passed, so these user steps run
                // without view context, and any router they assign is discarded.
                result = Step.HandleUserSteps(out string errorMessage, ref irouter, null);
                ErrorMessage += errorMessage;
            }
            else
            {
                // Without a modal grid, no level is added, result stays false and the handler
                // appends a second message.
                ErrorMessage += " We are not getting a modal grid back in order to create a new level.";
            }
            return result;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            bool result = false;
            // The handler is attached before the command runs so it catches the job properties prompt.
            appPortal.CommandStepComplete += CommandStepComplete;
            try
            {
            viewRouter?.Activate();
            // The command is always the job properties command, found by its fixed id in
            // Constants, not by an id from the step.
            if (appPortal.TryGetCommandFromGuid(Constants.JobProperties_ID, viewRouter, out Command myCommand))
            {
                appPortal.DoCommand(myCommand, viewRouter);
                // The flag reflects what the handler did during DoCommand; if no step was raised,
                // it stays false with no message.
                result = addedLevelSuccess;
            }
            else
            {
                if (viewRouter == null)
                    ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
                else
                    ErrorMessage = "Unable to find the command to change levels. Something is wrong internally";
            }

            }
            finally
            {
            // Detached in a finally block, so an exception above still removes the handler.
            appPortal.CommandStepComplete -= CommandStepComplete;
            }

            return result;
        }
    }
}
