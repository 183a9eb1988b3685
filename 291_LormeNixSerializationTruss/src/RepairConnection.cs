/*
 * Records one repair connection: its status, the connection it belongs to, the connected Member,
 * the fastener choice and layout settings, the fastener positions and regions, and design results
 * such as MaxCSI and the axial, shear and moment values. The constructor copies all thirty-four
 * arguments onto properties of matching name, and the lists and the Member are stored by
 * reference. Several members are not nullable and so always hold a value, even after the
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class RepairConnection
    {
        /// <summary>
        /// SettingsApplied, AvoidTrussPlates and ClinchedNails are plain bool, so the parameterless
        /// constructor sets them to false rather than leaving them unknown.
        /// </summary>
        public bool SettingsApplied { get; set; }
        public RepairStatus? RepairStatus { get; set; }
        public RepConnectionStatus ConnectionStatus { get; set; }
        /// <summary>
        /// A non-nullable Guid, so it always holds some value, while Id below is Guid? and can be
        /// null.
        /// </summary>
        public Guid AssociatedConnectionID { get; set; }
        public bool AvoidTrussPlates { get; set; }
        /// <summary>
        /// Buffer1, Buffer2, FastenerPositions and FastenerRegion are point lists held by
        /// reference; a null list stays null.
        /// </summary>
        public List<Point2D> Buffer1 { get; set; }
        public List<Point2D> Buffer2 { get; set; }
        public bool ClinchedNails { get; set; }
        /// <summary>
        /// ColumnSpacing sits beside ColumnSpacingMinAllowed, NumRows beside NumRowsMaxAllowed, and
        /// EndDistance1 and EndDistance2 beside EndDistanceMin. The constructor stores each value
        /// without comparing it to its limit, so a spacing below its minimum is kept as given.
        /// </summary>
        public float? ColumnSpacing { get; set; }
        public float? ColumnSpacingMinAllowed { get; set; }
        public float? EndDistance1 { get; set; }
        public float? EndDistance2 { get; set; }
        public RepairFastenerEndDistanceMeasurementOption? EndDistanceMeasurementOption { get; set; }
        public float? EdgeDistance { get; set; }
        public float? EndDistanceMin { get; set; }
        public RepairFastenerZoneExcessLengthOption? ExcessLengthOption { get; set; }
        public Guid? FastenerID { get; set; }
        public List<Point2D> FastenerPositions { get; set; }
        public List<Point2D> FastenerRegion { get; set; }
        public Guid? Id { get; set; }
        public string Label { get; set; }
        public int? NumClusterNails { get; set; }
        public int? NumRows { get; set; }
        public int? NumRowsMaxAllowed { get; set; }
        public RepairFastenerPattern? PatternType { get; set; }
        public RepairFastenerStaggerPatternOption? StaggerOption { get; set; }
        public Member ConnectedMember { get; set; }
        /// <summary>
        /// A list of free-text notes that may be null or empty; nothing in this class adds to it.
        /// </summary>
        public List<string> FailureNotes { get; set; }
        public float? RowSpacing { get; set; }
        public float? MaxCSI { get; set; }
        /// <summary>
        /// MaxCSILC is an int?, while the three values after it are float?, so those cannot be
        /// passed in its place.
        /// </summary>
        public int? MaxCSILC { get; set; }
        public float? AxialForceCriticalLC { get; set; }
        public float? ShearForceCriticalLC { get; set; }
        public float? MomentCriticalLC { get; set; }

        public RepairConnection()
        {
        }

        /// <summary>
        /// Thirty-four positional parameters in property order. Runs of one type, such as the
        /// float? values from rowSpacing to momentCriticalLC apart from maxCSILC, transpose without
        /// a compile error, so named arguments are the reliable way to call this constructor.
        /// </summary>
        public RepairConnection(bool settingsApplied, RepairStatus? repairStatus, RepConnectionStatus connectionStatus, Guid associatedConnectionID, bool avoidTrussPlates, List<Point2D> buffer1, List<Point2D> buffer2, bool clinchedNails, float? columnSpacing, float? columnSpacingMinAllowed, float? endDistance1, float? endDistance2, RepairFastenerEndDistanceMeasurementOption? endDistanceMeasurementOption, float? edgeDistance, float? endDistanceMin, RepairFastenerZoneExcessLengthOption? excessLengthOption, Guid? fastenerID, List<Point2D> fastenerPositions, List<Point2D> fastenerRegion, Guid? id, string label, int? numClusterNails, int? numRows, int? numRowsMaxAllowed, RepairFastenerPattern? patternType, RepairFastenerStaggerPatternOption? staggerOption, Member connectedMember, List<string> failureNotes, float? rowSpacing, float? maxCSI, int? maxCSILC, float? axialForceCriticalLC, float? shearForceCriticalLC, float? momentCriticalLC)
        {
            SettingsApplied = settingsApplied;
            RepairStatus = repairStatus;
            ConnectionStatus = connectionStatus;
            AssociatedConnectionID = associatedConnectionID;
            AvoidTrussPlates = avoidTrussPlates;
            Buffer1 = buffer1;
            Buffer2 = buffer2;
            ClinchedNails = clinchedNails;
            ColumnSpacing = columnSpacing;
            ColumnSpacingMinAllowed = columnSpacingMinAllowed;
            EndDistance1 = endDistance1;
            EndDistance2 = endDistance2;
            EndDistanceMeasurementOption = endDistanceMeasurementOption;
            EdgeDistance = edgeDistance;
            EndDistanceMin = endDistanceMin;
            ExcessLengthOption = excessLengthOption;
            FastenerID = fastenerID;
            FastenerPositions = fastenerPositions;
            FastenerRegion = fastenerRegion;
            Id = id;
            Label = label;
            NumClusterNails = numClusterNails;
            NumRows = numRows;
            NumRowsMaxAllowed = numRowsMaxAllowed;
            PatternType = patternType;
            StaggerOption = staggerOption;
            ConnectedMember = connectedMember;
            FailureNotes = failureNotes;
            RowSpacing = rowSpacing;
            MaxCSI = maxCSI;
            MaxCSILC = maxCSILC;
            AxialForceCriticalLC = axialForceCriticalLC;
            ShearForceCriticalLC = shearForceCriticalLC;
            MomentCriticalLC = momentCriticalLC;
        }
    }
}
