/*
 * Defines the real-valued thickness property, with two factories that differ only in
 * ExternalUnits.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material thickness property.
    /// </summary>
    public sealed class ThicknessPropertyType : RealPropertyType
    {
        public static Guid Id { get; } = new Guid("F620F5D5-67F6-41FF-B710-82BE60064989");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "Thickness";

        public override string DisplayName => "LormeNixProperty_Thickness";

        /// <summary>
        /// A static value shared by all instances. It is never read or written inside this class.
        /// </summary>
        public static int InternalUnit { get; } = 7;

        /// <summary>
        /// Sets ExternalUnits to 1.
        /// </summary>
        public static ThicknessPropertyType CreateSmall() =>
            new ThicknessPropertyType
            {
                ExternalUnits = 1
            };

        /// <summary>
        /// Sets ExternalUnits to 0.
        /// </summary>
        public static ThicknessPropertyType CreateTiny() =>
            new ThicknessPropertyType
            {
                ExternalUnits = 0
            };
    }
}
