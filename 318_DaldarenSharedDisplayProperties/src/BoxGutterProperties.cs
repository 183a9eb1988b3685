/*
 * Holds the settings of a box gutter detail and shows them in a property grid. BoxGutterProperties
 * keeps depth, width and parapet height in internal distance units, along with the parapet and
 * vertical counts and a filler-web flag. DisplayBoxGutterProperties wraps its own copy of those
 * settings. Its grid properties read and write that copy directly, and it also exposes the values
 * through IBoxGutterProperties, with distances converted to suite units. Which grid rows are shown
 * depends on IsBoxGutterParapet and on the two counts, and picker edits trigger a full refresh so
 * those visibility flags are evaluated again.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Interfaces;
using LormeNix.ModeledTruss.Details;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Serialization;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Container class for box gutter detail properties.
    /// </summary>
    [Serializable]
    public class BoxGutterProperties : PropertiesBase, IPersist
    {
        #region Fields        
        /// <summary>
        /// Depth, width and parapet height are kept in internal units; the defaults and the display
        /// ranges are converted with DistanceToInternal before they reach these fields.
        /// </summary>
        private float depth;
        private float width;
        /// <summary>
        /// The display class casts this enum to int and compares it with 1 to decide which rows are
        /// visible.
        /// </summary>
        private ParapetCount noOfParapets;
        private float parapetHeight;
        private ParapetVerticalsCount noOfVerticals;
        private bool placeBoxGutterFillerWeb;
        #endregion Fields

        #region constructors

        /// <summary>
        /// Construct a <see cref="BoxGutterProperties"/> object.
        /// Fields are initialized to default values.
        /// </summary>
        public BoxGutterProperties()
        {
            // Fills every field with the defaults from InitializeDefaultValues, so a new instance
            // never depends on field zero values.
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src">Source</param>
        public BoxGutterProperties(BoxGutterProperties src) :
            base(src)
        {
            // Copies all six fields one by one after base(src) has copied the base state; any new
            // field must also be added here, or copies will silently drop it.
            this.noOfParapets = src.noOfParapets;
            this.parapetHeight = src.parapetHeight;
            this.noOfVerticals = src.noOfVerticals;
            this.depth = src.depth;
            this.width = src.width;
            this.placeBoxGutterFillerWeb = src.placeBoxGutterFillerWeb;
        }
      
        #endregion constructors

        #region Properties

        /// <summary>
		/// Display the DistanceProperty Depth
		/// </summary>
		public float Depth
		{
			get { return this.depth; }
            // The internal setters mean only this assembly can change these values directly;
            // outside code edits them through the display wrapper.
            internal set { depth = value; }
		}

		/// <summary>
		/// Display the DistanceProperty Width
		/// </summary>
		public float Width
		{
			get { return this.width; }
            internal set { width = value; }
		}

        /// <summary>
        /// No of Parapets 
        /// </summary>
        public ParapetCount NoOfParapets
        {
            get { return this.noOfParapets; }
            internal set { noOfParapets = value; }
        }

		/// <summary>
		/// Display the DistanceProperty ParapetHeight
		/// </summary>
		public float ParapetHeight
		{
			get { return this.parapetHeight; }
            internal set { parapetHeight = value; }
		}

        /// <summary>
        /// No of Verticals 
        /// </summary>
        public ParapetVerticalsCount NoOfVerticals
        {
            get { return this.noOfVerticals; }
            internal set { noOfVerticals = value; }
        }

		/// <summary>
		/// Display the YesNoProperty PlaceBoxGutterFillerWeb
		/// </summary>
		public bool PlaceBoxGutterFillerWeb
		{
			get { return placeBoxGutterFillerWeb; }
			// Unlike the other properties, this setter is public, so any caller can toggle the
			// filler web.
			set { placeBoxGutterFillerWeb = value; }
		}

        #endregion

        #region Methods

          /// <summary>
        /// Initializes all fields to their default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            // Defaults are 100 mm depth, 150 mm width and 300 mm parapet height, each converted to
            // internal units, plus one parapet, one vertical and no filler web.
            Depth = UnitsFactory.DefaultInstance.DistanceToInternal(100.0f, LengthUnits.MM);
            Width = UnitsFactory.DefaultInstance.DistanceToInternal(150.0f, LengthUnits.MM);
            NoOfParapets = ParapetCount.One;
            ParapetHeight = UnitsFactory.DefaultInstance.DistanceToInternal(300.0f, LengthUnits.MM);
            NoOfVerticals = ParapetVerticalsCount.One;
            PlaceBoxGutterFillerWeb = false;
        }
        
        #endregion Methods

        #region Serialize/Deserialize

        /// <summary>
        /// Construct this type from serialized data.
        /// </summary>
        protected BoxGutterProperties(SerializationInfo info, StreamingContext context)
        {
            // Restoring the fields is left to SerializeHelper.DataIn, which pairs with DataOut in
            // GetObjectData.
            SerializeHelper.DataIn(this, info, context);
        }
        
        /// <summary>
        /// Serialize this type.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion Serialize/Deserialize
    }

	/// <summary>
    /// A displayable version of BoxGutterProperties.
    /// </summary>
	public class DisplayBoxGutterProperties : DisplayPropertiesBase, IBoxGutterProperties
	{
		/// <summary>
		/// This value is reported by CategorySortHint to order the box gutter category.
		/// </summary>
		public const int BoxGutterCategoryIndex = 10;

		/// <summary>
		/// This is the live settings object; every display setter writes into it, and
		/// GetBaseProperties hands out this same reference.
		/// </summary>
		protected BoxGutterProperties containedProperties;
		/// <summary>
		/// This flag decides whether any box gutter row is shown; it is not part of the contained
		/// settings, so the copy constructor leaves it false.
		/// </summary>
		protected bool isBoxGutterParapet;

		/// <summary>
		/// Leaves the contained settings unset; ContainedProperties must be assigned before any
		/// display or interface member is read.
		/// </summary>
		public DisplayBoxGutterProperties()
		{
		}

		public DisplayBoxGutterProperties(DisplayBoxGutterProperties dispProps)
		{
			// A null wrapper or a wrapper with no contents falls back to default settings;
			// otherwise the settings are deep-copied so edits here do not reach the source.
			BoxGutterProperties source = dispProps?.ContainedProperties;
			containedProperties = source != null ? new BoxGutterProperties(source) : new BoxGutterProperties();
		}

		public DisplayBoxGutterProperties(BoxGutterProperties boxGutterProps)
		{
			// The argument must not be null, because the copy constructor reads its fields; the
			// result is an independent copy.
			containedProperties = new BoxGutterProperties(boxGutterProps);
		}

		[Browsable(false)]
		public BoxGutterProperties ContainedProperties
		{
			get { return containedProperties; }
			set { containedProperties = value; }
		}

		[Browsable(false)]
		public bool IsBoxGutterParapet
		{
			get { return isBoxGutterParapet; }
			set { isBoxGutterParapet = value; }
		}

		[Browsable(false)]
		public Strings.ID CategoryName
		{
			get { return Strings.ID.DetailsBoxGutterCategoryName; }
		}

		[Browsable(false)]
		int IBoxGutterProperties.NoOfVerticals
		{
			// The interface receives the enum as a plain int.
			get { return (int)containedProperties.NoOfVerticals; }
		}

		[Browsable(false)]
		public int CategorySortHint
		{
			get { return DisplayBoxGutterProperties.BoxGutterCategoryIndex; }
		}

		[Browsable(false)]
		float IBoxGutterProperties.Depth
		{
			// Interface readers get suite units, while Depth on the contained object stays in
			// internal units.
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.Depth); }
		}

		[Browsable(false)]
		float IBoxGutterProperties.Width
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.Width); }
		}

		[Browsable(false)]
		int IBoxGutterProperties.NoOfParapets
		{
			get { return (int)containedProperties.NoOfParapets; }
		}

		[Browsable(false)]
		float IBoxGutterProperties.ParapetHeight
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(containedProperties.ParapetHeight); }
		}

		[Browsable(false)]
		bool IBoxGutterProperties.PlaceBoxGutterFillerWeb
		{
			get { return containedProperties.PlaceBoxGutterFillerWeb; }
		}

		[Browsable(false)]
		public bool InEditMode { get; set; }

		#region Display Properties

        /// <summary>
        /// Depth and width are shown only for a parapet gutter whose vertical count casts to 1 or
        /// more; a count of 0 hides both rows even when IsBoxGutterParapet is true.
        /// </summary>
        [Browsable(false)]
        public bool BrowsableBoxGutterDepthandWidth
		{ get { return isBoxGutterParapet && (int)containedProperties.NoOfVerticals >= 1; } }

		/// <summary>
		/// Parapet height is shown only for a parapet gutter with at least one parapet.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableParapetHeight
		{ get { return isBoxGutterParapet && (int)containedProperties.NoOfParapets >= 1; } }

        /// <summary>
        /// The filler web row needs both counts to be at least 1, so setting either count to 0
        /// hides it.
        /// </summary>
        [Browsable(false)]
        public bool BrowsablePlaceFillerWeb
		{ get { return isBoxGutterParapet && (int)containedProperties.NoOfVerticals >= 1 && (int)containedProperties.NoOfParapets >= 1; } }

        /// <summary>
        /// Box Gutter No Of Verticals
        /// </summary>
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
        [SortHint(SortHintConsts.BoxGutterNoOfVerticalsSortHint)]
        [LocDisplayName(Strings.ID.NoOfVerticalsDisplayName)]
        [LocDescription(Strings.ID.NoOfVerticalsDescription)]
        [DynamicBrowsable("IsBoxGutterParapet")]
        public EnumPicker DisplayNoOfVerticals
        {
            // Each read builds a new picker from the current enum, and the setter casts
            // CurrentData back. RefreshProperties.All makes the grid query the visibility flags
            // again after an edit.
            get { return new EnumPicker(this.containedProperties.NoOfVerticals); }
            set { this.containedProperties.NoOfVerticals = (ParapetVerticalsCount)value.CurrentData; }
        }

		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
		[SortHint(SortHintConsts.BoxGutterDepthSortHint)]
		[LocDisplayName(Strings.ID.DesignOptionsBoxGutterDepthDisplayName)]
		[LocDescription(Strings.ID.DesignOptionsBoxGutterDepthDescription)]
		[DynamicBrowsable("BrowsableBoxGutterDepthandWidth")]
		public Distance DisplayBoxGutterDepth
		{
			// The grid limits depth to the range from 0 to BoxGutterDepthMax; the setter stores
			// value.Value without checking that range again.
			get { return (new Distance(this.containedProperties.Depth, 0, RoofDetailUtil.BoxGutterDepthMax)); }
			set { this.containedProperties.Depth = value.Value; }
		}

		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
		[SortHint(SortHintConsts.BoxGutterWidthSortHint)]
		[LocDisplayName(Strings.ID.DesignOptionsBoxGutterWidthDisplayName)]
		[LocDescription(Strings.ID.DesignOptionsBoxGutterWidthDescription)]
		[DynamicBrowsable("BrowsableBoxGutterDepthandWidth")]
		public Distance DisplayBoxGutterWidth
		{
			// The width limit is 1000 mm, converted to internal units on every read.
			get { return (new Distance(this.containedProperties.Width, 0, UnitsFactory.DefaultInstance.DistanceToInternal(1000.0f, LengthUnits.MM))); }
			set { this.containedProperties.Width = value.Value; }
		}

        /// <summary>
        /// Box Gutter No Of Parapets 
        /// </summary>
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
        [SortHint(SortHintConsts.BoxGutterNoOfParapetSortHint)]
        [LocDisplayName(Strings.ID.NoOfParapetsDisplayName)]
        [LocDescription(Strings.ID.NoOfParapetsDescription)]
        [DynamicBrowsable("IsBoxGutterParapet")]
        public EnumPicker DisplayNoOfParapet
        {
            // This follows the same picker pattern as the vertical count; changing it can show or
            // hide the parapet height and filler web rows.
            get { return new EnumPicker(this.containedProperties.NoOfParapets); }
            set { this.containedProperties.NoOfParapets = (ParapetCount)value.CurrentData; }
        }

		[DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
		[SortHint(SortHintConsts.BoxGutterParapetHeightSortHint)]
		[LocDisplayName(Strings.ID.DesignOptionsBoxGutterParapetHeightDisplayName)]
		[LocDescription(Strings.ID.DesignOptionsBoxGutterParapetHeightDescription)]
		[DynamicBrowsable("BrowsableParapetHeight")]
		public Distance DisplayParapetHeight
		{
			// The grid limits parapet height to the range from 0 to ParapetHeightMax.
			get { return (new Distance(this.containedProperties.ParapetHeight, 0, RoofDetailUtil.ParapetHeightMax)); }
			set { this.containedProperties.ParapetHeight = value.Value; }
		}	

        /// <summary>
        /// Place Filler Web
        /// </summary>
        [DynamicBrowsableConfig(LormeNix.Settings.Configuration.CompanyLormeNix)]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.DetailsBoxGutterCategoryName, SortHintConsts.BoxGutterCategorySortHint)]
        [SortHint(SortHintConsts.BoxGutterFillerWebSortHint)]
        [LocDisplayName(Strings.ID.PlaceBoxGutterFillerWebDisplayName)]
        [LocDescription(Strings.ID.PlaceBoxGutterFillerWebDescription)]
        [DynamicBrowsable("BrowsablePlaceFillerWeb")]
        public YesNo DisplayPlaceFillerWeb
        {
            // This goes through ContainedProperties, which is the same object as the field used
            // elsewhere, so the edit lands in the shared settings.
            get { return new YesNo(ContainedProperties.PlaceBoxGutterFillerWeb); }
            set { ContainedProperties.PlaceBoxGutterFillerWeb = value.Value; }
        }

        #endregion

		#region DisplayProperties overrides

		/// <summary>
		/// Returns a reference to the contained properties object.
		/// </summary>
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			// Returns the live reference, not a copy, so callers that change it change this
			// wrapper's data.
			return ContainedProperties;
		}

		/// <summary>
		/// Name of this category.
		/// </summary>
		[Browsable(false)]
		override public string DisplayPropertyName
		{
			// Both the display name and the type name return the same localized string.
			get { return Strings.Tools; }
		}
		/// <summary>
		/// Name of this category.
		/// </summary>
		[Browsable(false)]
		override public string DisplayPropertyTypeName
		{
			get { return Strings.Tools; }
		}

		#endregion
	}
}
