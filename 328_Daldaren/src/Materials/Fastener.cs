/*
 * Wraps an inventory fastener as a placed instance material. Length, product weight, diameter and
 * fastener type are read-only pass-throughs to the contained inventory record. The instance itself
 * holds no fastener data beyond what InstanceMaterial keeps.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
	[Serializable()]
    class Fastener : InstanceMaterial, IFastener 
    {
        #region constructors
        public Fastener() { }

        internal Fastener(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }
        #endregion

        #region serialization
        /// <summary>
        /// Deserialization constructor: fields are restored by SerializeHelper.DataIn, not by the
        /// base constructor.
        /// </summary>
        private Fastener(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion serialization

        #region IFastener Member

        /// <summary>
        /// Assumes the contained material is an InventoryFastener. Otherwise the as-cast gives null
        /// and each getter below throws NullReferenceException.
        /// </summary>
        private InventoryFastener ContainedFastener
        {
            get { return this.ContainedMaterial as InventoryFastener; }
        }

        public float Length
        {
            get {return ContainedFastener.Length;}
        }

        public float ProductWeight
        {
            get {return ContainedFastener.ProductWeight;}
        }

        public float Diameter
        {
            get { return ContainedFastener.Diameter; }
        }

        public FastenerType TypeFastener
        {
            get { return ContainedFastener.TypeFastener; }
        }

        #endregion
    }
}
