/*
 * Exposes fields of the wrapped truss `Properties` object as property-grid entries, each wrapped
 * in a picker or unit type (`EnumPicker`, `YesNo`, `Quantity`, `Distance`, `MaterialDepthPicker`,
 * `ExpandableItemsPicker`). Each getter builds a fresh wrapper from the current `Properties`
 * value, and each setter unwraps the edited wrapper and writes it straight back. No state is kept
 * here. Display order comes from the `SortHint` values. The `DynamicBrowsable` and
 * `DynamicReadOnly` attributes name members by string, such as the `StepBrowsable` family and
 * `SetbackDistReadonly` below, so visibility can follow other settings. Properties marked
 * `RefreshProperties.All` are the ones whose values feed those conditions, so the grid re-queries
 * its rows after they change.
 */
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, ICommonJobSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification, IRakingTopChordData, IHipInfillOverframe, ILibrarySettingsAccessorConsumer, IFavoritable, IDisplayRakingTopChordData
    {
        /// <summary>
        /// Refreshes the whole grid because `TypeSetdown` feeds `StepBrowsable` and
        /// `SetbackDistReadonly`, so changing it can show, hide or lock other rows.
        /// </summary>
        [SortHint(145)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.CaliforniaCategory)]
        [LocDescription(Strings.ID.CaliforniaCategoryHelp)]
        [DynamicCategorySortHint("CaliforniaCategory", "CaliforniaCategorySortHint")]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("California")]
        public EnumPicker DisplayTypeSetdown
        {
            get
            {
                // This filtered branch applies only in the properties view when no run is set.
                // Every other case falls through to an unrestricted picker.
                if (ViewedAsProperties && Properties.RunType == TrussInputProperties.TrussRun.None)
                {
                    List<Enum> list = new List<Enum>();
                    SetdownType[] array = (SetdownType[])Enum.GetValues(typeof(SetdownType));
                    foreach (SetdownType v in array)
                    {
                        // Builds the enabled-values array from every `SetdownType` except
                        // `SetdownFirstTruss`, so that choice cannot be picked for a truss with no
                        // run.
                        if (v != SetdownType.SetdownFirstTruss)
                        {
                            list.Add(v);
                        }
                    }
                    Enum[] displayEnabledValues = new Enum[list.Count];
                    list.CopyTo(displayEnabledValues);
                    // A stored `SetdownFirstTruss` is not among the enabled values, so the picker
                    // shows `StandardSetdown` instead. This substitution is display only:
                    // `Properties.TypeSetdown` keeps `SetdownFirstTruss` until the user sets a
                    // value through the setter.
                    if (Properties.TypeSetdown == SetdownType.SetdownFirstTruss)
                    {
                        return new EnumPicker(SetdownType.StandardSetdown, displayEnabledValues);
                    }
                    return new EnumPicker(Properties.TypeSetdown, displayEnabledValues);
                }
                // Outside the properties view, or when a run type is set, all setdown values are
                // offered and the stored value is shown as is.
                return new EnumPicker(Properties.TypeSetdown);
            }
            set
            {
                Properties.TypeSetdown = (SetdownType)value.CurrentData;
            }
        }

        /// <summary>
        /// Refreshes the grid because `Stepped` is what `StepIntervalBrowsable` returns once its
        /// other conditions hold, so toggling it shows or hides the interval row.
        /// </summary>
        [SortHint(150)]
        [LocDisplayName(Strings.ID.Category_Stepped)]
        [LocDescription(Strings.ID.Category_SteppedHelp)]
        [DynamicCategorySortHint("CaliforniaCategory", "CaliforniaCategorySortHint")]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("StepBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public YesNo DisplayStepped
        {
            get
            {
                return new YesNo(Properties.Stepped);
            }
            set
            {
                Properties.Stepped = value.Value;
            }
        }

        /// <summary>
        /// Refreshes the grid because `StartPositionBrowsable` tests `SteppedInterval &gt; 1`.
        /// Moving the interval between 1 and any larger value shows or hides the start-position
        /// row.
        /// </summary>
        [SortHint(155)]
        [LocDisplayName(Strings.ID.Category_SteppedInterval)]
        [LocDescription(Strings.ID.Category_SteppedIntervalHelp)]
        [DynamicCategorySortHint("CaliforniaCategory", "CaliforniaCategorySortHint")]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("StepIntervalBrowsable")]
        [RefreshProperties(RefreshProperties.All)]
        public Quantity DisplaySteppedInterval
        {
            get
            {
                // Built with 1 and `int.MaxValue` alongside the stored interval, and the setter
                // copies `value.Value` back without further checks.
                return new Quantity(Properties.SteppedInterval, 1, int.MaxValue);
            }
            set
            {
                Properties.SteppedInterval = value.Value;
            }
        }

        /// <summary>
        /// Carries no `RefreshProperties` attribute, since none of the visibility checks in this
        /// class read `SteppedStartPosition`.
        /// </summary>
        [SortHint(160)]
        [LocDisplayName(Strings.ID.Category_SteppedStartPosition)]
        [LocDescription(Strings.ID.Category_SteppedStartPositionHelp)]
        [DynamicCategorySortHint("CaliforniaCategory", "CaliforniaCategorySortHint")]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("StartPositionBrowsable")]
        public Quantity DisplaySteppedStartPosition
        {
            get
            {
                return new Quantity(Properties.SteppedStartPosition, 1, int.MaxValue);
            }
            set
            {
                Properties.SteppedStartPosition = value.Value;
            }
        }

        /// <summary>
        /// Shown under the same `California` flag as the setdown type. Unlike the stepped rows, it
        /// does not depend on the run type.
        /// </summary>
        [SortHint(165)]
        [LocDisplayName(Strings.ID.Category_RafterThickness)]
        [LocDescription(Strings.ID.Category_RafterThicknessHelp)]
        [DynamicCategorySortHint("CaliforniaCategory", "CaliforniaCategorySortHint")]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("California")]
        public Distance DisplayRafterThickness
        {
            get
            {
                Units defaultInstance = UnitsFactory.DefaultInstance;
                // The upper argument is 10 feet converted into internal distance units by the
                // default `Units` instance, so the limit stays 10 feet whatever unit system is in
                // use. The lower argument is 0.
                return new Distance(Properties.RafterThickness, 0.0f, defaultInstance.DistanceToInternal(10f, LengthUnits.Feet));
            }
            set
            {
                Properties.RafterThickness = ((DisplayPropertiesTypeBase)(object)value).Value;
            }
        }

        /// <summary>
        /// Locks the setback-distance row. It is never locked outside the properties view, always
        /// locked when the whole grid is read-only, and otherwise editable only when the setdown
        /// type is `SpecifiedSetback`.
        /// </summary>
        [Browsable(false)]
        public bool SetbackDistReadonly
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return false;
                }
                if (!ReadOnlyGrid)
                {
                    // For example, `StandardSetdown` returns true (read-only), and
                    // `SpecifiedSetback` returns false (editable).
                    return Properties.TypeSetdown != SetdownType.SpecifiedSetback;
                }
                return true;
            }
        }

        /// <summary>
        /// First link of a chain: `StepIntervalBrowsable` requires this to be true, and
        /// `StartPositionBrowsable` requires `StepIntervalBrowsable`. Outside the properties view
        /// all three return true and every stepped row is shown.
        /// </summary>
        [Browsable(false)]
        public bool StepBrowsable
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return true;
                }
                // Needs both the California flag and a run type other than `None`. Even then the
                // row is hidden when the setdown defers to the global setting
                // (`UseGlobalSetting`).
                if (California && Properties.RunType != TrussInputProperties.TrussRun.None)
                {
                    return Properties.TypeSetdown != SetdownType.UseGlobalSetting;
                }
                return false;
            }
        }

        /// <summary>
        /// Shows the interval row only when the stepped row itself is visible and `Stepped` is set
        /// to yes.
        /// </summary>
        [Browsable(false)]
        public bool StepIntervalBrowsable
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return true;
                }
                if (California && Properties.RunType != TrussInputProperties.TrussRun.None)
                {
                    // With California on, a run set and setdown not `UseGlobalSetting`, the result
                    // is exactly `Properties.Stepped`. If any of those fail, the row is hidden.
                    if (StepBrowsable)
                    {
                        return Properties.Stepped;
                    }
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Shows the start-position row only when the interval row is visible and the interval
        /// exceeds 1.
        /// </summary>
        [Browsable(false)]
        public bool StartPositionBrowsable
        {
            get
            {
                if (!ViewedAsProperties)
                {
                    return true;
                }
                if (California && Properties.RunType != TrussInputProperties.TrussRun.None && StepIntervalBrowsable)
                {
                    // Traced: with `Stepped` set to yes and an interval of 1, this returns false
                    // and the start position is hidden. Raising the interval to 3 makes it return
                    // true.
                    return Properties.SteppedInterval > 1;
                }
                return false;
            }
        }

        [SortHint(170)]
        [LocDisplayName(Strings.ID.Category_TailMaterialSize)]
        [LocDescription(Strings.ID.Category_TailMaterialSizeHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("TailBearingTruss")]
        public MaterialDepthPicker DisplayTailMaterialSize
        {
            get
            {
                // Picks the `Custom` display type only when the program runs in the `Optimize`
                // configuration, and `None` otherwise. The material list is drawn from the
                // `WestCoastLumber` category through the base class's `FacilityAccessor`.
                MaterialDepthPicker.DisplayType displayType = (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Optimize) ? MaterialDepthPicker.DisplayType.Custom : MaterialDepthPicker.DisplayType.None);
                return MaterialDepthPicker.NewInstance(Properties.TailMaterialSize, MaterialApplicationCategory.WestCoastLumber, false, displayType, base.FacilityAccessor);
            }
            set
            {
                // Only the numeric size of the selected material is kept. The selected material
                // object itself is not stored, unlike the outlooker depth below.
                float size = value.ContainedMaterialDepthSelection.SelectedMat.Size;
                Properties.TailMaterialSize = size;
            }
        }

        [SortHint(175)]
        [LocDisplayName(Strings.ID.CaliforniaTailEndToUse)]
        [LocDescription(Strings.ID.CaliforniaTailEndToUseTooltip)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("TailBearingTruss")]
        public EnumPicker TailBearingEnd
        {
            get
            {
                return new EnumPicker(Properties.TailBearingEnd);
            }
            set
            {
                Properties.TailBearingEnd = (TrussProperties.TailEnd)value.CurrentData;
            }
        }

        [SortHint(180)]
        [LocDisplayName(Strings.ID.TailBearingHeight)]
        [LocDescription(Strings.ID.TailBearingHeightHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("DisplayHeightFlatCeiling")]
        public Distance HeightFlatCeiling
        {
            get
            {
                return new Distance(Properties.HeightFlatCeiling);
            }
            set
            {
                Properties.HeightFlatCeiling = ((DisplayPropertiesTypeBase)(object)value).Value;
            }
        }

        /// <summary>
        /// Refreshes the grid because the drop-top state drives the browsable checks of the
        /// outlooker, distance and stacked-chord rows that follow.
        /// </summary>
        [SortHint(185)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_DisplayIsTopDropped)]
        [LocDescription(Strings.ID.Category_DisplayIsTopDroppedHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsDropTopPropsBrowsable")]
        public EnumPicker DisplayIsTopDropped
        {
            get
            {
                // Any state other than `Dropped` gets a picker built with the extra arguments 0
                // and 1, while `Dropped` gets the picker with no extra arguments.
                if (Properties.DropTopState != DropTopOptions.Dropped)
                {
                    return new EnumPicker(Properties.DropTopState, 0, 1);
                }
                return new EnumPicker(Properties.DropTopState);
            }
            set
            {
                Properties.DropTopState = (DropTopOptions)value.CurrentData;
            }
        }

        [SortHint(190)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_DisplayOutlookerMaterialDepth)]
        [LocDescription(Strings.ID.Category_DisplayOutlookerMaterialDepthHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsDropTopOutlookerMaterialBrowsable")]
        [DisplayNameIndent(1u)]
        public MaterialDepthPicker DisplayOutlookerMaterialDepth
        {
            get
            {
                // Built from the size of the stored outlooker material, passing `true` where the
                // tail-material picker passes `false`.
                return MaterialDepthPicker.NewInstance(Properties.OutlookerMaterialDepth.Size, MaterialApplicationCategory.WestCoastLumber, true, base.FacilityAccessor);
            }
            set
            {
                // Stores the whole selected material object, not just its size, so
                // `OutlookerMaterialDepth.Size` read by the getter comes from this object.
                Properties.OutlookerMaterialDepth = value.ContainedMaterialDepthSelection.SelectedMat;
            }
        }

        [SortHint(195)]
        [LocDisplayName(Strings.ID.Category_DisplayDropTopDistance)]
        [LocDescription(Strings.ID.Category_DisplayDropTopDistanceHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsDropTopDistanceBrowsable")]
        [DisplayNameIndent(1u)]
        public Distance DisplayDropTopDistance
        {
            get
            {
                return new Distance(Properties.DropTopDistance);
            }
            set
            {
                Properties.DropTopDistance = ((DisplayPropertiesTypeBase)(object)value).Value;
            }
        }

        /// <summary>
        /// Uses its own read-only condition, `ReadOnlyStackedChordType`, instead of `ReadOnlyGrid`,
        /// and shares its visibility condition with the outlooker material row.
        /// </summary>
        [SortHint(200)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_DisplayStackedChords)]
        [LocDescription(Strings.ID.Category_DisplayStackedChordsHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyStackedChordType")]
        [DynamicBrowsable("IsDropTopOutlookerMaterialBrowsable")]
        [DisplayNameIndent(1u)]
        public ExpandableItemsPicker<EnumPicker> DisplayStackedChords
        {
            get
            {
                EnumPicker item = new EnumPicker(Properties.LeftStackedTopChord);
                EnumPicker item2 = new EnumPicker(Properties.RightStackedTopChord);
                return new ExpandableItemsPicker<EnumPicker>(new List<ExpandablePickerItem<EnumPicker>>
                {
                    new ExpandablePickerItem<EnumPicker>(item, Strings.ID.LeftStackedTopChord, Strings.ID.Category_DisplayStackedChordsHelp),
                    new ExpandablePickerItem<EnumPicker>(item2, Strings.ID.RightStackedTopChord, Strings.ID.Category_DisplayStackedChordsHelp)
                });
            }
            set
            {
                foreach (ExpandablePickerItem<EnumPicker> expandableItem in value.ExpandableItems)
                {
                    // Items are matched back to left or right by comparing their display name with
                    // the localized text of the same string IDs the getter used. Items whose names
                    // match neither are ignored, so the getter's labels and these comparisons must
                    // stay the same.
                    if (expandableItem.DisplayName == Strings.Text(Strings.ID.LeftStackedTopChord))
                    {
                        Properties.LeftStackedTopChord = (TrussStackedChord)expandableItem.DisplayItem.CurrentData;
                    }
                    else if (expandableItem.DisplayName == Strings.Text(Strings.ID.RightStackedTopChord))
                    {
                        Properties.RightStackedTopChord = (TrussStackedChord)expandableItem.DisplayItem.CurrentData;
                    }
                }
            }
        }

        /// <summary>
        /// Groups the left and right heel offsets into one expandable row. It reuses the
        /// stacked-chord left/right labels, and the setter matches on those same labels.
        /// </summary>
        [SortHint(205)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_DisplayHeelOffsetDistances)]
        [LocDescription(Strings.ID.Category_DisplayHeelOffsetOrientationsHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsHeelOffsetAndOrientationBrowsable")]
        [DisplayNameIndent(1u)]
        public ExpandableItemsPicker<Distance> DisplayHeelOffsetDistances
        {
            get
            {
                Units defaultInstance = UnitsFactory.DefaultInstance;
                // Each side is bounded between 0 and 100 feet converted into internal units.
                Distance item = new Distance(Properties.LeftHeelOffset, 0.0f, defaultInstance.DistanceToInternal(100f, LengthUnits.Feet));
                Distance item2 = new Distance(Properties.RightHeelOffset, 0.0f, defaultInstance.DistanceToInternal(100f, LengthUnits.Feet));
                return new ExpandableItemsPicker<Distance>(new List<ExpandablePickerItem<Distance>>
                {
                    new ExpandablePickerItem<Distance>(item, Strings.ID.LeftStackedTopChord, Strings.ID.Category_DisplayHeelOffsetOrientationsHelp),
                    new ExpandablePickerItem<Distance>(item2, Strings.ID.RightStackedTopChord, Strings.ID.Category_DisplayHeelOffsetOrientationsHelp)
                });
            }
            set
            {
                foreach (ExpandablePickerItem<Distance> expandableItem in value.ExpandableItems)
                {
                    // Matched by the localized `LeftStackedTopChord` and `RightStackedTopChord`
                    // texts, the same labels the getter assigned. Any item with a different name
                    // changes neither offset.
                    if (expandableItem.DisplayName == Strings.Text(Strings.ID.LeftStackedTopChord))
                    {
                        Properties.LeftHeelOffset = ((DisplayPropertiesTypeBase)(object)expandableItem.DisplayItem).Value;
                    }
                    else if (expandableItem.DisplayName == Strings.Text(Strings.ID.RightStackedTopChord))
                    {
                        Properties.RightHeelOffset = ((DisplayPropertiesTypeBase)(object)expandableItem.DisplayItem).Value;
                    }
                }
            }
        }

        /// <summary>
        /// Presents one orientation for both heels: it displays only the left orientation but
        /// writes both sides.
        /// </summary>
        [SortHint(210)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [LocDisplayName(Strings.ID.Category_HeelOffsetOrientation)]
        [LocDescription(Strings.ID.Category_HeelOffsetOrientationHelp)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("IsHeelOffsetAndOrientationBrowsable")]
        [DisplayNameIndent(1u)]
        public EnumPicker HeelOffsetOrientation
        {
            get
            {
                return new EnumPicker(Properties.LeftHeelOffsetOrientation);
            }
            set
            {
                // Both sides receive the same value, so a right orientation that differed from the
                // left is overwritten on any edit of this row.
                Properties.LeftHeelOffsetOrientation = (RoofMemberSpacingOrientation)value.CurrentData;
                Properties.RightHeelOffsetOrientation = (RoofMemberSpacingOrientation)value.CurrentData;
            }
        }

        /// <summary>
        /// Has its own browsable and read-only conditions rather than `ReadOnlyGrid`.
        /// </summary>
        [SortHint(213)]
        [LocDisplayName(Strings.ID.Category_DisplayStubOptimization)]
        [LocDescription(Strings.ID.Category_DisplayStubOptimizationHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [DynamicReadOnly("IsUseAutoStubLogicReadOnly")]
        [DynamicBrowsable("IsUseAutoStubLogicBrowsable")]
        public YesNo DisplayUseAutoStubLogic
        {
            get
            {
                return new YesNo(Properties.UseAutoStubLogic);
            }
            set
            {
                Properties.UseAutoStubLogic = (bool)value;
            }
        }

        /// <summary>
        /// `SortHint(25)` places this row far ahead of the other rows in this file, which run from
        /// 145 upward. Its refresh lets rows tied to the rafter type update.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_RafterType)]
        [LocDescription(Strings.ID.Category_RafterTypeHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(25)]
        [DynamicBrowsable("BrowsableRafterType")]
        [DynamicReadOnly("ReadOnlyRafterType")]
        public EnumPicker DisplayRafterType
        {
            get
            {
                return new EnumPicker(Properties.RafterType);
            }
            set
            {
                Properties.RafterType = (TrussProperties.RafterTypes)value.CurrentData;
            }
        }

        /// <summary>
        /// Refreshes the grid because `RunType` decides both which setdown values
        /// `DisplayTypeSetdown` offers and whether any stepped row is shown.
        /// </summary>
        [LocDisplayName(Strings.ID.Category_Run)]
        [LocDescription(Strings.ID.Category_RunHelp)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(215)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicReadOnly("ReadOnlyRun")]
        [DynamicBrowsable("BrowsableRun")]
        public EnumPicker DisplayRun
        {
            get
            {
                return new EnumPicker(Properties.RunType);
            }
            set
            {
                Properties.RunType = (TrussInputProperties.TrussRun)value.CurrentData;
            }
        }

        [SortHint(220)]
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.Category_Offset)]
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [LocDescription(Strings.ID.Category_OffsetHelp)]
        [DynamicReadOnly("ReadOnlyGrid")]
        [DynamicBrowsable("BrowsableOffset")]
        public EnumPicker DisplayOffsetDir
        {
            get
            {
                return new EnumPicker(Properties.OffsetDir);
            }
            // Setting the offset direction also sets the truss edge: `Positive` sets `Bottom` and
            // `Negative` sets `Top`. Any other direction leaves `Edge` at its previous value.
            set
            {
                Properties.OffsetDir = (TrussInputProperties.OffsetDirection)value.CurrentData;
                if (Properties.OffsetDir == TrussInputProperties.OffsetDirection.Positive)
                {
                    Properties.Edge = TrussEdgeDefinition.Bottom;
                }
                else if (Properties.OffsetDir == TrussInputProperties.OffsetDirection.Negative)
                {
                    Properties.Edge = TrussEdgeDefinition.Top;
                }
            }
        }

        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(230)]
        [LocDisplayName(Strings.ID.Category_TrussFabrication)]
        [LocDescription(Strings.ID.Category_TrussFabricationHelp)]
        [DynamicBrowsable("ShouldDisplayFabricationType")]
        [DynamicReadOnly("ReadOnlyGrid")]
        public EnumPicker DisplayTrussFabrication
        {
            get
            {
                return new EnumPicker(Properties.TrussFabrication);
            }
            set
            {
                Properties.TrussFabrication = (FabricatedType)value.CurrentData;
            }
        }

        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(235)]
        [LocDisplayName(Strings.ID.Category_RafterDesignType)]
        [LocDescription(Strings.ID.Category_RafterDesignTypeHelp)]
        [DynamicBrowsable("ShouldDisplayRafterDesignType")]
        [DynamicReadOnly("ReadOnlyGrid")]
        public EnumPicker DisplayRafterDesignType
        {
            get
            {
                return new EnumPicker(Properties.RafterDesignType);
            }
            set
            {
                Properties.RafterDesignType = (LoadSupportType)value.CurrentData;
            }
        }

        /// <summary>
        /// This row and the grounded row carry no `DynamicReadOnly` attribute, so `ReadOnlyGrid`
        /// does not lock them. Only their browsable conditions decide whether they appear.
        /// </summary>
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(236)]
        [LocDisplayName(Strings.ID.Category_Structural)]
        [LocDescription(Strings.ID.Category_StructuralHelp)]
        [DynamicBrowsable("ShouldDisplayStrutural")]
        public YesNo DisplayStructural
        {
            get
            {
                return new YesNo(Properties.IsStructural);
            }
            set
            {
                Properties.IsStructural = (bool)value;
            }
        }

        /// <summary>
        /// The yes/no value is converted straight to `bool` and stored in `IsGrounded`, without
        /// touching other properties.
        /// </summary>
        [CategorySortHint(Strings.ID.Category_Advanced, 10)]
        [SortHint(238)]
        [LocDisplayName(Strings.ID.UseGroundedCutListingDisplayName)]
        [LocDescription(Strings.ID.UseGroundedCutListingDescription)]
        [DynamicBrowsable("IsGroundedBrowsable")]
        public YesNo DisplayGrounded
        {
            get
            {
                return new YesNo(Properties.IsGrounded);
            }
            set
            {
                Properties.IsGrounded = (bool)value;
            }
        }
    }
}
