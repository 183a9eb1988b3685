/*
 * Represents a rectangular engineered wood product in inventory: series, region, product weight,
 * loading and bearing-reaction design values, a maximum length, and an AlternateIDMap that
 * overrides the base AlternateID per application category. It is built from explicit values,
 * copied, or created from one of four suite handle types; each handle constructor sets its own
 * weight, dimensions and manufacturer and then calls InitializeEWP, which pulls design values
 * through _engPropAPI for the material found in the DataModel material cache. Setters call
 * Modified before storing, and Update, the copy constructor and IsSame clone or compare the map by
 * contents.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using Daldaren.Materials;
using Daldaren.Publishers;
using Daldaren.Serialization;

using LormeNix.Foundation.Units;

namespace Daldaren.Materials
{
    [Serializable]
    class InventoryRectangularEWP : InventoryMaterial, IInventoryRectangularEWP
    {
        #region Member Variables

        #region eProperties

        private String series = "";

        #endregion eProperties

        /// <summary>
        /// Read without a null check by GetAlternateID and IsSame. Every constructor here except
        /// the full-value one creates or clones a map; that one stores the caller's instance, which
        /// must not be null.
        /// </summary>
        private AlternateIDMap alternateIDMap; 

        private float productWeight = Single.MinValue;
        private EWPRegion region;

        private const byte _version = 0;

        /// <summary>
        /// When a handle constructor finds no design properties, InitializeEWP skips them and these
        /// loading and reaction fields keep the Single.MinValue set here; the explicit-value
        /// constructors replace it.
        /// </summary>
        private float maxLoading = Single.MinValue;
        private float accessoryLoading = Single.MinValue;

        /// <summary>
        /// Each LSD/ASD pair is filled from the same design value in InitializeEWP; only the
        /// explicit constructors, Update and the setters can make the two differ.
        /// </summary>
        private float intermReacLongBearNoWebStiffLSD = Single.MinValue;
        private float intermReacLongBearNoWebStiffASD = Single.MinValue;
        private float endReacLongBearNoWebStiffLSD = Single.MinValue;
        private float endReacLongBearNoWebStiffASD = Single.MinValue;
        private float endReacShortBearNoWebStiffLSD = Single.MinValue;
        private float endReacShortBearNoWebStiffASD = Single.MinValue;
        private float endReactionShortBearing = Single.MinValue;
        private float endReactionLongBearing = Single.MinValue;
        private float maxLength = Single.MinValue;

        #endregion Member Variables

        #region Properties

        public override MaterialCategory MaterialCategory
        {
            get { return MaterialCategory.EWP; }
        }

        public override MaterialType MaterialType
        {
            get { return MaterialType.RectangularEWP; }
        }

        /// <summary>
        /// Always None for this class and for InventoryJoistEWP, which does not override it.
        /// </summary>
        public GenericEWPType MaterialTypeAltEWP { get { return GenericEWPType.None;  } }

        /// <summary>
        /// A map entry for the category takes precedence and the base AlternateID is the fallback.
        /// For example, with a map holding only category X mapped to "A1", GetAlternateID(X)
        /// returns "A1" and any other category returns AlternateID.
        /// </summary>
        public string GetAlternateID(MaterialApplicationCategory cat)
        {
            if (alternateIDMap.Contains(cat))
            {
                return alternateIDMap[cat];
            }

            return AlternateID;
        }

        public AlternateIDMap AlternateIDMap
        {
            // Returns a fresh copy, so editing the result changes neither this material nor its
            // modified state; to change the IDs, assign a map back.
            get { return new AlternateIDMap(alternateIDMap); }
            // The setter stores the given instance itself, so later edits to that map show up in
            // this material without calling Modified.
            set
            {
                this.Modified();
                alternateIDMap = value;
            }
        }

        public EWPRegion Region
        {
            get { return region; }
            set
            {
                this.Modified();
                region = value;
            }
        }

        public string Series
        {
            get { return series; }
            set
            {
                this.Modified();
                series = value;
            }
        }

        /// <summary>
        /// What the number means depends on construction: the rectangular handle constructors store
        /// a converted density, the I-shape handle constructors a mass per length converted as a
        /// line load.
        /// </summary>
        public float ProductWeight
        {
            get { return productWeight; }
            set
            {
                this.Modified();
                productWeight = value;
            }
        }

        public float MaxLoading
        {
            get { return maxLoading; }
            set
            {
                this.Modified();
                maxLoading = value;
            }
        }

        public float AccessoryLoading
        {
            get { return accessoryLoading; }
            set
            {
                this.Modified();
                accessoryLoading = value;
            }
        }

        public float IntermReacLongBearNoWebStiffLSD
        {
            get { return intermReacLongBearNoWebStiffLSD; }
            set
            {
                this.Modified();
                intermReacLongBearNoWebStiffLSD = value;
            }
        }

        public float IntermReacLongBearNoWebStiffASD
        {
            get { return intermReacLongBearNoWebStiffASD; }
            set
            {
                this.Modified();
                intermReacLongBearNoWebStiffASD = value;
            }
        }

        public float EndReacLongBearNoWebStiffLSD
        {
            get { return endReacLongBearNoWebStiffLSD; }
            set
            {
                this.Modified();
                endReacLongBearNoWebStiffLSD = value;
            }
        }

        public float EndReacLongBearNoWebStiffASD
        {
            get { return endReacLongBearNoWebStiffASD; }
            set
            {
                this.Modified();
                endReacLongBearNoWebStiffASD = value;
            }
        }

        public float EndReacShortBearNoWebStiffLSD
        {
            get { return endReacShortBearNoWebStiffLSD; }
            set
            {
                this.Modified();
                endReacShortBearNoWebStiffLSD = value;
            }
        }

        public float EndReacShortBearNoWebStiffASD
        {
            get { return endReacShortBearNoWebStiffASD; }
            set
            {
                this.Modified();
                endReacShortBearNoWebStiffASD = value;
            }
        }

        public float EndReactionShortBearing
        {
            get { return endReactionShortBearing; }
            set
            {
                this.Modified();
                endReactionShortBearing = value;
            }
        }

        public float EndReactionLongBearing
        {
            get { return endReactionLongBearing; }
            set
            {
                this.Modified();
                endReactionLongBearing = value;
            }
        }

        public float MaxLength
        {
            get { return maxLength; }
            set
            {
                this.Modified();
                maxLength = value;
            }
        }

        #endregion Properties

        #region SerializationMethods

        // ISerializable implementation
        // The special constructor is used to deserialize values.
        private InventoryRectangularEWP(SerializationInfo info, StreamingContext context)
        {
            // Deserialization fills all state through SerializeHelper.DataIn; nothing is set here
            // beforehand apart from field initializers.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Subclass deserialization constructors chain here implicitly; it sets nothing, leaving
        /// field initializer values and a null alternate-ID map until DataIn runs.
        /// </summary>
        protected InventoryRectangularEWP()
        {
        }

        #endregion

        #region Creation Constructors

        /// <summary>
        /// Replaces the Single.MinValue defaults with zeros, sets the region to None and starts
        /// with an empty alternate-ID map.
        /// </summary>
        public InventoryRectangularEWP(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories,
            ProductTags productTags, bool isPerm)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            series = "";
            region = EWPRegion.None;
            productWeight = 0;
            maxLoading = 0;
            accessoryLoading = 0;
            intermReacLongBearNoWebStiffLSD = 0;
            intermReacLongBearNoWebStiffASD = 0;
            endReacLongBearNoWebStiffLSD = 0;
            endReacLongBearNoWebStiffASD = 0;
            endReacShortBearNoWebStiffLSD = 0;
            endReacShortBearNoWebStiffASD = 0;
            endReactionShortBearing = 0;
            endReactionLongBearing = 0;
            maxLength = 0;

            alternateIDMap = new AlternateIDMap();
        }

        /// <summary>
        /// Every design value is stored as given, without unit conversion.
        /// </summary>
        public InventoryRectangularEWP(Guid id, string name, float actualWidth, float actualDepth, MaterialManufacturer manufacturer, bool inInventory,
            string alternateID, bool notDisplayed, MaterialSource source, bool canBeRotated, MaterialApplicationCategoryCollection applicationCategories,
            ProductTags productTags, bool isPerm, 
            EWPOrientation orientation, string series, long typeID, EWPRegion region, float productWeight, float maxLoading, float accessoryLoading,
            float intermReacLongBearNoWebStiffLSD,
            float intermReacLongBearNoWebStiffASD,
            float endReacLongBearNoWebStiffLSD,
            float endReacLongBearNoWebStiffASD,
            float endReacShortBearNoWebStiffLSD,
            float endReacShortBearNoWebStiffASD,
            float endReactionShortBearing, float endReactionLongBearing, float maxLength, AlternateIDMap alternateIDMap)
            : base(id, name, actualWidth, actualDepth, manufacturer, inInventory, alternateID, source, canBeRotated, productTags, isPerm)
        {
            this.series = series;
            this.region = region;
            this.productWeight = productWeight;
            this.maxLoading = maxLoading;
            this.accessoryLoading = accessoryLoading;
            this.intermReacLongBearNoWebStiffLSD = intermReacLongBearNoWebStiffLSD;
            this.intermReacLongBearNoWebStiffASD = intermReacLongBearNoWebStiffASD;
            this.endReacLongBearNoWebStiffLSD = endReacLongBearNoWebStiffLSD;
            this.endReacLongBearNoWebStiffASD = endReacLongBearNoWebStiffASD;
            this.endReacShortBearNoWebStiffLSD = endReacShortBearNoWebStiffLSD;
            this.endReacShortBearNoWebStiffASD = endReacShortBearNoWebStiffASD;
            this.endReactionShortBearing = endReactionShortBearing;
            this.endReactionLongBearing = endReactionLongBearing;
            this.maxLength = maxLength;
            this.alternateIDMap = alternateIDMap;
        }

        public override void Update(InventoryMaterial src)
        {
            // The base updates shared fields first; the cast throws InvalidCastException when src
            // is not a rectangular EWP or a subclass of it.
            base.Update(src);
            InventoryRectangularEWP newSrc = (InventoryRectangularEWP)src;
            this.series = newSrc.series;
            this.region = newSrc.region;
            this.productWeight = newSrc.productWeight;
            this.maxLoading = newSrc.maxLoading;
            this.accessoryLoading = newSrc.accessoryLoading;
            this.intermReacLongBearNoWebStiffLSD = newSrc.intermReacLongBearNoWebStiffLSD;
            this.intermReacLongBearNoWebStiffASD = newSrc.intermReacLongBearNoWebStiffASD;
            this.endReacLongBearNoWebStiffLSD = newSrc.endReacLongBearNoWebStiffLSD;
            this.endReacLongBearNoWebStiffASD = newSrc.endReacLongBearNoWebStiffASD;
            this.endReacShortBearNoWebStiffLSD = newSrc.endReacShortBearNoWebStiffLSD;
            this.endReacShortBearNoWebStiffASD = newSrc.endReacShortBearNoWebStiffASD;
            this.endReactionShortBearing = newSrc.endReactionShortBearing;
            this.endReactionLongBearing = newSrc.endReactionLongBearing;
            this.maxLength = newSrc.maxLength;
            // A clone rather than the source's instance, so later edits to either map do not reach
            // the other.
            this.alternateIDMap = new AlternateIDMap(newSrc.alternateIDMap);
        }

        //Copy Constructor
        public InventoryRectangularEWP(InventoryRectangularEWP mat)
            : base(mat)
        {
            series = mat.series;
            region = mat.region;
            productWeight = mat.productWeight;
            maxLoading = mat.maxLoading;
            accessoryLoading = mat.accessoryLoading;
            intermReacLongBearNoWebStiffLSD = mat.intermReacLongBearNoWebStiffLSD;
            intermReacLongBearNoWebStiffASD = mat.intermReacLongBearNoWebStiffASD;
            endReacLongBearNoWebStiffLSD = mat.endReacLongBearNoWebStiffLSD;
            endReacLongBearNoWebStiffASD = mat.endReacLongBearNoWebStiffASD;
            endReacShortBearNoWebStiffLSD = mat.endReacShortBearNoWebStiffLSD;
            endReacShortBearNoWebStiffASD = mat.endReacShortBearNoWebStiffASD;
            endReactionShortBearing = mat.endReactionShortBearing;
            endReactionLongBearing = mat.endReactionLongBearing;
            maxLength = mat.maxLength;
            // Cloned for the same reason as in Update, so the copy and the original never share a
            // map.
            alternateIDMap = new AlternateIDMap(mat.alternateIDMap);
        }

        #endregion Creation Constructors

        #region Suite 4.3 Compatible Constructors

        /// <summary>
        /// Weight is the handle's density through DensityFromSuite, width and depth are the
        /// manufacture dimensions, and the manufacturer is looked up by the handle's
        /// ManufacturerId. InitializeEWP runs last, so its design values and empty map are set
        /// after everything else.
        /// </summary>
        public InventoryRectangularEWP(RectangularEWPHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            productWeight = unitConverter.DensityFromSuite(mat.Density);
            series = mat.Series;
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ManufactureWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ManufactureDepth);
            this.MaterialType = Daldaren.Materials.MaterialType.RectangularEWP;
            this.MaterialCategory = Daldaren.Materials.MaterialCategory.EWP;

            this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

            InitializeEWP();
        }

        public InventoryRectangularEWP(UDMRectangularEWPHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            // Density is mass per length divided by cross-section area, both in suite units before
            // conversion. For example, MassPerLength 6 over a 2 by 3 section gives area 6 and
            // density 1; a zero or negative area yields 0 instead of dividing.
            float actualArea = mat.ActualWidth * mat.ActualDepth;
            float actualDensity = actualArea > 0 ? mat.MassPerLength / actualArea : 0f;

            productWeight = unitConverter.DensityFromSuite(actualDensity);
            series = mat.Series;
            this.ActualWidth = unitConverter.DistanceFromSuite(mat.ActualWidth);
            this.ActualDepth = unitConverter.DistanceFromSuite(mat.ActualDepth);
            this.MaterialType = Daldaren.Materials.MaterialType.RectangularEWP;
            this.MaterialCategory = Daldaren.Materials.MaterialCategory.EWP;

            // No lookup is done here; the manufacturers list's non-proprietary entry is used.
            this.Manufacturer = manufacturers.NonProprietary;

            InitializeEWP();
        }

        /// <summary>
        /// Unlike the rectangular handles, this sets neither width, depth, material type nor
        /// category; InventoryJoistEWP's constructor fills those after this one returns.
        /// </summary>
        public InventoryRectangularEWP(IShapeEWPHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            productWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            series = mat.Series;

            this.Manufacturer = FindMatchingManufacturer(manufacturers, mat.ManufacturerId);

            InitializeEWP();
        }



        public InventoryRectangularEWP(UDMIShapeEWPHandle mat, Manufacturers manufacturers)
            : base(mat)
        {
            productWeight = unitConverter.LineLoadFromSuiteMassPerLength(mat.MassPerLength);
            series = mat.Series;

            this.Manufacturer = manufacturers.NonProprietary;

            InitializeEWP();
        }

        /// <summary>
        /// Fills the design values from this material's design properties, when they exist, and always
        /// resets the alternate-ID map to empty. It runs last in the handle constructors, so any
        /// map set earlier is discarded.
        /// </summary>
        private void InitializeEWP()
        {
            // The cached entity for SuiteMaterial is cast with as, so an entity that is not an
            // IMaterial reaches the API as null.
            IMaxReactionsAndLoadValues _designProps = _engPropAPI.GetMaxReactionAndLoadValues(DataModel.Instance.MaterialCache.Find(SuiteMaterial).Entity as LormeNix.MaterialManagement.BusinessInterfaces.IMaterial);
            if (_designProps != null)
            {
                maxLoading = unitConverter.ConcentratedLoadFromSuite(_designProps.MaxLoading);
                // Stored as given, without the ConcentratedLoadFromSuite conversion applied to the
                // other loads.
                accessoryLoading = _designProps.AccessoryLoading;
                intermReacLongBearNoWebStiffLSD = unitConverter.ConcentratedLoadFromSuite(_designProps.IntermediateReactionLongBearingNoWebStiff);
                intermReacLongBearNoWebStiffASD = unitConverter.ConcentratedLoadFromSuite(_designProps.IntermediateReactionLongBearingNoWebStiff);
                endReacLongBearNoWebStiffLSD = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionLongBearingNoWebStiff);
                endReacLongBearNoWebStiffASD = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionLongBearingNoWebStiff);
                endReacShortBearNoWebStiffLSD = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionShortBearingNoWebStiff);
                endReacShortBearNoWebStiffASD = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionShortBearingNoWebStiff);
                // Both bearing reactions come from the bearing-width design values and are
                // converted as concentrated loads.
                endReactionShortBearing = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionShortBearingWidth);
                endReactionLongBearing = unitConverter.ConcentratedLoadFromSuite(_designProps.EndReactionLongBearingWidth);
                maxLength = unitConverter.DistanceFromSuite(_designProps.MaxLength);
                maxLoading = unitConverter.ConcentratedLoadFromSuite(_designProps.MaxLoading);
            }
            
            alternateIDMap = new AlternateIDMap();
        }

        #endregion Suite 4.3 Compatible Constructors

        /// <summary>
        /// After the base check every field is compared with exact equality and &amp;&amp; stops at
        /// the first mismatch; the alternate-ID map is compared by contents through
        /// AlternateIDMap.IsSame, not by reference.
        /// </summary>
        internal override bool IsSame(InventoryMaterial material)
        {
            if ( ! base.IsSame(material) )
            {
                return false;
            }
            InventoryRectangularEWP ewp = (InventoryRectangularEWP)material;
            return 
                this.series == ewp.series &&
                this.region == ewp.region &&
                this.productWeight == ewp.productWeight &&
                this.maxLoading == ewp.maxLoading &&
                this.accessoryLoading == ewp.accessoryLoading &&
                this.intermReacLongBearNoWebStiffLSD == ewp.intermReacLongBearNoWebStiffLSD &&
                this.intermReacLongBearNoWebStiffASD == ewp.intermReacLongBearNoWebStiffASD &&
                this.endReacLongBearNoWebStiffLSD == ewp.endReacLongBearNoWebStiffLSD &&
                this.endReacLongBearNoWebStiffASD == ewp.endReacLongBearNoWebStiffASD &&
                this.endReacShortBearNoWebStiffLSD == ewp.endReacShortBearNoWebStiffLSD &&
                this.endReacShortBearNoWebStiffASD == ewp.endReacShortBearNoWebStiffASD &&
                this.endReactionShortBearing == ewp.endReactionShortBearing &&
                this.endReactionLongBearing == ewp.endReactionLongBearing &&
                this.maxLength == ewp.maxLength &&
                this.alternateIDMap.IsSame(ewp.alternateIDMap);
        }

        internal override InventoryMaterial Copy()
        {
            return new InventoryRectangularEWP(this);
        }
    }
}
