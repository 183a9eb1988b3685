using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Contains the activities passed to the background worker
    /// </summary>
    public class BulkSchedulingProcessArgs
    {
        #region Fields

        /// <summary>
        /// Owner type, progress dialog and the error dictionary instance are fixed for the life of
        /// the arguments object; only the flag below changes.
        /// </summary>
        private readonly BusinessObjectType _ownerType;
        private readonly IProgressDialogWindowViewModel _progressDialogWindow = null;
        /// <summary>
        /// Created empty and exposed by reference, so the processing code fills this same instance.
        /// Keys are compared by ScheduledEntityDetails equality.
        /// </summary>
        private readonly Dictionary<ScheduledEntityDetails, List<BrokenRule>> _errors = new Dictionary<ScheduledEntityDetails, List<BrokenRule>>();
        /// <summary>
        /// Stays false until the processing code sets it, so a run that handles nothing reports
        /// false.
        /// </summary>
        private bool _hasProcessedItems = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the business type of entity owner.
        /// </summary>
        public BusinessObjectType OwnerType => _ownerType;

        /// <summary>
        /// Gets the progress dialog where process is displayed and allow user to cancel
        /// </summary>
        public IProgressDialogWindowViewModel ProgressDialogWindow => _progressDialogWindow;

        /// <summary>
        /// Gets the dictionary of errors for the failed scheduled entities
        /// </summary>
        public Dictionary<ScheduledEntityDetails, List<BrokenRule>> Errors => _errors;

        /// <summary>
        /// Gets or sets whether the process has processed any items
        /// </summary>
        public bool HasProcessedItems { get => _hasProcessedItems; set => _hasProcessedItems = value; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes argument with scheduled item entity information to be processed
        /// </summary>
        /// <param name="ownerType">Owner type of the scheduled entities to process</param>
        /// <param name="progressDialogWindow">Window to track progress</param>
        public BulkSchedulingProcessArgs(BusinessObjectType ownerType, IProgressDialogWindowViewModel progressDialogWindow)
        {
            _ownerType = ownerType;
            // Stored without a null check, so callers that read ProgressDialogWindow must cope
            // with whatever was passed.
            _progressDialogWindow = progressDialogWindow;
        }

        #endregion
    }
}
