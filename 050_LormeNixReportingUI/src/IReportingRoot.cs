using System.Windows;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.UI
{
    /// <summary>
    /// API provided to viewer framework from reporting application root to examine it's
    /// users (read: application host user interface) preferences and capabilities.
    /// </summary>
    public interface IReportingRoot : LormeNix.Reporting.ViewModel.IReportingRootBase
    {
        /// <summary>
        /// Property identifying host is authorised to edit reports.
        /// </summary>
        bool CanEditReports { get; }

        /// <summary>
        /// Property identifying that the viewer is open.
        /// </summary>
        bool IsViewerOpen { get; }

        /// <summary>
        /// Call to allow host to take ownership of a window owned by the framework
        /// </summary>
        /// <param name="windowToOwn">the window to own</param>
        void TakeWindowOwnership(Window windowToOwn);

        /// <summary>
        /// Call to cause host to start up the viewer
        /// </summary>
        /// <param name="overriddenDeliveryDef">delivery def as used by a program initiator</param>
        /// <param name="commandLineArgs">optional start up data</param>
        void StartViewer(DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs);

        /// <summary>
        /// Call to cause host to start up the viewer. Accepts a callback which will be called
        /// if the processing request has been accepted and is in progress.
        /// </summary>
        /// <param name="processingFeedback">a callback which will be called if the processing request has been accepted and is in progress.</param>
        /// <param name="overriddenDeliveryDef">delivery def as used by a program initiator</param>
        /// <param name="commandLineArgs">optional start up data</param>
        void StartViewerWithFeedback(System.Action<string, bool> processingFeedback, DeliveryDefinition overriddenDeliveryDef, params string[] commandLineArgs);

        /// <summary>
        /// Call to cause host to start up the composer
        /// </summary>
        /// <param name="commandLineArgs">optional start up data</param>
        void StartComposer(params string[] commandLineArgs);

        /// <summary>
        /// Call to cause host to start up the designer
        /// </summary>
        /// <param name="commandLineArgs">optional start up data</param>
        void StartDesigner(params string[] commandLineArgs);

        /// <summary>
        /// Call to cause host to update the output task galleries.
        /// </summary>
        void UpdateTaskGalleries();
    }
}
