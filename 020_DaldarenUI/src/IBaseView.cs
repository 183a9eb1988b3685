using Daldaren.Shared;

// What a document view of the main frame gives its commands and the frame (written from BaseView's
// "IBaseView Members"; no part declares it).
namespace Daldaren.UI
{
    public interface IBaseView
    {
        /// <summary>
        /// Shows the step's message in the frame's message area.
        /// </summary>
        void ShowUserMessage(CommandStep step);

        /// <summary>
        /// Marks the view as out of date (a view that cannot is closed).
        /// </summary>
        void MarkAsStale();
    }
}
