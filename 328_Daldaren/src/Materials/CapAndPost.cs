/*
 * Represents a placed cap-and-post item whose weight comes from its inventory record. It is built
 * unrotated from an inventory material or rebuilt through serialization.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class CapAndPost : InstanceMaterial, IMaterialWeight
    {
        #region Constructors
        protected CapAndPost()
        {
        }

        public CapAndPost(IInventoryMaterial mat)
            : base (mat, false)
        {
        }
        #endregion

        #region IMaterialWeight Members
        public float ProductWeight
        {
            // The getter casts on every access, so an InventoryMaterial that is not an
            // IInventoryCapAndPost throws InvalidCastException.
            get { return ((IInventoryCapAndPost)InventoryMaterial).Weight; }
        }
        #endregion

        #region Serialization
        #region SERIALIZATION-------------------------------------------------
        CapAndPost(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
        #endregion
    }
}
