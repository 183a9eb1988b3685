/*
 * Represents a placed tiedown as a MetalConnector, built from an inventory material and rotation
 * flag or restored from serialized data through SerializeHelper.DataIn.
 */
using System;
using Daldaren.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    [Serializable]
    class Tiedown : MetalConnector, ITiedown
    {
        #region Constructors

        internal Tiedown(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization

        Tiedown(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region Private
        /// <summary>
        /// Returns null through the as cast when ContainedMaterial is not an InventoryTiedown.
        /// </summary>
        InventoryTiedown ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryTiedown; }
        }
        #endregion
    }
}
