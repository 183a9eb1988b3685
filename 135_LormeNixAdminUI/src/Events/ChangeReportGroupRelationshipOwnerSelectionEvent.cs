/*
 * Defines a Prism pub-sub event and its payload, which pairs an owner Guid with a
 * ReportGroupRelationshipType. Both values are given to the constructor.
 */
using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using Prism.Events;

namespace LormeNix.Admin.UI.Events
{
    /// <summary>
    /// Adds nothing to PubSubEvent beyond fixing the payload type that publishers and subscribers
    /// exchange through the event aggregator.
    /// </summary>
    public sealed class ChangeReportGroupRelationshipOwnerSelectionEvent : PubSubEvent<ChangeReportGroupRelationshipOwnerSelectionEventArgs>
    {
    }

    public class ChangeReportGroupRelationshipOwnerSelectionEventArgs : EventArgs
    {
        private Guid _ownerId;

        private ReportGroupRelationshipType _relationshipType;

        public ChangeReportGroupRelationshipOwnerSelectionEventArgs(Guid ownerId,
                                                                    ReportGroupRelationshipType relationshipType)
        {
            _ownerId = ownerId;
            _relationshipType = relationshipType;
        }

        #region Public Properties

        /// <summary>
        /// Both properties have public setters, so the payload can still be changed after it has
        /// been constructed.
        /// </summary>
        public Guid OwnerId
        {
            get
            {
                return _ownerId;
            }

            set
            {
                this._ownerId = value;
            }
        }

        public ReportGroupRelationshipType RelationshipType
        {
            get
            {
                return _relationshipType;
            }

            set
            {
                this._relationshipType = value;
            }
        }

        #endregion Public Properties

    } // class ChangeReportGroupRelationshipOwnerSelectionEventArgs
} // namespace LormeNix.Admin.UI.Events
