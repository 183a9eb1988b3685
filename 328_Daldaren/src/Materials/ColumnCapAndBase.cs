/*
 * Represents a placed column cap or base as a MetalConnector built from an inventory material and
 * rotation flag, with a serialization constructor that hands state restoration to
 * SerializeHelper.DataIn.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    [Serializable]
    class ColumnCapAndBase : MetalConnector, IColumnCapAndBase
    {
        #region Constructor
        internal ColumnCapAndBase(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion
        #region Serialization

        ColumnCapAndBase(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region Private properties
        /// <summary>
        /// The as cast yields null whenever ContainedMaterial is not an InventoryColumnCapAndBase.
        /// </summary>
        InventoryColumnCapAndBase ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryColumnCapAndBase; }
        }
        #endregion
    }
}
