/*
 * Adds a series string to the shared I-shape data and reports MaterialType.IShapeEWPUDM. Two such
 * shapes match only if the base fields agree and the series strings are equal.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMIShapeEWP : UDMIShape
    {
        public override MaterialType MaterialType => MaterialType.IShapeEWPUDM;

        private readonly string _series;
        public string Series => _series;

        /// <summary>
        /// series sits between manufactureWidth and treatment in the parameter list, but it is kept
        /// here and not forwarded to UDMIShape.
        /// </summary>
        public UDMIShapeEWP(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float flangeDepth
            , string grade
            , float manufactureDepth
            , float manufactureWidth
            , string series
            , string treatment
            , float webThickness
            , float massPerLength
            , float maxLength
            ) : base(key, name, description, applicationGroup, isObsolete, flangeDepth, grade, manufactureDepth, manufactureWidth, treatment, webThickness, massPerLength, maxLength)
        {
            _series = series;
        }

        /// <summary>
        /// Uses ordinal string comparison, so a null series equals only another null series, not an
        /// empty one.
        /// </summary>
        protected override bool SameIShape(UDMIShape item)
        {
            var udm = (UDMIShapeEWP)item;
            return _series == udm._series;
        }
    }
}
