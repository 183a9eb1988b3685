namespace Daldaren.Interfaces
{
    /// <summary>
    /// What routes a job's views (a browser view's parent, part 266's INimbusBrowserView); the
    /// program's view routers add to it (IViewRouterEx).
    /// </summary>
    public partial interface IViewRouter
    {
    }
}
