namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's general settings: what a new job opens with (part 020: the template selector,
    /// the job's properties) and whether walls are coloured by their entity type (part 204) rather
    /// than by their state (locked, load bearing, field framed).
    /// </summary>
    public class GeneralProperties : PropertiesBase
    {
        public bool ShowTemplateSelectorOnNewJobStart { get; set; }

        public bool ShowJobPropertiesOnNewJobStart { get; set; }

        public bool UseEntityTypesForWallColors { get; set; }

        /// <summary>
        /// A new job shows the template selector and its properties; walls are coloured by state.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            ShowTemplateSelectorOnNewJobStart = true;
            ShowJobPropertiesOnNewJobStart = true;
            UseEntityTypesForWallColors = false;
        }
    }

    public static partial class ProgramSettings
    {
        /// <summary>
        /// The general settings: those registered, else the defaults.
        /// </summary>
        static public GeneralProperties GeneralProperties
        {
            get { return (GeneralProperties)GetProgramSetting(typeof(GeneralProperties)); }
        }
    }
}
