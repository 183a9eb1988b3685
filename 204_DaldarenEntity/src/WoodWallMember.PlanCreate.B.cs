using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public partial class WoodWallMember
    {
        /// <summary>The member's outline in the wall's own plan frame, where it was made with one
        /// given (else its plan outline follows from its settings).</summary>
        private PolygonN givenPlanPolygon;

        /// <summary>
        /// Makes the member along the line, cut by its end lines, from the settings; its place in
        /// the wall's plan is the given outline (in the wall's own plan frame: x along the wall, y
        /// across it from the primary face) instead of the one its settings give. False when it
        /// can't be made; the member then stays as it was.
        /// </summary>
        public bool Create(LineEq refLine, LineEq startLine, LineEq endLine, PolygonN planPoly, WallMemberProperties props)
        {
            if (!Create(refLine, startLine, endLine, props))
            {
                return false;
            }
            givenPlanPolygon = planPoly == null || planPoly.NumPoints < 3 ? null : new PolygonN(planPoly);
            return true;
        }
    }
}
