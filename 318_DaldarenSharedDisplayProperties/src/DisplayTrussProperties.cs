/*
 * Presents truss settings in a property grid. Most Display* properties build a fresh picker or
 * distance editor from the value in Properties (or a backing field) on each get, and write the
 * chosen value back on set. Attributes set the sort order, the category and the localized label,
 * and name other members that are checked at runtime to decide whether each row is visible or
 * read-only. The end condition, girder and gable setters also mark the value as user-modified.
 * Under system trace, their getters append "*" to the selected label to show that override.
 * Because each get returns a new object, changing the returned editor has no effect until the grid
 * passes it back through the setter.
 */
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.EntityTypes;
using LormeNix.Settings;
using LormeNix.Shared;
using LormeNix.Truss.Settings.MemberMaterialSettings;
using LormeNix.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.Geometry;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Materials;

using Daldaren;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Shared.DisplayProperties.Truss;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Settings;
using static Daldaren.Shared.Units;
using Daldaren.Shared;
using Daldaren.Shared.Abstracts;
using Daldaren.Shared.Abstracts.TrussProperties;
using Daldaren.SecureLicense;
using LormeNix.ModeledTruss.RakingTopChordData;
using GableType = Daldaren.Shared.DisplayProperties.Truss.GableType;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, ICommonJobSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification, IRakingTopChordData, IHipInfillOverframe, ILibrarySettingsAccessorConsumer, IFavoritable, IDisplayRakingTopChordData
    {
        #region Display Item Properties

        /// <summary>
        /// RefreshProperties.All makes the grid query every row again after this one changes, so
        /// the dynamic browsable and read-only members of other rows are re-evaluated against the
        /// new end condition.
        /// </summary>
        [SortHint(15)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Grid)]
        [LocDescription((int)LocalizedStrings.Strings.ID.GridDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [RefreshProperties(RefreshProperties.All)]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(BrowsableEndCondition))]
        public EnumPicker DisplayEndCondition
        {
            get
            {
                // The picker starts with every end condition value, with the current
                // Properties.EndCondition selected.
                var displayEndPicker = new EnumPicker(Properties.EndCondition);
                if (!Properties.IsSingleChordTruss)
                {
                    // Walks backwards so RemoveAt(i) only shifts items that have already been
                    // checked; with five items, removing index 3 leaves indices 0 to 2 still to
                    // visit unchanged.
                    for (int i = displayEndPicker.Contents.Count - 1; i >= 0; i--)
                    {
                        // Only the SingleChord entry is removed, and only when the truss is not
                        // single chord, so that option is offered just for single chord trusses.
                        if ((DisplayTrussProperties.EndConditionType)displayEndPicker.Contents[i].data == EndConditionType.SingleChord)
                        {
                            displayEndPicker.RemoveAt(i);
                        }
                    }
                }
                // The CurrentIndex check skips the marker when the picker has no selected item,
                // which keeps the Contents indexer in range.
                if (SecurityChecker.IsSystemTrace && Properties.IsEndTypeStatusUserModified && displayEndPicker.CurrentIndex >= 0)
                {
                    // Only the display string gets the asterisk; the item's data value is
                    // unchanged, so the setter still reads a clean enum value.
                    displayEndPicker.Contents[displayEndPicker.CurrentIndex].str += "*";
                }
                return displayEndPicker;
            }
            set
            {
                // Any set marks the end type as user-modified, even when the chosen value equals
                // the current one.
                Properties.EndCondition = (DisplayTrussProperties.EndConditionType)value.CurrentData;
                Properties.IsEndTypeStatusUserModified = true;
            }
        }

        [SortHint(20)]
        [LicensedReadOnlyProperty(LicenseCategory.MAN_TRUSSES)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.WebPattern)]
        [LocDescription((int)LocalizedStrings.Strings.ID.WeebPatternDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyIsLocked))]
        [DynamicBrowsable(nameof(BrowsableWebPatternForm))]
        public WebPatternPicker DisplayWebbingPatternForm
        {
            // The image list and pattern list come from Properties, so the choices follow the
            // current truss.
            get { return new WebPatternPicker(Properties.WebPattern, Properties.WebPatternImageList, Properties.WebPatternList); }
            set { Properties.WebPattern = value.WebPattern; }
        }

        [SortHint(30)]
        [LicensedReadOnlyProperty(LicenseCategory.MAN_TRUSSES)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.WebPattern)]
        [LocDescription((int)LocalizedStrings.Strings.ID.WeebPatternDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyWebbingPattern))]
        [DynamicBrowsable(nameof(BrowsableWebPatternString))]
        public StringPicker DisplayWebbingPatternString
        {
            // DisplayWebbingPatternForm and this property both edit WebPattern; their browsable
            // members decide which of the two shows.
            get { return new StringPicker(Properties.WebPatternList, Properties.WebPattern); }
            // Casts the picker's data to string and stores it as the web pattern name.
            set { properties.WebPattern = (string)value.CurrentData; }
        }

        [SortHint(31)]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.JobPosiStrutMaterial)]
        [LocDescription((int)LocalizedStrings.Strings.ID.JobPosiStrutMaterialDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicBrowsable(nameof(PosiStrutMaterialBrowsable))]
        public DisplayNonDesignMaterial DisplayPosiStrutMaterial
        {
            get
            {
                // Strut material is read and written through the per-member-type selection in
                // TrussMemberMaterialProperties.
                var memberType = EntityTypeMember.STRUT;
                var materialSelection = Properties.TrussMemberMaterialProperties.GetSelectedMaterialForMemberType(memberType);
                // Builds a non-design selection for the strut's application category, scoped to
                // the current facility.
                var nonDesignMaterial = NonDesignMaterialSelection.NewInstance(materialSelection.ApplicationCategory, FacilityAccessor.FacilityID);
                // Copies the current inventory consider list and the selected inventory material
                // onto that selection, so the editor opens on the strut's present choice.
                var sameTypeMaterial = NonDesignMaterialSelection.NewInstance(nonDesignMaterial, materialSelection.SelectedInventoryConsiderList, materialSelection.SelectedInventoryMaterial);
                return new DisplayNonDesignMaterial(sameTypeMaterial, FacilityAccessor);
            }
            set
            {
                var memberType = EntityTypeMember.STRUT;
                var curMaterialSelection = Properties.TrussMemberMaterialProperties.GetSelectedMaterialForMemberType(memberType);
                var selMaterialSelection = value.MaterialSelectionBase;
                // Replaces the material only when the edited selection exists and differs in
                // contents, which avoids rebuilding the material properties when the user confirms
                // the same choice.
                if (selMaterialSelection != null && !curMaterialSelection.SameContents(selMaterialSelection))
                {
                    // The existing analysis info for struts is carried over, so only the material
                    // selection changes.
                    var selMaterialAnalysisInfo = Properties.TrussMemberMaterialProperties.GetSelectedAnalysisForMemberType(memberType);
                    // TrussMemberMaterialProperties is replaced with a new instance derived from
                    // the old one, not changed in place.
                    Properties.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(Properties.TrussMemberMaterialProperties, selMaterialSelection, selMaterialAnalysisInfo, memberType);
                }
            }
        }

        [SortHint(40)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.RafterCommandInputTypeDisplayName)]
        [LocDescription((int)LocalizedStrings.Strings.ID.RafterCommandInputTypeDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicBrowsable(nameof(ShouldDisplayRafterCommandInputType))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        public EnumPicker DisplayRafterCommandInputType
        {
            // Unlike most rows here, this one is backed by a field of this class rather than by
            // Properties.
            get { return new EnumPicker(rafterCommandInputType); }
            set { rafterCommandInputType = (RafterCommandInputTypes)value.CurrentData; }
        }

        /// <summary>
        /// Read-only access to the same field, hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public RafterCommandInputTypes RafterCommandInputType
        {
            get { return rafterCommandInputType; }
        }

        [SortHint(40)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.ValleyRafterCommandInputTypeDisplayName)]
        [LocDescription((int)LocalizedStrings.Strings.ID.ValleyRafterCommandInputTypeDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicBrowsable(nameof(ShouldDisplayValleyRafterCommandInputType))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        public EnumPicker DisplayValleyRafterCommandInputType
        {
            // Also field-backed; the valley rafter input type is stored apart from the rafter
            // input type.
            get { return new EnumPicker(valleyRafterCommandInputType); }
            set { valleyRafterCommandInputType = (ValleyRafterCommandInputTypes)value.CurrentData; }
        }

        /// <summary>
        /// Read-only access to the valley field, hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public ValleyRafterCommandInputTypes ValleyRafterCommandInputType
        {
            get { return valleyRafterCommandInputType; }
        }

        /// <summary>
        /// Spacing between members (end to end).
        ///
        /// Whenever one spacing value is changed, then
        /// we also have to change the corresponding Truss Tributary Width.
        /// </summary>
        [SortHint(50)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Spacing)]
        [LocDescription((int)LocalizedStrings.Strings.ID.SpacingDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(DisplayMemberSpacing))]
        public SpacingDistance DisplaySpacingDist
        {
            // The editor limits spacing to the roof truss minimum and maximum constants.
            get { return new SpacingDistance(Properties.Spacing, DefaultConstants.RoofTrusses.TrussSpacingDistanceMin, DefaultConstants.RoofTrusses.TrussSpacingDistanceMax); }
            set
            {
                // Spacing is written first, then copied into the bottom chord tributary width, so
                // any separate tributary width is overwritten; for example, setting spacing to 24
                // in also makes the tributary width 24 in.
                Properties.Spacing = value.Value;
                Properties.BottomChordTributaryWidth = value.Value;
            }
        }

        [SortHint(60)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Girder)]
        [LocDescription((int)LocalizedStrings.Strings.ID.GirderDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGirder))]
        [DynamicBrowsable(nameof(DisplayGirderStatus))]
        public YesNo DisplayIsGirder
        {
            get
            {
                // Builds a yes/no picker from the current girder flag.
                YesNo displayEditItem = new YesNo(Properties.IsGirder);
                // Same trace marker rule as for the end condition: "*" is added only when the
                // girder flag was set by the user and an item is selected.
                if (SecurityChecker.IsSystemTrace && Properties.IsGirderStatusUserModified && displayEditItem.CurrentIndex >= 0)
                {
                    displayEditItem.Contents[displayEditItem.CurrentIndex].str += "*";
                }
                return displayEditItem;
            }
            set
            {
                // Besides storing the value, the setter sets both the modified flag and the
                // just-changed flag, so other code can tell a fresh user edit from a kept one.
                Properties.IsGirder = value.Value;
                Properties.IsGirderStatusUserModified = true;
                Properties.UserJustChangedGirderStatus = true;
            }
        }

        /// <summary>
        /// RefreshProperties.All is needed because the visibility of DisplayFirstMemberSpacing
        /// depends on this flag.
        /// </summary>
        [SortHint(70)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.FirstMemberSpacing)]
        [LocDescription((int)LocalizedStrings.Strings.ID.FirstMemberSpacingDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)]  //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(DisplayMemberSpacing))]
        [RefreshProperties(RefreshProperties.All)]
        public YesNo DisplayUseFirstMemberSpacing
        {
            get { return new YesNo(Properties.UseFirstMemberSpacing); }
            set { Properties.UseFirstMemberSpacing = value.Value; }
        }

        [SortHint(80)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.FirstMbrSpace)]
        [LocDescription((int)LocalizedStrings.Strings.ID.FirstMbrSpaceDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(UseFirstMemberSpacing))]
        public SpacingDistance DisplayFirstMemberSpacing
        {
            // The lower limit is 1 foot converted to internal units; there is no practical upper
            // limit.
            get { return new SpacingDistance(Properties.FirstMemberSpacing, UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet), float.MaxValue); }
            set { Properties.FirstMemberSpacing = value.Value; }
        }

        [SortHint(90)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Shape)]
        [LocDescription((int)LocalizedStrings.Strings.ID.ShapeDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicBrowsable(nameof(BrowsableShape))]
        [ReadOnly(true)]
        public StringPicker DisplayShape
        {
            // Always read-only, with a single "None" choice at index 0 and no setter.
            get
            {
                return new StringPicker(new List<string>() { "None" }, 0);
            }
        }

        [SortHint(100)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Ply)]
        [LocDescription((int)LocalizedStrings.Strings.ID.PlyDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(ShowNumPly))]
        public EnumPicker DisplayNumPly
        {
            get
            {
                // On a hip line the ply choices are limited to One and Two; elsewhere all ePly
                // values are offered.
                if (IsTrussOrRafterOnHipline)
                {
                    return new EnumPicker((ePly)Properties.Ply, ePly.One, ePly.Two);
                }

                return new EnumPicker((ePly)Properties.Ply);
            }
            // Stores the ply as the integer value of the selected enum.
            set { Properties.Ply = (int)value.CurrentData; }
        }

        [SortHint(110)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.GableStatus)]
        [LocDescription((int)LocalizedStrings.Strings.ID.GableStatusDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGable))]
        [DynamicBrowsable(nameof(DisplayGable))]
        public EnumPicker DisplayGableStatus
        {
            get
            {
                // Same trace marker rule as for girder and end condition, applied to the gable
                // status.
                EnumPicker displayEditItem = new EnumPicker(Properties.GableStatus);
                if (SecurityChecker.IsSystemTrace && Properties.IsGableStatusUserModified && displayEditItem.CurrentIndex >= 0)
                {
                    displayEditItem.Contents[displayEditItem.CurrentIndex].str += "*";
                }

                return displayEditItem;
            }
            set
            {
                // As with girder, sets both the user-modified flag and the just-changed flag.
                Properties.GableStatus = (GableType)value.CurrentData;
                Properties.IsGableStatusUserModified = true;
                Properties.UserJustChangedGableStatus = true;
            }
        }

        [SortHint(120)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.Edge)]
        [LocDescription((int)LocalizedStrings.Strings.ID.EdgeDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(ShowJustification))]
        public TrussEdgeJustification DisplayEdge
        {
            // The edge is passed to the editor as an int and read back from the selected edge's
            // EnumValue.
            get { return new TrussEdgeJustification((int)Properties.Edge); }
            set { Properties.Edge = (TrussEdgeDefinition)value.CurrentEdge.EnumValue; }
        }

        [SortHint(125)]
        [LicensedReadOnlyProperty(LicenseCategory.MAN_TRUSSES)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [LocDisplayName((int)LocalizedStrings.Strings.ID.HalfDepthProfileClassification)]
        [LocDescription((int)LocalizedStrings.Strings.ID.HalfDepthDescription)]
        [DynamicBrowsable(nameof(HalfProfileClassBrowsable))]
        public EnumPicker DisplayHalfProfileClass
        {
            // Only the licence attribute and HalfProfileClassBrowsable limit this row; there is no
            // dynamic read-only member.
            get { return new EnumPicker(Properties.HalfProfileClass); }
            set { Properties.HalfProfileClass = (HalfProfileClassification)value.CurrentData; }
        }

        [SortHint(130)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.TrussDepth)]
        [LocDescription((int)LocalizedStrings.Strings.ID.TrussDepthDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(FlatTruss))]
        public Distance DisplayTrussDepth
        {
            get
            {
                // Depth is limited from 0.75 inch, converted to internal units, up to the units
                // factory's standard distance.
                return new Distance(Properties.TrussDepth,
                    UnitsFactory.DefaultInstance.DistanceToInternal(0.75f, LengthUnits.Inches),
                    UnitsFactory.DefaultInstance.StandardDistance);
            }
            set { Properties.TrussDepth = value.Value; }
        }

        [SortHint(140)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.UseEntityHeight)]
        [LocDescription((int)LocalizedStrings.Strings.ID.UseEntityHeightDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [RefreshProperties(RefreshProperties.All)]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(FlatTruss))]
        public YesNo DisplayUseEntityHeight
        {
            // RefreshProperties.All makes the grid re-check rows whose visibility depends on this
            // flag.
            get { return new YesNo(Properties.UseEntityHeight); }
            set { Properties.UseEntityHeight = value.Value; }
        }

        [SortHint(150)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.BottomHeight)]
        [LocDescription((int)LocalizedStrings.Strings.ID.BottomHeightDescription)]
        [CategorySortHint(LocalizedStrings.Strings.ID.CONST_CATEGORY_GENERAL, 10)] //_(Sort Hint 10)
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(ShowBottomHeightProperty))]
        public Distance DisplayBottomHeight
        {
            // No limits are passed, so the bottom height editor uses the Distance defaults.
            get { return new Distance(Properties.BottomChordHeight); }
            set { Properties.BottomChordHeight = value.Value; }
        }

        
		/// <summary>
		/// Decides where the six California rows below appear: in their own California category
		/// when not viewed as properties, otherwise under General.
		/// </summary>
		[Browsable(false)]
		public Strings.ID CaliforniaCategory
        {
            get { return !ViewedAsProperties ? Strings.ID.CONST_CATEGORY_CALIFORNIA : Strings.ID.CONST_CATEGORY_GENERAL; }
        }

        [Browsable(false)]
        public int CaliforniaCategorySortHint
        {
            // The sort hint matches the category above: 20 for the separate California category,
            // 10 when merged into General.
            get { return !ViewedAsProperties ? 20 : 10; }
        }

        /// <summary>
        /// Uses its own read-only member, SetbackDistReadonly, while the other California rows use
        /// ReadOnlyGrid.
        /// </summary>
        [SortHint(110)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.SetBackDist)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(SetbackDistReadonly))]
        [DynamicBrowsable(nameof(California))]
        public Distance DisplaySetBackDist
        {
            // No limits are passed, so the setback editor uses the Distance defaults.
            get { return new Distance(Properties.SetBack); }
            set { Properties.SetBack = value.Value; }
        }

        [SortHint(120)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.CAMinTruDVertDist)]
        [LocDescription((int)LocalizedStrings.Strings.ID.CAMinTruDVertDistDescription)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(California))]
        public Distance DisplaySetDownDist
        {
            // The set down distance is edited without limits, like the setback.
            get { return new Distance(Properties.SetDown); }
            set { Properties.SetDown = value.Value; }
        }

        [SortHint(125)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.CAMinTruDVertType)]
        [LocDescription((int)LocalizedStrings.Strings.ID.CAMinTruDVertTypeDuplicate)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(California))]
        public EnumPicker DisplaySetDownType
        {
            // The boolean SetDownIsVertical is shown as a two-value enum: true maps to Vertical
            // and false to OutOfPlane.
            get { return new EnumPicker(Properties.SetDownIsVertical ? SetDownTypeEnum.Vertical : SetDownTypeEnum.OutOfPlane); }
            // Any choice other than Vertical stores false.
            set { Properties.SetDownIsVertical = (SetDownTypeEnum)value.CurrentData == SetDownTypeEnum.Vertical; }
        }

        [SortHint(130)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.CALeftExtendEndType)]
        [LocDescription((int)LocalizedStrings.Strings.ID.CALeftExtendEndTypeDescription)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(California))]
        public TrussEndCutControl DisplayLeftExtensionEndType
        {
            // The end cut enum is passed to the control as an int and read back from the selected
            // item's EnumValue; the right extension row works the same way.
            get { return new TrussEndCutControl((int)Properties.LeftExtensionEndType); }
            set { Properties.LeftExtensionEndType = (TrussProperties.TrussEndCut)value.CurrentEdge.EnumValue; }
        }

        [SortHint(135)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.CARightExtendEndType)]
        [LocDescription((int)LocalizedStrings.Strings.ID.CARightExtendEndTypeDescription)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(California))]
        public TrussEndCutControl DisplayRightExtensionEndType
        {
            // Reads and writes RightExtensionEndType the same way the left row handles its own
            // value.
            get { return new TrussEndCutControl((int)Properties.RightExtensionEndType); }
            set { Properties.RightExtensionEndType = (TrussProperties.TrussEndCut)value.CurrentEdge.EnumValue; }
        }

        [SortHint(140)]
        [LocDisplayName((int)LocalizedStrings.Strings.ID.CAExtendMethod)]
        [LocDescription((int)LocalizedStrings.Strings.ID.CAExtendMethodDescription)]
        [DynamicCategorySortHint(nameof(CaliforniaCategory), nameof(CaliforniaCategorySortHint))]
        [DynamicReadOnly(nameof(ReadOnlyGrid))]
        [DynamicBrowsable(nameof(California))]
        public EnumPicker DisplayExtensionMethod
        {
            // The extension beveling method is a plain enum round trip through the picker's
            // CurrentData.
            get { return new EnumPicker(Properties.ExtensionMethod); }
            set { Properties.ExtensionMethod = (CaliforniaExtensionBevelingMethods)value.CurrentData; }
        }
        #endregion
    }
}
