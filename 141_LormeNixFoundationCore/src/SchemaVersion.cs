/*
 * Represents a six-part schema version (release index, major, minor, build, service pack,
 * revision), parsed from either a legacy decimal number or six dotted integers. Comparison treats
 * the release index separately from the other five parts and returns null when the two disagree in
 * direction. Equality, hashing and ToString all work on the same component array that ToComponents
 * builds.
 */
using System;
using System.Globalization;
using System.Linq;

namespace LormeNix.Foundation.Core
{
    public sealed class SchemaVersion : IEquatable<SchemaVersion>
    {
        private const int _numComponents = 6; // { ReleaseIndex, Major(version), Minor(update level), Build(revision), ServicePack(RTM/beta/etc), Revision(hotfix) }
        /// <summary>
        /// All components are zero, so ToString gives "0.0.0.0.0.0".
        /// </summary>
        private static readonly SchemaVersion _empty = new SchemaVersion();

        private readonly int _releaseIndex;
        private readonly int _major;
        private readonly int _minor;
        private readonly int _build;
        private readonly int _servicePack;
        private readonly int _revision;

        private SchemaVersion() { }
        public SchemaVersion(string version)
        {
            // Either a legacy float with at most one dot, or 6 dot-separated components (including a leading index differentiating two products using the same schema)
            bool success = version != null;
            if (success)
            {
                int dotCount = version.Count(c => c == '.');
                if (dotCount <= 1)
                {
                    // AllowDecimalPoint permits no sign, whitespace or thousands separator, so
                    // "-1.5" and " 1.5" fail and throw below. The release index stays 0 for this
                    // form.
                    success = float.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var floatValue);
                    if (success)
                    {
                        // Round to 4 decimal places, then split "abc.dnnn" into major a, minor b, build c, service pack d and revision nnn
                        int temp = (int)Math.Round(floatValue * 10000, 0);
                        _major = (temp / (1000 * 1000));
                        temp -= _major * 1000 * 1000;
                        _minor = (temp / (100 * 1000));
                        temp -= _minor * 100 * 1000;
                        _build = (temp / (10 * 1000));
                        temp -= (_build * 10 * 1000);
                        _servicePack = (temp / 1000);
                        temp -= (_servicePack * 1000);
                        _revision = temp;
                    }
                }
                else if (dotCount == 5)
                {
                    var strSplitArray = version.Split('.');
                    var parsedValues = new int[_numComponents];
                    for (int iLoop = 0; iLoop < _numComponents; iLoop++)
                    {
                        // NumberStyles.None allows digits only, so empty parts, signs or spaces
                        // fail. For example, "2.10.0.1.0.5" yields release index 2, major 10,
                        // build 1 and revision 5.
                        if (!(int.TryParse(strSplitArray[iLoop], NumberStyles.None, CultureInfo.InvariantCulture, out parsedValues[iLoop]) && IsValidComponent(parsedValues[iLoop])))
                        {
                            success = false;
                            break;
                        }
                    }
                    if (success)
                    {
                        _releaseIndex = parsedValues[0];
                        _major = parsedValues[1];
                        _minor = parsedValues[2];
                        _build = parsedValues[3];
                        _servicePack = parsedValues[4];
                        _revision = parsedValues[5];
                    }
                }
                else
                {
                    success = false;
                }
            }
            if (!success)
            {
                // This is also thrown for null and for any dot count other than 0, 1 or 5, such as
                // "1.2.3".
                throw new ArgumentException("Must contain " + _numComponents + " non-negative integers separated by periods, or legacy abc.dnnn floating-point representation", "version");
            }
        }
        public SchemaVersion(int releaseIndex, int major, int minor, int build, int servicePack, int revision)
        {
            // These values are stored without the non-negative check that the string constructor
            // applies.
            _releaseIndex = releaseIndex;
            _major = major;
            _minor = minor;
            _build = build;
            _servicePack = servicePack;
            _revision = revision;
        }

        public static SchemaVersion Empty { get { return _empty; } }

        public System.Nullable<int> CompareTo(SchemaVersion other, bool includeRevision = true, bool includeReleaseIndex = true)
        {
            // A null other counts as smaller, so Equals(null) is false.
            if (other == null) { return 1; }
            var left = ToComponents();
            var right = other.ToComponents();
            int releaseIndexCompareResult = includeReleaseIndex ? Math.Sign(_releaseIndex.CompareTo(other._releaseIndex)) : 0;

            int numPotentialVersionValuesToCompare = includeRevision ? _numComponents : (_numComponents - 1);
            // The loop starts at index 1 because the release index was compared above. Without
            // includeRevision, the last component is skipped.
            for (int iLoop = 1; iLoop < numPotentialVersionValuesToCompare; iLoop++)
            {
                var comparisonResult = left[iLoop].CompareTo(right[iLoop]);
                if (comparisonResult != 0)
                {
                    // For example, 1.2.0.0.0.0 against 2.1.0.0.0.0 gives -1 for the release index
                    // but +1 for major, so null is returned.
                    if (releaseIndexCompareResult != 0 && releaseIndexCompareResult != Math.Sign(comparisonResult))
                    {
                        return default(System.Nullable<int>);
                    }
                    else
                    {
                        return new System.Nullable<int>(comparisonResult);
                    }
                }
            }
            // When all compared parts are equal, the release index decides, or the result is 0
            // when it is excluded or equal.
            return new System.Nullable<int>(releaseIndexCompareResult);
        }
        public bool Equals(SchemaVersion other) { return CompareTo(other) == 0; }
        public static int? Compare(SchemaVersion v1, SchemaVersion v2, bool includeRevision = true, bool includeReleaseIndex = true)
        {
            // Two nulls are equal, and a null first argument is smaller. A null second argument
            // gets 1 from CompareTo.
            if ((v1 == null) && (v2 == null)) { return 0; }
            if (v1 == null) { return -1; }
            return v1.CompareTo(v2, includeRevision, includeReleaseIndex);
        }

        public override bool Equals(object obj)
        {
            var asSchemaVersion = obj as SchemaVersion;
            if (obj != null && asSchemaVersion == null)
            {
                // A non-null object of another type throws instead of returning false; a null
                // argument yields false.
                throw new ArgumentException("Must pass a SchemaVersion object", "obj");
            }
            return Equals(asSchemaVersion);
        }
        public override int GetHashCode()
        {
            var components = ToComponents();
            int hash = 0;
            // Hashes all six components, matching Equals, which requires every component,
            // including the release index, to be equal.
            foreach (int component in components)
            {
                // DJB-style hash
                hash = ((hash << 5) + hash) ^ component;
            }

            return hash;
        }

        public override string ToString() { return ToString(true); }
        public string ToString(bool includeReleaseIndex)
        {
            // For example, legacy "123.4567" prints "0.1.2.3.4.567", or "1.2.3.4.567" without the
            // release index. The six-part form parses back to the same value.
            return string.Join(".", ToComponents(includeReleaseIndex).Select(item => item.ToString(CultureInfo.InvariantCulture)));
        }
        public int ReleaseIndex { get { return _releaseIndex; } }
        public int Major { get { return _major; } }
        public int Minor { get { return _minor; } }
        public int Build { get { return _build; } }
        public int ServicePack { get { return _servicePack; } }
        public int Revision { get { return _revision; } }

        private bool IsValidComponent(int value) { return value >= 0; }
        private int[] ToComponents(bool includeReleaseIndex = true)
        {
            var components = new[] { _releaseIndex, _major, _minor, _build, _servicePack, _revision };
            var returnValue = components;
            if (!includeReleaseIndex)
            {
                var numComponentsLessReleaseIndex = components.Length - 1;
                returnValue = new int[numComponentsLessReleaseIndex];
                // Drops element 0 by copying the last five components into a new array.
                Array.Copy(components, 1, returnValue, 0, numComponentsLessReleaseIndex);
            }
            return returnValue;
        }
    }
}
