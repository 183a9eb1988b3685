/*
 * Identifies one record by its table id and record id, with value equality so it can serve as a
 * dictionary or set key.
 */
using System;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    class RecordIdentifier
    {
        private SqlIdentifier _tableId;
        private object _recordId;

        public SqlIdentifier TableId
        {
            get { return _tableId; }
        }

        public object RecordId
        {
            get { return _recordId; }
        }

        public RecordIdentifier(SqlIdentifier tableId, object recordId)
        {
            if (recordId == null)
            {
                throw new ArgumentNullException("recordId");
            }

            _tableId = tableId;
            _recordId = recordId;
        }

        public override string ToString()
        {
            return string.Format("{0} ID={1}", _tableId.Identifer, _recordId);
        }

        /// <summary>
        /// The record id's hash is shifted left 16 bits before the XOR, so equal table and record
        /// hashes do not cancel to zero.
        /// </summary>
        public override int GetHashCode()
        {
            return _tableId.GetHashCode() ^ (_recordId.GetHashCode() << 16);
        }

        public override bool Equals(object obj)
        {
            RecordIdentifier other = obj as RecordIdentifier;
            if (other == null)
            {
                return false;
            }

            // Record ids compare with the boxed object's Equals, so 5 as int and 5 as long are
            // different keys.
            return this._tableId.Equals(other._tableId) && this._recordId.Equals(other._recordId);
        }
    }
}
