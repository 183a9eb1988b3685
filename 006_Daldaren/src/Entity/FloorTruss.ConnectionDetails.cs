// The floor truss's connections as the model extractor (part 185) gathers them for the framing
// model: written from that caller (IContainConnectionDetails) and its own reading of a member
// problem's supports (ModelExtractor.CreateConnectionDetails).
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.TrussBase;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Adds, under the truss's ID, one record per active support of its member problem: the
        /// supporting entity's name, whether the truss is the supported one, where the support
        /// runs (in the suite's units) and the kind of entity (a wall, a floor member, else a truss
        /// member). A truss without a member problem or supports adds nothing; records already
        /// under its ID are kept.
        /// </summary>
        public void AddConnectionDetails(Dictionary<Guid, IEnumerable<ConnectionDetails>> connectionDetailsMap)
        {
            if (connectionDetailsMap == null || !HasMemberProblem)
                return;

            IMemberConnectionBase[] supports = MemberProblem.GetSupports();
            if (supports == null || supports.Length == 0)
                return;

            var details = new List<ConnectionDetails>();
            if (connectionDetailsMap.TryGetValue(ID, out IEnumerable<ConnectionDetails> existing) && existing != null)
                details.AddRange(existing);

            foreach (IMemberConnectionBase support in supports.Where(s => s != null && s.Active))
            {
                ConnectionDetails.TypeOfEntity typeOfEntity = ConnectionDetails.TypeOfEntity.TrussMember;
                MemberProblemType type = support.ConnectingEntityType;
                if (type == MemberProblemType.Wall || type == MemberProblemType.CommonWall)
                    typeOfEntity = ConnectionDetails.TypeOfEntity.Wall;
                else if (type == MemberProblemType.FloorBearingWall || type == MemberProblemType.FloorRim)
                    typeOfEntity = ConnectionDetails.TypeOfEntity.FloorMember;

                FPoint begin = support.GetBegPoint();
                FPoint end = support.GetEndPoint();
                var start = new LormeNix.Geometry.Point2D
                {
                    X = UnitsFactory.DefaultInstance.DistanceToSuite(begin.X),
                    Y = UnitsFactory.DefaultInstance.DistanceToSuite(begin.Y)
                };
                var finish = new LormeNix.Geometry.Point2D
                {
                    X = UnitsFactory.DefaultInstance.DistanceToSuite(end.X),
                    Y = UnitsFactory.DefaultInstance.DistanceToSuite(end.Y)
                };

                details.Add(new ConnectionDetails
                {
                    ConnectedEntityName = support.ConnectingEntityName,
                    BeingSupported = support.Role == MemberRole.Supported,
                    ConnectionStartPoint = start,
                    ConnectionEndPoint = finish,
                    ConnectedEntityType = typeOfEntity,
                    ConnectedEntityMemberType = LormeNix.EntityTypes.EntityTypeMember.Jack
                });
            }

            connectionDetailsMap[ID] = details;
        }
    }
}
