/*
 * Replays a click on a named visual shortcut. Handle asks SelectVisualShortcutCommand to trigger
 * the shortcut for the given command step, at the stored location or bar position; only if that
 * succeeds does it send the app portal a mouse input tagged as a VisualShortcut event.
 */
using Daldaren;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using System.Xml.Serialization;
using MacroHelpers.MacroSteps;

namespace MacroHelpers.UserTest.UserSteps
{
    public class VisualShortcutUserStep : UserStep
    {
        [XmlElement]
        public string VisualShortcutName { get; set; }

        [XmlElement]
        public int? VisualShortcutBarLocation { get; set; }

        public override bool StepIsEmpty
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the point, button, tolerance and modifiers from the captured input as a mouse
        /// step; no bar location is stored.
        /// </summary>
        public VisualShortcutUserStep(string name, UserInput info) : base(info, InputType.Mouse)
        {
            this.VisualShortcutName = name;
        }

        /// <summary>
        /// Uses the protected base constructor, so the bar position alone identifies the shortcut,
        /// with no location, button or tolerance.
        /// </summary>
        public VisualShortcutUserStep(string name, int barLocation)
        {
            this.VisualShortcutName = name;
            this.VisualShortcutBarLocation = barLocation;
        }

        private VisualShortcutUserStep() { }

        protected override string GetDisplayNameAndSortOrder(out uint sortOrder)
        {
            sortOrder = 0;
            return "Visual Shortcut: " + this.VisualShortcutName;
        }

        internal override void Handle(IAppPortal appPortal, ref IViewRouter viewRouter, CommandStep step = null)
        {
            //trigger the visual shortcut
            CommandStep commandStepToRun = step;
            VisualShortcutDetail details;
            // A null Location is passed as null rather than converted to an FPoint.
            bool result = SelectVisualShortcutCommand.TriggerVisualShortcutWithCommandStep(commandStepToRun, this.Location != null ? (FPoint)this.Location : null,
                this.Tolerance, this.VisualShortcutBarLocation, ref viewRouter, out details);
            if (result == true)
            {
                //now create a user input and pass it to IAppPortal to handle
                UserInput leftButtonUp = UserStep.CreateUserMouseInput(viewRouter.ViewType, this.MouseDown, this.ButtonPress, this.Location, this.UserInputDetails, this.Tolerance);
                // Overrides the Delete tag that CreateUserMouseInput sets for a middle-button
                // press.
                leftButtonUp.EventDetails = UserInput.InputEvent.VisualShortcut;
                appPortal.ProcessInputEvent(ref leftButtonUp, viewRouter);
            }
        }
    }
}
