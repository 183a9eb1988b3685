using System;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Messages;

// What the members (part 004's outlookers, part 204's headers) call on their member problem and
// no part holds: the bearing count and cantilever checks, a load laid on the member, and the
// member's vertical centre slice. Written from their callers over the member problem's own
// members, so every kind of member problem serves them.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A message one of a member's structure checks leaves on its member problem.
    /// </summary>
    public class MemberCheckMessage : IMessage
    {
        public MemberCheckMessage(MessageTypeID id, string text)
        {
            Type = InternalMessageType.Create(id);
            Text = text;
        }

        public MessageType Type { get; }

        public string Text { get; }
    }

    public static class MemberProblemChecks
    {
        /// <summary>
        /// Checks that the member stands on at least the given number of active bearings, each at
        /// least minimumLength long; else leaves an error on it. The check's earlier message goes
        /// first. True when the member passes.
        /// </summary>
        public static bool BearingCountCheck(this IMemberProblem memberProblem, int count, float minimumLength)
        {
            RemoveMessages(memberProblem, MessageTypeID.BearingCountCheck);
            int bearings = memberProblem.GetSupports().Count(support => support.Active
                && support.GetEndPoint().X - support.GetBegPoint().X >= minimumLength - Shared.Units.ToleranceDistance);
            if (bearings >= count)
                return true;
            memberProblem.AddMessage(new MemberCheckMessage(MessageTypeID.BearingCountCheck,
                string.Format("{0} has {1} full bearing(s); {2} are needed.", memberProblem.Label, bearings, count)));
            return false;
        }

        /// <summary>
        /// Checks that the member runs no further than maximumCantilever past its first and its
        /// last active bearing; else leaves an error on it. True when the member passes.
        /// </summary>
        public static bool NonTrussCantileverCheck(this IMemberProblemHorizontalSolid memberProblem, float maximumCantilever)
        {
            RemoveMessages(memberProblem, MessageTypeID.CantileverCheck);
            var supports = memberProblem.GetSupports().Where(support => support.Active).ToList();
            if (supports.Count == 0)
                return true;
            float first = supports.Min(support => Math.Min(support.GetBegPoint().X, support.GetEndPoint().X));
            float last = supports.Max(support => Math.Max(support.GetBegPoint().X, support.GetEndPoint().X));
            float cantilever = Math.Max(first, memberProblem.CutLength - last);
            if (cantilever <= maximumCantilever + Shared.Units.ToleranceDistance)
                return true;
            memberProblem.AddMessage(new MemberCheckMessage(MessageTypeID.CantileverCheck,
                string.Format("{0} runs {1} past its bearing; {2} is allowed.", memberProblem.Label, cantilever, maximumCantilever)));
            return false;
        }

        private static void RemoveMessages(IMemberProblem memberProblem, MessageTypeID id)
        {
            foreach (IMessage message in memberProblem.GetMessages(Severity.Error).Where(message => message.Type.ID == id).ToList())
                memberProblem.RemoveMessage(message);
        }

        /// <summary>
        /// Lays the load on the member: a horizontal solid cuts it to its length first; any other
        /// member takes it as it is.
        /// </summary>
        public static void AdjustAndAddLoad(this IMemberProblem memberProblem, IDistLoad load)
        {
            if (memberProblem is IMemberProblemHorizontalSolid solid)
                solid.AdjustAndAddLoad(load);
            else
                memberProblem.AddLoad(load);
        }

        /// <summary>
        /// The member's section in the vertical plane through its reference edge, in its local
        /// coordinates (x the distance in plan from the edge's start, y the height): bottom start,
        /// bottom end, top end, top start. The top and bottom are the member's top and bottom faces
        /// over the edge's ends; where it has no such face, the reference edge is that side (the
        /// top where referenceOnTop, else the bottom), and the other side is the edge moved by the
        /// member's depth as its faces give it.
        /// </summary>
        public static Polygon4 CalculateVerticalCenterSlicePolygon(this IMemberProblemHorizontalSolid memberProblem, LineSeg3D referenceEdge,
            ContactSurfaceCollection contactSurfaces, bool referenceOnTop, bool useAlternateContactSurface)
        {
            FPoint start = referenceEdge.StartPoint.Point2D();
            FPoint end = referenceEdge.EndPoint.Point2D();
            float length = start.Distance(end);
            ContactSurface top = contactSurfaces?.Find(surface => surface.Face == ContactFaceType.Top);
            ContactSurface bottom = contactSurfaces?.Find(surface => surface.Face == ContactFaceType.Bottom);
            float depth = 0;
            if (contactSurfaces != null && contactSurfaces.Count > 0)
            {
                float max = contactSurfaces.Max(surface => surface.MaxHeight);
                float min = contactSurfaces.Min(surface => surface.Vertices.Cast<Point3D>().Min(point => point.Z));
                depth = max - min;
            }
            float startZ = referenceEdge.StartPoint.Z;
            float endZ = referenceEdge.EndPoint.Z;
            float topStart = HeightAt(top, start, referenceOnTop ? startZ : startZ + depth);
            float topEnd = HeightAt(top, end, referenceOnTop ? endZ : endZ + depth);
            float bottomStart = HeightAt(bottom, start, referenceOnTop ? startZ - depth : startZ);
            float bottomEnd = HeightAt(bottom, end, referenceOnTop ? endZ - depth : endZ);
            return new Polygon4(new FPoint(0, bottomStart), new FPoint(length, bottomEnd), new FPoint(length, topEnd), new FPoint(0, topStart));
        }

        private static float HeightAt(ContactSurface face, FPoint point, float fallback)
        {
            if (face == null || face.Length < 3)
                return fallback;
            Point3D onFace = face.Plane.ProjectPointVertically(point);
            return onFace == null || float.IsNaN(onFace.Z) || float.IsInfinity(onFace.Z) ? fallback : onFace.Z;
        }
    }
}
