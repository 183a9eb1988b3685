/*
 * Exposes a dimension-lumber instance by forwarding almost every property to the inventory
 * material held in ContainedMaterial (from the InstanceMaterial base). Most getters and setters
 * cast ContainedMaterial to InventoryDimensionLumber and read or write the matching member there,
 * so this class holds no lumber values of its own. TJProductID instead uses a safe cast and falls
 * back to an empty string, and ExternalSystemID chooses between that code and AlternateID by
 * manufacturer. Instances come from the internal constructor or from deserialization.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;

using Daldaren.Converters;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
    {
    /// <summary>
    /// Because the class implements ISerializable, the runtime rebuilds instances through the
    /// private (SerializationInfo, StreamingContext) constructor at the end of the class.
    /// </summary>
    [Serializable]
    internal class DimensionLumber: InstanceMaterial, IDimensionLumber, ISerializable
        {
        protected string speciesLong = "";
        private DimensionLumber() {}

        /// <summary>
        /// Only passes the material and rotation flag to the base. Every lumber property below
        /// reads from mat later, so it must be an InventoryDimensionLumber or those casts will
        /// throw.
        /// </summary>
        internal DimensionLumber(IInventoryMaterial mat, bool isRotated): base(mat, isRotated)
            {
            }


        /// <summary>
        /// Only the bribeLio manufacturer gets the TJ product code; any other manufacturer ID,
        /// including an unknown one, falls back to AlternateID.
        /// </summary>
        public override string ExternalSystemID(Guid manufacturer)
            {
            if (manufacturer == MaterialManufacturers.bribeLioID)
                return TJProductID;
            return AlternateID;
            }

        /// <summary>
        /// Uses an "as" cast, unlike the other properties. A contained material that does not
        /// implement IInventoryPureDimensionLumber gives an empty string instead of an exception.
        /// </summary>
        public string TJProductID
            {
            get
                {
                string val = string.Empty;
                IInventoryPureDimensionLumber m = ContainedMaterial as IInventoryPureDimensionLumber;
                if (m != null)
                    {
                    val = m.TJProductID;
                    }
                return val;
                }
            }
        /// <summary>
        /// ReadOnly(true) only affects how designers such as a PropertyGrid show the property. Code
        /// can still call the setter, which writes straight into the contained inventory object. If
        /// ContainedMaterial is not an InventoryDimensionLumber, the direct cast throws
        /// InvalidCastException.
        /// </summary>
        [ReadOnly(true)]
        public float NominalWidth
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).NominalWidth;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).NominalWidth = value;
                }
            }

        [ReadOnly(true)]
        public float NominalDepth
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).NominalDepth;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).NominalDepth = value;
                }
            }

        /// <summary>
        /// Both accessors go to the contained material's SpeciesLong.
        /// </summary>
        [ReadOnly(true)]
        public string SpeciesLong
            {
            get
                {

                return ((InventoryDimensionLumber)ContainedMaterial).SpeciesLong;
                }
            set
                {

                ((InventoryDimensionLumber)ContainedMaterial).SpeciesLong = value;
                }
            }

        [ReadOnly(true)]
        public string SpeciesShort
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).SpeciesShort;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).SpeciesShort = value;
                }
            }

        [ReadOnly(true)]
        public string Grade
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Grade;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Grade = value;
                }
            }

        /// <summary>
        /// Built on each read from the two nominal sizes, with no setter. Nominal width 2 and depth
        /// 4 give "2 x 4". Non-integer values use float.ToString under the current culture, so 1.5
        /// may come out as "1.5" or "1,5".
        /// </summary>
        [ReadOnly(true)]
        public string Size
            {
            get
                {
                return this.NominalWidth.ToString() + " x " + this.NominalDepth.ToString();
                }
            }
        [ReadOnly(true)]
        public string Condition
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Condition;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Condition = value;
                }
            }
        [ReadOnly(true)]
        public string Treatment
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Treatment;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Treatment = value;
                }
            }

        /// <summary>
        /// Bending through Emin all follow the same forwarding pattern. Values are passed through
        /// as stored, with no unit conversion or range check at this level.
        /// </summary>
        [ReadOnly(true)]
        public float Bending
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Bending;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Bending = value;
                }
            }
        [ReadOnly(true)]
        public float Tension
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Tension;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Tension = value;
                }
            }
        [ReadOnly(true)]
        public float Shear
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Shear;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Shear = value;
                }
            }
        [ReadOnly(true)]
        public float E50
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).E50;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).E50 = value;
                }
            }
        [ReadOnly(true)]
        public float G05
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).G05;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).G05 = value;
                }
            }
        /// <summary>
        /// WoodGroup and HangerWoodGroup are integers forwarded unchanged. Nothing here ties one to
        /// the other or limits their range.
        /// </summary>
        [ReadOnly(true)]
        public int WoodGroup
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).WoodGroup;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).WoodGroup = value;
                }
            }
        [ReadOnly(true)]
        public int HangerWoodGroup
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).HangerWoodGroup;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).HangerWoodGroup = value;
                }
            }

        [ReadOnly(true)]
        public float Density
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Density;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Density = value;
                }
            }

        [ReadOnly(true)]
        public float Fc
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Fc;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Fc = value;
                }
            }

        [ReadOnly(true)]
        public float Fcp
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Fcp;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Fcp = value;
                }
            }

        [ReadOnly(true)]
        public float Emin
            {
            get
                {
                return ((InventoryDimensionLumber)ContainedMaterial).Emin;
                }
            set
                {
                ((InventoryDimensionLumber)ContainedMaterial).Emin = value;
                }
            }


        /// <summary>
        /// Called by the serialization runtime instead of a normal constructor.
        /// SerializeHelper.DataIn fills this object from info, so any state the lumber properties
        /// depend on must be restored there.
        /// </summary>
        private DimensionLumber(SerializationInfo info, StreamingContext context)
            {
            SerializeHelper.DataIn(this, info, context);
            }
        }
    }
