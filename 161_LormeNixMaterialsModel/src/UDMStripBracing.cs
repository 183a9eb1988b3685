/*
 * Holds a user-defined strip (MaterialType.StripUDM) described by grade, thickness, mass per
 * length and width, with no length field, and compares two strips through SameShapeProperties.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMStripBracing : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.StripUDM;

        private readonly string _grade;
        private readonly float _thickness;
        private readonly float _massPerLength;
        private readonly float _width;

        public string Grade => _grade;
        public float Thickness => _thickness;
        public float MassPerLength => _massPerLength;
        public float Width => _width;

        /// <summary>
        /// description goes to the base unchanged here, with no null substitution, and no argument
        /// is checked.
        /// </summary>
        public UDMStripBracing(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , string grade
            , float thickness
            , float massPerLength
            , float width
            ) : base(key, name, description, applicationGroup, isObsolete)
        {
            _grade = grade;
            _thickness = thickness;
            _massPerLength = massPerLength;
            _width = width;
        }

        /// <summary>
        /// All four fields must be exactly equal, and the direct cast throws for any item that is
        /// not a UDMStripBracing.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMStripBracing)item;
            return _grade == udm._grade
                && _thickness == udm._thickness
                && _massPerLength == udm._massPerLength
                && _width == udm._width;
        }
    }
}
