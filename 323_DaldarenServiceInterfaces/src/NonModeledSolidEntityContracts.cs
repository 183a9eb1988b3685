// Contracts that part 087's non-modelled solids (and part 204's wall headers) implement and that
// no part declares: written from part 087, with only the members it names.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a structural behaves towards the others it touches.
    /// </summary>
    public enum Personality
    {
        Null,
        // The concrete entities' (parts 195, 210).
        Concrete,
        // Part 204's: a bearing (an opening), a subassembly's end (where it meets a header) and any
        // other part, a male-only (edge sheathing) joint, a rotator (a header), a semi-rigid (sheet
        // zone) and a topologic (fake sheathing) one.
        Bearing,
        End,
        Other,
        MALE_ONLY,
        Rotator,
        SemiRigid,
        Topologic,
    }

    public partial interface IStructural
    {
        /// <summary>
        /// How the structural behaves towards the others it touches, and towards one of them.
        /// </summary>
        Personality GetMyPersonality { get; }

        Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity);

        /// <summary>
        /// Whether the structural carries loads (a non-structural one is only drawn and listed).
        /// </summary>
        bool IsStructural { get; }

        /// <summary>
        /// The height of the structural's bottom.
        /// </summary>
        float BottomHeight { get; }

        Daldaren.Materials.IMaterial GetMaterial();

        int Weight();

        string GetLabel();
    }

    /// <summary>
    /// An entity whose supports the user places by hand.
    /// </summary>
    public interface IAllowManualSupports
    {
        /// <summary>
        /// Takes away every support placed on the entity.
        /// </summary>
        void ClearManualSupports();
    }

    /// <summary>
    /// An entity that has options of its own.
    /// </summary>
    public interface IOptionsEntity
    {
    }

    /// <summary>
    /// An entity that is shown and edited in an elevation view.
    /// </summary>
    public interface IElevationViewEntity
    {
    }

    /// <summary>
    /// A member whose bracing lengths are its own rather than its design's defaults.
    /// </summary>
    public interface ICustomMemberBracing
    {
        /// <summary>
        /// The length of the member's top edge between braces (0 when decking braces it all along).
        /// </summary>
        float UnbracedTopLength { get; }
    }

    /// <summary>
    /// An entity whose engineering writes a trace.
    /// </summary>
    public interface IEngineeringTraceOutputEntity
    {
    }

    /// <summary>
    /// A member whose plies are laminated and which exposes the lamination settings.
    /// </summary>
    public interface IExposePlyToPlyLaminationProperties
    {
    }
}
