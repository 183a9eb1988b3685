/*
 * Holds the settings and results of one fastener repair connection: spacing and distance limits,
 * pattern options, the fastener, buffer and fastener-region polygons, computed fastener positions,
 * status flags, MaxCSI and the critical values. Both constructors run Initialize first, so a new
 * object and a deserialized one start from the same defaults before any stored values are applied.
 * Serialization goes through SerializationHelper in both directions: GetObjectData writes the
 * fields and the SerializationInfo constructor reads them back. Clone gives a shallow copy, and
 * Copy moves values from another instance into this one, appending to this instance's collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Parts.RepairParts
{
    /// <summary>
    /// Implements ISerializable itself, so the SerializationInfo constructor and GetObjectData
    /// together decide what is stored and restored.
    /// </summary>
    [Serializable]
    public class RepairConnection : IRepairConnection, ISerializable
    {
        #region Private Members
        /// <summary>
        /// Starts false in Initialize, and it is the only field that Copy does not transfer.
        /// </summary>
        private bool settingsApplied;

        private RepairStatus repairStatus;

        private RepConnectionStatus connectionStatus;

        private Guid associatedConnectionID;

        private bool avoidTrussPlates;

        private Polygon2D buffer1;

        private Polygon2D buffer2;

        private bool clinchedNails;

        private float columnSpacing;

        private float columnSpacingMinAllowed;

        private float endDistance1;

        private float endDistance2;

        private RepairFastenerEndDistanceMeasurementOption endDistanceMeasurementOption;

        private float edgeDistance;

        private float endDistanceMin;

        private RepairFastenerZoneExcessLengthOption excessLengthOption;

        /// <summary>
        /// Initialize assigns a new Fastener here, so a fresh instance never starts with a null
        /// fastener. Copy and Clone both share this reference with the source.
        /// </summary>
        private IFastener fastener;

        /// <summary>
        /// Starts as an empty list, and Copy appends to it rather than replacing it.
        /// </summary>
        private List<Point2D> fastenerPositions;

        private Polygon2D fastenerRegion;

        private Guid id;

        private string label;

        private int numClusterNails;

        private int numRows;

        private int numRowsMaxAllowed;

        private RepairFastenerPattern patternType;

        private RepairFastenerStaggerPatternOption staggerOption;

        /// <summary>
        /// Held by reference, so Copy and Clone both leave the copy pointing at the same member
        /// object as the source.
        /// </summary>
        private IMember connectedMember;
        #endregion

        private List<String> failureNotes;

        private float rowSpacing;

        /// <summary>
        /// rowSpacing and these five fields are not set in Initialize, so they start at zero.
        /// </summary>
        private float maxCSI;
        private int maxCSILC;
        private float axialForceCriticalLC;
        private float shearForceCriticalLC;
        private float momentCriticalLC;

        public RepairConnection()
        {
            Initialize();
        }

        /// <summary>
        /// Sets the defaults for new and deserialized instances. The empty polygons and lists it
        /// creates are needed by Copy, which calls AddRange on them and would fail on a null
        /// target.
        /// </summary>
        private void Initialize()
        {
            this.SettingsApplied = false;
            this.RepairStatus = RepairStatus.NotMarked;
            this.ConnectionStatus = RepConnectionStatus.FullyProcessed;
            this.AssociatedConnectionID = Guid.Empty;
            this.AvoidTrussPlates = true;
            this.Buffer1 = new Polygon2D();
            this.Buffer2 = new Polygon2D();
            this.ClinchedNails = false;
            // The setters apply no range or unit check, so any float passes through as given,
            // including a spacing below ColumnSpacingMinAllowed.
            this.ColumnSpacing = 1.0F;
            this.ColumnSpacingMinAllowed = 2.0F;
            this.EndDistance1 = 2.0F;
            this.EndDistance2 = 2.0F;
            this.EndDistanceMeasurementOption = RepairFastenerEndDistanceMeasurementOption.Projection;
            this.EdgeDistance = .50F;
            this.EndDistanceMin = 0.50F;
            this.ExcessLengthOption = RepairFastenerZoneExcessLengthOption.Fixed;
            // Sets the field directly. The Fastener setter would store the same reference, so both
            // ways give the same result.
            this.fastener = new Fastener();
            this.FastenerPositions = new List<Point2D>();
            this.FastenerRegion = new Polygon2D();
            // Each instance gets a new ID here. The SerializationInfo constructor and Copy can
            // then overwrite it with a stored or copied ID.
            this.ID = Guid.NewGuid();
            this.Label = "";
            this.NumClusterNails = 1;
            this.NumRows = 1;
            this.NumRowsMaxAllowed = 1;
            this.PatternType = RepairFastenerPattern.DynamicCoupland;
            this.StaggerOption = RepairFastenerStaggerPatternOption.Auto;
            this.FailureNotes = new List<string>();
        }

        /// <summary>
        /// Initialize runs before SetFields, so any field SetFields leaves unassigned keeps its
        /// default, including the non-null collections that Copy relies on.
        /// </summary>
        public RepairConnection(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        public RepConnectionStatus ConnectionStatus
        {
            get { return connectionStatus; }
            set { connectionStatus = value; }
        }

        public RepairStatus RepairStatus
        {
            get { return repairStatus; }
            set { repairStatus = value; }
        }

        public bool SettingsApplied
        {
            get { return settingsApplied; }
            set { settingsApplied = value; }
        }

        public Guid AssociatedConnectionID
        {
            get { return associatedConnectionID; }
            set { associatedConnectionID = value ; }
        }

        public bool AvoidTrussPlates
        {
            get { return avoidTrussPlates; }
            set { avoidTrussPlates = value; }
        }

        public Polygon2D Buffer1
        {
            get { return buffer1; }
            set { buffer1 = value; }
        }

        public Polygon2D Buffer2
        {
            get { return buffer2; }
            set { buffer2 = value; }
        }

        public bool ClinchedNails
        {
            get { return clinchedNails; }
            set { clinchedNails = value; }
        }

        public float ColumnSpacing
        {
            get { return columnSpacing; }
            set { columnSpacing = value; }
        }

        public float ColumnSpacingMinAllowed
        {
            get { return columnSpacingMinAllowed; }
            set { columnSpacingMinAllowed = value; }
        }

        public float EndDistance1
        {
            get { return endDistance1; }
            set { endDistance1 = value; }
        }

        public float EndDistance2
        {
            get { return endDistance2; }
            set { endDistance2 = value; }
        }

        public RepairFastenerEndDistanceMeasurementOption EndDistanceMeasurementOption
        {
            get { return endDistanceMeasurementOption; }
            set { endDistanceMeasurementOption = value; }
        }

        public float EdgeDistance
        {
            get { return edgeDistance; }
            set { edgeDistance = value; }
        }

        public float EndDistanceMin
        {
            get { return endDistanceMin; }
            set { endDistanceMin = value; }
        }

        public RepairFastenerZoneExcessLengthOption ExcessLengthOption
        {
            get { return excessLengthOption; }
            set { excessLengthOption = value; }
        }

        public IFastener Fastener
        {
            get { return fastener; }
            set { fastener = value; }
        }

        /// <summary>
        /// The setter replaces the list object itself, so code still holding the old list no longer
        /// sees this connection's positions.
        /// </summary>
        public List<Point2D> FastenerPositions
        {
            get { return fastenerPositions; }
            set { fastenerPositions = value; }
        }

        public Polygon2D FastenerRegion
        {
            get { return fastenerRegion; }
            set { fastenerRegion = value; }
        }

        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public int NumClusterNails
        {
            get { return numClusterNails; }
            set { numClusterNails = value; }
        }

        public int NumRows
        {
            get { return numRows; }
            set { numRows = value; }
        }

        public int NumRowsMaxAllowed
        {
            get { return numRowsMaxAllowed; }
            set { numRowsMaxAllowed = value; }
        }

        public RepairFastenerPattern PatternType
        {
            get { return patternType; }
            set { patternType= value; }
        }

        public RepairFastenerStaggerPatternOption StaggerOption
        {
            get { return staggerOption; }
            set { staggerOption = value; }
        }

        public IMember ConnectedMember
        {
            get { return connectedMember; }
            set { connectedMember = value; }
        }

        public float RowSpacing
        {
            get { return rowSpacing; }
            set { rowSpacing = value; }
        }

        public float MaxCSI
        {
            get { return maxCSI; }
            set { maxCSI = value; }
        }

        public int MaxCSILC
        {
            get { return maxCSILC; }
            set { maxCSILC = value; }
        }

        public float AxialForceCriticalLC
        {
            get { return axialForceCriticalLC; }
            set { axialForceCriticalLC = value; }
        }

        public float ShearForceCriticalLC
        {
            get { return shearForceCriticalLC; }
            set { shearForceCriticalLC = value; }
        }

        public float MomentCriticalLC
        {
            get { return momentCriticalLC; }
            set { momentCriticalLC = value; }
        }

        public List<string> FailureNotes
        {
            get { return failureNotes; }
            set { failureNotes = value; }
        }

        /// <summary>
        /// MemberwiseClone is shallow. The clone shares Buffer1, Buffer2, FastenerRegion,
        /// FastenerPositions, FailureNotes, Fastener and ConnectedMember with the original, so
        /// adding to one of those lists shows up on both objects. The ID is copied unchanged.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Scalars, enums, Label and references such as Fastener and ConnectedMember are
        /// overwritten. Buffer1, Buffer2, FastenerPositions, FastenerRegion and FailureNotes are
        /// appended to instead. For example, a target holding two fastener positions, copied from a
        /// source holding three, ends up with five, with its own two first. A null from throws a
        /// NullReferenceException on its first read.
        /// </summary>
        public virtual void Copy(RepairConnection from)
        {
            this.RepairStatus = from.RepairStatus;
            this.AssociatedConnectionID = from.AssociatedConnectionID;
            this.AvoidTrussPlates = from.AvoidTrussPlates;
            this.Buffer1.AddRange(from.Buffer1);
            this.Buffer2.AddRange(from.Buffer2);
            this.ClinchedNails = from.ClinchedNails;
            this.ColumnSpacing = from.ColumnSpacing;
            this.ColumnSpacingMinAllowed = from.ColumnSpacingMinAllowed;
            this.EndDistance1 = from.EndDistance1;
            this.EndDistance2 = from.EndDistance2;
            this.EndDistanceMeasurementOption = from.EndDistanceMeasurementOption;
            this.EdgeDistance = from.EdgeDistance;
            this.EndDistanceMin = from.EndDistanceMin;
            this.ExcessLengthOption = from.ExcessLengthOption;
            this.Fastener = from.Fastener;
            this.FastenerPositions.AddRange(from.FastenerPositions);
            this.FastenerRegion.AddRange(from.FastenerRegion);
            // After this the two objects carry the same ID, and the one Initialize generated for
            // this instance is gone.
            this.ID = from.ID;
            this.Label = from.Label;
            this.NumClusterNails = from.NumClusterNails;
            this.NumRows = from.NumRows;
            this.NumRowsMaxAllowed = from.NumRowsMaxAllowed;
            this.PatternType = from.PatternType;
            this.RowSpacing = from.RowSpacing;
            this.StaggerOption = from.StaggerOption;
            this.ConnectedMember = from.ConnectedMember;
            this.ConnectionStatus = from.ConnectionStatus;
            this.MaxCSI = from.MaxCSI;
            this.MaxCSILC = from.MaxCSILC;
            this.AxialForceCriticalLC = from.AxialForceCriticalLC;
            this.ShearForceCriticalLC = from.ShearForceCriticalLC;
            this.MomentCriticalLC = from.MomentCriticalLC;
            this.FailureNotes.AddRange(from.FailureNotes);
        }

        /// <summary>
        /// Explicit interface member, so it can be called only through ISerializable. It pairs with
        /// the SerializationInfo constructor, which reads through SerializationHelper.SetFields.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
