using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.Helper
{
    /// <summary>What an open window starts with: the kind of item to pick and the categories selected.</summary>
    public class OpenWindowSettings : IOpenWindowSettings
    {
        public OpenWindowSettings(ReportingItemType reportingTypeSelection, IList<Guid> selectedCategoryIds)
        {
            ReportingTypeSelection = reportingTypeSelection;
            SelectedCategoryIds = selectedCategoryIds ?? new List<Guid>();
        }

        public ReportingItemType ReportingTypeSelection { get; }

        public IList<Guid> SelectedCategoryIds { get; }
    }
}
