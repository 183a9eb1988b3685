using LormeNix.Settings;

// Members of the job contract that the wood wall (part 204) and the auto-frame manager (088) call
// on their job: its draft mode, the input mode it is worked in, and saving a library into it.
namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// Whether the job is worked in draft mode (what is fabricated meanwhile is marked draft).
        /// </summary>
        bool InDraftMode { get; }

        /// <summary>
        /// The input mode the job is worked in (stacking, plate editing, ...).
        /// </summary>
        InputMode CurrentInputMode { get; }

        /// <summary>
        /// Saves the library (a collection of settings, e.g. junction templates) into the job's
        /// libraries.
        /// </summary>
        void SaveToLibrary(LormeNix.DisplayProperties.DisplayPropertiesBase library);
    }
}
