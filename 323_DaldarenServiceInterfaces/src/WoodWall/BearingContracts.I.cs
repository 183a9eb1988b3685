using System;
using System.Collections.Generic;
using Daldaren.Geometry;

// Members of the bearing, load, layering, support and block contracts that the wood wall's
// entities (part 204) call: a wall reads a bearing's level, contact and supporter; its headers
// read the contact points of their bearings; its gang boxes move their symbol blocks.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IBearing
    {
        /// <summary>
        /// The elevation of the bearing's bottom (its level's bottom, as an entity's).
        /// </summary>
        float EntityBottomElevation { get; }

        /// <summary>
        /// The outline where the supporter and the supported member meet, in world coordinates.
        /// </summary>
        Point3DArray IntersectionPolygon { get; }

        /// <summary>
        /// Whether the supported member runs along its supporter (not across it).
        /// </summary>
        bool Parallel { get; }

        /// <summary>
        /// The name of the supporter (its label), as the supports made from the bearing show it.
        /// </summary>
        string SupporterName { get; }
    }

    /// <summary>
    /// A bearing's contact: the points where its supporter and supported member touch.
    /// </summary>
    public partial interface IBearingContact : IEnumerable<Point3D>
    {
        int Count { get; }
    }

    public partial interface IBearingLoad
    {
        /// <summary>
        /// How many values the load has (1: a point load).
        /// </summary>
        int Size { get; }
    }

    public partial interface ILayeringContainer
    {
        /// <summary>
        /// Whether the entity lies only on layers that are kept for the model (not for output).
        /// </summary>
        bool IsModelOnlyEntity(Guid entityID);
    }

    public partial interface ISupported
    {
        /// <summary>
        /// The supported entity's side lines in plan (its two long faces).
        /// </summary>
        LineSegArray SideLines();
    }

    /// <summary>
    /// A block (a symbol drawn at a point, e.g. a gang box's) that can be drawn, moved and copied.
    /// </summary>
    public partial interface IObjectBlock : IDraw, IModify
    {
        /// <summary>
        /// The point the block is placed by, in plan.
        /// </summary>
        FPoint InsertionPoint { get; set; }

        /// <summary>
        /// A copy of the block.
        /// </summary>
        IObjectBlock Copy();
    }
}

namespace Daldaren.Engineering
{
    public partial interface IDistLoad
    {
        /// <summary>
        /// The chord of a truss the load lies on.
        /// </summary>
        ChordTypes ChordType { get; }

        /// <summary>
        /// Moves the load by the distances given (member-local x, y and z).
        /// </summary>
        void Translate(float dx, float dy, float dz);
    }

    public partial class DistLoad
    {
        public void Translate(float dx, float dy, float dz)
        {
            StartLocation = new Point3D(StartLocation.X + dx, StartLocation.Y + dy, StartLocation.Z + dz);
            EndLocation = new Point3D(EndLocation.X + dx, EndLocation.Y + dy, EndLocation.Z + dz);
        }
    }
}

namespace Daldaren.ServiceInterfaces.Truss
{
    public partial interface IRoofTrussBase
    {
        /// <summary>
        /// The truss's plies (a wall's header needs the trusses it carries that wide).
        /// </summary>
        int Ply { get; }

        /// <summary>
        /// Whether the truss hangs as a beam (it is left to the beam's own supports).
        /// </summary>
        bool IsHangingBeam();
    }
}
