/*
 * Collects the settings that govern repairs. These cover which gusset upgrades apply and in what
 * order, fastener, lumber and sheathing choices with their ConsiderListID values, and size and
 * line rules for scabs and gussets. They also include load thresholds and two parallel blocks of
 * fastener layout settings, one prefixed Scab and one prefixed Gusset. Every value-type property
 * is nullable, so null means the setting was not supplied rather than false or zero. The class
 * only holds values; it computes nothing and enforces no relation between fields, such as a
 * minimum staying below a maximum.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Sealed and without behaviour, so any defaulting of unset options has to happen wherever
    /// these values are read.
    /// </summary>
    public sealed class RepairOptions
    {
        /// <summary>
        /// These three flags and Order have the same types as RepairGusset's UpgradeOption flags
        /// and UpgradePriority; nothing here links the two sets.
        /// </summary>
        public bool? CheckGrainDirection { get; set; }
        public bool? IncrementMaterial { get; set; }        
        public bool? DoubleLayer { get; set; }
        /// <summary>
        /// Being a List, Order keeps its sequence exactly as given; it may hold duplicates or be
        /// empty, and null means no order was supplied.
        /// </summary>
        public List<GussetUpgrade> Order { get; set; }
        /// <summary>
        /// Lumber and sheathing each get a fastener id, a Fixed flag and a ConsiderListID, all
        /// stored independently; a Fixed value of null stays distinct from false.
        /// </summary>
        public Guid? LumberFastenerID { get; set; }
        public bool? LumberFastenerFixed { get; set; }
        public Guid? LumberFastenerConsiderListID { get; set; }
        public Guid? SheathingFastenerID { get; set; }
        public bool? SheathingFastenerFixed { get; set; }
        public Guid? SheathingFastenerConsiderListID { get; set; }
        public Guid? LumberMaterialID { get; set; }
        public Guid? LumberConsiderListID { get; set; }
        /// <summary>
        /// The scab settings here and the gusset settings further down use the same enum types,
        /// RepairSize and RepairLineType. They are still separate properties, so setting one never
        /// affects the other.
        /// </summary>
        public RepairSize? ScabRepairSizeDetermination { get; set; }
        public RepairLineType? ScabLineType { get; set; }
        /// <summary>
        /// ScabLength and ScabMinCoverage, like GussetLength, GussetWidth and GussetMinCoverage
        /// below, are stored without any units or bounds being checked.
        /// </summary>
        public float? ScabLength { get; set; }
        public float? ScabMinCoverage { get; set; }
        public Guid? SheathingMaterialID { get; set; }
        public Guid? SheathingConsiderListID { get; set; }
        /// <summary>
        /// SettingFlags and SettingName are stored alongside the options but are not used by
        /// anything in this class.
        /// </summary>
        public PersistedPropertiesFlags? SettingFlags { get; set; }
        public string SettingName { get; set; }
        public RepairSize? GussetRepairSizeDetermination { get; set; }
        public float? GussetLength { get; set; }
        public float? GussetWidth { get; set; }
        public float? GussetMinCoverage { get; set; }
        public RepairLineType? GussetLineType { get; set; }
        /// <summary>
        /// NoRepairNeededMaxCSI, OneSidedMaxForce, OneSidedFactor and MinRepairForce are plain
        /// nullable floats with no range enforced here.
        /// </summary>
        public float? NoRepairNeededMaxCSI { get; set; }
        public float? OneSidedMaxForce { get; set; }
        public float? OneSidedFactor { get; set; }
        public float? MinRepairForce { get; set; }
        /// <summary>
        /// Scab fastener layout settings. Column and row spacing are kept separately for nails and
        /// for screws, so each fastener kind has its own pair of values.
        /// </summary>
        public int? ScabClusterNailCount { get; set; }
        public RepairFastenerPattern? ScabFastenerPattern { get; set; }
        public RepairFastenerStaggerPatternOption? ScabFastenerStaggerPatternOption { get; set; }
        public float? ScabFastenerEndDistance { get; set; }
        public RepairFastenerEndDistanceMeasurementOption? ScabFastenerEndDistanceMeasurementOption { get; set; }
        public float? ScabFastenerEdgeDistance { get; set; }
        public float? ScabFastenerColSpacingNails { get; set; }
        public float? ScabFastenerColSpacingScrews { get; set; }
        /// <summary>
        /// Nullable, so null (not supplied) and false remain distinct values.
        /// </summary>
        public bool? ScabFastenerClinchedNails { get; set; }
        public RepairFastenerZoneExcessLengthOption? ScabFastenerZoneExcessLength { get; set; }
        public float? ScabFastenerRowSpacingNails { get; set; }
        public float? ScabFastenerRowSpacingScrews { get; set; }
        /// <summary>
        /// Gusset fastener layout settings mirror the scab block above property for property, with
        /// the same types in the same order.
        /// </summary>
        public int? GussetClusterNailCount { get; set; }
        public RepairFastenerPattern? GussetFastenerPattern { get; set; }
        public RepairFastenerStaggerPatternOption? GussetFastenerStaggerPatternOption { get; set; }
        public float? GussetFastenerEndDistance { get; set; }
        public RepairFastenerEndDistanceMeasurementOption? GussetFastenerEndDistanceMeasurementOption { get; set; }
        public float? GussetFastenerEdgeDistance { get; set; }
        public float? GussetFastenerColSpacingNails { get; set; }
        public float? GussetFastenerColSpacingScrews { get; set; }
        public bool? GussetFastenerClinchedNails { get; set; }
        public RepairFastenerZoneExcessLengthOption? GussetFastenerZoneExcessLength { get; set; }
        public float? GussetFastenerRowSpacingNails { get; set; }
        public float? GussetFastenerRowSpacingScrews { get; set; }

        /// <summary>
        /// Leaves every option null; nothing fills in defaults.
        /// </summary>
        public RepairOptions()
        { }

        /// <summary>
        /// Takes one argument per property in declaration order. Long runs of float? and bool?
        /// parameters sit side by side, so a swapped pair still compiles and stores the wrong
        /// values.
        /// </summary>
        public RepairOptions(bool? CheckGrainDirection, bool? IncrementMaterial, bool? DoubleLayer,
                             List<GussetUpgrade> Order, Guid? LumberFastenerID, bool? LumberFastenerFixed,
                             Guid? LumberFastenerConsiderListID, Guid? SheathingFastenerID,
                             bool? SheathingFastenerFixed, Guid? SheathingFastenerConsiderListID,
                             Guid? LumberMaterialID, Guid? LumberConsiderListID, RepairSize? ScabRepairSizeDetermination,
                             RepairLineType? ScabLineType, float? ScabLength, float? ScabMinCoverage, Guid? SheathingMaterialID,
                             Guid? SheathingConsiderListID, PersistedPropertiesFlags? SettingFlags, string SettingName,
                             RepairSize? GussetRepairSizeDetermination, float? GussetLength, float? GussetWidth,
                             float? GussetMinCoverage, RepairLineType? GussetLineType, float? NoRepairNeededMaxCSI,
                             float? OneSidedMaxForce, float? OneSidedFactor, float? MinRepairForce,
                             int? ScabClusterNailCount, RepairFastenerPattern? ScabFastenerPattern,
                             RepairFastenerStaggerPatternOption? ScabFastenerStaggerPatternOption, float? ScabFastenerEndDistance,
                             RepairFastenerEndDistanceMeasurementOption? ScabFastenerEndDistanceMeasurementOption, float? ScabFastenerEdgeDistance,
                             float? ScabFastenerColSpacingNails, float? ScabFastenerColSpacingScrews, bool? ScabFastenerClinchedNails,
                             RepairFastenerZoneExcessLengthOption? ScabFastenerZoneExcessLength, float? ScabFastenerRowSpacingNails,
                             float? ScabFastenerRowSpacingScrews, int? GussetClusterNailCount, RepairFastenerPattern? GussetFastenerPattern,
                             RepairFastenerStaggerPatternOption? GussetFastenerStaggerPatternOption, float? GussetFastenerEndDistance,
                             RepairFastenerEndDistanceMeasurementOption? GussetFastenerEndDistanceMeasurementOption, float? GussetFastenerEdgeDistance,
                             float? GussetFastenerColSpacingNails, float? GussetFastenerColSpacingScrews, bool? GussetFastenerClinchedNails,
                             RepairFastenerZoneExcessLengthOption? GussetFastenerZoneExcessLength,
                             float? GussetFastenerRowSpacingNails, float? GussetFastenerRowSpacingScrews)
        {
            // The parameters carry the same PascalCase names as the properties, so each assignment
            // needs this. on the left. Without it, the parameter would be assigned to itself and
            // the property would stay null.
            this.CheckGrainDirection = CheckGrainDirection;
            this.IncrementMaterial = IncrementMaterial;
            this.DoubleLayer = DoubleLayer;
            // Order is stored by reference, so the caller's list and this object share any later
            // changes.
            this.Order = Order;
            this.LumberFastenerID = LumberFastenerID;
            this.LumberFastenerFixed = LumberFastenerFixed;
            this.LumberFastenerConsiderListID = LumberFastenerConsiderListID;
            this.SheathingFastenerID = SheathingFastenerID;
            this.SheathingFastenerFixed = SheathingFastenerFixed;
            this.SheathingFastenerConsiderListID = SheathingFastenerConsiderListID;
            this.LumberMaterialID = LumberMaterialID;
            this.LumberConsiderListID = LumberConsiderListID;
            this.ScabRepairSizeDetermination = ScabRepairSizeDetermination;
            this.ScabLineType = ScabLineType;
            this.ScabLength = ScabLength;
            this.ScabMinCoverage = ScabMinCoverage;
            this.SheathingMaterialID = SheathingMaterialID;
            this.SheathingConsiderListID = SheathingConsiderListID;
            this.SettingFlags = SettingFlags;
            this.SettingName = SettingName;
            this.GussetRepairSizeDetermination = GussetRepairSizeDetermination;
            this.GussetLength = GussetLength;
            this.GussetWidth = GussetWidth;
            this.GussetMinCoverage = GussetMinCoverage;
            this.GussetLineType = GussetLineType;
            this.NoRepairNeededMaxCSI = NoRepairNeededMaxCSI;
            this.OneSidedMaxForce = OneSidedMaxForce;
            this.OneSidedFactor = OneSidedFactor;
            this.MinRepairForce = MinRepairForce;
            this.ScabClusterNailCount = ScabClusterNailCount;
            this.ScabFastenerPattern = ScabFastenerPattern;
            this.ScabFastenerStaggerPatternOption = ScabFastenerStaggerPatternOption;
            this.ScabFastenerEndDistance = ScabFastenerEndDistance;
            this.ScabFastenerEndDistanceMeasurementOption = ScabFastenerEndDistanceMeasurementOption;
            this.ScabFastenerEdgeDistance = ScabFastenerEdgeDistance;
            this.ScabFastenerColSpacingNails = ScabFastenerColSpacingNails;
            this.ScabFastenerColSpacingScrews = ScabFastenerColSpacingScrews;
            this.ScabFastenerClinchedNails = ScabFastenerClinchedNails;
            this.ScabFastenerZoneExcessLength = ScabFastenerZoneExcessLength;
            this.ScabFastenerRowSpacingNails = ScabFastenerRowSpacingNails;
            this.ScabFastenerRowSpacingScrews = ScabFastenerRowSpacingScrews;
            this.GussetClusterNailCount = GussetClusterNailCount;
            this.GussetFastenerPattern = GussetFastenerPattern;
            this.GussetFastenerStaggerPatternOption = GussetFastenerStaggerPatternOption;
            this.GussetFastenerEndDistance = GussetFastenerEndDistance;
            this.GussetFastenerEndDistanceMeasurementOption = GussetFastenerEndDistanceMeasurementOption;
            this.GussetFastenerEdgeDistance = GussetFastenerEdgeDistance;
            this.GussetFastenerColSpacingNails = GussetFastenerColSpacingNails;
            this.GussetFastenerColSpacingScrews = GussetFastenerColSpacingScrews;
            this.GussetFastenerClinchedNails = GussetFastenerClinchedNails;
            this.GussetFastenerZoneExcessLength = GussetFastenerZoneExcessLength;
            this.GussetFastenerRowSpacingNails = GussetFastenerRowSpacingNails;
            // Each property is assigned exactly once here. A property added to the class must also
            // be added to the parameter list and to this body, or this constructor leaves it null.
            this.GussetFastenerRowSpacingScrews = GussetFastenerRowSpacingScrews;
        }
    }
}
