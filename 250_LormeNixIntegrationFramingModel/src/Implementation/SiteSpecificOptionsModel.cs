using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// The three lists are created once and exposed without setters; callers change their contents
    /// in place but cannot replace them.
    /// </summary>
    public class SiteSpecificOptionsModel : ISiteSpecificOptionsModel
    {
        private Guid _id;
        private string _name;
        private List<Guid> _excludedOptions = new List<Guid>();
        private List<Guid> _includedOptions = new List<Guid>();
        /// <summary>
        /// Sub-options hold the interface type, so the tree can mix implementations and has no
        /// depth limit here.
        /// </summary>
        private List<ISiteSpecificOptionsModel> _subOptions = new List<ISiteSpecificOptionsModel>();

        #region ISiteSpecificOptionsModel Members

        /// <summary>
        /// The unique id of the option.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The display name for the option.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The collection of materials to exclude from the option.
        /// </summary>
        public List<Guid> ExcludedOptions
        {
            get { return _excludedOptions; }
        }

        /// <summary>
        /// The collection of materials to include in the option.
        /// </summary>
        public List<Guid> IncludedOptions
        {
            get { return _includedOptions; }
        }

        /// <summary>
        /// The list of suboptions for this option
        /// </summary>
        public List<ISiteSpecificOptionsModel> SubOptions
        {
            get { return _subOptions; }
        }
        #endregion
    }
}
