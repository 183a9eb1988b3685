using LormeNix.DisplayProperties;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// What presents a job's model to a view that is not a drawing (the search-and-view, bill of
    /// materials and thumbnail views' presenters): a view hands its presenter to its router, which
    /// gives the presenter itself and has it read the model again, drop what it holds, or follow
    /// changed display properties.
    /// </summary>
    public interface IViewPresenter
    {
        /// <summary>The router of the job presented.</summary>
        IViewRouter ViewRouter { get; set; }

        /// <summary>Reads the model's changes since the last update.</summary>
        void Update();

        /// <summary>Drops everything held; the next update reads the whole model.</summary>
        void Flush();

        /// <summary>Display properties the presentation depends on have changed.</summary>
        void DisplayPropertiesUpdated(IDisplayProperties updatedProperties);
    }

    public partial interface IViewRouter
    {
        /// <summary>
        /// The presenter of the view routed (null for a drawing view); setting it gives the
        /// presenter this router.
        /// </summary>
        IViewPresenter ViewPresenter { get; set; }
    }
}
