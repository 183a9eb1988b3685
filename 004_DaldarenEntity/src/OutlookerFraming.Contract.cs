using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// An outlooker framing set, as part 088's member removal finds the level's sets.
    /// </summary>
    public interface IOutlookerFraming : IEntity
    {
        /// <summary>
        /// Whether the set is of outrigger outlookers (part 088's interactive input asks before it
        /// looks at the outrigger blocking).
        /// </summary>
        bool IsOutriggerType { get; }

        /// <summary>
        /// How the set's trusses have their top chords stacked (the set's setting).
        /// </summary>
        TrussStackedChord StackedTrussTopChord { get; }
    }

    public partial class OutlookerFraming : IOutlookerFraming
    {
        bool IOutlookerFraming.IsOutriggerType
        {
            get { return Properties.Type == OutlookerSetType.Outrigger; }
        }

        TrussStackedChord IOutlookerFraming.StackedTrussTopChord
        {
            get { return Properties.StackedTopChord; }
        }
    }
    /// <summary>
    /// An entity that an outlooker set may hold (part 088's outlooker and gable framing managers
    /// take it as theirs and put the set's name into its label).
    /// </summary>
    public interface IContainedInOutlookerSet
    {
        /// <summary>
        /// Whether an outlooker set holds the entity.
        /// </summary>
        bool ContainedInOutlookerSet { get; }

        /// <summary>
        /// The outlooker set that holds the entity (null when none does).
        /// </summary>
        IOutlookerFraming ContainingOutlookerSet { get; }
    }

    public abstract partial class OutlookerInfillBase : IContainedInOutlookerSet
    {
        public bool ContainedInOutlookerSet
        {
            get { return ParentOutlookerSet != null; }
        }

        public IOutlookerFraming ContainingOutlookerSet
        {
            get { return ParentOutlookerSet; }
        }
    }
}
