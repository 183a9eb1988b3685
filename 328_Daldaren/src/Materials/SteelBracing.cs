/*
 * Wraps an inventory steel-bracing record as a placed material, forwarding length, wall height,
 * install angle, nail descriptions, maximum load, strap shape and weight to InventorySteelBracing
 * in ContainedMaterial. No value is stored or converted here, so reads and writes act on the
 * record directly.
 */
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// No property here carries ReadOnly(true), so property grids treat each settable one as
    /// editable.
    /// </summary>
    [Serializable]
    class SteelBracing : InstanceMaterial, ISteelBracing
    {
        public SteelBracing()
            : base()
        {
        }

        /// <summary>
        /// The record passed here must be an InventorySteelBracing, or the first accessor call
        /// throws InvalidCastException.
        /// </summary>
        internal SteelBracing(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region ISteelBracing Implementation

        public float Length
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).Length;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).Length = value;
            }
        }

        public float WallHeight
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).WallHeight;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).WallHeight = value;
            }
        }

        /// <summary>
        /// InstallAngle is passed through as a float with no unit conversion or range check in this
        /// class.
        /// </summary>
        public float InstallAngle
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).InstallAngle;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).InstallAngle = value;
            }
        }

        /// <summary>
        /// PlateNails and StudNails are strings on the record, returned and stored unchanged.
        /// </summary>
        public string PlateNails
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).PlateNails;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).PlateNails = value;
            }
        }

        public string StudNails
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).StudNails;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).StudNails = value;
            }
        }

        public float MaxLoad
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).MaxLoad;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).MaxLoad = value;
            }
        }

        public string StrapShape
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).StrapShape;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).StrapShape = value;
            }
        }

        public float ProductWeight
        {
            get
            {
                return ((InventorySteelBracing)this.ContainedMaterial).ProductWeight;
            }
            set
            {
                ((InventorySteelBracing)this.ContainedMaterial).ProductWeight = value;
            }
        }

        #endregion ISteelBracing Implementation
        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private SteelBracing(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
