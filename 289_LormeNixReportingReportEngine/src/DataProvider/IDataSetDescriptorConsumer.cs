/*
 * Takes a collection of data set descriptors, with a separate call to clear them.
 */
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IDataSetDescriptorConsumer {
        void SupplyDataSetDescriptors(ICollection<DataSetDescriptor> dataSetDescriptors);
        void ClearDataSetDescriptors();
    }
}
