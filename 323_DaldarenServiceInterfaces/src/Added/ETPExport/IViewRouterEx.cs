using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A program view as its exporters and commands see it: what it shows (its visibility checker).
    /// </summary>
    public interface IViewRouterEx : IViewRouter
    {
        VisibilityChecker ViewVisibilityChecker { get; }
    }
}
