/*
 * Supplies custom reporting data for a facility and the Type that describes it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IReportingCustomDataSet 
    {
        Type GetDataType();
        List<IReportingCustomDataDescriptor> GetData(Guid facilityId);

    }
}
