using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed user defined receptacle, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedReceptacleMaterial : UserDefinedInstanceMaterial, IUserDefinedReceptacleMaterial
    {
        internal UserDefinedReceptacleMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedReceptacleMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public float Diameter
        {
            get { return ((IInventoryUserDefinedReceptacleMaterial)this.ContainedMaterial).Diameter; }
            set { ((IInventoryUserDefinedReceptacleMaterial)this.ContainedMaterial).Diameter = value; }
        }
        public float Length
        {
            get { return ((IInventoryUserDefinedReceptacleMaterial)this.ContainedMaterial).Length; }
            set { ((IInventoryUserDefinedReceptacleMaterial)this.ContainedMaterial).Length = value; }
        }
    }
}
