/*
 * Builds the corner points of each flange and web face of a member's solid, for sections with a
 * centred web or a C shape. It works from the member's polyhedron and the section's web thickness
 * and flange depth. GetShapeMaterialPoints reads the bounding planes from typed facets and finds
 * any start and end cut facets. It derives the flange and web planes by shifting D, then
 * intersects plane triples into ordered point loops. Web outlines come from segments that
 * FindLineSegment picks out of flange or end sections. A cut corner is spliced in where
 * LinesContainPoint places it between the two segments. As a last step, RotateTranslatePoints can
 * map every result into global coordinates in place.
 */
using Daldaren.Utilities;
using Daldaren.Persistence.OpenBim;
using Daldaren.OpenBim;
using Daldaren.Config;
using LormeNix.Foundation.Units;
using Daldaren.Geometry;
using Daldaren.Materials;
using LormeNix.CommonComponents.Distribution;
using Daldaren.Loading.PressurePlate;
using Daldaren.Loading.TruckLoads;
using Daldaren.Loading.LoadTransferConfiguration;
using Daldaren.Interfaces;
using Daldaren.MemberConnection;
using LormeNix.Design;
using LormeNix.Display;
using LormeNix.Foundation.Generic.Units;
using Daldaren.Source;
using Daldaren.Sections;
using Daldaren.Exceptions;
using Daldaren.Functions;
using LormeNix.Foundation;
using LormeNix.Foundation.Units.Geometry;
using LormeNix.Logging;

namespace Daldaren.Member
{
    internal partial class CMember : IMember
    {
        /// <summary>
        /// Fills twelve out arrays with the face corner points of the member's solid. Each out
        /// array is assigned on every path. The four flange loops always get points. topWebPoints
        /// and bottomWebPoints stay empty when either web line finds no segment on the top flange's
        /// lower loop. The front, back, start, end and both cut web arrays stay empty unless
        /// includeWebFacesPoints is true. With bGlobal false, all points stay in the member's local
        /// frame.
        /// </summary>
        private void GetShapeMaterialPoints(Polyhedron ply,
                                            IShapeMaterial shapeMaterial,
                                            bool bGlobal,
                                            bool includeWebFacesPoints,
                                            out Point3DArray topFlangeTopPoints,
                                            out Point3DArray topFlangeBottomPoints,
                                            out Point3DArray bottomFlangeTopPoints,
                                            out Point3DArray bottomFlangeBottomPoints,
                                            out Point3DArray topWebPoints,
                                            out Point3DArray frontWebPoints,
                                            out Point3DArray backWebPoints,
                                            out Point3DArray startWebPoints,
                                            out Point3DArray endWebPoints,
                                            out Point3DArray startCutWebPoints,
                                            out Point3DArray endCutWebPoints,
                                            out Point3DArray bottomWebPoints)
        {
            #region Get Polyhedral facets
            // The web thickness sets the gap between the two web planes. FlangeDepth is the amount
            // by which the top and bottom planes are shifted to give the flange planes built
            // below.
            float iwThickness = shapeMaterial.WebThickness;
            float iFlangeWidth = shapeMaterial.FlangeDepth;


            // The top, bottom, front and back facets are dereferenced without a null check, so the
            // polyhedron must carry all four. The start and end facets are optional and get a
            // fallback below.
            Plane3D topPlane = ply.GetFacetByType(FaceType.Top).FacePlane(ply.Points);
            Plane3D bottomPlane = ply.GetFacetByType(FaceType.Bottom).FacePlane(ply.Points);
            // A null result means the polyhedron has no EndStart facet. startPlane then stays null
            // until a CutStart facet fills it in the loop below.
            Plane3D startPlane = ply.GetFacetByType(FaceType.EndStart) == null ? null : ply.GetFacetByType(FaceType.EndStart).FacePlane(ply.Points);
            Plane3D endPlane = ply.GetFacetByType(FaceType.EndEnd) == null ? null : ply.GetFacetByType(FaceType.EndEnd).FacePlane(ply.Points);
            Plane3D frontPlane = ply.GetFacetByType(FaceType.Front).FacePlane(ply.Points);
            Plane3D backPlane = ply.GetFacetByType(FaceType.Back).FacePlane(ply.Points);
            CFacet front = ply.GetFacetByType(FaceType.Front);
            CFacet back = ply.GetFacetByType(FaceType.Back);

            // When the shape grew from the front, front and back swap roles, both as planes and as
            // the facets used to match cut facets. Every later use of front and back, including
            // cut facet matching and the web offsets, follows the swapped assignment.
            if (createdShapeGrowth == ShapeGrowth.FromFront)
            {
                frontPlane = ply.GetFacetByType(FaceType.Back).FacePlane(ply.Points);
                backPlane = ply.GetFacetByType(FaceType.Front).FacePlane(ply.Points);
                front = ply.GetFacetByType(FaceType.Back);
                back = ply.GetFacetByType(FaceType.Front);
            }

            // The four cut planes stay null unless a CutStart or CutEnd facet supplies them. All
            // the cut flags below are derived from which of them got set.
            Plane3D topStartPlane = null;
            Plane3D topEndPlane = null;
            Plane3D bottomStartPlane = null;
            Plane3D bottomEndPlane = null;
            bool startCut = false;
            bool endCut = false;
            bool bothEndsCut = false;
            bool endFacetCut = false;
            bool startFacetCut = false;
            bool endCutIsEndPlane = false;
            bool startCutIsStartPlane = false;

            Plane3D topFlangePlane;
            Plane3D bottomFlangePlane;
            Plane3D frontWebPlane;
            Plane3D backWebPlane;
            IInventorySteelMaterial material;
            bool webPlaneIntersect;
            Point3D startPoint;
            Point3D topStartCutPoint, topEndCutPoint;
            Point3D bottomStartCutPoint, bottomEndCutPoint;
            Point3D bottomFlangeStartCutPoint, bottomFlangeEndCutPoint;
            Point3DArray topFlangePointsBottom;
            Point3DArray bottomFlangePointsTop;
            LineEq3D pd = default(LineEq3D);
            LineEq3D btPd = default(LineEq3D);
            int iFlangeSign;
            LineSeg3D tseg1;
            LineSeg3D bseg1;
            #endregion

            // Each CutStart facet is classed by the vertices it shares with the front and back
            // facets. One touching front gives topStartPlane, one touching back gives
            // bottomStartPlane, and one touching both gives both. CutEnd facets are classed the
            // same way into topEndPlane and bottomEndPlane. When several cut facets match the same
            // side, the later facet in ply.Facets overwrites the earlier one.
            foreach (CFacet f in ply.Facets)
            {
                if (f.FType == FaceType.CutStart)
                {
                    if (ply.FindMatchingPoints(front.Vertices(ply.Points), f.Vertices(ply.Points)).Count > 0)
                    {
                        topStartPlane = f.FacePlane(ply.Points);
                    }
                    if (ply.FindMatchingPoints(back.Vertices(ply.Points), f.Vertices(ply.Points)).Count > 0)
                    {
                        bottomStartPlane = f.FacePlane(ply.Points);
                    }
                    // With no EndStart facet, the first CutStart facet met also becomes
                    // startPlane, so the start corners below still have a plane to use. If neither
                    // facet type exists, startPlane stays null.
                    if (startPlane == null)
                    {
                        startPlane = f.FacePlane(ply.Points);
                    }
                }
                if (f.FType == FaceType.CutEnd)
                {
                    if (ply.FindMatchingPoints(back.Vertices(ply.Points), f.Vertices(ply.Points)).Count > 0)
                    {
                        bottomEndPlane = f.FacePlane(ply.Points);
                    }
                    if (ply.FindMatchingPoints(front.Vertices(ply.Points), f.Vertices(ply.Points)).Count > 0)
                    {
                        topEndPlane = f.FacePlane(ply.Points);
                    }
                    if (endPlane == null)
                    {
                        endPlane = f.FacePlane(ply.Points);
                    }
                }
            }
            // startCut needs a front-side and a back-side start cut plane that compare unequal,
            // that is, a start end made of two cut planes. endCut is the same test at the end.
            // Example: one CutStart facet touching only the front sets topStartPlane and leaves
            // bottomStartPlane null, so startCut is false while startFacetCut is true.
            startCut = topStartPlane != null && bottomStartPlane != null && topStartPlane != bottomStartPlane;
            endCut = topEndPlane != null && bottomEndPlane != null && topEndPlane != bottomEndPlane;
            // startFacetCut checks only the front-side start plane, and endFacetCut checks only
            // the back-side end plane. These two flags select the four-corner branches of the top
            // flange loops.
            startFacetCut = topStartPlane != null;
            endFacetCut = bottomEndPlane != null;
            // True when either start cut plane equals startPlane, or when there is no start cut at
            // all. In that case the start web corners are taken on startPlane instead of on
            // topStartPlane. endCutIsEndPlane follows the same rule at the end.
            startCutIsStartPlane = topStartPlane == startPlane || bottomStartPlane == startPlane || topStartPlane == null && bottomStartPlane == null;
            endCutIsEndPlane = bottomEndPlane == endPlane || topEndPlane == endPlane || bottomEndPlane == null && topEndPlane == null;
            bothEndsCut = endCut && startCut;
            bool startAndEndFacetCut = startFacetCut && endFacetCut;

            // The flange planes are new planes built from the top and bottom planes, with D
            // increased by the flange depth, giving parallel planes at that offset. The outer face
            // loops keep using topPlane and bottomPlane.
            topFlangePlane = new Plane3D(topPlane);
            bottomFlangePlane = new Plane3D(bottomPlane);
            topFlangePlane.D += iFlangeWidth;
            bottomFlangePlane.D += iFlangeWidth;
            frontWebPlane = new Plane3D(frontPlane);
            backWebPlane = new Plane3D(backPlane);

            // The explicit cast to IMaterial throws if shapeMaterial does not implement it. The as
            // cast leaves material null for a non-steel inventory material, which then counts as
            // not a C shape.
            material = ((IMaterial)shapeMaterial).InventoryMaterial as IInventorySteelMaterial;
            // For a C shape the web lies against the back face. The front web plane is the back
            // plane moved by the web thickness, and backWebPlane keeps the back face plane.
            if (shapeMaterial is IUserDefinedCShapeMaterial || material != null && material.Shape.IsCShape())
            {
                frontWebPlane = new Plane3D(backWebPlane);
                frontWebPlane.D += iwThickness;
            }
            else
            {
                // Otherwise both face planes move by half of what the web thickness leaves of the
                // width. For example, Width 200 and thickness 8 give (200 − 8) × 0.5 = 96 each,
                // leaving 8 between them when both move inward.
                frontWebPlane.D += (ply.Width - iwThickness) * 0.5f;
                backWebPlane.D += (ply.Width - iwThickness) * 0.5f;
            }

            // Gathers with &= whether every three-plane intersection below succeeded; one false
            // leaves it false. Each point is added to its loop whatever the call returns.
            webPlaneIntersect = true;
            startPoint = null;

            // The branches are tested in order and the first match wins. Most branches walk the
            // face as a loop: start corners front to back, then end corners back to front.
            topFlangeTopPoints = new Point3DArray();
            if (startAndEndFacetCut)
            {
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else if (startFacetCut)
            {
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else if (endFacetCut)
            {
                // This loop begins at the end-front corner. It is the same cycle as the other
                // four-corner branches, rotated by one corner.
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else if (startCut && !endCut)
            {
                // With two start cut planes, the edge where they meet adds a fifth corner between
                // the front and back start corners.
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, bottomStartPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else if (!startCut && endCut)
            {
                webPlaneIntersect &= topPlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, topEndPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topEndPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else if (bothEndsCut)
            {
                // Both ends are split into two cut planes, so the loop has six corners, three at
                // the start and three at the end.
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topStartPlane, bottomStartPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(bottomEndPlane, topEndPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(topEndPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }
            else
            {
                // No cut: a plain four-corner loop from startPlane, endPlane, frontPlane and
                // backPlane.
                webPlaneIntersect &= topPlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= topPlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeTopPoints.Add(startPoint);
            }

            // These hold the corner where the two cut planes at each end meet the top flange
            // plane. They stay null unless a five- or six-corner branch below sets them.
            // LinesContainPoint returns false for null, so the web loops then skip them.
            topStartCutPoint = null;
            topEndCutPoint = null;

            #region TopFlange Bottom Points
            // Same branch conditions and corner order as the outer top loop, but on
            // topFlangePlane, so corner i here matches corner i of topFlangeTopPoints.
            topFlangeBottomPoints = new Point3DArray();
            if (startAndEndFacetCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else if (startFacetCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else if (endFacetCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else if (startCut && !endCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                // Unlike the other corners, this one is also kept in topStartCutPoint for the web
                // loops built later.
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, bottomStartPlane, out topStartCutPoint);
                topFlangeBottomPoints.Add(topStartCutPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else if (!startCut && endCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, topEndPlane, out topEndCutPoint);
                topFlangeBottomPoints.Add(topEndCutPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(topEndPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else if (bothEndsCut)
            {
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(topStartPlane, bottomStartPlane, out topStartCutPoint);
                topFlangeBottomPoints.Add(topStartCutPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(bottomEndPlane, topEndPlane, out topEndCutPoint);
                topFlangeBottomPoints.Add(topEndCutPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(topEndPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            else
            {
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(startPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, backPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= topFlangePlane.Intersect(endPlane, frontPlane, out startPoint);
                topFlangeBottomPoints.Add(startPoint);
            }
            #endregion TopFlange Bottom Points

            // The bottom loops test only startCut and endCut, not the single-facet flags. With one
            // front-side start cut facet, they fall to the plain four-corner branch built from
            // startPlane and endPlane.
            bottomFlangeBottomPoints = new Point3DArray();

            bottomStartCutPoint = null;
            bottomEndCutPoint = null;
            #region BottomFlange Bottom Points
            if (startCut && !endCut)
            {
                webPlaneIntersect &= bottomPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                // Kept for the containment test of the bottom web loop.
                webPlaneIntersect &= bottomPlane.Intersect(topStartPlane, bottomStartPlane, out bottomStartCutPoint);
                bottomFlangeBottomPoints.Add(bottomStartCutPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(endPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(endPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
            }
            else if (!startCut && endCut)
            {
                webPlaneIntersect &= bottomPlane.Intersect(startPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(startPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomEndPlane, topEndPlane, out bottomEndCutPoint);
                bottomFlangeBottomPoints.Add(bottomEndCutPoint);
                webPlaneIntersect &= bottomPlane.Intersect(topEndPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
            }
            else if (bothEndsCut)
            {
                webPlaneIntersect &= bottomPlane.Intersect(topStartPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(topStartPlane, bottomStartPlane, out bottomStartCutPoint);
                bottomFlangeBottomPoints.Add(bottomStartCutPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(bottomEndPlane, topEndPlane, out bottomEndCutPoint);
                bottomFlangeBottomPoints.Add(bottomEndCutPoint);
                webPlaneIntersect &= bottomPlane.Intersect(topEndPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
            }
            else
            {
                webPlaneIntersect &= bottomPlane.Intersect(startPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(startPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(endPlane, backPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
                webPlaneIntersect &= bottomPlane.Intersect(endPlane, frontPlane, out startPoint);
                bottomFlangeBottomPoints.Add(startPoint);
            }
            #endregion BottomFlange Bottom Points

            bottomFlangeTopPoints = new Point3DArray();
            bottomFlangeStartCutPoint = null;
            bottomFlangeEndCutPoint = null;
            #region BottomFlange Top Points
            // Same loops on bottomFlangePlane. The cut corners are appended to the loop and then
            // computed again into separate variables after the loop is built.
            if (startCut && !endCut)
            {
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, bottomStartPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(endPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(endPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                // Repeats the intersection made two steps above, storing it as
                // bottomFlangeStartCutPoint for the bottom web loop.
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, bottomStartPlane, out bottomFlangeStartCutPoint);
            }
            else if (!startCut && endCut)
            {
                webPlaneIntersect &= bottomFlangePlane.Intersect(startPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(startPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, topEndPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(topEndPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, topEndPlane, out bottomFlangeEndCutPoint);
            }
            else if (bothEndsCut)
            {
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, bottomStartPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomStartPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, topEndPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(topEndPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(topStartPlane, bottomStartPlane, out bottomFlangeStartCutPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(bottomEndPlane, topEndPlane, out bottomFlangeEndCutPoint);
            }
            else
            {
                webPlaneIntersect &= bottomFlangePlane.Intersect(startPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(startPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(endPlane, backPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
                webPlaneIntersect &= bottomFlangePlane.Intersect(endPlane, frontPlane, out startPoint);
                bottomFlangeTopPoints.Add(startPoint);
            }
            #endregion BottomFlange Top Points

            // FindLineSegment searches these two arrays for the web segments on each flange plane.
            topFlangePointsBottom = new Point3DArray(topFlangeBottomPoints);
            bottomFlangePointsTop = new Point3DArray(bottomFlangeTopPoints);

            // sideWeb1 and sideWeb2 are four-corner web sections at the start and at the end. They
            // are used only to find the segments for the cut web loops.
            Point3DArray sideWeb1 = new Point3DArray();
            Point3DArray sideWeb2 = new Point3DArray();

            // When the front-side start cut plane differs from startPlane, the start section lies
            // on topStartPlane between the web planes, bounded by startPlane and topFlangePlane.
            // Otherwise it lies on startPlane, bounded by bottomFlangePlane and topFlangePlane.
            if (startFacetCut && !startCutIsStartPlane)
            {
                webPlaneIntersect &= frontWebPlane.Intersect(topStartPlane, startPlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(topStartPlane, startPlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(topStartPlane, topFlangePlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= frontWebPlane.Intersect(topStartPlane, topFlangePlane, out startPoint);
                sideWeb1.Add(startPoint);
            }
            else
            {
                webPlaneIntersect &= frontWebPlane.Intersect(bottomFlangePlane, startPlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(bottomFlangePlane, startPlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(startPlane, topFlangePlane, out startPoint);
                sideWeb1.Add(startPoint);
                webPlaneIntersect &= frontWebPlane.Intersect(startPlane, topFlangePlane, out startPoint);
                sideWeb1.Add(startPoint);
            }

            // The end section follows the same rule, using the back-side end cut plane and
            // endPlane.
            if (endFacetCut && !endCutIsEndPlane)
            {
                webPlaneIntersect &= frontWebPlane.Intersect(bottomEndPlane, endPlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(bottomEndPlane, endPlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(bottomEndPlane, topFlangePlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= frontWebPlane.Intersect(bottomEndPlane, topFlangePlane, out startPoint);
                sideWeb2.Add(startPoint);
            }
            else
            {
                webPlaneIntersect &= frontWebPlane.Intersect(bottomFlangePlane, endPlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(bottomFlangePlane, endPlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= backWebPlane.Intersect(endPlane, topFlangePlane, out startPoint);
                sideWeb2.Add(startPoint);
                webPlaneIntersect &= frontWebPlane.Intersect(endPlane, topFlangePlane, out startPoint);
                sideWeb2.Add(startPoint);
            }

            // Used to get the correct sign for the intersection of a flange with a web
            iFlangeSign = ply.Points.ExtractPoint(1).Point2D().Sign(ply.Points.ExtractPoint(2).Point2D());

            // These two loops are filled only when both web lines give a segment on the top
            // flange's lower loop.
            topWebPoints = new Point3DArray();
            bottomWebPoints = new Point3DArray();

            // Each web plane cut by topFlangePlane gives a line: pd for the front web plane and
            // btPd for the back one.
            frontWebPlane.Intersect(topFlangePlane, out pd);
            backWebPlane.Intersect(topFlangePlane, out btPd);

            // FindLineSegment turns each line into a segment against the lower top flange loop. A
            // null result for either skips the whole web block below.
            tseg1 = FindLineSegment(topFlangePointsBottom, pd);
            bseg1 = FindLineSegment(topFlangePointsBottom, btPd);

            LineEq3D endPd = default(LineEq3D);
            LineEq3D endBtPd = default(LineEq3D);
            LineEq3D startPd = default(LineEq3D);
            LineEq3D startBtPd = default(LineEq3D);
            Point3D facePoint = null;

            // The bottom flange segments are sought only inside this block, so bottomWebPoints
            // also stays empty when the top flange segments are missing.
            if (tseg1 != null && bseg1 != null)
            {
                // A segment is reversed when its Sign between its ends differs from iFlangeSign,
                // so all segments share the Sign of ply's points 1 and 2. After the front segment
                // is taken 0 to 1, the back segment taken 1 to 0 then returns toward the start.
                if (tseg1.Point0().Point2D().Sign(tseg1.Point1().Point2D()) != iFlangeSign)
                {
                    tseg1.SwapEnds();
                }
                if (bseg1.Point0().Point2D().Sign(bseg1.Point1().Point2D()) != iFlangeSign)
                {
                    bseg1.SwapEnds();
                }
                // Loop order is the front segment start to end, an optional end cut corner, the
                // back segment end to start, then an optional start cut corner, closing at
                // tseg1[0].
                topWebPoints.Add(tseg1[0]);
                topWebPoints.Add(tseg1[1]);

                // The end cut corner is inserted only when it lies inside the 2D strip spanned by
                // the two extended segments, that is, between the two web lines.
                if (LinesContainPoint(tseg1, bseg1, topEndCutPoint))
                {
                    topWebPoints.Add(topEndCutPoint);
                }
                topWebPoints.Add(bseg1[1]);
                topWebPoints.Add(bseg1[0]);
                if (LinesContainPoint(tseg1, bseg1, topStartCutPoint))
                {
                    topWebPoints.Add(topStartCutPoint);
                }

                // The same construction on bottomFlangePlane, with the bottom flange's upper loop,
                // gives the bottom web loop.
                frontWebPlane.Intersect(bottomFlangePlane, out pd);
                backWebPlane.Intersect(bottomFlangePlane, out btPd);
                LineSeg3D tseg2 = FindLineSegment(bottomFlangePointsTop, pd);
                LineSeg3D bseg2 = FindLineSegment(bottomFlangePointsTop, btPd);

                if (tseg2.Point0().Point2D().Sign(tseg2.Point1().Point2D()) != iFlangeSign)
                {
                    tseg2.SwapEnds();
                }

                if (bseg2.Point0().Point2D().Sign(bseg2.Point1().Point2D()) != iFlangeSign)
                {
                    bseg2.SwapEnds();
                }

                bottomWebPoints.Add(tseg2[0]);
                bottomWebPoints.Add(tseg2[1]);

                // When the end cut corner lies between the two bottom web lines, the matching
                // corner on bottomFlangePlane is spliced in here.
                if (LinesContainPoint(tseg2, bseg2, bottomEndCutPoint))
                {
                    bottomWebPoints.Add(bottomFlangeEndCutPoint);
                }
                bottomWebPoints.Add(bseg2[1]);
                bottomWebPoints.Add(bseg2[0]);

                if (LinesContainPoint(tseg2, bseg2, bottomStartCutPoint))
                {
                    bottomWebPoints.Add(bottomFlangeStartCutPoint);
                }
            }

            // The six remaining arrays are created empty here, so each out parameter is assigned
            // even when includeWebFacesPoints is false.
            endCutWebPoints = new Point3DArray();
            startCutWebPoints = new Point3DArray();

            frontWebPoints = new Point3DArray();
            backWebPoints = new Point3DArray();

            startWebPoints = new Point3DArray();
            endWebPoints = new Point3DArray();

            if (includeWebFacesPoints)
            {
                LineSeg3D endCutSeg1;
                LineSeg3D endCutSeg2;

                // The end web lines lie on the back-side end cut plane when it differs from
                // endPlane, and on endPlane otherwise.
                if (!endCutIsEndPlane)
                {
                    frontWebPlane.Intersect(bottomEndPlane, out endPd);
                    backWebPlane.Intersect(bottomEndPlane, out endBtPd);
                }
                else
                {
                    frontWebPlane.Intersect(endPlane, out endPd);
                    backWebPlane.Intersect(endPlane, out endBtPd);
                }

                // The segments come from the end section sideWeb2. If either is null,
                // endCutWebPoints stays empty.
                endCutSeg1 = FindLineSegment(sideWeb2, endPd);
                endCutSeg2 = FindLineSegment(sideWeb2, endBtPd);

                if (endCutSeg1 != null && endCutSeg2 != null)
                {
                    if (endCutSeg1.Point0().Point2D().Sign(endCutSeg1.Point1().Point2D()) != iFlangeSign)
                    {
                        endCutSeg1.SwapEnds();
                    }
                    if (endCutSeg2.Point0().Point2D().Sign(endCutSeg2.Point1().Point2D()) != iFlangeSign)
                    {
                        endCutSeg2.SwapEnds();
                    }


                    // Same loop shape as the top web loop. The containment tests reuse the cut
                    // corners found on the top flange plane.
                    endCutWebPoints.Add(endCutSeg1[0]);
                    endCutWebPoints.Add(endCutSeg1[1]);

                    if (LinesContainPoint(endCutSeg1, endCutSeg2, topEndCutPoint))
                    {
                        endCutWebPoints.Add(topEndCutPoint);
                    }
                    endCutWebPoints.Add(endCutSeg2[1]);
                    endCutWebPoints.Add(endCutSeg2[0]);
                    if (LinesContainPoint(endCutSeg1, endCutSeg2, topStartCutPoint))
                    {
                        endCutWebPoints.Add(topStartCutPoint);
                    }

                }
                LineSeg3D startCutSeg1;
                LineSeg3D startCutSeg2;

                // At the start, the lines use the front-side start cut plane unless that plane is
                // the start plane.
                if (!startCutIsStartPlane)
                {
                    frontWebPlane.Intersect(topStartPlane, out startPd);
                    backWebPlane.Intersect(topStartPlane, out startBtPd);
                }
                else
                {
                    frontWebPlane.Intersect(startPlane, out startPd);
                    backWebPlane.Intersect(startPlane, out startBtPd);
                }

                startCutSeg1 = FindLineSegment(sideWeb1, startPd);
                startCutSeg2 = FindLineSegment(sideWeb1, startBtPd);

                if (startCutSeg1 != null && startCutSeg2 != null)
                {
                    if (startCutSeg1.Point0().Point2D().Sign(startCutSeg1.Point1().Point2D()) != iFlangeSign)
                    {
                        startCutSeg1.SwapEnds();
                    }
                    if (startCutSeg2.Point0().Point2D().Sign(startCutSeg2.Point1().Point2D()) != iFlangeSign)
                    {
                        startCutSeg2.SwapEnds();
                    }

                    // Here the first segment is taken end to start and the second start to end,
                    // the reverse of the other web loops, so this loop runs the other way round.
                    startCutWebPoints.Add(startCutSeg1[1]);
                    startCutWebPoints.Add(startCutSeg1[0]);

                    if (LinesContainPoint(startCutSeg1, startCutSeg2, topEndCutPoint))
                    {
                        startCutWebPoints.Add(topEndCutPoint);
                    }
                    startCutWebPoints.Add(startCutSeg2[0]);
                    startCutWebPoints.Add(startCutSeg2[1]);

                    if (LinesContainPoint(startCutSeg1, startCutSeg2, topStartCutPoint))
                    {
                        startCutWebPoints.Add(topStartCutPoint);
                    }
                }

                // Each web face gathers corners from whichever intersections succeed, and the
                // paired conditions pick either the cut plane or the end plane. With every
                // intersection succeeding, a web uncut at both ends gets four corners: bottom
                // start, bottom end, top end, top start. A cut at both ends adds the two
                // cut-to-end corners, for six.
                if (frontWebPlane.Intersect(bottomFlangePlane, startPlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (frontWebPlane.Intersect(bottomFlangePlane, endPlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (!endCutIsEndPlane && frontWebPlane.Intersect(bottomEndPlane, endPlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (endCutIsEndPlane && frontWebPlane.Intersect(endPlane, topFlangePlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (!endCutIsEndPlane && frontWebPlane.Intersect(bottomEndPlane, topFlangePlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (!startCutIsStartPlane && frontWebPlane.Intersect(topStartPlane, topFlangePlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (startCutIsStartPlane && frontWebPlane.Intersect(startPlane, topFlangePlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }
                if (!startCutIsStartPlane && frontWebPlane.Intersect(topStartPlane, startPlane, out facePoint))
                {
                    frontWebPoints.Add(facePoint);
                }

                // The back web face repeats the front web sequence on backWebPlane, in the same
                // corner order.
                if (backWebPlane.Intersect(bottomFlangePlane, startPlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (backWebPlane.Intersect(bottomFlangePlane, endPlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (!endCutIsEndPlane && backWebPlane.Intersect(bottomEndPlane, endPlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (endCutIsEndPlane && backWebPlane.Intersect(endPlane, topFlangePlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (!endCutIsEndPlane && backWebPlane.Intersect(bottomEndPlane, topFlangePlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (!startCutIsStartPlane && backWebPlane.Intersect(topStartPlane, topFlangePlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (startCutIsStartPlane && backWebPlane.Intersect(startPlane, topFlangePlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }
                if (!startCutIsStartPlane && backWebPlane.Intersect(topStartPlane, startPlane, out facePoint))
                {
                    backWebPoints.Add(facePoint);
                }

                // Start face order is front top, back top, back bottom, front bottom. At the top
                // the corner sits on topStartPlane when the start is cut, and on topFlangePlane
                // otherwise.
                if (!startCutIsStartPlane && startPlane.Intersect(frontWebPlane, topStartPlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }
                if (startCutIsStartPlane && startPlane.Intersect(frontWebPlane, topFlangePlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }
                if (!startCutIsStartPlane && startPlane.Intersect(backWebPlane, topStartPlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }
                if (startCutIsStartPlane && startPlane.Intersect(backWebPlane, topFlangePlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }
                if (startPlane.Intersect(backWebPlane, bottomFlangePlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }
                if (startPlane.Intersect(frontWebPlane, bottomFlangePlane, out facePoint))
                {
                    startWebPoints.Add(facePoint);
                }

                // The end face uses the same four-corner order on endPlane. The back-side end cut
                // plane takes the place of topFlangePlane when the end is cut.
                if (!endCutIsEndPlane && endPlane.Intersect(frontWebPlane, bottomEndPlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
                if (endCutIsEndPlane && endPlane.Intersect(frontWebPlane, topFlangePlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
                if (!endCutIsEndPlane && endPlane.Intersect(backWebPlane, bottomEndPlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
                if (endCutIsEndPlane && endPlane.Intersect(backWebPlane, topFlangePlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
                if (endPlane.Intersect(backWebPlane, bottomFlangePlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
                if (endPlane.Intersect(frontWebPlane, bottomFlangePlane, out facePoint))
                {
                    endWebPoints.Add(facePoint);
                }
            }

            // Rotate everything to the global coordinate system
            if (bGlobal)
            {
                // Every array is mapped point by point, including ones left empty, which pass
                // through unchanged.
                RotateTranslatePoints(topFlangeTopPoints, bGlobal);
                RotateTranslatePoints(topFlangeBottomPoints, bGlobal);
                RotateTranslatePoints(bottomFlangeTopPoints, bGlobal);
                RotateTranslatePoints(bottomFlangeBottomPoints, bGlobal);
                RotateTranslatePoints(topWebPoints, bGlobal);
                RotateTranslatePoints(frontWebPoints, bGlobal);
                RotateTranslatePoints(backWebPoints, bGlobal);
                RotateTranslatePoints(startWebPoints, bGlobal);
                RotateTranslatePoints(endWebPoints, bGlobal);
                RotateTranslatePoints(startCutWebPoints, bGlobal);
                RotateTranslatePoints(endCutWebPoints, bGlobal);
                RotateTranslatePoints(bottomWebPoints, bGlobal);
            }
        }


        /// <summary>
        /// Replaces each point of pts in place with the result of RotateTranslatePoint, so callers
        /// holding the array see the transformed points. toGlobal is passed straight through.
        /// </summary>
        private void RotateTranslatePoints(Point3DArray pts, bool toGlobal)
        {
            for (int jj = 0; jj < pts.Count; jj++)
            {
                pts[jj] = RotateTranslatePoint(pts[jj], toGlobal);
            }
        }

        /// <summary>
        /// Tests whether pt lies in the quadrilateral spanned by two segments after both are
        /// lengthened at each end. A null argument gives false.
        /// </summary>
        private bool LinesContainPoint(LineSeg3D seg1, LineSeg3D seg2, Point3D pt)
        {
            if ((object)pt == null || (object)seg1 == null || (object)seg2 == null)
            {
                return false;
            }

            // Extend(30) is applied to a new segment built from seg1 and then to its reverse, so
            // the segment grows at both ends.
            LineSeg3D extSeg1 = new LineSeg3D(seg1).Extend(30);
            LineSeg3D extInv1 = new LineSeg3D(extSeg1[1], extSeg1[0]);
            LineSeg3D extInver1 = extInv1.Extend(30);

            // seg2 is reversed locally when its Sign differs from seg1's, so both run the same way
            // and the corners x1[0], x1[1], x2[1], x2[0] go round the quad. The caller's seg2
            // reference is not reassigned.
            if (seg1[0].Point2D().Sign(seg1[1].Point2D()) != seg2[0].Point2D().Sign(seg2[1].Point2D()))
            {
                seg2 = new LineSeg3D(seg2[1], seg2[0]);
            }

            LineSeg3D extSeg2 = new LineSeg3D(seg2).Extend(30);
            LineSeg3D extInv2 = new LineSeg3D(extSeg2[1], extSeg2[0]);
            LineSeg3D extInver2 = extInv2.Extend(30);


            // x1 and x2 span each segment from its extended start to its extended end.
            LineSeg3D x1 = new LineSeg3D(extInver1[1], extSeg1[1]);
            LineSeg3D x2 = new LineSeg3D(extInver2[1], extSeg2[1]);

            Polygon4 quad = new Polygon4(x1[0].Point2D(), x1[1].Point2D(), x2[1].Point2D(), x2[0].Point2D());

            // The test uses the Point2D projections, so the coordinate that Point2D drops plays no
            // part.
            return quad.IsPointInside(pt.Point2D());
        }
    }
}
