using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// Defines the set of information used to display an Output Task in the WinFormsUI.
    /// </summary>
    public class TaskUIDescriptor : BaseUIDescriptor
    {
        /// <summary>
        /// The Action to take for this Task.
        /// </summary>
        public OutputTaskAction TaskAction { get { return _taskAction; } }

        /// <summary>
        /// ID for the image assigned to this Task.
        /// </summary>
        public Guid TaskImageId { get { return _taskImageId; } }

        /// <summary>
        /// Descriptor for either an Output Scheme or a Report.
        /// </summary>
        public ItemUIDescriptor WrappedItem { get { return _wrappedItemDescriptor; } }

        /// <summary>
        /// A key that identifies the primary Data Provider for the wrapped item.
        /// </summary>
        public string PrimaryDataProviderKey { get { return _wrappedItemDescriptor.PrimaryDataProviderKey; } }

        /// <summary>
        /// Other Data Providers that are used by the wrapped item.
        /// </summary>
        public IList<string> OtherDataProviderKeys { get { return _wrappedItemDescriptor.OtherDataProviderKeys; } }

        /// <summary>
        /// A collected of Context Types that the wrapped item will accept when generating output.
        /// </summary>
        public IList<DataContextType> AllowedContextTypes { get { return _wrappedItemDescriptor.AllowedContextTypes; } }

        /// <summary>
        /// The Data Context Type when used as the Primary Data Context.
        /// </summary>
        public DataContextType DefaultPrimaryContextType { get { return _wrappedItemDescriptor.DefaultPrimaryContextType; } }

        /// <summary>
        /// The Data Context Type when used as the Secondary Data Context.
        /// </summary>
        public DataContextType SecondaryContextType { get { return _wrappedItemDescriptor.SecondaryContextType; } }

        /// <summary>
        /// A task wraps a Scheme or a Report. If it has neither, WrappedItem stays null and every
        /// data-provider and context property below throws when read.
        /// </summary>
        internal TaskUIDescriptor( OutputTask task ) :
            base( task.Id, task.UiName, task.UiDescription, task.SharedImage?.ThumbnailBytes, task.GetType() )
        {
            _taskAction = task.Action;
            // Guid.Empty means the task has no image, and the gallery image then skips the
            // task-image layer.
            _taskImageId = task.SharedImage?.Id ?? Guid.Empty;

            // A Scheme takes priority when a task references both.
            if (task.OutputScheme is not null)
            {
                _wrappedItemDescriptor = new ItemUIDescriptor(task.OutputScheme);
            }
            else if (task.ReportDefinition is not null)
            {
                _wrappedItemDescriptor = new ItemUIDescriptor(task.ReportDefinition);
            }
        }

        private ItemUIDescriptor _wrappedItemDescriptor;
        private OutputTaskAction _taskAction;
        private Guid _taskImageId;
    }
}
