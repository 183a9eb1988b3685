/*
 * Represents a trapezoidal engineered wood product as a RectangularEWP subtype that adds only
 * constructors and IPersist. It inherits all the pass-through properties and ID lookups unchanged.
 */
using System;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using Daldaren.Serialization;
using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    /// <summary>
    /// The Obsolete attribute passes false, so code that uses this class still compiles, but with a
    /// warning rather than an error.
    /// </summary>
    [Serializable]
    [Obsolete("Deprecated 08/01/2013 NA TT53376", false)]
    class TrapezoidalEWP : RectangularEWP, IPersist
    {
        #region Constructors

        public TrapezoidalEWP()
        {
        }

        internal TrapezoidalEWP(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        } 
        #endregion

        #region SERIALIZATION-------------------------------------------------
        TrapezoidalEWP(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
