/*
 * Exposes an inventory insulation record's length, thickness and manufacturer ID through
 * IInsulation by reading them from the contained InventoryInsulation. It has no public
 * parameterless constructor. Instances come only from an inventory material or from
 * deserialization.
 */
using System;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
	[Serializable()]
	class Insulation : InstanceMaterial, IInsulation 
    {
        #region constructors
        internal Insulation(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }
        #endregion

        #region serialization
        /// <summary>
        /// Deserialization constructor that delegates restoring state to SerializeHelper.DataIn.
        /// </summary>
        private Insulation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion serialization

        #region IInsulation Member

        /// <summary>
        /// Null when the contained material is not an InventoryInsulation, in which case the
        /// getters below throw.
        /// </summary>
        private InventoryInsulation ContainedInsulation
        {
            get { return this.ContainedMaterial as InventoryInsulation; }
        }
        public float Length
        {
            get { return this.ContainedInsulation.Length; }
        }
        
        public float Thickness
        {
            get { return this.ContainedInsulation.Thickness; }
        }

        public Guid ManufacturerID
        {
            get { return this.ContainedInsulation.ManufacturerID; }
        }
        #endregion
    }
}
