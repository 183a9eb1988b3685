/*
 * Presents one speed-web zone's settings as rows of a property grid, reading and writing through
 * the SpeedWebZoneProperties object held in _containedProperties. Each visible property builds a
 * new picker, YesNo, Distance or Quantity from the contained value on get, and writes the chosen
 * value back on set, so the grid keeps no state of its own. Webbing direction and web pattern pass
 * through static helpers: one set maps model enums to display enums, and another maps picker
 * indexes back to model enums, so list order is a shared contract. Private flags derived from
 * WebbingDirection decide which rows are browsable, and changing the direction makes the grid
 * requery them.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.ExtensionMethods;
using Daldaren.Utilities;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using ModeledTruss = LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
        public class DisplaySpeedWebZoneProperties : CompositeDisplayProperties, IDisplayRoofTrussDetailProperty,
                                                IDisplaySpeedWebZoneProperties
        {
                #region Data

                /// <summary>
                /// The settings that every display property reads and writes. The two constructors
                /// taking a SpeedWebZoneProperties, and the ContainedProperties setter, store the
                /// caller's own instance, so grid edits land in that shared object. The interface
                /// constructor and the SpeedWebZoneProperties setter instead store a newly
                /// constructed instance built from their argument.
                /// </summary>
                private SpeedWebZoneProperties _containedProperties;
                /// <summary>
                /// Defaults to the localized speed-web-zone text; only the four-argument
                /// constructor replaces it, together with _categorySortHint.
                /// </summary>
                private string _categoryName = Strings.Text(Strings.ID.TrussDetail_SpeedWebZone);
                private Int32 _categorySortHint = 1;
                private bool _inEditMode;

                #endregion

                #region Properties

                /// <summary>
                /// Hidden from the grid. Unlike the SpeedWebZoneProperties property, this getter
                /// never creates an instance, and the display properties below dereference it
                /// directly, so it is expected to be non-null after construction.
                /// </summary>
                [Browsable(false)]
                public SpeedWebZoneProperties ContainedProperties
                {
                        get
                        {
                                return _containedProperties;
                        }

                        set
                        {
                                _containedProperties = value;
                        }
                }

                /// <summary>
                /// Returns the same object as ContainedProperties, reached through
                /// GetBaseProperties and cast to IRoofTrussDetailProperty.
                /// </summary>
                [Browsable(false)]
                public IRoofTrussDetailProperty ContainedDetailProperties
                {
                        get
                        {
                                return (IRoofTrussDetailProperty)this.GetBaseProperties();
                        }
                }

                /// <summary>
                /// Interface view of the contained settings. The getter creates a default instance
                /// when the field is null, so it does not return null. The setter replaces the
                /// field with a new SpeedWebZoneProperties built from the value, rather than
                /// keeping the value itself.
                /// </summary>
                [Browsable(false)]
                public LormeNix.ModeledTruss.ISpeedWebZoneProperties SpeedWebZoneProperties
                {
                        get
                        {
                                if (_containedProperties == null)
                                {
                                        _containedProperties = new SpeedWebZoneProperties();
                                }

                                return _containedProperties;
                        }
                        set
                        {
                                _containedProperties = new SpeedWebZoneProperties(value);
                        }
                }

                /// <summary>
                /// The name and the type name both return the same localized speed-web-zone text.
                /// </summary>
                [Browsable(false)]
                public override string DisplayPropertyName
                {
                        get { return Strings.Text(Strings.ID.TrussDetail_SpeedWebZone); }
                }

                [Browsable(false)]
                public override string DisplayPropertyTypeName
                {
                        get { return Strings.Text(Strings.ID.TrussDetail_SpeedWebZone); }
                }

                [Browsable(false)]
                public String CategoryName
                {
                        get { return _categoryName; }
                }

                // this category sort hint takes affect only if it is different than what is assumed based upon list order
                // so if multi-features use different hints for the same category, the last one wins, so stick to same hints for each category
                // the hint is from 1 on, same as item order in feature list
                [Browsable(false)]
                public Int32 CategorySortHint
                {
                        get { return _categorySortHint; }
                }

                [Browsable(false)]
                public bool InEditMode
                {
                        get { return _inEditMode; }
                        set { _inEditMode = value; }
                }

                /// <summary>
                /// Each get builds a new picker. Its current item is the display form of
                /// WebbingPattern, and its list comes from GetAvailableWebPatterns. On set, only
                /// the picker's CurrentIndex is used, mapped through GetWebPatternEnum, so the list
                /// order and the index mapping must stay in step. For example, choosing Warren
                /// gives index 2, which maps back to the model's Warren.
                /// </summary>
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [SortHint(1)]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneWebPattern)]
                [LocDescription(Strings.ID.TrussDetail_ZoneWebPattern_desc)]
                public EnumPicker DisplayZoneWebPatternType
                {
                        get { return new EnumPicker(GetDisplayWoodWebPatternFromWebPattern(this.ContainedProperties.WebbingPattern), GetAvailableWebPatterns()); }
                        set { this.ContainedProperties.WebbingPattern = GetWebPatternEnum(value.CurrentIndex); }
                }

                /// <summary>
                /// RefreshProperties.All makes the grid requery every property after this value
                /// changes. That requery re-evaluates the IsChaseType, IsEndLocationBrowsable and
                /// IsEqualPanelType flags, which show or hide the rows below.
                /// </summary>
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [SortHint(10)]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneDirection)]
                [LocDescription(Strings.ID.TrussDetail_ZoneDirection_desc)]
                [RefreshProperties(RefreshProperties.All)]
                public EnumPicker DisplayWebbingDirection
                {
                        get
                        {
                                // The current item is the display enum for the model direction,
                                // and the list holds the eight directions in the fixed order that
                                // GetWebbingDirectionEnum expects.
                                EnumPicker picker = new EnumPicker(GetDisplayWebbingDirectionFromDirection(this.ContainedProperties.WebbingDirection),
                                                                        GetAvailableWebbingDirections());
                                return picker;
                        }

                        set
                        {
                                // Converts the picked index back to the model enum. For example,
                                // Converging sits at index 6 in the list and maps to the model's
                                // Converging; any index outside the list falls back to Vertical.
                                this.ContainedProperties.WebbingDirection = GetWebbingDirectionEnum(value.CurrentIndex);
                        }
                }


                /// <summary>
                /// Built directly from the model's WebStartLocationEnum value, with no display
                /// mapping. The setter casts CurrentData back to that enum, so the picker must
                /// carry values of that type.
                /// </summary>
                [SortHint(12)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneWebStartLocation)]
                [LocDescription(Strings.ID.TrussDetail_ZoneWebStartLocation_desc)]
                public EnumPicker DisplayStartWebEnd
                {
                        get
                        {
                                return new EnumPicker(ContainedProperties.StartLocation);
                        }
                        set
                        {
                                this.ContainedProperties.StartLocation = (LormeNix.ModeledTruss.WebStartLocationEnum)value.CurrentData;
                        }
                }

                /// <summary>
                /// Uses the same WebStartLocationEnum as the start location. Shown only when
                /// IsEndLocationBrowsable holds, which is the exact opposite of the condition for
                /// DisplayOppositeWebEndToBearing, so the grid shows exactly one of these two rows.
                /// </summary>
                [SortHint(14)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("IsEndLocationBrowsable")]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneWebEndLocation)]
                [LocDescription(Strings.ID.TrussDetail_ZoneWebEndLocation_desc)]
                public EnumPicker DisplayOppositeWebEnd
                {
                        get
                        {
                                return new EnumPicker(ContainedProperties.EndLocation);
                        }
                        set
                        {
                                this.ContainedProperties.EndLocation = (LormeNix.ModeledTruss.WebStartLocationEnum)value.CurrentData;
                        }
                }

                /// <summary>
                /// Shown for directions where the end location row is hidden: Multiple, NorthWest,
                /// Equal and Converging. RefreshProperties.All makes the grid requery all rows
                /// after this yes/no changes.
                /// </summary>
                [SortHint(16)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("IsOppositeEndBrowsable")]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneOpEndToBearing)]
                [LocDescription(Strings.ID.TrussDetail_ZoneOpEndToBearingDesc)]
                [RefreshProperties(RefreshProperties.All)]
                public YesNo DisplayOppositeWebEndToBearing
                {
                        get
                        {
                                return new YesNo(ContainedProperties.IsOppositeEndToBearing);
                        }
                        set
                        {
                                ContainedProperties.IsOppositeEndToBearing = value.Value;
                        }
                }

                /// <summary>
                /// Shown only for the chase directions, Vertical and Single. The Distance is given
                /// the stored width together with 0 and 10 feet converted to internal units, the
                /// same range DisplayMaximumOpening uses.
                /// </summary>
                [SortHint(30)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("IsChaseType")]
                [LocDisplayName(Strings.ID.TrussDetail_LowerChaseOpening)]
                [LocDescription(Strings.ID.TrussDetail_LowerChaseOpening_desc)]
                public Distance DisplayMinimumOpening
                {
                        get
                        {
                                // The 10-foot limit is converted through the default units factory
                                // on every get, so it follows whatever internal length unit that
                                // factory uses.
                                return new Distance(ContainedProperties.MinimumChaseWidth,
                                                        0.0f,
                                                        UnitsFactory.DefaultInstance.DistanceToInternal(10, Daldaren.Shared.Units.LengthUnits.Feet));
                        }

                        set
                        {
                                ContainedProperties.MinimumChaseWidth = value.Value;
                        }
                }

                [SortHint(31)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("IsChaseType")]
                [LocDisplayName(Strings.ID.TrussDetail_UpperChaseOpening)]
                [LocDescription(Strings.ID.TrussDetail_UpperChaseOpening_desc)]
                public Distance DisplayMaximumOpening
                {
                        get
                        {
                                return new Distance(ContainedProperties.MaximumChaseWidth,
                                                    0.0f,
                                                    UnitsFactory.DefaultInstance.DistanceToInternal(10, Daldaren.Shared.Units.LengthUnits.Feet));
                        }

                        set
                        {
                                ContainedProperties.MaximumChaseWidth = value.Value;
                        }
                }

                /// <summary>
                /// Hidden for Equal and Converging, where DisplayNumberOfWebs is shown instead.
                /// Both rows are driven by IsEqualPanelType, this one with a leading '!', so
                /// exactly one of them is visible at a time.
                /// </summary>
                [SortHint(40)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("!IsEqualPanelType")]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneMaxWebLengthHorizontal)]
                [LocDescription(Strings.ID.TrussDetail_ZoneMaxWebLengthHorizontalDesc)]
                public Distance DisplayMaxHorizontalLength
                {
                        get
                        {
                                // The low limit of 1 inch and the high limit of 20 feet are
                                // converted to internal length units on each get, before they are
                                // handed to the Distance.
                                float low = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Daldaren.Shared.Units.LengthUnits.Inches);
                                float high = UnitsFactory.DefaultInstance.DistanceToInternal(20, Daldaren.Shared.Units.LengthUnits.Feet);
                                return new Distance(ContainedProperties.HorizontalWebLength, low, high);
                        }

                        set
                        {
                                ContainedProperties.HorizontalWebLength = value.Value;
                        }
                }

                /// <summary>
                /// Shown only for the Equal and Converging directions. The Quantity is given the
                /// stored count with a range of 1 to 99.
                /// </summary>
                [SortHint(45)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("IsEqualPanelType")]
                [LocDisplayName(Strings.ID.TrussDetail_ZoneNumWebsDesc)]
                [LocDescription(Strings.ID.TrussDetail_ZoneNumWebsesc)]
                public Quantity DisplayNumberOfWebs
                {
                        get
                        {
                                return new Quantity(ContainedProperties.NumberOfWebs, 1, 99);
                        }

                        set
                        {
                                // The Quantity value is cast to Int32, which drops any fraction
                                // toward zero; for example, 3.7 becomes 3.
                                ContainedProperties.NumberOfWebs = (Int32)value.Value;
                        }
                }

                /// <summary>
                /// Shown only when BrowsableAPOnly is true, that is, when the program runs in the
                /// TrussView configuration.
                /// </summary>
                [SortHint(46)]
                [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
                [DynamicBrowsable("BrowsableAPOnly")]
                [LocDisplayName(Strings.ID.TrussDetail_zoneWebPerpToBC)]
                [LocDescription(Strings.ID.TrussDetail_zoneWebPerpToBCDesc)]
                public YesNo DisplayMakeWebsPerpToBC
                {
                        get
                        {
                                return new YesNo(ContainedProperties.MakeWebsPerpToBC);
                        }

                        set
                        {
                                ContainedProperties.MakeWebsPerpToBC = value.Value;
                        }
                }

                #endregion // Properties

                #region Methods

                /// <summary>
                /// Starts from a new default SpeedWebZoneProperties, so the display properties have
                /// contained settings to read straight away.
                /// </summary>
                public DisplaySpeedWebZoneProperties()
                {
                        _containedProperties = new SpeedWebZoneProperties();
                }// DisplaySpeedWebZoneProperties

                /// <summary>
                /// Stores a new SpeedWebZoneProperties built from the interface argument, rather
                /// than the argument itself.
                /// </summary>
                public DisplaySpeedWebZoneProperties(LormeNix.ModeledTruss.ISpeedWebZoneProperties speedWebZoneProperties)
                {
                        _containedProperties = new SpeedWebZoneProperties(speedWebZoneProperties);
                }// DisplaySpeedWebZoneProperties

                /// <summary>
                /// Keeps the caller's object, so grid edits change it directly. The category name
                /// and sort hint keep their defaults.
                /// </summary>
                public DisplaySpeedWebZoneProperties(SpeedWebZoneProperties speedWebZoneProperties)
                {
                        _containedProperties = speedWebZoneProperties;
                }// DisplaySpeedWebZoneProperties

                /// <summary>
                /// Shares the caller's object in the same way as the previous constructor. It also
                /// sets the category name and sort hint, which the DynamicCategorySortHint
                /// attributes reach by the names CategoryName and CategorySortHint.
                /// </summary>
                public DisplaySpeedWebZoneProperties(SpeedWebZoneProperties speedWebZoneProperties, String categoryName, Int32 categorySortHint)
                {
                        _containedProperties = speedWebZoneProperties;
                        _categoryName = categoryName;
                        _categorySortHint = categorySortHint;
                }// end DisplaySpeedWebZoneProperties

                public override SettingCategory SettingDefaultCategory
                {
                        get { return DefaultSettingCategories.RoofTrussDetail; }
                }

                /// <summary>
                /// The base properties object is the contained settings; this is what
                /// ContainedDetailProperties casts and returns.
                /// </summary>
                override public LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
                {
                        return ContainedProperties;
                }

                /// <summary>
                /// Constructs a new Guid on each read, but always with the same value.
                /// </summary>
                [Browsable(false)]
                public Guid SettingsID
                {
                        get { return new Guid("C76B33B9-5AE0-4423-9CFD-2E2D08FA830B"); }
                }

                /// <summary>
                /// Maps each of the eight model directions to the display enum of the same name;
                /// any other value is shown as Vertical.
                /// </summary>
                internal static WebbingDirectionEnum GetDisplayWebbingDirectionFromDirection(LormeNix.ModeledTruss.WebbingDirectionEnum direction)
                {
                        switch (direction)
                        {
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical:
                                        return WebbingDirectionEnum.Vertical;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Single:
                                        return WebbingDirectionEnum.Single;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Multiple:
                                        return WebbingDirectionEnum.Multiple;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.NorthWest:
                                        return WebbingDirectionEnum.NorthWest;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.SouthEast:
                                        return WebbingDirectionEnum.SouthEast;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Equal:
                                        return WebbingDirectionEnum.Equal;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Converging:
                                        return WebbingDirectionEnum.Converging;
                                case LormeNix.ModeledTruss.WebbingDirectionEnum.Parallel:
                                        return WebbingDirectionEnum.Parallel;
                                default:
                                        return WebbingDirectionEnum.Vertical;
                        }
                }

                /// <summary>
                /// The order of this array is the picker index contract: position 0 is Vertical and
                /// position 7 is Parallel, matching the cases in GetWebbingDirectionEnum.
                /// </summary>
                internal static Enum[] GetAvailableWebbingDirections()
                {
                        return new Enum[] {WebbingDirectionEnum.Vertical,
                                                WebbingDirectionEnum.Single,
                                                WebbingDirectionEnum.Multiple,
                                                WebbingDirectionEnum.NorthWest,
                                                WebbingDirectionEnum.SouthEast,
                                                WebbingDirectionEnum.Equal,
                                                WebbingDirectionEnum.Converging,
                                                WebbingDirectionEnum.Parallel};
                }

                /// <summary>
                /// The inverse of the array order above. Indexes outside 0 to 7, including a
                /// negative index, return Vertical.
                /// </summary>
                internal static LormeNix.ModeledTruss.WebbingDirectionEnum GetWebbingDirectionEnum(Int32 pickerIndex)
                {
                        switch (pickerIndex)
                        {
                                case 0:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical;
                                case 1:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Single;
                                case 2:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Multiple;
                                case 3:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.NorthWest;
                                case 4:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.SouthEast;
                                case 5:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Equal;
                                case 6:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Converging;
                                case 7:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Parallel;
                                default:
                                        return LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical;
                        }
                }

                /// <summary>
                /// Only Vees, NVees and Warren have display forms; any other model pattern is shown
                /// as Vees.
                /// </summary>
                internal static WoodWebPatternEnum GetDisplayWoodWebPatternFromWebPattern(LormeNix.ModeledTruss.WebPatternTypeEnum webPattern)
                {
                        switch (webPattern)
                        {
                                case LormeNix.ModeledTruss.WebPatternTypeEnum.Vees:
                                        return WoodWebPatternEnum.Vees;
                                case LormeNix.ModeledTruss.WebPatternTypeEnum.NVees:
                                        return WoodWebPatternEnum.NVees;
                                case LormeNix.ModeledTruss.WebPatternTypeEnum.Warren:
                                        return WoodWebPatternEnum.Warren;
                                default:
                                        return WoodWebPatternEnum.Vees;
                        }
                }

                /// <summary>
                /// The index order is 0 Vees, 1 NVees and 2 Warren, which GetWebPatternEnum relies
                /// on.
                /// </summary>
                internal static Enum[] GetAvailableWebPatterns()
                {
                        return new Enum[] { WoodWebPatternEnum.Vees, WoodWebPatternEnum.NVees, WoodWebPatternEnum.Warren };
                }

                /// <summary>
                /// Any index other than 0, 1 or 2 returns Vees.
                /// </summary>
                internal static LormeNix.ModeledTruss.WebPatternTypeEnum GetWebPatternEnum(Int32 pickerIndex)
                {
                        switch (pickerIndex)
                        {
                                case 0:
                                        return LormeNix.ModeledTruss.WebPatternTypeEnum.Vees;
                                case 1:
                                        return LormeNix.ModeledTruss.WebPatternTypeEnum.NVees;
                                case 2:
                                        return LormeNix.ModeledTruss.WebPatternTypeEnum.Warren;
                                default:
                                        return LormeNix.ModeledTruss.WebPatternTypeEnum.Vees;
                        }
                }

                /// <summary>
                /// Compares only against another DisplaySpeedWebZoneProperties, delegating to
                /// DoPropertiesMatch on the two contained objects. A null argument, or any other
                /// implementation of the interface, fails the type test and gives false.
                /// </summary>
                public bool AreSame(IDisplaySpeedWebZoneProperties other)
                {
                        if (other is DisplaySpeedWebZoneProperties)
                        {
                                SpeedWebZoneProperties swzpOther =
                                        ((DisplaySpeedWebZoneProperties)other).ContainedProperties;
                                return _containedProperties.DoPropertiesMatch(swzpOther);
                        }
                        else
                        {
                                return false;
                        }
                }

                /// <summary>
                /// Clears the composite list and adds nothing to it. The list therefore stays
                /// empty, and both GetProperties overrides run this again on every call before the
                /// base class collects descriptors.
                /// </summary>
                private void SetCompositeProperties()
                {
                        this.CompositeProperties.Clear();
                }

                /// <summary>
                /// The composite list is refilled only while it is empty; the base class then
                /// builds the descriptor collection.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties()
                {
                        if (this.CompositeProperties.Count == 0)
                        {
                                SetCompositeProperties();
                        }

                        return base.GetProperties();
                }

                public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
                {
                        if (this.CompositeProperties.Count == 0)
                        {
                                SetCompositeProperties();
                        }

                        return base.GetProperties(attributes);
                }

                /// <summary>
                /// True for Vertical and Single, the directions that show the lower and upper chase
                /// opening rows; also part of IsEndLocationBrowsable.
                /// </summary>
                private bool IsChaseType
                {
                        get
                        {
                                return (this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Vertical ||
                                                this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Single);
                        }
                }


                /// <summary>
                /// True for the chase directions and for SouthEast and Parallel. This decides
                /// between the end location row and the opposite-end-to-bearing row.
                /// </summary>
                private bool IsEndLocationBrowsable
                {
                        get
                        {
                                return (this.IsChaseType || this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.SouthEast ||
                                                this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Parallel);
                        }
                }

                /// <summary>
                /// Always the negation of IsEndLocationBrowsable, which keeps the two end rows
                /// mutually exclusive. For example, Equal hides the end location and shows the
                /// bearing choice.
                /// </summary>
                private bool IsOppositeEndBrowsable
                {
                        get
                        {
                                return !this.IsEndLocationBrowsable;
                        }
                }

                /// <summary>
                /// True for Equal and Converging. It shows DisplayNumberOfWebs and, through the '!'
                /// form, hides DisplayMaxHorizontalLength.
                /// </summary>
                private bool IsEqualPanelType
                {
                        get
                        {
                                return (this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Equal ||
                                                this.ContainedProperties.WebbingDirection == LormeNix.ModeledTruss.WebbingDirectionEnum.Converging);
                        }
                }

                /// <summary>
                /// Read by name through DynamicBrowsable on DisplayMakeWebsPerpToBC; true only in
                /// the TrussView configuration.
                /// </summary>
                [Browsable(false)]
                private bool BrowsableAPOnly
                {
                        get
                        {
                                return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussView);
                        }
                }
                #endregion // Methods
        }
}
