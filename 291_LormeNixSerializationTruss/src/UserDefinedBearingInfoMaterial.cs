/*
 * Wraps a single nullable Allowable value.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of UserDefinedBearingInfoMaterial.
    /// </summary>
    public sealed class UserDefinedBearingInfoMaterial
    {
        #region Constructors

        public UserDefinedBearingInfoMaterial() { }

        /// <summary>
        /// Stores the argument as is; the parameterless constructor leaves Allowable null.
        /// </summary>
        public UserDefinedBearingInfoMaterial(float? allowable)
        {
            Allowable = allowable;
        }

        #endregion Constructors

        #region Properties

        public float? Allowable { get; set; }

        #endregion Properties
    }
}
