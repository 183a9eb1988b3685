/*
 * Replays a named command, identified by a Guid, as a nested test built from its own list of user
 * steps. Handle runs a leading VisualShortcutUserStep directly against the current router. It then
 * builds a TestStep from the remaining steps, starts its timer and runs it through a
 * MultiStepCommand, which shares the caller's view router by reference. The display name lists the
 * command name and each child step's name on tab-indented lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Daldaren;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;
using System.Xml.Serialization;
using MacroHelpers.MacroSteps;
using MacroHelpers.UserTest.UserSteps;

namespace MacroHelpers.UserTest.UserSteps
{
    public class NonInterruptingUserStep : UserStep
    {
        /// <summary>
        /// Both element names are mapped, so each serialized child keeps its concrete type, either
        /// a plain step or a visual shortcut step.
        /// </summary>
        [XmlElement(typeof(UserStep), ElementName = "UserStep")]
        [XmlElement(typeof(VisualShortcutUserStep), ElementName = "VisualShortcutUserStep")]
        public UserStep[] UserSteps { get; set; }

        [XmlElement]
        public Guid CommandID { get; set; }

        [XmlElement]
        public string CommandName { get; set; }

        /// <summary>
        /// Reported as not empty even when UserSteps is null or empty.
        /// </summary>
        public override bool StepIsEmpty
        {
            get
            {
                return false;
            }
        }

        public NonInterruptingUserStep(Guid commandID, UserStep[] steps, string commandName)
        {
            this.CommandID = commandID;
            this.UserSteps = steps;
            this.CommandName = commandName;
        }

        private NonInterruptingUserStep() { }

        protected override string GetDisplayNameAndSortOrder(out uint sortOrder)
        {
            // Sort order is always 0, and every line, including the last, ends with a newline.
            sortOrder = 0;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Non Interrupting Command: " + this.CommandName);
            if (this.UserSteps != null && this.UserSteps.Any())
            {
                foreach (UserStep step in this.UserSteps)
                {
                    stringBuilder.Append("\t");
                    stringBuilder.AppendLine(step.DisplayName);
                }
            }
            return stringBuilder.ToString();
        }

        internal override void Handle(IAppPortal appPortal, ref IViewRouter viewRouter, CommandStep step = null)
        {
            // Starting from an empty sequence means a null UserSteps still produces a TestStep,
            // one with no child steps.
            IEnumerable<UserStep> steps = new List<UserStep>();
            if (this.UserSteps != null)
            {
                steps = steps.Concat(this.UserSteps);

                // see if first step is VisualShortCutUserStep # 810296,810408
                VisualShortcutUserStep visualShortcutUserStep = this.UserSteps.FirstOrDefault() as VisualShortcutUserStep;
                if (visualShortcutUserStep != null)
                {
                    //Handle visualShortcut first 
                    visualShortcutUserStep.Handle(appPortal, ref viewRouter, step);
                    // The shortcut has already run, so it is dropped from the steps handed to the
                    // nested command.
                    steps = steps.Skip(1);
                }
            }
            // 810408 TestStep passed to MultiStepCommand should not include the first visualShortcut userStep
            TestStep nonInterruptingUserStep = TestStepFactory.CreateStep(this.CommandName, this.CommandID, steps.ToArray());
            // The nested step gets its own result with a running timer, which RunTestStep stops;
            // its boolean outcome is not used here.
            nonInterruptingUserStep.Result = TestResult.CreateAndStartTimer();
            MultiStepCommand multiStepCommand = new MultiStepCommand(nonInterruptingUserStep, appPortal);
            // viewRouter is passed by reference, so if the nested command switches routers, the
            // caller sees the new one.
            multiStepCommand.RunTestStep(ref viewRouter);
        }

    }
}
