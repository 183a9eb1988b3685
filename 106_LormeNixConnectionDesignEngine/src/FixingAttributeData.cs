/*
 * Holds per-fixing working state for the design engine. This includes identity and text, connector
 * id lists, tolerances and material types, and flags for brackets, anti-split plates and web
 * fillers. It also holds dimension data, notes, centre points and reaction limits. Most members
 * are plain settable properties with defaults. The only logic is the null-guarded OverallHeight
 * and the choice between two reaction-limit dictionaries by capacity checking mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.Geometry;


namespace LormeNix.ConnectionDesign.Engine
{
    /// <summary>
    /// This class is used to store properties of SystemFixings that are used internally by YieldDesignEngine
    /// </summary>
    internal class FixingAttributeData
    {
        internal Guid FixingId { get; set; } = Guid.Empty;

        internal string Title { get; set; } = string.Empty;

        internal string Description { get; set; } = string.Empty;
        internal int Index { get; set; }
        /// <summary>
        /// Lists start empty rather than null, so callers can add items straight away. The setters
        /// still allow a null list to be assigned.
        /// </summary>
        internal List<Guid> SupportingConnectors { get; set; } = new List<Guid>();
        internal List<Guid> SupportedConnectors { get; set; } = new List<Guid>();

        internal float MinimumDepthAbove { get; set; }
        internal float MaximumDeflection { get; set; }

        internal float WidthTolerance { get; set; }
        internal DataMaterialType SupportingWallType { get; set; }

        internal DataMaterialType SupportedMaterialTypes { get; set; }
        internal DataMaterialType SupportingMaterialTypes { get; set; }

        internal HangerApplicationType SupportingMemberTypes { get; set; }
        internal int BracketQty { get; set; }

        internal float InstallationGap { get; set; }

        internal float EffectiveHeight { get; set; }
        internal float HoleReduction { get; set; }

        public bool IsBlockHeel { get; set; } = false;
        
        public Mount Mount { get; set; }

        public WebFillerStiffener RequiredWebFillersAndStiffeners { get; set; } = WebFillerStiffener.None;

        public AntiSplitPlateConditionInfo AntiSplitPlateConditionInfo { get; set; }

        public bool IsAntiSplitPlateRequired { get; set; } = false;

        /// <summary>
        /// Unlike the other lists, HangerArea starts as null, so readers must check it before use.
        /// </summary>
        public List<PointF> HangerArea { get; set; } = null;

        private HangerDimensionData _fixingDimensionData = new HangerDimensionData();

        /// <summary>
        /// The setter accepts null. OverallHeight is the only member here that guards against that.
        /// </summary>
        public HangerDimensionData FixingDimensionData
        {
            get { return _fixingDimensionData; }
            set { _fixingDimensionData = value; }
        }


        public float OverallHeight
        {
            get
            {
                // A missing dimension object yields a height of 0 instead of an exception, so
                // callers cannot tell a missing value from a zero one.
                if (_fixingDimensionData == null)
                {
                    return 0f;
                }
                return _fixingDimensionData.OverallHeight;
            }
        }

        public string SolutionNotes { get; set; }

        public string CatalogNote { get; set; }

        public List<Guid> RemovedConnectors { get; set; } = new List<Guid>();

        public SupportMaterial SupportMaterial { get; set; }

        public bool UseSupportingWoodGroup { get; set; } = false;
        public bool UseSupportedWoodGroup { get; set; } = false;
        /// <summary>
        /// The property has no setter, so the dictionary instance cannot be replaced, only filled
        /// or cleared. Its keys are compared with EngineeredConstruct's own equality.
        /// </summary>
        public Dictionary<EngineeredConstruct, List<TimberGroupInfo>> UsedTimberGroupMap { get; } =
            new Dictionary<EngineeredConstruct, List<TimberGroupInfo>>();

        /// <summary>
        /// Gets or sets the connection design type of the fixing.
        /// </summary>
        public ConnectionDesignType ConnectionDesignType { get; set; } = ConnectionDesignType.Standard;

        /// <summary>
        /// Gets or sets the connection type usage of the fixing.
        /// </summary>
        public ConnectionTypeUsage ConnectionTypeUsage { get; set; } = ConnectionTypeUsage.None;

        /// <summary>
        /// Gets or sets the connection type usage for iJoist.
        /// </summary>
        public ConnectionTypeUsage IJoistConnectionTypeUsage { get; set; } = ConnectionTypeUsage.None;

        /// <summary>
        /// Gets or sets the fixing message.
        /// </summary>
        public string FixingMessage { get; set; } = string.Empty;
        /// <summary>
        /// This is set separately from the reaction-limit dictionaries. GetReactionLimits takes its
        /// mode as an argument and does not read this property.
        /// </summary>
        public CapacityCheckingMode ProcessedCapacityCheckingMode { get; set; }
        internal List<string> TraceNotes { get; set; } = new List<string>();
        internal List<Point2D> SupportingCentreLocationPoints { get; set; } = new List<Point2D>();
        internal List<Point2D> SupportedCentreLocationPoints { get; set; } = new List<Point2D>();
        
        /// <summary>
        /// Provides the per load case reaction limits
        /// </summary>
        private Dictionary<Guid, List<ReactionAttributeData>>
            _loadReactionLimits = new Dictionary<Guid, List<ReactionAttributeData>>();
        /// <summary>
        /// This is the dictionary returned for CapacityCheckingMode.Overall. The field above serves
        /// every other mode.
        /// </summary>
        private Dictionary<Guid, List<ReactionAttributeData>>
            _overallLoadReactionLimits = new Dictionary<Guid, List<ReactionAttributeData>>();

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so entries added or removed by the
        /// caller change this fixing's limits. Any mode other than Overall, for example a per-case
        /// mode, gets the per load case dictionary.
        /// </summary>
        public Dictionary<Guid, List<ReactionAttributeData>> GetReactionLimits(CapacityCheckingMode capacityCheckingMode)
        {
            if (capacityCheckingMode == CapacityCheckingMode.Overall) return _overallLoadReactionLimits;
            else return _loadReactionLimits;
        }
    }
}
