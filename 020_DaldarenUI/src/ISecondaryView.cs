using Daldaren.Interfaces;
using Daldaren.Shared;

// A view that shows the job beside the main tab views (the job tree, thumbnails, search and view):
// what it follows of the active tab (written from its implementers and callers in part 020; no part
// declares it).
namespace Daldaren.UI
{
    public interface ISecondaryView
    {
        /// <summary>
        /// The router of the main window's active tab view (null when none).
        /// </summary>
        IViewRouter ActiveTabViewRouter { get; }

        /// <summary>
        /// The kind of the active tab view (the view's own kind when there is no active tab).
        /// </summary>
        ViewType ActiveTabViewType { get; }

        /// <summary>
        /// The kind of the secondary view itself.
        /// </summary>
        ViewType ActualViewType { get; }
    }
}
