using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What an overlap of two members in a wall's elevation counts as: a real interference, one
    /// that is acceptable or only shown, or one a rule ignores, disabled (None) or removed.
    /// TwoBitInterferenceBoth is an interference on both faces of the wall (what an external
    /// entity with no mapping of its own reports). Part 204's interference detection and auto
    /// resolution read them.
    /// </summary>
    public enum InterferenceType
    {
        None,
        ActualInterference,
        AcceptableInterference,
        InformationOnly,
        Ignore,
        Removed,
        TwoBitInterferenceBoth,
        Other
    }

    /// <summary>
    /// An entity outside a wall (a fixture, a connected structural) that cuts into the wall's
    /// members and lets the wall resolve the interference: whether it asks for that, its auto
    /// interference group, and the kind it keeps for each interference region. Part 204's external
    /// interference components make a wall member of it.
    /// </summary>
    public interface IWallExternalInterferenceResolution
    {
        bool RequiresWallInterferenceResolution { get; }

        /// <summary>The auto interference group (1 to 10; 0 for none).</summary>
        int ModelFixtureAutoInterferenceGroup { get; }

        void MapInterferenceType(FPointArrayReadonly interferenceRegion, InterferenceType interferenceType);

        InterferenceType GetInterferenceType(FPointArrayReadonly interferencePoints);
    }
}
