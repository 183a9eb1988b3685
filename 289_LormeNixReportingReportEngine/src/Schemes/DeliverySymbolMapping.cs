using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace LormeNix.Reporting.ReportEngine.Schemes
{
    /// <summary>
    /// Encapsulates a mapping from delivery symbols to delivery targets
    /// </summary>
    /// <typeparam name="TOutputReport"></typeparam>
    /// <typeparam name="TDeliveryDefinition"></typeparam>
    public class DeliverySymbolMapping<TOutputReport,
        TDeliveryDefinition> : ISymbolMapping
        where TOutputReport : class, IOutputReport<TDeliveryDefinition>
        where TDeliveryDefinition : class, IDeliveryDefinition
    {
        #region Fields

        private ReportInstruction _instruction;
        private TOutputReport _outputReport;
        private Report _runtimeReport;

        private DeliverySymbolField _symbolField;
        private IProgressMonitor _monitor;

        private bool _canResolveFileNameSymbols;
        private bool _canResolveFilePathSymbols;
        private bool _canResolveEmailAddressSymbols;
        private bool _canResolveEmailSubjectSymbols;
        private bool _canResolveEmailBodySymbols;
        private bool _canResolveOutputPathSymbols;
        private bool _neverFailToMap;

        private static readonly DataContextSymbol _userFolderSymbol = new UserFolderSymbol();

        private IDictionary<string, RuntimeSymbol> _runtimeSymbols;
        private string _outputFileName;
        private string _outputFilePath;

        // whether context parts has been prepared for use
        private bool _isContextPrepared;

        // the primary context manager
        private IContextManager _primaryContextManager;

        // the display name of the primary DCP
        private string _primaryDataProviderName;

        // the remaining context managers and their names
        private IList<Tuple<IContextManager, string>> _secondaryContextManagers;

        private IList<DataContextType> _allowedContextTypes;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates which DeliveryDefinition field currently being evaluated.
        /// </summary>
        /// <remarks>
        /// If set, this property will determine which <see cref="ISymbolMapping"/> evaluation methods 
        /// will be valid for evaluating symbols in the field. 
        /// <para>
        /// For example, if this property is set to DeliverySymbolField.CommandLine, then file name and file path 
        /// symbols as well as the Path, FileName and FilePath symbols of the output target can be resolved.
        /// </para>
        /// </remarks>
        public DeliverySymbolField SelectedFieldType
        {
            get
            {
                return _symbolField;
            }
            set
            {
                // The flags are recomputed only when the field changes. Setting the same value
                // keeps the current flags unchanged.
                if (_symbolField != value)
                {
                    _symbolField = value;
                    // Each field type starts from all flags cleared and enables only its own
                    // symbol kinds, so permissions never carry over from the previous field.
                    ResetAllSymbolTypes();
                    switch (_symbolField)
                    {
                        case DeliverySymbolField.FileName:
                            _canResolveFileNameSymbols = true;
                            break;

                        case DeliverySymbolField.FilePath:
                            _canResolveFilePathSymbols = true;
                            break;

                        // A command line can refer to the produced file, so it also accepts the
                        // output target symbols Path, FileName and FilePath.
                        case DeliverySymbolField.CommandLine:
                            _canResolveFileNameSymbols = true;
                            _canResolveFilePathSymbols = true;
                            _canResolveOutputPathSymbols = true;
                            break;

                        case DeliverySymbolField.EmailAddress:
                            _canResolveEmailAddressSymbols = true;
                            break;

                        case DeliverySymbolField.EmailSubject:
                            _canResolveEmailSubjectSymbols = true;
                            break;

                        case DeliverySymbolField.EmailBody:
                            _canResolveEmailBodySymbols = true;
                            break;
                    }
                }
            }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Constructor for the mapping
        /// </summary>
        /// <param name="instruction">the <see cref="ReportInstruction"/> containing the content that was used to generate the report being delivered</param>
        /// <param name="outputReport">the <see cref="IOutputReport{TDeliveryDefinition}"/> being delivered</param>
        /// <param name="runtimeReport">the runtime <see cref="Report"/> of the report being delivered</param>
        /// <param name="monitor">the <see cref="IProgressMonitor"/> used to notify progress</param>
        /// <param name="resolveRuntimeSymbols">specifies whether any symbols defined by the <paramref name="runtimeReport"/> should be resolved</param>
        public DeliverySymbolMapping(ReportInstruction instruction, TOutputReport outputReport, Report runtimeReport, IProgressMonitor monitor, bool resolveRuntimeSymbols)
            : this()
        {
            _instruction = instruction;
            _outputReport = outputReport;
            _runtimeReport = runtimeReport;
            _monitor = monitor;
            // Runtime symbols are taken from the report only when requested. Otherwise
            // _runtimeSymbols stays null and that lookup step is skipped.
            if (runtimeReport != null && resolveRuntimeSymbols)
            {
                _runtimeSymbols = runtimeReport.RuntimeSymbols;
            }

            // When a report is being delivered, unresolved symbols are kept as literal text
            // instead of failing the mapping.
            _neverFailToMap = true;
        }

        /// <summary>
        /// Constructor for the mapping
        /// </summary>
        /// <param name="runtimeSymbols"></param>
        public DeliverySymbolMapping(IDictionary<string, RuntimeSymbol> runtimeSymbols)
            : this()
        {
            // This mapping has no report or instruction, so only the output target, UserFolder and
            // these runtime symbols can resolve. Unknown symbols then return false.
            _runtimeSymbols = runtimeSymbols;
        }

        /// <summary>
        /// private constructor performs common initialization
        /// </summary>
        private DeliverySymbolMapping()
        {
            // This sets the backing field directly rather than the property, so the FileName
            // permissions are applied here by hand.
            _symbolField = DeliverySymbolField.FileName;
            ResetAllSymbolTypes();
            _canResolveFileNameSymbols = true;
            // initialize output file
            _outputFileName = null;
            _outputFilePath = null;
        }

        #endregion ctor

        /// <summary>
        /// set the output path
        /// </summary>
        /// <param name="outputFilePath"></param>
        public void SetOutputTarget(string outputFilePath)
        {
            // initialize output file
            _outputFilePath = Path.GetDirectoryName(outputFilePath);
            _outputFileName = System.IO.Path.GetFileName(outputFilePath);
        }

        /// <summary>
        /// Try to resolve a symbol name to a symbol value.
        /// </summary>
        /// <param name="symbolName">the symbol name to resolve, may be modified along the way</param>
        /// <param name="symbolValue">the symbol value resolved or StringEmpty if unresolved</param>
        /// <returns>true if the symbol was resolved</returns>
        public bool TryMapSymbol(string symbolName, out string symbolValue)
        {
            bool symbolFound = false;
            bool failToMap = _neverFailToMap;
            symbolValue = string.Empty;
            // Matching ignores case by comparing upper-invariant forms. The original symbolName is
            // still used for context lookups and for the text echoed back.
            string upperName = symbolName.ToUpperInvariant();

            // if writing to file can resolve output path symbols
            if (_canResolveOutputPathSymbols)
            {
                if (IsMatchingSymbol(upperName, "Path"))
                {
                    // The canonical spelling replaces the caller's casing. If the output target
                    // was never set, %path% comes back as %Path%, and it is kept even when
                    // _neverFailToMap is false.
                    if (_outputFilePath == null)
                    {
                        symbolName = "Path";
                        failToMap = true;
                    }
                    else
                    {
                        symbolValue = _outputFilePath;
                        symbolFound = true;
                    }
                }
                else if (IsMatchingSymbol(upperName, "FileName"))
                {
                    if (_outputFileName == null)
                    {
                        symbolName = "FileName";
                        failToMap = true;
                    }
                    else
                    {
                        symbolValue = _outputFileName;
                        symbolFound = true;
                    }
                }
                else if (IsMatchingSymbol(upperName, "FilePath"))
                {
                    if (_outputFileName == null || _outputFilePath == null)
                    {
                        symbolName = "FilePath";
                        failToMap = true;
                    }
                    else
                    {
                        symbolValue = Path.Combine(_outputFilePath, _outputFileName);
                        symbolFound = true;
                    }
                }
            }

            // always process the current instruction
            if (!symbolFound && IsMatchingSymbol(upperName, "ReportName") && (_runtimeReport != null && _runtimeReport.Name != null))
            {
                // is this a valid file name?
                if (PathHelper.IsValidFileName(_runtimeReport.Name))
                {
                    // accept name as valid file name
                    symbolValue = _runtimeReport.Name;
                    symbolFound = true;
                }
                else
                {
                    // replace invalid characters . . . at this point we know we can resolve the symbol
                    symbolFound = PathHelper.ReplaceInvalidFileNameCharacters(_runtimeReport.Name, ref symbolValue);
                }
            }

            // Is the userfolder symbol if path is being detemined
            if (!symbolFound && _canResolveFilePathSymbols && IsMatchingSymbol(upperName, "UserFolder"))
            {
                // UserFolderSymbol is evaluated with no data selection, so it does not depend on
                // the report's context.
                symbolFound = _userFolderSymbol.Evaluate(null, out symbolValue);
            }

            // see if we can match a runtime symbol from the report, its symbol mapping may know how to evaluate the symbol even though not part of the report content
            RuntimeSymbol runtimeSymName;
            // The lookup uses the upper-cased name, so it matches only keys stored in upper case
            // unless the dictionary's comparer ignores case. A symbol that evaluates is still
            // rejected when its type is not allowed for the field being resolved.
            if (!symbolFound && _runtimeSymbols != null && _runtimeSymbols.TryGetValue(upperName, out runtimeSymName) && runtimeSymName.Evaluate(null, out symbolValue))
            {
                switch (runtimeSymName.Type)
                {
                    case RuntimeSymbolType.FilePath:
                        // File path runtime symbols are accepted in file name fields as well as
                        // path fields.
                        symbolFound = _canResolveFilePathSymbols || _canResolveFileNameSymbols;
                        break;

                    case RuntimeSymbolType.EmailAddress:
                        symbolFound = _canResolveEmailAddressSymbols;
                        break;

                    case RuntimeSymbolType.EmailSubject:
                        symbolFound = _canResolveEmailSubjectSymbols;
                        break;

                    case RuntimeSymbolType.EmailBody:
                        symbolFound = _canResolveEmailBodySymbols;
                        break;

                    default:
                        symbolValue = string.Empty;
                        symbolFound = false;
                        break;
                }
            }

            //so not of the above so lets look at the data provider context and primary data provider's context manager map
            if (!symbolFound && EnsureContextSymbolsPrepared())
            {
                // first try evaluating with the primary context manager
                if (TryEvaluateContextSymbol(symbolName, _primaryContextManager, _primaryDataProviderName, false, out symbolValue))
                {
                    symbolFound = true;
                }
                else
                {
                    // try evaluating the symbols with the remaining context managers and convert to primary context type
                    foreach (var secondaryContextManager in _secondaryContextManagers)
                    {
                        // Secondary managers are tried in order and the first success stops the
                        // search. Their parts are converted into the primary context types allowed
                        // by the output report's MultiContext.
                        if (TryEvaluateContextSymbol(symbolName, secondaryContextManager.Item1, secondaryContextManager.Item2, true, out symbolValue))
                        {
                            symbolFound = true;
                            break;
                        }
                    }
                }
            }

            // return if we found a symbol or not
            if (symbolFound)
            {
                return true;
            }

            // With a report and instruction, every unknown symbol is written back wrapped in '%'.
            // For example, %Foo% stays %Foo%, so the text survives and HasSymbols still reports it
            // afterwards.
            if (failToMap)
            {
                // leave as is . . . it is unmatched becasue it isn't a valid content symbol
                symbolValue = "%" + symbolName + "%";
                return true;
            }

            // we didn't find the symbol value
            symbolValue = string.Empty;
            return false;
        }

        /// <summary>
        /// Tries to evaluate the symbol using a context manager, with some noticable output of progress and conversion when necessary
        /// </summary>
        /// <param name="symbolName">name of the symbol to evaluate</param>
        /// <param name="contextManager">the <see cref="IContextManager"/> used to evaluate the symbol</param>
        /// <param name="contextManagerDisplayName">the display name of the DCP</param>
        /// <param name="allowConversion">whether the context parts can be converted into the primary context type</param>
        /// <param name="symbolValue">out param containing the resolved value</param>
        /// <returns>true if the symbol is successfully resolved, otherwise false</returns>
        private bool TryEvaluateContextSymbol(string symbolName, IContextManager contextManager, string contextManagerDisplayName, bool allowConversion, out string symbolValue)
        {
            // A null result means this manager does not know the symbol. The caller moves on, and
            // no progress message is shown.
            var dataContextSymbol = contextManager.GetContextSymbol(symbolName);
            if (dataContextSymbol == null)
            {
                symbolValue = string.Empty;
                return false;
            }

            if (_monitor != null)
            {
                string progressFormat = EngineResourceHelper.GetResourceString("DeliverySymbolMapping_ContextSymbol_ProgressFormat");
                string progress = string.Format(CultureInfo.CurrentCulture, progressFormat, contextManagerDisplayName);
                _monitor.UpdateProgress(progress);
            }

            ReadOnlyCollection<DataContextPart> dataSelection;
            if (allowConversion)
            {
                // Conversion maps the instruction's current data selection from this manager's
                // context into the primary manager's context.
                dataSelection = new ReadOnlyCollection<DataContextPart>(DataProviderHelper.ConvertContextParts(_primaryContextManager, contextManager, _allowedContextTypes, _instruction.CurrentDataSelection));
            }
            else
            {
                dataSelection = _instruction.CurrentDataSelection;
            }
            // This is used only from TryMapSymbol, after EnsureContextSymbolsPrepared has returned
            // true. The secondary path relies on _primaryContextManager and _allowedContextTypes
            // being set there.
            return dataContextSymbol.Evaluate(dataSelection, out symbolValue);
        }

        /// <summary>
        /// Prepares necessary context managers and mappings when symbols need to be resolved
        /// </summary>
        /// <returns></returns>
        private bool EnsureContextSymbolsPrepared()
        {
            if (!_isContextPrepared && _runtimeReport != null && _runtimeReport.ReportDefinition != null)
            {
                Dictionary<string, IContextManager> contextManagerMap = new Dictionary<string, IContextManager>();
                DataProviderHelper.GetContextManagersMapFromReport(_runtimeReport, contextManagerMap);
                if (contextManagerMap.Count > 0)
                {
                    // The first entry of the map becomes the primary manager and every later entry
                    // fills the secondary array in order, so the array holds one slot fewer than
                    // the map. Which entry counts as primary depends on the map's enumeration
                    // order.
                    _secondaryContextManagers = new Tuple<IContextManager, string>[contextManagerMap.Count - 1];
                    int i = -1;
                    foreach (var kvp in contextManagerMap)
                    {
                        var dataProvider = DataProviderHelper.LoadDataProvider(kvp.Key);
                        string name = DataProviderHelper.GetDataProviderDisplayName(dataProvider);
                        // i starts at -1, so only the first pass takes this branch; each later
                        // pass writes slot i before incrementing, giving indexes 0 to Count-2.
                        if (i < 0)
                        {
                            _primaryContextManager = kvp.Value;
                            _primaryDataProviderName = name;
                        }
                        else
                        {
                            _secondaryContextManagers[i] = new Tuple<IContextManager, string>(kvp.Value, name);
                        }
                        i++;
                    }
                }

                // now we need to include the multicontext of the outputReport so clear it out if it is null
                if (_primaryContextManager != null)
                {
                    if (_outputReport != null && _outputReport.MultiContext != null)
                    {
                        _allowedContextTypes = DataContextHelper.DefineAllowedContextTypes(_outputReport.MultiContext);
                    }
                    else
                    {
                        _primaryContextManager = null;
                        _primaryDataProviderName = string.Empty;
                    }
                }
            }

            // This is set even when there is no report or definition, so the map is built at most
            // once per mapping. Later calls only report whether a primary manager exists.
            _isContextPrepared = true;
            return _primaryContextManager != null;
        }

        /// <summary>
        /// Checks whether an upper case symbol name matches the given symbol name
        /// </summary>
        /// <param name="key"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public bool IsMatchingSymbol(string key, string rhs)
        {
            string otherKey = rhs.ToUpperInvariant();
            return key == otherKey;
        }

        /// <summary>
        /// Sets all can resolve variable to false
        /// </summary>
        private void ResetAllSymbolTypes()
        {
            _canResolveFileNameSymbols = false;
            _canResolveFilePathSymbols = false;
            _canResolveEmailAddressSymbols = false;
            _canResolveEmailSubjectSymbols = false;
            _canResolveEmailBodySymbols = false;
            _canResolveOutputPathSymbols = false;
        }

        /// <summary>
        /// sets all the can resolve variables to true
        /// </summary>
        private void SetAllSymbolTypes()
        {
            // default to resolving all symbols
            _canResolveFileNameSymbols = true;
            _canResolveFilePathSymbols = true;
            _canResolveEmailAddressSymbols = true;
            _canResolveEmailSubjectSymbols = true;
            _canResolveEmailBodySymbols = true;
            _canResolveOutputPathSymbols = true;
        }
    }
}
