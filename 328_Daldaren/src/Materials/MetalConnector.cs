/*
 * An abstract common base for placed metal connectors that adds no state of its own over
 * InstanceMaterial.
 */
using System;
using Daldaren.Interfaces;
using LormeNix.Materials.API;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    abstract class MetalConnector : InstanceMaterial, IMetalConnector
    {
        #region Constructors

        /// <summary>
        /// Derived serialization constructors reach this constructor implicitly, since the
        /// serialization constructor below is private and cannot be chained to.
        /// </summary>
        protected MetalConnector()
        {
        }

        protected MetalConnector(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization
        MetalConnector(System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
