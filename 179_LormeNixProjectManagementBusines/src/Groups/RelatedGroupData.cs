/*
 * Carries the order transaction and structure identifiers related to a group as a plain mutable
 * holder. Every value comes from the constructor or the setters, with no validation or change
 * notification.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// There is no parameterless constructor, so all five values must be supplied when it is
    /// created.
    /// </summary>
    public class RelatedGroupData
    {

        /// <summary>
        /// Each argument is stored unchanged; null strings are kept as null.
        /// </summary>
        public RelatedGroupData(string orderTransactionReference, string orderTransactionName, string structureReference, string structureName, Guid structureGroupId)
        {
            _orderTransactionReference = orderTransactionReference;
            _orderTransactionName = orderTransactionName;
            _structureReference = structureReference;
            _structureName = structureName;
            _structureGroupId = structureGroupId;
        }

        #region Private Properties
        private string _orderTransactionReference;
        private string _orderTransactionName;
        private string _structureReference;
        private string _structureName;
        /// <summary>
        /// Guid of the related structure group, stored as given.
        /// </summary>
        private Guid _structureGroupId;
        #endregion Private Properties

        #region Public Properties

        public string OrderTransactionReference
        {
            get { return _orderTransactionReference; }
            set { _orderTransactionReference = value; }
        }

        public string OrderTransactionName
        {
            get { return _orderTransactionName; }
            set { _orderTransactionName = value; }
        }

        public string StructureReference
        {
            get { return _structureReference; }
            set { _structureReference = value; }
        }

        public string StructureName
        {
            get { return _structureName; }
            set { _structureName = value; }
        }

        public Guid StructureGroupId
        {
            get { return _structureGroupId; }
            set { _structureGroupId = value; }
        }
        #endregion Public Properties
    }
}
