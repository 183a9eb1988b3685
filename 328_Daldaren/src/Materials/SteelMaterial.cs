using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed steel section, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class SteelMaterial : InstanceMaterial
    {
        internal SteelMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private SteelMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
