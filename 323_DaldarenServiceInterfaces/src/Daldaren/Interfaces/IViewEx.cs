using Daldaren.Shared;

// A view that can be navigated: its navigator and navigation information (written from part 020's
// drawing view; no part declares it).
namespace Daldaren.Interfaces
{
    public interface IViewEx : Daldaren.ServiceInterfaces.IView
    {
        /// <summary>
        /// Moves the view's bookmark to given world bounds.
        /// </summary>
        IViewNavigator Navigator { get; }

        /// <summary>
        /// The view's world bounds on its client area.
        /// </summary>
        ViewNavigationInfo GetViewInformation();
    }
}
