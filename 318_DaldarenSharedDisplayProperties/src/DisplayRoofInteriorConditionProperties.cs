using LormeNix.ModeledTruss.Details;
using static LormeNix.ModeledTruss.IModeledTruss;
using System;
using LormeNix.DisplayProperties;
using System.Linq;
using System.ComponentModel;
using Daldaren.LocalizedStrings;


namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Display roof interior conditions
    /// </summary>
    public class DisplayRoofInteriorConditionProperties : DisplayInteriorConditionProperties
    {
        #region Enumerations

        /// <summary>
        /// Roof Interior Detail Type
        /// </summary>
        public enum RoofInteriorDetailTypes
        {
            /// <summary>
            /// Bottom Chord Bearing Support
            /// </summary>
            [LocDisplayName(Strings.ID.idBottomChordBearingSupport_DisplayName)]
            BottomChordBearingSupport = 0,

            /// <summary>
            /// Beam Pocket
            /// </summary>
            [LocDisplayName(Strings.ID.idBeamPocket_DisplayName)]
            BeamPocket = 1
        }

        #endregion Enumerations

        #region Fields

        private DescriptiveSupporterProperties containedProperties;
        private BottomChordBearingSupportDetailProperties bottomChordBearingSupportDetailProperties;
        private BeamPocketDetailProperties beamPocketDetailProperties;

        private DisplayBottomChordBearingSupportDetailProperties displayBottomChordBearingSupportDetailProperties;
        private DisplayBeamPocketDetailProperties displayBeamPocketDetailProperties;

        /// <summary>
        /// This starts as BottomChordBearingSupport, the enum value 0, until DisplayDetailType is
        /// set or the value is copied from another instance.
        /// </summary>
        private RoofInteriorDetailTypes detailType;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the properties contained by this display properties
        /// </summary>
        [Browsable(false)]
        public override DescriptiveSupporterProperties ContainedProperties => containedProperties;

        /// <summary>
        /// The Bottom Chord Bearing Support Detail Properties
        /// </summary>
        [Browsable(false)]
        public BottomChordBearingSupportDetailProperties BottomChordBearingSupportDetailProperties
        {
            get { return bottomChordBearingSupportDetailProperties; }
            set { bottomChordBearingSupportDetailProperties = value; }
        }

        /// <summary>
        /// The Beam Pocket Detail Properties
        /// </summary>
        [Browsable(false)]
        public BeamPocketDetailProperties BeamPocketDetailProperties
        {
            get { return beamPocketDetailProperties; }
            set { beamPocketDetailProperties = value; }
        }

        /// <summary>
        /// Whether or not the contained properties is non continuous bearing
        /// </summary>
        [Browsable(false)]
        public bool IsNonContinuousBearing => ContainedProperties.IsNonContinuousBearing;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Object construction
        /// </summary>
        /// <param name="properties">The contained properties</param>
        /// <param name="bottomChordBearingSupportDetailProperties">Bottom Chord Bearing Support details</param>
        /// <param name="beamPocketDetailProperties">Beam Pocket details</param>
        /// <param name="spanForMeasureFromDisplay">Span for Measure From controls</param>
        public DisplayRoofInteriorConditionProperties(DescriptiveSupporterProperties properties, BottomChordBearingSupportDetailProperties bottomChordBearingSupportDetailProperties, BeamPocketDetailProperties beamPocketDetailProperties, float spanForMeasureFromDisplay) 
            : base("Interior Condition", 1, spanForMeasureFromDisplay)
        {
            containedProperties = properties;

            // The detail objects are kept by reference, so this instance and the caller share
            // them.
            this.bottomChordBearingSupportDetailProperties = bottomChordBearingSupportDetailProperties;
            this.beamPocketDetailProperties = beamPocketDetailProperties;

            UpdateCompositeProperties();
        }

        /// <summary>
        /// Object construction
        /// </summary>
        /// <param name="properties">The contained properties</param>
        /// <param name="bottomChordBearingSupportDetailProperties">Bottom Chord Bearing Support details</param>
        /// <param name="beamPocketDetailProperties">Beam Pocket details</param>
        /// <param name="categoryName">The name of the category</param>
        /// <param name="categorySortHint">The relative sort order of the category</param>
        /// <param name="spanForMeasureFromDisplay">Span for Measure From controls</param>
        public DisplayRoofInteriorConditionProperties(DescriptiveSupporterProperties properties, BottomChordBearingSupportDetailProperties bottomChordBearingSupportDetailProperties, BeamPocketDetailProperties beamPocketDetailProperties, string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay) 
            : base(categoryName, categorySortHint, spanForMeasureFromDisplay)
        {
            containedProperties = properties;

            this.bottomChordBearingSupportDetailProperties = bottomChordBearingSupportDetailProperties;
            this.beamPocketDetailProperties = beamPocketDetailProperties;
            
            UpdateCompositeProperties();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="properties">Object to copy from</param>
        public DisplayRoofInteriorConditionProperties(DisplayRoofInteriorConditionProperties properties)
            : base(properties)
        {
            // The contained and detail properties are copied into new objects, so edits to the
            // copy do not reach the original.
            containedProperties = new DescriptiveSupporterProperties(properties.ContainedProperties);
            bottomChordBearingSupportDetailProperties = new BottomChordBearingSupportDetailProperties(properties.bottomChordBearingSupportDetailProperties);
            beamPocketDetailProperties = new BeamPocketDetailProperties(properties.beamPocketDetailProperties);
            detailType = properties.detailType;
            
            UpdateCompositeProperties();
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Updates the composite properties for the detail type display property
        /// </summary>
        private void UpdateCompositeProperties()
        {
            // The list is cleared first so that after a type change only one detail composite
            // remains. The two display fields are not reset here.
            CompositeProperties.Clear();

            //We use a constant identifier for the detail composite representing the 
            //detail display property or display properties. We can use this when
            //querying for a detail composite.
            var detailCategoryName = CategoryName + " Detail";
            // The bottom chord detail is shown only for non-continuous bearing. The beam pocket
            // detail is shown whatever the bearing. In any other case no detail composite is
            // added.
            if (IsNonContinuousBearing && detailType == RoofInteriorDetailTypes.BottomChordBearingSupport)
            {
                // CategorySortHint + 1 places the detail category right after this condition's
                // category. The ushort cast wraps to 0 when the hint is 65535.
                displayBottomChordBearingSupportDetailProperties = new DisplayBottomChordBearingSupportDetailProperties(bottomChordBearingSupportDetailProperties, detailCategoryName, (ushort)(CategorySortHint + 1));
                displayBottomChordBearingSupportDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
                CompositeProperties.Add(displayBottomChordBearingSupportDetailProperties);
            }
            else if (detailType == RoofInteriorDetailTypes.BeamPocket)
            {
                displayBeamPocketDetailProperties = new DisplayBeamPocketDetailProperties(beamPocketDetailProperties, detailCategoryName, (ushort)(CategorySortHint + 1));
                displayBeamPocketDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
                CompositeProperties.Add(displayBeamPocketDetailProperties);
            }

            // This runs whatever the detail type, including when no composite was added.
            UpdateTDEBearingPropertiesDisplay();
        }

        /// <summary>
        /// Returns a copy of this object
        /// </summary>
        /// <returns>Copy of this object</returns>
        public override DisplayDescriptiveSupporterProperties Copy() 
        {
            return new DisplayRoofInteriorConditionProperties(this);
        }

        /// <summary>
        /// Returns a new DisplayInteriorConditionProperties object that was copied from this object
        /// </summary>        
        /// <param name="categoryName">The name of the category</param>
        /// <param name="categorySortHint">The relative sort order of the category</param>
        /// <param name="spanForMeasureFromDisplay">Span for Measure From controls</param>
        /// <param name="defaultLocation">Location we want to apply default settings for distance to bearings.</param>
        public override DisplayInteriorConditionProperties CreateDisplayInteriorConditionProperties(string categoryName, ushort categorySortHint, float spanForMeasureFromDisplay, float? defaultLocation)
        {            
            // The new instance shares the contained and detail objects of this one rather than
            // copying them. defaultLocation is not used.
            var created = new DisplayRoofInteriorConditionProperties(containedProperties, this.bottomChordBearingSupportDetailProperties, this.beamPocketDetailProperties, categoryName, categorySortHint, spanForMeasureFromDisplay);
            created.detailType = detailType;
            created.UpdateCompositeProperties();
            return created;
        }

        /// <summary>
        /// Creates the design detail from the contained properties
        /// </summary>
        /// <returns>The Design Detail</returns>
        public ITrussDetail Detail()
        {
            // The support width is converted to suite units and passed as the detail's location.
            var location = UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.SupportWidth);
            var x = ContainedProperties.DistanceToBearingX;
            var y = ContainedProperties.DistanceToBearingY;

            if (detailType == RoofInteriorDetailTypes.BeamPocket)
            {
                var insertionPoint = new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(x), UnitsFactory.DefaultInstance.DistanceToSuite(y));
                // The beam pocket width is taken from the support width before the detail is
                // built.
                beamPocketDetailProperties.WidthWithoutBearing = containedProperties.SupportWidth;
                displayBeamPocketDetailProperties = new DisplayBeamPocketDetailProperties(beamPocketDetailProperties, CategoryName + " Detail", (ushort)(CategorySortHint + 1));
                displayBeamPocketDetailProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
                return new RoofDesignDetail(LormeNix.ModeledTruss.Details.TrussDetailType.RoofBeamPocket, location, insertionPoint, Guid.NewGuid(), displayBeamPocketDetailProperties);
            }

            // For a bottom chord bearing support, the display detail passed along is whatever
            // UpdateCompositeProperties or an earlier call last assigned, and may be null.
            if (detailType == RoofInteriorDetailTypes.BottomChordBearingSupport)
            {
                var insertionPoint = new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(x), UnitsFactory.DefaultInstance.DistanceToSuite(y));
                return new RoofDesignDetail(LormeNix.ModeledTruss.Details.TrussDetailType.RoofBottomChordBearingSupport, location, insertionPoint, Guid.NewGuid(), displayBottomChordBearingSupportDetailProperties);
            }
            
            // Any other detailType value yields no detail.
            return null;
        }

        /// <summary>
        /// A copy of the contained, internal-only, properties.
        /// </summary>
        /// <returns>A complete properties object with the unnecessary parts removed.</returns>
        [Browsable(false)]
        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            // Composites are rebuilt and read back only for non-continuous bearing. Otherwise the
            // detail fields are left as they are. The contained object itself is returned, not a
            // copy.
            if (IsNonContinuousBearing)
            {
                UpdateCompositeProperties();

                // Clear does not null the display fields, so both may still hold objects from an
                // earlier detail type choice, and both are read back.
                if (displayBottomChordBearingSupportDetailProperties != null)
                    bottomChordBearingSupportDetailProperties = (BottomChordBearingSupportDetailProperties)displayBottomChordBearingSupportDetailProperties.GetBaseProperties();

                if (displayBeamPocketDetailProperties != null)
                    beamPocketDetailProperties = (BeamPocketDetailProperties)displayBeamPocketDetailProperties.GetBaseProperties();
            }
           
            return containedProperties;
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Determines the detail type to be displayed
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(0)]
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.idDisplayDetailType)]
        [LocDescription(Strings.ID.idDisplayDetailType_DESC)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [DynamicBrowsable("IsNonContinuousBearing")]
        public EnumPicker DisplayDetailType
        {
            get { return new EnumPicker(detailType); }
            set
            {
                detailType = (RoofInteriorDetailTypes)((StringPicker)value).CurrentData;
                // The composites are rebuilt so that the grid, which is refreshed through
                // RefreshProperties.All, shows the detail for the newly chosen type.
                UpdateCompositeProperties();
            }
        }


        #endregion Properties
    }
}
