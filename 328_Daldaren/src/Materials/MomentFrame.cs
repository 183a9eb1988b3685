/*
 * Presents an inventory moment-frame record both as a moment frame and as a shear panel, so code
 * that takes an IShearPanel can be given a frame. Every frame property forwards to
 * InventoryMomentFrame in ContainedMaterial, and the shear-panel view maps onto those same fields:
 * wall and panel height both use NominalFrameHeight, NetWidth and ActualWidth use
 * NominalFrameSpan, and ProductWeight uses Weight. Writing any member of an aliased group
 * therefore changes what the others read. Use type and bearing condition are fixed for every
 * frame, and the depth and thickness getters return a fixed value instead of the record's.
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
    [Serializable]
    class MomentFrame : InstanceMaterial, IMomentFrame, IShearPanel
    {
        #region Constructors

        /// <summary>
        /// Private, so code outside the class must supply an inventory record through the internal
        /// constructor.
        /// </summary>
        private MomentFrame()
            : base()
        {
        }

        internal MomentFrame(IInventoryMaterial mat, bool isRotated)
            : base(mat, isRotated) { }

        #endregion Constructors

        #region IMomentFrame Implementation

        [ReadOnly(true)]
        public Guid ManufacturerID
        {
            get
            {
                // Get-only here; ManufacturerID and MaterialType can be changed only on the
                // inventory record.
                return ((InventoryMomentFrame)this.ContainedMaterial).ManufacturerID;
            }
        }

        [ReadOnly(true)]
        public MomentFrameType MomentFrameType
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).MomentFrameType;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).MomentFrameType = value;
            }
        }

        [ReadOnly(true)]
        public MaterialType MaterialType
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).MaterialType;
            }
        }

        [ReadOnly(true)]
        public Series Series
        {
            get
            {
                // Series is stored as a string on the record; if it is null or names no Series
                // member, TryParse returns false and leaves seriesToReturn as default(Series),
                // value 0, rather than throwing. A numeric string such as "2" parses to that value
                // even if no member is defined for it.
                Enum.TryParse(((InventoryMomentFrame)this.ContainedMaterial).Series, out Series seriesToReturn);

				return seriesToReturn;
			}
            // Stores the enum name, so a value named X is written as "X"; an undefined value is
            // written as its number, which the getter parses back to the same value.
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).Series = value.ToString();
            }
        }

        [ReadOnly(true)]
        public float NominalFrameSpan
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan = value;
            }
        }

        [ReadOnly(true)]
        public float NominalFrameHeight
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight = value;
            }
        }

        [ReadOnly(true)]
        public float ColumnWidth
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).ColumnWidth;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).ColumnWidth = value;
            }
        }

        [ReadOnly(true)]
        public float BeamDepth
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).BeamDepth;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).BeamDepth = value;
            }
        }

        [ReadOnly(true)]
        public float HoldownDistance
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).HoldownDistance;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).HoldownDistance = value;
            }
        }
        [ReadOnly(true)]
        public float Weight
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).Weight;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).Weight = value;
            }
        }

        #endregion IMomentFrame Implementation

        #region IShearPanel Implementation

        /// <summary>
        /// NominalWallHeight and NetPanelHeight share NominalFrameHeight, so a frame's wall height
        /// and net panel height are always equal, and setting either moves both along with
        /// IMomentFrame.NominalFrameHeight.
        /// </summary>
        [ReadOnly(true)]
        public float NominalWallHeight
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight = value;
            }
        }

        [ReadOnly(true)]
        public float NetPanelHeight
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameHeight = value;
            }
        }

        [ReadOnly(true)]
        //Act depth on MF default should always be 3.5
        public float NetThickness
        {
            get
            {
                return 3.5f / 12f;
            }
            // Writes the record's ActualDepth, the same field the ActualDepth setter below writes;
            // both getters ignore it and return the fixed 3.5f / 12f, about 0.2917.
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).ActualDepth = value;
            }
        }

        [ReadOnly(true)]
        public float NetWidth
        {
            get
            {
                // Panel width is the frame span, the same field ActualWidth reads below.
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan = value;
            }
        }

        [ReadOnly(true)]
        public string SupplementalMaterials => "";

        [ReadOnly(true)]
        public float ProductWeight
        {
            get
            {
                // Panel weight and frame Weight are one field on the record.
                return ((InventoryMomentFrame)this.ContainedMaterial).Weight;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).Weight = value;
            }
        }

        /// <summary>
        /// Fixed for every frame: shear-panel consumers always see UseTypeEnum.ShearPanel here and
        /// a Frame bearing condition below, and neither has a setter.
        /// </summary>
        [ReadOnly(true)]
        public LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum UseType => LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum.ShearPanel;

        [ReadOnly(true)]
        public ShearPanelBearingCondition BearingCondition => ShearPanelBearingCondition.Frame;


        #endregion

        #region MomentFrame members

        /// <summary>
        /// Same field as NetWidth; assigning either changes both.
        /// </summary>
        [ReadOnly(true)]
        public float ActualWidth
        {
            get
            {
                return ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan;  // Propertly is misnamed
                }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).NominalFrameSpan = value;  // Propertly is misnamed
                }
        }

        [ReadOnly(true)]
        public float ActualDepth
        {
            get
            {
                // Matches NetThickness: a fixed 3.5f / 12f, about 0.2917, whatever the record's
                // ActualDepth holds.
                return 3.5f / 12f;
            }
            set
            {
                ((InventoryMomentFrame)this.ContainedMaterial).ActualDepth = value;
                }
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Deserialization path: base() runs implicitly, then SerializeHelper.DataIn receives this
        /// instance and the stored data.
        /// </summary>
        private MomentFrame(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
    }
}
