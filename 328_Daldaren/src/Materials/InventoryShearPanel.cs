/*
 * Holds a shear panel inventory item on top of the shared InventoryMaterial data: wall height, net
 * panel height and thickness, supplemental materials text, weight, use type and bearing condition,
 * plus a locally kept manufacturer ID. Items come from explicit values, from a copy, from a
 * ShearPanelHandle whose suite values are converted through unitConverter, or from
 * deserialization, which also remaps a stored FixupEnum "useType" entry onto UseTypeEnum. Update
 * and IsSame let the base class handle the shared fields before the panel fields, and Copy uses
 * the copy constructor. Float fields start at float.MinValue, which the explicit-value
 * constructors replace with 0.
 */
using LormeNix.Foundation;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryShearPanel : InventoryMaterial, IInventoryShearPanel
    {
        /// <summary>
        /// Declared without an initializer, so it holds the enum's default value wherever no
        /// constructor assigns it, as in the handle constructor.
        /// </summary>
        private ShearPanelBearingCondition bearingCondition;

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.ShearPanel; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.ShearPanel; }
        }

        public float NominalWallHeight
        {
            get { return nominalWallHeight; }
            set { Modified(); nominalWallHeight = value; }
        }

        public float NetPanelHeight
        {
            get { return netPanelHeight; }
            set { Modified(); netPanelHeight = value; }
        }

        public float NetThickness
        {
            get { return netThickness; }
            set { Modified(); netThickness = value; }
        }

        public string SupplementalMaterials
        {
            get{ return supplementalMaterials;  }
            set{ Modified(); supplementalMaterials = value;}
        }

        public float ProductWeight
        {
            get { return panelWeight; }
            set { Modified(); panelWeight = value; }
        }

        /// <summary>
        /// Alias for ActualWidth. It adds no Modified() call of its own, so change tracking depends
        /// on the base ActualWidth setter.
        /// </summary>
        public float NetWidth
        {
            get { return this.ActualWidth; }
            set { this.ActualWidth = value; }
        }

        /// <summary>
        /// Returns the locally stored ID, not Manufacturer.ID. It stays as a constructor or Update
        /// set it, even if Manufacturer is later changed through the base property.
        /// </summary>
        public Guid ManufacturerID
        {
            get { return this.manufacturerID; }
        }

        public UseTypeEnum UseType
        {
            get { return spUseType; }
            set { Modified(); spUseType = value; }
        }

        public ShearPanelBearingCondition BearingCondition
        {
            get { return bearingCondition; }
            set { Modified(); bearingCondition = value; }
        }

        /// <summary>
        /// Always 0, whatever ActualDepth holds; the handle constructor fills ActualDepth from the
        /// panel thickness.
        /// </summary>
        public float Depth
        {
            get { return 0; }
        }


        #region Serialization

        /// <summary>
        /// Main serialization type for shear panel data. Use "_version" to determine the version of persistence
        /// and deserialize accordingly. Version 0 of this serialize only contains the values specifically defined here.
        /// </summary>
        private const byte _version = 0; // Change this when the serialization format is changed.

        #region Constructors
        // This constructor is used to deserialize values.
        private InventoryShearPanel(SerializationInfo info, StreamingContext context)
        {
            // DataIn runs first, so the remapping below decides spUseType whenever a "useType"
            // entry exists.
            SerializeHelper.DataIn(this, info, context);

            // Entries stored under "useType" hold a FixupEnum value that is translated to
            // UseTypeEnum. For example, a stored Elevator becomes Outback and a stored PoolDeck
            // becomes Solid.
            if (info.Contains("useType"))
            {
                var fixupSpUseType = (FixupEnum)info.GetValue("useType", typeof(FixupEnum));
                switch (fixupSpUseType)
                {
                    case FixupEnum.CraneCore:
                        spUseType = UseTypeEnum.Line;
                        break;
                    case FixupEnum.Elevator:
                        spUseType = UseTypeEnum.Outback;
                        break;
                    case FixupEnum.FirePit:
                        spUseType = UseTypeEnum.Solid;
                        break;
                    case FixupEnum.GenericWall:
                        spUseType = UseTypeEnum.Line;
                        break;
                    case FixupEnum.PavillionBaseEnclosure:
                        spUseType = UseTypeEnum.Line;
                        break;
                    case FixupEnum.PoolDeck:
                        spUseType = UseTypeEnum.Solid;
                        break;
                    case FixupEnum.GenericMaterial:
                        spUseType = UseTypeEnum.Solid;
                        break;
                    // Any other FixupEnum value leaves spUseType as it was, which is Solid from
                    // the initializer unless DataIn assigned it.
                    default:
                        break;
                }
            }
        }

       /// <summary>
       /// Replaces the float.MinValue initializers with 0 and the empty string. With a null
       /// manufacturer, manufacturerID keeps the random Guid from its initializer, so two such
       /// panels get different IDs.
       /// </summary>
       public InventoryShearPanel(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            nominalWallHeight = 0;
            netPanelHeight = 0;
            netThickness = 0;
            supplementalMaterials = "";
            panelWeight = 0;
            spUseType = UseTypeEnum.Solid;
            bearingCondition = ShearPanelBearingCondition.Foundation;
            if (manufacturer != null)
                this.manufacturerID = manufacturer.ID;
        }

        /// <summary>
        /// Stores the given values unconverted, and sets manufacturerID by the same rule as the
        /// shorter constructor.
        /// </summary>
        public InventoryShearPanel(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, string alternateID, MaterialSource source, bool canBeRotated, ProductTags productTags, bool isPerm,
            float nominalWallHeight, float netPanelHeight, float netThickness, string supplementalMaterials, float panelWeight, UseTypeEnum useType, ShearPanelBearingCondition bearingCondition)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.nominalWallHeight = nominalWallHeight;
            this.netPanelHeight = netPanelHeight;
            this.netThickness = netThickness;
            this.supplementalMaterials = supplementalMaterials;
            this.panelWeight = panelWeight;
            this.spUseType = useType;
            this.bearingCondition = bearingCondition;
            if (manufacturer != null)
                this.manufacturerID = manufacturer.ID;
        }

        public override void Update(InventoryMaterial src)
        {
            base.Update(src);
            // Runs after base.Update, so a src of another subclass throws here with the shared
            // fields already overwritten. manufacturerID is taken from src.Manufacturer rather
            // than from src's own manufacturerID, and is left unchanged when src has no
            // manufacturer.
            var mat = (InventoryShearPanel)src;
            nominalWallHeight = mat.nominalWallHeight;
            netPanelHeight = mat.netPanelHeight;
            netThickness = mat.netThickness;
            supplementalMaterials = mat.supplementalMaterials;
            panelWeight = mat.panelWeight;
            spUseType = mat.spUseType;
            bearingCondition = mat.bearingCondition;
            if (src.Manufacturer != null)
                manufacturerID = src.Manufacturer.ID;
        }

        public InventoryShearPanel(InventoryShearPanel mat) : base(mat)
        {
            nominalWallHeight = mat.nominalWallHeight;
            netPanelHeight = mat.netPanelHeight;
            netThickness = mat.netThickness;
            supplementalMaterials = mat.supplementalMaterials;
            panelWeight = mat.panelWeight;
            spUseType = mat.spUseType;
            bearingCondition = mat.bearingCondition;
            // The ID is taken from the source's locally kept manufacturerID.
            this.manufacturerID = mat.manufacturerID;
        }

        /// <summary>
        /// The first block repeats the initializer values. The later block overwrites all of them
        /// except supplementalMaterials, which stays empty, and bearingCondition is never assigned
        /// here.
        /// </summary>
        public InventoryShearPanel(ShearPanelHandle mat, Manufacturers manufacturers) : base (mat)
        {
            nominalWallHeight = float.MinValue;
            netPanelHeight = float.MinValue;
            netThickness = float.MinValue;
            supplementalMaterials = "";
            panelWeight = float.MinValue;
            manufacturerID = Guid.NewGuid();
            spUseType = UseTypeEnum.Solid;
                this.ActualWidth = this.unitConverter.DistanceFromSuite(mat.ActualWidth);
                // PanelThickness feeds both ActualDepth and netThickness, so the two start equal
                // after conversion.
                this.ActualDepth = this.unitConverter.DistanceFromSuite(mat.PanelThickness);
                this.MaterialType = MaterialType.ShearPanel;
                this.MaterialCategory = MaterialCategory.ShearPanel;
                nominalWallHeight = this.unitConverter.DistanceFromSuite(mat.NominalWallHeight);
                netPanelHeight = this.unitConverter.DistanceFromSuite(mat.PanelHeight);
                netThickness = this.unitConverter.DistanceFromSuite(mat.PanelThickness);
                // Weight is converted as a concentrated load rather than as a distance.
                panelWeight = this.unitConverter.ConcentratedLoadFromSuite(mat.Weight);
                manufacturerID = mat.ManufacturerId;
                // An enum cast keeps the handle's numeric value unchanged, so UseTypeEnum is
                // matched by number. manufacturerID comes straight from the handle, whatever the
                // lookup below returns.
                spUseType = (UseTypeEnum)mat.UseType;
                this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId); 
        }
        #endregion



        #region Miscellaneous Utilities

        /// <summary>
        /// Determines if all the shear panel specific fields are the same.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if (!base.IsSame(material)) return false;
            // Casts after base.IsSame. Floats compare exactly, so the float.MinValue starting
            // value equals only itself, and manufacturerID is not compared.
            var mat = (InventoryShearPanel)material;
            if (this.nominalWallHeight != mat.nominalWallHeight) return false;
            if (this.netPanelHeight != mat.netPanelHeight) return false;
            if (this.netThickness != mat.netThickness) return false;
            if (this.supplementalMaterials != mat.supplementalMaterials) return false;
            if (this.panelWeight != mat.panelWeight) return false;
            if (this.spUseType != mat.spUseType) return false;
            if (this.bearingCondition != mat.bearingCondition) return false;
            return true;
        }

        /// <summary>
        /// Create a new copy of a shear panel.
        /// </summary>
        internal override InventoryMaterial Copy()
        {
            return new InventoryShearPanel(this);
        }
        #endregion
        #endregion
        #region Members
        /// <summary>
        /// float.MinValue remains only where no constructor or DataIn assigns the field, as on the
        /// deserialization path.
        /// </summary>
        private float nominalWallHeight = float.MinValue;
        private float netPanelHeight = float.MinValue;
        private float netThickness = float.MinValue;
        private string supplementalMaterials = "";
        private float panelWeight = float.MinValue;

        /// <summary>
        /// Each instance draws a fresh random Guid here before any constructor body runs.
        /// </summary>
        private Guid manufacturerID = Guid.NewGuid();
    
        private UseTypeEnum spUseType = UseTypeEnum.Solid;

        #endregion
    }
}
