/*
 * Filters that can hold several values at once. The abstract base adds a multi-selection flag and
 * exposes values and options as strings through IMultiValueSubFilter, using EnumMappingProvider's
 * separator. The generic class stores typed values and options in observable collections and
 * limits T to primitives and string. It converts between the collection and one separator-joined
 * string for StringValue, and treats Value as a single-item view over Values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public abstract class MultiValueSubFilter : SingleValueSubFilter, IMultiValueSubFilter
    {
        private bool _allowsMultiSelection;

        public MultiValueSubFilter(int id)
            : base(id)
        {
        }

        public string SeparatorString
        {
            get { return EnumMappingProvider.SeparatorString; }
        }

        public bool AllowsMultiSelection
        {
            get { return _allowsMultiSelection; }
            set { Set(ref _allowsMultiSelection, value); }
        }

        IEnumerable<string> IMultiValueSubFilter.Values
        {
            get { return StringValues; }
        }

        IEnumerable<string> IMultiValueSubFilter.Options
        {
            get { return StringOptions; }
        }

        protected abstract IEnumerable<string> StringValues { get; }

        protected abstract IEnumerable<string> StringOptions { get; }

        protected override void CopyFrom(GridSubFilter sf)
        {
            var value = (MultiValueSubFilter) sf;

            base.CopyFrom(value);

            AllowsMultiSelection = value.AllowsMultiSelection;
        }
    }

    [Serializable]
    public sealed class MultiValueSubFilter<T> : MultiValueSubFilter
    {
        /// <summary>
        /// Shared by all instances of the same closed type; used only for the per-item strings in
        /// StringValues and StringOptions.
        /// </summary>
        private static readonly DefaultConverter _defaultConverter = new DefaultConverter();

        private ObservableCollection<T> _options;
        private ObservableCollection<T> _values;

        static MultiValueSubFilter()
        {
            // Runs once per closed type on first use; a rejected T, such as decimal, DateTime or
            // an enum, makes every use of that type fail with a TypeInitializationException.
            if (typeof(T).IsPrimitive || typeof(T) == typeof(string))
                return;

            if (typeof(T).IsEnum)
            {
                throw new ArgumentException(string.Format(
                    "This class should not be used for enum values.  Please use the {0} class instead.",
                    typeof(ComboEnumProperty).Name));
            }

            throw new ArgumentException("Only primitive and string types can be used as parameters to this generic class.");
        }

        public MultiValueSubFilter(int id)
            : base(id)
        {
        }

        public T Value
        {
            get { return _values.FirstOrDefault(); }
            set
            {
                // The list is replaced only when it is not already exactly [value]: with Values
                // [3], setting 3 does nothing, and with [3, 4] it becomes [3].
                if (_values.Count != 1 || !Equals(_values[0], value))
                    Values = new ObservableCollection<T>(new[] {value});
            }
        }

        public ObservableCollection<T> Values
        {
            get { return _values; }
            set
            {
                // Value is derived from Values, so a list change is also announced as a change to
                // Value.
                if (SetObject(ref _values, value ?? new ObservableCollection<T>()))
                    OnPropertyChanged("Value");
            }
        }

        public ObservableCollection<T> Options
        {
            get { return _options; }
            set { SetObject(ref _options, value ?? new ObservableCollection<T>()); }
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        protected override string StringValue
        {
            // Joins items with Convert.ChangeType, whereas StringValues formats each item through
            // the default converter.
            get { return ConvertToString(Values); }
            set { Values = ConvertToCollection(value); }
        }

        protected override IEnumerable<string> StringValues
        {
            get
            {
                return _values.Select(
                    v => (string) _defaultConverter.Convert(v, typeof(string), null, CultureInfo.CurrentUICulture));
            }
        }

        protected override IEnumerable<string> StringOptions
        {
            get
            {
                return _options.Select(
                    v => (string) _defaultConverter.Convert(v, typeof(string), null, CultureInfo.CurrentUICulture));
            }
        }

        protected override void CopyFrom(GridSubFilter sf)
        {
            var value = (MultiValueSubFilter<T>) sf;

            base.CopyFrom(value);

            // New collections are built from the source's items, so later edits to either filter's
            // lists do not reach the other.
            Values = new ObservableCollection<T>(value.Values);
            Options = new ObservableCollection<T>(value.Options);
        }

        private string ConvertToString(ObservableCollection<T> list)
        {
            return string.Join(SeparatorString, list
                .Select(item => (string) Convert.ChangeType(item, typeof(string), CultureInfo.CurrentUICulture)));
        }

        private ObservableCollection<T> ConvertToCollection(string s)
        {
            // Example for int: the text 1, separator, space 2, separator splits into "1", " 2" and
            // an empty piece. The empty piece is dropped and " 2" is trimmed, giving [1, 2]. A
            // null string throws at Split, and an item that cannot convert to T throws from
            // ChangeType.
            return new ObservableCollection<T>(
                s.Split(new[] {SeparatorString}, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => (T) Convert.ChangeType(v.Trim(), typeof(T), CultureInfo.CurrentUICulture)));
        }

        protected override void Init()
        {
            base.Init();

            Options = null;
            Values = null;
        }
    }
}
