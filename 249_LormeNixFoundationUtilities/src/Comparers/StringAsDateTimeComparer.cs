/*
 * Orders values so that those readable as dates compare by date, and those not readable fall back
 * to plain string order. A parsed date always ranks above an unparsed value. The object overload
 * puts null first, compares boxed DateTime values directly, and sends everything else through the
 * string overload by way of ToString.
 */
namespace LormeNix.Foundation.Utilities.Comparers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This class is an <see cref="IComparer{T}"/> implementation for <see cref="string"/> and <see cref="Nullable{T}"/>
    /// where T is <see cref="DateTime"/>. The values will be compared as dates.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Abstract base class with more than one in a file")]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Important for APIs")]
    public class StringAsDateTimeComparer : IComparer<string>, IComparer<DateTime>, IComparer
    {
        /// <inheritdoc/>
        public int Compare(string x, string y)
        {
            DateTime xDate, yDate;

            if (DateTime.TryParse(x, out xDate))
            {
                // x parsed but y did not, so the date ranks higher and returns 1.
                return DateTime.TryParse(y, out yDate) ? Compare(xDate, yDate) : 1;
            }

            if (DateTime.TryParse(y, out yDate))
            {
                return -1;
            }

            return string.Compare(x, y);
        }

        /// <inheritdoc/>
        public int Compare(DateTime x, DateTime y)
        {
            return DateTime.Compare(x, y);
        }

        /// <inheritdoc/>
        int IComparer.Compare(object x, object y)
        {
            // reference OR both null
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // A boxed DateTime unboxes here; any other type gives null.
            var xDate = x as Nullable<DateTime>;
            var yDate = y as Nullable<DateTime>;

            if (xDate != null)
            {
                return yDate != null ? Compare(xDate.Value, yDate.Value) : 1;
            }

            if (yDate != null)
            {
                return -1;
            }
            
            // Neither is a DateTime, yet their text may still parse as dates in the string
            // overload.
            return Compare(x.ToString(), y.ToString());
        }
    }
}
