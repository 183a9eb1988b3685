using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A container's report gathers its children's rows with Add (WoodWall.GetReportData adds
    /// each reportable child's collection): the child's tables go in after the container's own.
    /// </summary>
    public partial class ReportTableCollection
    {
        public void Add(IEnumerable<IReportTable> tables)
        {
            if (tables != null)
            {
                AddRange(tables);
            }
        }
    }
}
