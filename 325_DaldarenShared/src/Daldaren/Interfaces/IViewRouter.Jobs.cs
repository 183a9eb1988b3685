using System;
using Daldaren.Shared;
using Daldaren.Shared.Printing;

// What part 020's main window, tabs and views ask of a view's router about its job: the job's
// file and name, whether two routers show the same job, subscribing views, the commands and
// visibility it keeps (written from part 020's callers; no part declares these members).
namespace Daldaren.Interfaces
{
    public partial interface IViewRouter
    {
        /// <summary>
        /// The full path of the job's file, and the job's name.
        /// </summary>
        string FullName { get; }

        string Name { get; }

        /// <summary>
        /// The job's id.
        /// </summary>
        Guid JobId { get; }

        /// <summary>
        /// The help topic of what is selected in the job.
        /// </summary>
        string SelectedHelpTopicName { get; }

        /// <summary>
        /// Whether the other router routes a view of the same job.
        /// </summary>
        bool HasSameUnderlyingJob(IViewRouter other);

        /// <summary>
        /// Whether the other router is this one's parent or sub-router (a view within the other's).
        /// </summary>
        bool IsRelatedViewRouter(IViewRouter other);

        /// <summary>
        /// Whether the other router's job is of the same kind (style) of job.
        /// </summary>
        bool HasSameJobStyle(IViewRouter other);

        /// <summary>
        /// Takes the subscriber's view off the router.
        /// </summary>
        void Unsubscribe(object subscriber);

        /// <summary>
        /// The view is no longer the active one.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Whether the command running in the job may be aborted now.
        /// </summary>
        bool CommandCanBeAborted();

        /// <summary>
        /// Takes the other router's visibility (switches and entities shown).
        /// </summary>
        void CopyVisibilityFrom(IViewRouter other);

        /// <summary>
        /// Makes the commands of the job's schemes (the scheme menus).
        /// </summary>
        void CreateAllSchemedCommands();

        /// <summary>
        /// Whether the entity is shown in the job's views.
        /// </summary>
        bool GetEntityVisibility(Guid entityID);

        /// <summary>
        /// Saves the view type's switches in the job under the filter's name.
        /// </summary>
        void SaveJobVisibilitySwitches(ViewType viewType, SwitchInfoCollection switches, string filterName);

        /// <summary>
        /// The job's layout sheets as they are printed.
        /// </summary>
        LayoutSheetPrimitiveCollection GetPrintingBuffer();
    }
}
