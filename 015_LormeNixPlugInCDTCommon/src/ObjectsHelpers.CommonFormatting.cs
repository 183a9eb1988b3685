/*
 * Static fields shared by the ObjectsHelpers partial class: a fixed conversion factor, the default
 * units instance, and a distance tolerance in inches.
 */
using LormeNix.PlugIn.PanelUtils;

using Daldaren.Shared;

namespace LormeNix.PlugIn.CDTCommon 

{
    public static partial class ObjectsHelpers
    {
        #region Common Formatting
        static float conversionFactor = 83.333333333333329166666666666667F;
        private static Units units = UnitsFactory.DefaultInstance;
        /// <summary>
        /// Static initializers run in text order, so units is already set when this inch tolerance
        /// is computed once.
        /// </summary>
        private static readonly float distanceTolerance = ConvertUtils.GetInches(ObjectsHelpers.units, Units.ToleranceDistance);

        #endregion
    }
}
