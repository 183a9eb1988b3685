/*
 * Minimal base that keeps a long database id given at construction and exposes it read-only as Id.
 */
using LormeNix.Reporting;

namespace LormeNix.Management.Reporting.Entities
{
    public class IntData
    {
        private long _databaseId;
        public IntData(long databaseId)
        {
            _databaseId = databaseId;
        }

        public long Id{
            get { return _databaseId; }
        }
    }
}
