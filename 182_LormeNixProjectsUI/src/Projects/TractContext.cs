/*
 * Holds the flags that describe the current tract selection and which project sections (quotes,
 * releases, options) are enabled, along with a Prism event type used to ask for the tract tree to
 * be refreshed. Every setter goes through the inherited Set helper. IsTractMaster and
 * QuoteProjectExist can be set from outside, but the three enabled flags change only through
 * Update. Update derives them from the selection and the current QuoteProjectExist value.
 */
using LormeNix.Foundation.Utilities;
using Prism.Events;
using System;

namespace LormeNix.Projects.UI.Projects
{
    /// <summary>
    ///   Event that indicates the tract tree should be refreshed
    /// </summary>
    public class RefreshTractReleasesEvent : PubSubEvent<EventArgs> { }

    public class TractContext : ObservableObject
    {
        private bool _isTractMaster;
        private bool _quoteProjectExist;
        private bool _projectQuotesEnabled;
        private bool _projectReleasesEnabled;
        private bool _projectOptionsEnabled;

        public TractContext() { }

        public bool IsTractMaster
        {
            get { return _isTractMaster; }
            set { Set(ref _isTractMaster, value); }
        }

        /// <summary>
        /// Update reads this value, so set it before calling Update; changing it afterwards does
        /// not recompute the enabled flags until Update runs again.
        /// </summary>
        public bool QuoteProjectExist
        {
            get { return _quoteProjectExist; }
            set { Set(ref _quoteProjectExist, value); }
        }

        public bool ProjectQuotesEnabled
        {
            get { return _projectQuotesEnabled; }
            private set { Set(ref _projectQuotesEnabled, value); }
        }

        public bool ProjectReleasesEnabled
        {
            get { return _projectReleasesEnabled; }
            private set { Set(ref _projectReleasesEnabled, value); }
        }

        public bool ProjectOptionsEnabled
        {
            get { return _projectOptionsEnabled; }
            private set { Set(ref _projectOptionsEnabled, value); }
        }

        /// <summary>
        /// A selected release disables all three sections. Otherwise quotes are always enabled and
        /// releases and options follow QuoteProjectExist. For example, Update(false, false) with
        /// QuoteProjectExist false gives quotes true and releases and options false.
        /// </summary>
        public void Update(bool tractMastersSelected, bool tractReleaseSelected)
        {
            // This is set independently of tractReleaseSelected, so both arguments may be true at
            // once.
            IsTractMaster = tractMastersSelected;

            if (tractReleaseSelected)
            {
                ProjectQuotesEnabled = false;
                ProjectReleasesEnabled = false;
                ProjectOptionsEnabled = false;
            }
            else
            {
                ProjectQuotesEnabled = true;
                ProjectReleasesEnabled = QuoteProjectExist;
                ProjectOptionsEnabled = QuoteProjectExist;
            }
        }
    }
}
