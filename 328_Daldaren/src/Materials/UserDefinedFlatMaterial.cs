using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed flat (sheet or strip) user defined material, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedFlatMaterial : UserDefinedInstanceMaterial, IUserDefinedFlatMaterial
    {
        internal UserDefinedFlatMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedFlatMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public float PlateOverlapLength
        {
            get { return ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).PlateOverlapLength; }
            set { ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).PlateOverlapLength = value; }
        }
        public float SpliceOverlapLength
        {
            get { return ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).SpliceOverlapLength; }
            set { ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).SpliceOverlapLength = value; }
        }
        public float Thickness
        {
            get { return ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).Thickness; }
            set { ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).Thickness = value; }
        }
        public float Length
        {
            get { return ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).Length; }
            set { ((IInventoryUserDefinedFlatMaterial)this.ContainedMaterial).Length = value; }
        }
    }
}
