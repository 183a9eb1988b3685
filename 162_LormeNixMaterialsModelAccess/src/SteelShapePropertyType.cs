/*
 * Defines the enum property for steel shape, tying the SteelShape field to the SteelShapeType
 * enum.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material shape property.
    /// </summary>
    public sealed class SteelShapePropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("0FEFAA8C-1BE0-4F7E-8E99-CD6D3ED57783");

        public override Guid PropertyTypeID => _id;

        public override string FieldName => "SteelShape";

        public override string DisplayName => "LormeNixProperty_Shape";

        /// <summary>
        /// A format pattern with one {0} placeholder, used per enum value.
        /// </summary>
        public override string PropertyValueResString => "SteelShapeEnum_{0}";

        /// <summary>
        /// The enum type whose values this property can hold.
        /// </summary>
        public override Type EnumForm => typeof(SteelShapeType);
    }
}
