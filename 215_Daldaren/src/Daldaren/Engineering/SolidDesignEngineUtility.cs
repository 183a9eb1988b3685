using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Lormenix.Design;

// What a solid member (parts 087 and 204) reads and draws of its design, which no part holds:
// written from its callers.
namespace Daldaren.Engineering
{
    public static partial class SolidDesignEngineUtility
    {
        /// <summary>
        /// The member's selected design, when it is a spanning member's.
        /// </summary>
        public static HorizontalSpanningSolution GetHorizontalSpanningSolution(IExposesMemberProblemSolid member)
        {
            return (member.MemberProblem as IMemberProblemSolid)?.FindSelectedProductDesignSolution() as HorizontalSpanningSolution;
        }

        /// <summary>
        /// The design the entity's solid member problem selected (any kind of product design), or
        /// null when the entity has no solid member problem or no design is selected.
        /// </summary>
        public static IProductDesignSolution GetDesignSolutionFromEntity(IEntity entity)
        {
            return ((entity as IExposesMemberProblemSolid)?.MemberProblem as IMemberProblemSolid)?.FindSelectedProductDesignSolution();
        }

        /// <summary>
        /// The names of the fasteners the design selected to join the member's plies (the
        /// distinct names, comma separated), or an empty string when the design selected none.
        /// </summary>
        public static string GetPlyToPlyFastenerNameFromResults(IExposesMemberProblemSolid member)
        {
            HorizontalSpanningSolution solution = GetHorizontalSpanningSolution(member);
            if (solution?.PlyToPlySolutions == null)
                return string.Empty;
            var names = solution.PlyToPlySolutions.Values
                .SelectMany(zone => zone.ConnectorResults)
                .Select(pair => pair.Value)
                .Where(results => results.Selected && results.Fastener != null)
                .Select(results => results.Fastener.Name)
                .Distinct();
            return string.Join(", ", names);
        }
    }

    public static class SolidDesignEngineDrawingUtility
    {
        /// <summary>
        /// Over the member's elevation, its design summary: the design's status above the member
        /// when it has been designed; nothing before.
        /// </summary>
        public static void DrawElevationDesignOverlays(GroupPrimitive group, IExposesMemberProblemSolid member)
        {
            HorizontalSpanningSolution solution = SolidDesignEngineUtility.GetHorizontalSpanningSolution(member);
            if (solution == null || member.MemberProblem.Center2DPoly == null)
                return;
            var outline = member.MemberProblem.Center2DPoly;
            float height = 0.25f * (outline.Top() - outline.Bottom());
            var location = new System.Drawing.PointF(0.5f * (outline.Left() + outline.Right()), outline.Top() + height);
            Mask mask = Types.MaskDetail(FamilyType.SolidDesignEngine, Daldaren.Entity.SolidDesignEngineLinearFramingLineIDs.DesignSummary);
            group.Primitives.Add(new TextString(mask, height, location, solution.DesignStatus.ToString(), 0f, System.Drawing.FontStyle.Regular,
                Daldaren.Shared.DisplayProperties.TextJustificationStyles.Center, true, TextString.DefaultFontName));
        }
    }
}
