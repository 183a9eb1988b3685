using System.Collections;

namespace Daldaren.ServiceInterfaces
{
    // What part 020's main window asks of a job's portal for a view's context menu (written from
    // its callers; no part declares it).
    public partial interface IJobPortal
    {
        /// <summary>
        /// The types of the managers of the selected items (a context command of one of them is
        /// listed even while it is disabled).
        /// </summary>
        ArrayList SelectedItemManagerTypes { get; }
    }
}
