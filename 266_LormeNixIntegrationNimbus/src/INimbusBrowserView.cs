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

        /// <summary>
        /// Shows the step's message in the view's program (part 092's browser panel has no dialog of its own).
        /// </summary>
        void ShowUserMessage(Daldaren.Shared.CommandStep step);
    }
}
