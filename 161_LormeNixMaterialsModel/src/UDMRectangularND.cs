/*
 * A rectangular user-defined material that adds nominal depth and width to the base data and
 * reports MaterialType.RectangularUDM.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public sealed class UDMRectangularND : UDMRectangular
    {
        public override MaterialType MaterialType => MaterialType.RectangularUDM;

        private readonly float _nominalDepth;
        private readonly float _nominalWidth;

        public float NominalDepth => _nominalDepth;
        public float NominalWidth => _nominalWidth;

        /// <summary>
        /// As in the EWP variant, manufactureDepth and manufactureWidth become the base's
        /// ActualDepth and ActualWidth. The nominal sizes are stored alongside and are not derived
        /// from them, so nominal 4 with manufactured 3.5 is kept exactly that way.
        /// </summary>
        public UDMRectangularND(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , string condition
            , string grade
            , float manufactureDepth
            , float manufactureWidth
            , float nominalDepth
            , float nominalWidth
            , string size
            , string treatment
            , float massPerLength
            , float maxLength
            , bool canBeRotated
            ) : base(key, name, description, applicationGroup, isObsolete, manufactureDepth, manufactureWidth, condition, grade, massPerLength, size, treatment, maxLength, canBeRotated)
        {
            _nominalDepth = nominalDepth;
            _nominalWidth = nominalWidth;
        }

        /// <summary>
        /// Called only after the base fields match, it adds an exact float check on the two nominal
        /// sizes. The cast throws for other rectangular variants.
        /// </summary>
        protected override bool SameRectangularMaterial(UDMRectangular item)
        {
            var udm = (UDMRectangularND)item;
            return _nominalDepth == udm._nominalDepth
                && _nominalWidth == udm._nominalWidth;
        }
    }
}
