using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The icon drawn on an entity whose design gave errors or warnings (when the view settings
    /// draw analysis issue icons: part 204's wood wall header in plan), and the test the
    /// explorer's status icons use (part 020).
    /// </summary>
    public static class AnalysisIssueIcon
    {
        /// <summary>The icon's radius (6 in.).</summary>
        public const float IconRadius = 0.5f;

        /// <summary>
        /// Whether the member problem holds messages of the severity; null without a member problem.
        /// </summary>
        public static bool? HasMessages(IMemberProblem memberProblem, Severity severity)
        {
            if (memberProblem == null)
                return null;
            MessageCollection messages = memberProblem.GetMessages(severity);
            return messages != null && messages.Count > 0;
        }

        /// <summary>
        /// The icon of the entity's design issues at the point: a circle holding "!" where its
        /// member problem holds errors, "?" where it holds only warnings; an empty group where the
        /// entity has no member problem or no issue.
        /// </summary>
        public static Primitive Draw(Mask mask, FPoint location, IEntity entity)
        {
            GroupPrimitive icon = new GroupPrimitive(entity?.EntityName ?? string.Empty, entity?.ID ?? System.Guid.Empty);
            IMemberProblem problem = (entity as IExposesMemberProblem)?.MemberProblem;
            string mark = null;
            if (HasMessages(problem, Severity.Error) == true)
                mark = "!";
            else if (HasMessages(problem, Severity.Warning) == true)
                mark = "?";
            if (mark != null && location != null)
            {
                PointF centre = location;
                icon.Primitives.Add(new Circle(mask, centre, IconRadius));
                icon.Primitives.Add(new TextString(mask, IconRadius * 1.2f, new PointF(centre.X - IconRadius * 0.2f, centre.Y - IconRadius * 0.6f), mark));
                icon.SetMaskFromPrimitives();
            }
            return icon;
        }
    }
}
