/*
 * Represents a placed concrete-and-masonry connector as a MetalConnector. Instances come either
 * from an inventory material plus rotation flag or from serialized data restored by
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
    class ConcreteAndMasonry : MetalConnector, IConcreteAndMasonry
    {
        #region Constructor
        internal ConcreteAndMasonry(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region SERIALIZATION
        /// <summary>
        /// This constructor chains implicitly to the protected parameterless MetalConnector
        /// constructor before DataIn runs, because MetalConnector's own serialization constructor
        /// is private.
        /// </summary>
        ConcreteAndMasonry(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        #region Private properties

        InventoryConcreteAndMasonry ContainedInventoryMat
        {
            get { return ContainedMaterial as InventoryConcreteAndMasonry; }
        }
        #endregion
    }
}
