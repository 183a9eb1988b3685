/*
 * Wraps one WorkAssignmentNotification for display, adding a plain-text view of its assignment's
 * rich-text detail and four related-object fields. The wrapped notification is fixed at
 * construction. The related fields are written later through setters that pass each value and its
 * property name to the base class's Set.
 */
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using System;

namespace LormeNix.Dashboard.UI.Dialogs
{
    public sealed class WorkAssignmentNotificationWrapper : NotificationWrapper
    {
        #region Private Fields

        /// <summary>
        /// Readonly and never replaced, so every derived property reflects the notification given
        /// to the constructor.
        /// </summary>
        private readonly WorkAssignmentNotification _workAssignmentNotification;

        // related
        private Guid? _associatedObjectId;
        private string _associatedObjectReference;
        private string _associatedOTReference;
        private string _associatedStructureJobNumber;

        #endregion

        #region Constructors

        /// <summary>
        /// The argument is stored as given, with no null check; a null surfaces only when
        /// WorkAssignmentDetailPlainText is read.
        /// </summary>
        public WorkAssignmentNotificationWrapper(WorkAssignmentNotification workAssignmentNotification)
        {
            _workAssignmentNotification = workAssignmentNotification;
        }

        #endregion

        #region Properties

        public WorkAssignmentNotification WorkAssignmentNotification
        {
            get
            {
                return _workAssignmentNotification;
            }
        }

        public string WorkAssignmentDetailPlainText
        {
            get
            {
                // Parsed again on every read rather than cached, so it follows the current Detail.
                // It needs both the notification and its WorkAssignment to be non-null.
                return FlowDocumentXmlHandler.ParsePlainTextFromRichText(_workAssignmentNotification.WorkAssignment.Detail);
            }
        }

        #region Related Objects

        /// <summary>
        /// Nullable, so it stays null until a setter supplies an id.
        /// </summary>
        public Guid? AssociatedObjectId
        {
            get
            {
                return _associatedObjectId;
            }
            set
            {
                Set(ref _associatedObjectId, value, "AssociatedObjectId");
            }
        }
        
        public string AssociatedObjectReference
        {
            get
            {
                return _associatedObjectReference;
            }
            set
            {
                Set(ref _associatedObjectReference, value, "AssociatedObjectReference");
            }
        }

        public string AssociatedOTReference
        {
            get
            {
                return _associatedOTReference;
            }
            set
            {
                Set(ref _associatedOTReference, value, "AssociatedOTReference");
            }
        }

        public string AssociatedStructureJobNumber
        {
            get
            {
                return _associatedStructureJobNumber;
            }
            set
            {
                Set(ref _associatedStructureJobNumber, value, "AssociatedStructureJobNumber");
            }
        }

        #endregion

        #endregion
    }
}
