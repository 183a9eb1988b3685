using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Integration.Production;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.SapphireConnector
{
    /// <summary>
    /// A production sort adapter, found by the send-to-sort command in the
    /// "LormeNix.*SortAdapter*.dll" assemblies beside the program: its settings, and the sort
    /// of the current data selection.
    /// </summary>
    public interface IProductionSortAdapter
    {
        List<CriSettingDefinition> GetSendToSortCommandSettingDefinitions();

        void ApplySavedSendToSortCommandSettings(Dictionary<string, object> settings);

        string GetCurrentSendToSortCommandSettings(string currentConfiguration, ReadOnlyCollection<DataContextPart> currentDataSelection, bool isInPreviewMode);

        bool CanExecuteSendToSortCommand(string configurationData, ReadOnlyCollection<DataContextPart> currentDataSelection);

        IEnumerable<IProductionSortedMemberGroup> ExecuteSendToSortCommand(Guid? shellId, string configurationData, ReadOnlyCollection<DataContextPart> currentDataSelection, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            CreateProductionGroupListDelegate createProductionGroupListDelegate,
            GetProductionGroupIDsDelegate getProductionGroupIDsDelegate,
            CreateProductionSortedEntityListDelegate createProductionSortedEntityListDelegate,
            ClearProductionSortedEntityListDelegate clearProductionSortedEntityListDelegate,
            ClearProductionGroupListDelegate clearProductionGroupListDelegate,
            ClearProductionSortedMemberListDelegate clearProductionSortedMemberListDelegate);
    }
}
