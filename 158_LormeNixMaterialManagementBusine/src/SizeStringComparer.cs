/*
 * Orders material size strings such as "2x4 SPF". Outside the Europe and PacificRim regions, each
 * string is parsed once into a cached SortData, which pulls out the first space-separated X x Y
 * token and keeps the remaining tokens. Strings are then ordered by whether their dimensions count
 * as whole, then by X, then by Y, then token by token. In Europe and PacificRim, plain
 * current-culture string order is used instead. A null reference sorts first, and on the parsed
 * path blank strings sort after all non-blank ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    public class SizeStringComparer : IComparer<string>, IComparer
    {
        /// <summary>
        /// Parsed form of one string. Its fields are filled only during construction, through the
        /// private TryParse calls, and do not change afterwards.
        /// </summary>
        protected class SortData
        {
            public SortData(string s)
            {
                // Blank or whitespace-only input is marked null and leaves Substrings null, so
                // callers must check IsNull before reading Substrings.
                if (string.IsNullOrWhiteSpace(s))
                {
                    _isNull = true;
                }
                else
                {
                    var substrings = new List<string>();
                    var dimensionsAreWhole = false;
                    // Only the first token that parses as dimensions is removed; in "2x4 3x5" the
                    // flag stops further parsing, so "3x5" stays as text. If no token parses, the
                    // last failed TryParse leaves X and Y at positive infinity.
                    foreach (var substring in s.Split(' '))
                    {
                        if (!dimensionsAreWhole && TryParse(substring))
                        {
                            dimensionsAreWhole = true;
                            continue;
                        }
                        substrings.Add(substring);
                    }
                    _subStrings = substrings.ToArray();
                }
            }

            private double _x;
            private double _y;
            private bool _dimensionsAreWhole;
            private string[] _subStrings;
            private bool _isNull;

            public bool IsNull { get { return _isNull; } }
            public bool DimensionsAreWhole { get { return _dimensionsAreWhole; } }
            public double X { get { return _x; } }
            public double Y { get { return _y; } }
            public string[] Substrings { get { return _subStrings; } }

            /// <summary>
            /// Attempt to parse X x Y dimensions from the string s.
            /// </summary>
            /// <param name="s">String containing potential dimensions.</param>
            /// <returns>Returns true if dimensions were parsed.</returns>
            private bool TryParse(string s)
            {
                var dimensionSeperator = "x";
                var seperatorIndex = s.IndexOf(dimensionSeperator, StringComparison.InvariantCultureIgnoreCase);
                // Needs an x after the first character: "2x4" or "2X4" splits into 2 and 4, while
                // "x4" fails. Both sides must parse as numbers.
                if (seperatorIndex > 0 && seperatorIndex < s.Length &&
                    TryParse(s.Substring(0, seperatorIndex), out double x, out bool xIsWhole) &&
                    TryParse(s.Substring(seperatorIndex + 1), out double y, out bool yIsWhole))
                {
                    _x = x;
                    _y = y;
                    // Whole means both sides are integers and the first is not larger than the
                    // second after rounding: "2x4" is whole, while "4x2" and "1.5x3.5" are not.
                    _dimensionsAreWhole = (xIsWhole && yIsWhole) && (Math.Round(x) <= Math.Round(y));
                    return true;
                }
                // Infinity places a string without dimensions after those with dimensions when X
                // is compared within the non-whole group.
                _x = double.PositiveInfinity;
                _y = double.PositiveInfinity;
                _dimensionsAreWhole = false;
                return false;
            }

            /// <summary>
            /// Attempt to parse a decimal or whole number from s.  Treats whole number x decimal as a decimal.
            /// </summary>
            /// <param name="s">String containing potential number.</param>
            /// <param name="value">Parsed value.</param>
            /// <param name="isWhole">Set to true if the value was parsed as a whole number (int).</param>
            /// <returns>Returns true if the number was parsed.</returns>
            private bool TryParse(string s, out double value, out bool isWhole)
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    // Integers are tried first so that "4" counts as whole. "3.5" fails integer
                    // parsing and is read as a double using the current culture, so it is not
                    // whole.
                    if (int.TryParse(s, out int integer))
                    {
                        value = integer;
                        isWhole = true;
                        return true;
                    }

                    if (double.TryParse( s, out value ))
                    {
                        isWhole = false;
                        return true;
                    }
                }
                value = 0;
                isWhole = false;
                return false;
            }
        }

        private static readonly RegionType _regionType;
        /// <summary>
        /// Cache kept per comparer instance and keyed by the exact string; it grows with each
        /// distinct string compared and is not shared between instances.
        /// </summary>
        private readonly Dictionary<string, SortData> _sortData = new Dictionary<string, SortData>();

        static SizeStringComparer()
        {
            // Read region once when caller instantiates the comparer object.
            var context = DataContextBuilder.DefaultContext;
            // A static constructor runs once for the type, so every comparer instance uses the
            // same region for the life of the process.
            _regionType = SysInfoManagerBC.GetSysInfo( context ).Region;
        }

        public int Compare(string x, string y)
        {
            // Also covers both arguments being null.
            if (ReferenceEquals(x,y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return +1;
            }

            // In these regions no size parsing happens and the cache stays empty.
            if (_regionType == RegionType.Europe || _regionType == RegionType.PacificRim)
            {
                return StringComparer.CurrentCulture.Compare( x, y );
            }

            if (!_sortData.TryGetValue(x, out SortData xData))
            {
                xData = new SortData( x );
                _sortData.Add( x, xData );
            }
            if (!_sortData.TryGetValue(y, out SortData yData))
            {
                yData = new SortData( y );
                _sortData.Add( y, yData );
            }

            // false sorts before true, so a non-blank string comes before a blank one, and two
            // blank strings compare equal.
            var comparison = xData.IsNull.CompareTo( yData.IsNull );
            if (comparison == 0)
            {
                if (xData.IsNull)
                {
                    // This is the null string case.
                    return 0;
                }
                comparison = Compare( xData, yData );
            }
            return comparison;
        }

        int IComparer.Compare( object x, object y )
        {
            if (ReferenceEquals( x, y ))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return +1;
            }

            // Non-string objects are compared through their ToString text.
            return Compare( x.ToString(), y.ToString() );
        }

        protected virtual int Compare(SortData xData, SortData yData)
        {
            var comparison = CompareSize( xData, yData );
            if (comparison == 0)
            {
                // CompareSize() failed to disambiguate order.  Iterate non-numeric portion of
                // strings and return the first difference.
                comparison = CompareSubstrings( xData, yData, 0 );
            }
            return comparison;
        }

        protected int CompareSize( SortData xData, SortData yData )
        {
            // If both strings are "standard", that is the numeric portion of both strings
            // is X x Y and both X and Y are whole numbers (in feet/inches), sort using
            // numeric value, in descending order.
            var comparison = -xData.DimensionsAreWhole.CompareTo( yData.DimensionsAreWhole );
            // The negation puts whole-dimension strings first: for "2x4" against "1.5x3.5",
            // true.CompareTo(false) is 1, which is negated to -1. Within a group, X and then Y
            // compare ascending, so "2x4" comes before "2x6". Two strings without dimensions tie
            // at infinity and fall through to the text comparison.
            if (comparison == 0)
            {
                comparison = xData.X.CompareTo( yData.X );
                if (comparison == 0)
                {
                    comparison = xData.Y.CompareTo( yData.Y );
                }
            }
            return comparison;
        }

        protected int CompareSubstrings( SortData xData, SortData yData, int offset )
        {
            // Compares from offset to the end of the longer array.
            return CompareSubstrings( xData, yData, offset, Math.Max( xData.Substrings.Length, yData.Substrings.Length ) - offset );
        }

        protected int CompareSubstrings( SortData xData, SortData yData, int offset, int numberOfSubstrings )
        {
            if (numberOfSubstrings <= 0)
            {
                return 0;
            }

            if (xData.Substrings.Length < offset)
            {
                if (yData.Substrings.Length >= offset)
                {
                    return -1;
                }

                return 0;
            }

            if (yData.Substrings.Length < offset)
            {
                return 1;
            }

            var end = offset + numberOfSubstrings;
            var minSubstringCount = Math.Min( xData.Substrings.Length, yData.Substrings.Length );
            var maxIndex = Math.Min( minSubstringCount, end);

            for ( var i = offset; i < maxIndex; i++ )
            {
                // string.CompareTo is culture-sensitive; the first differing pair decides the
                // result.
                var comparison = xData.Substrings[i].CompareTo(yData.Substrings[i]);
                if (comparison != 0)
                {
                    return comparison;
                }
            }

            // When the range reaches past the shorter array and all shared tokens match, the
            // string with fewer tokens sorts first: ["SPF"] against ["SPF","KD"] gives
            // 1.CompareTo(2), which is -1.
            if (minSubstringCount < end)
            {
                return xData.Substrings.Length.CompareTo( yData.Substrings.Length );
            }

            return 0;
        }
    }
}
