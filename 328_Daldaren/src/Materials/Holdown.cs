/*
 * Represents a placed holdown connector and exposes its connector group and height from the
 * contained InventoryHoldown for load calculations. Both values are read from the inventory object
 * on each access.
 */
using System;
using Daldaren.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    [Serializable]
    class Holdown : MetalConnector, IHoldown
    {
        #region Constructors
        internal Holdown(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization
        Holdown(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);

        }
        #endregion

        #region Private properties
        /// <summary>
        /// This is an as cast: when ContainedMaterial is not an InventoryHoldown it yields null,
        /// and ConnectorGroup and Height then throw NullReferenceException.
        /// </summary>
        InventoryHoldown ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryHoldown; }
        }
        #endregion

        #region Public load calc properties
        public HoldownGroup ConnectorGroup
        {
            get { return ContainedInventoryMat.ConnectorGroup; }
        }

        public float Height
        {
            get { return ContainedInventoryMat.Height; }
        }
        #endregion
    }
}
