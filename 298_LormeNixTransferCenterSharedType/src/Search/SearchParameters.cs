/*
 * Defines serializable job search criteria: a range filter with lower and upper bounds, a
 * single-value filter, and a string filter with a comparison mode and match option. Each filter
 * has a Not flag and a field taken from its own enum. All three expose that field to
 * IJobSearchFilter as text through the enum's ToString, so callers can handle them uniformly. A
 * name-and-number reference type sits alongside. String members store empty instead of null, and
 * Init resets them to empty.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes.MetaData;

// ReSharper disable PropertyChangedEventWithoutPropertyNameExpression
namespace LormeNix.TransferCenter.SharedTypes.Search
{
    [Serializable, DataContract]
    public sealed class RangedJobFilter : Observable, IJobSearchFilter
    {
        private SearchableRangedField _field;
        private string _upperValue;
        private string _lowerValue;
        private bool _not;

        /// <summary>
        /// Only members marked DataMember belong to the data contract; the explicit
        /// IJobSearchFilter.Field string is not marked and is not serialized by the data contract
        /// serializer.
        /// </summary>
        [DataMember]
        public SearchableRangedField Field
        {
            get { return _field; }
            set { Set(ref _field, value); }
        }

        [DataMember]
        public bool Not
        {
            get { return _not; }
            set { Set(ref _not, value); }
        }

        [DataMember]
        public string UpperValue
        {
            get { return _upperValue; }
            // Both bounds are kept as text; null becomes empty, so an unset bound reads as an
            // empty string.
            set { Set(ref _upperValue, value ?? string.Empty); }
        }

        [DataMember]
        public string LowerValue
        {
            get { return _lowerValue; }
            set { Set(ref _lowerValue, value ?? string.Empty); }
        }

        string IJobSearchFilter.Field
        {
            // An enum's ToString gives the member name, or the number for a value that has no
            // named member.
            get { return _field.ToString(); }
        }

        protected override void Init()
        {
            base.Init();

            // Only the string bounds are reset; Field and Not are left as they are.
            LowerValue = null;
            UpperValue = null;
        }
    }

    [Serializable, DataContract]
    public sealed class SimpleJobFilter : Observable, IJobSearchFilter
    {
        private SearchableField _field;
        private string _value;
        private bool _not;

        [DataMember]
        public SearchableField Field
        {
            get { return _field; }
            set { Set(ref _field, value); }
        }

        [DataMember]
        public bool Not
        {
            get { return _not; }
            set { Set(ref _not, value); }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { Set(ref _value, value ?? string.Empty); }
        }

        string IJobSearchFilter.Field
        {
            get { return _field.ToString(); }
        }

        protected override void Init()
        {
            base.Init();

            Value = null;
        }
    }

    [Serializable, DataContract]
    public sealed class StringJobFilter : Observable, IJobSearchFilter
    {
        private SearchableStringField _field;
        /// <summary>
        /// Only stored here; this class applies neither the comparison nor MatchOption itself.
        /// </summary>
        private StringComparison _comparison;
        private StringMatchOption _matchOption;
        private string _value;
        private bool _not;

        [DataMember]
        public SearchableStringField Field
        {
            get { return _field; }
            set { Set(ref _field, value); }
        }

        [DataMember]
        public bool Not
        {
            get { return _not; }
            set { Set(ref _not, value); }
        }

        [DataMember]
        public StringComparison Comparison
        {
            get { return _comparison; }
            set { Set(ref _comparison, value); }
        }

        [DataMember]
        public StringMatchOption MatchOption
        {
            get { return _matchOption; }
            set { Set(ref _matchOption, value); }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            // Null becomes empty, so Value never holds null after assignment.
            set { Set(ref _value, value ?? string.Empty); }
        }

        string IJobSearchFilter.Field
        {
            get { return _field.ToString(); }
        }

        protected override void Init()
        {
            base.Init();

            Value = null;
        }
    }

    /// <summary>
    /// Like the filters, these setters go through Set, so changing Name or Number raises a change
    /// notification.
    /// </summary>
    [Serializable, DataContract]
    public sealed class ComponentReference : Observable
    {
        private string _number;
        private string _name;

        [DataMember]
        public string Name
        {
            get { return _name; }
            // Null becomes empty; Init relies on this to reset both fields to empty strings.
            set { Set(ref _name, value ?? string.Empty); }
        }

        [DataMember]
        public string Number
        {
            get { return _number; }
            set { Set(ref _number, value ?? string.Empty); }
        }

        protected override void Init()
        {
            base.Init();

            Name = null;
            Number = null;
        }
    }
}
