/*
 * Represents user-defined insulation (MaterialType.InsulationUDM) by coverage, length, thickness,
 * mass per area and width. All five are floats held read-only, and SameShapeProperties supplies
 * the comparison UserDefinedMaterial uses for this type.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMInsulation : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.InsulationUDM;

        private readonly float _coverage;
        private readonly float _length;
        private readonly float _thickness;
        private readonly float _massPerArea;
        private readonly float _width;

        public float Coverage => _coverage;
        public float Length => _length;
        public float Thickness => _thickness;
        public float MassPerArea => _massPerArea;
        public float Width => _width;

        /// <summary>
        /// description is turned from null into an empty string before the base call. The numeric
        /// values are stored as given, with no range checks, so zero or negative sizes are
        /// accepted.
        /// </summary>
        public UDMInsulation(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float coverage
            , float length
            , float thickness
            , float massPerArea
            , float width
            ) : base(key, name, description ?? string.Empty, applicationGroup, isObsolete)
        {
            _coverage = coverage;
            _length = length;
            _thickness = thickness;
            _massPerArea = massPerArea;
            _width = width;
        }

        /// <summary>
        /// All five measurements must be exactly equal, and the hard cast requires item to be a
        /// UDMInsulation. Values that print the same but come from different float arithmetic can
        /// still compare unequal.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMInsulation)item;
            return _coverage == udm._coverage
                && _length == udm._length
                && _thickness == udm._thickness
                && _massPerArea == udm._massPerArea
                && _width == udm._width;
        }
    }
}
