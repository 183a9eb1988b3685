using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.OutputDataProvider
{
    /// <summary>
    /// The data provider of the report engine tests (region UnitTest): the command "Items"
    /// answers three rows of a name and a quantity.
    /// </summary>
    public class OutputDataProviderFactory : IOutputDataProviderFactory
    {
        public IOutputDataProvider GetDataProvider(string connectionString)
        {
            return new UnitTestDataProvider();
        }

        public IContextManager GetContextManager(string connectionString)
        {
            return new UnitTestContextManager();
        }
    }

    internal class UnitTestDataProvider : IOutputDataProvider
    {
        public LormeNixDataResult ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, Guid outputJobId, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            return ItemsResult.Create(this, command, schemaOnly, currentDataSelection);
        }

        public Guid GetSuppliedNativeUnitsSetId()
        {
            return Guid.Empty;
        }

        public IReportEnvironmentService ReportEnvironmentService { get { return null; } }

        public void BeforeProcessScheme(Guid outputJobId)
        {
        }

        public void AfterProcessScheme(Guid outputJobId)
        {
        }
    }

    internal class ItemsResult : LormeNixDataResult
    {
        private static readonly object[][] Items =
        {
            new object[] { "Alpha", 2 },
            new object[] { "Beta", 3 },
            new object[] { "Gamma", 5 },
        };

        private bool _withRows;

        private ItemsResult(IOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            FieldNames.AddRange(new[] { "Name", "Qty" });
            FieldTypes.AddRange(new[] { typeof(string), typeof(int) });
            FieldDisplayNames.AddRange(new[] { "Name", "Qty" });
            FieldDescriptions.AddRange(new[] { "Name", "Quantity" });
        }

        internal static ItemsResult Create(IOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            ItemsResult result = new ItemsResult(dataProvider);
            result.ProcessCommand(command, schemaOnly, currentDataSelection);
            return result;
        }

        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();
            _withRows = !schemaOnly && string.Equals(command.CommandText, "Items", StringComparison.OrdinalIgnoreCase);
        }

        public override bool GetRecordData()
        {
            CurrentRecord++;
            if (!_withRows || CurrentRecord >= Items.Length)
                return false;
            FieldData.Clear();
            FieldData.AddRange(Items[CurrentRecord]);
            return true;
        }
    }

    internal class UnitTestContextManager : IContextManager
    {
        private ReadOnlyCollection<DataContextPart> _current = new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>());

        public DataContextPart SelectPrimaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType primaryType) { return currentPrimaryContext; }
        public ReadOnlyCollection<DataContextPart> SelectSecondaryContext(Window ownerWindow, DataContextPart currentPrimaryContext, ReadOnlyCollection<DataContextPart> currentSecondaryContext, DataContextType primaryType, DataContextType secondaryType) { return currentSecondaryContext; }
        public void SetCurrentContext(ReadOnlyCollection<DataContextPart> dataContexts) { _current = dataContexts ?? _current; }
        public ReadOnlyCollection<DataContextPart> GetCurrentContext() { return _current; }
        public ReadOnlyCollection<DataContextType> GetSupportedContextTypes() { return Empty<DataContextType>(); }
        public ReadOnlyCollection<DataTraversalPath> GetDataTraversalPaths() { return Empty<DataTraversalPath>(); }
        public ReadOnlyCollection<DataAssociation> GetAssociatedItems(ReadOnlyCollection<DataContextPart> items, TypeAssociation association, DataContextDefinition dataContext) { return Empty<DataAssociation>(); }
        public ReadOnlyCollection<DataFilter> QueryFilters(DataContextType type) { return Empty<DataFilter>(); }
        public ReadOnlyCollection<DataFilter> GetFilters(ReadOnlyCollection<Guid> ids) { return Empty<DataFilter>(); }
        public ReadOnlyCollection<DataSort> QuerySorts(DataContextType type) { return Empty<DataSort>(); }
        public ReadOnlyCollection<DataSort> GetSorts(ReadOnlyCollection<Guid> ids) { return Empty<DataSort>(); }
        public ReadOnlyCollection<ProcessingCommand> GetProcessingCommands() { return Empty<ProcessingCommand>(); }
        public ProcessingCommand GetProcessingCommand(Guid commandId) { return null; }
        public ReadOnlyCollection<DataContextSymbol> QueryContextSymbols(ICollection<DataContextType> contextTypes) { return Empty<DataContextSymbol>(); }
        public DataContextSymbol GetContextSymbol(string symbolName) { return null; }

        private static ReadOnlyCollection<T> Empty<T>() { return new ReadOnlyCollection<T>(new List<T>()); }
    }
}
