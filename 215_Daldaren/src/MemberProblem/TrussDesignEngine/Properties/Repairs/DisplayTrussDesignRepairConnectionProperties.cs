/*
 * Adapts a TrussDesignRepairConnectionProperties object for a property grid by exposing the fields
 * of its ConnectionInfo as enum pickers, yes/no values, integers, distances and a fastener picker.
 * Every setter copies Info into a local, changes one or two fields and assigns the whole value
 * back, so each edit passes through the Info setter of the bound object. Whether a row is shown or
 * read-only is decided by the bool properties whose names appear as strings in the
 * DynamicBrowsable and DynamicReadOnly attributes, so renaming one of those properties means
 * changing the matching string as well. Distances are stored in inches and shown in
 * English_Fractional_Stringent units, and the fastener list comes from a consider list that is
 * looked up once and then cached in Info.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.Common;
using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Materials.Common;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.Units;
using IFastener = LormeNix.MaterialManagement.BusinessInterfaces.IFastener;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using Daldaren.SuiteHelpers;

namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
    /// <summary>
    /// The display properties that plug into the property grid and display in the IDE.
    /// </summary>
    [Serializable]
    public class DisplayTrussDesignRepairConnectionProperties : CompositeDisplayProperties
    {
        /// <summary>
        /// The bound properties that every display member reads through ContainedProps.Info. The
        /// parameterless constructor creates a fresh instance, while the other constructors store
        /// the given object without a null check, so a null argument only fails on the first
        /// property read.
        /// </summary>
        private TrussDesignRepairConnectionProperties properties;
        /// <summary>
        /// Holds the category name, the category description and an integer. Each constructor
        /// starts it with the localized repair connection category strings and 0, and the
        /// CategoryInfo setter merges new values into it.
        /// </summary>
        private Tuple<string, string, int> categoryInfo;
        /// <summary>
        /// Backing field for MaterialPicker. It stays null until that getter first runs and then
        /// holds the picker built by InitializeMaterialPicker.
        /// </summary>
        private DisplayNonDesignMaterial _materialPicker;
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DisplayTrussDesignRepairConnectionProperties object.
        /// </summary>
        public DisplayTrussDesignRepairConnectionProperties()
        {
            categoryInfo = new Tuple<string, string, int>(Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY), Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY_DESC), 0);
            properties = new TrussDesignRepairConnectionProperties();
        }

        /// <summary>
        /// Initializes a new instance of the DisplayTrussDesignRepairConnectionProperties object.
        /// </summary>
        /// <param name="props">The TrussDesignRepairConnectionProperties to bind this DisplayProperties to.</param>
        public DisplayTrussDesignRepairConnectionProperties(TrussDesignRepairConnectionProperties props)
        {
            categoryInfo = new Tuple<string, string, int>(Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY), Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY_DESC), 0);
            properties = props;
        }

        /// <summary>
        /// Initializes a new instance of the DisplayTrussDesignRepairConnectionProperties object.
        /// </summary>
        /// <param name="props">The TrussDesignRepairConnectionProperties to bind this DisplayProperties to.</param>
        /// <param name="trussDesignEngineDisplayProperties">TrussDesigngEngine display properties to load into this.</param>
        public DisplayTrussDesignRepairConnectionProperties(TrussDesignRepairConnectionProperties props, IDisplayProperties trussDesignEngineDisplayProperties)
        {
            // The localized category strings are set the same way in all three constructors, so a
            // change to the default category has to be made in each of them.
            categoryInfo = new Tuple<string, string, int>(Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY), Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_REPAIR_CONNECTION_CATEGORY_DESC), 0);
            properties = props;
            if (trussDesignEngineDisplayProperties != null)
            {
                // The engine display properties are added as a composite child only when one is
                // supplied, and a null argument is skipped.
                CompositeProperties.Add(trussDesignEngineDisplayProperties);
            }
        }
        #endregion

        /// <summary>
        /// Returns the containing truss design engine bound properties
        /// </summary>
        [Browsable(false)]
        public TrussDesignRepairConnectionProperties ContainedProps
        {
            get { return properties; }
        }

        /// <summary>
        /// Gets the category name and description
        /// </summary>
        [Browsable(false)]
        public Tuple<string, string, int> CategoryInfo
        {
            get
            {
                return categoryInfo;
            }
            set
            {
                // A null or empty name or description keeps the current value, but Item3 is always
                // replaced. For example, setting ("", "New desc", 2) keeps the old name, replaces
                // the description and sets the integer to 2. A null tuple throws when value.Item1
                // is read.
                categoryInfo = new Tuple<string, string, int>(!string.IsNullOrEmpty(value.Item1) ? value.Item1 : categoryInfo.Item1, !string.IsNullOrEmpty(value.Item2) ? value.Item2 : categoryInfo.Item2, value.Item3);
            }
        }

        /// <summary>
        /// Most editable rows name this property in DynamicReadOnly, so making a connection
        /// Inactive turns those rows read-only in the grid.
        /// </summary>
        [Browsable(false)]
        public bool IsInactive
        {
            get
                {
                return ContainedProps.Info.ConnectionStatus == RepConnectionStatus.Inactive;
            }
        }

        /// <summary>
        /// Locks DisplayNumClusterNails in two cases: when the cluster nailing and lumber schedule
        /// license option is not selected, or when the connection is Inactive. Either condition
        /// alone is enough to lock the row.
        /// </summary>
        [Browsable(false)]
        public bool IsClusterNailingLocked
        {
            get
            {
                return !(SecurityChecker.IsOptionSelected(LicenseCategory.TDRepairsClusterNailingAndLumberSchedule)) || ContainedProps.Info.ConnectionStatus == RepConnectionStatus.Inactive;
            }
        }

        /// <summary>
        /// False only for a Mandatory connection. ConnectionStatusUnlocked is shown while this is
        /// true, and ConnectionStatusLocked is shown while its inverse ConnectionStatusRestricted
        /// is true. Exactly one status row is therefore visible, and both share the same display
        /// name and SortHint 20.
        /// </summary>
        [Browsable(false)]
        public bool ConnectionStatusEditable
        {
            get
            {
                return !(ContainedProps.Info.ConnectionStatus == RepConnectionStatus.Mandatory);

            }
        }

        [Browsable(false)]
        public bool ConnectionStatusRestricted
        {
            get
            {
                return !(ConnectionStatusEditable);
            }
        }

        /// <summary>
        /// Passes Info.DisplayClinching through to DynamicBrowsable on DisplayClinchedNails, so the
        /// clinch row is hidden whenever this is false.
        /// </summary>
        [Browsable(false)]
        public bool DisplayClinching
        {
            get
            {
                return ContainedProps.Info.DisplayClinching;
            }
        }

        #region DisplayPropertiesBase Implementation
        /// <summary>
        /// Returns the name of this display properties type.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName { get { return Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_NAME); } }

        /// <summary>
        /// Returns the type for this class.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_NAME); } }
        /// <summary>
        /// Gets the base properties for this properties object.
        /// </summary>
        /// <returns>The base properties.</returns>
        public override PropertiesBase GetBaseProperties() { return properties; }
        #endregion

        #region Public API's
        
        #region DisplayRepairConnectionProperties

        /// <summary>
        /// Gets the DisplayLabel of the connection
        /// </summary>
        [Browsable(true), ReadOnly(true), SortHint(10)]
        [CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_GENERAL, 1)]
        [LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_LABEL_DESC)]
        public string DisplayLabel
        {
            // There is no setter, so the label can be viewed in the grid but not edited there.
            get { return ContainedProps.Info.Label; }
        }
        /// <summary>
        /// Gets the DisplayConnectionStatusLocked for this connection
        /// </summary>
        [DynamicBrowsable("ConnectionStatusRestricted"), ReadOnly(true), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_GENERAL, 1), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STATUS_LOCKED_DESCRIPTION), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STATUS), SortHint(20)]
        public EnumPicker ConnectionStatusLocked
        {
            // This is the read-only twin of ConnectionStatusUnlocked, and a new picker is built
            // from the current status on every read.
            get { return new EnumPicker(ContainedProps.Info.ConnectionStatus); }
        }

        /// <summary>
        /// Gets or sets the DisplayConnectionStatus for this connection
        /// </summary>
        [DynamicBrowsable("ConnectionStatusEditable"), ReadOnly(false), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_GENERAL, 1), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STATUS_DESCRIPTION), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STATUS), SortHint(20)]
        public EnumPicker ConnectionStatusUnlocked
        {
            get { return new EnumPicker(ContainedProps.Info.ConnectionStatus); }
            set
            {
                // The (object) cast boxes CurrentData and unboxes it, which works only if the
                // picker holds a RepConnectionStatus; any other type throws InvalidCastException.
                // When the chosen status equals the current one, Info is not reassigned at all.
                if(ContainedProps.Info.ConnectionStatus != (RepConnectionStatus)(object)value.CurrentData)
                {
                    // Info is copied, changed and assigned back rather than edited in place, so
                    // the new status reaches the bound object through its Info setter.
                    ConnectionInfo info = ContainedProps.Info;
                    info.ConnectionStatus = (RepConnectionStatus)(object)value.CurrentData;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// Gets or sets the fastener
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_GENERAL, 1), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_SIZE_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_SIZE), SortHint(30)]
        public StringPicker DisplayMaterial
        {
            get
            {
                // A new picker is built on every read. Building it can query the material lists
                // and write a consider list into Info (see MakeMaterialStringPicker).
                return MakeMaterialStringPicker();
            }

            set
            {
                ConnectionInfo info = ContainedProps.Info;
                // This stores null as the fastener when the picker's CurrentData is not an
                // IFastener, and no change test is made before Info is reassigned.
                info.Fastener = GetMaterialFromMaterialStringPicker(value);
                ContainedProps.Info = info;
            }
        }

        /// <summary>
        /// How the PatternType property should be displayed to the user
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), SortHint(40), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_LAYOUT, 3), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_FASTENER_PATTERN_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_FASTENER_PATTERN)]
        public EnumPicker DisplayFastenerPattern
        {
            get { return new EnumPicker(ContainedProps.Info.PatternType); }
            set 
            { 
                // Same boxed-unbox comparison as the status setter; CurrentData must hold a
                // RepairFastenerPattern or the cast throws.
                if(ContainedProps.Info.PatternType != (RepairFastenerPattern)(object)value.CurrentData)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    info.PatternType = (RepairFastenerPattern) (object) value.CurrentData;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// How the NumClusterNails property should be displayed to the user
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsClusterNailingLocked"), SortHint(50), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_QUANTITY_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_QUANTITY)]
        public int DisplayNumClusterNails
        {
            // The value is passed through with no range check. Unlike the enum setters, Info is
            // reassigned even when the count has not changed.
            get { return ContainedProps.Info.NumClusterNails; }
            set 
            { 
                ConnectionInfo info = ContainedProps.Info;
                info.NumClusterNails = value;
                ContainedProps.Info = info; 
            }
        }

        /// <summary>
        /// How the StaggerOption property should be displayed to the user
        /// </summary>
        [Browsable(false), DynamicReadOnly("IsInactive"), SortHint(60), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STAGGER_OPTION_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_STAGGER_OPTION)]
        public EnumPicker DisplayStaggerOption
        {
            // Browsable(false) hides this row from the grid, but code can still read and set it.
            get { return new EnumPicker(ContainedProps.Info.StaggerOption); }
            set 
            { 
                // CurrentData must hold a RepairFastenerStaggerPatternOption, and an unchanged
                // value skips the write.
                if(ContainedProps.Info.StaggerOption != (RepairFastenerStaggerPatternOption)(object)value.CurrentData)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    info.StaggerOption = (RepairFastenerStaggerPatternOption) (object) value.CurrentData;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// Avoid the metal if we can
        /// </summary>
        [Browsable(false), DynamicReadOnly("IsInactive"), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_AVOID_TRUSS_PLATES_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_AVOID_TRUSS_PLATES), SortHint(70)]
        public YesNo DisplayAvoidTrussPlates
        {
            // YesNo wraps the stored bool, and the setter stores value.Value back into
            // AvoidTrussPlates without checking whether it changed.
            get { return new YesNo(ContainedProps.Info.AvoidTrussPlates); }
            set
            {
                ConnectionInfo info = ContainedProps.Info;
                info.AvoidTrussPlates = value.Value;
                ContainedProps.Info = info;
            }
        }

        /// <summary>
        /// Gets or sets the endDistance for this member
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), SortHint(80), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_LAYOUT, 3), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_LINE_END_DIST_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_LINE_END_DIST)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance DisplayEndDistance
        {
            get
            {
                // Only EndDistance1 is shown, on the assumption that the setter keeps both ends
                // equal.
                float ret = ContainedProps.Info.EndDistance1;
                // Stored inches are converted into the display unit before being wrapped.
                ret = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(ret, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                // The lower bound is 0.5 inch converted into the display unit, while the upper
                // bound of 99999 is passed without conversion.
                float min = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(0.5f, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(ret, min, 99999f);
            }

            set
            {
                // The write happens if either end differs from the incoming value, so a pair whose
                // first end already matches is still updated when the second end differs.
                if ((LormeNix.DisplayProperties.UnitDisplayTypes.Distance)ContainedProps.Info.EndDistance1 != value
                    || (LormeNix.DisplayProperties.UnitDisplayTypes.Distance)ContainedProps.Info.EndDistance2 != value)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    // The display value is converted back to inches before storing, and both ends
                    // receive that same number. For example, ends of 1.5 and 2 inches both hold
                    // the new converted value after any write.
                    float newVal = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(value, LengthUnits.English_Fractional_Stringent, LengthUnits.Inches);
                    info.EndDistance1 = newVal;
                    info.EndDistance2 = newVal;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// How the DisplayEndDistanceMeasurementOption property should be displayed to the user
        /// </summary>
        [Browsable(false), DynamicReadOnly("IsInactive"), SortHint(100), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_LAYOUT, 3), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_END_DISTANCE_MEASUREMENT_OPTION_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_END_DISTANCE_MEASUREMENT_OPTION)]
        public EnumPicker DisplayEndDistanceMeasurementOption
        {
            get { return new EnumPicker(ContainedProps.Info.EndDistanceMeasurementOption); }
            set 
            { 
                // CurrentData must hold a RepairFastenerEndDistanceMeasurementOption, and an
                // unchanged value leaves Info untouched.
                if (ContainedProps.Info.EndDistanceMeasurementOption != (RepairFastenerEndDistanceMeasurementOption)(object)value.CurrentData)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    info.EndDistanceMeasurementOption = (RepairFastenerEndDistanceMeasurementOption) (object) value.CurrentData;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// Gets or sets the edgeDistance for this member
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), SortHint(90), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_LAYOUT, 3), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_EDGE_DIST_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_EDGE_DIST)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance DisplayEdgeDistance
        {
            get
            {
                // This follows the same inch-to-display conversion and 0.5 inch minimum as
                // DisplayEndDistance, but reads the single EdgeDistance field.
                float ret = ContainedProps.Info.EdgeDistance;
                ret = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(ret, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                float min = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(0.5f, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(ret, min, 99999f);
            }

            set
            {
                // Only one field is compared and written here, unlike the two-ended end distance
                // setter.
                if ((LormeNix.DisplayProperties.UnitDisplayTypes.Distance)ContainedProps.Info.EdgeDistance != value)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    // The value is converted from display units back to inches, the unit in which
                    // ConnectionInfo holds distances.
                    float newVal = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(value, LengthUnits.English_Fractional_Stringent, LengthUnits.Inches);
                    info.EdgeDistance = newVal;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// Gets or sets the numRows to display for this member
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), SortHint(110), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_NUM_ROWS_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_NUM_ROWS)]
        public int DisplayNumRows
        {
            get
            {
                // Row count is passed straight through; the setter does no range check and always
                // reassigns Info.
                return ContainedProps.Info.NumRows;
            }

            set
            {
                ConnectionInfo info = ContainedProps.Info;
                info.NumRows = value;
                ContainedProps.Info = info;
            }
        }

        /// <summary>
        /// Gets or sets the columns min spacing for this member
        /// </summary>
        [Browsable(true), DynamicReadOnly("IsInactive"), SortHint(120), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_COLUMN_SPACING_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_COLUMN_SPACING)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance DisplayColumnSpacing
        {
            get
            {
                // This uses the same conversion, 0.5 inch minimum and 99999 maximum as the other
                // distance properties, applied to ColumnSpacing.
                float ret = ContainedProps.Info.ColumnSpacing;
                ret = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(ret, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                float min = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(0.5f, LengthUnits.Inches, LengthUnits.English_Fractional_Stringent);
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Distance(ret, min, 99999f);
            }

            set
            {
                if ((LormeNix.DisplayProperties.UnitDisplayTypes.Distance)ContainedProps.Info.ColumnSpacing != value)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    // The value is stored in inches after conversion from the grid's display unit.
                    float newVal = Daldaren.Shared.UnitsFactory.DefaultInstance.ConvertUnit(value, LengthUnits.English_Fractional_Stringent, LengthUnits.Inches);
                    info.ColumnSpacing = newVal;
                    ContainedProps.Info = info;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the nails are clinched for this member
        /// </summary>
        [DynamicBrowsable("DisplayClinching"), DynamicReadOnly("IsInactive"), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_CLINCH_NAILS_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_CLINCH_NAILS), SortHint(130)]
        public YesNo DisplayClinchedNails
        {
            get
            {
                // Shown only while DisplayClinching is true, and read-only while the connection is
                // Inactive.
                return new YesNo(ContainedProps.Info.ClinchedNails);
            }

            set
            {
                ConnectionInfo info = ContainedProps.Info;
                info.ClinchedNails = value.Value;
                ContainedProps.Info = info;
            }
        }

        /// <summary>
        /// Gets or sets the DisplayExcessLengthOption
        /// </summary>
        [Browsable(false), DynamicReadOnly("IsInactive"), SortHint(140), CategorySortHint(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_CATEGORY_NAILING, 2), LocDescription(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_EXCESS_LENGTH_OPTION_DESC), LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.TD_DISPLAY_PROPS_EXCESS_LENGTH_OPTION)]
        public EnumPicker DisplayExcessLengthOption
        {
            get { return new EnumPicker(ContainedProps.Info.ExcessLengthOption); }
            set
            {
                // CurrentData must hold a RepairFastenerZoneExcessLengthOption or the unboxing
                // cast throws.
                if(ContainedProps.Info.ExcessLengthOption != (RepairFastenerZoneExcessLengthOption)(object)value.CurrentData)
                {
                    ConnectionInfo info = ContainedProps.Info;
                    info.ExcessLengthOption = (RepairFastenerZoneExcessLengthOption) (object) value.CurrentData;
                    ContainedProps.Info = info;
                }
            }
        }

        #endregion
        #endregion

        #region Private Helpers
        /// <summary>
        /// Makes the string picker values available and works out which is currently selected
        /// </summary>
        /// <returns>The daldaren string picker for representing material lists to the user</returns>
        protected StringPicker MakeMaterialStringPicker()
        {
            // Builds the fastener choices from a consider list and selects the current fastener by
            // name. It reads properties directly, which is the same object ContainedProps returns.
            StringPicker retVal = new StringPicker();

            // With no fastener set, the selection string is empty.
            string currentSelection = properties.Info.Fastener != null ? properties.Info.Fastener.Name : "";
            IConsiderList cl;
            // A consider list already cached in Info is reused, which avoids repeating the lookup.
            if (properties.Info.ConsiderList != null)
            {
                cl = properties.Info.ConsiderList;
            } else
            {
                // Without a cached list, the lists for the RepairsFasteners category are fetched
                // for the organization of the containing job's facility. The one whose Id equals
                // ConsiderListId is kept. The result is null when no list matches or when
                // GetConsiderLists returns null.
                IOrganization org = Facilities.GetOrganizationByID(properties.ContainingJob.FacilityID); 
                IApplicationCategory repairsFastenersAppCat = MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsFasteners);
                var considerLists = MaterialApi.MaterialLists.GetConsiderLists(repairsFastenersAppCat,
                                                                                               org);
                cl = considerLists != null ? considerLists.Where(x => x.Id == properties.Info.ConsiderListId).FirstOrDefault() : null;
                // The lookup result is written back into Info even when it is null. A null result
                // is then not treated as cached, so the lookup runs again on the next call.
                ConnectionInfo info = properties.Info;
                info.ConsiderList = cl;
                properties.Info = info;
            }
            
            if (cl != null)
            {
                // Each material is cast directly to IFastener, so a list entry that is not a
                // fastener throws InvalidCastException.
                foreach (IMaterial material in cl.Materials)
                {
                    IFastener fastener= (IFastener)material;
                    // The fastener object is kept as node data so that
                    // GetMaterialFromMaterialStringPicker can recover it from CurrentData.
                    retVal.Contents.Add(new StringPickerNode(fastener.Name, fastener));
                }
            }

            // Selection is matched on the fastener's Name and not on the object, and an empty name
            // is passed when no fastener is set.
            retVal.SelectString(currentSelection, true);

            return retVal;
        }


        /// <summary>
        /// Gets the material in the material list that corresponds with the current value in the picker
        /// </summary>
        /// <param name="stringPicker">The materials to find it in</param>
        /// <returns>The current fastener</returns>
        protected IFastener GetMaterialFromMaterialStringPicker(StringPicker stringPicker)
        {
            // The as cast gives null when the picker holds no IFastener, for example when nothing
            // is selected.
            return stringPicker.CurrentData as IFastener;
        }
        #endregion
        #region Private Implementation
        /// <summary>
        /// Builds the picker lazily on first read. Once a value is set, that value is returned
        /// until it is replaced, and setting null causes the next read to build a new picker.
        /// </summary>
        Daldaren.Shared.DisplayProperties.DisplayNonDesignMaterial MaterialPicker {
            get
            {
                if (_materialPicker == null)
                {
                    InitializeMaterialPicker();
                }

                return _materialPicker;
            }
            set
            {
                _materialPicker = value;
            }
        }

        private void InitializeMaterialPicker()
        {
            // Wraps the bound object's own non-design selection for the RepairsFasteners category.
            _materialPicker = GetNonDesignPicker(ContainedProps.MaterialPicker, MaterialApplicationCategory.RepairsFasteners);
        }

        private Daldaren.Shared.DisplayProperties.DisplayNonDesignMaterial GetNonDesignPicker(NonDesignMaterialSelection mat, MaterialApplicationCategory appCat)
        {
            // A missing selection is replaced by a new instance for the accessor's facility. That
            // instance lives only inside the returned picker and is not assigned back to
            // ContainedProps.MaterialPicker.
            if(mat == null)
            {
                mat = NonDesignMaterialSelection.NewInstance(appCat, FacilityAccessor.FacilityID);
            }

            // Each call creates a new display wrapper, and reuse comes only from the caching in
            // MaterialPicker.
            return new DisplayNonDesignMaterial(mat, MaterialPickerOptions.Origin, FacilityAccessor);
        }
        #endregion
    }
}
