/*
 * An external selection list identified by Guid, with display name and ExternalListValueType.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IExternalSelectionList {
        Guid Id { get; }
        string DisplayName { get; }
        ExternalListValueType ValueType { get; }
    }
}
