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
        IEntityParent TrussGroupingContainer { get; }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IBasicTruss : IEntity
    {
        /// <summary>
        /// The delivery group that holds the truss, if any.
        /// </summary>
        ITrussGroupEntity ParentDeliveryTrussGroup { get; }

        /// <summary>
        /// The production group that holds the truss, if any.
        /// </summary>
        ITrussGroupEntity ParentProductionTrussGroup { get; }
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
    }
}
