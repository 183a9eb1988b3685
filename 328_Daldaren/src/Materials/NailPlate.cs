/*
 * Represents a placed nail plate as a MetalConnector and surfaces the plate type from its
 * contained InventoryNailPlate. State after deserialization comes from SerializeHelper.DataIn.
 */
using System;
using Daldaren.Serialization;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;

namespace Daldaren.Materials
{
    [Serializable]
    class NailPlate : MetalConnector, INailPlate
    {
        #region Constructors

        internal NailPlate(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization

        NailPlate(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region INailPlate Implementation
        public string PlateType
        {
            get { return ContainedInventoryMat.PlateType; }
        }
        #endregion INailPlate Implementation

        #region Private members
        /// <summary>
        /// The as cast gives null for other inventory types, and PlateType then throws
        /// NullReferenceException instead of returning a value.
        /// </summary>
        InventoryNailPlate ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryNailPlate; }
        }
        #endregion
    }
}
