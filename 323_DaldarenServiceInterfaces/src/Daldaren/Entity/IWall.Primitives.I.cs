namespace Daldaren.Entity
{
    /// <summary>
    /// What a wall's components ask of the wall when they draw their members (part 204's headers
    /// and sheet zones, part 186's elevation report): the members' primitives, made in the wall's
    /// own frame, brought into the view; a plan outline laid in the wall's bottom plate view.
    /// </summary>
    public partial interface IWall
    {
        void TransformMemberPrimitives(Daldaren.Shared.ViewType viewType, Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp);

        Daldaren.Geometry.PolygonN OrientPlanPolygonForBottomPlateView(Daldaren.Geometry.PolygonN polygon);
    }
}
