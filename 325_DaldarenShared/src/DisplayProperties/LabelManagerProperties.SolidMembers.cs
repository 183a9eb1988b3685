using Daldaren.Utilities;

// Whether solid members are labelled by their entity type's settings: written from part 088's
// outlooker and gable framing managers, which relabel their members when the typing gives them
// another entity type, and only then.
namespace Daldaren.Shared.DisplayProperties
{
    public partial class LabelManagerProperties
    {
        /// <summary>
        /// Whether solid members (outlookers, gable framing members) take their label settings from
        /// their entity type's sub-group, so that a change of entity type changes their labels. That
        /// is so where the configuration types members by the truss design engine's typing (the
        /// North American configurations, as <see cref="ProgramConfiguration.IsEntityTypeTDEOverrideEnforced"/>).
        /// </summary>
        public static bool UseETBasedSettingsForSolidMembers()
        {
            return ProgramConfiguration.IsEntityTypeTDEOverrideEnforced();
        }
    }
}
