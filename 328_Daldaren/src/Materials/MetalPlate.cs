/*
 * Wraps an inventory metal-plate record as a placed material and exposes only its plate type,
 * read-only, by casting ContainedMaterial to InventoryMetalPlate.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class MetalPlate:InstanceMaterial,IMetalPlate
    {
        public MetalPlate()
            : base()
        {
        }

        internal MetalPlate(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region IMetalPlate Implementation
        public string PlateType
        {
            // Get-only; the cast throws InvalidCastException unless the wrapped record is an
            // InventoryMetalPlate.
            get { return ((InventoryMetalPlate)this.ContainedMaterial).PlateType; }
        }
        #endregion IMetalPlate Implementation

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private MetalPlate(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
