/*
 * Represents a V3 framing station record: an X/Y point plus a string of index digits derived from
 * the member's Z position and thickness. GetIndexes supplies the digits at construction. When
 * another member shares the station, ShareFramingStation appends or prepends that member's digits.
 * Write emits the NPA line.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections.Abstracts;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.Geometry;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Production.Output.CDT.Sections
{
    public class CDTFramingStationV3 : CDTFramingStation
    {
        #region Constructors

        public CDTFramingStationV3() { }

        /// <summary>
        /// Z and thickness are used here only to derive Indexes; Z is also passed to the base.
        /// </summary>
        public CDTFramingStationV3(CDTValue xBegin, CDTValue yBegin, CDTValue zBegin, CDTValue memberThickness, bool isFlat, long memberId)
            : base(xBegin, yBegin, zBegin, memberId)
        {
            Indexes = GetIndexes(zBegin, memberThickness, isFlat);
        }

        /// <summary>
        /// Used when the index string is already known; Z is fixed at CDTValue.ZERO.
        /// </summary>
        public CDTFramingStationV3(CDTValue xBegin, CDTValue yBegin, string indexes, long memberId) : 
            base(xBegin, yBegin, CDTValue.ZERO, memberId)
        {
            Indexes = indexes;
        }

        #endregion

        #region Properties
        private const string MARKER = "NPA";

        private const string INDEXES_1 = "1";
        private const string INDEXES_2 = "2";
        private const string INDEXES_3 = "3";
        private const string INDEXES_12 = "12";
        private const string INDEXES_23 = "23";
        private const string INDEXES_13 = "13";
        private const string INDEXES_123 = "123";
        private const string INDEXES_234 = "234";
        private const string INDEXES_1234 = "1234";

        /// <summary>
        /// Thickness thresholds, compared against raw Value rather than ConvertedValue, within
        /// Tolerance.Distance.
        /// </summary>
        private const double MIN_INDEXES_12 = 2.0;
        private const double MAX_INDEXES_12 = 5.0;
        private const double MAX_INDEXES_123 = 7.0;
        private const double MAX_INDEXES_1234 = 12.0;

        private string _indexes;
        public string Indexes
        {
            get { return _indexes; }
            set { _indexes = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Flat members: Z at zero gives 1, Z above zero with its top under the upper threshold
        /// gives 2, and anything else, including negative Z, gives 3. Standing members: thickness
        /// bands up to 2, 5 and 7 and beyond select 1, 12, 123 or 1234 at Z zero, and 2, 23, 234 or
        /// 1234 above zero. A standing member with negative Z leaves the string empty.
        /// </summary>
        private string GetIndexes(CDTValue zBeginValue, CDTValue memberThicknessValue, bool isFlat)
        {
            string indexes = string.Empty;

            if (isFlat)
            {
                // A flat member's thickness matters only when Z is above zero, where Z plus
                // thickness must stay under the upper threshold.
                if (NumericComparisonHelper.IsEqual(zBeginValue.Value, 0.0, Tolerance.Distance))
                {
                    indexes = INDEXES_1;
                }
                else if (NumericComparisonHelper.IsGreaterThan(zBeginValue.Value, 0.0, Tolerance.Distance) &&
                         NumericComparisonHelper.IsLessThan(zBeginValue.Value + memberThicknessValue.Value, MAX_INDEXES_12, Tolerance.Distance))
                {
                    indexes = INDEXES_2;
                }
                else
                {
                    indexes = INDEXES_3;
                }
            }
            else
            {
                if (NumericComparisonHelper.IsEqual(zBeginValue.Value, 0.0, Tolerance.Distance))
                {
                    // Example: Z 0 with thickness 3.5 is above 2 but within 5, so the result is
                    // 12.
                    if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MIN_INDEXES_12, Tolerance.Distance))
                    {
                        indexes = INDEXES_1;
                    }
                    else if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MAX_INDEXES_12, Tolerance.Distance))
                    {
                        indexes = INDEXES_12;
                    }
                    else if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MAX_INDEXES_123, Tolerance.Distance))
                    {
                        indexes = INDEXES_123;
                    }
                    else
                    {
                        indexes = INDEXES_1234;
                    }
                }
                else if (NumericComparisonHelper.IsGreaterThan(zBeginValue.Value, 0.0, Tolerance.Distance))
                {
                    // Example: Z 1.5 with thickness 3.5 falls in the second band and gives 23.
                    if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MIN_INDEXES_12, Tolerance.Distance))
                    {
                        indexes = INDEXES_2;
                    }
                    else if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MAX_INDEXES_12, Tolerance.Distance))
                    {
                        indexes = INDEXES_23;
                    }
                    else if (NumericComparisonHelper.IsLessThanOrEqual(memberThicknessValue.Value, MAX_INDEXES_123, Tolerance.Distance))
                    {
                        indexes = INDEXES_234;
                    }
                    else
                    {
                        indexes = INDEXES_1234;
                    }
                }
            }

            return indexes;
        }

        /// <summary>
        /// The thickness passed on is the member's Z span, endZ minus beginZ.
        /// </summary>
        public void ShareFramingStation(CDTWoodMember member, CDTValue beginZ, CDTValue endZ)
        {
            string currentIndexes = GetIndexes(beginZ, endZ - beginZ, member.IsFlat);
            // Merging happens only when both the stored and the new strings are non-empty;
            // otherwise Indexes is left unchanged.
            if (string.IsNullOrEmpty(Indexes) == false && string.IsNullOrEmpty(currentIndexes) == false)
            {
                // The order depends on comparing this station's X with the member's MaxZ: at or
                // above it the new digits go first, so stored 1 and new 23 become 231, otherwise
                // 123; digits are joined as they are, without removing repeats.
                if(NumericComparisonHelper.IsGreaterThanOrEqual(XBegin.Value, member.MaxZ, Tolerance.Distance))
                {
                    Indexes = currentIndexes + Indexes;
                }
                else
                {
                    Indexes = Indexes + currentIndexes;
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public override void Write(CDTWriter writer)
        {
            writer.Write(MARKER + ":");
            // Converted X and Y and the index string are each right-aligned in twelve characters.
            writer.Write(string.Format("{0,12}:", this.XBegin.ConvertedValue));
            writer.Write(string.Format("{0,12}:", this.YBegin.ConvertedValue));
            writer.Write(string.Format("{0,12};", this.Indexes));
            writer.WriteLine("");
        }

        #endregion
    }
}
