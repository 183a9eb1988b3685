/*
 * Presents a SchemedDropTopProperties object in a property grid. Each displayed property builds a
 * fresh picker or Distance from the contained object on every read, and writes the user's choice
 * back to it on set. SortHint and CategorySortHint set the grid order. RefreshProperties.All on
 * the depth, stacked chord and offset pickers makes the grid query every row again after an edit,
 * so the DynamicBrowsable helpers can show or hide dependent rows. The contained object holds all
 * the values that count; GetBaseProperties returns it, and the class also keeps a library settings
 * accessor for job settings.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using LormeNix.DisplayProperties;
	using LormeNix.ModeledTruss.RakingTopChordData;
	using Daldaren.LocalizedStrings;
	using static Daldaren.Shared.Units;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections.Generic;
	using LormeNix.Settings;
	using LormeNix.Geometry.Utilities;

	/// <summary> DisplayPropertyBase Wrapper for the display of the SchemedDropTopProperties </summary>
	public class DisplaySchemedDropTopProperties : DisplayPropertiesBase, IJobSettings
    {
		private LormeNix.Settings.ILibrarySettingsAccessor librarySettingsAccessor;

		private float[] outlookerMemberDepthsInInches = new float[]{
			3.5f,
			5.5f,
			7.25f,
			9.25f,
			11.25f,
			0f};


		/// <summary>
		/// Cache of the orientation last read or written by StackedChordOffsetOrientation; the
		/// contained properties hold the left and right values that are actually kept.
		/// </summary>
		private RoofMemberSpacingOrientationType memberSpacingOrientation;
		private SchemedDropTopProperties containedProperties;

		/// <summary> Constructor. </summary>
		public DisplaySchemedDropTopProperties()
			: base()
		{
            // Starts from the contained object's InitializeDefaultValues: no drop top, zero drop
            // distance, 24 suite-unit heel offsets in plan orientation, and EndOnly chords on both
            // sides.
            containedProperties = new SchemedDropTopProperties();
        }

		/// <summary> Constructor </summary>
		public DisplaySchemedDropTopProperties(SchemedDropTopProperties props) 
		{
			// Wraps a new instance built from props, so grid edits change that instance and not
			// props; read ContainedProperties to get the result.
			containedProperties = new SchemedDropTopProperties(props);
		}

		public DisplaySchemedDropTopProperties(ISchemedRakingTopChordData props)
		{
			// Builds the contained object from interface data, deriving an outlooker depth from
			// the drop distance and keeping the source's scheme name.
			containedProperties = new SchemedDropTopProperties(props);
		}

		/// <summary> The contained PropertiesBase-derived object </summary>
		[Browsable(false)]
		public SchemedDropTopProperties ContainedProperties => this.containedProperties;

		[Browsable(false)]
		bool IsNorthAmerica => ApplicationConfiguration.IsCurrentConfiguration((LormeNix.Settings.Configuration)7);

		#region ___________________Category = Drop Top_____________________________________
		/// <summary> Outlooker Depth </summary>
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((int)Strings.ID.SchemedOutlookerDepth_CategorySortHint, 10)]
		[LocDisplayName((int)Strings.ID.SchemedOutlookerDepth_DisplayName)]
		[LocDescription((int)Strings.ID.SchemedOutlookerDepth_DisplayDescription)]
		public MaterialDepthPicker DisplayMemberDepth 
		{
			// Built on each read from the current depth's Size; when no depth was stored, the
			// contained getter falls back to a default outlooker material and that is what the
			// picker shows.
			get => MaterialDepthPicker.NewInstance(containedProperties.OutlookerMemberDepth.Size, Daldaren.Materials.MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang, true, FacilityAccessor);
			set
			{
				// Going through the contained setter matters: a non-custom depth also overwrites
				// the drop distance with its Size, while a custom node leaves the distance for the
				// user to type.
				ContainedProperties.OutlookerMemberDepth = value.ContainedMaterialDepthSelection.SelectedMat;
			}
		}

		/// <summary> drop distance </summary>
		[SortHint(2)]
		[CategorySortHint((int)Strings.ID.SchemedOutlookerDepth_CategorySortHint, 10)]
		[LocDisplayName((int)Strings.ID.SchemedDropDistances_DisplayName)]
		[LocDescription((int)Strings.ID.SchemedDropDistances_DisplayDescription)]
		[DynamicBrowsable(nameof(IsDropDistanceEnabled))]
		[DisplayNameIndent(1)]
		public Distance DisplayDropTopDistance
		{
			get
			{
				// The grid limits run from 0 to 10 inches and are converted to internal units so
				// they compare with DropTopDistanceInInternalUnits; the row is browsable only
				// while the depth is a custom node.
				float minDropDist = UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, LengthUnits.Inches);
				float maxDropDist = UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, LengthUnits.Inches);
				return new Distance(containedProperties.DropTopDistanceInInternalUnits, minDropDist, maxDropDist);
			}
			// Stored through the internal-units setter, which converts the value back to suite
			// units for storage.
			set => ContainedProperties.DropTopDistanceInInternalUnits = value.Value;
		}

		#endregion

		#region ___________________Category = Stacked Chords_____________________________________
		/// <summary>
		/// Left and right stacked chord types, shown as two expandable enum pickers; the setter
		/// matches them back by their labels and keeps the EntireChord pairing rule.
		/// </summary>
		[SortHint(3)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((int)Strings.ID.SchemedStackedChord_CategorySortHint, 20)]
		[LocDisplayName((int)Strings.ID.SchemedStackedChord_DisplayName)]
		[LocDescription((int)Strings.ID.SchemedStackedChord_DisplayDescription)]
		public ExpandableItemsPicker<EnumPicker> DisplayStackedChords
		{
			get
			{
				EnumPicker leftChordTypeDisplay = new EnumPicker(this.ContainedProperties.LeftStackedChordType);
				EnumPicker rightChordTypeDisplay = new EnumPicker(this.ContainedProperties.RightStackedChordType);

				List<ExpandablePickerItem<EnumPicker>> chordTypes = new List<ExpandablePickerItem<EnumPicker>>() 
				{ 
					new ExpandablePickerItem<EnumPicker>(leftChordTypeDisplay, Strings.ID.SchemedLeftStackedChord_DisplayName, Strings.ID.SchemedLeftStackedChord_DisplayDescription),
					new ExpandablePickerItem<EnumPicker>(rightChordTypeDisplay, Strings.ID.SchemedRightStackedChord_DisplayName, Strings.ID.SchemedRightStackedChord_DisplayDescription)
				};
				return new ExpandableItemsPicker<EnumPicker>(chordTypes);
			}
			set 
			{
				// These flags remember which side was set to EntireChord, so the pairing rule
				// below can run after both items have been read.
				bool IsLeftChordEntireChord = false;
				bool IsRightChordEntireChord = false;
				foreach (ExpandablePickerItem<EnumPicker> pickerItem in value.ExpandableItems) 
				{
					TrussStackedChordType stackedChordType = (TrussStackedChordType)pickerItem.DisplayItem.CurrentData;
					// Items are matched by their localized display text, so these labels must
					// equal the ones the getter assigned; an item that matches neither label is
					// ignored.
					if (pickerItem.DisplayName == Strings.Text(Strings.ID.SchemedLeftStackedChord_DisplayName)) 
					{
						IsLeftChordEntireChord = stackedChordType == TrussStackedChordType.EntireChord;
						ContainedProperties.LeftStackedChordType = stackedChordType;
					} else if (pickerItem.DisplayName == Strings.Text(Strings.ID.SchemedRightStackedChord_DisplayName)) 
					{
						IsRightChordEntireChord = stackedChordType == TrussStackedChordType.EntireChord;
						ContainedProperties.RightStackedChordType = stackedChordType;
					}
				}

				//These conditions coorectly deal with setting the independent left and right because we have only two items and both are exclusive so a larger set
				//of rules relating to this option is not necessary
				if (IsLeftChordEntireChord && !IsRightChordEntireChord) 
				{
					// EntireChord on one side forces it on the other. For example, left
					// EntireChord with right EndOnly ends with both EntireChord. If both were
					// EntireChord and only the left is changed to EndOnly, the right stays
					// EntireChord, and the next branch sets the left back.
					ContainedProperties.RightStackedChordType = TrussStackedChordType.EntireChord;
				} else if (!IsLeftChordEntireChord & IsRightChordEntireChord) 
				{
					// Mirror case: right EntireChord with the left set to anything else makes the
					// left EntireChord too.
					ContainedProperties.LeftStackedChordType = TrussStackedChordType.EntireChord;
				}
			}
		}

		/// <summary>
		/// Left and right heel offsets shown together, each limited to 0 to 50 inches in internal
		/// units; browsable only while at least one side uses EndOnly.
		/// </summary>
		[SortHint(4)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint((int)Strings.ID.SchemedStackedChordOffset_CategorySortHint, 30)]
		[LocDisplayName((int)Strings.ID.SchemedStackedChordOffset_DisplayName)]
		[LocDescription((int)Strings.ID.SchemedStackedChordOffset_DisplayDescription)]
		[DynamicBrowsable(nameof(IsDisplayStackedChordOffsetEnabled))]
		public ExpandableItemsPicker<Distance> DisplayStackedChordOffsetDistances
		{
			get
            {
				float minOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, LengthUnits.Inches);
				float maxOffset = UnitsFactory.DefaultInstance.DistanceToInternal(50.0f, LengthUnits.Inches);

				Distance leftOffsetDistance = new Distance(this.ContainedProperties.LeftHeelOffsetInInternalUnits, minOffset, maxOffset);
				Distance rightOffsetDistance = new Distance(this.ContainedProperties.RightHeelOffsetInInternalUnits, minOffset, maxOffset);

				List<ExpandablePickerItem<Distance>> heelOffsetsList = new List<ExpandablePickerItem<Distance>>()
				{
					new ExpandablePickerItem<Distance>(leftOffsetDistance, Strings.ID.SchemedLeftStackedChordOffset_DisplayName, Strings.ID.SchemedLeftStackedChordOffset_DisplayDescription),
					new ExpandablePickerItem<Distance>(rightOffsetDistance, Strings.ID.SchemedRightStackedChordOffset_DisplayName, Strings.ID.SchemedRightStackedChordOffset_DisplayDescription)
				};
				return new ExpandableItemsPicker<Distance>(heelOffsetsList);
			}
			set
			{
				foreach( ExpandablePickerItem<Distance> pickerObj in value.ExpandableItems )
                {
					// Uses the same label matching as the stacked chord setter; values go through
					// the internal-units setters, which convert them to suite units.
					if( pickerObj.DisplayName == Strings.Text(Strings.ID.SchemedLeftStackedChordOffset_DisplayName))
                    {
						this.ContainedProperties.LeftHeelOffsetInInternalUnits = pickerObj.DisplayItem.Value;
                    }
					else if( pickerObj.DisplayName == Strings.Text(Strings.ID.SchemedRightStackedChordOffset_DisplayName))
                    {
						this.ContainedProperties.RightHeelOffsetInInternalUnits = pickerObj.DisplayItem.Value;
					}
                }
			}
		}

		[SortHint(5)]
		[CategorySortHint((int)Strings.ID.SchemedStackedChordOffset_CategorySortHint, 30)]
		[LocDisplayName((int)Strings.ID.SchemedStackedChordOrientation_DisplayName)]
		[LocDescription((int)Strings.ID.SchemedStackedChordOrientation_DisplayDescription)]
		[DynamicBrowsable(nameof(IsDisplayStackedChordOffsetEnabled))]
		public EnumPicker StackedChordOffsetOrientation
        {
			get
            {
				// Only the left orientation is read; the cast to the roof spacing type relies on
				// both enums sharing numeric values.
				this.memberSpacingOrientation = (RoofMemberSpacingOrientationType)this.ContainedProperties.LeftHeelOffsetOrientation;
				return new EnumPicker(this.memberSpacingOrientation);
			}
			set
			{
				// One choice drives both sides, so after any set the left and right orientations
				// are equal.
				this.ContainedProperties.LeftHeelOffsetOrientation = (MemberSpacingOrientation)value.CurrentData;
				this.ContainedProperties.RightHeelOffsetOrientation = (MemberSpacingOrientation)value.CurrentData;
				this.memberSpacingOrientation = (RoofMemberSpacingOrientationType)value.CurrentData;
			}
        }
		#endregion

		#region Visibility Helpers_______________________________________________________________________________________________________
		/// <summary>
		/// True only for a custom depth node, matching the contained setter, which copies the size
		/// into the drop distance for every other depth.
		/// </summary>
		internal bool IsDropDistanceEnabled => this.ContainedProperties.OutlookerMemberDepth.IsCustomNode;

		/// <summary>
		/// The offset and orientation rows show when either side is EndOnly and hide when neither
		/// side is.
		/// </summary>
		internal bool IsDisplayStackedChordOffsetEnabled => this.ContainedProperties.LeftStackedChordType == TrussStackedChordType.EndOnly ||
																this.ContainedProperties.RightStackedChordType == TrussStackedChordType.EndOnly;
        #endregion

        #region ___________________DisplayPropertiesBase Members_______________________________________________________________________________
        /// <summary> Gets the name of the of this instance</summary>
        [Browsable(false)]
		public override string DisplayPropertyName => this.DisplayPropertyTypeName;

		/// <summary> Gets the type name of the of this instance. This must be overridden in each concrete derived type of DisplayPropertyBase </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.DropTop);

		/// <summary> SettingCategory to be used if can not be found at runtime </summary>
		[Browsable(false)]
		public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.Roof_Truss;

		/// <summary> Gets thecontained properties object </summary>
		public override PropertiesBase GetBaseProperties()
		{
			// Returns the live contained object rather than a copy, so changes made through it are
			// seen by this wrapper's properties.
			return this.ContainedProperties;
		}

		public override Image GetDisplayImage()
		{
			// Loads the drop top icon from the shared image archive by its resource name.
			return ImageArchiveCustom.GetCommonImage("truss.inputDropTop.ico");
		}
		#endregion

        #region IJobSettings Implementation

        /// <summary>
        /// Identifies individual instances of DisplayPropertiesBase derived classes.
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID => new Guid("B39D2C74-71B6-4E9F-A5FF-C3FEDB42C5C8");

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get => this.librarySettingsAccessor;
            set => this.librarySettingsAccessor = value;
        }
        #endregion
    }
}
