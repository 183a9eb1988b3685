using System.Collections.Generic;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Engineering
{
    // What part 134's load transfer checks read of a member's loads.
    public partial interface IDistLoad
    {
        LoadCaseComponent TypeOfLoad { get; }

        LoadDirection Direction { get; }

        /// <summary>
        /// The direction of the plane a Normal load lies on.
        /// </summary>
        Vector3D PlaneDir { get; }

        /// <summary>
        /// The load's total.
        /// </summary>
        float PointLoadValue { get; }

        /// <summary>
        /// What put the load on the member (for instance "User Load", "AbstractDecking").
        /// </summary>
        string LoadSource { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblem
    {
        /// <summary>
        /// The loads the user put on the member.
        /// </summary>
        IEnumerable<IDistLoad> GetUserLoads(bool includeInactive);
    }

    public partial interface IMemberProblemWall
    {
        /// <summary>
        /// Whether a part of the wall has nothing under it.
        /// </summary>
        bool HasMissingSupport { get; }
    }

    public partial interface IBearing
    {
        /// <summary>
        /// The structural that carries the bearing.
        /// </summary>
        IStructural SupporterEntity { get; }

        /// <summary>
        /// The structural that rests on the bearing.
        /// </summary>
        IStructural SupportedEntity { get; }

        /// <summary>
        /// The faces the bearing's supporter and supported member touch each other by.
        /// </summary>
        ContactSurface SupporterSurface { get; }

        ContactSurface SupportedSurface { get; }

        /// <summary>
        /// The loads the bearing passes from the supported to the supporter.
        /// </summary>
        IEnumerable<IBearingLoad> GetBearingLoads();

        /// <summary>
        /// Drops the loads the bearing passes on (part 134 clears them when the member it carries
        /// is to be analysed again).
        /// </summary>
        void ClearBearingLoads();
    }

    public partial interface IPlane : IEntity
    {
        PropertiesPlane Properties { get; }

        /// <summary>
        /// The outline of the plane's decking in plan, or null when it can't be found.
        /// </summary>
        PolygonN DeckingPlanPolygon { get; }

        bool IsVertical { get; }

        /// <summary>
        /// Whether the plane has been cut by the planes around it.
        /// </summary>
        bool IsCut { get; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// The decking of a roof plane.
    /// </summary>
    public partial interface IAddinRoofDecking
    {
        Daldaren.ServiceInterfaces.IPlane ParentPlane { get; }

        /// <summary>
        /// The plane the decking lies in (part 088 lays the decking's build direction up its slope).
        /// </summary>
        Daldaren.Geometry.Plane3D PlaneEqn { get; }

        /// <summary>
        /// Whether the decking is laid as battens.
        /// </summary>
        bool IsBattens { get; }
    }

    /// <summary>
    /// The sheathing a floor gets by default.
    /// </summary>
    public partial interface IDefaultFloorSheathing
    {
        Daldaren.ServiceInterfaces.IFloorContainer ParentFloor { get; }
    }

    /// <summary>
    /// The entity that holds a floor's decking regions (parts 021, 134); its members come with the
    /// parts that read them.
    /// </summary>
    public partial class FloorDeckingContainer
    {
    }
}
