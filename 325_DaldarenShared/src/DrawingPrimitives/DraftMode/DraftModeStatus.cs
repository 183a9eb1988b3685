using System;

// The draft mode notices of a job to its views: whether draft mode may be used, and the steps of
// going into it and back to solid mode (written from part 020's observers; no part declares them).
namespace Daldaren.ServiceInterfaces.DraftMode
{
    public enum DraftModeStatus
    {
        /// <summary>Draft mode may be used for the job.</summary>
        Allowed,
        /// <summary>Draft mode may not be used for the job.</summary>
        NotAllowed,
        EnteringDraftMode,
        EnteredDraftMode,
        EnteringSolidMode,
        EnteredSolidMode
    }

    /// <summary>
    /// A change of the job's draft mode.
    /// </summary>
    public class DraftModeStatusChangeArgs : EventArgs
    {
        public DraftModeStatusChangeArgs(DraftModeStatus status)
        {
            Status = status;
        }

        public DraftModeStatus Status { get; private set; }
    }

    /// <summary>
    /// A view told of the job's draft mode changes.
    /// </summary>
    public interface IDraftModeStatusChangeObserver
    {
        void OnDraftModeStatusChange(DraftModeStatusChangeArgs args);
    }
}
