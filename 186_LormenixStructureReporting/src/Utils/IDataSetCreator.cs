/*
 * Describes a reporting data set source. GetDataSetItems returns its field list, and the
 * properties expose its name, the table and row interface types, the query parameters, string IDs
 * for the display name, description and category, and flags for licensing and visibility.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Utils
{
    public interface IDataSetCreator
    {
        List<DataSetField> GetDataSetItems();
        string DataSetName { get; }
        List<Type> TableInterfaces { get; }
        List<Type> RowInterfaces { get; }
        List<QueryParameterField> QueryParameters { get; }
        OfsDataProvider.ReportingStrings.ReportStrings.ID DisplayName { get; }
        OfsDataProvider.ReportingStrings.ReportStrings.ID Description { get; }
        OfsDataProvider.ReportingStrings.ReportStrings.ID Category { get; }
        bool ValidLicensing { get; }
        bool IsVisible { get; }
    }
}
