using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed rectangular user defined material, made by InstanceMaterial's factory; its sizes are those of its inventory material.
    /// </summary>
    [Serializable]
    class UserDefinedRectangleMaterial : UserDefinedInstanceMaterial, IUserDefinedRectangleMaterial
    {
        internal UserDefinedRectangleMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private UserDefinedRectangleMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public UserDefinedMaterialTreatment Condition
        {
            get { return ((IInventoryUserDefinedRectangleMaterial)this.ContainedMaterial).Condition; }
            set { ((IInventoryUserDefinedRectangleMaterial)this.ContainedMaterial).Condition = value; }
        }
        public bool Treated
        {
            get { return ((IInventoryUserDefinedRectangleMaterial)this.ContainedMaterial).Treated; }
            set { ((IInventoryUserDefinedRectangleMaterial)this.ContainedMaterial).Treated = value; }
        }
    }
}
