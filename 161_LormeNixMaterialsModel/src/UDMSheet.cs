/*
 * Represents a user-defined sheet product (MaterialType.SheetUDM) by grade, product type enum,
 * length, width, thickness and mass per area, and supplies the SameShapeProperties comparison for
 * it.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
    public class UDMSheet : UserDefinedMaterial
    {
        public override MaterialType MaterialType => MaterialType.SheetUDM;

        private readonly string _grade;
        private readonly float _length;
        private readonly SheetProductType _productType;
        private readonly float _thickness;
        private readonly float _massPerArea;
        private readonly float _width;

        public string Grade => _grade;
        public float Length => _length;
        public SheetProductType ProductType => _productType;
        public float Thickness => _thickness;
        public float MassPerArea => _massPerArea;
        public float Width => _width;

        /// <summary>
        /// Only description is turned from null into empty. grade is stored as passed, so a null
        /// grade and an empty grade on two sheets do not match.
        /// </summary>
        public UDMSheet(
              MaterialKey key
            , string name
            , string description
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , string grade
            , float length
            , SheetProductType productType
            , float thickness
            , float massPerArea
            , float width
            ) : base(key, name, description ?? string.Empty, applicationGroup, isObsolete)
        {
            _grade = grade;
            _length = length;
            _productType = productType;
            _thickness = thickness;
            _massPerArea = massPerArea;
            _width = width;
        }

        /// <summary>
        /// Casts without a type check, so item must be a UDMSheet. All six stored values must then
        /// be exactly equal, the enum by value and grade by ordinal string comparison.
        /// </summary>
        protected override bool SameShapeProperties(UserDefinedMaterial item)
        {
            var udm = (UDMSheet)item;
            return _grade == udm._grade
                && _length == udm._length
                && _productType == udm._productType
                && _thickness == udm._thickness
                && _massPerArea == udm._massPerArea
                && _width == udm._width;
        }
    }
}
