using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The typed members of the report table collection: its tables in the order they were added.
    /// </summary>
    public partial class ReportTableCollection
    {
        public IReportTable this[int index]
        {
            get { return (IReportTable)List[index]; }
            set { List[index] = value; }
        }

        public int Add(IReportTable table)
        {
            return List.Add(table);
        }

        public void AddRange(IEnumerable<IReportTable> tables)
        {
            foreach (IReportTable table in tables)
            {
                List.Add(table);
            }
        }

        /// <summary>Adds each table of the other collection (none when it is null).</summary>
        public void Add(ReportTableCollection tables)
        {
            if (tables != null)
            {
                AddRange(tables);
            }
        }

        public bool Contains(IReportTable table)
        {
            return List.Contains(table);
        }

        public void Remove(IReportTable table)
        {
            List.Remove(table);
        }

        IEnumerator<IReportTable> IEnumerable<IReportTable>.GetEnumerator()
        {
            return InnerList.Cast<IReportTable>().GetEnumerator();
        }
    }
}
