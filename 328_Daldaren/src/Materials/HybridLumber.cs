/*
 * Presents an inventory hybrid-lumber record as a placed instance, forwarding three material GUIDs
 * to and from the contained InventoryHybridLumber. The setters write straight through. Assigning
 * an ID here changes the contained inventory object itself rather than a value kept on this
 * instance.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
    [Serializable()]
    class HybridLumber : InstanceMaterial, IHybridLumber, IPersist
    {
        #region constructors
        public HybridLumber() { }

        internal HybridLumber(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }
        #endregion

        #region serialization
        /// <summary>
        /// Deserialization constructor that delegates restoring state to SerializeHelper.DataIn.
        /// </summary>
        private HybridLumber(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion serialization
        #region IHybridLumber Member
        public Guid MaterialID1
        {
            // Direct cast: a contained material of another type raises InvalidCastException here
            // instead of yielding null.
            get { return ((InventoryHybridLumber)ContainedMaterial).MaterialID1; }
            set { ((InventoryHybridLumber)ContainedMaterial).MaterialID1 = value; }
        }

        public Guid MaterialID2
        {
            get { return ((InventoryHybridLumber)ContainedMaterial).MaterialID2; }
            set { ((InventoryHybridLumber)ContainedMaterial).MaterialID2 = value; }
        }

        public Guid MaterialID3
        {
            get { return ((InventoryHybridLumber)ContainedMaterial).MaterialID3; }
            set { ((InventoryHybridLumber)ContainedMaterial).MaterialID3 = value; }
        }

        #endregion
    }
}
