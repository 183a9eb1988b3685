/*
 * Exposes vertical end detail settings to a property grid. Each Display property wraps one field
 * of the contained VerticalEndDetailSettings: it turns the field into an editor value (EnumPicker,
 * Distance or YesNo) on read and writes it back on set. Every setter ends by calling
 * UpdateLocalProperties with the contained settings, so subclasses can route each edit onward.
 * Which rows are visible depends on DynamicBrowsable flags computed from EndDetailType and from
 * whether the Ledger program configuration is current. Changing the detail type refreshes all rows
 * so those flags are read again.
 */
#region Namespaces

using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Utilities;

#endregion

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public abstract class DisplayVerticalEndDetailSettingsBase : DisplayEndDetailSettingsBase
    {
        #region Member Variables and Constructors

        /// <summary>
        /// Ordering hint for this category, zero until set. Every padded display name below is
        /// built from it.
        /// </summary>
        private int            _categorySortHint;

        /// <summary>
        /// Views the inherited _containedProperties as VerticalEndDetailSettings. The as-cast
        /// yields null for any other stored type, so this class expects a VerticalEndDetailSettings
        /// or a subclass such as TrussTypeVerticalEndDetailSettings.
        /// </summary>
        [Browsable(false)]
        public VerticalEndDetailSettings ContainedProperties
        {
            get => _containedProperties as VerticalEndDetailSettings;
            set => _containedProperties = value;
        }

        public DisplayVerticalEndDetailSettingsBase()
        {
            ContainedProperties = new VerticalEndDetailSettings();
        }

        /// <summary>
        /// Builds a new settings object from the source's settings instead of sharing them, then
        /// passes the source's FacilityAccessor down through RecursivelySetFacilityAccessor. The
        /// copy is a plain VerticalEndDetailSettings even when the source holds a subclass.
        /// </summary>
        public DisplayVerticalEndDetailSettingsBase(DisplayVerticalEndDetailSettingsBase dispProps)
        {
            ContainedProperties = new VerticalEndDetailSettings(dispProps.ContainedProperties);
            RecursivelySetFacilityAccessor(dispProps.FacilityAccessor);
        }

        /// <summary>
        /// Keeps the copy as TrussTypeVerticalEndDetailSettings so
        /// DisplayTrussTypeVerticalEndDetailSettings can cast it back. Unlike the copy constructor,
        /// this one sets no FacilityAccessor and leaves that to the caller.
        /// </summary>
        public DisplayVerticalEndDetailSettingsBase(TrussTypeVerticalEndDetailSettings props)
        {
            ContainedProperties = new TrussTypeVerticalEndDetailSettings(props);
        }

        #endregion

        #region Dynamic Browsable Properties

        [Browsable(false)] public override bool DisplayLegDownProps   => ContainedProperties.EndDetailType == VerticalEndDetailTypes.LegDown;

        /// <summary>
        /// True for TrussOffset and None. It gates the offset distance and offset-from rows and
        /// feeds the two flags below.
        /// </summary>
        [Browsable(false)]
        public bool DisplayOffsetDist =>
            ContainedProperties.EndDetailType == VerticalEndDetailTypes.TrussOffset ||
            ContainedProperties.EndDetailType == VerticalEndDetailTypes.None;

        /// <summary>
        /// Together with DisplayLedgerOffsetDist this splits the offset rows by configuration. With
        /// an offset type selected, the Ledger configuration shows only the ledger distance pair
        /// and any other configuration shows only the BC and TC adjustments. For LegDown or
        /// BoxGutterWithWeb both flags are false.
        /// </summary>
        [Browsable(false)]
        public bool DisplayEndVerticalOffsetAdjustments => DisplayOffsetDist && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ledger);

        [Browsable(false)]
        public bool DisplayLedgerOffsetDist => DisplayOffsetDist && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ledger);

        /// <summary>
        /// Gates the five box gutter rows. Outside the Ledger configuration the
        /// DisplayVerticalEndDetail getter removes BoxGutterWithWeb from the choices, so there it
        /// cannot be picked from the list.
        /// </summary>
        [Browsable(false)] public bool DisplayBoxGutterWithWebProperties => ContainedProperties.EndDetailType == VerticalEndDetailTypes.BoxGutterWithWeb;

        #endregion

        #region Category Properties

        [Browsable(false)]
        public override string CategoryName => Strings.Text(Strings.ID.PropCat_EndDetailVertical);

        [Browsable(false)]
        public override int CategorySortHint
        {
            get => _categorySortHint;
            set => _categorySortHint = value;
        }

        #endregion

        #region Dynamic Display Name Properties

        /// <summary>
        /// Each name pairs a string ID with CategorySortHint through
        /// RoofTrussDetailManagerSettings.PadDisplayName, so all of them change together when the
        /// hint changes.
        /// </summary>
        [Browsable(false)]
        public string VerticalEndDetailDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.GeneralInfoDetailType, CategorySortHint);

        [Browsable(false)]
        public string OffsetDistanceDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalOffsetDistance, CategorySortHint);

        [Browsable(false)]
        public string OffsetFromDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalOffsetFrom, CategorySortHint);

        [Browsable(false)]
        public string OffsetFromLedgerDistanceDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalOffsetFromLedgerDistance, CategorySortHint);

        [Browsable(false)]
        public string OffsetFromLedgerDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalOffsetFromLedger, CategorySortHint);

        [Browsable(false)]
        public string EndVerticalBCAdjustmentDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalBCAdjustment, CategorySortHint);

        [Browsable(false)]
        public string EndVerticalTCAdjustmentDisplayName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.EndVerticalTCAdjustment, CategorySortHint);

        [Browsable(false)]
        public string BoxGutterWidthName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.BoxGutterWidth, CategorySortHint);

        [Browsable(false)]
        public string BoxGutterDepthName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.BoxGutterDepth, CategorySortHint);

        [Browsable(false)]
        public string ParapetHeightName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.ParapetHeight, CategorySortHint);

        [Browsable(false)]
        public string RunDiagonalWebThroughName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.RunDiagonalWebThrough, CategorySortHint);

        [Browsable(false)]
        public string PlaceFillerWebName => RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PlaceFillerWeb, CategorySortHint);

        #endregion

        #region Display Properties

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after this one changes. That
        /// is what lets the DynamicBrowsable flags show or hide rows for the newly chosen type.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(0)]
        [DynamicDisplayName(nameof(VerticalEndDetailDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalDetailType)]
        public EnumPicker DisplayVerticalEndDetail
        {
            get
            {
                var val = DetailTypePicker(ContainedProperties.EndDetailType);
                // The picker is rebuilt on every read, and outside the Ledger configuration
                // BoxGutterWithWeb is stripped from it each time.
                if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Ledger))
                {
                    RemoveEnumIfExists(val, VerticalEndDetailTypes.BoxGutterWithWeb);
                }
                return val;
            }
            set
            {
                // The type is stored before OnIsCustomDetailChange and UpdateLocalProperties run,
                // so both are called with the new type already in ContainedProperties.
                ContainedProperties.EndDetailType = ((VerticalEndDetailTypes)value.CurrentData);
                OnIsCustomDetailChange();
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(1)]
        [DynamicDisplayName(nameof(OffsetDistanceDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalOffsetDistance)]
        [DynamicBrowsable(nameof(DisplayOffsetDist))]
        public Distance DisplayOffsetDistance
        {
            // The trailing arguments bound the editor from 0 to 10 inches, converted to internal
            // units by UnitsFactory. The stored value itself passes through unchanged.
            get => new Distance(ContainedProperties.OffsetDistance, 0F, UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Inches));
            set
            {
                ContainedProperties.OffsetDistance    = value.Value;
                // Any edit here marks the distance as user-set. DisplayOffsetFromLedgerDistance
                // raises this same flag, so an edit to either row sets it.
                ContainedProperties.UserSetOffsetDistance = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(2)]
        [DynamicDisplayName(nameof(OffsetFromDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalOffsetFrom)]
        [DynamicBrowsable(nameof(DisplayOffsetDist))]
        public EnumPicker DisplayOffsetFrom
        {
            get => new EnumPicker(ContainedProperties.OffsetFrom);
            set
            {
                ContainedProperties.OffsetFrom      = (OffsetFromDetailTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(3)]
        [DynamicDisplayName(nameof(OffsetFromLedgerDistanceDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalOffsetFromLedgerDistance)]
        [DynamicBrowsable(nameof(DisplayLedgerOffsetDist))]
        public Distance DisplayOffsetFromLedgerDistance
        {
            // Uses the same 0 to 10 inch bounds as DisplayOffsetDistance but reads the separate
            // ledger distance field.
            get => new Distance(ContainedProperties.OffsetFromLedgerDistance, 0F, UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Inches));
            set
            {
                ContainedProperties.OffsetFromLedgerDistance      = value.Value;
                ContainedProperties.UserSetOffsetDistance         = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(4)]
        [DynamicDisplayName(nameof(OffsetFromLedgerDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalOffsetFromLedger)]
        [DynamicBrowsable(nameof(DisplayLedgerOffsetDist))]
        public EnumPicker DisplayOffsetFromLedger
        {
            get => new EnumPicker(ContainedProperties.OffsetFromLedgerMeasuredFrom);
            set
            {
                ContainedProperties.OffsetFromLedgerMeasuredFrom = (OffsetFromDetailTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(5)]
        [DynamicDisplayName(nameof(EndVerticalBCAdjustmentDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalBCAdjustment)]
        [DynamicBrowsable(nameof(DisplayEndVerticalOffsetAdjustments))]
        public Distance DisplayEndVerticalBCAdjustment
        {
            // Unlike the offset distances, these adjustments may be negative: the bounds run from
            // -10 to +10 inches in internal units. DisplayEndVerticalTCAdjustment uses the same
            // range.
            get => new Distance(ContainedProperties.EndVerticalBCAdjustment,
                UnitsFactory.DefaultInstance.DistanceToInternal(-10, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Inches));
            set
            {
                ContainedProperties.EndVerticalBCAdjustment = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(6)]
        [DynamicDisplayName(nameof(EndVerticalTCAdjustmentDisplayName))]
        [LocDescription(Strings.ID.PropDescEndVerticalTCAdjustment)]
        [DynamicBrowsable(nameof(DisplayEndVerticalOffsetAdjustments))]
        public Distance DisplayEndVerticalTCAdjustment
        {
            get => new Distance(ContainedProperties.EndVerticalTCAdjustment,
                UnitsFactory.DefaultInstance.DistanceToInternal(-10, LengthUnits.Inches), UnitsFactory.DefaultInstance.DistanceToInternal(10, LengthUnits.Inches));
            set
            {
                ContainedProperties.EndVerticalTCAdjustment = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }
        
        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(10)]
        [DynamicDisplayName(nameof(BoxGutterWidthName))]
        [LocDescription(Strings.ID.PropDescBoxGutterWidth)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayBoxGutterWidth
        {
            // Width is bounded in metric, from 0 to 1000 mm. Depth and parapet height take their
            // upper bounds from RoofDetailUtil instead.
            get => new Distance(ContainedProperties.BoxGutterWidth, 0,
                UnitsFactory.DefaultInstance.DistanceToInternal(1000f, LengthUnits.MM));
            set
            {
                ContainedProperties.BoxGutterWidth      = value.Value;
                ContainedProperties.UserSetBoxGutterWidth = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(20)]
        [DynamicDisplayName(nameof(BoxGutterDepthName))]
        [LocDescription(Strings.ID.PropDescBoxGutterDepth)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayBoxGutterDepth
        {
            get => new Distance(ContainedProperties.BoxGutterDepth, 0, RoofDetailUtil.BoxGutterDepthMax);
            set
            {
                ContainedProperties.BoxGutterDepth    = value.Value;
                ContainedProperties.UserSetBoxGutterDepth = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(30)]
        [DynamicDisplayName(nameof(ParapetHeightName))]
        [LocDescription(Strings.ID.PropDescParapetHeight)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public Distance DisplayParapetHeight
        {
            get => new Distance(ContainedProperties.ParapetHeight, 0, RoofDetailUtil.ParapetHeightMax);
            set
            {
                ContainedProperties.ParapetHeight     = value.Value;
                ContainedProperties.UserSetParapetHeight  = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(35)]
        [DynamicDisplayName(nameof(RunDiagonalWebThroughName))]
        [LocDescription(Strings.ID.PropDescRunDiagonalWebThrough)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public YesNo DisplayRunDiagonalWebThrough
        {
            get => new YesNo(ContainedProperties.RunDiagonalWebThrough);
            set
            {
                // The YesNo rows wrap booleans. Like the distance rows, their setters also raise a
                // UserSet flag for the field they write.
                ContainedProperties.RunDiagonalWebThrough                                                                                        = value.Value;
                ContainedProperties.UserSetRunDiagonalWebThrough                                                                                 = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        [DynamicCategorySortHint(nameof(CategoryName), nameof(CategorySortHint), CategoryPropertyIsLocID = false)]
        [SortHint(40)]
        [DynamicDisplayName(nameof(PlaceFillerWebName))]
        [LocDescription(Strings.ID.PropDescPlaceFillerWeb)]
        [DynamicBrowsable(nameof(DisplayBoxGutterWithWebProperties))]
        public YesNo DisplayPlaceFillerWeb
        {
            get => new YesNo(ContainedProperties.PlaceBoxGutterFillerWeb);
            set
            {
                ContainedProperties.PlaceBoxGutterFillerWeb                                                                                        = value.Value;
                ContainedProperties.UserSetPlaceBoxGutterFillerWeb                                                                                 = true;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        /// <summary>
        /// When the removed entry is the current selection, the selection first moves to index 0 so
        /// it never points at a removed slot. For example, with the value at index 3 and
        /// CurrentIndex 3, CurrentIndex becomes 0 and then index 3 is removed.
        /// </summary>
        private static void RemoveEnumIfExists(EnumPicker picker, Enum en)
        {
            // Ignore missing values
            var i = picker.IndexOf(en);
            if (i >= 0)
            {
                if (i == picker.CurrentIndex)
                {
                    picker.CurrentIndex = 0;
                }
                picker.RemoveAt(i);
            }
        }

        #endregion
        #region

        /// <summary>
        /// Returns the contained settings object itself, not a copy, to callers that work with the
        /// base settings type.
        /// </summary>
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        #endregion

        #region Methods

        #region Abstract Methods

        /// <summary>
        /// In this class, DisplayPropertyName and DisplayPropertyTypeName both resolve to the same
        /// localized string as CategoryName.
        /// </summary>
        [Browsable(false)] public override string DisplayPropertyName => Strings.Text(Strings.ID.PropCat_EndDetailVertical);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.PropCat_EndDetailVertical);

        #endregion

        #endregion

        #region DefaultableProperties

        public override SettingCategory SettingDefaultCategory => DefaultSettingCategories.RoofTrussDetail;

        [Browsable(false)]
        public override bool Browsable
        {
            get => base.Browsable;
            set => base.Browsable = value;
        }

        /// <summary>
        /// A new Guid is built from the same fixed string on every read, so the value is stable.
        /// DisplayTrussTypeVerticalEndDetailSettings overrides it with its own.
        /// </summary>
        [Browsable(false)]
        public override Guid SettingsID => new Guid("65055AB8-5592-423D-A1F8-372B229C03B3");

        #endregion
    }
}
