/*
 * Sets the transparency of every selected PDF trace entity to one of four fixed levels that the
 * user picks by display name. UpdateUIClues fills the "Alpha" parameter with the localized names
 * from alphaValueSelections and, when exactly one PDF trace is selected, preselects the level
 * nearest its current transparency. RouteCommand turns the chosen name back into an
 * AlphaColorValue and resets the state to PickPDF. The next GetNextCommandStep call writes the
 * matching transparency to the selection and finishes at once, with no user input in between.
 * alphaValueSelections is the single table that both name lookups read.
 */
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.ErrorProvider.SDK;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager.PDFTrace
{
    public class AdjustPDFAlphaCommand : BaseCommand
    {
        /// <summary>
        /// RouteCommand always restarts at PickPDF, and the first GetNextCommandStep moves to Done,
        /// so each run is a single step.
        /// </summary>
        private enum AdjustPDFAlphaState
        {
            Done,
            PickPDF,
        }

        /// <summary>
        /// Members name opacity percentages; GetPDFTransparency stores the complement, so Alpha75
        /// becomes a transparency of 0.25.
        /// </summary>
        private enum AlphaColorValue
        {
            Alpha100,
            Alpha75,
            Alpha50,
            Alpha25,
        }

        public const string ParamAlpha = "Alpha";
        private AdjustPDFAlphaState commandState = AdjustPDFAlphaState.PickPDF;
        private AlphaColorValue selectedAlpha;

        /// <summary>
        /// Maps each display string to its value in both directions; the list order is also the
        /// order of StandardValues in the parameter list.
        /// </summary>
        private List<(string displayString, AlphaColorValue alphaValue)> alphaValueSelections = new List<(string displayString, AlphaColorValue alphaValue)>()
        {
            (Strings.Text(Strings.ID.ADJUST_PDF_ALPHA_DIALOG_OPACTIY100), AlphaColorValue.Alpha100),
            (Strings.Text(Strings.ID.ADJUST_PDF_ALPHA_DIALOG_OPACTIY75), AlphaColorValue.Alpha75),
            (Strings.Text(Strings.ID.ADJUST_PDF_ALPHA_DIALOG_OPACTIY50), AlphaColorValue.Alpha50),
            (Strings.Text(Strings.ID.ADJUST_PDF_ALPHA_DIALOG_OPACTIY25), AlphaColorValue.Alpha25),
        };

        public AdjustPDFAlphaCommand(int id, IJobPortalEx jobPortal, IEntityManager entityManager)
            :base(id, jobPortal, entityManager)
        {
        }

        /// <summary>
        /// ParentManager 
        /// </summary>
        private PDFTraceManager ParentManager
        {
            get
            {
                return EntityManager as PDFTraceManager;
            }
        }

        /// <summary>
        /// Route the command.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="viewType"></param>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // set states
            commandState = AdjustPDFAlphaState.PickPDF;
            // Takes the first queued parameter and expects it to hold one of the display strings
            // offered by UpdateUIClues.
            var value = command.Parameters.PopOne().Value.ToString();
            // A string that matches no entry falls back to Alpha100, which makes the selection
            // fully opaque.
            selectedAlpha = GetAlphaValueFromName(value);
            return true;
        }

        /// <summary>
        /// Given a AlphaColorValue Value, return the float value associated to it
        /// </summary>
        /// <param name="alphaValue"></param>
        /// <returns>PDF Trace Transparency Value</returns>

        private float GetPDFTransparency(AlphaColorValue alphaValue)
        {
            // The 0 default is returned only for an enum value outside the four cases.
            float value = 0;
            switch (alphaValue)
            {
                case (AlphaColorValue.Alpha100):
                    value = 0.00f;
                    break;

                case (AlphaColorValue.Alpha75):
                    value = 0.25f;
                    break;

                case (AlphaColorValue.Alpha50):
                    value = 0.50f;
                    break;

                case (AlphaColorValue.Alpha25):
                    value = 0.75f;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Given a Transparency value return the AlphaColorValue that matches its 
        /// </summary>
        /// <param name="transparencyValue"></param>
        /// <returns></returns>
        private AlphaColorValue MatchPDFTransparencyValue(float transparencyValue)
        {
            AlphaColorValue value = AlphaColorValue.Alpha100;
            // Checks the thresholds from the highest down, so a value rounds down to the nearest
            // step. For example, 0.6 gives Alpha50, 0.3 gives Alpha75, any value above 1 gives
            // Alpha25, and a negative value keeps the Alpha100 default.
            if (transparencyValue >= 0.75)
            {
                value =AlphaColorValue.Alpha25;
            }
            else if (transparencyValue >= 0.50)
            {
                value =AlphaColorValue.Alpha50;
            }
            else if (transparencyValue >= 0.25)
            {
                value = AlphaColorValue.Alpha75;
            }
            else if (transparencyValue >= 0 )
            {
                value = AlphaColorValue.Alpha100;
            }
            return value;
        }

        /// <summary>
        /// Execute the next commandStep
        /// </summary>
        /// <returns></returns>
        public override CommandStep GetNextCommandStep()
        {

            CommandStep cs = new CommandStep();

            switch (commandState)
            {
                case AdjustPDFAlphaState.Done:
                    break;
                case AdjustPDFAlphaState.PickPDF:
                {
                    // Only PDF trace entities in the selection are changed and other types are
                    // skipped; an empty selection still completes the command.
                    foreach(PDFTraceEntity entity in JobPortal.Job.SelectedItems.GetAllOfType<PDFTraceEntity>())
                    {
                        entity.Properties.Transparency = GetPDFTransparency(selectedAlpha);
                        // Reports the change to the entity's parent as a Properties change so the
                        // new transparency is picked up.
                        entity.Parent.EntityChanged(entity, EntityChangeType.Properties);
                    }
                    // Completes on the first step; there is no prompt or pick despite the state
                    // name.
                    cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                    commandState = AdjustPDFAlphaState.Done;
                    break;
                }
            }
            return cs;
        }

        /// <summary>
        /// Store User results from the CommandStep
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public override bool CommandStepUserResults(CommandStep step)
        {
            // No state collects user results, so this always returns false.
            bool retVal = false;
            switch (commandState)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Mouse button event. 
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if the key has been processed, false otherwise</returns>
        public override bool MouseButton(UserInput info)
        {
            return (base.MouseButton(info));
        }

        public override void UpdateUIClues(Command command, IUICommandArgs args)
        {
            command.Enabled = true;
            command.Visible = true;

            // The command definition must declare a parameter named by ParamAlpha for this indexer
            // to find it.
            var paramObject = command.Definition.Parameters[ParamAlpha];
            paramObject.StandardValues = this.alphaValueSelections.Select(v => v.displayString);

            // The current value is preselected only when exactly one item is selected and it is a
            // PDF trace; otherwise SelectedValues is left untouched.
            if(JobPortal.Job.SelectedItems.Count == 1)
            {
                var tpdf = JobPortal.Job.SelectedItems.GetHead().Entity as PDFTraceEntity;
                if(tpdf != null)
                {
                    // A stored transparency of 0.25 maps to Alpha75, and GetAlphaValueDisplayName
                    // then returns the 75% opacity string.
                    var alpha = MatchPDFTransparencyValue(tpdf.Properties.Transparency);
                    var value = GetAlphaValueDisplayName(alpha);
                    paramObject.SelectedValues = new string[] { value };
                }
            }
        }

        /// <summary>
        /// A linear search with ordinal string equality, so a name is matched only if it is
        /// identical to the localized text.
        /// </summary>
        private AlphaColorValue GetAlphaValueFromName(string alphaColorDisplayName)
        {
            var alphaValue = AlphaColorValue.Alpha100;
            for(var i = 0; i < alphaValueSelections.Count; ++i)
            {
                if(alphaValueSelections[i].displayString == alphaColorDisplayName)
                {
                    alphaValue = alphaValueSelections[i].alphaValue;
                    break;
                }
            }

            return alphaValue;
        }

        private string GetAlphaValueDisplayName(AlphaColorValue alphaColorValue)
        {
            // An empty string is returned only for a value missing from the table; each of the
            // four enum members has an entry.
            string value = string.Empty;
            for (var i = 0; i < alphaValueSelections.Count; ++i)
            {
                if (alphaValueSelections[i].alphaValue == alphaColorValue)
                {
                    value = alphaValueSelections[i].displayString;
                    break;
                }
            }
            return value;
        }

        public override bool CommandComplete
        {
            get
            {
                // True once GetNextCommandStep has applied the value or Abort has run.
                return commandState == AdjustPDFAlphaState.Done;
            }
        }

        /// <summary>
        /// Abort the pending command no matter what state it is in.
        /// </summary>
        /// <returns>whether the abort was successful</returns>
        public override bool Abort()
        {
            // Only marks the command finished; transparencies that were already applied are not
            // reverted.
            commandState = AdjustPDFAlphaState.Done;
            return (true);
        }
    }
}
