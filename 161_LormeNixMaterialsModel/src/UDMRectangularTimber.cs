/*
 * User-defined dimensional lumber, reported as MaterialType.DimensionalLumberUDM and built on
 * UDMRectangular. Actual sizes, condition, grade, size, treatment, mass per length, maximum length
 * and rotation go to the base. Design sizes, design usage, nominal sizes and the species
 * abbreviation are kept here, and SameRectangularMaterial adds those six values to the base
 * comparison.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public sealed class UDMRectangularTimber : UDMRectangular
    {
        public override MaterialType MaterialType => MaterialType.DimensionalLumberUDM;

        private readonly float _designDepth;
        private readonly DesignUsageTypes _designUsage;
        private readonly float _designWidth;
        private readonly float _nominalDepth;
        private readonly float _nominalWidth;
        private readonly string _speciesAbbr;

        public float DesignDepth => _designDepth;
        public DesignUsageTypes DesignUsage => _designUsage;
        public float DesignWidth => _designWidth;
        public float NominalDepth => _nominalDepth;
        public float NominalWidth => _nominalWidth;
        public string SpeciesAbbr => _speciesAbbr;

        /// <summary>
        /// Unlike the EWP and ND variants, this constructor takes actualDepth and actualWidth under
        /// those names. The caller chooses canBeRotated, whereas the catalog Timber class always
        /// sets it true. speciesAbbr is stored as passed, so it may stay null.
        /// </summary>
        public UDMRectangularTimber(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float actualDepth
            , float actualWidth
            , string condition
            , float designDepth
            , DesignUsageTypes designUsage
            , float designWidth
            , string grade
            , float nominalDepth
            , float nominalWidth
            , string size
            , string speciesAbbr
            , string treatment
            , float massPerLength
            , float maxLength
            , bool canBeRotated
            ) : base(key, name, description, applicationGroup, isObsolete, actualDepth, actualWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            _designDepth = designDepth;
            _designUsage = designUsage;
            _designWidth = designWidth;
            _nominalDepth = nominalDepth;
            _nominalWidth = nominalWidth;
            _speciesAbbr = speciesAbbr;
        }

        /// <summary>
        /// All six extra fields must match exactly: sizes by float value, design usage by enum
        /// value, and speciesAbbr by ordinal, case-sensitive comparison.
        /// </summary>
        protected override bool SameRectangularMaterial(UDMRectangular item)
        {
            var udm = (UDMRectangularTimber)item;
            return _designDepth == udm._designDepth
                && _designUsage == udm._designUsage
                && _designWidth == udm._designWidth
                && _nominalDepth == udm._nominalDepth
                && _nominalWidth == udm._nominalWidth
                && _speciesAbbr == udm._speciesAbbr;
        }
    }
}
