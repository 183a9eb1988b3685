/*
 * Represents a placed hanger as a MetalConnector with no members of its own. It supplies only the
 * inventory-material constructor and a serialization constructor that defers to
 * SerializeHelper.DataIn.
 */
using System;
using Daldaren.Serialization;
using LormeNix.Materials.API;

namespace Daldaren.Materials
{
    [Serializable]
    class Hanger : MetalConnector, IHanger
    {
        #region Constructors
        internal Hanger(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }
        #endregion

        #region Serialization
        Hanger(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
