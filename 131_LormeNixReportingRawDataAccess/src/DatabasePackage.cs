using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Data;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess
{
    /// <summary>
    /// The content of one reporting package: its header and the records it carries, the top-level
    /// ones in package order and all of them, children included, grouped by table.
    /// </summary>
    public class DatabasePackage
    {
        private readonly PackageHeader _header;
        private readonly List<PackageItem> _topLevelItems = new List<PackageItem>();

        public DatabasePackage(PackageHeader header)
        {
            _header = header;
        }

        public PackageHeader Header
        {
            get { return _header; }
        }

        public IList<PackageItem> TopLevelItems
        {
            get { return _topLevelItems; }
        }

        /// <summary>
        /// Every item of the package, children of entities included, by the table it belongs to.
        /// </summary>
        internal MultiMap<SqlIdentifier, PackageItem> ItemsByType
        {
            get
            {
                var itemsByType = new MultiMap<SqlIdentifier, PackageItem>();
                var pending = new Stack<PackageItem>(_topLevelItems);
                while (pending.Count > 0)
                {
                    PackageItem item = pending.Pop();
                    itemsByType.Add(item.Schema.Id, item);
                    if (item is PackageEntity entity)
                    {
                        foreach (PackageItem child in entity.Children)
                        {
                            pending.Push(child);
                        }
                    }
                }
                return itemsByType;
            }
        }

        public void AddTopLevelItem(PackageItem item)
        {
            _topLevelItems.Add(item);
        }
    }
}
