/*
 * Serves external selection lists, one list by Guid, and a list's string-keyed values under a
 * configuration string.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    public interface IExternalSelectionListProvider {
        List<IExternalSelectionList> GetSelectionLists();
        IExternalSelectionList GetSelectionList (Guid listId);
        Dictionary<string, ExternalSelectionListValue> GetValues (Guid listId, string configurationString);
    }
}
