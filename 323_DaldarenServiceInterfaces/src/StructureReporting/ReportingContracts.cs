using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.Utilities.Log;

// The members of the job and truss contracts that the structure report provider (part 329) reads.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The management structure the job belongs to; null when it belongs to none.
        /// </summary>
        Guid? StructureId { get; set; }

        /// <summary>
        /// The units the job's values were input in.
        /// </summary>
        Daldaren.Shared.Units.UnitSet DisplayUnitsUsedForInput { get; }

        /// <summary>
        /// The folder of the job's file.
        /// </summary>
        string Folder { get; }

        /// <summary>
        /// The job's log of commands and events.
        /// </summary>
        JobEventLog JobLog { get; }

        /// <summary>
        /// The container of the job's truss groupings.
        /// </summary>
        ITrussGroupingContainer TrussGroupingContainer { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    /// <summary>
    /// A truss is a grouped truss: the delivery and production groups that hold it are its
    /// grouping's (part 204's truss header implements them as IGroupedTruss's).
    /// </summary>
    public partial interface IBasicTruss : IEntity, IGroupedTruss
    {
    }
}

namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    /// <summary>
    /// A named grouping of the job's trusses; its entities are its truss groups.
    /// </summary>
    public interface ITrussGroupingEntity : IEntity, IEntityParent
    {
    }

    /// <summary>
    /// A group of trusses within a grouping.
    /// </summary>
    public interface ITrussGroupEntity : IEntity
    {
        IEnumerable<IEntity> ContainedTrusses { get; }

        // What the structure integration (part 185) reads of a truss group as it hands it to the
        // framing model.

        /// <summary>The IDs of the trusses the group holds.</summary>
        IEnumerable<Guid> ContainedTrussIDs { get; }

        /// <summary>The groups within this one.</summary>
        IEnumerable<ITrussGroupEntity> Entities { get; }

        /// <summary>Whether the group is one of the production grouping's (it then carries a cutting scheme).</summary>
        bool IsProductionTrussGroup { get; }

        /// <summary>
        /// The group's settings: the cutting scheme its trusses are cut by (a production group's),
        /// and, for a group made from a package, the package (IPackageGroupProperties).
        /// </summary>
        ITrussGroupProperties Properties { get; }
    }

    /// <summary>
    /// A truss group's settings as the framing model export (part 185) reads them.
    /// </summary>
    public interface ITrussGroupProperties
    {
        /// <summary>The cutting scheme the group's trusses are cut by, or null.</summary>
        ICuttingScheme CuttingScheme { get; }
    }

    /// <summary>
    /// A cutting scheme (the order a plant cuts a group's members in), known by its ID.
    /// </summary>
    public interface ICuttingScheme
    {
        Guid ID { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The truss profile is one of the model's entities (the report provider names it by its
    /// entity name and ID).
    /// </summary>
    public partial interface ITrussProfile : IEntity
    {
        /// <summary>
        /// The product the truss is costed as (the reports' truss fabrication filter keeps the
        /// floor or the roof trusses by it); an entity's is an item unless its kind says otherwise.
        /// </summary>
        Daldaren.SuiteHelpers.Costing.MaterialProductType ProductType { get; }
    }

    /// <summary>
    /// A truss whose foldable members (folded member trusses) are drawn either folded up, as
    /// shipped, or laid out; reports switch it for their drawing and set it back after.
    /// </summary>
    public interface IFoldableTrussProfile : ITrussProfile
    {
        bool DrawFoldableMembersFoldedUp { get; set; }
    }

    public partial interface IFloorContainer
    {
        /// <summary>
        /// True when the container holds floor trusses.
        /// </summary>
        bool IsTrussContainer { get; }

        /// <summary>
        /// True when the container holds joists.
        /// </summary>
        bool IsJoistContainer { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that can belong to a floor cassette (a stacked floor panel).
    /// </summary>
    public interface IAllowCassetteAssociation : IEntity
    {
        /// <summary>
        /// The cassette the entity belongs to; null when none.
        /// </summary>
        IEntity ParentCassette { get; }
    }

    /// <summary>
    /// An entity whose type is one of the user-defined entity types.
    /// </summary>
    public interface IDynamicTypedEntity
    {
        Guid EntityTypeID { get; }

        /// <summary>
        /// What the entity is used for in the building (roof, floor, wall), which picks its type's label settings.
        /// </summary>
        LormeNix.EntityTypes.EntityTypeUsageCategory ApplicationUsageCategory { get; }

        /// <summary>
        /// The entity type properties the entity's type was last evaluated from; null before the first evaluation.
        /// </summary>
        LormeNix.EntityTypes.EntityTypeResults EntityTypeEvaluationResults { get; }

        /// <summary>
        /// The user chose the entity's type: a new evaluation replaces it only when its results change.
        /// </summary>
        bool IsEntityTypeUserModified { get; set; }

        /// <summary>
        /// Gives the entity the type evaluated for it and keeps the results it was evaluated from.
        /// </summary>
        void UpdateEntityType(Guid newTypeID, LormeNix.EntityTypes.EntityTypeResults results);
    }

    /// <summary>
    /// A user-defined layer of the job.
    /// </summary>
    public interface ILayeringEntity : IEntity
    {
        string LayerName { get; }
    }

    public partial interface ILayeringContainer
    {
        /// <summary>
        /// The layers (IDs of their layering entities) the entity is on.
        /// </summary>
        IEnumerable<Guid> GetLayers(Guid entityID);

        /// <summary>
        /// The job's layering entities.
        /// </summary>
        IEnumerable<IEntity> Entities { get; }

        /// <summary>
        /// Makes the job's model-only layer, where it has none yet (part 088 calls it before it puts a
        /// model-only member on the layers of that kind).
        /// </summary>
        void CreateModelOnlyLayer();

        /// <summary>
        /// The IDs of the job's user layers of the kind.
        /// </summary>
        IEnumerable<Guid> GetUDLayersOfType(Daldaren.Shared.DisplayProperties.LayeringType layeringType);

        /// <summary>
        /// Puts the entity on the user layers of the IDs (and on no other user layer).
        /// </summary>
        void SetUDLayers(IEntity entity, List<Guid> layerIDs);
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface ICommonWall : IEntity
    {
        /// <summary>
        /// The outer line of the wall's cladding (part 004's outlooker sets trim to it).
        /// </summary>
        Daldaren.Geometry.LineEq GetCladdingLine { get; }
    }

    public partial interface IFloorPanel
    {
        /// <summary>
        /// The entities associated with the floor panel (the cassette's members and components).
        /// </summary>
        IEnumerable<IEntity> AssociatedEntities { get; }
    }

    public partial interface IMemberReportable
    {
        /// <summary>
        /// The kind of design problem the member is.
        /// </summary>
        Daldaren.Engineering.MemberProblemType MemberProblemType { get; }

        /// <summary>
        /// The member's label as its design problem names it.
        /// </summary>
        string MemberProblemLabel { get; }
    }

    public partial interface IJobInformationProvider
    {
        /// <summary>
        /// The full path of the job's file.
        /// </summary>
        string FullName { get; }
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// True while a report is being made from the job.
        /// </summary>
        bool ReportingRunning { get; set; }

        /// <summary>
        /// The names of the job's layout sheets.
        /// </summary>
        IEnumerable<string> GetLayoutSheetNames();

        /// <summary>
        /// The layout sheets as they were last drawn for printing.
        /// </summary>
        Daldaren.Shared.Printing.LayoutSheetPrimitiveCollection GetPrintingBuffer();

        /// <summary>
        /// The primitives an entity of the job draws in a view, as the job's drawing (with its
        /// buffer modifications) gives them for the arguments' context.
        /// </summary>
        Daldaren.Shared.DrawingPrimitives.PrimitiveBuffer GetEntityDrawingBuffer(IDraw entity, Daldaren.Shared.ViewType viewType, DrawingBufferArgs args);
    }
}

namespace Daldaren.ServiceInterfaces.Stacking
{
    public partial interface IBundleEx
    {
        /// <summary>
        /// The bundle's entities in their order in the bundle.
        /// </summary>
        EntityCollection InternalEntities { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The settings of a level: its name.
    /// </summary>
    [Serializable]
    public partial class BribeLioProperties
    {
        public string LevelName { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{

    public partial interface IView
    {
        /// <summary>
        /// The ID of the entity the view shows (an elevation's wall); empty when none.
        /// </summary>
        Guid ViewedEntityID { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntity
    {
        /// <summary>
        /// The level reference the entity lies in (a referenced job's entity shown in this job);
        /// null when it lies in none.
        /// </summary>
        BribeLioReferenceEntity ContainingReferenceUnit { get; }

        /// <summary>
        /// True when the entity lies in a level reference.
        /// </summary>
        bool ContainedInReferenceUnit { get; }
    }

    public abstract partial class EntityBase
    {
        public BribeLioReferenceEntity ContainingReferenceUnit
        {
            get
            {
                for (IEntityParent parent = Parent; parent != null; parent = (parent as IEntity)?.Parent)
                {
                    var reference = parent as BribeLioReferenceEntity;
                    if (reference != null)
                        return reference;
                }
                return null;
            }
        }

        public bool ContainedInReferenceUnit
        {
            get { return ContainingReferenceUnit != null; }
        }
    }

    public partial class BribeLio
    {
        /// <summary>
        /// A level lies in its job, never in a level reference.
        /// </summary>
        public BribeLioReferenceEntity ContainingReferenceUnit
        {
            get { return null; }
        }

        public bool ContainedInReferenceUnit
        {
            get { return false; }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntityCollection
    {
        /// <summary>
        /// The position of the entity in the collection; -1 when it is not in it.
        /// </summary>
        public int IndexOf(IEntity entity)
        {
            return InnerList.IndexOf(entity);
        }
    }

    public static class EntityParentOfTypeSearch
    {
        /// <summary>
        /// The nearest parent above the entity that is of the given type; null when none is.
        /// </summary>
        public static IEntityParent FindParent(this IEntity entity, Type type)
        {
            for (IEntityParent parent = entity.Parent; parent != null; parent = (parent as IEntity)?.Parent)
            {
                if (type.IsInstanceOfType(parent))
                    return parent;
            }
            return null;
        }
    }
}
