/*
 * Holds the reporting data for one group, identified by a long id passed to the base class and
 * also by a separate GuidId. Reference, description and the note wrapped in NoteData are fixed at
 * construction. Tracking point fields, order within the parent, group type and GuidId stay
 * settable. InvoiceGroupData builds on this class.
 */
using System;
using System.Collections.Generic;

using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
    public class GroupData : IntData, ITrackingPointFields
    {
        #region Properties

        public String Reference
        {
            get { return _reference; }
        }

        public String Description
        {
            get { return _description; }
        }

        public Dictionary<String, Object> TrackingPointFields
        {
            get { return _trackingPointFields; }
            set { _trackingPointFields = value; }
        }

        public NoteData Note
        {
            get { return _note; }
        }

        /// <summary>
        /// Position of this group under its parent as given by the caller; no range or uniqueness
        /// is enforced here.
        /// </summary>
        public int ItemOrderInParent
        {
            get { return _itemOrderInParent; }
            set { _itemOrderInParent = value; }
        }

        public CommonBusinessObjectType GroupType
        {
            get { return _groupType; }
            set { _groupType = value; }
        }

        public Guid GuidId
        {
            get { return _guidId; }
            set { _guidId = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Tracking point fields start as an empty dictionary, and the note is wrapped in a new
        /// NoteData built from formattedNote.
        /// </summary>
        public GroupData(long groupId, String reference, String description, String formattedNote, int itemOrderInParent, CommonBusinessObjectType groupType, Guid guidId)
            : base(groupId)
        {
            _reference = reference;
            _description = description;
            _trackingPointFields = new Dictionary<string, object>();
            _note = new NoteData(formattedNote);
            _itemOrderInParent = itemOrderInParent;
            _groupType = groupType;
            _guidId = guidId;
        }

        #endregion

        #region Private Fields

        private String _reference;
        private String _description;
        private Dictionary<String, Object> _trackingPointFields;
        private NoteData _note;
        private int _itemOrderInParent;
        private CommonBusinessObjectType _groupType;
        private Guid _guidId;

        #endregion
    }
}
