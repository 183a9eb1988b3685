/*
 * Defines the enum property named UseType, whose values come from ShearPanelUseType.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material type property.
    /// </summary>
    public sealed class UseTypePropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("237E3698-77C4-46CF-80E9-99930D5A5974");

        public override Guid PropertyTypeID => _id;

        public override string FieldName => "UseType";

        public override string DisplayName => "LormeNixProperty_UseType";

        /// <summary>
        /// A format pattern with one {0} placeholder for each enum value.
        /// </summary>
        public override string PropertyValueResString => "UseTypeEnum_{0}";

        /// <summary>
        /// The enum type whose values this property can hold.
        /// </summary>
        public override Type EnumForm => typeof(ShearPanelUseType);
    }
}
