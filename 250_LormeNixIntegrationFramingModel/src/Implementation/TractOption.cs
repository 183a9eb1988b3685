/*
 * Settable option record for ITractOption, backed mostly by private fields. Identity is the Guid
 * alone: Equals and GetHashCode use only Id, so instances sharing an Id count as equal in sets and
 * dictionaries whatever their other values.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class TractOption : ITractOption, ITractOptionData 
    {
        private IFramingModel _optionFramingModel;
        /// <summary>
        /// This list and _subOptions are never reassigned, so their get-only properties always hand
        /// out the same list, and callers edit it in place.
        /// </summary>
        List<Guid> _excludedOptions = new List<Guid>();
        List<ITractOption> _subOptions = new List<ITractOption>();
        private Guid _id;
        private string _name;
        private string _abbreviation;
		private string _state;
		/// <summary>
		/// Starts as an empty list so Components can be enumerated before any setter runs.
		/// </summary>
		private IEnumerable<Guid> _components = new List<Guid>();
		private string _optionType;

		public IFramingModel OptionFramingModel { get => _optionFramingModel; set => _optionFramingModel = value; }
		public Guid Id
        {
            get => _id;
            set => _id = value;
        }
        public string Name
        {
            get => _name;
            set => _name = value;
        }

		public List<Guid> ExcludedOptions => _excludedOptions;

		public List<ITractOption> SubOptions => _subOptions;

		public string Abbreviation
        {
            get => _abbreviation;
            set => _abbreviation = value;
        }

		public string OptionType { get => _optionType; set => _optionType = value;}
		
		public string OptionState { get => _state; set => _state = value; }
        public IEnumerable<Guid> Components { get => _components; set => _components = value; }

        /// <summary>The option's rows in the option report, comma separated.</summary>
        public string RowsInReport { get; set; }

		public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Only another TractOption can match; a different ITractOption implementation with the
            // same Id compares unequal.
            TractOption option = obj as TractOption;
            if (option != null)
            {
                return this.Id.Equals(option.Id);
            }
            return false;
        }

        /// <summary>Whether this is the job's active option.</summary>
        public bool IsActive { get; set; }

        /// <summary>Whether the user can select this option (only suboptions are selectable).</summary>
        public bool IsUserSelected { get; set; }
    }
}
