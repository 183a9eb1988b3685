/*
 * Exposes seven boolean gypsum-board flags on a placed sheet by forwarding each get and set
 * straight to the inventory record in ContainedMaterial, so the class keeps no values of its own.
 * It extends SheetMaterial, whose members read the same record as InventorySheetMaterial while
 * these read it as InventoryGypsumSheetMaterial, so the record must be castable to both types.
 * Instances come either from the internal constructor, which hands the record and rotation flag to
 * the base, or from the serialization constructor.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Serialization;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Declares no fields of its own; every property below is a pass-through to ContainedMaterial.
    /// </summary>
    [Serializable]
    class GypsumSheetMaterial : SheetMaterial, IGypsumSheetMaterial
    {
        public GypsumSheetMaterial()
            : base()
        {
        }

        internal GypsumSheetMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region IGypsumSheetMaterial Implementation
        /// <summary>
        /// ReadOnly(true) makes property grids and other TypeDescriptor-based editors show the flag
        /// as not editable, but code can still assign it through the setter, which changes the
        /// inventory record.
        /// </summary>
        [ReadOnly(true)]
        public bool WaterResistant
        {
            get
            {
                // The cast throws InvalidCastException if ContainedMaterial is not an
                // InventoryGypsumSheetMaterial; the other six flags cast the same way.
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).WaterResistant;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).WaterResistant = value;
            }
        }

        [ReadOnly(true)]
        public bool TypeX
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).TypeX;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).TypeX = value;
            }
        }

        [ReadOnly(true)]
        public bool FoilBack
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).FoilBack;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).FoilBack = value;
            }
        }

        [ReadOnly(true)]
        public bool SagResistant
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).SagResistant;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).SagResistant = value;
            }
        }

        [ReadOnly(true)]
        public bool Exterior
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).Exterior;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).Exterior = value;
            }
        }

        [ReadOnly(true)]
        public bool StretchWallBoard
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).StretchWallBoard;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).StretchWallBoard = value;
            }
        }

        [ReadOnly(true)]
        public bool AbuseResistant
        {
            get
            {
                return ((InventoryGypsumSheetMaterial)this.ContainedMaterial).AbuseResistant;
            }
            set
            {
                ((InventoryGypsumSheetMaterial)this.ContainedMaterial).AbuseResistant = value;
            }
        }

        #endregion IGypsumSheetMaterial Implementation

        #region Serialization
        /// <summary>
        /// Deserialization path: the base's parameterless constructor runs implicitly first, then
        /// SerializeHelper.DataIn receives this instance and the stored data.
        /// </summary>
        private GypsumSheetMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
