using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed rectangular user defined material, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedRectangleMaterial : InstanceMaterial
    {
        internal UserDefinedRectangleMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedRectangleMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
