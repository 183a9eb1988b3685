/*
 * Represents a placed piece of general hardware as a MetalConnector. It is created from an
 * inventory material and rotation flag, or restored from serialized data through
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
    class GeneralHardware : MetalConnector, IGeneralHardware
    {
        #region Constructors
        internal GeneralHardware(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization

        GeneralHardware(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region Private properties
        /// <summary>
        /// A typed view of ContainedMaterial; the as cast returns null for any other inventory
        /// type.
        /// </summary>
        InventoryGeneralHardware ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryGeneralHardware; }
        }
        #endregion
    }
}
