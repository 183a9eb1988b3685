/*
 * Defines the boolean property for structural sheathing: its id, field name and display key.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material structural sheathing property.
    /// </summary>
    public sealed class StructuralSheathingPropertyType : BooleanPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("99E0A158-662D-42BE-93BC-DD4612F0C80D");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "StructuralSheathing";

        public override string DisplayName => "LormeNixProperty_StructuralSheathing";

        /// <summary>
        /// Factory that sets nothing beyond the defaults.
        /// </summary>
        public static StructuralSheathingPropertyType Create() => new StructuralSheathingPropertyType();
    }
}
