/*
 * Describes an I-joist engineered wood product in inventory, extending the rectangular EWP with
 * flange depth, effective web thickness and a maximum material length. These three are stored in
 * database units: FlangeDepth, EffectiveWebThickness and MaxMaterialLength convert to internal
 * units through unitConverter with dbUnits, while the two Inches properties expose the stored
 * number directly. Instances come from explicit values, a copy, or an I-shape suite handle, and
 * Update, IsSame and Copy extend the base versions by running them first and then handling the
 * joist fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using LormeNix.ManagementApp.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Daldaren.Materials;
using Daldaren.Publishers;
using Daldaren.Serialization;

using LormeNix.Foundation.Units;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryJoistEWP : InventoryRectangularEWP, IInventoryJoistEWP
    {
        #region Member Variables
        private float flangeDepth;
        private float effectiveWebThickness;
        /// <summary>
        /// Has no setter; only the constructors and Update change it.
        /// </summary>
        private float maxMaterialLength;
        #endregion Member Variables
        #region Properties
        public override MaterialType MaterialType
        {
            get { return MaterialType.JoistEWP; }
        }

        /// <summary>
        /// Both "Inches" properties read and write the raw stored value with no unit conversion.
        /// This setter calls Modified.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public float FlangeDepthInches
        {
            get { return flangeDepth; }
            set { this.Modified(); flangeDepth = value; }
        }
        
        /// <summary>
        /// RefreshProperties.All makes a property grid re-read every property after this one
        /// changes, so the converted EffectiveWebThickness shown beside it is refreshed too.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public float EffectiveWebThicknessInches
        {
            get { return effectiveWebThickness; }
            set { this.Modified(); effectiveWebThickness = value; }
        }

        public float FlangeDepth
        {
            // Reads convert the stored database-unit value to internal units; writes convert the
            // internal value back to database units before storing it.
            get { return unitConverter.DBToInternal(flangeDepth, dbUnits); }
            set { this.Modified(); flangeDepth = unitConverter.InternalToDB(value, dbUnits); }
        }

        public float EffectiveWebThickness
        {
            get { return unitConverter.DBToInternal(effectiveWebThickness, dbUnits); }
            set { this.Modified(); effectiveWebThickness = unitConverter.InternalToDB(value, dbUnits); }
        }

        public float MaxMaterialLength
        {
            get { return unitConverter.DBToInternal(maxMaterialLength, dbUnits); }
        }

        #endregion Properties

        #region SerializationMethods

        /// <summary>
        /// With no explicit base call this chains to the protected parameterless base constructor,
        /// so only field initializers run before SerializeHelper.DataIn fills the state.
        /// </summary>
        private InventoryJoistEWP(SerializationInfo info, StreamingContext context)
        { //ISerializable implementation
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion

        #region Creation Constructors

        public InventoryJoistEWP(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, 
            MaterialApplicationCategoryCollection applicationCategories,
            ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, notDisplayed, source,
           canBeRotated, applicationCategories, productTags, isPerm)
        {
            // Zeroes the joist values; the base constructor has already zeroed the rectangular
            // design values and created an empty alternate-ID map.
            flangeDepth = 0;
            effectiveWebThickness = 0;
            maxMaterialLength = 0;
        }

        public InventoryJoistEWP(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory, 
            string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories, 
            ProductTags productTags, bool isPerm,
            EWPOrientation orientation, string series, long typeID, EWPRegion region, float productWeight, float maxLoading, float accessoryLoading,
            float intermReacLongBearNoWebStiffLSD,
            float intermReacLongBearNoWebStiffASD,
            float endReacLongBearNoWebStiffLSD,
            float endReacLongBearNoWebStiffASD,
            float endReacShortBearNoWebStiffLSD,
            float endReacShortBearNoWebStiffASD,
            float endReactionShortBearing, float endReactionLongBearing, float maxLength,
            float flangeDepth, float effectiveWebThickness, float maxMaterialLength, AlternateIDMap alternateIDMap)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, notDisplayed, source,
            canBeRotated, applicationCategories, productTags, isPerm, orientation, series, typeID, region, productWeight, maxLoading, accessoryLoading,
            intermReacLongBearNoWebStiffLSD, intermReacLongBearNoWebStiffASD, endReacLongBearNoWebStiffLSD, endReacLongBearNoWebStiffASD,
            endReacShortBearNoWebStiffLSD, endReacShortBearNoWebStiffASD,
            endReactionShortBearing, endReactionLongBearing, maxLength, alternateIDMap)
        {
            // The alternate-ID map was passed on to the base, which keeps that same instance
            // rather than a copy.
            this.flangeDepth = flangeDepth;
            this.effectiveWebThickness = effectiveWebThickness;
            this.maxMaterialLength = maxMaterialLength;
        }

        public override void Update(InventoryMaterial src)
        {
            // The base copies the rectangular fields and a clone of the alternate-ID map before
            // the joist fields are taken; the cast throws InvalidCastException if src is a
            // rectangular EWP that is not a joist.
            base.Update(src);
            InventoryJoistEWP newSrc = (InventoryJoistEWP)src;
            this.flangeDepth = newSrc.flangeDepth;
            this.effectiveWebThickness = newSrc.effectiveWebThickness;
            this.maxMaterialLength = newSrc.maxMaterialLength;
        }

        //Copy Constructor
        public InventoryJoistEWP(InventoryJoistEWP mat)
            : base(mat)
        {
            flangeDepth = mat.flangeDepth;
            effectiveWebThickness = mat.effectiveWebThickness;
            maxMaterialLength = mat.maxMaterialLength;
        }

        #endregion Creation Constructors

        #region Suite 4.3 Compatible Constructors

        public InventoryJoistEWP(IShapeEWPHandle mat, Manufacturers manufacturers)
            : base(mat, manufacturers)
        {
            // The base handle constructor, including its InitializeEWP call, has already run. The
            // three joist values are stored as the handle gives them, with no unit conversion,
            // while width and depth come from the manufacture dimensions through
            // DistanceFromSuite.
            flangeDepth = mat.FlangeDepth;
            effectiveWebThickness = mat.WebThickness;
            maxMaterialLength = mat.MaxLength;
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ManufactureWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ManufactureDepth);
            this.MaterialType = Daldaren.Materials.MaterialType.JoistEWP;
            this.MaterialCategory = Daldaren.Materials.MaterialCategory.EWP;
        }

        public InventoryJoistEWP(UDMIShapeEWPHandle mat, Manufacturers manufacturers)
            : base(mat, manufacturers)
        {
            // Same steps as the IShapeEWPHandle constructor; the base constructor for this handle
            // type sets the non-proprietary manufacturer instead of matching by ID.
            flangeDepth = mat.FlangeDepth;
            effectiveWebThickness = mat.WebThickness;
            maxMaterialLength = mat.MaxLength;
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ManufactureWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ManufactureDepth);
            this.MaterialType = Daldaren.Materials.MaterialType.JoistEWP;
            this.MaterialCategory = Daldaren.Materials.MaterialCategory.EWP;
        }
        #endregion Suite 4.3 Compatible Constructors
        
        internal override bool IsSame(InventoryMaterial material)
        {
            if ( ! base.IsSame(material) )
            {
                return false;
            }
            InventoryJoistEWP ewp = (InventoryJoistEWP)material;
            // Exact float comparison; the base check has already covered the rectangular fields
            // and the alternate-ID map.
            return 
                this.flangeDepth == ewp.flangeDepth &&
                this.effectiveWebThickness == ewp.effectiveWebThickness &&
                this.maxMaterialLength == ewp.maxMaterialLength;
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryJoistEWP(this);
        }

    }
}
