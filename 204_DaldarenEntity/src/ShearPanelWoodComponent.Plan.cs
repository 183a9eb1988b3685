using Daldaren.Geometry;

namespace Daldaren.Entity
{
    public partial interface IShearPanelWoodComponent
    {
        /// <summary>
        /// The panel's footprint in its wall's own plan frame (x along the wall from its start, y
        /// across it); the wall moves it into the plan when it lists its components' shapes. The
        /// panel's plan polygon (<see cref="ShearPanelComponent.PlanPolygon"/>) is the same
        /// footprint in the plan.
        /// </summary>
        new Polygon4 PlanPolygon { get; }
    }

    internal partial class ShearPanelWoodComponent
    {
        Polygon4 IShearPanelWoodComponent.PlanPolygon
        {
            get
            {
                FPoint[] points = PlanPolygon.Points;
                PlanViewTransformer pvt = ParentWall.PlanViewTransformer;
                return new Polygon4(pvt.Reverse(points[0]), pvt.Reverse(points[1]), pvt.Reverse(points[2]), pvt.Reverse(points[3]));
            }
        }
    }
}
