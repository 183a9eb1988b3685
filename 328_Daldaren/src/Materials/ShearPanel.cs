/*
 * Wraps an inventory shear-panel record as a placed material, forwarding every panel property to
 * InventoryShearPanel in ContainedMaterial, so this class holds no values. Most properties map to
 * the same-named field on the record; NetWidth is the exception and reads and writes the record's
 * ActualWidth. MomentFrame implements the same IShearPanel interface from frame fields, so code
 * that accepts an IShearPanel can receive either.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Daldaren.Interfaces;

namespace Daldaren.Materials
{
    [Serializable]
    class ShearPanel : InstanceMaterial, IShearPanel
    {
        public ShearPanel()
            : base()
        {
        }

        /// <summary>
        /// Internal; the record passed here must be an InventoryShearPanel, or each accessor's cast
        /// throws InvalidCastException.
        /// </summary>
        internal ShearPanel(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region Wrapped Material

        /// <summary>
        /// ReadOnly(true) only blocks editing in property grids and designers; the setter still
        /// writes to the inventory record.
        /// </summary>
        [ReadOnly(true)]
        public float NominalWallHeight
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).NominalWallHeight;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).NominalWallHeight = value;
            }
        }

        [ReadOnly(true)]
        public float NetPanelHeight
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).NetPanelHeight;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).NetPanelHeight = value;
            }
        }

        [ReadOnly(true)]
        public float NetThickness
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).NetThickness;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).NetThickness = value;
            }
        }

        [ReadOnly(true)]
        public float NetWidth
        {
            get
            {
                // Panel width lives in the record's ActualWidth, so assigning NetWidth also
                // changes ActualWidth on the inventory record.
                return ((InventoryShearPanel)this.ContainedMaterial).ActualWidth;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).ActualWidth = value;
            }
        }

        [ReadOnly(true)]
        public string SupplementalMaterials
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).SupplementalMaterials;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).SupplementalMaterials = value;
            }
        }

        [ReadOnly(true)]
        public float ProductWeight
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).ProductWeight;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).ProductWeight = value;
            }
        }

        [ReadOnly(true)]
        public Guid ManufacturerID
        {
            // Get-only; the manufacturer is fixed by the inventory record.
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).ManufacturerID;
            }
        }

        /// <summary>
        /// Unlike MomentFrame, which always reports ShearPanel, this use type comes from the record
        /// and can be reassigned.
        /// </summary>
        [ReadOnly(true)]
        public LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum UseType
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).UseType;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).UseType = value;
            }
        }

        /// <summary>
        /// Likewise read from the record, whereas MomentFrame fixes its bearing condition to Frame.
        /// </summary>
        [ReadOnly(true)]
        public ShearPanelBearingCondition BearingCondition
        {
            get
            {
                return ((InventoryShearPanel)this.ContainedMaterial).BearingCondition;
            }
            set
            {
                ((InventoryShearPanel)this.ContainedMaterial).BearingCondition = value;
            }
        }

        [ReadOnly(true)]
        public float Depth => 0F;

        #endregion Wrapped Material

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private ShearPanel(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
