/*
 * Holds a load as X and Y components plus a moment.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Serializable type of UnitJntLoad
    /// </summary>
    public sealed class UnitJntLoad
    {
        #region Constructors

        /// <summary>
        /// The properties are non-nullable floats, so this constructor leaves all three at 0 rather
        /// than unset.
        /// </summary>
        public UnitJntLoad() { }

        public UnitJntLoad(
            float loadX,
            float loadY,
            float moment)
        {
            LoadX = loadX;
            LoadY = loadY;
            Moment = moment;
        }

        #endregion Constructors

        #region Properties

        public float LoadX { get; set; }
        public float LoadY { get; set; }
        public float Moment { get; set; }

        #endregion Properties
    }
}
