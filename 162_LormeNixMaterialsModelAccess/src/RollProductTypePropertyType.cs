/*
 * Enum property type for RollProductType values. Every instance shares the fixed Id and the field
 * name "ProductType", while the display name is per instance and chosen by the constructor. Its
 * FieldName matches SheetProductTypePropertyType's, but the two Ids differ.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RollProductTypePropertyType : EnumPropertyType
    {
        private readonly string _displayName;

        public static Guid Id { get; } = new Guid("1BB1EDAF-4DD6-409E-B76F-528FFFA72C97");

        public override Guid PropertyTypeID
        {
            get { return Id; }
        }

        public override string FieldName
        {
            get { return "ProductType"; }
        }

        public override string DisplayName
        {
            get { return _displayName; }
        }

        public override string PropertyValueResString
        {
            get { return "RollProductTypeEnum_{0}"; }
        }

        public override Type EnumForm
        {
            get { return typeof(RollProductType); }
        }

        /// <summary>
        /// Lets an instance carry a different display name under the same Id and field.
        /// PredefinedPropertyType.SystemRollProductType is built this way.
        /// </summary>
        public RollProductTypePropertyType(string displayName)
        {
            _displayName = displayName;
        }

        public RollProductTypePropertyType()
        {
            _displayName = "LormeNixProperty_RollProductType";
        }
    }
}
