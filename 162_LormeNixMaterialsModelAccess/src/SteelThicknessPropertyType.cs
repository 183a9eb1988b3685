/*
 * Defines the real-valued steel thickness property, with its own id, field name and display keys.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material thickness property.
    /// </summary>
    public sealed class SteelThicknessPropertyType : RealPropertyType
    {
        private static readonly Guid _id = new Guid("736B980A-8D62-47F8-8CE9-DC32F78ACEB3");

        public override Guid PropertyTypeID => _id;

        public override string FieldName => "SteelThickness";

        public override string DisplayName => "LormeNixProperty_Thickness";

        /// <summary>
        /// A separate key used where the property appears in formulas, different from DisplayName.
        /// </summary>
        public override string FormulaDisplayName => "LormeNixProperty_SteelThickness";

        /// <summary>
        /// Factory that sets ExternalUnits to 0.
        /// </summary>
        public static SteelThicknessPropertyType Create() =>
            new SteelThicknessPropertyType
            {
                ExternalUnits = 0
            };
    }
}
