using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>
        /// Brings primitives drawn in the wall's own frame into the view: in the plan and the 3D
        /// views the wall's plan transformer places x (along the wall) and y (across it, from its
        /// primary face) in the plan, heights staying; in the elevation views a wall whose
        /// elevation starts at its right end is mirrored along its length; other views take them
        /// as drawn.
        /// </summary>
        public virtual void TransformMemberPrimitives(ViewType viewType, GroupPrimitive gp)
        {
            if (gp == null)
            {
                return;
            }
            if ((viewType & (ViewType.Plan | ViewType.All3DViews | ViewType.Model3DView)) != 0)
            {
                if (PlanViewTransformer != null)
                {
                    gp.GeometricTransform(PlanViewTransformer);
                }
            }
            else if ((viewType & (ViewType.Elevation | ViewType.ElevationView | ViewType.RakeElevation)) != 0 && StartsAtRightEnd)
            {
                Transform mirror = new Transform();
                mirror.Mirror(new LineEq(new FPoint(Length / 2f, 0f), new FPoint(Length / 2f, 1f)));
                gp.GeometricTransform(mirror);
            }
        }

        /// <summary>A plan outline laid in the wall's bottom plate view (each kind of wall lays its own).</summary>
        public abstract PolygonN OrientPlanPolygonForBottomPlateView(PolygonN polygon);
    }
}
