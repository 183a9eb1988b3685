namespace Daldaren.Shared
{
    /// <summary>
    /// The views of a kind taken together, as masks of <see cref="ViewType"/> (an entity lists
    /// the views it does not draw in by them; part 204's sheet zone snap points): every elevation,
    /// every plan, and the printed report (layout sheet) view.
    /// </summary>
    public static class ViewMask
    {
        public const ViewType Elevation = ViewType.Elevation | ViewType.ElevationView | ViewType.RakeElevation | ViewType.RepairElevationView;

        public const ViewType AnyPlan = ViewType.Plan | ViewType.PlanView | ViewType.FramingPlanView;

        public const ViewType Report = ViewType.LayoutSheetView;
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// The views taken together under another name (part 204's stud alignment entity, which draws
    /// in the front view only): all views.
    /// </summary>
    public static class ViewTypeExt
    {
        public const ViewType AllViews = ViewType.AllViews;
    }
}
