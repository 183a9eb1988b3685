/*
 * Adds design usage and series to the rectangular base and reports MaterialType.RectangularEWPUDM.
 * Its SameRectangularMaterial completes the base comparison with those two values.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public sealed class UDMRectangularEWP : UDMRectangular
    {
        public override MaterialType MaterialType => MaterialType.RectangularEWPUDM;

        private readonly DesignUsageTypes _designUsage;
        private readonly string _series;

        public DesignUsageTypes DesignUsage => _designUsage;
        public string Series => _series;

        /// <summary>
        /// manufactureDepth and manufactureWidth fill the base's actualDepth and actualWidth slots,
        /// so ActualDepth and ActualWidth return them. The base replaces null condition, grade,
        /// size and treatment with empty strings, but series is kept as passed.
        /// </summary>
        public UDMRectangularEWP(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , string condition
            , DesignUsageTypes designUsage
            , string grade
            , float manufactureDepth
            , float manufactureWidth
            , string series
            , string size
            , string treatment
            , float massPerLength
            , float maxLength
            , bool canBeRotated
            ) : base(key, name, description, applicationGroup, isObsolete, manufactureDepth, manufactureWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            _designUsage = designUsage;
            _series = series;
        }

        /// <summary>
        /// Enum values compare by value. series compares ordinally, so null and "" differ here,
        /// even though the base text fields would treat them as equal.
        /// </summary>
        protected override bool SameRectangularMaterial(UDMRectangular item)
        {
            var udm = (UDMRectangularEWP)item;
            return _designUsage == udm._designUsage
                && _series == udm._series;
        }
    }
}
