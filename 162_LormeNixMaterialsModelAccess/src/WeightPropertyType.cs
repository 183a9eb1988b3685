/*
 * Defines the real-valued weight property, with a factory that takes any ExternalUnits value and a
 * default overload.
 */
using System;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material weight property.
    /// </summary>
    public sealed class WeightPropertyType : RealPropertyType
    {
        /// <summary>
        /// A fixed Guid created once, shared by PropertyTypeID.
        /// </summary>
        public static Guid Id { get; } = new Guid("AB1B4350-A908-46EE-A911-3D61A0320308");

        public override Guid PropertyTypeID => Id;

        public override string FieldName => "Weight";

        public override string DisplayName => "LormeNixProperty_Weight";

        /// <summary>
        /// Passes 125 to the overload below, so it is the same as calling Create(125).
        /// </summary>
        public static WeightPropertyType Create() => Create(125);

        /// <summary>
        /// Copies externalUnits into ExternalUnits without checking it.
        /// </summary>
        public static WeightPropertyType Create(int externalUnits) =>
            new WeightPropertyType
            {
                ExternalUnits = externalUnits
            };
    }
}
