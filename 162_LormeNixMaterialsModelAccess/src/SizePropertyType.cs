/*
 * Defines the string property for material size: its id, field name and display key.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material size property.
    /// </summary>
    public sealed class SizePropertyType : StringPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("7730A1DF-7C72-4AE2-B5DC-5B74963DCC88");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "Size";

        public override string DisplayName => "LormeNixProperty_Size";
    }
}
