/*
 * Abstract base for user-defined I-shaped sections. It holds the flange, manufactured depth and
 * width, web, grade, treatment, mass-per-length and maximum-length data shared by its subclasses.
 * SameShapeProperties works in two stages: the shared fields are compared here and, only if they
 * all match, the subclass's SameIShape decides the rest.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public abstract class UDMIShape : UserDefinedMaterial
    {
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
        /// The constructor copies every argument unchanged, with no null substitution for
        /// description, grade or treatment.
        /// </summary>
        public UDMIShape(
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
        /// The &amp;&amp; chain short-circuits, so SameIShape is called only after each earlier
        /// comparison succeeds, and a subclass can assume the common data already matches. The cast
        /// to UDMIShape throws for items outside this hierarchy.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var iShape = (UDMIShape)item;
            return _flangeDepth == iShape._flangeDepth
                && _grade == iShape._grade
                && _manufactureDepth == iShape._manufactureDepth
                && _manufactureWidth == iShape._manufactureWidth
                && _treatment == iShape._treatment
                && _webThickness == iShape._webThickness
                && _massPerLength == iShape._massPerLength
                && SameIShape(iShape);
        }

        /// <summary>
        /// Subclass hook for the fields each I-shape variant adds. It receives the item already
        /// typed as UDMIShape, and each override casts it further itself.
        /// </summary>
        protected abstract bool SameIShape(UDMIShape item);
    }
}
