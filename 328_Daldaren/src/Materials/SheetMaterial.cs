/*
 * Wraps an inventory sheet-goods record as a placed material, forwarding its dimensions, type,
 * span ratings, grades, bond, stress, sanding, edge and modeled-thickness values to
 * InventorySheetMaterial in ContainedMaterial. Each getter and setter casts and delegates, so this
 * class stores nothing and every change lands on the record. IsValidForDesignBy also delegates,
 * leaving the validity rule to the record. GypsumSheetMaterial derives from this class and reads
 * the same record under a second type, so any record wrapped as gypsum board must satisfy both
 * casts.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Persistence.Utilities.Primitives;
using LormeNix.Plugin.Interfaces;
using Daldaren.Serialization;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Not sealed: GypsumSheetMaterial extends it and chains to the public and internal
    /// constructors.
    /// </summary>
    [Serializable]
    class SheetMaterial : InstanceMaterial, ISheetMaterial
    {
        /// <summary>
        /// Also reached implicitly when a GypsumSheetMaterial is deserialized, since that class's
        /// serialization constructor has no explicit base call.
        /// </summary>
        public SheetMaterial()
            : base()
        {
        }

        internal SheetMaterial(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #region ISheetMaterial Implementation
        /// <summary>
        /// ReadOnly(true) affects only property grids and designers; the setters on this and the
        /// other sheet properties still write to the record.
        /// </summary>
        [ReadOnly(true)]
        public float Thickness
        {
            get
            {
                // Throws InvalidCastException if the wrapped record is not an
                // InventorySheetMaterial; every member below casts the same way.
                return ((InventorySheetMaterial)this.ContainedMaterial).Thickness;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).Thickness = value;
            }
        }
        [ReadOnly(true)]
        public float Length
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).Length;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).Length = value;
            }
        }
        [ReadOnly(true)]
        public SheetMaterialType Type
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).Type;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).Type = value;
            }
        }

        /// <summary>
        /// RoofSpanRating and FloorSpanRating are independent fields on the record.
        /// </summary>
        [ReadOnly(true)]
        public float RoofSpanRating
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).RoofSpanRating;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).RoofSpanRating = value;
            }
        }

        [ReadOnly(true)]
        public float FloorSpanRating
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).FloorSpanRating;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).FloorSpanRating = value;
            }
        }

        [ReadOnly(true)]
        public string GradeDesignation
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).GradeDesignation;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).GradeDesignation = value;
            }
        }

        [ReadOnly(true)]
        public string ProductGrade
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).ProductGrade;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).ProductGrade = value;
            }
        }

        /// <summary>
        /// GroupNumber is an int while the span ratings are floats; values pass through without
        /// conversion.
        /// </summary>
        [ReadOnly(true)]
        public int GroupNumber
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).GroupNumber;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).GroupNumber = value;
            }
        }
        
        [ReadOnly(true)]
        public string PanelGrade
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).PanelGrade;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).PanelGrade = value;
            }
        }
       
        [ReadOnly(true)]
        public float ProductWeight
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).ProductWeight;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).ProductWeight = value;
            }
        }

        /// <summary>
        /// BondClassification, GradeStressLevel, SandingStatus and EdgeType are enums passed
        /// through as is; this class does no validation of their values.
        /// </summary>
        [ReadOnly(true)]
        public SheetMaterialBondClassification BondClassification
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).BondClassification;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).BondClassification = value;
            }
        }

        [ReadOnly(true)]
        public SheetMaterialGradeStressLevel GradeStressLevel
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).GradeStressLevel;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).GradeStressLevel = value;
            }
        }

        [ReadOnly(true)]
        public SheetMaterialSandingStatus SandingStatus
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).SandingStatus;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).SandingStatus = value;
            }
        }
       
        [ReadOnly(true)]
        public SheetMaterialEdgeType EdgeType
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).EdgeType;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).EdgeType = value;
            }
        }

        /// <summary>
        /// ModeledThickness is a separate field from Thickness; setting one here does not change
        /// the other.
        /// </summary>
        [ReadOnly(true)]
        public float ModeledThickness
        {
            get
            {
                return ((InventorySheetMaterial)this.ContainedMaterial).ModeledThickness;
            }
            set
            {
                ((InventorySheetMaterial)this.ContainedMaterial).ModeledThickness = value;
            }
        }
        
        /// <summary>
        /// Passes manufacturerID through unchanged and returns the record's answer; this wrapper
        /// adds no logic of its own.
        /// </summary>
        public bool IsValidForDesignBy(Guid manufacturerID)
        {
            return ((InventorySheetMaterial)this.ContainedMaterial).IsValidForDesignBy(manufacturerID);
        }

        /// <summary>
        /// Integer limit read from and written to the record as is; this wrapper does no range
        /// check.
        /// </summary>
        [ReadOnly(true)]
        public int PartiallySupportedPostLoadLimit
        {
            get { return ((InventorySheetMaterial)this.ContainedMaterial).PartiallySupportedPostLoadLimit; }
            set { ((InventorySheetMaterial)this.ContainedMaterial).PartiallySupportedPostLoadLimit = value; }
        }

        #endregion ISheetMaterial Implementation

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data. GypsumSheetMaterial has its own such constructor and does
        /// not call this one.
        /// </summary>
        private SheetMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
