/*
 * Defines the real-valued web thickness property, with its id, field name and display key.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material web thickness property.
    /// </summary>
    public sealed class WebThicknessPropertyType : RealPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("AFE97B8D-EBE8-456C-9927-15310C4D546A");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "WebThickness";

        public override string DisplayName => "LormeNixProperty_WebThickness";

        /// <summary>
        /// Factory that sets ExternalUnits to 0.
        /// </summary>
        public static WebThicknessPropertyType Create() =>
            new WebThicknessPropertyType
            {
                ExternalUnits = 0
            };
    }
}
