/*
 * Defines the real-valued stud spacing property, with its id, field name and display key.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material spacing property.
    /// </summary>
    public sealed class StudSpacingPropertyType : RealPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("DDBBF21E-5E5D-4A8D-B885-70C44CF0BDC6");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "StudSpacing";

        public override string DisplayName => "LormeNixProperty_StudSpacing";

        /// <summary>
        /// Factory that sets ExternalUnits to 1.
        /// </summary>
        public static StudSpacingPropertyType Create() =>
            new StudSpacingPropertyType
            {
                ExternalUnits = 1
            };
    }
}
