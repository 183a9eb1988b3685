using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A connection of a member problem to another entity, along the member (member-local x).
    /// </summary>
    public interface IMemberConnectionBase
    {
        MemberRole Role { get; }

        bool Active { get; }

        string ConnectingEntityName { get; set; }

        Guid ConnectingEntityGuid { get; }

        Guid SupporterGUID { get; }

        FPoint GetBegPoint();

        FPoint GetEndPoint();

        /// <summary>
        /// The kind of member problem of the entity at the other end of the connection (a truss
        /// header asks whether a support comes from a jack; parts 185 and 186 report it).
        /// </summary>
        MemberProblemType ConnectingEntityType { get; }
    }

    /// <summary>
    /// A connection to a supporting structural: its contact area, the supports it is combined
    /// with, and the bearing it stands for.
    /// </summary>
    public partial interface IMemberConnection : IMemberConnectionBase
    {
        IStructural Supporter { get; }

        /// <summary>
        /// The structural the connection carries (part 202 keeps a truss's own supports).
        /// </summary>
        IStructural Supported { get; }

        float ConnectionArea { get; set; }

        /// <summary>
        /// The contact area of this support together with the supports combined with it.
        /// </summary>
        float CombinedArea { get; }

        /// <summary>The supports combined with this one (a long bearing shared by several).</summary>
        IReadOnlyCollection<IStructural> CombinedSupports { get; }

        IBearing ActualConnection { get; }
    }
}
