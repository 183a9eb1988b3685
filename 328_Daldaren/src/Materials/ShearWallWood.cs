/*
 * Wraps an inventory wood shear-wall record as a placed material, exposing its sheathing and
 * nailing properties by forwarding each one to InventoryShearWallWood in ContainedMaterial. Series
 * is the only value converted on the way: the record keeps it as text, and this class parses it
 * into the Series enum on read and formats it back on write. The manufacturer can be read but not
 * set here.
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
    [Serializable]
    class ShearWallWood : InstanceMaterial, IShearWallWood
    {
        #region Constructors

        /// <summary>
        /// Private, so outside this class a shear wall can be built only from an inventory record
        /// through the internal constructor.
        /// </summary>
        private ShearWallWood()
            : base()
        {
        }

        /// <summary>
        /// Passes the record and rotation flag to InstanceMaterial unchanged; the record must be an
        /// InventoryShearWallWood for the accessors' casts to succeed.
        /// </summary>
        internal ShearWallWood(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #endregion Constructors

        #region IShearWallWood Implementation
        [ReadOnly(true)]
        public Guid ManufacturerID
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).ManufacturerID;
            }
        }
        
        [ReadOnly(true)]
        public Series Series
        {
            get
            {
                // Parsing text that is null or matches no Series member returns false and leaves
                // seriesToReturn as default(Series), value 0, so bad stored text reads as that
                // value without an error.
                Enum.TryParse(((InventoryShearWallWood)this.ContainedMaterial).Series, out Series seriesToReturn);

                return seriesToReturn;
            }
            // Series.ToString() writes the member name, so a value named X is stored as "X", which
            // the getter parses back to the same value.
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).Series = value.ToString();
            }
        }

        /// <summary>
        /// SheathingType uses SheetMaterialType, the same enum SheetMaterial.Type returns.
        /// </summary>
        [ReadOnly(true)]
        public SheetMaterialType SheathingType
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).SheathingType;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).SheathingType = value;
            }
        }

        [ReadOnly(true)]
        public bool IsStructuralSheathing
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).IsStructuralSheathing;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).IsStructuralSheathing = value;
            }
        }

        [ReadOnly(true)]
        public float SheathingThickness
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).SheathingThickness;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).SheathingThickness = value;
            }
        }

        [ReadOnly(true)]
        public NailSizeType NailSize
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).NailSize;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).NailSize = value;
            }
        }

        /// <summary>
        /// EdgeSpacing, FieldSpacing and StudSpacing are stored and returned as given; no unit
        /// conversion or range check happens here.
        /// </summary>
        [ReadOnly(true)]
        public float EdgeSpacing
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).EdgeSpacing;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).EdgeSpacing = value;
            }
        }

        [ReadOnly(true)]
        public float FieldSpacing
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).FieldSpacing;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).FieldSpacing = value;
            }
        }

        [ReadOnly(true)]
        public float StudSpacing
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).StudSpacing;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).StudSpacing = value;
            }
        }

        [ReadOnly(true)]
        public bool IsBlocked
        {
            get
            {
                return ((InventoryShearWallWood)this.ContainedMaterial).IsBlocked;
            }
            set
            {
                ((InventoryShearWallWood)this.ContainedMaterial).IsBlocked = value;
            }
        }

        #endregion IShearWallWood Implementation

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private ShearWallWood(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
