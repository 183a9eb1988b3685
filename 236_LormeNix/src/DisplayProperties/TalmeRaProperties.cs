namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The TalmeRa (online project service) settings: whether it is on, whether failed options are
    /// left out of recommendations, and the service that uploads (an IBCCIntegrationService, which
    /// this assembly is below; the program hands it in, none by default) (parts 020, 066).
    /// </summary>
    public partial class TalmeRaProperties : PropertiesBase
    {
        public bool TalmeRaActive { get; set; }

        public bool ExcludeFailed { get; set; }

        public object BCCIntegrationService { get; set; }

        /// <summary>
        /// Whether the TalmeRa open dialog leaves out inactive projects (part 033).
        /// </summary>
        public bool HideInactiveProjects { get; set; }

        /// <summary>
        /// Off, with every option kept.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            TalmeRaActive = false;
            ExcludeFailed = false;
            HideInactiveProjects = false;
        }
    }

    public static partial class ProgramSettings
    {
        /// <summary>
        /// The TalmeRa settings: those registered, else the defaults.
        /// </summary>
        static public TalmeRaProperties TalmeRaProperties
        {
            get { return (TalmeRaProperties)GetProgramSetting(typeof(TalmeRaProperties)); }
        }
    }
}
