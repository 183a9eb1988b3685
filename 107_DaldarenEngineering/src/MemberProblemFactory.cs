using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

// Makes the member problem of an entity (parts 087 and 204 call it), which no part holds: written
// from its callers, with the kinds written so far.
namespace Daldaren.Engineering
{
    public static class MemberProblemFactory
    {
        /// <summary>
        /// The member problem of the entity's kind: a solid member lying flat gets a horizontal
        /// solid problem; an entity of another kind gets none (null).
        /// </summary>
        public static IMemberProblem CreateMemberProblemInstance(object entity)
        {
            if (entity is IExposesMemberProblemHorizontalSolid horizontalSolid)
                return new MemberProblemHorizontalSolid(horizontalSolid);
            return null;
        }

        /// <summary>
        /// Puts the bearings on the member problem as its supports (parts 004 and 204): each bearing
        /// becomes one support on the member's bottom, from the nearest to the farthest point of its
        /// contact along the member, bearing over that length times the member's width. A bearing
        /// with no contact points is left out; the problem's earlier supports go first where it can
        /// drop them.
        /// </summary>
        public static void UpdateMemberBearings(IMemberProblem memberProblem, IEnumerable<IBearing> bearings, float width)
        {
            if (memberProblem == null)
                return;
            (memberProblem as IMemberProblemHorizontalSolid)?.ClearSupports();
            foreach (IBearing bearing in bearings)
            {
                List<FPoint> local = (bearing.PolyThing ?? Enumerable.Empty<Point3D>()).Select(point => memberProblem.TransformToLocal(point)).ToList();
                if (local.Count == 0)
                    continue;
                FPoint begin = local.OrderBy(point => point.X).First();
                FPoint end = local.OrderBy(point => point.X).Last();
                memberProblem.AddSupport(new UnlinkedSolidMemberConnection(bearing.SupportedEntity, bearing.SupporterEntity, begin, end,
                    (end.X - begin.X) * width, ContactFaceType.Bottom, UnlinkedSolidSupportStrengthType.Bending));
            }
        }

        /// <summary>
        /// Puts the bearings on the member problem as its supports (as UpdateMemberBearings, a
        /// truss header's over its truss's width) and tells whether the member now stands on any
        /// support; false with no member problem.
        /// </summary>
        public static bool EstablishMemberBearings(IMemberProblem memberProblem, IEnumerable<IBearing> bearings, float width)
        {
            if (memberProblem == null)
                return false;
            UpdateMemberBearings(memberProblem, bearings ?? Enumerable.Empty<IBearing>(), width);
            return memberProblem.GetSupportCount() > 0;
        }
    }
}
