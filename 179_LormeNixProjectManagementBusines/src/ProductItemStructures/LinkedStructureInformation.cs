/*
 * Immutable description of a linked structure together with its order transaction and project,
 * built in one constructor call. Names and references are available on their own and as combined
 * display strings. The project and the transaction are also exposed as key tuples of database id,
 * guid and a fixed type label. Every field is readonly, so nothing changes after construction.
 */
using System;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public class LinkedStructureInformation
    {
        /// <summary>
        /// Only stored and reported; nothing in this class branches on it.
        /// </summary>
        private readonly bool _isParent;
        private readonly long _structureDbId;
        private readonly string _structureName;
        private readonly string _structureReference;
        private readonly string _orderTransactionName;
        private readonly string _orderTransactionReference;
        private readonly string _projectName;
        private readonly string _projectReference;
        private readonly Tuple<long, Guid, string> _transactionKey;
        private readonly Tuple<long, Guid, string> _projectKey;

        public LinkedStructureInformation(
            bool isParent,
            long structureDbId,
            string structureName,
            string structureReference, 
            string orderTransactionName,
            string orderTransactionReference,
            string projectName,
            string projectReference,
            Guid projectId,
            long projectDbId,
            Guid orderTransactionId,
            long orderTransactionDbId)
        {
            _isParent = isParent;
            _structureDbId = structureDbId;
            _structureName = structureName;
            _structureReference = structureReference;
            _orderTransactionName = orderTransactionName;
            _orderTransactionReference = orderTransactionReference;
            _projectName = projectName;
            _projectReference = projectReference;
            // The tuple order is database id, then guid, then label; the fixed labels tell a
            // project key from a transaction key.
            _projectKey = new Tuple<long, Guid, string>(projectDbId, projectId, "Project");
            _transactionKey = new Tuple<long, Guid, string>(orderTransactionDbId, orderTransactionId, "OrderTransaction");
        }

        public bool IsParent
        {
            get { return _isParent; }
        }

        public Tuple<long, Guid, string> ProjectKey
        {
            get { return _projectKey; }
        }

        public Tuple<long, Guid, string> TransactionKey
        {
            get { return _transactionKey; }
        }

        /// <summary>
        /// Falls back to the reference alone when the name is null or empty. For example, reference
        /// S-10 with name Roof gives "S-10 - Roof", and with an empty name gives "S-10". A null
        /// reference with a name gives " - Roof", because concatenation treats null as empty.
        /// </summary>
        public string StructureReferenceAndName
        {
            get
            {
                if (String.IsNullOrEmpty(_structureName))
                {
                    return _structureReference;
                }
                else
                {
                    return _structureReference + " - " + _structureName;
                }
            }
        }

        public long StructureDbId
        {
            get { return _structureDbId; }
        }

        public string StructureName
        {
            get { return _structureName; }
        }

        public string StructureReference
        {
            get { return _structureReference; }
        }

        /// <summary>
        /// Uses the same reference-then-name rule as StructureReferenceAndName.
        /// </summary>
        public string OrderTransactionReferenceAndName
        {
            get
            {
                if (String.IsNullOrEmpty(_orderTransactionName))
                {
                    return _orderTransactionReference;
                }
                else
                {
                    return _orderTransactionReference + " - " + _orderTransactionName;
                }
            }
        }

        public string OrderTransactionName
        {
            get { return _orderTransactionName; }
        }

        public string OrderTransactionReference
        {
            get { return _orderTransactionReference; }
        }

        /// <summary>
        /// Uses the same reference-then-name rule, applied to the project.
        /// </summary>
        public string ProjectReferenceAndName
        {
            get
            {
                if (String.IsNullOrEmpty(_projectName))
                {
                    return _projectReference;
                }
                else
                {
                    return _projectReference + " - " + _projectName;
                }
            }
        }

        public string ProjectName
        {
            get { return _projectName; }
        }

        public string ProjectReference
        {
            get { return _projectReference; }
        }
    }
}
