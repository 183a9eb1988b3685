namespace MacroHelpers.Helpers
{
    /// <summary>
    /// Holder for the info on each switch.
    /// </summary>
    class JobSwitchInfo
    {
        /// <summary>
        /// The current view at the time of saving.
        /// </summary>
        public Daldaren.Shared.ViewType ViewType { get; }

        /// <summary>
        /// The current mask at the time of saving.
        /// </summary>
        public Daldaren.Shared.Mask Mask { get; }

        /// <summary>
        /// The path the job is saved as, so it can be used to save again.
        /// </summary>
        public string JobPath { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="view">The current view at the time of saving.</param>
        /// <param name="mask">The current mask at the time of saving.</param>
        /// <param name="jobPath">The path the job is saved as, so it can be used to save again.</param>
        public JobSwitchInfo(Daldaren.Shared.ViewType view, Daldaren.Shared.Mask mask, string jobPath)
        {
            ViewType = view;
            Mask = mask;
            JobPath = jobPath;
        }
    }
}
