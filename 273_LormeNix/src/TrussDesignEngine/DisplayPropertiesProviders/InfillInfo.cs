namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Collections.Generic;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Holds a list of infills and whether they were changed
    /// </summary>
    public struct InfillInfo
    {
        /// <summary>
        /// The struct's default value has a false flag and a null list, so readers must not assume
        /// Infills is non-null.
        /// </summary>
        private bool _infillsChanged;
        private List<IInfill> _infills;

        /// <summary>
        /// Creates the info
        /// </summary>
        /// <param name="infillsChanged">true if the infills were changed</param>
        /// <param name="infills">the infills</param>
        public InfillInfo(bool infillsChanged, List<IInfill> infills)
        {
            _infillsChanged = infillsChanged;
            // The list is stored by reference, so later changes to it by the caller show through
            // Infills.
            _infills = infills;
        }

        /// <summary>
        /// Gets whether the infills were changed
        /// </summary>
        public bool InfillsChanged
        {
            get
            {
                return _infillsChanged;
            }
        }

        /// <summary>
        /// Gets the infills
        /// </summary>
        public List<IInfill> Infills
        {
            get
            {
                return _infills;
            }
        }
    }
}
