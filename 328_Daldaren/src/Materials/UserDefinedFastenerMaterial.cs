using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed user defined fastener, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedFastenerMaterial : UserDefinedInstanceMaterial, IUserDefinedFastenerMaterial
    {
        internal UserDefinedFastenerMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedFastenerMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public float Diameter
        {
            get { return ((IInventoryUserDefinedFastenerMaterial)this.ContainedMaterial).Diameter; }
            set { ((IInventoryUserDefinedFastenerMaterial)this.ContainedMaterial).Diameter = value; }
        }
        public float Length
        {
            get { return ((IInventoryUserDefinedFastenerMaterial)this.ContainedMaterial).Length; }
            set { ((IInventoryUserDefinedFastenerMaterial)this.ContainedMaterial).Length = value; }
        }
    }
}
