using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// The model's entity contracts that the structure integration (part 185) reads when it turns the
// model into a framing model: vertical obstructions, member holes, option groups, openings and
// wall components. The entities that implement them come with their own parts.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An obstruction that stands vertically through a floor (a pipe or a duct), by its cross
    /// section.
    /// </summary>
    public interface IVerticalObstructionBase : IObstructionBase
    {
        string CrossSectionString { get; }

        float Depth { get; }

        float Width { get; }

        float Radius { get; }
    }

    /// <summary>
    /// The extra data entities (dimensions and the like) a job keeps for one truss design; they are
    /// added to the truss when it is taken out of the job alone.
    /// </summary>
    public class ExtraTrussData
    {
        public Guid TrussID { get; set; }

        public List<IExtraTrussDataEntity> DataList { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.Holes
{
    /// <summary>
    /// A member that holds holes (its entities of kind <see cref="IMemberHole"/>).
    /// </summary>
    public interface IContainMemberHoles : IEntity
    {
        /// <summary>The member problem of the member, which gives the holes it is designed with.</summary>
        IMemberProblemHorizontalSolid MemberProblem { get; }
    }

    /// <summary>
    /// A hole cut through a member by the entity that passes through it.
    /// </summary>
    public interface IMemberHole : IEntity
    {
        /// <summary>
        /// The entity (an obstruction) that makes the hole.
        /// </summary>
        IEntity ImpactingMember { get; }

        /// <summary>
        /// The hole's size and where it stands (part 185's framing model export reads them).
        /// </summary>
        MemberHoleProperties Properties { get; }
    }

    /// <summary>
    /// The size of a hole cut through a member and where it stands, in internal units.
    /// </summary>
    [System.Serializable]
    public class MemberHoleProperties
    {
        public float Height { get; set; }

        public float Width { get; set; }

        /// <summary>The hole's centre, in the model's coordinates.</summary>
        public Daldaren.Geometry.Point3D Location { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    /// <summary>
    /// A group of an option: the trusses it holds, by truss ID, with their quantities.
    /// </summary>
    public partial interface IOptionGroup
    {
        IDictionary<Guid, int> ContainedTrussQuantities { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// An opening of the model (in a floor or a wall), by its outline in plan.
    /// </summary>
    public interface IOpening : IEntity
    {
        /// <summary>
        /// The number of the opening's element kind.
        /// </summary>
        int ElementID { get; }

        PolygonN PlanPolygon { get; }
    }

    /// <summary>
    /// A wall component that holds entities of its own (its members).
    /// </summary>
    public interface IBaseWallComponent : IWallComponent, IEntity, IEntityParent
    {
    }
}
