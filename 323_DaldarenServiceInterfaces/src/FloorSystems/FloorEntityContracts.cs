using System;
using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Lormenix.Design;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

// The floor entities' contracts that part 066's assemblers and dialogs read, with only the members
// they call.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IStructural
    {
        /// <summary>
        /// The height of the structural's top.
        /// </summary>
        float TopHeight { get; }
    }

    public partial interface ILinearStructural
    {
        /// <summary>
        /// The points of largest deflection that the floor design found (total load, dead load).
        /// </summary>
        Point3D MaxTotalLoadDeflection { get; set; }

        Point3D MaxNodalDeflection { get; set; }
    }

    public partial interface IPlanarLoaded
    {
        /// <summary>
        /// The loads on the decking.
        /// </summary>
        IEnumerable<IPlaneLoad> DeckLoads { get; }
    }

    public partial interface IFloorContainer
    {
        IFloorDecking Decking { get; }

        EntityCollection Entities { get; }

        IFloorDeckingSelector Selector { get; }

        /// <summary>
        /// Where the joist layout starts, and the line it starts along.
        /// </summary>
        FPoint LayoutStartPoint { get; }

        LineSeg LayoutSegment { get; }

        /// <summary>
        /// The joists' material, plies and on-centre spacing.
        /// </summary>
        Guid FramingID { get; }

        int FramingPlies { get; }

        float FramingSpacing { get; }

        float FloorLiveLoad { get; }

        float FloorDeadLoad { get; }

        /// <summary>
        /// Keeps the deflection heat maps (PNG contents, or null) drawn over the given corners.
        /// </summary>
        void ApplyDeflectionHeatMaps(FPoint topLeft, FPoint bottomRight, byte[] totalDeflections, byte[] deadDeflections);
    }

    /// <summary>
    /// The sheathing of a floor container.
    /// </summary>
    public interface IFloorDecking : IStructural
    {
        IMaterial GetMaterial();
    }

    /// <summary>
    /// The sheathings chosen for a floor container besides its own.
    /// </summary>
    public interface IFloorDeckingSelector
    {
        IEnumerable<Guid> SelectedSheathings { get; }
    }

    /// <summary>
    /// An entity that can carry a floor's sheathing.
    /// </summary>
    public interface IParentFloorDecking : IEntity
    {
    }

    /// <summary>
    /// The kinds of a structural beyond its type.
    /// </summary>
    [Flags]
    public enum StructuralSubTypeFlag
    {
        None = 0,
        Drawn = 1,
        // Part 195's concrete pads.
        Foundation = 2,
        // A fascia that carries what bears on it (part 024's structural roof fascias).
        SupportingFascia = 4,
        // Part 087.
        NonModeledSolid = 8,
        // Part 006: a floor truss's stud track; a step floor's entity type.
        FloorTrussStudTrack = 16,
        EntityTypeStepFloor = 32,
        // Part 204: a truss header's gable and girder kinds, a custom component opened for a truss,
        // an edge sheathing that takes its contribution away from the youngest, a sheathing and a
        // sheet zone, an opening whose side slit has a line, a solid header, a subassembly.
        Gable = 64,
        Girder = 128,
        IsOpenedForTruss = 256,
        REMOVE_CONTRIBUTION_FROM_YOUNGEST = 512,
        Sheathing = 1024,
        SheetZone = 2048,
        SideSlitHasLine = 4096,
        SolidHeader = 8192,
        Subassembly = 16384,
        // Part 088: a roof truss that stands as a rafter (a fill-gap finds no gap beside it).
        RoofTrussRafter = 32768,
        // Part 204: a structural that stands on the wall's top (it bears on the wall; it does not
        // run into its framing, so the wall takes no interference from it).
        Top = 65536,
        // An entity that is not modelled (the fabrication view helper's non-modelled walls).
        NonModelled = 131072
    }

    /// <summary>
    /// A structural with a solid member problem: its design material, plies and kinds.
    /// </summary>
    public interface IExposesMemberProblemSolid : IStructural
    {
        IMemberProblem MemberProblem { get; }

        DesignMaterialSelection SolidDesignMaterial { get; }

        int Ply { get; }

        /// <summary>
        /// The member's service class, given in the wall or truss wizard (part 054's EU hanger engine).
        /// </summary>
        Lormenix.Design.ServiceLevel ServiceLevel { get; }

        /// <summary>
        /// The length the member is cut to.
        /// </summary>
        float CutLength { get; }

        /// <summary>
        /// Hands the member's elevation outline to its member problem.
        /// </summary>
        void SetupMemberProblem2DInfo();

        /// <summary>
        /// The kind of member the design engine designs it as (part 186's design report lists it).
        /// </summary>
        Lormenix.Design.DesignEngineMemberType DesignEngineMemberType { get; }
    }

    /// <summary>
    /// A structural with a horizontal solid member problem (a joist, a beam).
    /// </summary>
    public interface IExposesMemberProblemHorizontalSolid : IExposesMemberProblemSolid
    {
        EndCutDetail StartEndCutDetail { get; }

        EndCutDetail EndEndCutDetail { get; }

        List<EndCutDetail> StartEndCutDetails { get; }

        List<EndCutDetail> EndEndCutDetails { get; }

        HorizontalSolidInformation HorizontalSolidInfo { get; }

        /// <summary>
        /// The height of the solid's top (bottom) at a plan point, and whether the point is on it
        /// (part 004's outlooker and part 087's solids give their top or bottom height where not).
        /// </summary>
        bool TopHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z);

        bool BottomHeightPlanPoint(FPoint pt, bool useAlternateContactSurface, out float z);
    }

    /// <summary>
    /// The cut at one end of a structural: its join, base and gabling angles (0 for a square cut).
    /// </summary>
    public class EndCutDetail
    {
        public EndCutDetail(IStructural structural, float joinAngle, float baseAngle, float gablingAngle)
        {
            Structural = structural;
            JoinAngle = joinAngle;
            BaseAngle = baseAngle;
            GablingAngle = gablingAngle;
        }

        public IStructural Structural { get; }

        public float JoinAngle { get; }

        public float BaseAngle { get; }

        public float GablingAngle { get; }
    }

    public static class StructureMemberDesignExtensions
    {
        /// <summary>
        /// The end cut of the structural with the angles.
        /// </summary>
        public static EndCutDetail New_EndCutDetail(this IStructural structural, float joinAngle, float baseAngle, float gablingAngle)
        {
            return new EndCutDetail(structural, joinAngle, baseAngle, gablingAngle);
        }
    }

    public partial interface IMemberProblemSolid : IMemberProblem
    {
        List<IMemberConnection> GetSupportMemberConnections(LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, bool debugDump, Guid manufacturerId, bool active);

        ISupport CreateSupportFromMemberConnection(IMemberConnection connection, LormeNix.Engineering.BuildingCode.IBuildingCode buildingCode, Guid manufacturerId, bool active);
    }

    /// <summary>
    /// An entity that keeps what the floor design found for it.
    /// </summary>
    public interface IContainFloorSystemDesignResults : IEntity
    {
    }

    /// <summary>
    /// A container of floor accessories (rims, blocking): their material, or the joists'.
    /// </summary>
    public interface ICommonAccessoryContainer : IEntity
    {
        DesignMaterialSelection MaterialSelected { get; }

        bool MatchJoistMaterial { get; }
    }

    /// <summary>
    /// The manager of the beams.
    /// </summary>
    public interface IBeamManager : IEntityManager
    {
        /// <summary>
        /// Whether the beam sits flush with what it carries, by its connections.
        /// </summary>
        bool BeamFlushBasedOnConnections(IStructural beam);
    }

    /// <summary>
    /// An obstruction below a floor (a duct, a pipe, a beam).
    /// </summary>
    public interface IObstructionBase : IEntity
    {
        /// <summary>
        /// The obstruction's axis in the model, from end to end (part 185 clips a floor panel's
        /// hole for a vertical obstruction to the heights of its ends).
        /// </summary>
        LineSeg3D MainAxisSegment { get; }
    }

    /// <summary>
    /// An obstruction that runs horizontally, by its cross section.
    /// </summary>
    public interface IHorizontalObstructionBase : IObstructionBase
    {
        string CrossSectionString { get; }

        float Depth { get; }

        float Width { get; }

        float Radius { get; }

        float RoundedRectangleRadius { get; }
    }

    /// <summary>
    /// Marks an obstruction that runs vertically.
    /// </summary>
    public interface IIdentifyVerticalObstruction
    {
    }

    /// <summary>
    /// A load the user placed: what carries it, where it acts and the reactions it gives.
    /// </summary>
    public interface IUserLoad : IEntity
    {
        IEnumerable<IEntity> SupportingEntities { get; }

        /// <summary>
        /// The location of a point load; false for other loads.
        /// </summary>
        bool GetPointLoadLocation(out Point3D location);

        IEnumerable<IBearingLoad> UserLoadReactions { get; }
    }

    /// <summary>
    /// A user load along a line.
    /// </summary>
    public partial interface ILineLoadEx : IUserLoad
    {
        FPoint Point1 { get; }

        FPoint Point2 { get; }
    }

    /// <summary>
    /// A user load over areas.
    /// </summary>
    public interface IAreaLoadEx : IUserLoad
    {
        IEnumerable<IAreaLoadPolygon> LoadPolygons { get; }
    }

    /// <summary>
    /// One area of an area load.
    /// </summary>
    public interface IAreaLoadPolygon
    {
        PolygonN Poly { get; }
    }

    public partial interface IBearing
    {
        Point3D WorldCentroid { get; }

        IBearingConnector Connector { get; }

        PolygonN ContactPlanPolygon { get; }

        BearingStatus Status { get; }

        /// <summary>
        /// The points of the bearing's contact path.
        /// </summary>
        IEnumerable<Point3D> PolyThing { get; }

        IBearingContact Contact { get; }

        IBearingCatalogue Catalogue { get; }
    }

    /// <summary>
    /// Whether a bearing connects its members.
    /// </summary>
    public enum BearingStatus
    {
        NotConnected,
        Connected,
        // Part 202: a bearing just made, and one taken away.
        Added,
        Removed,
    }

    /// <summary>
    /// The connector (a hanger) of a bearing, by its product.
    /// </summary>
    public interface IBearingConnector
    {
        string Product { get; }
    }

    /// <summary>
    /// Where a bearing's members touch.
    /// </summary>
    public partial interface IBearingContact
    {
        Point3D Centroid { get; }
    }

    /// <summary>
    /// What a bearing passes on to its supporter.
    /// </summary>
    public interface IBearingCatalogue
    {
        bool TryEvaluateLoads(IConnection connection, out List<IBearingLoad> loads);
    }

    public partial interface IConnection
    {
        IEnumerable<Point3D> PolyThing { get; }
    }

    public partial interface IJobPortal
    {
        /// <summary>
        /// The job file's full name.
        /// </summary>
        string FullName { get; }
    }

    public partial class EntityManagers
    {
        /// <summary>
        /// The managers the program registered.
        /// </summary>
        public EntityManagerCollection Registered { get; } = new EntityManagerCollection();

        public IEntityManager FindManager(Type type)
        {
            return Registered.FindManager(type);
        }

        public IEngineeringProcessManager ManagerEngineeringProcess
        {
            get { return FindManager(typeof(IEngineeringProcessManager)) as IEngineeringProcessManager; }
        }
    }

    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities of a kind among these (not those they hold).
        /// </summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<IEntity> entities)
        {
            return entities.Filter<T>(false);
        }

        public static bool IsEmpty<T>(this ICollection<T> items)
        {
            return items.Count == 0;
        }
    }

    public static class LoadCaseComponentExtensions
    {
        /// <summary>
        /// The load type of a load case component: dead to dead, the snow components to snow, others
        /// by name (not applicable when none matches).
        /// </summary>
        public static LoadType ConvertToLoadType(this LoadCaseComponent component)
        {
            switch (component)
            {
                case LoadCaseComponent.Dead:
                    return LoadType.Dead;
                case LoadCaseComponent.RoofSnow:
                case LoadCaseComponent.LiveSnowNorth:
                case LoadCaseComponent.LiveSnowSouth:
                case LoadCaseComponent.LiveSnowEast:
                case LoadCaseComponent.LiveSnowWest:
                    return LoadType.Snow;
            }
            return Enum.TryParse(component.ToString(), out LoadType type) ? type : LoadType.NotApplicable;
        }
    }
}

namespace Daldaren.Engineering
{
    public partial interface IMemberConnection
    {
        /// <summary>
        /// Whether this connection and the other share an associated connection.
        /// </summary>
        bool SharedAssociatedConnections(IMemberConnection other);
    }
}
