using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Shared;

// The Daldaren entity core that no part declares and the parts above this assembly (entities,
// managers, the program) build on: written from the callers in this assembly, with only the
// members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An object of a job's model.
    /// </summary>
    public partial interface IEntity
    {
        /// <summary>
        /// The entity that holds this one, if any.
        /// </summary>
        IEntityParent Parent { get; set; }
    }

    /// <summary>
    /// An entity that holds other entities.
    /// </summary>
    public partial interface IEntityParent
    {
    }

    /// <summary>
    /// An entity that holds entities it manages itself.
    /// </summary>
    public partial interface IEntityContainer
    {
    }

    /// <summary>
    /// An entity that carries a label.
    /// </summary>
    public partial interface IEntityLabel
    {
        /// <summary>
        /// The entity's label, or null before one is made.
        /// </summary>
        Daldaren.Entity.ILabel Label { get; set; }
    }

    /// <summary>
    /// An entity that carries several labels.
    /// </summary>
    public interface IContainsMultipleLabels
    {
        /// <summary>The entity's labels shown in the view.</summary>
        IList<Daldaren.Entity.ILabel> GetLabelsForView(ViewType view);

        /// <summary>The label text template the entity uses in the view, from the one given.</summary>
        string GetLabelTemplateForView(ViewType view, string labelTemplate);

        /// <summary>Takes a label's new settings.</summary>
        void LabelPropertyChanged(Daldaren.Entity.ILabel oldLabel, Daldaren.Shared.DisplayProperties.ILabelProperties newLabelProperties);

        /// <summary>Puts the entity's labels in the view back at their default places.</summary>
        void ResetLabelPositions(ViewType view);

        /// <summary>The label settings type of one of the entity's labels.</summary>
        Type LabelSettingsTypeForLabel(Daldaren.Entity.ILabel label);

        /// <summary>Makes the entity's labels for the view before they are drawn.</summary>
        void PrepareLabelsForView(ViewType view);

        /// <summary>Whether the entity's labels may show different texts.</summary>
        bool LabelsTextCanDiffer { get; }
    }

    /// <summary>
    /// An entity whose label is shown in elevations.
    /// </summary>
    public interface IElevationLabelEntity
    {
    }

    /// <summary>
    /// An entity that draws itself into the views.
    /// </summary>
    public partial interface IDraw
    {
    }

    /// <summary>
    /// An entity that can be dragged and dropped to move it.
    /// </summary>
    public interface IDragDropMove : IEntity
    {
        /// <summary>
        /// Moves the whole entity by the transform; false when the moved entity is not valid.
        /// </summary>
        bool DragDropMoveTransform(Daldaren.Geometry.ITransform transform);
    }

    /// <summary>
    /// An entity that can be dimensioned automatically.
    /// </summary>
    public interface IAutoDimensionable
    {
        /// <summary>
        /// The entities it holds (its dimension settings among them).
        /// </summary>
        IEnumerable<IEntity> Entities { get; }

        /// <summary>
        /// The kind of entity its dimensions are made for.
        /// </summary>
        AutoDimension.AutoDimensionEntityType AutoDimensionEntityType { get; }

        /// <summary>
        /// How far its dimension lines stand off the entity.
        /// </summary>
        float DimensionLineOffset { get; }

        /// <summary>
        /// All its automatic dimensions in the view, drawn with the given dimension settings.
        /// </summary>
        AutoDimension.AutoDimensionProfile GetCompleteAutoDimensionProfile(Daldaren.Shared.ViewType viewType, Daldaren.Shared.DisplayProperties.IDimensionProperties dimensionProperties);
    }

    /// <summary>
    /// An entity that draws its orthogonal connections.
    /// </summary>
    public interface IDrawOrthogonalConnections
    {
        /// <summary>
        /// The side from which the entity's connections are seen (a wall's: along its reference edge).
        /// </summary>
        Daldaren.Shared.Graphics3D.ViewOrientation GetOrthogonalViewOrientation();
    }

    /// <summary>
    /// An entity that makes its orthogonal connections.
    /// </summary>
    public interface ICreateOrthogonalConnections : IEntity
    {
    }


    /// <summary>
    /// A bearing of the model.
    /// </summary>
    public partial interface IBearing
    {
        /// <summary>
        /// Where the bearing is in plan (part 202 saves a truss's bearings by it).
        /// </summary>
        Daldaren.Geometry.FPoint Location { get; }
    }

    /// <summary>
    /// The connections of a job.
    /// </summary>
    public partial interface IConnectionList
    {
    }

    /// <summary>
    /// The entities changed by an edit.
    /// </summary>
    public partial interface IChangedEntitiesArray
    {
    }

    /// <summary>
    /// A member of a wood wall that comes from outside the wall.
    /// </summary>
    public interface IExternalWoodWallMember : IEntity
    {
        /// <summary>A copy of the member (its component copies its members so).</summary>
        IExternalWoodWallMember CreateCopy();

        /// <summary>The area the member takes in its wall's elevation.</summary>
        Daldaren.Geometry.PolygonN RegionPolygon { get; }

        /// <summary>The wall the member stands in.</summary>
        Daldaren.Interfaces.IInteractiveWoodWall ContainingWall { get; }
    }

    /// <summary>
    /// A component of a wood wall that comes from outside the wall.
    /// </summary>
    public interface IExternalWoodWallComponent : IEntity
    {
        /// <summary>The wood wall that holds the component (its members reach the wall through it).</summary>
        Daldaren.Interfaces.IInteractiveWoodWall ContainingWall { get; }
    }

    /// <summary>
    /// A job (its model and settings).
    /// </summary>
    public partial interface IJob
    {
        /// <summary>
        /// The job file's full path.
        /// </summary>
        string FullPath { get; }
    }

    /// <summary>
    /// The program's access to the open jobs.
    /// </summary>
    public partial interface IJobPortal
    {
        /// <summary>
        /// The current job.
        /// </summary>
        IJob Job { get; }
    }

    /// <summary>
    /// A record of the entities an edit changed.
    /// </summary>
    public partial interface IEntityChangeToken
    {
    }

    /// <summary>
    /// The part of a change record that the user interface reads (part 020's views: the entity,
    /// how it changed, its primitives, and the entity whose group holds them).
    /// </summary>
    public partial interface IEntityChangeTokenUI : IEntityChangeToken
    {
        /// <summary>
        /// The entity whose group holds the changed entity's primitives (Guid.Empty at the top).
        /// </summary>
        System.Guid ParentID { get; }
    }

}

// In namespace Daldaren.Shared, where parts 006, 193, 204 and 324 name it (every other caller
// imports it).
namespace Daldaren.Shared
{
    /// <summary>
    /// How an entity changed; callers combine and test the kinds as flags, and compare them by
    /// order (a drag's provisional move is the least kind, so every committed change is above it).
    /// </summary>
    [Flags]
    public enum EntityChangeType : long
    {
        None = 0,
        // The changes part 190's managers report and read.
        Add = 1L << 1,
        UPDATE = 1L << 2,
        Properties = 1L << 3,
        Geometry = 1L << 4,
        MoveResize = 1L << 5,
        AreaChanged = 1L << 6,
        ChildModified = 1L << 7,
        RemovedSubEntity = 1L << 8,
        // Part 324: a part's consolidated label changed.
        TrussLabelingChanged = 1L << 9,
        // Part 066: an item (a heat map, a deflection) was added to the entity.
        AddItem = 1L << 10,
        // Part 024: a fascia made by hand, and its connections remade.
        ManualCreate = 1L << 11,
        UpdateConnections = 1L << 12,
        // Part 196: a label moved; a chalk line's dimension moved to another chalk line; an entity's
        // position changed while it is dragged.
        LabelMoved = 1L << 15,
        ChalkLineParentChanged = 1L << 16,
        ProvisionalPositionChanged = 1L << 0,
        // Part 193's names: its geometry or display properties changed, it was hidden, its
        // shown lines changed.
        Hide = 1L << 13,
        ModifiedMask = 1L << 14,
        // Part 202: a detail was added to a truss (an item added); a truss's struts changed, which
        // only its messages show.
        Messaging = 1L << 17,
        // Part 087: the entities a solid shows in elevation, and its manual supports.
        EntityContainers = 1L << 18,
        ManualSupports = 1L << 19,
        // Part 202: a truss's members changed (not its properties or contact surfaces); its
        // properties changed.
        EntityMemberChange = 1L << 20,
        // Part 006: an entity's shown lines (its label's masks) changed; a truss must be built
        // again, now or as work in progress.
        Visibility = 1L << 21,
        NeedsRegenerated = 1L << 22,
        NeedsRegeneratedWip = 1L << 23,
        // Part 006: a truss's details must be made again; a recut truss was fitted to its place and
        // broken up into pieces.
        NeedsRegeneratedDetails = 1L << 24,
        PositionFitted = 1L << 25,
        BrokenUp = 1L << 26,
        // Part 204: a wood wall piece's geometry was brought up to date; its origin moved; every
        // kind of change at once.
        All = (1L << 32) - 1,
        // Part 204: a component's members were made again; a label's text or settings changed; a
        // material (and so the material list) changed; an entity that another depends on changed;
        // engineering must be worked out again (a new solution).
        EntityFabricated = 1L << 27,
        LabelMessage = 1L << 28,
        Material = 1L << 29,
        DependantEntityChanged = 1L << 30,
        Calculate = 1L << 31,
        // Part 204's other names for these kinds.
        AnyGeometric = Geometry | MoveResize,
        // Part 134: a member whose engineering data (its loading standard data) was settled.
        MADE_FIRM = 1L << 33,
        // A change of the settings or more (any kind from Properties up) makes a header work out
        // its size again.
        MinRecalculateHeaderRequiredChangeType = Properties,
        // Part 204's levels: the least change that affects engineering (a wall compares above it,
        // as the header above), the least change that can move an entity (geometry and up).
        AffectsEngineering = Properties,
        Entity = Geometry,
        // Part 088: an entity was selected (its display updated).
        Selected = UPDATE,
        // Read by the suite's tests under this name: an update.
        Changed = UPDATE,
        // Part 324's option review grid: what the entity draws changed (its grid was filled or cleared).
        BufferChanged = UPDATE,
        // Part 324's dado cuts: a cut's shape changed (its geometry), it moved, the inside of its
        // truss changed (its members and cuts).
        Shape = Geometry,
        Move = MoveResize,
        TrussInterior = EntityMemberChange,
        // Part 324's strongback input: the design engine changed the modeled truss (its members).
        ModeledTruss = EntityMemberChange,
    }
}

namespace Daldaren.ServiceInterfaces
{

    /// <summary>
    /// The kinds (families) of entities.
    /// </summary>
    public enum FamilyType
    {
        Wall,
        SnowZone,
        WindZone,
        // The NBCC snow zones' names (the balanced zones' alias is last: see there).
        UnbalancedSnowZone,
        // The assistants' and input entities' families (part 190).
        Miscellaneous,
        Assistant,
        EntityGeneralAssist,
        HighlightGraphicFamilyType,
        Highlighter,
        Highlights,
        Input,
        InputTracker,
        InteractiveSelection,
        LINE,
        SWITCH,
        Truss,
        Entity,
        MaterialList,
        // The family the NBCC wind zone kinds (part 198) and part 204's component templates name.
        Component,
        // The planes' family (part 313's slope preview masks its dimensions by it).
        Plane,
        // The auto-frame and fill-gap sets and the interactive regions' outlines (part 004).
        AutoFrameEntity,
        FillGaps,
        PolyLine,
        // Part 196: the dimensions (their lines; the accumulating dimensions' labels) and the auto dimensions.
        Dimension,
        Dimensions,
        AutoDimension,
        // Part 134: its lateral transfer lines, and the roof solid edges, common walls and beams it
        // picks lines of.
        LateralTransferLine,
        RoofSolidEdge,
        CommonWall,
        Beam,
        // Part 087: the solid design engine's lines, the dimension lines and the overall framing.
        SolidDesignEngine,
        DimensionLines,
        OverallFraming,
        // Part 004: the outlooker members' lines.
        OutlookerInfill,
        // Part 004: the outlooker and cantilevered gable framing sets' lines.
        OutlookerFraming,
        GableFraming,
        // Part 004: the outlooker fascias' lines, and the analyzer guides the outlooker truss's
        // engineering lines take their switch masks from.
        OutlookerFascia,
        ErectionEngineeringAnalyzerGuide,
        TrussEngineeringAnalyzerGuide,
        // Part 204: the portals' and the elevations' (shear panels') families.
        Portal,
        Elevation,
        // Part 006: the floor truss's lines, and its entity type's label and colour masks.
        FloorTruss,
        FloorTrussEntityType,
        // Part 006: a truss container's extension lines (TrussLineExtID).
        ContainerEnum,
        // Part 204: the wood wall design's lines (its components, material lists and indicators).
        TruesDesign,
        // Part 204: the wood wall's own lines, its wood members' lines, and the design (bottom
        // plate) view's lines.
        WoodWall,
        WALL_WOOD_LINE,
        DesignView,
        // Part 204: the junction simulator's lines, a custom component's lines, and a custom
        // component's rough opening changed by the user.
        Simulator,
        CustomComponent,
        CustomComponentROModifiedItem,
        // Part 204: a custom component's pieces (its single members, headers and cripples).
        Custom,
        CustomComponentHeader,
        CustomComponent_Cripple,
        // Part 204: the wood wall's further families (the bottom plate view's and stacking lines,
        // the component templates and custom components, the truss header, the wall's detail and
        // truss detail, its end studs, material layer background, sheet zone snap points, stud
        // alignment, truncated gables, user-editable pieces and external components).
        BottomPlateView,
        COMPONENTTEMPLATE,
        DetailElevation,
        DetailWallTruss,
        EndWallStud,
        EntityMaterialLayerBackground,
        SheetZoneSnapPoints,
        SingleMember,
        Stacking,
        StudAlignmentType,
        TruncatedWallGable,
        TrussHeader,
        UserEditable,
        WoodWallExternalComponents,
        // More of part 204's families: the wall openings' lines, the marks and labels, the
        // elevation view's plate dimensions, the other (component) dimensions, the universal
        // dimension member's lines, a profile's dynamic primitives (load cells), the structural
        // (engineering) lines, and the subassemblies.
        Opening,
        MarkAndLabel,
        ElevationViewProperties,
        OtherDimensionPreferences,
        UniversalDimensionMember,
        ProfileDynamicPrimitives,
        Structural,
        Subassembly,
        // Part 186 (the reports' drawings): the wood members', accessories', connectors' and floor
        // panels' lines, the CAD tools and CAD entities, the member problems (and a member problem
        // report), the not yet classified lines, the drawing primitives, the annotation tools, the
        // obstructions, object blocks, hatches, entity type labels, design disclaimers, auto dimensions
        // shown as a family, objects above and below, material webs, cross sections, work lines and
        // member reports.
        WoodMember,
        Accessory,
        Connector,
        FloorPanel,
        CADTool,
        CADFamily,
        MemberProblems,
        TBD,
        PrimitiveFamily,
        AnnotationTool,
        Obstruction,
        ObjectBlock,
        HatchObjects,
        EntityType,
        DesignDisclaimer,
        AutoDimensionFamily,
        ObjectsAboveBelow,
        MaterialWeb,
        CrossSection,
        WorkLinesFamily,
        MemberReport,
        // A truss design's elevation lines (part 215's dado cuts), and the short name of the
        // miscellaneous family (part 324's option review grid).
        TrussElevation,
        // The temporary lines a truss elevation command draws to click on (part 324's dado cuts).
        TrussElevationLine,
        // Part 215's truss design drawing: the design information texts beside a truss's elevation,
        // and the truss-to-truss point load arrows.
        DesignInformation,
        LocalLoadPtLocation,
        // Part 215's repair scabs, and the member labels of a truss's elevation project.
        RepairScab,
        TrussElevationProject,
        Misc = Miscellaneous,
        // No family (part 020's section cut handles belong to none).
        Invalid = -1
    }

    /// <summary>
    /// The lines (display switches) of a wall's portals.
    /// </summary>
    [Flags]
    public enum PortalLineID
    {
        StackedPortal = 0x01,
        StackedPortalLabel = 0x02,
        // Part 204: a portal's members and outline.
        Generic = 0x04,
        // Part 204: unstacked portals and their labels, and portals and labels by bearing and framing kind.
        UnStackedPortal = 0x8,
        UnStackedPortalLabel = 0x10,
        LoadBearingPortals_Panel = 0x20,
        NonLoadBearingPortals_Panel = 0x40,
        LoadBearingPortals_Field = 0x80,
        NonLoadBearingPortals_Field = 0x100,
        LoadBearingPortalLabels_Panel = 0x200,
        NonLoadBearingPortalLabels_Panel = 0x400,
        LoadBearingPortalLabels_Field = 0x800,
        NonLoadBearingPortalLabels_Field = 0x1000
    }

    /// <summary>
    /// The lines (display switches) of a wall's openings.
    /// </summary>
    [Flags]
    public enum WallOpeningLineID
    {
        StackedOpening = 0x01,
        StackedOpeningLabel = 0x02,
        // Part 204: unstacked openings and labels, and openings, labels and door swings by bearing
        // and framing kind.
        UnStackedOpening = 0x4,
        UnStackedOpeningLabel = 0x8,
        LoadBearingOpenings_Panel = 0x10,
        NonLoadBearingOpenings_Panel = 0x20,
        LoadBearingOpenings_Field = 0x40,
        NonLoadBearingOpenings_Field = 0x80,
        LoadBearingOpeningLabels_Panel = 0x100,
        NonLoadBearingOpeningLabels_Panel = 0x200,
        LoadBearingOpeningLabels_Field = 0x400,
        NonLoadBearingOpeningLabels_Field = 0x800,
        LoadBearingDoorSwings_Panel = 0x1000,
        NonLoadBearingDoorSwings_Panel = 0x2000,
        LoadBearingDoorSwings_Field = 0x4000,
        NonLoadBearingDoorSwings_Field = 0x8000,
        // Part 204: a rough opening's door and window blobs, a rectangular opening's second line,
        // and an opening's mark.
        Door = 0x10000,
        Window = 0x20000,
        LineB = 0x40000,
        Opening = 0x80000
    }

    /// <summary>
    /// A collection of entities.
    /// </summary>
    [Serializable]
    public partial class EntityCollection : CollectionBase
    {
    }

    /// <summary>
    /// The base of the model's entities: its identity, name and family.
    /// </summary>
    [Serializable]
    public abstract partial class EntityBase : IEntity
    {
        protected EntityBase()
        {
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// The entity's identity.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The entity that holds this one, if any.
        /// </summary>
        public IEntityParent Parent { get; set; }

        public abstract string EntityName { get; }

        public abstract string EntityTypeName { get; }

        /// <summary>
        /// The entity's family; a kind that names none is of the general entity family.
        /// </summary>
        protected virtual FamilyType FamilyType
        {
            get { return FamilyType.Entity; }
        }

        protected virtual string FamilyTypeImageLocalName
        {
            get { return FamilyType.ToString(); }
        }
    }

    /// <summary>
    /// The base of the managers that hold a job's entities of one kind.
    /// </summary>
    public abstract partial class EntityManagerBase
    {
        /// <summary>
        /// The program's access to the jobs, handed to the manager when the program starts it.
        /// </summary>
        public IJobPortalEx JobPortal { get; set; }
    }

    /// <summary>
    /// Compares objects by reference, whatever their own equality says.
    /// </summary>
    public sealed class ObjectReferenceComparer<T> : IEqualityComparer<T> where T : class
    {
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }

    /// <summary>
    /// The manager of a kind of label.
    /// </summary>
    public partial interface ILabelManager
    {
        /// <summary>
        /// A new label for the entity, made from the entity's label settings.
        /// </summary>
        Daldaren.Entity.ILabel NewInstance(IEntityLabel entity);
    }

    /// <summary>
    /// A command of the program.
    /// </summary>
    public abstract partial class BaseCommand
    {
        /// <summary>
        /// Starts the command in the given view; false when it can't run.
        /// </summary>
        public virtual bool StartCommand(ViewType viewType)
        {
            return RouteCommand(viewType);
        }

        /// <summary>
        /// The next step of the command (what it asks or shows); a new, empty step unless the
        /// command says more (part 324's option review grid command starts from it).
        /// </summary>
        public virtual CommandStep GetNextCommandStep()
        {
            return new CommandStep();
        }

        /// <summary>
        /// Sets the command's menu item and button state.
        /// </summary>
        public virtual void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
        }
    }
}
