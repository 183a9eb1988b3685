/*
 * Represents a user-defined T-shaped section (MaterialType.TShapeUDM) with the same eight
 * read-only values as the C-shape: flange depth, grade, manufactured depth and width, treatment,
 * web thickness, mass per length and maximum length. It derives directly from UserDefinedMaterial
 * rather than sharing a base with UDMCShape, so each class keeps its own copy of the fields and
 * comparison.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMTShape : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.TShapeUDM;

        private readonly float _flangeDepth;
        private readonly string _grade;
        private readonly float _manufactureDepth;
        private readonly float _manufactureWidth;
        private readonly string _treatment;
        private readonly float _webThickness;
        private readonly float _massPerLength;
        private readonly float _maxLength;

        public float FlangeDepth => _flangeDepth;
        public string Grade => _grade;
        public float ManufactureDepth => _manufactureDepth;
        public float ManufactureWidth => _manufactureWidth;
        public string Treatment => _treatment;
        public float WebThickness => _webThickness;
        public float MassPerLength => _massPerLength;
        public float MaxLength => _maxLength;

        /// <summary>
        /// All arguments are stored exactly as given. description, grade and treatment may remain
        /// null.
        /// </summary>
        public UDMTShape(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float flangeDepth
            , string grade
            , float manufactureDepth
            , float manufactureWidth
            , string treatment
            , float webThickness
            , float massPerLength
            , float maxLength
            ) : base(key, name, description, applicationGroup, isObsolete)
        {
            _flangeDepth = flangeDepth;
            _grade = grade;
            _manufactureDepth = manufactureDepth;
            _manufactureWidth = manufactureWidth;
            _treatment = treatment;
            _webThickness = webThickness;
            _massPerLength = massPerLength;
            _maxLength = maxLength;
        }

        /// <summary>
        /// Compares all eight fields with exact ==. Because of the hard cast, a UDMCShape with
        /// identical numbers is not accepted but raises InvalidCastException, so callers must match
        /// the concrete type first.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMTShape)item;
            return _flangeDepth == udm._flangeDepth
                && _grade == udm._grade
                && _manufactureDepth == udm._manufactureDepth
                && _manufactureWidth == udm._manufactureWidth
                && _treatment == udm._treatment
                && _webThickness == udm._webThickness
                && _massPerLength == udm._massPerLength
                && _maxLength == udm._maxLength;
        }
    }
}
