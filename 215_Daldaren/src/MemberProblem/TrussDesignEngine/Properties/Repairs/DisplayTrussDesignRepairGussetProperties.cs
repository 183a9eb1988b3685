/*
 * Presents one repair gusset's settings as editable property-grid entries and writes the user's
 * edits back into the gusset's data. Every visible property reads from the GussetInfo value held
 * by the wrapped TrussDesignRepairGussetProperties. Every setter copies that GussetInfo, changes
 * one field and assigns the copy back through GstInfo. Small boolean properties (ShowSlope,
 * ShowParallel, AllowOnlyLineType and so on) are named by string in DynamicBrowsable and
 * DynamicReadOnly attributes, so they decide which rows appear and which are locked. The material
 * row is built from a sheathing consider list, which is looked up once and then cached inside
 * GussetInfo.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using DisplayProperties = LormeNix.DisplayProperties;
using Strings = Daldaren.LocalizedStrings.Strings;

#endregion

namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
    /// <summary>
    ///     Display properties of a repair gusset.
    /// </summary>
    [Serializable]
    public class DisplayTrussDesignRepairGussetProperties : CompositeDisplayProperties, IActiveForRepairs
    {
        /// <summary>
        /// The wrapped gusset properties that every display property reads and writes;
        /// GetBaseProperties and ContainedProps both return this same object.
        /// </summary>
        private TrussDesignRepairGussetProperties properties;
        /// <summary>
        /// Category title, instruction text and an integer, set to the localized repair category
        /// strings and 0 by both constructors.
        /// </summary>
        private Tuple<string, string, int> categoryInfo;

        #region constructors and destructor

        /// <summary>
        ///     Default constructor
        /// </summary>
        public DisplayTrussDesignRepairGussetProperties()
        {
            // Both constructors build the same category tuple, so a change to the category strings
            // must be made in both places.
            this.categoryInfo = new Tuple<string, string, int>(
                Strings.Text(Strings.ID.FID_TDREPAIRPROPS_PROPERTIES_REPAIR_CATEGORY),
                Strings.Text(Strings.ID.FID_TDREPAIRPROPS_PROPERTIES_REPAIR_CATEGORY_INSTRUCTION),
                0);

            // This constructor starts from a new, empty gusset properties object rather than an
            // existing one.
            this.properties = new TrussDesignRepairGussetProperties();
        }

        /// <summary>
        ///     Constructor taking the gusset properties as a parameter
        /// </summary>
        public DisplayTrussDesignRepairGussetProperties(TrussDesignRepairGussetProperties props)
        {
            this.categoryInfo = new Tuple<string, string, int>(
                Strings.Text(Strings.ID.FID_TDREPAIRPROPS_PROPERTIES_REPAIR_CATEGORY),
                Strings.Text(Strings.ID.FID_TDREPAIRPROPS_PROPERTIES_REPAIR_CATEGORY_INSTRUCTION),
                0);

            // The given object is wrapped by reference, so edits made through this class change
            // the caller's instance directly.
            this.properties = props;
            // Hands props to the Add method of the contained properties object, which here is
            // props itself.
            this.ContainedProps.Add(props);
        }
        #endregion

        #region DisplayProperties read only properties
        /// <summary>
        /// Hidden from the grid; it carries category metadata for the caller rather than a
        /// user-editable value.
        /// </summary>
        [Browsable(false)]
        public Tuple<string, string, int> CategoryInfo
        {
            // Returns the stored tuple itself, with no copy made.
            get
            {
                return this.categoryInfo;
            }

            // A null value throws a NullReferenceException here, because Item1 is read without a
            // check.
            set
            {
                // Null or empty strings keep the current text while Item3 is always replaced; for
                // example, setting ("", "Pick one", 5) keeps the old title, takes "Pick one" as
                // the instruction, and stores 5.
                this.categoryInfo = new Tuple<string, string, int>(
                    string.IsNullOrEmpty(value.Item1) ? this.categoryInfo.Item1 : value.Item1,
                    string.IsNullOrEmpty(value.Item2) ? this.categoryInfo.Item2 : value.Item2,
                    value.Item3);
            }
        }

        /// <summary>
        /// Every display property below goes through this accessor, so all of them act on the same
        /// gusset object.
        /// </summary>
        [Browsable(false)]
        public TrussDesignRepairGussetProperties ContainedProps => this.properties;

        /// <summary>
        /// Named by string in DynamicReadOnly on the geometry line rows; when EditLineType is
        /// false, the line type, slope and angle rows become read-only.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyLineType => !this.ContainedProps.GstInfo.EditLineType;

        /// <summary>
        /// Named by string in DynamicReadOnly on most rows; when EditOnlyLineType is set, those
        /// rows are locked and only the line definition rows stay editable.
        /// </summary>
        [Browsable(false)]
        public bool AllowOnlyLineType => this.ContainedProps.GstInfo.EditOnlyLineType;

        /// <summary>
        /// Makes the Angle row visible only for angled lines; the name must match the
        /// DynamicBrowsable string on DisplayAngle.
        /// </summary>
        [Browsable(false)]
        public bool ShowAngle => this.ContainedProps.GstInfo.LineType == RepairLineType.Angled;

        /// <summary>
        /// Orthogonal offset direction shows the horizontal and vertical offset rows.
        /// </summary>
        [Browsable(false)]
        public bool ShowOrthogonal => this.ContainedProps.GstInfo.OffsetDirection == RepairOffsetDir.Orthogonal;

        /// <summary>
        /// Parallel offset direction shows the parallel and perpendicular offset rows instead;
        /// OffsetDirection holds one value at a time, so the two offset pairs do not appear
        /// together.
        /// </summary>
        [Browsable(false)]
        public bool ShowParallel => this.ContainedProps.GstInfo.OffsetDirection == RepairOffsetDir.Parallel;

        /// <summary>
        /// Makes the Slope row visible only for sloped lines, so Slope and Angle never both show;
        /// both edit the same Angle field.
        /// </summary>
        [Browsable(false)]
        public bool ShowSlope => this.ContainedProps.GstInfo.LineType == RepairLineType.Sloped;

        /// <summary>
        /// The second reference point row appears only for a two-point line.
        /// </summary>
        [Browsable(false)]
        public bool ShowRefPoint2 => this.ContainedProps.GstInfo.LineType == RepairLineType.TwoPointLine;

        /// <summary>
        /// Both the name and the type name use the same localized gusset string.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.FID_NAME_GSTLIST_DISPLAYPROPERTIES_GUSSET);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.FID_NAME_GSTLIST_DISPLAYPROPERTIES_GUSSET);

        /// <summary>
        /// Returns the wrapped object, the same one ContainedProps exposes.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return this.properties;
        }
        #endregion

        #region DisplayProperties read/writable properties
        #region General Category
        /// <summary>
        /// A read-only row that shows the gusset label in the General category.
        /// </summary>
        [Browsable(true)]
        [ReadOnly(true)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_KEYDETAILS_LABEL_DESC)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        [DisplayProperties.SortHint(10)]
        public string DisplayLabel => ContainedProps.GstInfo.Label;

        /// <summary>
        /// The DynamicReadOnly string must match the AllowOnlyLineType property name exactly, or
        /// the lock rule cannot be resolved.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_MATERIAL_NAME)]
        [DisplayProperties.LocDescription(Daldaren.LocalizedStrings.Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_MATERIAL_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(20)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        public StringPicker DisplayMaterial
        {
            // A new picker is built on every read, which may also run the consider-list lookup in
            // MakeMaterialStringPicker.
            get
            {
                return MakeMaterialStringPicker();
            }

            // Stores the picked sheet as the gusset's sheathing; if the picker's data is not an
            // ISheet, Sheathing becomes null and the next read falls back to MaterialName.
            set
            {
                // GussetInfo is read into a local, changed and assigned back whole; the final
                // assignment through GstInfo is the step that stores the change.
                GussetInfo gstInfo = ContainedProps.GstInfo;
                gstInfo.Sheathing = GetMaterialFromMaterialStringPicker(value);
                ContainedProps.GstInfo = gstInfo;
            }
        }

        /// <summary>
        /// A yes/no row for whether the grain direction is checked on this repair.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_CHECKGRAIN_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_CHECKGRAIN_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(40)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        public YesNo DisplayCheckGrain
        {
            // Wraps the stored boolean in a YesNo for the grid.
            get
            {
                return new YesNo(this.ContainedProps.GstInfo.Upgrade_CheckGrainDirection);
            }

            // Takes YesNo.Value and writes it back through a copied GussetInfo.
            set
            {
                GussetInfo gstInfo = this.ContainedProps.GstInfo;
                gstInfo.Upgrade_CheckGrainDirection = value.Value;
                this.ContainedProps.GstInfo = gstInfo;
            }
        }

        /// <summary>
        /// Browsable(false) keeps this row hidden even though it has display attributes and sort
        /// hints.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_STRUCTURAL_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_STRUCTURAL_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(50)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        [Browsable(false)]
        public YesNo DisplayStructural
        {
            // Wraps IsStructural in a YesNo for the grid.
            get
            {
                return new YesNo(this.ContainedProps.GstInfo.IsStructural);
            }

            // The cast to bool is the YesNo conversion that this setter relies on.
            set
            {
                // GstInfo is reassigned only when the value really changes, so choosing the same
                // answer does not trigger a write.
                if (this.ContainedProps.GstInfo.IsStructural != (bool)value)
                {
                    GussetInfo gstInfo = this.ContainedProps.GstInfo;
                    gstInfo.IsStructural = (bool)value;
                    this.ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Hidden like DisplayStructural; its value can still be set in code.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_PART_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_PART_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(60)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        [Browsable(false)]
        public EnumPicker DisplayAllowedPartNum
        {
            // Builds the picker from the current AllowedPart value.
            get
            {
                return new EnumPicker(this.ContainedProps.GstInfo.AllowedPartNum);
            }

            // CurrentData holds the chosen enum value boxed, and it is unboxed to AllowedPart for
            // both the comparison and the store.
            set
            {
                // Writing back only on change avoids reassigning GstInfo when the selection is
                // unchanged.
                if (this.ContainedProps.GstInfo.AllowedPartNum != (AllowedPart)((EnumPicker)value).CurrentData)
                {
                    GussetInfo gstInfo = this.ContainedProps.GstInfo;
                    gstInfo.AllowedPartNum = (AllowedPart)((EnumPicker)value).CurrentData;
                    this.ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Chooses the face the repair is applied to, from the RepairApplicationFace enum.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_APPLYTO_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GENERAL_APPLYTO_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(70)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GENERAL, 1)]
        public EnumPicker DisplayApplicationFace
        {
            // Builds the picker from the current ApplicationFace value.
            get
            {
                return new EnumPicker(ContainedProps.GstInfo.ApplicationFace);
            }

            // CurrentData is unboxed to RepairApplicationFace; a value of another type would throw
            // InvalidCastException.
            set
            {
                // Writes back only when the face really changes.
                if (ContainedProps.GstInfo.ApplicationFace != (RepairApplicationFace)value.CurrentData)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.ApplicationFace = (RepairApplicationFace)value.CurrentData;
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }
        #endregion

        #region Geometry Category
        /// <summary>
        /// The CategorySortHint value of 2 places this data group after General (1) and before
        /// Geometry (3).
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_NUMLAYERS_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_NUMLAYERS_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(80)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_DATA, 2)]
        public EnumPicker DisplayNumberOfLayers
        {
            // Builds the layer count picker from the stored RepairLayerCount.
            get
            {
                return new EnumPicker(ContainedProps.GstInfo.NumLayers);
            }

            // The chosen layer count is unboxed from CurrentData and written back only if it
            // differs.
            set
            {
                // Skips the write when the selected layer count is already stored.
                if (ContainedProps.GstInfo.NumLayers != (RepairLayerCount)value.CurrentData)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.NumLayers = (RepairLayerCount)value.CurrentData;
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Sort hint 150 puts length after the layer count within the data category.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_LENGTH_X_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_LENGTH_X_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(150)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_DATA, 2)]
        public Distance DisplayLength
        {
            // Values are kept in internal units and converted for display; the allowed range is 6
            // to 240 internal units, and both bounds are converted the same way as the value.
            get
            {
                return new Distance(ContainedProps.GstInfo.Length.ConvertToExternal(), (6f).ConvertToExternal(), (240f).ConvertToExternal());
            }

            // Converts the entered value to internal units before storing it.
            set
            {
                if (ContainedProps.GstInfo.Length != value.Value)
                {
                    // The second comparison runs on the converted value, so GstInfo is reassigned
                    // only when the stored length really changes.
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.Length = value.Value.ConvertToInternal();
                    if (ContainedProps.GstInfo.Length != gstInfo.Length)
                    {
                        ContainedProps.GstInfo = gstInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Sort hint 160 puts width right after length in the data category.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_WIDTH_Y_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_DATA_WIDTH_Y_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(160)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_DATA, 2)]
        public Distance DisplayWidth
        {
            // Uses the same 6 to 240 internal-unit range as the length.
            get
            {
                return new Distance(ContainedProps.GstInfo.Width.ConvertToExternal(), (6f).ConvertToExternal(), (240f).ConvertToExternal());
            }

            // Unlike the length setter, this always writes back, even when the width is unchanged.
            set
            {
                // The entered width is converted to internal units, then stored through a copied
                // GussetInfo.
                GussetInfo gstInfo = ContainedProps.GstInfo;
                gstInfo.Width = value.Value.ConvertToInternal();
                ContainedProps.GstInfo = gstInfo;
            }
        }

        /// <summary>
        /// Locked by ReadOnlyLineType, not AllowOnlyLineType, so it stays editable in the mode
        /// where most other rows are locked.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_LINETYPE_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_LINETYPE_DESC)]
        [DynamicReadOnly("ReadOnlyLineType")]
        [DisplayProperties.SortHint(10)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public EnumPicker DisplayLineDefinition
        {
            // Builds the line type picker from the stored RepairLineType.
            get
            {
                return new EnumPicker(this.ContainedProps.GstInfo.LineType);
            }

            // Changing the line type also changes which of Slope, Angle and the second reference
            // point rows are shown, through ShowSlope, ShowAngle and ShowRefPoint2.
            set
            {
                // Writes back only when the line type really changes.
                if (this.ContainedProps.GstInfo.LineType != (RepairLineType)value.CurrentData)
                {
                    GussetInfo gstInfo = this.ContainedProps.GstInfo;
                    gstInfo.LineType = (RepairLineType)value.CurrentData;
                    this.ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Shown only for sloped lines; it edits the same Angle field as DisplayAngle, viewed as a
        /// slope.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_SLOPE_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_SLOPE_DESC)]
        [DynamicReadOnly("ReadOnlyLineType")]
        [DynamicBrowsable("ShowSlope")]
        [DisplayProperties.SortHint(20)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Slope DisplaySlope
        {
            // The stored angle is in radians; it is turned into an internal slope, and the bounds
            // are given as angles of ±89.99 degrees, just short of vertical.
            get
            {
                // Uses the shared default units factory for every conversion here.
                var uf = UnitsFactory.DefaultInstance;

                return new LormeNix.DisplayProperties.UnitDisplayTypes.Slope(
                    uf.SlopeToInternal(ContainedProps.GstInfo.Angle, Daldaren.Shared.Units.AngleUnits.Radians),
                    uf.AngleToInternal(-89.99f, Daldaren.Shared.Units.AngleUnits.Degrees),
                    uf.AngleToInternal(89.99f, Daldaren.Shared.Units.AngleUnits.Degrees));
            }

            // The entered slope is turned back into a radian angle, so Angle always holds radians
            // whichever row edited it.
            set
            {
                // Stores the converted angle through a copied GussetInfo.
                GussetInfo gstInfo = ContainedProps.GstInfo;
                gstInfo.Angle = UnitsFactory.DefaultInstance.InternalToSlope(value.Value, Daldaren.Shared.Units.AngleUnits.Radians);
                ContainedProps.GstInfo = gstInfo;
            }
        }

        /// <summary>
        /// Shown only for angled lines; the stored Angle is passed straight to the Angle display
        /// type.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_ANGLE_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_ANGLE_DESC)]
        [DynamicReadOnly("ReadOnlyLineType")]
        [DynamicBrowsable("ShowAngle")]
        [DisplayProperties.SortHint(30)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public LormeNix.DisplayProperties.UnitDisplayTypes.Angle DisplayAngle
        {
            // The bounds are ±89.99 degrees converted to internal angle units.
            get
            {
                return new LormeNix.DisplayProperties.UnitDisplayTypes.Angle(
                    ContainedProps.GstInfo.Angle,
                    UnitsFactory.DefaultInstance.AngleToInternal(-89.99f, Daldaren.Shared.Units.AngleUnits.Degrees),
                    UnitsFactory.DefaultInstance.AngleToInternal(89.99f, Daldaren.Shared.Units.AngleUnits.Degrees));
            }

            // Writes the entered angle as is, without conversion, and always writes back.
            set
            {
                // The copy is named adj here, but it is the same copy-and-assign-back pattern used
                // by the other setters.
                GussetInfo adj = ContainedProps.GstInfo;
                adj.Angle = value.Value;
                ContainedProps.GstInfo = adj;
            }
        }

        /// <summary>
        /// Sets where the gusset sits along the medial direction, stored as
        /// RepairMedialJustification.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_JUSTIFICATIONX_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_JUSTIFICATIONX_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(40)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public EnumPicker DisplayMedialJustification
        {
            // Builds the medial justification picker from the stored value.
            get
            {
                return new EnumPicker(this.ContainedProps.GstInfo.MedialJustification);
            }

            // CurrentData is unboxed to RepairMedialJustification and written back only if it
            // differs.
            set
            {
                // Skips the write when the justification is unchanged.
                if (this.ContainedProps.GstInfo.MedialJustification != (RepairMedialJustification)value.CurrentData)
                {
                    GussetInfo gstInfo = this.ContainedProps.GstInfo;
                    gstInfo.MedialJustification = (RepairMedialJustification)value.CurrentData;
                    this.ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// The lateral counterpart of the medial justification, stored as
        /// RepairLateralJustification.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_JUSTIFICATIONY_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_JUSTIFICATIONY_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(50)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public EnumPicker DisplayLaterJustification
        {
            // Builds the lateral justification picker from the stored value.
            get
            {
                return new EnumPicker(ContainedProps.GstInfo.LateralJustification);
            }

            // CurrentData is unboxed to RepairLateralJustification and written back only if it
            // differs.
            set
            {
                // Skips the write when the justification is unchanged.
                if (ContainedProps.GstInfo.LateralJustification != (RepairLateralJustification)value.CurrentData)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.LateralJustification = (RepairLateralJustification)value.CurrentData;
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// The chosen direction decides, through ShowOrthogonal and ShowParallel, which pair of
        /// offset rows is shown below.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETDIR_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETDIR_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(60)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public EnumPicker DisplayRepairOffsetDir
        {
            // Builds the offset direction picker from the stored value.
            get
            {
                return new EnumPicker(ContainedProps.GstInfo.OffsetDirection);
            }

            // Changing the direction swaps the visible offset rows but leaves the stored
            // HorizOffset and VertOffset values as they are.
            set
            {
                // Writes back only when the direction really changes.
                if (ContainedProps.GstInfo.OffsetDirection != (RepairOffsetDir)value.CurrentData)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.OffsetDirection = (RepairOffsetDir)value.CurrentData;
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Shown for orthogonal offsets; it shares HorizOffset with DisplayParallelOffset and sort
        /// hint 70, since only one of the two is visible at a time.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETX_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETX_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DynamicBrowsable("ShowOrthogonal")]
        [DisplayProperties.SortHint(70)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public Distance DisplayHorizOffset
        {
            // The range is -999 to 999 internal units, converted to display units along with the
            // value.
            get
            {
                return new Distance(ContainedProps.GstInfo.HorizOffset.ConvertToExternal(), (-999f).ConvertToExternal(), (999f).ConvertToExternal());
            }

            // Always writes back; the converted value replaces HorizOffset.
            set
            {
                // The entered offset is converted to internal units before the copy is assigned
                // back.
                GussetInfo gstInfo = ContainedProps.GstInfo;
                gstInfo.HorizOffset = value.Value.ConvertToInternal();
                ContainedProps.GstInfo = gstInfo;
            }
        }

        /// <summary>
        /// The parallel-direction view of HorizOffset, shown only when OffsetDirection is Parallel.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PARALLEL_X_OFFSET_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PARALLEL_X_OFFSET_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DynamicBrowsable("ShowParallel")]
        [DisplayProperties.SortHint(70)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public Distance DisplayParallelOffset
        {
            // Reads the same HorizOffset field, over the same -999 to 999 range, as
            // DisplayHorizOffset.
            get
            {
                return new Distance(ContainedProps.GstInfo.HorizOffset.ConvertToExternal(), (-999f).ConvertToExternal(), (999f).ConvertToExternal());
            }

            // Converts the entered offset to internal units before storing it.
            set
            {
                // Like DisplayLength, this checks again after conversion, so GstInfo is reassigned
                // only when the stored offset really changes.
                if (ContainedProps.GstInfo.HorizOffset != value.Value)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.HorizOffset = value.Value.ConvertToInternal();
                    if (ContainedProps.GstInfo.HorizOffset != gstInfo.HorizOffset)
                    {
                        ContainedProps.GstInfo = gstInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Shown for orthogonal offsets; it shares VertOffset and sort hint 80 with
        /// DisplayPerpOffset.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETY_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_OFFSETY_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DynamicBrowsable("ShowOrthogonal")]
        [DisplayProperties.SortHint(80)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public Distance DisplayVertOffset
        {
            // The range is -999 to 999 internal units, converted for display.
            get
            {
                return new Distance(ContainedProps.GstInfo.VertOffset.ConvertToExternal(), (-999f).ConvertToExternal(), (999f).ConvertToExternal());
            }

            // The converted value is written back when the entered value differs from the stored
            // one.
            set
            {
                // Skips the write when the entered value matches the stored offset.
                if (ContainedProps.GstInfo.VertOffset != value.Value)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.VertOffset = value.Value.ConvertToInternal();
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// The perpendicular-direction view of VertOffset, shown only when OffsetDirection is
        /// Parallel.
        /// </summary>
        [Browsable(true)]
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PERPENDICULAR_Y_OFFSET_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PERPENDICULAR_Y_OFFSET_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DynamicBrowsable("ShowParallel")]
        [DisplayProperties.SortHint(80)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        public Distance DisplayPerpOffset
        {
            // Reads the same VertOffset field as DisplayVertOffset.
            get
            {
                return new Distance(ContainedProps.GstInfo.VertOffset.ConvertToExternal(), (-999f).ConvertToExternal(), (999f).ConvertToExternal());
            }

            // Uses the same compare, convert and store steps as DisplayVertOffset.
            set
            {
                // Skips the write when the entered value matches the stored offset.
                if (ContainedProps.GstInfo.VertOffset != value.Value)
                {
                    GussetInfo gstInfo = ContainedProps.GstInfo;
                    gstInfo.VertOffset = value.Value.ConvertToInternal();
                    ContainedProps.GstInfo = gstInfo;
                }
            }
        }

        /// <summary>
        /// Display only: ReadOnly(true) locks this row, and the point is set elsewhere rather than
        /// through the grid.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PREFIXREFPT_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_PREFIXREFPT_DESC)]
        [DynamicReadOnly("AllowOnlyLineType")]
        [DisplayProperties.SortHint(90)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        [Browsable(true)]
        [ReadOnly(true)]
        public Point2D DisplayRefPoint1 => ContainedProps.GstInfo.RefPoint1;

        /// <summary>
        /// Read-only and shown only when the line type is TwoPointLine.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_SUFFIXREFPT_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_SUFFIXREFPT_DESC)]
        [DisplayProperties.SortHint(100)]
        [DynamicBrowsable("ShowRefPoint2")]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        [ReadOnly(true)]
        public Point2D DisplayRefPoint2 => ContainedProps.GstInfo.RefPoint2;

        /// <summary>
        /// Always shown and read-only; it reports the gusset's origin as stored in GussetInfo.
        /// </summary>
        [DisplayProperties.LocDisplayName(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_ORIGIN_NAME)]
        [DisplayProperties.LocDescription(Strings.ID.FID_TDMEMBERPROBREPAIR_GEOMETRY_ORIGIN_DESC)]
        [Browsable(true)]
        [DisplayProperties.SortHint(110)]
        [DisplayProperties.CategorySortHint(Strings.ID.FID_TDMEMBERPROBREPAIR_CATEGORY_GEOMETRY, 3)]
        [ReadOnly(true)]
        public Point2D DisplayOriginPoint => ContainedProps.GstInfo.Origin;
        #endregion
        #endregion

        /// <summary>
        ///     Gusset "material name" is actually a single piece of sheathing, selected from a list
        ///     of consider lists used to repair a damaged gusset. Gussets no longer have material
        ///     names to select as such, so create the candidate list and then select the current
        ///     repair sheathing after the candidates list is created.
        /// </summary>
        protected StringPicker MakeMaterialStringPicker()
        {
            // Starts empty and is filled from the consider list below; the current choice is
            // selected only after the list is filled, because it must already be there to be
            // selected.
            var stringPicker = new StringPicker();

            // The current sheathing's name is preferred; MaterialName is used only when no
            // sheathing object is set.
            string selectedRepair = this.properties.GstInfo.Sheathing != null
                ? this.properties.GstInfo.Sheathing.Name
                : this.properties.GstInfo.MaterialName;

            // The consider list that supplies the candidate sheets.
            IConsiderList repair;
            // A cached consider list is reused, which skips the organization and material lookups
            // below.
            if (this.properties.GstInfo.ConsiderList != null)
            {
                repair = this.properties.GstInfo.ConsiderList;
            }
            else
            {
                // The organization comes from the containing job's facility, so this path needs
                // ContainingJob to be set.
                var org = Facilities.GetOrganizationByID(this.properties.ContainingJob.FacilityID);

                // The layout truss configuration uses the placement sheathing category; any other
                // configuration uses the repairs sheathing category.
                var appCategory = ProgramConfiguration.IsCurrentConfiguration(Configuration.LayoutTruss)
                    ? MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.PlacementSheathing)
                    : MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsSheathing);

                // Fetches every consider list of that category for the organization; the result
                // may be null, which the null-conditional on the next step allows for.
                var considerLists = MaterialApi.MaterialLists.GetConsiderLists(appCategory, org);

                // Picks the list whose Id matches the stored ConsiderListId; with no match, or no
                // lists at all, repair is null.
                repair = considerLists?.Where(x => x.Id == this.properties.GstInfo.ConsiderListId).FirstOrDefault();
                // The result, even null, is cached in GussetInfo and written back, so reading this
                // getter changes the stored data; a null result means the lookup runs again on the
                // next read.
                GussetInfo gst = this.properties.GstInfo;
                gst.ConsiderList = repair;
                this.properties.GstInfo = gst;
            }

            // When no list is found, the picker stays empty.
            if (repair != null)
            {
                // Each material becomes a node whose text is the sheet name and whose data is the
                // sheet, which GetMaterialFromMaterialStringPicker later reads back.
                foreach (var sheet in repair.Materials)
                {
                    // A material that is not an ISheet makes this direct cast throw
                    // InvalidCastException.
                    var sheathing = (ISheet)sheet;
                    stringPicker.Contents.Add(new StringPickerNode(sheathing.Name, sheathing));
                }
            }

            // Holds a copy of the first node, used only when nothing was selected before.
            StringPickerNode actualRepair = null;

            // An empty selection picks the first candidate; for example, with MaterialName "" and
            // no sheathing, and sheets A and B in the list, A is selected. A null selectedRepair
            // is not equal to String.Empty, so it goes to the else branch.
            if (selectedRepair == String.Empty && stringPicker.Contents.Count > 0)
            {
                // Copies the first node and selects it by its text.
                actualRepair = new StringPickerNode(stringPicker.Contents[0]);
                stringPicker.SelectString(actualRepair.str, true);
            }
            else
            {
                // Selects the stored name, which is also what happens when the list is empty.
                stringPicker.SelectString(selectedRepair, true);
            }

            // The returned picker is new on every call, so changes made to it are stored only when
            // it is passed to the DisplayMaterial setter.
            return stringPicker;
        }

        /// <summary>
        /// Reads the sheet back from the selected node's data.
        /// </summary>
        protected ISheet GetMaterialFromMaterialStringPicker(StringPicker stringPicker)
        {
            // The as cast returns null when nothing is selected or the data is not an ISheet, and
            // that null is stored as the sheathing.
            return stringPicker.CurrentData as ISheet;
        }
    }
}
