using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The composer's filter that keeps a block to the first page: of the items it is given, only
    /// the first passes. A composed report writes it as the condition on the page index.
    /// </summary>
    public sealed class FirstPageDataFilter : DataFilter
    {
        private static readonly Guid _filterId = new Guid("{6F0D8A52-3C1B-4E7A-9B0E-2D5C4A1F7E31}");

        private static readonly FirstPageDataFilter _instance = new FirstPageDataFilter(true);

        private DataContextPart _firstItem;

        public static FirstPageDataFilter Instance => _instance;

        private FirstPageDataFilter()
        {
        }

        private FirstPageDataFilter(bool shared)
            : base(_filterId, ReportingResourceHelper.GetResourceString("Composer_FirstPageDataFilter_Name"),
                   DataContextType.None, DataFilterRelationship.And, false)
        {
        }

        public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
        {
            _firstItem = itemsToBeFiltered != null && itemsToBeFiltered.Count > 0 ? itemsToBeFiltered[0] : null;
        }

        public override bool IsValid(DataContextPart item, string configuredValue)
        {
            return item != null && ReferenceEquals(item, _firstItem);
        }

        public override void ReportFinished()
        {
            _firstItem = null;
        }
    }
}
