/*
 * Immutable bundle of size-conversion settings: the unit to convert to, an optional relative
 * dimension, which kinds of item to convert, and whether to use higher precision. All values are
 * fixed at construction and exposed through read-only properties.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// As a struct, default(RSizeConvertOptions) has every flag false, a null dimension and the
    /// default RSizeUnit value.
    /// </summary>
    public struct RSizeConvertOptions
    {
        private readonly RSizeUnit _targetUnit;
        /// <summary>
        /// Nullable. CreateRelativeInsertOptions leaves it null for height insertions and sets
        /// Width otherwise.
        /// </summary>
        private readonly RelativeTo? _conversionDimension;

        private readonly bool _convertRootItems;
        private readonly bool _convertDescendants;
        private readonly bool _convertExpressions;
        private readonly bool _convertStarSizes;
        private readonly bool _useHigherPrecision;

        /// <summary>
        /// Shorter form that defaults both star-size conversion and higher precision to true.
        /// </summary>
        public RSizeConvertOptions(RSizeUnit targetUnit,
            RelativeTo? conversionDimension,
            bool convertRootItems,
            bool convertDescendants,
            bool convertExpressions)
            : this(targetUnit, conversionDimension, convertRootItems, convertDescendants, convertExpressions, true, true)
        {
        }

        public RSizeConvertOptions(RSizeUnit targetUnit,
            RelativeTo? conversionDimension,
            bool convertRootItems,
            bool convertDescendants,
            bool convertExpressions,
            bool convertStarSizes,
            bool useHigherPrecision)
        {
            _targetUnit = targetUnit;
            _conversionDimension = conversionDimension;
            _convertRootItems = convertRootItems;
            _convertDescendants = convertDescendants;
            _convertExpressions = convertExpressions;
            _convertStarSizes = convertStarSizes;
            _useHigherPrecision = useHigherPrecision;
        }

        public RSizeUnit TargetUnit
        {
            get { return _targetUnit; }
        }

        public RelativeTo? ConversionDimension
        {
            get { return _conversionDimension; }
        }

        public bool ConvertRootItems
        {
            get { return _convertRootItems; }
        }

        public bool ConvertDescendants
        {
            get { return _convertDescendants; }
        }

        public bool ConvertExpressions
        {
            get { return _convertExpressions; }
        }

        public bool ConvertStarSizes
        {
            get { return _convertStarSizes; }
        }

        public bool UseHigherPrecision
        {
            get { return _useHigherPrecision; }
        }

        /// <summary>
        /// Builds options for percentage conversion of root items, descendants and expressions,
        /// with star sizes left alone and normal precision. A height insertion leaves the dimension
        /// null; any other insertion fixes it to Width.
        /// </summary>
        public static RSizeConvertOptions CreateRelativeInsertOptions(bool isRelativeHeightInsertion)
        {
            RelativeTo? relativeDimension = null;
            if (!isRelativeHeightInsertion)
            {
                relativeDimension = RelativeTo.Width;
            }
            return new RSizeConvertOptions(RSizeUnit.Percent, relativeDimension, true, true, true, false, false);
        }
    }
}
