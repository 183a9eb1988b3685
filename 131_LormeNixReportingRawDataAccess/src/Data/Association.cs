using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.RawDataAccess.Data
{
    /// <summary>
    /// Stores information about the association between an entity and a record or object of a different type.
    /// </summary>
    public class Association
    {
        /// <summary>
        /// Target table and id of the associated record, with its position among the associations.
        /// </summary>
        private SqlIdentifier _childTableId;
        private string _childId;
        private int _sequence;

        // Types

        private class CompareAssociationBySequence : IComparer<Association>
        {
            public int Compare(Association lhs, Association rhs)
            {
                // Orders by Sequence alone; associations with the same sequence compare equal.
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }
        }

        // Public

        public static readonly IComparer<Association> CompareBySequence = new CompareAssociationBySequence();

        // --- Constructor

        /// <summary>
        /// Create a new instance of the Association class.
        /// </summary>
        /// <param name="childTable"></param>
        /// <param name="id"></param>
        /// <param name="sequence"></param>
        public Association(string childTable, string id, int sequence)
        {
            _childTableId = new SqlIdentifier(childTable);
            _childId = id;
            _sequence = sequence;
        }

        // --- Properties

        /// <summary>
        /// Gets the SqlIdentifier of the table that contains the target of the association.
        /// </summary>
        internal SqlIdentifier ChildTableId
        {
            get { return _childTableId; }
        }

        /// <summary>
        /// Gets the name of the table that contains the target of the association.
        /// </summary>
        public string ChildTable
        {
            get { return _childTableId.Identifer; }
        }

        /// <summary>
        /// Gets the id of the target of the association.
        /// </summary>
        public string ChildId
        {
            get { return _childId; }
        }

        /// <summary>
        /// Gets the sequence of the association.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
        }

        // --- Methods

        /// <summary>
        /// Converts the association to its string form.
        /// </summary>
        /// <returns>The string form of the association.</returns>
        public override string ToString()
        {
            return string.Format("Id='{0}' in {1}", _childId, _childTableId.Identifer);
        }
    }
}
