using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using LormeNix.Settings;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The service manager's portal of one program on one job: the program's id, its input mode,
    /// whether the job may be saved or has changes, and the views open on it. Only these members are
    /// written so far.
    /// </summary>
    public class JobPortal
    {
        private readonly List<IViewRouterEx> subscribedViews = new List<IViewRouterEx>();

        public JobPortal(string appID)
        {
            AppID = appID;
        }

        public string AppID { get; }

        public InputMode CurrentInputMode { get; set; } = InputMode.Standard;

        public bool SavingIsAllowed { get; set; } = true;

        public bool HasUnsavedChanges { get; set; }

        public bool HasUnexportedChanges { get; set; }

        /// <summary>The views open on the job, in the order they subscribed.</summary>
        public IList<IViewRouterEx> SubscribedViews => subscribedViews;
    }
}
