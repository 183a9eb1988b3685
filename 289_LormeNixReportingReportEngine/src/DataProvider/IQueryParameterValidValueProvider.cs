/*
 * Returns the valid string values for a query parameter given by name.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    public interface IQueryParameterValidValueProvider {
        List<String> ProvideValidValues(string queryParameterName);
    }
}
