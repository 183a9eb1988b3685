/*
 * Groups the options that steer external connection design for a truss. These cover the connection
 * type, auto-design and hanger choices, nail force limits, multi-connection settings, assumed
 * joint groups for held-down trusses and walls, and an optional list id. Every option is nullable,
 * so an instance can leave a setting unassigned instead of forcing a default. The empty
 * constructor leaves all of them null, and the full constructor assigns each of its nineteen
 * arguments to the matching property.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExternalConnectionOptions
    {
        public ExternalConnectionType? ConnectionType { get; set; }
        public bool? AutoDesign { get; set; }
        public bool? UseNonStockHangers { get; set; }
        public bool? CalculateConnectorZeroUplift { get; set; }
        public bool? DesignOverStressed { get; set; }
        public bool? BlockReducedHeel { get; set; }
        public bool? AllowNail { get; set; }
        public bool? AllowAntiSplitPlateUsage { get; set; }
        public bool? DesignForGeometricalFitOnly { get; set; }
        /// <summary>
        /// MaxNailForce and MaxNailForceLimit are independent values. Nothing here compares them or
        /// keeps either within a range.
        /// </summary>
        public float? MaxNailForce { get; set; }
        public float? MaxNailForceLimit { get; set; }
        public bool? CreateMultiConnection { get; set; }
        public float? MinMultiConnectionLoad { get; set; }
        /// <summary>
        /// The actual-joint-group flag and the assumed group number after it are stored separately.
        /// The number is kept even when the flag is true.
        /// </summary>
        public bool? UseHeldDownTrussActualJointGroup { get; set; }
        public int? HeldDownTrussAssumedJointGroup { get; set; }
        public float? WallAssumedTopPlateDepth { get; set; }
        public int? WallAssumedJointGroup { get; set; }
        /// <summary>
        /// Null means no list id has been assigned.
        /// </summary>
        public Guid? ConsiderListID { get; set; }
        public bool? MinimiseStrapLength { get; set; }

        public ExternalConnectionOptions()
        {
        }
        /// <summary>
        /// Arguments are assigned in declaration order. Long runs of bool? parameters mean a
        /// misplaced argument still compiles.
        /// </summary>
        public ExternalConnectionOptions(ExternalConnectionType? connectionType, bool? autoDesign, bool? useNonStockHangers, bool? calculateConnectorZeroUplift, bool? designOverStressed, bool? blockReducedHeel, bool? allowNail, bool? allowAntiSplitPlateUsage, bool? designForGeometricalFitOnly, float? maxNailForce, float? maxNailForceLimit, bool? createMultiConnection, float? minMultiConnectionLoad, bool? useHeldDownTrussActualJointGroup, int? heldDownTrussAssumedJointGroup, float? wallAssumedTopPlateDepth, int? wallAssumedJointGroup, Guid? considerListID, bool? minimiseStrapLength)
        {
            ConnectionType = connectionType;
            AutoDesign = autoDesign;
            UseNonStockHangers = useNonStockHangers;
            CalculateConnectorZeroUplift = calculateConnectorZeroUplift;
            DesignOverStressed = designOverStressed;
            BlockReducedHeel = blockReducedHeel;
            AllowNail = allowNail;
            AllowAntiSplitPlateUsage = allowAntiSplitPlateUsage;
            DesignForGeometricalFitOnly = designForGeometricalFitOnly;
            MaxNailForce = maxNailForce;
            MaxNailForceLimit = maxNailForceLimit;
            CreateMultiConnection = createMultiConnection;
            MinMultiConnectionLoad = minMultiConnectionLoad;
            UseHeldDownTrussActualJointGroup = useHeldDownTrussActualJointGroup;
            HeldDownTrussAssumedJointGroup = heldDownTrussAssumedJointGroup;
            WallAssumedTopPlateDepth = wallAssumedTopPlateDepth;
            WallAssumedJointGroup = wallAssumedJointGroup;
            ConsiderListID = considerListID;
            MinimiseStrapLength = minimiseStrapLength;
        }
    }
}
