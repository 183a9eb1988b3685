using Daldaren.Shared;

namespace Daldaren.Interfaces
{
    // What part 020's ribbon asks of the active view's router to show its commands and tab pages
    // (written from its callers; no part declares them).
    public partial interface IViewRouter
    {
        /// <summary>
        /// Whether the router's job supports one of the job modes (a ribbon command shows only
        /// then).
        /// </summary>
        bool DoesJobSupportJobMode(JobModeFlags jobModes);

        /// <summary>
        /// The kind of the entity the view shows (a tab page for one kind shows only in its
        /// views); NotSet when it is of no kind a page names.
        /// </summary>
        ViewTypeEntity GetViewTypeEntity(object entity);
    }
}
