using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The user's auto-frame settings (a program setting, read through ProgramSettings by part 088's
    /// auto-frame manager and its fill-gap and outlooker commands): when the interactive auto-frame asks the
    /// user, whether it shows its progress, fills gaps and puts in outlookers after framing, and whether
    /// manual input follows the entities already framed. All start off, asking at creation.
    /// </summary>
    [Serializable]
    public class AutoFrameProgramSettings : PropertiesBase
    {
        /// <summary>
        /// When the auto-frame asks the user about what it frames.
        /// </summary>
        public enum InteractionType
        {
            AtCreate,
            AtCreateWithDialog,
            AfterCreate
        }

        /// <summary>
        /// How the fill-gap and outlooker input asks the user.
        /// </summary>
        public enum FillGapInteraction
        {
            Interactive,
            InteractiveButOutlookerAll,
            All,
        }

        public InteractionType AutoframeInteraction { get; set; }

        public FillGapInteraction OutlookerInputInteraction { get; set; }

        public bool DisplayProgressBar { get; set; }

        public bool AutoFillGaps { get; set; }

        public bool AutoInputOutlookers { get; set; }

        public bool UseIntelligentManualInput { get; set; }

        /// <summary>
        /// How the fill-gap input asks the user (part 088's fill-gap command).
        /// </summary>
        public FillGapInteraction FillGapInteractionType { get; set; }

        /// <summary>
        /// Whether a framing set input by hand is first shown for the user to place (part 088).
        /// </summary>
        public bool ManualInputFramingSetInteraction { get; set; }

        public override void InitializeDefaultValues()
        {
            AutoframeInteraction = InteractionType.AtCreate;
            OutlookerInputInteraction = FillGapInteraction.Interactive;
            DisplayProgressBar = false;
            AutoFillGaps = false;
            AutoInputOutlookers = false;
            UseIntelligentManualInput = false;
            FillGapInteractionType = FillGapInteraction.Interactive;
            ManualInputFramingSetInteraction = false;
        }
    }
}
