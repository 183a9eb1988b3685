using System;
using LormeNix.Foundation.Utilities.Comparers;

namespace Daldaren.Shared
{
    /// <summary>
    /// A text of the search-and-view grid that sorts as its numbers and words read ("W2" before
    /// "W10"; IntelligentStringComparer) and shows (and filters by) the text itself. It stands
    /// wherever a string does (the model data rows take labels, codes and "-" for no value).
    /// Written from its callers (parts 020, 204 and 323's model data rows).
    /// </summary>
    [Serializable]
    public sealed class IntelligentString : IComparable, IComparable<IntelligentString>, IEquatable<IntelligentString>
    {
        private readonly string text;

        public IntelligentString(string text)
        {
            this.text = text ?? string.Empty;
        }

        public static implicit operator IntelligentString(string text)
        {
            return text == null ? null : new IntelligentString(text);
        }

        public static implicit operator string(IntelligentString value)
        {
            return value == null ? null : value.text;
        }

        public int CompareTo(IntelligentString other)
        {
            return other == null ? 1 : IntelligentStringComparer.Compare(text, other.text, StringComparison.CurrentCultureIgnoreCase);
        }

        public int CompareTo(object obj)
        {
            if (obj is IntelligentString)
            {
                return CompareTo((IntelligentString)obj);
            }
            return obj is string ? CompareTo(new IntelligentString((string)obj)) : 1;
        }

        public bool Equals(IntelligentString other)
        {
            return other != null && string.Equals(text, other.text, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IntelligentString);
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }

        public static bool operator ==(IntelligentString a, IntelligentString b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(IntelligentString a, IntelligentString b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
