using System;

namespace Daldaren.Materials
{
    /// <summary>
    /// A placed user defined material of any shape: its shape, nominal sizes, grade and weight are
    /// those of its inventory material (IInventoryUserDefinedMaterial), so that the material
    /// factory matches a generic item to the instance it made for it by its weight.
    /// </summary>
    [Serializable]
    abstract class UserDefinedInstanceMaterial : InstanceMaterial, IUserDefinedMaterial
    {
        protected UserDefinedInstanceMaterial()
        {
        }

        protected UserDefinedInstanceMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated)
        {
        }

        private IInventoryUserDefinedMaterial UserDefined
        {
            get { return (IInventoryUserDefinedMaterial)this.ContainedMaterial; }
        }

        public UserDefinedMaterialShape Shape
        {
            get { return UserDefined.Shape; }
            set { UserDefined.Shape = value; }
        }
        public float NominalWidth
        {
            get { return UserDefined.NominalWidth; }
            set { UserDefined.NominalWidth = value; }
        }
        public float NominalDepth
        {
            get { return UserDefined.NominalDepth; }
            set { UserDefined.NominalDepth = value; }
        }
        public string Grade
        {
            get { return UserDefined.Grade; }
            set { UserDefined.Grade = value; }
        }
        public float ProductWeight
        {
            get { return UserDefined.ProductWeight; }
        }
    }
}
