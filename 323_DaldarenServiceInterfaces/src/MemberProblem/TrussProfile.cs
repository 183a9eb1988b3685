using Daldaren.Geometry;

// The truss profile entity as part 107 reads it: only the members it calls.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A truss of the model, whose design is kept up to date through its design data cache.
    /// </summary>
    public partial interface ITrussProfile
    {
        ITrussDesignDataCache DesignDataCache { get; }

        /// <summary>
        /// The truss's offset from its profile's origin.
        /// </summary>
        FPoint MessyOffset { get; }

        /// <summary>
        /// The offset of the cap's origin (a capped truss's base) from the truss's.
        /// </summary>
        FPoint CapOriginOffset { get; }

        /// <summary>
        /// The box around the truss's profile, in structure coordinates.
        /// </summary>
        FRect ProfileExtents { get; }

        /// <summary>
        /// Whether the truss is in the job (not a copy or a preview).
        /// </summary>
        bool ContainedInJob { get; }
    }

    /// <summary>
    /// The notifications of design changes a truss collects during a command.
    /// </summary>
    public interface ITrussDesignDataCache
    {
        /// <summary>
        /// Set while every update in the current command reaches the designs; null when reset.
        /// </summary>
        bool? AllUpdatesInCurrentCommand { get; set; }

        /// <summary>
        /// Asks for the design entities of the truss to be made again from its design.
        /// </summary>
        void AddResetDesignEntityNotification(ITrussProfile trussProfile);

        /// <summary>
        /// Notes that the truss changed so (part 202's roof truss: its profile), for its design.
        /// </summary>
        void AddUpdateNotification(ITrussProfile trussProfile, LormeNix.ModeledTruss.ModeledTrussChangeType changeType);

        /// <summary>
        /// Whether the truss was made in the command now running (part 004's outlooker truss sets it
        /// when it is made, not when a job is loaded).
        /// </summary>
        bool CreatedInCurrentCommand { get; set; }

        /// <summary>
        /// The entities drawn from the truss's design (its members, details, lines).
        /// </summary>
        System.Collections.Generic.IEnumerable<IEntity> DesignEntities { get; }
    }

    /// <summary>
    /// A bearing that carries a member for the analysis: the supporter, the supported member, the
    /// connection it was made from and those combined with it.
    /// </summary>
    public partial interface IBearing
    {
        IStructural ISupporter { get; }

        IStructural ISupported { get; }

        IConnection Connection { get; }

        System.Collections.Generic.IList<IConnection> CombinedConnections { get; }
    }

    /// <summary>
    /// A bearing that can let its supporter release the member (its support release setting, as
    /// the analyzer reads it: 0 or 1).
    /// </summary>
    public interface IParentBearing
    {
        int ConsiderSupportRelease { get; }

        /// <summary>
        /// What became of the bearing in the last change (part 202 adds a truss's details for one added).
        /// </summary>
        BearingStatus Status { get; }
    }

    /// <summary>
    /// A connection between a supported and a supporting structural.
    /// </summary>
    public partial interface IConnection
    {
        IStructural Supporter { get; }

        IStructural Supported { get; }

        ConnectionStatus Status { get; }
    }

    /// <summary>
    /// An entity that carries a flange packer.
    /// </summary>
    public partial interface IContainFlangePacker
    {
    }

    /// <summary>
    /// A job's engineering setup.
    /// </summary>
    public partial interface IEngineeringSetup
    {
        /// <summary>
        /// The design preferences (for instance the load smoothing limits).
        /// </summary>
        IDesignPreferences DesignPreferences { get; }

        /// <summary>
        /// The job's building code (its roof loads).
        /// </summary>
        LormeNix.Engineering.BuildingCode.IBuildingCode BuildingCode { get; }

        /// <summary>
        /// The ranges the job's building code allows its loads (a floor's loading grid, part 331).
        /// </summary>
        LormeNix.Engineering.BuildingCode.BuildingCodeSettingRanges BuildingCodeRanges { get; }

        /// <summary>
        /// The job's loading standard (the load case kinds it offers).
        /// </summary>
        ILoadingStandard LoadingStandard { get; }
    }

    /// <summary>
    /// The job's design preferences as the engineering reads them: the load smoothing limit, and
    /// the system load below which a load is ignored where it is applied to the framing (part 204's
    /// wall load applicator, part 134's engineering process).
    /// </summary>
    public interface IDesignPreferences : Daldaren.Engineering.LoadSmoothing.ILoadSmootherPreferences
    {
        float SystemLoadIgnoranceAllowance { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// A truss of a roof.
    /// </summary>
    public partial interface IRoofTrussBase
    {
        /// <summary>
        /// Whether the truss is a rafter rather than a framed truss.
        /// </summary>
        bool IsRoofRafter();
    }
}

namespace Daldaren.ServiceInterfaces.Accessory
{
    /// <summary>
    /// An entity that holds a roof's accessories (outlookers, blocking).
    /// </summary>
    public partial interface IRoofAccessoryContainerEntity : IEntity
    {
        IRoofAccessoryContainerProperties Properties { get; set; }
    }

    /// <summary>
    /// The settings of a roof accessory container.
    /// </summary>
    public partial interface IRoofAccessoryContainerProperties
    {
        /// <summary>
        /// Whether the container holds the blocking between outlookers.
        /// </summary>
        bool IsOutlookersBlocking { get; set; }

        /// <summary>
        /// How the container's members are made (part 202's rafters report holes and mesh only for
        /// mesh and bar).
        /// </summary>
        RoofAccessoryFabricationType FabricationType { get; set; }

        float SizeOfHoles { get; }

        int NumberOfHoles { get; }

        MeshLocation HoleMeshMaterialLocation { get; }

        Daldaren.Materials.MaterialSelectionBase HoleMeshMaterial { get; }
    }

    /// <summary>
    /// How a roof accessory container's members are made.
    /// </summary>
    public enum RoofAccessoryFabricationType
    {
        OOP,
        MeshAndBar
    }
}

namespace Daldaren.Engineering.LoadSmoothing
{
    /// <summary>
    /// The design preferences of load smoothing.
    /// </summary>
    public interface ILoadSmootherPreferences
    {
        /// <summary>
        /// The largest load that may be smoothed into a line load.
        /// </summary>
        float MaxAllowableSmoothableLoad { get; }
    }
}
