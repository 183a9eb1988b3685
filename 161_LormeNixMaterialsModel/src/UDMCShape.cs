/*
 * Represents a user-defined C-shaped section, reported as MaterialType.CShapeUDM. It stores flange
 * depth, manufactured depth and width, web thickness, grade, treatment, mass per length and
 * maximum length read-only. It plugs into UserDefinedMaterial through SameShapeProperties, which
 * decides whether another item of this type carries identical shape data.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMCShape : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.CShapeUDM;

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
        /// Every argument is stored as given. description is forwarded without null substitution,
        /// and grade and treatment may stay null.
        /// </summary>
        public UDMCShape(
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
        /// Casts item straight to UDMCShape, so the caller must already know both items share this
        /// type. Any other type raises InvalidCastException rather than returning false.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMCShape)item;
            // Every stored field takes part, compared with exact ==. Floats must be equal in
            // value, so 1.5 and 1.5000001 differ and NaN never matches. Strings compare ordinally
            // and case-sensitively, so grade "SS" and "ss" count as different, while two null
            // strings compare equal.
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
