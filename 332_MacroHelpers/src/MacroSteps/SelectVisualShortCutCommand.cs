using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MacroHelpers.Helpers;
using MacroHelpers.Interface;
using MacroHelpers.UserTest;
using MacroHelpers.UserTest.UserSteps;
using Daldaren.ComputationMath;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ObjectHelper;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace MacroHelpers.MacroSteps
{
    /// <summary>
    /// Replays a recorded visual shortcut step. It listens for completed command steps while the
    /// shortcut runs and unsubscribes at the end of RunTest, so each instance should run its test
    /// once.
    /// </summary>
    public class SelectVisualShortcutCommand : BaseTestStepCommand
    {
        private IAppPortal AppPortal { get; }
        private IViewRouter NewViewRouter { get; set; }
        private CommandStep CurrentCommandStep { get; set; }

        /// <summary>
        /// The reflected method for getting the Visual Shortcuts
        /// </summary>
        private static MethodInfo JobPortalShortcutMethod { get; }

        /// <summary>
        /// This constructor allocates a static reference by reflection to a method necessary to run specific user steps. This prevents us from having to
        /// check the type of ViewRouter and call the method on a specific type.
        /// </summary>
        static SelectVisualShortcutCommand()
        {
            // Resolves the job portal type by its readable name and binds the non-public instance
            // overload that takes a single CommandStep. If the type has no such method this is
            // null, and TriggerVisualShortcut fails on Invoke.
            JobPortalShortcutMethod = MacroHelpers.Validation.TypeMapper.GetType(Constants.HumanReadableType_JobPortal, out _)
                .GetMethod("AddVisualShortcutsToStep", BindingFlags.Instance | BindingFlags.NonPublic, binder: null,
                    types: new[] { typeof(CommandStep) }, modifiers: null);
        }

        public SelectVisualShortcutCommand(TestStep step, IAppPortal appPortal) : base(step)
        {
            AppPortal = appPortal;
            // Subscribes before the shortcut runs so the command step raised by the shortcut's
            // command is captured; RunTest removes the handler again.
            AppPortal.CommandStepComplete += CommandStepComplete;
        }

        /// <summary>
        /// This is subscribed to the CommandStepComplete event and captures the command step that is sent in. It will manage the viewrouter
        /// being passed to the test step as well as process any user steps that are part of the TestStep (for example a modal dialog that must be processed)
        /// </summary>
        /// <param name="sender">The view raising the event</param>
        /// <param name="step">The command step</param>
        void CommandStepComplete(IViewRouter sender, Daldaren.Shared.CommandStep step)
        {
            // Kept so ExecuteShortcut can hand the latest command step to Step after DoCommand
            // returns.
            CurrentCommandStep = step;

            // Any message with buttons is reduced to OK so playback never answers a prompt in a
            // way that stops the command.
            if (step.UserMessage != null && step.UserMessage.Buttons != Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.None)
            {
                // Need to modify all message types with button options to use a 1 button process so that we don't try to honor a "No" to a message box stopping an operation.
                //Dex 2913
                step.UserMessage.Buttons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons.OK;
            }

            // The new view is only remembered here; ExecuteShortcut switches to it and subscribes
            // it after the user steps are handled.
            if (step.ViewChange != null)
            {
                NewViewRouter = step.ViewChange.ViewRouter;
                NewViewRouter.ViewType = step.ViewChange.Type;
            }

            //Set the command step of the step we are doing
            Step.CommandStep = step;

            //if we are a modal step handle it now
            if (step.ModalGridStyle != null)
            {
                // Modal steps are handled inside the event, while the command is still waiting on
                // them. On success the buttons are reduced to OK again so the command is not
                // cancelled.
                if (Step.HandleUserSteps(out var error, ref sender, AppPortal))
                {
                    // Must remove all user message buttons as we now are in a state that the command will cancel otherwise
                    step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.OK;
                    // Returning here keeps the error from a successful run out of ErrorMessage.
                    return;
                }

                // Add the handle user steps error to our error message.
                ErrorMessage += error;
            }
        }

        /// <summary>
        /// This will search the steps array for a shortcut that is near the mouse and started from a ribbon bar(button == 2) or by a location event (button == 8).
        /// </summary>
        /// <param name="viewRouter">The view router that is the active view</param>
        /// <param name="location">The position of the mouse</param>
        /// <param name="tolerance">The tolerance between location and which shortcut is closest</param>
        /// <param name="barLocation">This is the 1 based buttons in the bar. If the value exists it is used to determine the correct shortcut.</param>
        /// <returns>True if a shortcut was found triggered and acted on in the regular processes. False if the visual shortcut was not correctly triggered</returns>
        private bool TriggerVisualShortcut(ref IViewRouter viewRouter, FPoint location, float tolerance, int? barLocation)
        {
            // The shortcuts are collected into a fresh CommandStep through the reflected job
            // portal method, not taken from the step captured by the event.
            var jobPortal = viewRouter.JobPortalEx();

            var step = new CommandStep();
            JobPortalShortcutMethod.Invoke(jobPortal, new object[] { step });

            if (TriggerVisualShortcutWithCommandStep(step, location, tolerance, barLocation, ref viewRouter, out VisualShortcutDetail shortcut))
            {
                ExecuteShortcut(shortcut, tolerance, ref viewRouter, jobPortal);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Command shortcuts run their command and then replay the remaining user steps. Other
        /// shortcuts are replayed as a left click at the shortcut's location, using the same
        /// tolerance.
        /// </summary>
        private void ExecuteShortcut(VisualShortcutDetail shortcut, float tolerance, ref IViewRouter viewRouter, IJobPortal portal)
        {
            if (shortcut.IsCommand)
            {
                var command = portal.GetCommandFromID(shortcut.CommandID);
                AppPortal.DoCommand(command, viewRouter);

                // Replaces the step set by the event handler with the one captured during
                // DoCommand, so HandleUserSteps sees the step that this command produced.
                Step.CommandStep = CurrentCommandStep;

                // Look for any additional user steps that exist
                // Continue the test until completed
                Step.HandleUserSteps(out var error, ref viewRouter, AppPortal);

                // Add the handle user steps error to our error message.
                ErrorMessage += error;

                // Switch the viewRouter if subscribed to the new View.
                if (NewViewRouter != null)
                {
                    // viewRouter is passed by ref, so the caller continues in the new view.
                    // Clearing NewViewRouter stops a later shortcut from switching to it again.
                    viewRouter = NewViewRouter;
                    viewRouter.Subscribe(null, viewRouter.ViewType);
                    NewViewRouter = null;
                }
            }
            else
            {
                // Pretend a user click was made
                UserInput input = new UserInput
                {
                    MousePosition = shortcut.Location,
                    EventDetails = UserInput.InputEvent.LButton,
                    Tolerance = tolerance,
                    ViewType = viewRouter.ViewType
                };
                AppPortal.ProcessInputEvent(ref input, viewRouter);
            }
        }

        /// <summary>
        /// This method will return true if it can find a shortcut from the command step that matches the arguments of the method and set the shortcut in an out param
        /// or false and null shortcut if not.
        /// </summary>
        /// <param name="step">The command step that may contain a visual shortcut</param>
        /// <param name="location">The location from which to look for the visual shortcut</param>
        /// <param name="tolerance">The tolerance that the location point must be within the visual shortcut by</param>
        /// <param name="barLocation">The bar location from which to base the shortcut search from</param>
        /// <param name="shortcut">The visual shortcut if any found an out param</param>
        /// <returns>True if a shortcut was found that matches</returns>
        internal static bool TriggerVisualShortcutWithCommandStep(CommandStep step, FPoint location, float tolerance, int? barLocation, ref IViewRouter viewRouter, out VisualShortcutDetail shortcut)
        {
            shortcut = null;

            // A null step, a null shortcut list or an empty shortcut list all give false with a
            // null shortcut.
            var foundStep = (step != null && step.VisualShortcuts != null && step.VisualShortcuts.Any());
            
            if (foundStep)
            {
                if (FindShortcut(step.VisualShortcuts, location, tolerance, barLocation, ref viewRouter, out shortcut))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With a bar location, shortcuts are matched by their 1-based position among
        /// Ribbon-flagged shortcuts only; location is ignored. For example, barLocation 2 with
        /// flags [Ribbon, none, Ribbon] picks the third entry. Without a bar location, the first
        /// shortcut within tolerance of location wins. OnHit runs only for the shortcut that is
        /// picked.
        /// </summary>
        private static bool FindShortcut(IEnumerable<VisualShortcutDetail> shortcuts, FPoint location, float tolerance, int? barLocation, ref IViewRouter viewRouter, out VisualShortcutDetail foundShortcut)
        {
            foundShortcut = null;
            int foundBarLocation = 0;
            foreach (VisualShortcutDetail visualShortcutDetail in shortcuts)
            {
                bool found = false;
                if (barLocation.HasValue)
                {
                    // Make sure we need a shortcutflag of ribbon to match if we are appearing on the ribbon bar.
                    if (visualShortcutDetail.ShortcutFlags.HasFlag(VisualShortcutDetail.VisualShortcutFlags.Ribbon))
                    {
                        // Only ribbon shortcuts advance the count, so shortcuts without the flag
                        // do not shift the positions.
                        foundBarLocation++;
                        if (foundBarLocation == barLocation.Value)
                        {
                            // Start by by looking for the shortcut that is located in the ribbon bar. The triggerEventedButton will tell us.
                            found = true;
                        }
                    }
                }
                else
                {
                    var location2 = visualShortcutDetail.Location;
                    if (visualShortcutDetail.PrimitiveBuffer != null)
                    {
                        var bounds = visualShortcutDetail.PrimitiveBuffer.WorldBounds;
                        // A shortcut with a drawn primitive is compared at the centre of its world
                        // bounds, not at its Location. For example, bounds X=10, W=4, Y=0, H=2
                        // give the point (12, 1).
                        location2 = new FPoint(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
                    }

                    // verify we are in the right location within the tolerance
                    if (location.Equal(location2, tolerance))
                    {
                        found = true; 
                    }
                }

                if (found)
                {
                    visualShortcutDetail.OnHit?.Invoke();
                    foundShortcut = visualShortcutDetail;
                    break;
                }
            }

            return foundShortcut != null;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            bool result = false;

            // Now it's time to get the related visual shortcut test step
            var shortcutTestStep = Step.UserSteps.FirstOrDefault(a => a is VisualShortcutUserStep) as VisualShortcutUserStep;

            if (shortcutTestStep != null)
            {
                // Stays null when the user step has no Location. That only matters when there is
                // no bar location, because location is then compared against each shortcut.
                FPoint location = null;
                if (shortcutTestStep.Location != null)
                {
                    location = (FPoint)shortcutTestStep.Location.Value;
                }

                // A tolerance of zero means none was recorded, so half an inch in internal units
                // is used instead.
                float tolerance = shortcutTestStep.Tolerance == 0f
                    ? Daldaren.Shared.Units.TolHalfInchToInternal
                    : shortcutTestStep.Tolerance;

                int? barLocation = shortcutTestStep.VisualShortcutBarLocation;

                // Check to see if we should be forced to start at a certain step at the visual shortcut
                // Because we tend to break apart steps we can have a visual shortcut that is second in the array, at which point
                // using the ElementSelectToolID we may be at the location that the visualShortcut was at originally and be able to take the next step, then resume
                for (int i = 0; i < Step.UserSteps.Length; i++)
                {
                    // Playback resumes at the user step after the shortcut step, because the
                    // shortcut itself is triggered below instead of being replayed.
                    if (shortcutTestStep == Step.UserSteps[i])
                    {
                        Step.ForceStepPlayback(++i);
                        break;
                    }
                }

                // Search for the desired command and Execute on the specific command
                result = TriggerVisualShortcut(ref viewRouter, location, tolerance, barLocation);
                if (!result)
                {
                    ErrorMessage += $"Unable to trigger the needed visual shortcut";
                }
            }
            else
            {
                // Didn't find the select Level User step.
                ErrorMessage += $"No visual shortcut user steps exist in the test step";
            }
            // Runs on every path so this instance no longer receives command step events after the
            // test.
            AppPortal.CommandStepComplete -= CommandStepComplete;
            return result;
        }
    }
}
