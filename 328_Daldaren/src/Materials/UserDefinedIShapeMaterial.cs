using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed I-shaped user defined material, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedIShapeMaterial : UserDefinedInstanceMaterial
    {
        internal UserDefinedIShapeMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedIShapeMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
