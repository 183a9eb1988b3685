using System.Collections;

namespace Daldaren.ServiceInterfaces
{
    // What part 020's main window asks of a job's portal before it saves or closes the job, and for
    // a view's context menu (written from its callers; no part declares them).
    public partial interface IJobPortalEx
    {
        /// <summary>
        /// Whether the job may be saved (the main window turns it off for a job it closes, so the
        /// close does not ask to save again).
        /// </summary>
        bool SavingIsAllowed { get; set; }

        /// <summary>
        /// The types of the managers of the selected items (a context command of one of them is
        /// listed even while it is disabled).
        /// </summary>
        ArrayList SelectedItemManagerTypes { get; }
    }
}
