namespace Daldaren.Geometry
{
    /// <summary>
    /// The transformation of a plan view (stacking bundles, floor panels' outputs): a Transform
    /// under that name.
    /// </summary>
    public partial class PlanViewTransformer : Transform
    {
    }
}
