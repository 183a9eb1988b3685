using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using ReportInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ReportInstruction;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    /// <summary>
    /// Maps delivery symbols to their values for the service's own output reports and instructions,
    /// as the report engine's generic <c>Schemes.DeliverySymbolMapping</c> does for its packaged ones.
    /// </summary>
    internal class DeliverySymbolMapping : ISymbolMapping
    {
        private static readonly DataContextSymbol _userFolderSymbol = new UserFolderSymbol();

        private readonly ReportInstruction _instruction;
        private readonly OutputReport _outputReport;
        private readonly Report _runtimeReport;
        private readonly IProgressMonitor _monitor;
        private readonly IDictionary<string, RuntimeSymbol> _runtimeSymbols;
        private readonly bool _neverFailToMap;
        private DeliverySymbolField _symbolField = DeliverySymbolField.FileName;
        private string _outputFileName;
        private string _outputFilePath;
        private bool _isContextPrepared;
        private IContextManager _primaryContextManager;
        private string _primaryDataProviderName;
        private List<Tuple<IContextManager, string>> _secondaryContextManagers;
        private IList<DataContextType> _allowedContextTypes;

        /// <summary>
        /// A mapping for a report being delivered: unknown symbols are kept as literal text.
        /// </summary>
        public DeliverySymbolMapping(ReportInstruction instruction, OutputReport outputReport, Report runtimeReport, IProgressMonitor monitor, bool resolveRuntimeSymbols)
        {
            _instruction = instruction;
            _outputReport = outputReport;
            _runtimeReport = runtimeReport;
            _monitor = monitor;
            if (runtimeReport != null && resolveRuntimeSymbols)
            {
                _runtimeSymbols = runtimeReport.RuntimeSymbols;
            }
            _neverFailToMap = true;
        }

        /// <summary>
        /// A mapping with no report: only the output target, UserFolder and the runtime symbols resolve.
        /// </summary>
        public DeliverySymbolMapping(IDictionary<string, RuntimeSymbol> runtimeSymbols)
        {
            _runtimeSymbols = runtimeSymbols;
        }

        /// <summary>The delivery definition field being evaluated; it decides which symbols resolve.</summary>
        public DeliverySymbolField SelectedFieldType
        {
            get { return _symbolField; }
            set { _symbolField = value; }
        }

        private bool CanResolveFileName => _symbolField == DeliverySymbolField.FileName || _symbolField == DeliverySymbolField.CommandLine;
        private bool CanResolveFilePath => _symbolField == DeliverySymbolField.FilePath || _symbolField == DeliverySymbolField.CommandLine;

        /// <summary>Sets the output file whose Path, FileName and FilePath a command line may name.</summary>
        public void SetOutputTarget(string outputFilePath)
        {
            _outputFilePath = Path.GetDirectoryName(outputFilePath);
            _outputFileName = Path.GetFileName(outputFilePath);
        }

        public bool TryMapSymbol(string symbolName, out string symbolValue)
        {
            bool symbolFound = false;
            bool failToMap = _neverFailToMap;
            symbolValue = string.Empty;
            string upperName = symbolName.ToUpperInvariant();

            if (_symbolField == DeliverySymbolField.CommandLine)
            {
                if (upperName == "PATH" || upperName == "FILENAME" || upperName == "FILEPATH")
                {
                    if (_outputFilePath == null)
                    {
                        symbolName = upperName == "PATH" ? "Path" : upperName == "FILENAME" ? "FileName" : "FilePath";
                        failToMap = true;
                    }
                    else
                    {
                        symbolValue = upperName == "PATH" ? _outputFilePath : upperName == "FILENAME" ? _outputFileName : Path.Combine(_outputFilePath, _outputFileName);
                        symbolFound = true;
                    }
                }
            }

            if (!symbolFound && upperName == "REPORTNAME" && _runtimeReport != null && _runtimeReport.Name != null)
            {
                if (PathHelper.IsValidFileName(_runtimeReport.Name))
                {
                    symbolValue = _runtimeReport.Name;
                    symbolFound = true;
                }
                else
                {
                    symbolFound = PathHelper.ReplaceInvalidFileNameCharacters(_runtimeReport.Name, ref symbolValue);
                }
            }

            if (!symbolFound && CanResolveFilePath && upperName == "USERFOLDER")
            {
                symbolFound = _userFolderSymbol.Evaluate(null, out symbolValue);
            }

            if (!symbolFound && _runtimeSymbols != null && _runtimeSymbols.TryGetValue(upperName, out RuntimeSymbol runtimeSymbol) && runtimeSymbol.Evaluate(null, out symbolValue))
            {
                switch (runtimeSymbol.Type)
                {
                    case RuntimeSymbolType.FilePath:
                        symbolFound = CanResolveFilePath || CanResolveFileName;
                        break;
                    case RuntimeSymbolType.EmailAddress:
                        symbolFound = _symbolField == DeliverySymbolField.EmailAddress;
                        break;
                    case RuntimeSymbolType.EmailSubject:
                        symbolFound = _symbolField == DeliverySymbolField.EmailSubject;
                        break;
                    case RuntimeSymbolType.EmailBody:
                        symbolFound = _symbolField == DeliverySymbolField.EmailBody;
                        break;
                }
                if (!symbolFound)
                {
                    symbolValue = string.Empty;
                }
            }

            if (!symbolFound && EnsureContextSymbolsPrepared())
            {
                symbolFound = TryEvaluateContextSymbol(symbolName, _primaryContextManager, _primaryDataProviderName, false, out symbolValue);
                for (int i = 0; !symbolFound && i < _secondaryContextManagers.Count; i++)
                {
                    symbolFound = TryEvaluateContextSymbol(symbolName, _secondaryContextManagers[i].Item1, _secondaryContextManagers[i].Item2, true, out symbolValue);
                }
            }

            if (symbolFound)
            {
                return true;
            }
            if (failToMap)
            {
                symbolValue = "%" + symbolName + "%";
                return true;
            }
            symbolValue = string.Empty;
            return false;
        }

        private bool TryEvaluateContextSymbol(string symbolName, IContextManager contextManager, string displayName, bool allowConversion, out string symbolValue)
        {
            var dataContextSymbol = contextManager.GetContextSymbol(symbolName);
            if (dataContextSymbol == null)
            {
                symbolValue = string.Empty;
                return false;
            }
            if (_monitor != null)
            {
                _monitor.UpdateProgress(string.Format(CultureInfo.CurrentCulture, EngineResourceHelper.GetResourceString("DeliverySymbolMapping_ContextSymbol_ProgressFormat"), displayName));
            }
            ReadOnlyCollection<DataContextPart> dataSelection = allowConversion
                ? new ReadOnlyCollection<DataContextPart>(DataProviderHelper.ConvertContextParts(_primaryContextManager, contextManager, _allowedContextTypes, _instruction.CurrentDataSelection))
                : _instruction.CurrentDataSelection;
            return dataContextSymbol.Evaluate(dataSelection, out symbolValue);
        }

        /// <summary>
        /// Finds the report's context managers once: the first is the primary one, the others are
        /// converted into the context types the output report's definition allows.
        /// </summary>
        private bool EnsureContextSymbolsPrepared()
        {
            if (!_isContextPrepared && _runtimeReport != null && _runtimeReport.ReportDefinition != null)
            {
                var contextManagerMap = new Dictionary<string, IContextManager>();
                DataProviderHelper.GetContextManagersMapFromReport(_runtimeReport, contextManagerMap);
                _secondaryContextManagers = new List<Tuple<IContextManager, string>>();
                foreach (var pair in contextManagerMap)
                {
                    string name = DataProviderHelper.GetDataProviderDisplayName(DataProviderHelper.LoadDataProvider(pair.Key));
                    if (_primaryContextManager == null)
                    {
                        _primaryContextManager = pair.Value;
                        _primaryDataProviderName = name;
                    }
                    else
                    {
                        _secondaryContextManagers.Add(new Tuple<IContextManager, string>(pair.Value, name));
                    }
                }

                string multiContext = _outputReport?.ReportDefinition?.MultiContext;
                if (multiContext != null)
                {
                    _allowedContextTypes = DataContextHelper.DefineAllowedContextTypes(multiContext);
                }
                else
                {
                    _primaryContextManager = null;
                }
            }
            _isContextPrepared = true;
            return _primaryContextManager != null;
        }
    }
}
