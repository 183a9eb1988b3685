/*
 * Abstract base for user-defined rectangular sections. It holds actual depth and width, condition,
 * grade, mass per length, size, treatment, maximum length and a rotation flag chosen by the
 * caller. It turns null text into empty strings at construction and compares in two stages: shared
 * fields here, then the subclass hook SameRectangularMaterial.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public abstract class UDMRectangular : UserDefinedMaterial
    {
        private readonly float _actualDepth;
        private readonly float _actualWidth;
        private readonly string _condition;
        private readonly string _grade;
        private readonly float _massPerLength;
        private readonly string _size;
        private readonly string _treatment;
        private readonly float _maxLength;
        private readonly bool _canBeRotated;

        public float ActualDepth => _actualDepth;
        public float ActualWidth => _actualWidth;
        public string Condition => _condition;
        public string Grade => _grade;
        public float MassPerLength => _massPerLength;
        public string Size => _size;
        public string Treatment => _treatment;
        public float MaxLength => _maxLength;
        public bool CanBeRotated => _canBeRotated;

        public UDMRectangular(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , float actualDepth
            , float actualWidth
            , string condition
            , string grade
            , float massPerLength
            , string size
            , string treatment
            , float maxLength
            , bool canBeRotated
            ) : base(key, name, description ?? string.Empty, applicationGroup, isObsolete)
        {
            _actualDepth = actualDepth;
            _actualWidth = actualWidth;
            // Each text field, like description above, has null turned into string.Empty. Later
            // comparisons therefore treat a missing value and an empty one the same: condition
            // null on one item and "" on another still match.
            _condition = condition ?? string.Empty;
            _grade = grade ?? string.Empty;
            _massPerLength = massPerLength;
            _size = size ?? string.Empty;
            _treatment = treatment ?? string.Empty;
            _maxLength = maxLength;
            _canBeRotated = canBeRotated;
        }

        /// <summary>
        /// The cast throws for items outside this hierarchy. Because &amp;&amp; short-circuits,
        /// SameRectangularMaterial runs only after all earlier comparisons here have matched,
        /// including the rotation flag.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMRectangular)item;
            return _actualDepth == udm._actualDepth
                && _actualWidth == udm._actualWidth
                && _condition == udm._condition
                && _grade == udm._grade
                && _size == udm._size
                && _massPerLength == udm._massPerLength
                && _maxLength == udm._maxLength
                && _canBeRotated == udm._canBeRotated
                && SameRectangularMaterial(udm);
        }

        /// <summary>
        /// Implemented by each rectangular variant to compare its own extra fields. item arrives
        /// typed as UDMRectangular, and each override casts it to its own type.
        /// </summary>
        protected abstract bool SameRectangularMaterial(UDMRectangular item);
    }
}
