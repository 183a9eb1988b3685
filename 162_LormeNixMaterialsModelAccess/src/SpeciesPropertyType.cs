/*
 * Defines the string property for material species: its id, field name and display key.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material species property.
    /// </summary>
    public sealed class SpeciesPropertyType : StringPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("4DA30273-E9F1-43DC-A38D-78808ECC374C");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "Species";

        public override string DisplayName => "LormeNixProperty_Species";
    }
}
