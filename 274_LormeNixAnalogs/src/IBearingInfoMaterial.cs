using System;

namespace LormeNix.Analogs
{
    /// <summary>
    /// Defines the base interface for bearing materail.
    /// </summary>
    public interface IBearingInfoMaterial : ICloneable
    {
        /// <summary>
        /// The maximum allowable value for this type of material.
        /// </summary>
        float Allowable { get; }

        /// <summary>
        /// The material enumeration type. Used to determine the type of material.
        /// </summary>
        BearingMaterialType Type { get; }
    }
}
