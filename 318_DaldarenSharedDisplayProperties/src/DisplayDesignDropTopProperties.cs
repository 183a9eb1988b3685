/*
 * Presents a DesignDropTopProperties object in a property grid. Each public Display property reads
 * from or writes to the wrapped droptopProperties instance, which ContainedProperties exposes.
 * Scheme names come from the SchemeMapping callback, and choosing a scheme copies that scheme's
 * values into the wrapped object. The class also keeps its own picker state: outlookerSize, the
 * two cached stacked chord types and the spacing orientation. The seeding constructor sets this
 * state and the getters and setters refresh it. The members named in the DynamicBrowsable
 * attributes read it to show or hide dependent rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using Daldaren.EntityManager;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.UI;
using static Daldaren.Shared.Units;
using static Daldaren.SuiteHelpers.Facilities;
using RakingTopChordData = LormeNix.ModeledTruss.RakingTopChordData;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// DisplayDesignDropTopProperties
	/// </summary>
	[Serializable]
	public class DisplayDesignDropTopProperties : DisplayPropertiesBase, LormeNix.DisplayProperties.IDisplaySavablePropertiesTemplate
	{
        /// <summary>
        /// Returns the live wrapped instance. Edits made through it change this object's state
        /// directly and bypass the Display setters and their side effects, such as the cached chord
        /// fields.
        /// </summary>
        [Browsable(false)]
        public DesignDropTopProperties ContainedProperties
        {
            get { return this.droptopProperties; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Design DropTop Properties"; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "Design DropTop Properties"; }
        }

        /// <summary>
        /// Invokes the SchemeMapping callback on every read, so the callback must be assigned
        /// before the grid asks whether DisplaySchemes is browsable. An empty scheme list hides the
        /// picker.
        /// </summary>
        [Browsable(false)]
        private bool HaveValidSchemes
        {
            get
            {
                return this.SchemeMapping().Any();
            }
        }

        [Browsable(false)]
        private bool IsNorthAmerica
        {
            get { return ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.NorthAmerica); }
        }

		#region IDisplaySavablePropertiesTemplate Members

		[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.GE_TRUSSPROPERTIES_SCHEMES_DISPLAYNAME)]
		[LocDescription(Daldaren.LocalizedStrings.Strings.ID.GE_TRUSSPROPERTIES_SCHEMES_DESCRIPTION)]
		[SortHint(0)]
		[CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_TYPE_CATEGORY, 0)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("HaveValidSchemes")]
		public StringPicker DisplaySchemes
		{
			get
			{
                // Lists the scheme names in the order the callback yields them, with the current
                // SchemeUsed value as the selection.
                return new StringPicker(
                            new List<string>(from s in this.SchemeMapping()
                                             select s.Name), this.ContainedProperties.SchemeUsed);
			}
			set
            {
				// The name is stored before the lookup. FirstOrDefault then takes the first scheme
				// with that name, so duplicate names resolve to the earliest one. When no scheme
				// matches, UpdatePropertiesFromScheme receives null.
				string newScheme = (string)value.CurrentData;
				this.ContainedProperties.SchemeUsed = newScheme;
				var selectedScheme = (from s in this.SchemeMapping()
											  where s.Name == newScheme
											  select (SchemedDropTopProperties)s.Properties).FirstOrDefault();
                this.ContainedProperties.UpdatePropertiesFromScheme(selectedScheme);
			}
		}
		#endregion

        #region public properties - Dimension Group

        [LocDisplayName(Strings.ID.GE_TRUSSPROPERTIES_MEMBERDEPTH_DISPLAYNAME)]
        [LocDescription(Strings.ID.GE_TRUSSPROPERTIES_MEMBERDEPTH_DESCRIPTION)]
        [SortHint(1)]
        [CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_DIMENSION_CATEGORY, 10)]
        public EnumPicker DisplayMemberDepth
        {
            get
            {
                // Refreshes outlookerSize from the current depth on every read, so
                // IsDropDistanceEnabled follows the depth last read here. The lookup uses exact
                // float matches: 5.5 gives OS2X6, but 5.49 gives OS_CUSTOM.
                outlookerSize = outlookerMemberDepthsInSizes(this.ContainedProperties.OutlookerMemberDepth);

                return new EnumPicker(outlookerSize);
            }
            set
            {
                // The picker value is read as a StringPicker's CurrentData and cast to
                // OutlookerSizes. Its integer value then indexes outlookerMemberDepthsInInches, so
                // the enum order and the array order must agree.
                outlookerSize = (OutlookerSizes)((StringPicker)value).CurrentData;
                droptopProperties.OutlookerMemberDepth = outlookerMemberDepthsInInches[(int)outlookerSize];

                // Only update droptop if outlooker size is not CUSTOM
                if (outlookerSize != OutlookerSizes.OS_CUSTOM)
                {
                    // For a standard size the drop distance follows the depth. For example, OS2X8
                    // writes 7.25 to both OutlookerMemberDepth and DropTopDistance.
                    droptopProperties.DropTopDistance = outlookerMemberDepthsInInches[(int)outlookerSize];
                }
                else
                {
                    // A custom size resets the drop distance to 3.5 inches, converted to internal
                    // units. The user can then edit it through DisplayDropTopDistance, which is
                    // browsable only in this case.
                    ContainedProperties.DropTopDistance = UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, LengthUnits.Inches);
                }
            }
        }

        [LocDisplayName(Strings.ID.GE_TRUSSPROPERTIES_DROPTOPDISTANCE_DISPLAYNAME)]
        [LocDescription(Strings.ID.GE_TRUSSPROPERTIES_DROPTOPDISTANCE_DESCRIPTION)]
        [DynamicBrowsable("IsDropDistanceEnabled")]
        [SortHint(2)]
        [CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_DIMENSION_CATEGORY, 10)]
        [DisplayNameIndent(1)]
        public Distance DisplayDropTopDistance
        {
            get
            {
                // The editor range runs from 0 to 120 inches in internal units. The setter stores
                // value.Value as given.
                float dMin = UnitsFactory.DefaultInstance.DistanceToInternal(0, LengthUnits.Inches);
                float dMax = UnitsFactory.DefaultInstance.DistanceToInternal(120f, LengthUnits.Inches);
                return new Distance(this.droptopProperties.DropTopDistance, dMin, dMax);
            }
            set
            {
                this.droptopProperties.DropTopDistance = value.Value;
            }
        }

        [LocDisplayName(Strings.ID.GE_TRUSSPROPERTIES_STACKEDCHORDS_DISPLAYNAME)]
        [LocDescription(Strings.ID.GE_TRUSSPROPERTIES_STACKEDCHORDS_DESCRIPTION)]
        [SortHint(3)]
        [CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_RAKE_CATEGORY, 20)]
		[RefreshProperties(RefreshProperties.All)]
        public ExpandableItemsPicker<EnumPicker> DisplayStackedChords
        {
            get
            {
                // The pickers are built from the cached leftStackedChord and rightStackedChord
                // fields, not from droptopProperties. Those fields therefore have to stay in step
                // with the wrapped object; the setter below and the seeding constructor keep them
                // so.
                EnumPicker leftStackedChordPicker = new EnumPicker(leftStackedChord);
                EnumPicker rightStackedChordPicker = new EnumPicker(rightStackedChord);

                List<ExpandablePickerItem<EnumPicker>> expandableItems = new List<ExpandablePickerItem<EnumPicker>>()
                {
                    new ExpandablePickerItem<EnumPicker>(leftStackedChordPicker , Strings.ID.GE_TRUSSPROPERTIES_LEFTRAKINGTOPCHORDTYPE_DISPLAYNAME , Strings.ID.GE_TRUSSPROPERTIES_LEFTRAKINGTOPCHORDTYPE_DESCRIPTION),
                    new ExpandablePickerItem<EnumPicker>(rightStackedChordPicker , Strings.ID.GE_TRUSSPROPERTIES_RIGHTRAKINGTOPCHORDTYPE_DISPLAYNAME , Strings.ID.GE_TRUSSPROPERTIES_RIGHTRAKINGTOPCHORDTYPE_DESCRIPTION)
                };

                return new ExpandableItemsPicker<EnumPicker>(expandableItems);
            }
            set
            {
                // Items are matched by their localized display text against Strings.Text of the
                // IDs used when building them. An item whose name matches neither ID is ignored.
                foreach (var item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.GE_TRUSSPROPERTIES_LEFTRAKINGTOPCHORDTYPE_DISPLAYNAME))
                    {
                        // The chord type is written to the wrapped object first. The cached field
                        // is then derived from it by casting between the two enum types, which
                        // depends on their underlying values lining up.
                        this.ContainedProperties.LeftRakingTopChordType = (RakingTopChordData.RakingTopChordTypes)((StringPicker)item.DisplayItem).CurrentData;
                        leftStackedChord = (TrussStackedChordType)droptopProperties.LeftRakingTopChordType;
                        if (leftStackedChord == TrussStackedChordType.EndOnly)
                        {
                            // Choosing EndOnly resets that side's heel offset to 2 in
                            // LengthUnits.IF, converted to internal units, and overwrites any
                            // earlier offset. Other chord types leave the offset untouched.
                            this.ContainedProperties.LeftHeelOffset = UnitsFactory.DefaultInstance.DistanceToInternal(2f, LengthUnits.IF);
                        }
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.GE_TRUSSPROPERTIES_RIGHTRAKINGTOPCHORDTYPE_DISPLAYNAME))
                    {
                        this.ContainedProperties.RightRakingTopChordType = (RakingTopChordData.RakingTopChordTypes)((StringPicker)item.DisplayItem).CurrentData;
                        rightStackedChord = (TrussStackedChordType)droptopProperties.RightRakingTopChordType;
                        if (rightStackedChord == TrussStackedChordType.EndOnly)
                        {
                            this.ContainedProperties.RightHeelOffset = UnitsFactory.DefaultInstance.DistanceToInternal(2f, LengthUnits.IF);
                        }
                    }
                }
            }
        }

        [LocDisplayName(Strings.ID.GE_UDLINEEDGEDISTANCE_DISPLAYNAME)]
        [LocDescription(Strings.ID.GE_UDLINEEDGEDISTANCE_DESCRIPTION)]
        [SortHint(4)]
        [CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_STACKEDCHORDOFFSET_CATEGORY, 30)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicBrowsable("IsDisplayStackedChordOffsetDistances")]
        public ExpandableItemsPicker<Distance> DisplayStackedChordOffsetDistances
        {
            get
            {
                // Both heel offsets share one editor range, 0 to 50 in LengthUnits.IF, converted
                // to internal units.
                float dMin = UnitsFactory.DefaultInstance.DistanceToInternal(0, LengthUnits.IF);
                float dMax = UnitsFactory.DefaultInstance.DistanceToInternal(50f, LengthUnits.IF);
                Distance leftOffsetDistance = new Distance(droptopProperties.LeftHeelOffset, dMin, dMax);
                Distance rightOffsetDistance = new Distance(droptopProperties.RightHeelOffset, dMin, dMax);

                List<ExpandablePickerItem<Distance>> expandableItems = new List<ExpandablePickerItem<Distance>>()
                {
                    new ExpandablePickerItem<Distance>(leftOffsetDistance ,
                                                          Strings.ID.GE_TRUSSPROPERTIES_LEFTSTACKEDCHORDOFFSET_DISPLAYNAME ,
                                                          Strings.ID.GE_TRUSSPROPERTIES_LEFTSTACKEDCHORDOFFSET_DESCRIPTION),
                    new ExpandablePickerItem<Distance>(rightOffsetDistance ,
															Strings.ID.GE_TRUSSPROPERTIES_RIGHTSTACKEDCHORDOFFSET_DISPLAYNAME ,
                                                              Strings.ID.GE_TRUSSPROPERTIES_RIGHTSTACKEDCHORDOFFSET_DESCRIPTION)
                };
                
                return new ExpandableItemsPicker<Distance>(expandableItems);
            }
            set
            {
                // Matches items by localized name in the same way as the stacked chord setter and
                // writes each distance straight into the wrapped object.
                foreach (var item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.GE_TRUSSPROPERTIES_LEFTSTACKEDCHORDOFFSET_DISPLAYNAME))
                    {
                        this.ContainedProperties.LeftHeelOffset = item.DisplayItem.Value;
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.GE_TRUSSPROPERTIES_RIGHTSTACKEDCHORDOFFSET_DISPLAYNAME))
                    {
                        this.ContainedProperties.RightHeelOffset = item.DisplayItem.Value;
                    }
                }
            }
        }

        [LocDisplayName(Strings.ID.GE_TRUSSPROPERTIES_UDLINESPACINGORIENTATION_DISPLAYNAME)]
        [LocDescription(Strings.ID.GE_TRUSSPROPERTIES_UDLINESPACINGORIENTATION_DESCRIPTION)]
        [SortHint(5)]
        [CategorySortHint(Strings.ID.GE_TRUSSPROPERTIES_STACKEDCHORDOFFSET_CATEGORY, 30)]
        [DynamicBrowsable("IsDisplayStackedChordOffsetDistances")]
        public EnumPicker StackedChordOffsetOrientation
        {
            get
            {
                // Only the left orientation is read, because the grid presents a single
                // orientation for both sides.
                this.memberSpacingOrientation = (RoofMemberSpacingOrientationType)ContainedProperties.LeftHeelOffsetOrientation;
                return new EnumPicker(this.memberSpacingOrientation);
            }
            set
            {
                // One choice is written to the left orientation, the right orientation and the
                // cached field, so all three are equal after any edit made here.
                this.ContainedProperties.LeftHeelOffsetOrientation = (RakingTopChordData.MemberSpacingOrientation)((StringPicker)value).CurrentData;
                this.ContainedProperties.RightHeelOffsetOrientation = (RakingTopChordData.MemberSpacingOrientation)((StringPicker)value).CurrentData;
                this.memberSpacingOrientation = (RoofMemberSpacingOrientationType)((StringPicker)value).CurrentData;
            }
        }
        #endregion public properties - stack chord properties
        #region private functions

        /// <summary>
        /// Wraps a fresh DesignDropTopProperties. The chord fields stay EndOnly, and outlookerSize
        /// keeps its enum default until the DisplayMemberDepth getter first runs.
        /// </summary>
        public DisplayDesignDropTopProperties()
        {
            droptopProperties = new DesignDropTopProperties();
        }

        /// <summary>
        /// Use the seed to set up the default state of this display prop object
        /// </summary>
        public DisplayDesignDropTopProperties(DesignDropTopProperties DropTopProperties)
        {
            // The seed is passed to the DesignDropTopProperties copy constructor, so edits made
            // through this object's setters go to the new instance rather than to
            // DropTopProperties.
            droptopProperties = new DesignDropTopProperties(DropTopProperties);

            //parse member depth to the sizes from custom
            outlookerSize = OutlookerSizes.OS_CUSTOM;
            // Unlike outlookerMemberDepthsInSizes, this loop accepts any depth within
            // Tolerance.HundredthInch and casts the array index to OutlookerSizes. For example, a
            // depth near 9.25 matches index 3. If nothing matches, OS_CUSTOM stays.
            for (int i = 0; i < outlookerMemberDepthsInInches.Count(); i++)
            {
                if (Tolerance.IsNearEqual(DropTopProperties.OutlookerMemberDepth, outlookerMemberDepthsInInches[i], Tolerance.HundredthInch))
                {
                    outlookerSize = (OutlookerSizes)i;
                    break;
                }
            }

            // Seeds the cached picker state from the source object by casting between the model
            // enums and the display enums.
            this.leftStackedChord = (TrussStackedChordType)DropTopProperties.LeftRakingTopChordType;
            this.rightStackedChord = (TrussStackedChordType)DropTopProperties.RightRakingTopChordType;
            this.memberSpacingOrientation = (RoofMemberSpacingOrientationType)DropTopProperties.LeftHeelOffsetOrientation;
        }

        /// <summary>
        /// Are the drop distance properties enabled
        /// </summary>
        internal bool IsDropDistanceEnabled
        {
            get
            {
                // Shows the drop distance row only for the custom size. It depends on whichever of
                // the constructor, getter or setter last assigned outlookerSize.
                return this.outlookerSize == OutlookerSizes.OS_CUSTOM;
            }
        }

        internal bool IsDisplayStackedChordOffsetDistances
        {
            get
            {
                // Reads the wrapped object directly. The offset rows appear when either side is
                // EndOnly.
                return droptopProperties.LeftRakingTopChordType == RakingTopChordData.RakingTopChordTypes.EndOnly ||
                       droptopProperties.RightRakingTopChordType == RakingTopChordData.RakingTopChordTypes.EndOnly;
            }
        }

        private TrussStackedChordType leftStackedChord = TrussStackedChordType.EndOnly;
        private TrussStackedChordType rightStackedChord = TrussStackedChordType.EndOnly;
        private OutlookerSizes outlookerSize;
        /// <summary>
        /// Indexed by the integer value of OutlookerSizes in both the setter and the seeding
        /// constructor. The entries are written to OutlookerMemberDepth and DropTopDistance without
        /// unit conversion.
        /// </summary>
        private float[] outlookerMemberDepthsInInches = { 3.5f, 5.5f, 7.25f, 9.25f, 11.25f, 0 };

        internal OutlookerSizes outlookerMemberDepthsInSizes(float memberDepth)
        {
            // Any depth that is not exactly one of the five listed values falls through to
            // OS_CUSTOM.
            OutlookerSizes result = OutlookerSizes.OS_CUSTOM;
            switch (memberDepth)
            {
                case 3.5f:
                    result = OutlookerSizes.OS2X4;
                    break;
                case 5.5f:
                    result = OutlookerSizes.OS2X6;
                    break;
                case 7.25f:
                    result = OutlookerSizes.OS2X8;
                    break;
                case 9.25f:
                    result = OutlookerSizes.OS2X10;
                    break;
                case 11.25f:
                    result = OutlookerSizes.OS2X12;
                    break;
                default:
                    break;
            }
            return result;
        }

		private RoofMemberSpacingOrientationType memberSpacingOrientation;

		#endregion private functions

        #region internal variables

		DesignDropTopProperties droptopProperties;
		/// <summary>
		/// Holds the scheme callback. It is invoked as a delegate by HaveValidSchemes and by both
		/// accessors of DisplaySchemes.
		/// </summary>
		private SchemeDropTopCallback _schemes;

        [Browsable(false)]
		public SchemeDropTopCallback SchemeMapping
		{
			get { return _schemes; }
			set { _schemes = value; }
		}

		#endregion

	}
}
