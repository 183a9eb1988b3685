/*
 * Caches parsed format-string descriptions, each paired with a regex built from it, keyed by
 * format string and shared across all instances for a given T. Callers receive a clone of the
 * cached description.
 */
namespace LormeNix.Foundation.Units.UnitFormatters
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public abstract class UnitFormatterBase<T> : IUnitFormatProvider
        where T : IFormatStringInfo, new()
    {
        /// <summary>
        /// Being static, there is one cache per closed T, and entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Tuple<T, Regex>> _formatInfoCache = new ConcurrentDictionary<string, Tuple<T, Regex>>();

        public abstract bool TryParse(string valueString, MeasurementType measurementType, string formatString, out object value, out Enum measurementUnit);

        public abstract string Format(string format, object arg, IFormatProvider formatProvider);

        public abstract string ApplyHint(string formatString, IUnitFormatHint formatHint);

        public abstract void ExtractHint(string formatString, IUnitFormatHint formatHint);

        public virtual IEqualityComparer<string> FormatStringEqualityComparer => StringComparer.InvariantCulture;

        /// <summary>
        /// Returns this instance only when an ICustomFormatter is requested, which lets
        /// string.Format route formatting through Format.
        /// </summary>
        public object GetFormat(Type formatType)
        {
            if (!typeof(ICustomFormatter).IsAssignableFrom(formatType))
            {
                return null;
            }

            return this;
        }

        protected T GetFormatStringInfo(string formatString, out Regex regex)
        {
            if (!_formatInfoCache.TryGetValue(formatString, out var tuple))
            {
                var formattingInfo = new T();
                formattingInfo.Initialize(formatString);
                // GetOrAdd keeps the first entry stored, so concurrent callers on a new format
                // string end up sharing one description and regex even if several were built.
                tuple = _formatInfoCache.GetOrAdd(formatString, new Tuple<T, Regex>(formattingInfo, new Regex(formattingInfo.GetRegexString(), RegexOptions.CultureInvariant)));
            }

            regex = tuple.Item2;
            // Callers get the result of Clone() on the cached description rather than the cached
            // instance itself.
            return (T)tuple.Item1.Clone();
        }
    }
}
