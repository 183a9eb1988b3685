/*
 * Filters that hold one value. The abstract base keeps a validation message with IsValid derived
 * from it. Through ISingleValueSubFilter it lets callers read and write the value as text, and
 * writing that text also activates the filter. The generic class stores a typed value, limits T to
 * primitives and string, and converts to and from text with a shared DefaultConverter under the
 * current UI culture.
 */
using System;
using System.Globalization;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public abstract class SingleValueSubFilter : GridSubFilter, ISingleValueSubFilter
    {
        private string _validationError;

        public SingleValueSubFilter(int id)
            : base(id)
        {
        }

        public bool IsValid
        {
            get { return string.IsNullOrEmpty(_validationError); }
        }

        public string ValidationError
        {
            get { return _validationError; }
            // Null is stored as empty; IsValid is computed on read, and this setter announces only
            // ValidationError itself.
            set { Set(ref _validationError, value ?? string.Empty); }
        }

        string ISingleValueSubFilter.Value
        {
            get { return StringValue; }
            set
            {
                // The text is converted first, so if conversion throws, the filter is not marked
                // active.
                StringValue = value;
                IsActive = true;
            }
        }

        public abstract Type ValueType { get; }

        protected abstract string StringValue { get; set; }

        protected override void CopyFrom(GridSubFilter sf)
        {
            var value = (SingleValueSubFilter) sf;

            base.CopyFrom(value);

            ValidationError = value.ValidationError;
        }

        protected override void Init()
        {
            base.Init();

            ValidationError = null;
        }
    }

    [Serializable]
    public sealed class SingleValueSubFilter<T> : SingleValueSubFilter
    {
        #region Fields

        private static readonly DefaultConverter _converter = new DefaultConverter();
        private T _value;

        #endregion

        #region Constructors

        static SingleValueSubFilter()
        {
            // Checked once per closed type; a rejected T, such as decimal, DateTime or an enum
            // (none of which are primitive), makes every use of that type fail with a
            // TypeInitializationException.
            if (typeof(T).IsPrimitive || typeof(T) == typeof(string))
                return;

            throw new ArgumentException("Only primitive and string types can be used as parameters to this generic class.");
        }

        public SingleValueSubFilter(int id)
            : base(id)
        {
        }
        #endregion


        #region Properties

        public T Value
        {
            get { return _value; }
            set { Set(ref _value, value); }
        }

        public override Type ValueType
        {
            get { return typeof(T); }
        }

        protected override string StringValue
        {
            get { return (string) _converter.Convert(Value, typeof(string), null, CultureInfo.CurrentUICulture); }
            set { Value = (T) _converter.ConvertBack(value, ValueType, null, CultureInfo.CurrentUICulture); }
        }
        #endregion

        protected override void CopyFrom(GridSubFilter sf)
        {
            var value = (SingleValueSubFilter<T>) sf;

            base.CopyFrom(value);

            Value = value.Value;
        }
    }
}
