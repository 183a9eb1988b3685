using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Integration.Nimbus
{
    /// <summary>
    /// View that can route to other views and open the details of a sales item.
    /// </summary>
    public interface INimbusBrowserView : IView
    {
        IViewRouter ViewRouter { get; }

        void NavigateToProjectDetails(long salesItemId);
    }
}
