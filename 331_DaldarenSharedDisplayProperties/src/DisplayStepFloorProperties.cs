using System;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.LocalizedStrings;
using Daldaren.Validation;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;
using Daldaren.Security;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This is StepFloor Container display properties.
    /// </summary>
    [Serializable]
    public class DisplayStepFloorProperties : CompositeDisplayProperties, BribeLioSettings
    {
        #region Properties

        /// <summary>
        /// If using Asia/Pacific units, this switch controls whether or not
        /// showing all possible styles of StepFloor include Sloped or not.
        /// This is used when "Editting Properties" flag is not set
        /// and the Load Methodology is ASD.  In all other situations
        /// this switch has no meaning.
        /// </summary>
        private bool _editingIsSloped = false; // Store editted value in case we toggle back from Sloped.

        [Browsable(false)]
        public bool EditingIsSloped { get { return _editingIsSloped; } set { _editingIsSloped = value; } }

        private StepFloorProperties containedProperties;

        [Browsable(false)]
        public StepFloorProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }

        private bool edittingProperties;

        [Browsable(false)]
        public bool EdittingProperties
        {
            get
            {
                // True only when a level container is attached; without one, the sheet always acts
                // as if a new step is being entered, whatever the stored flag says.
                return null != levelProperties && edittingProperties;
            }
            set
            {
                edittingProperties = value;
            }
        }

        private FloorContainerProperties levelProperties;

        [Browsable(false)]
        public FloorContainerProperties LevelProps
        {
            get
            {
                // Returns a default container when none is attached, so the visibility checks
                // below never meet null. The default is not kept, so levelProperties stays null,
                // EdittingProperties stays false and no level category is added.
                if (null == levelProperties)
                {
                    return new FloorContainerProperties();
                }
                return levelProperties;
            }
        }

        // Categories:
        private const ushort CATEGORY_INPUT = 1;
        private const ushort CATEGORY_GENERAL = 2;
        private const ushort CATEGORY_LEVEL = 3;
        private const ushort CATEGORY_DECKING = 4;
        private const ushort CATEGORY_LOADING = 5;
        private const ushort CATEGORY_AUTO_PACKER = 6;

        #endregion

        #region Constructors

        public DisplayStepFloorProperties()
            : base()
        {
            containedProperties = StepFloorProperties.New();
            UpdateCompositeProperties(null);
        }

        public DisplayStepFloorProperties(DisplayStepFloorProperties dispProps, FloorContainerProperties levelProps)
            : this(dispProps.ContainedProperties, levelProps)
        {
            // Reads the source's EdittingProperties getter, so the flag comes across as false when
            // the source had no level container.
            edittingProperties = dispProps.EdittingProperties;
        }

        public DisplayStepFloorProperties(StepFloorProperties props, FloorContainerProperties levelProps)
        {
            // Works on a copy made by StepFloorProperties.New, so edits on this sheet go to this
            // sheet's own StepFloorProperties object.
            containedProperties = StepFloorProperties.New(props);
            levelProperties = levelProps;
            // Called with no job portal, so the loading sheet is built without building code
            // ranges or building code until the sheet is rebuilt with one.
            UpdateCompositeProperties(null);
        }

        public DisplayStepFloorProperties(StepFloorProperties props)
        {
            containedProperties = StepFloorProperties.New(props);
            levelProperties = null;
            UpdateCompositeProperties(null);
        }

        /// <summary>
        /// NEEDED for Framing Info Properties as there is no original container on which
        /// to base on.
        /// </summary>
        /// <param name="jobPortal"></param>
        private void UpdateCompositeProperties(IJobPortalEx jobPortal = null)
        {
            // Cleared first so that setting ViewedAsProperties again rebuilds the child sheets
            // rather than adding a second copy of each.
            CompositeProperties.Clear();

            // Child sheets are added only when viewed as properties; otherwise the composite list
            // stays empty.
            if (ViewedAsProperties)
            {
                if (null != levelProperties)
                {
                    DisplayGeneralFloorContainerProperties dispLevelProps = new DisplayGeneralFloorContainerProperties(LevelProps);
                    dispLevelProps.CategoryHint = CATEGORY_LEVEL;
                    dispLevelProps.CategoryName = Strings.ID.str22396;
                    dispLevelProps.IsFloorContainer = false;
                    CompositeProperties.Add(dispLevelProps);
                }

                // Decking and loading categories exist only for Asia/Pacific units.
                if (ContainedProperties.IsAsiaPacific)
                {
                    DisplayFloorDeckingProperties dispDeckProps = new DisplayFloorDeckingProperties(ContainedProperties.DeckingProps);
                    dispDeckProps.CategoryHint = CATEGORY_DECKING;
                    dispDeckProps.InFloorContainer = false;
                    // Each rebuild makes new child sheets and hooks these handlers to the new
                    // ones.
                    dispDeckProps.PropertyValueChanged +=
                        new PropertyValueChangedDelegate(DeckingPropertiesChanged);
                    CompositeProperties.Add(dispDeckProps);

                    DisplayFloorLoadingProperties dispLoadProps = new DisplayFloorLoadingProperties(
                        ContainedProperties.LoadingProps,
                        true,
                        (null != jobPortal) ? jobPortal.Job.EngineeringSetup.BuildingCodeRanges : null,
                        (null != jobPortal) ? jobPortal.Job.EngineeringSetup.BuildingCode : null);
                    dispLoadProps.CategoryHint = CATEGORY_LOADING;
                    dispLoadProps.ShowCeilingLoadingProps = false;
                    dispLoadProps.PropertyValueChanged +=
                        new PropertyValueChangedDelegate(LoadingPropertiesChanged);
                    CompositeProperties.Add(dispLoadProps);
                }
            }
        }

        private void DeckingPropertiesChanged(IDisplayProperties container)
        {
            // The handler replaces ContainedProperties with a new object carrying a copy of the
            // child's decking values, so the two sheets do not share one decking object.
            DisplayFloorDeckingProperties dispDeckingProps = container as DisplayFloorDeckingProperties;
            ContainedProperties = StepFloorProperties.New_DeckingProps(
                ContainedProperties,
                FloorDeckingProperties.New(dispDeckingProps.ContainedProperties));
        }

        private void LoadingPropertiesChanged(IDisplayProperties container)
        {
            DisplayFloorLoadingProperties dispLoadProps = container as DisplayFloorLoadingProperties;
            ContainedProperties = StepFloorProperties.New_LoadingProps(
                ContainedProperties,
                FloorLoadingProperties.New(dispLoadProps.ContainedProperties));
        }

        #endregion

        #region Input Method
        #region Input Method Properties

        [DynamicBrowsable("!EdittingProperties")]
        [SortHint(CATEGORY_INPUT)]
        [CategorySortHint(Strings.ID.str22394, CATEGORY_INPUT)]
        [LocDisplayName(Strings.ID.str8772)]
        [LocDescription(Strings.ID.str8773)]
        public EnumPicker DisplayInputMethod
        {
            get
            {
                return new EnumPicker(ContainedProperties.InputMethod);
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_InputMethod(ContainedProperties, (FloorContainerProperties.ContainerInputMethod)(value.CurrentData));
            }
        }
        #endregion
        #endregion

        #region General
        #region General Properties

        /// <summary>
        /// If using Asia/Pacific units, this CALCULATED switch is used to control whether or not
        /// showingall possible styles of StepFloor include Sloped or not.  It controls the 
        /// visibility of the Step Option property.
        /// </summary>
        [Browsable(false)]
        private bool ShowAllStepOptions
        {
            get
            {
                if (SecurityChecker.DisableSlopedStepFeature)
                {
                    return false;
                }
                else
                {
                    // An existing step that is already Sloped keeps Sloped in the list so its
                    // current value can still be shown. Any other existing step is limited to
                    // NoStep and TopStep. A new step sees all options unless the sloped feature is
                    // disabled.
                    return (ContainedProperties.StepOption == StepFloorProperties.StepOptions.Sloped) ? true : !edittingProperties;
                }
            }
        }

        //Based on the Selected Units System, tells me if the feature should be shown or not
        [Browsable(false)]
        public bool BrowsableStepOption
        {
            get { return ContainedProperties.IsAsiaPacific; }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does not yet have the functionality to distinguish Top Step from Sloped.  So, Sloped is assumed.  There are two different
        //ways to turn off Sloped calculations though.  One is here via the Properties Viewer, but the other is throught the Defaults
        //Editor with the Settings Control.  Keep in mind that they are are two independent checks to see if Sloped is possible or not.
        [DynamicBrowsable("BrowsableStepOption")]
        [SortHint(CATEGORY_INPUT)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22401)]
        [LocDescription(Strings.ID.str22402)]
        [RefreshProperties(RefreshProperties.All)]  //Needed because of Browsable check relying on "CompositeDesign.IsAsiaPacificUnits"
        public EnumPicker DisplayStepOption
        {
            get
            {
                //Is ASD Methodology turned on without Sloped Calculations?  If so, don't show them for this property.
                if (ShowAllStepOptions)
                {
                    return new EnumPicker(ContainedProperties.StepOption);
                }
                else
                {
                    return new EnumPicker(ContainedProperties.StepOption, new Enum[] { StepFloorProperties.StepOptions.NoStep, StepFloorProperties.StepOptions.TopStep });
                }
            }
            set
            {
                StepFloorProperties.StepOptions value2 = (StepFloorProperties.StepOptions)value.CurrentData;
                // Any choice other than Sloped is always accepted. Sloped is accepted for a new
                // step, or for an existing step only when EditingIsSloped is set; otherwise the
                // choice is dropped and the stored option is left unchanged.
                bool sloped = (value2 != StepFloorProperties.StepOptions.Sloped) ? true : !edittingProperties;
                if (_editingIsSloped || sloped)
                {
                    ContainedProperties = StepFloorProperties.New_StepOption(ContainedProperties, (StepFloorProperties.StepOptions)value2);
                }
                return;
            }

        }

        [Browsable(false)]
        public bool SlopedStepPropertiesVisible
        {
            get
            {
                if (SecurityChecker.DisableSlopedStepFeature)
                {
                    return false;
                }
                return (ContainedProperties.IsAsiaPacific && ContainedProperties.StepOption == StepFloorProperties.StepOptions.Sloped);
            }
        }

        [Browsable(false)]
        public bool BrowsableStepOffset
        {
            // The offset shows only for Asia/Pacific units with a flat step. It is hidden for
            // NoStep and when the sloped fields are shown instead.
            get { return ContainedProperties.IsAsiaPacific && ContainedProperties.StepOption != StepFloorProperties.StepOptions.NoStep && !SlopedStepPropertiesVisible; }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does not yet have the functionality to distinguish Top Step from Sloped.  So, Sloped is assumed.  There are two different
        //ways to turn off Sloped calculations though.  One is here via the Properties Viewer, but the other is throught the Defaults
        //Editor with the Settings Control.  Keep in mind that they are are two independent checks to see if Sloped is possible or not.
        [DynamicBrowsable("BrowsableStepOffset")]
        [SortHint(10)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22403)]
        [LocDescription(Strings.ID.str22404)]
        [DisplayNameIndent(1)]
        public UnitDisplayTypes.DistancePicker DisplayStepOffset
        {
            get
            {
                // The two preset choices offered in the picker are 35/16 and 45/16 of the length
                // unit, which is 2.1875 and 2.8125.
                float[] defaultValues = new float[]
                {
                    UnitsFactory.DefaultInstance.DistanceToInternal(35F, Daldaren.Shared.Units.LengthUnits.SxthInch),
                    UnitsFactory.DefaultInstance.DistanceToInternal(45F, Daldaren.Shared.Units.LengthUnits.SxthInch)
                };

                // The drop is capped at the member depth less 3/8 of the length unit. For example,
                // with a depth of 12, the maximum is 11.625. With no level container there is no
                // cap.
                float maximum = (null == levelProperties) ? float.MaxValue
                    : levelProperties.MemberDepth - UnitsFactory.DefaultInstance.DistanceToInternal(
                        3F, Shared.Units.LengthUnits.Eigths);

                return new UnitDisplayTypes.DistancePicker(containedProperties.StepDropDistance,
                    Shared.Units.ToleranceDistance, maximum,
                    defaultValues, UnitsFactory.DefaultInstance.UnitDistance);
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_StepDropDistance(
                        ContainedProperties,
                        value.Value);
            }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does not yet have the functionality to handle hold down.  Another words, it will only show up in Metric regions as those
        //are the only templates that use the Engineering.StepFloorForAP.cs, which has this feature.
        [SortHint(11)]
        [DynamicBrowsable("SlopedStepPropertiesVisible")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22405)]
        [LocDescription(Strings.ID.str22406)]
        [DisplayNameIndent(1)]
        public Distance DisplayHighEndOffset
        {
            get
            {
                // The high end offset is limited to between 0 and 8/8, that is, one whole length
                // unit.
                return new Distance(ContainedProperties.HighEndOffSet, 0F,
                    UnitsFactory.DefaultInstance.DistanceToInternal(8F, Shared.Units.LengthUnits.Eigths));
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_HighEndOffset(
                        ContainedProperties,
                        value.Value);
            }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does not yet have the functionality to distinguish Top Step from Sloped.  So, Sloped is assumed.  There are two different
        //ways to turn off Sloped calculations though.  One is here via the Properties Viewer, but the other is throught the Defaults
        //Editor with the Settings Control.  Keep in mind that they are are two independent checks to see if Sloped is possible or not.
        [SortHint(12)]
        [DynamicBrowsable("SlopedStepPropertiesVisible")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22407)]
        [LocDescription(Strings.ID.str22408)]
        [DisplayNameIndent(1)]
        public Slope DisplaySlopeValue
        {
            get
            {
                // The slope for a sloped step is limited to between 0 and 0.5 in 12.
                return new Slope(ContainedProperties.Pitch, 0F, UnitsFactory.DefaultInstance.SlopeToInternal(0.5F, Shared.Units.AngleUnits.Rise12));
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_Slope(
                        ContainedProperties,
                        value.Value);
            }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //IS currently showing this feature because it is a literal and there are no other factors.
        [SortHint(13)]
        [DynamicBrowsable("SlopedStepPropertiesVisible")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22409)]
        [LocDescription(Strings.ID.str22410)]
        [DisplayNameIndent(1)]
        public Distance DisplayLowEnd
        {
            get
            {
                // This property has no setter, so the low end value is shown but cannot be edited
                // here.
                return new Distance(ContainedProperties.LowEndValue);
            }
        }
        #endregion

        #region General Properties
        [Browsable(false)]
        public bool IsDropDistanceTopChordDepthIncrement
        {
            get
            {
                float topChordDepth = LevelProps.TrussFramingProps.FloorTrussProps.TopChordDepth;
                // This is an exact floating point remainder test. For example, a drop of 3 with a
                // chord depth of 1.5 gives 0 and returns true, while a drop of 3.1 returns false.
                // A chord depth of 0 gives NaN, so the result is false.
                return (0 == ContainedProperties.StepDropDistance % topChordDepth);
            }
        }

        //Based on the Selected Units System, tells me if the feature should be shown or not
        [Browsable(false)]
        public bool BrowsableStepDropDistance
        {
            get { return !ContainedProperties.IsAsiaPacific; }
        }

        [RefreshProperties(RefreshProperties.All)]
        [DynamicBrowsable("BrowsableStepDropDistance")]
        [SortHint(10)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22411)]
        [LocDescription(Strings.ID.str22412)]
        public Distance DisplayStepDropDistance
        {
            get
            {
                // The drop distance is limited to between 0 and 2 whole length units.
                return new Distance(
                    containedProperties.StepDropDistance,
                    0F,
                    Shared.UnitsFactory.DefaultInstance.DistanceToInternal(2F, Shared.Units.LengthUnits.Inches)
                    );
            }
            set
            {
                // The drop is stored first because the three visibility checks below read the new
                // drop. Each left/right pair is reset to 0 when its field becomes hidden, so
                // values the user can no longer see do not carry on into the design.
                ContainedProperties = StepFloorProperties.New_StepDropDistance(ContainedProperties, value.Value);
                if (!ShortChordLengthBrowsable)
                {
                    ContainedProperties = StepFloorProperties.New_LeftShortChordLength(ContainedProperties, 0F);
                    ContainedProperties = StepFloorProperties.New_RightShortChordLength(ContainedProperties, 0F);
                }

                if (!OverlapBrowsable)
                {
                    ContainedProperties = StepFloorProperties.New_LeftOverlapDistance(ContainedProperties, 0F);
                    ContainedProperties = StepFloorProperties.New_RightOverlapDistance(ContainedProperties, 0F);
                }

                if (!RibbonWidthBrowsable)
                {
                    ContainedProperties = StepFloorProperties.New_LeftRibbonWidth(ContainedProperties, 0F);
                    ContainedProperties = StepFloorProperties.New_RightRibbonWidth(ContainedProperties, 0F);
                }
            }
        }

        [Browsable(false)]
        private bool OverlapBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.
                if (ContainedProperties.HasSlopedTopChord) return false;

                // Ribbon width is the chord ply times the chord depth. For example, 2 plies of 1.5
                // give 3. With a drop of 3 and no short chord, the overlap shows; with a drop of
                // 4.5 it shows only when there is a short chord. In both cases the drop must also
                // be a whole multiple of the chord depth.
                float ribbonWidth = LevelProps.TrussFramingProps.FloorTrussProps.TopChordPly * LevelProps.TrussFramingProps.FloorTrussProps.TopChordDepth;
                return IsDropDistanceTopChordDepthIncrement &&
                    ((ContainedProperties.StepDropDistance == ribbonWidth) && !ContainedProperties.HasShortTopChord ||
                    (ContainedProperties.StepDropDistance > ribbonWidth) && ContainedProperties.HasShortTopChord);
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [SortHint(15)]
        [DynamicBrowsable("OverlapBrowsable")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22417)]
        [LocDescription(Strings.ID.str22418)]
        public ExpandableItemsPicker<Distance> DisplayOverlapDistance
        {
            get
            {
                Distance firstValue = new Distance(ContainedProperties.LeftOverlapDistance);
                Distance secondValue = new Distance(ContainedProperties.RightOverlapDistance);

                return new ExpandableItemsPicker<Distance>(new[] 
				{ 
					new ExpandablePickerItem<Distance>(firstValue, Strings.ID.str17127, Strings.ID.str22418),
					new ExpandablePickerItem<Distance>(secondValue, Strings.ID.str17128, Strings.ID.str22418),
				});
            }
            set
            {
                // Items are matched by their localized left and right names. Items with any other
                // name are ignored, and each matching item replaces ContainedProperties in turn.
                foreach (ExpandablePickerItem<Distance> item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.str17127))
                    {
                        ContainedProperties = StepFloorProperties.New_LeftOverlapDistance(ContainedProperties, item.DisplayItem.Value);
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.str17128))
                    {
                        ContainedProperties = StepFloorProperties.New_RightOverlapDistance(ContainedProperties, item.DisplayItem.Value);
                    }
                }
            }
        }

        //Once left ribbon width and right ribbon width are exposed, then BOTH  of them should be greyed out along with OverlapBrowsable
        //when AP units are selected.  This occurs because our engineering engine does not respect such broken up top chords.  We could
        //refactor it though to make them exposed, if we truly have the need later on.
        [Browsable(false)]
        private bool RibbonWidthBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.

                // A short top chord always shows the ribbon widths. Otherwise they need more than
                // one ply and a drop that exceeds the chord depth by more than the tolerance. For
                // example, with a depth of 1.5, a drop of 1.5 does not show them.
                if (ContainedProperties.HasShortTopChord) return true;
                return LevelProps.TrussFramingProps.FloorTrussProps.TopChordPly > 1 &&
                    (ContainedProperties.StepDropDistance - LevelProps.TrussFramingProps.FloorTrussProps.TopChordDepth) >
                    Shared.Units.ToleranceDistance;
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [SortHint(20)]
        [DynamicBrowsable("RibbonWidthBrowsable")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22415)]
        [LocDescription(Strings.ID.str22416)]
        public ExpandableItemsPicker<Distance> DisplayRibbonWidth
        {
            get
            {
                Distance firstValue = new Distance(ContainedProperties.LeftRibbonWidth);
                Distance secondValue = new Distance(ContainedProperties.RightRibbonWidth);

                return new ExpandableItemsPicker<Distance>(new[] 
				{ 
					new ExpandablePickerItem<Distance>(firstValue, Strings.ID.str17127, Strings.ID.str22416),
					new ExpandablePickerItem<Distance>(secondValue, Strings.ID.str17128, Strings.ID.str22416),
				});
            }
            set
            {
                foreach (ExpandablePickerItem<Distance> item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.str17127))
                    {
                        ContainedProperties = StepFloorProperties.New_LeftRibbonWidth(ContainedProperties, item.DisplayItem.Value);
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.str17128))
                    {
                        ContainedProperties = StepFloorProperties.New_RightRibbonWidth(ContainedProperties, item.DisplayItem.Value);
                    }
                }
            }
        }
        #region Slope Properties
        [Browsable(false)]
        private bool SlopeBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.

                // Pitch is offered only when the step has no overlap, and never for Asia/Pacific
                // units.
                return !ContainedProperties.HasOverlap;
            }
        }

        [Browsable(false)]
        private bool SlopeReadOnly
        {
            // Read-only only when editing an existing step that has no high end line segment.
            get { return ContainedProperties.HighEndLineSeg == null && EdittingProperties; }
        }

        [RefreshProperties(RefreshProperties.All)]
        [SortHint(25)]
        [DynamicBrowsable("SlopeBrowsable")]
        [DynamicReadOnly("SlopeReadOnly")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22421)]
        [LocDescription(Strings.ID.str22422)]
        public Slope DisplayPitch
        {
            get
            {
                // Pitch is limited to between 0 and 6 in 12.
                return new Slope(containedProperties.Pitch,
                    0F,
                    Shared.UnitsFactory.DefaultInstance.SlopeToInternal(6F, Shared.Units.AngleUnits.Rise12));
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_Slope(ContainedProperties, value.Value);
            }
        }
        #endregion
        #region Short Chord Properties
        [Browsable(false)]
        private bool ShortChordLengthBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.
                float ribbonWidth = LevelProps.TrussFramingProps.FloorTrussProps.TopChordPly * LevelProps.TrussFramingProps.FloorTrussProps.TopChordDepth;
                // A flat top chord needs a drop strictly greater than the ribbon width; a sloped
                // top chord also allows a drop equal to it. For example, with a ribbon of 3, a
                // drop of 3 shows short chords only when the top chord is sloped.
                return (!ContainedProperties.HasSlopedTopChord && ContainedProperties.StepDropDistance > ribbonWidth) ||
                    (ContainedProperties.HasSlopedTopChord && ContainedProperties.StepDropDistance >= ribbonWidth);
            }
        }

        [RefreshProperties(RefreshProperties.All)]
        [SortHint(30)]
        [DynamicBrowsable("ShortChordLengthBrowsable")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22419)]
        [LocDescription(Strings.ID.str22420)]
        public ExpandableItemsPicker<Distance> DisplayShortChordLength
        {
            get
            {
                Distance firstValue = new Distance(ContainedProperties.LeftShortChordLength);
                Distance secondValue = new Distance(ContainedProperties.RightShortChordLength);

                return new ExpandableItemsPicker<Distance>(new[] 
				{ 
					new ExpandablePickerItem<Distance>(firstValue, Strings.ID.str17127, Strings.ID.str22420),
					new ExpandablePickerItem<Distance>(secondValue, Strings.ID.str17128, Strings.ID.str22420),
				});
            }
            set
            {
                // Read before the loop so the check below can tell whether a short top chord has
                // just appeared or just gone.
                bool existedBefore = ContainedProperties.HasShortTopChord;
                foreach (ExpandablePickerItem<Distance> item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.str17127))
                    {
                        ContainedProperties = StepFloorProperties.New_LeftShortChordLength(ContainedProperties, item.DisplayItem.Value);
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.str17128))
                    {
                        ContainedProperties = StepFloorProperties.New_RightShortChordLength(ContainedProperties, item.DisplayItem.Value);
                    }
                }
                if (!existedBefore && ContainedProperties.HasShortTopChord)
                {
                    // When a short chord first appears, the cut counts start at the full number of
                    // verticals on each side.
                    ContainedProperties = StepFloorProperties.New_LeftCutShortTopChordByVerticals(ContainedProperties, ContainedProperties.LeftVerticals);
                    ContainedProperties = StepFloorProperties.New_RightCutShortTopChordByVerticals(ContainedProperties, ContainedProperties.RightVerticals);

                }
                else if (existedBefore && !ContainedProperties.HasShortTopChord)
                {
                    // When the short chord is removed, the cut counts are reset to 0 so none are
                    // left over from it.
                    ContainedProperties = StepFloorProperties.New_LeftCutShortTopChordByVerticals(ContainedProperties, 0);
                    ContainedProperties = StepFloorProperties.New_RightCutShortTopChordByVerticals(ContainedProperties, 0);
                }
            }
        }
        #endregion
        #region Verticals Browsable
        [Browsable(false)]
        private bool VerticalsBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.
                return true;
            }
        }

        [SortHint(35)]
        [DynamicBrowsable("VerticalsBrowsable")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22423)]
        [LocDescription(Strings.ID.str22424)]
        public ExpandableItemsPicker<Quantity> DisplayVerticals
        {
            get
            {
                // Each side allows from 0 to 10 verticals.
                Quantity firstValue = new Quantity(ContainedProperties.LeftVerticals, 0, 10);
                Quantity secondValue = new Quantity(ContainedProperties.RightVerticals, 0, 10);
                return new ExpandableItemsPicker<Quantity>(new[] 
				{ 
					new ExpandablePickerItem<Quantity>(firstValue, Strings.ID.str17127, Strings.ID.str22424),
					new ExpandablePickerItem<Quantity>(secondValue, Strings.ID.str17128, Strings.ID.str22424),
				});
            }
            set
            {
                foreach (ExpandablePickerItem<Quantity> item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.str17127))
                    {
                        ContainedProperties = StepFloorProperties.New_LeftVerticals(ContainedProperties, item.DisplayItem.Value);
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.str17128))
                    {
                        ContainedProperties = StepFloorProperties.New_RightVerticals(ContainedProperties, item.DisplayItem.Value);
                    }
                }
            }
        }


        [Browsable(false)]
        private bool CutShortTopChordByVerticalsBrowsable
        {
            get
            {
                if (ContainedProperties.IsAsiaPacific) return false; // Never allow it for Asia/Pacific, no matter what.
                return (ContainedProperties.HasShortTopChord);
            }
        }


        [SortHint(40)]
        [DynamicBrowsable("CutShortTopChordByVerticalsBrowsable")]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str25971)]
        [LocDescription(Strings.ID.str25972)]
        public ExpandableItemsPicker<Quantity> DisplayCutShortTopChordByVerticals
        {
            get
            {
                // The cut count on each side is capped by the number of verticals on that side.
                Quantity firstValue = new Quantity(ContainedProperties.LeftCutShortTopChordByVerticals, 0, ContainedProperties.LeftVerticals);
                Quantity secondValue = new Quantity(ContainedProperties.RightCutShortTopChordByVerticals, 0, ContainedProperties.RightVerticals);

                return new ExpandableItemsPicker<Quantity>(new[] 
				{ 
					new ExpandablePickerItem<Quantity>(firstValue, Strings.ID.str17127, Strings.ID.str25972),
					new ExpandablePickerItem<Quantity>(secondValue, Strings.ID.str17128, Strings.ID.str25972),
				});
            }
            set
            {
                foreach (ExpandablePickerItem<Quantity> item in value.ExpandableItems)
                {
                    if (item.DisplayName == Strings.Text(Strings.ID.str17127))
                    {
                        ContainedProperties = StepFloorProperties.New_LeftCutShortTopChordByVerticals(ContainedProperties, item.DisplayItem.Value);
                    }
                    else if (item.DisplayName == Strings.Text(Strings.ID.str17128))
                    {
                        ContainedProperties = StepFloorProperties.New_RightCutShortTopChordByVerticals(ContainedProperties, item.DisplayItem.Value);
                    }
                }
            }
        }


        #endregion

        #region Special Framing

        //Based on the Selected Units System, tells me if the feature should be shown or not
        [Browsable(false)]
        private bool UseSpecialFramingRulesVisible
        {
            get { return ContainedProperties.IsAsiaPacific; }
        }

        [DynamicBrowsable("UseSpecialFramingRulesVisible")]
        [SortHint(45)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22427)]
        [LocDescription(Strings.ID.str22428)]
        public YesNo UseSpecialFraming
        {
            get { return new YesNo(ContainedProperties.UseSpecialFraming); }
            set
            {
                ContainedProperties = StepFloorProperties.New_UseSpecialFraming(ContainedProperties, value.Value);
            }
        }

        //Based on the Selected Units System, tells me if the feature should be shown or not
        [Browsable(false)]
        private bool SpecialFramingRulesVisible
        {
            // The edge and centre member options appear only once special framing is turned on,
            // and only for Asia/Pacific units.
            get { return ContainedProperties.IsAsiaPacific && ContainedProperties.UseSpecialFraming; }
        }

        [DynamicBrowsable("SpecialFramingRulesVisible")]
        [SortHint(50)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22429)]
        [LocDescription(Strings.ID.str22430)]
        public YesNo AddOutsideEdge
        {
            get { return new YesNo(ContainedProperties.FrameOutsideEdge); }
            set
            {
                ContainedProperties = StepFloorProperties.New_FrameOutside(ContainedProperties, value.Value);
            }
        }

        [DynamicBrowsable("SpecialFramingRulesVisible")]
        [SortHint(55)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22431)]
        [LocDescription(Strings.ID.str22432)]
        public YesNo AddInsideEdge
        {
            get { return new YesNo(ContainedProperties.FrameInsideEdge); }
            set
            {
                ContainedProperties = StepFloorProperties.New_FrameInside(ContainedProperties, value.Value);
            }
        }

        [DynamicBrowsable("SpecialFramingRulesVisible")]
        [SortHint(60)]
        [CategorySortHint(Strings.ID.str22395, CATEGORY_GENERAL)]
        [LocDisplayName(Strings.ID.str22433)]
        [LocDescription(Strings.ID.str22434)]
        public YesNo AddCenterMember
        {
            get { return new YesNo(ContainedProperties.FrameCenter); }
            set
            {
                ContainedProperties = StepFloorProperties.New_FrameCenter(ContainedProperties, value.Value);
            }
        }

        #endregion
        
        #endregion
        #endregion

        #region Auto Packer
        #region Auto Packer Properties
        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does is not yet have the function to optimize Fpv.  This will be addresed when Engr changes it and then can
        //be used with PropViewer.
        private bool PackerOptionsBrowsable
        {
            get
            {
                return ContainedProperties.IsAsiaPacific;
            }
        }

        [CategorySortHint(Strings.ID.str22439, CATEGORY_AUTO_PACKER)]
        [SortHint(5)]
        [LocDisplayName(Strings.ID.str22440)]
        [LocDescription(Strings.ID.str22441)]
        [DynamicBrowsable("PackerOptionsBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public YesNo DisplayCreatePackers
        {
            get { return new YesNo(ContainedProperties.CreatePackers); }
            set
            {
                ContainedProperties = StepFloorProperties.New_CreatePackerAccessory(ContainedProperties, value.Value);
            }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does is not yet have the function to optimize Fpv.  This will be addresed when Engr changes it and then can
        //be used with PropViewer.
        private bool PackerBuildTypeBrowsable
        {
            get
            {
                return ContainedProperties.IsAsiaPacific && ContainedProperties.CreatePackers;
            }
        }

        [CategorySortHint(Strings.ID.str22439, CATEGORY_AUTO_PACKER)]
        [SortHint(10)]
        [LocDisplayName(Strings.ID.str22440)]
        [LocDescription(Strings.ID.str22441)]
        [DynamicBrowsable("PackerBuildTypeBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayPackerBuildType
        {
            get
            {
                return new EnumPicker(ContainedProperties.PackerBuildType);
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_PackerBuildType(ContainedProperties, (AccessoryBuildType)value.CurrentData);
            }
        }

        //Notice that this property will not be visible when ASD is in use.  This is because the Engineering.StepFloorForASD
        //does is not yet have the function to optimize Fpv.  This will be addresed when Engr changes it and then can
        //be used with PropViewer.
        private bool PackerMaterialBrowsable
        {
            get
            {
                // The material picker needs packers to be on and the build type to be Material.
                return (ContainedProperties.IsAsiaPacific && PackerBuildTypeBrowsable && ContainedProperties.PackerBuildType == AccessoryBuildType.Material);
            }
        }

        [CategorySortHint(Strings.ID.str22439, CATEGORY_AUTO_PACKER)]
        [SortHint(15)]
        [LocDisplayName(Strings.ID.str22440)]
        [LocDescription(Strings.ID.str22441)]
        [DynamicBrowsable("PackerMaterialBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public DisplayDesignMaterialSelection DisplayPackerMaterial
        {
            get
            {
                return new DisplayDesignMaterialSelection(ContainedProperties.PackerMaterial, null, DisplayDesignMaterialSelection.FormType.Selection, new MaterialSelectionStyle(MaterialSelectionStyle.FormStyle.SelectLike), FacilityAccessor);
            }
            set
            {
                ContainedProperties = StepFloorProperties.New_PackerMaterial(ContainedProperties, value.ContainedSelection);
            }
        }

        private bool PackerSizeReadOnly
        {
            get
            {
                // When the build type is Material, the width and depth come from the chosen
                // material and cannot be typed in here.
                return (ContainedProperties.IsAsiaPacific && ContainedProperties.PackerBuildType == AccessoryBuildType.Material);
            }
        }

        [CategorySortHint(Strings.ID.str22439, CATEGORY_AUTO_PACKER)]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.str10402)]
        [LocDescription(Strings.ID.str10404)]
        [DynamicBrowsable("PackerBuildTypeBrowsable")]
        [DynamicReadOnly("PackerSizeReadOnly")]
        public Distance DisplayPackerWidth
        {
            get { return new Distance(ContainedProperties.PackerWidth); }
            set
            {
                // The width is applied only for the Quantity build type, by making a generic
                // packer material that pairs the new width with the current depth. For any other
                // build type, the entry has no effect.
                if (ContainedProperties.PackerBuildType == AccessoryBuildType.Quantity)
                {
                    DesignMaterialSelection dmSelection = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.GenericPacker, value.Value, ContainedProperties.PackerDepth, 0, 1);
                    ContainedProperties = StepFloorProperties.New_PackerMaterial(ContainedProperties, dmSelection);
                }
            }
        }

        [CategorySortHint(Strings.ID.str22439, CATEGORY_AUTO_PACKER)]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.str10405)]
        [LocDescription(Strings.ID.str10406)]
        [DynamicBrowsable("PackerBuildTypeBrowsable")]
        [DynamicReadOnly("PackerSizeReadOnly")]
        public Distance DisplayPackerDepth
        {
            get { return new Distance(ContainedProperties.PackerDepth); }
            set
            {
                // The depth is applied only for the Quantity build type, paired with the current
                // width. For any other build type, the entry has no effect.
                if (ContainedProperties.PackerBuildType == AccessoryBuildType.Quantity)
                {
                    DesignMaterialSelection dmSelection = DesignMaterialSelection.NewGenericInstance(MaterialApplicationCategory.GenericPacker, ContainedProperties.PackerWidth, value.Value, 0, 1);
                    ContainedProperties = StepFloorProperties.New_PackerMaterial(ContainedProperties, dmSelection);
                }
            }
        }

        #endregion
        #endregion


        public override PropertiesBase GetBaseProperties()
        {
            // Returns the live contained object, not a copy.
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayPropertyTypeName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.str22393); }
        }

        public override bool ViewedAsProperties
        {
            get
            {
                return base.ViewedAsProperties;
            }

            set
            {
                base.ViewedAsProperties = value;
                // Rebuilds the child categories, because which ones are shown depends on this
                // flag.
                UpdateCompositeProperties();
            }
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage(@"floorContainer.StepFloorInput.ico");
        }

        #region BribeLioSettings

        public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.Floor;

        [Browsable(false)]
        public Guid SettingsID
        {
            // Returns the same fixed value on every call.
            get { return new Guid("EE261A2C-701C-4b37-A631-6830ABED9C5E"); }
        }
        #endregion
    }
}
