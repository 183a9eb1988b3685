using System;
using System.Collections;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The labelling settings of a group of trusses that the labeller hands each truss's
    /// comparisons (part 204's truss header, part 324's hoist zone comparer): how near two trusses
    /// must be to take one label.
    /// </summary>
    [Serializable]
    public class TrussLabelSettingsGroupInfo
    {
        public TrussLabelSettingsGroupInfo()
        {
            ConsolidationSettings = new TrussLabelConsolidationSettings();
        }

        public TrussLabelSettingsGroupInfo(TrussLabelConsolidationSettings consolidationSettings)
        {
            ConsolidationSettings = consolidationSettings ?? new TrussLabelConsolidationSettings();
        }

        /// <summary>What trusses that take one label may differ in.</summary>
        public TrussLabelConsolidationSettings ConsolidationSettings { get; set; }
    }

    /// <summary>
    /// What two trusses that take one label may differ in: their level, their bearing height and
    /// their bearing size, each within its tolerance, with the truss types (entity type ids) each
    /// comparison leaves out.
    /// </summary>
    [Serializable]
    public class TrussLabelConsolidationSettings
    {
        public TrussLabelConsolidationSettings()
        {
            ExcludeTrussTypeLevel = new ArrayList();
            ExcludeTrussTypeBearingHeight = new ArrayList();
            ExcludeTrussTypeBearingSize = new ArrayList();
        }

        /// <summary>Whether trusses on different levels take different labels.</summary>
        public bool UseLevel { get; set; }

        /// <summary>The truss types whose level is not compared.</summary>
        public ArrayList ExcludeTrussTypeLevel { get; set; }

        public bool UseBearingHeight { get; set; }

        /// <summary>Bearing heights nearer than this (internal units) count as one.</summary>
        public float BearingHeightDifferenceLessThan { get; set; }

        /// <summary>The truss types whose bearing heights are compared at the plain tolerance.</summary>
        public ArrayList ExcludeTrussTypeBearingHeight { get; set; }

        public bool UseBearingSize { get; set; }

        /// <summary>Bearing sizes nearer than this (internal units) count as one.</summary>
        public float BearingSizeDifferenceLessThan { get; set; }

        /// <summary>The truss types whose bearing sizes are compared at the plain tolerance.</summary>
        public ArrayList ExcludeTrussTypeBearingSize { get; set; }

        /// <summary>
        /// Whether two trusses of these types are told apart by level: when levels are used and
        /// neither type is left out.
        /// </summary>
        public bool NeedLevelComparison(Guid entityTypeID, Guid otherEntityTypeID)
        {
            return UseLevel && !IsExcluded(ExcludeTrussTypeLevel, entityTypeID, otherEntityTypeID);
        }

        /// <summary>
        /// The tolerance two trusses of these types are compared at: the setting's difference, or
        /// the plain distance tolerance when either type is left out.
        /// </summary>
        public static float GetToleranceToUse(float difference, ArrayList excludedTrussTypes, Guid entityTypeID, Guid otherEntityTypeID)
        {
            if (IsExcluded(excludedTrussTypes, entityTypeID, otherEntityTypeID))
                return Units.ToleranceDistance;
            return Math.Max(difference, Units.ToleranceDistance);
        }

        private static bool IsExcluded(ArrayList excludedTrussTypes, Guid entityTypeID, Guid otherEntityTypeID)
        {
            return excludedTrussTypes != null && (excludedTrussTypes.Contains(entityTypeID) || excludedTrussTypes.Contains(otherEntityTypeID));
        }
    }

    /// <summary>The review state of a truss's label (none recorded for a truss header).</summary>
    [Serializable]
    public class ReviewTrussLabel
    {
    }

    /// <summary>The kind of truss the labeller sorts a truss under.</summary>
    public enum LabellingTrussType
    {
        Standard
    }

    /// <summary>The set a truss belongs to (a truss header belongs to none).</summary>
    [Serializable]
    public class TrussSetData
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The shown label settings of a truss kind's labelling sub-group.</summary>
    [Serializable]
    public abstract class DisplayTrussLabelSettingsBase : DisplayLabelSettingsBase
    {
    }

    /// <summary>
    /// The label settings of a truss kind's labelling sub-group (part 204's truss header reads
    /// its sub-group's among the job's label manager settings), each kind shown by its own display.
    /// </summary>
    [Serializable]
    public abstract class TrussLabelSettingsBase : EntityTypeSubGroupLabelSettings
    {
        protected TrussLabelSettingsBase()
        {
        }

        protected TrussLabelSettingsBase(TrussLabelSettingsBase settings) : base(settings)
        {
        }

        protected TrussLabelSettingsBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>The settings as their grid shows them.</summary>
        public abstract DisplayTrussLabelSettingsBase CreateDisplayProps();
    }
}
