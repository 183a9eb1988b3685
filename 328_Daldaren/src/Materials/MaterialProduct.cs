/*
 * Internal plain product that wraps an inventory material and adds nothing: no quantity, ID or
 * type flag, unlike the fastener and fixing products.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Materials;

namespace Daldaren.Materials
{
    [Serializable]
    internal class MaterialProduct : MaterialProductBase
    {
        public MaterialProduct(IInventoryMaterial material)
            : base(material)
        {
        }

        #region Serialization

        private MaterialProduct(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
