/*
 * Turns a collation flow tree into one flat, ordered list of report, processing-command and
 * include-file instructions for an output scheme. DoCollationForScheme clones the flow and the
 * caller's context and fills in node defaults. Outside summary mode it first queues prerequisite
 * commands from the reports' data providers. Run then checks data paths and walks the tree through
 * ProcessNode, which dispatches on node kind and recurses with a narrower data context for each
 * loop item. Instructions are appended to one shared list, and list positions link repeats,
 * artifact reuse, page numbering and immediate output. Interactive answers are read from and
 * written back to RunTimeInputValues, keyed by node id and data selection.
 */
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Schemes;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    public abstract class CollationProcessor<TScheme, TOutputReport, TDeliveryDefinition, TNode, TModifier>
        where TScheme : class, IOutputScheme<TOutputReport, TDeliveryDefinition>
        where TOutputReport : class, IOutputReport<TDeliveryDefinition>
        where TDeliveryDefinition : class, IDeliveryDefinition
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
        #region Public Types

        /// <summary>
        /// Orders DataSort objects by the sequence number that each sort's Id maps to in the sort
        /// modifier's Sequences dictionary, so the sorts run in their configured priority. A null
        /// sort orders before a non-null one. Example: with sequences {A:2, B:1}, B comes before A.
        /// A sort whose Id is not in the dictionary makes the indexer throw KeyNotFoundException.
        /// </summary>
        private class SortSequenceComparer : IComparer<DataSort>
        {
            /// <summary>
            /// Map from sort Id to sequence position; the constructor stores the caller's
            /// dictionary reference.
            /// </summary>
            private Dictionary<Guid, int> _sortOrder;

            internal SortSequenceComparer(Dictionary<Guid, int> sortOrder)
            {
                _sortOrder = sortOrder;
            }

            public int Compare(DataSort sortA, DataSort sortB)
            {
                if ((sortA == null && sortB == null))
                {
                    return 0;
                }
                else if (sortA != null && sortB == null)
                {
                    return 1;
                }
                else if (sortA == null && sortB != null)
                {
                    return -1;
                }

                // The raw difference is reduced to -1, 0 or 1 below; for example sequences 5 and 2
                // give 3, which returns 1.
                int diff = _sortOrder[sortA.Id] - _sortOrder[sortB.Id];
                if (diff > 0)
                {
                    return 1;
                }
                else if (diff < 0)
                {
                    return -1;
                }

                return diff;
            }
        }

        /// <summary>
        /// Compares two data parts by trying each sort in the already ordered list until one gives
        /// a non-zero result, so later sorts only break ties left by earlier ones. A Descending
        /// entry in _sortOrders flips that sort's result. A null part orders before a non-null one.
        /// </summary>
        private class SortDataComparer : IComparer<DataContextPart>
        {
            private List<DataSort> _sorts;
            private Dictionary<Guid, DataSortOrder> _sortOrders;

            internal SortDataComparer(List<DataSort> sorts, Dictionary<Guid, DataSortOrder> sortOrders)
            {
                _sorts = sorts;
                _sortOrders = sortOrders;
            }

            public int Compare(DataContextPart part1, DataContextPart part2)
            {
                if ((part1 == null && part2 == null))
                {
                    return 0;
                }
                else if (part1 != null && part2 == null)
                {
                    return 1;
                }
                else if (part1 == null && part2 != null)
                {
                    return -1;
                }

                // The first sort is read before the loop test, so the list needs at least one
                // entry. Example: sorts [Name ascending, Date descending]; equal names give 0, so
                // the Date comparison decides and its result is negated.
                int sortIndex = 0;
                int result = DoCompare(part1, part2, _sorts[sortIndex++]);
                while (result == 0 && sortIndex < _sorts.Count)
                {
                    result = DoCompare(part1, part2, _sorts[sortIndex++]);
                }

                return result;
            }

            private int DoCompare(DataContextPart part1, DataContextPart part2, DataSort currentSort)
            {
                int result = currentSort.Compare(part1, part2);
                // _sortOrders needs an entry for every sort Id, or the indexer throws. Negation
                // turns 1 into -1 and the reverse, so the descending order comes from the same
                // ascending comparison.
                if (_sortOrders[currentSort.Id] == DataSortOrder.Descending)
                {
                    result = -result;
                }

                return result;
            }
        }

        /// <summary>
        /// Holds one prerequisite command found on a data provider, together with the data
        /// selection and connection string it runs with. GetSchemePrerequisiteCommands builds these
        /// and ConfigureSchemePrerequisites turns each one into a ProcessingCommandInstruction.
        /// </summary>
        private class PrerequisiteCommandData
        {
            #region Member Variables

            private string _connectionString;
            private ProcessingCommand _command;
            private ReadOnlyCollection<DataContextPart> _dataContext;

            #endregion Member Variables

            #region Internal Properties

            internal ProcessingCommand Command
            {
                get { return _command; }
            }

            internal ReadOnlyCollection<DataContextPart> DataContext
            {
                get { return _dataContext; }
            }

            internal string ConnectionString
            {
                get { return _connectionString; }
            }

            #endregion Internal Properties

            #region Construction

            internal PrerequisiteCommandData(ProcessingCommand command, ReadOnlyCollection<DataContextPart> dataContext, string connectionString)
            {
                _command = command;
                _dataContext = dataContext;
                _connectionString = connectionString;
            }

            #endregion Construction
        }

        /// <summary>
        /// Called by ProcessAttachmentsFromPrompt with the attachment paths to offer.
        /// directoriesForPrompt comes in holding the stored prompt paths, or null, and may be
        /// replaced. The returned list holds the chosen attachments. A null return aborts collation
        /// with a ProcessingAbortException.
        /// </summary>
        public delegate List<string> AttachmentSelector(TOutputReport outputReport, ref List<string> directoriesForPrompt, List<string> filesForPrompt);

        /// <summary>
        /// Called once per processing-command node, before its repeats. instanceId is the command
        /// id when the scheme is a report wrapper and the node id otherwise. The returned string is
        /// set as SettingValues on every instruction that node produces.
        /// </summary>
        public delegate string CommandSettingsInitialiser(Guid instanceId, ProcessingCommand command, object settings);

        #endregion Public Types

        #region Member Variables

        /// <summary>
        /// Set only when path analysis fails, with the reason from PathFinder; InitializeProcessor
        /// clears it at the start of each collation.
        /// </summary>
        private string _statusMessage;
        private IContextManager _contextManager;
        /// <summary>
        /// Store of interactive answers keyed by node id and data selection. When it is null,
        /// stored answers are never reused and new answers are not kept, so every interactive step
        /// prompts.
        /// </summary>
        private RunTimeInputDictionary _runTimeInputValues;
        /// <summary>
        /// Result of Clone on the caller's context. It is the root context for the tree walk and
        /// the fallback source of base types and prerequisite data.
        /// </summary>
        private DataContextDefinition _userSuppliedContext;
        /// <summary>
        /// Clone of the caller's flow. Node defaults and PathFromParent assignments made during
        /// collation land on this clone.
        /// </summary>
        private ICollationFlow<TNode, TModifier> _flow;
        private TScheme _scheme;
        private List<BaseInstruction> _instructions;
        /// <summary>
        /// Every filter prepared during the run, so Run can call ReportFinished once per filter;
        /// the set drops repeated additions of the same filter.
        /// </summary>
        private HashSet<DataFilter> _appliedFilters;
        /// <summary>
        /// Traversal paths from the context manager, used to cut each loop item's related subset
        /// out of the outer context. It is only reassigned when ContextManager is set.
        /// </summary>
        private List<DataTraversalPath> _traversalPaths;
        private object _processCommandSettings;
        private bool _isForPreview;
        /// <summary>
        /// Summary mode skips prerequisites, page-number seeding, repeat bookkeeping and prompts,
        /// and lists placeholder text for prompted attachments.
        /// </summary>
        private bool _isForSummary;
        /// <summary>
        /// Null unless the run is a preview; then it collects the ids of interactive include files
        /// met during the walk.
        /// </summary>
        private HashSet<Guid> _interactiveIncludeFileIds;
        /// <summary>
        /// Set when some report attaches to a previous email; Run checks it against
        /// _containsEmailDeliveryTarget after the walk.
        /// </summary>
        private bool _containsEmailsToAttach;
        private bool _containsEmailDeliveryTarget;
        private AttachmentSelector _attachmentSelector;

        #endregion Member Variables

        #region Protected Properties

        /// <summary>
        /// When false, each interactive step calls FailCollationMethod with a resource key before
        /// it would prompt.
        /// </summary>
        protected abstract bool IsInteractionAllowed { get; }
        /// <summary>
        /// When true, a stored answer becomes the starting value of a fresh prompt instead of being
        /// reused as-is.
        /// </summary>
        protected abstract bool RepromptCommandInputForEachProcess { get; }
        /// <summary>
        /// Receives a resource key naming the interactive step that cannot run headless.
        /// </summary>
        protected abstract Action<string> FailCollationMethod { get; }

        /// <summary>
        /// A result of zero means two delivery definitions count as the same target when
        /// CheckDeliveryTargets decides whether a block may be output immediately.
        /// </summary>
        protected abstract IComparer<TDeliveryDefinition> DeliveryComparer { get; }
        protected abstract CommandSettingsInitialiser SettingsInitialiser { get; }

        #endregion Protected Properties

        #region Public Properties

        public IContextManager ContextManager
        {
            get
            {
                return _contextManager;
            }
            set
            {
                _contextManager = value;
            }
        }

        public RunTimeInputDictionary RunTimeInputValues
        {
            get { return _runTimeInputValues; }
            set { _runTimeInputValues = value; }
        }

        public object ProcessCommandSettings
        {
            get { return _processCommandSettings; }
            set { _processCommandSettings = value; }
        }

        public string StatusMessage
        {
            get
            {
                return _statusMessage;
            }
            private set
            {
                _statusMessage = value;
            }
        }

        /// <summary>
        /// Null after any collation that was not a preview.
        /// </summary>
        public HashSet<Guid> InteractiveIncludeFileIds
        {
            get { return _interactiveIncludeFileIds; }
        }

        private List<BaseInstruction> Instructions
        {
            get { return _instructions; }
        }

        #endregion Public Properties

        #region Construction

        protected CollationProcessor()
        {
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Runs one full collation and returns the instruction list. Order matters: state is reset
        /// first, prerequisites are queued before the tree walk so their instructions come first,
        /// and immediate-output marking runs last because it scans the finished list. If path
        /// analysis fails, the list holds only the prerequisite instructions and StatusMessage
        /// holds the reason.
        /// </summary>
        public ReadOnlyCollection<BaseInstruction> DoCollationForScheme(
            TScheme scheme,
            ICollationFlow<TNode, TModifier> collationFlow,
            DataContextDefinition context,
            int? initialPageNumber,
            ReadOnlyCollection<DataContextPart> originalUserDataSelection,
            bool isForPreview,
            bool isForSummary,
            AttachmentSelector attachmentSelector)
        {
            // Must run before anything that reads _flow, _scheme or _userSuppliedContext, since it
            // replaces them all for this call.
            InitializeProcessor(scheme, collationFlow, context, isForPreview, isForSummary, attachmentSelector);

            if (ContextManager != null)
            {
                _traversalPaths = new List<DataTraversalPath>(ContextManager.GetDataTraversalPaths());
            }

            if (!_isForSummary)
            {
                // Prerequisite commands go into the list before Run adds any node instruction, so
                // they sit at the start of the output.
                List<PrerequisiteCommandData> prereqs = GetSchemePrerequisiteCommands();
                if (prereqs.Count > 0)
                {
                    ConfigureSchemePrerequisites(prereqs);
                }
            }

            // Run's boolean result is not checked here; a failed path analysis only leaves
            // StatusMessage set and adds no node instructions.
            Run();

            if (!_isForSummary)
            {
                // Seeds the starting page number on the first report or include-file instruction.
                // The scan stops at the first report instruction whether or not it already has a
                // reset value. An include instruction takes the number only when the scheme's
                // delivery definition can include external pages, and the scan stops there either
                // way. Example: [Command, Report(reset null)] with initialPageNumber 5 gives the
                // report 5; [Command, Include, Report] where external pages are not allowed leaves
                // the report untouched.
                if (initialPageNumber != null && Instructions.Count > 0)
                {
                    for (int index = 0; index < Instructions.Count; index++)
                    {
                        ReportInstruction reportInstruction = Instructions[index] as ReportInstruction;
                        if (reportInstruction != null)
                        {
                            if (reportInstruction.ResetPageNumber == null)
                            {
                                reportInstruction.ResetPageNumber = initialPageNumber;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                        IncludeFileInstruction includeInstruction = Instructions[index] as IncludeFileInstruction;
                        if (includeInstruction != null)
                        {
                            TDeliveryDefinition deliveryDef;
                            if (scheme.TryGetDeliveryDefinition(out deliveryDef) && DeliveryDefinitionHelper.CanIncludeExternalPages(deliveryDef))
                            {
                                if (includeInstruction.ResetPageNumber == null)
                                {
                                    includeInstruction.ResetPageNumber = initialPageNumber;
                                    break;
                                }
                            }

                            break;
                        }
                    }
                }

                // Each instruction is given the caller's original selection as well as the
                // selection it was built with.
                foreach (BaseInstruction instruction in Instructions)
                {
                    instruction.InitializeOriginalUserDataSelection(originalUserDataSelection);
                }
            }

            MarkImmediateInstructions();
            CleanupProcessor();
            // The returned wrapper is over the list held in _instructions; the next call to this
            // method assigns a new list.
            return Instructions.AsReadOnly();
        }

        /// <summary>
        /// Only run-report nodes can have a report-specific context manager; every other node gets
        /// the supplied default type name.
        /// </summary>
        public static string FindNodeContextManagerTypeName(IContextBasedNode<TNode, TModifier> node, string defaultContextManagerTypeName)
        {
            IRunReportNode<TNode, TModifier> runNode = node as IRunReportNode<TNode, TModifier>;
            if (runNode != null)
            {
                return FindReportContextManagerTypeName(runNode.OutputReportId, defaultContextManagerTypeName);
            }
            else
            {
                return defaultContextManagerTypeName;
            }
        }

        /// <summary>
        /// Resolves the output report to its definition id and template through Connector, collects
        /// the context managers declared in that template, and returns the type name of the first
        /// one in the dictionary's Values order. Any failed lookup, or a template with no managers,
        /// returns the default name.
        /// </summary>
        public static string FindReportContextManagerTypeName(Guid outputReportId, string defaultContextManagerTypeName)
        {
            Guid reportDefinitionId;
            string template, rdlAssemblyName, testTemplate;
            if (Connector.Current.TryGetReportId(outputReportId, out reportDefinitionId)
                && Connector.Current.TryGetReportTemplateById(reportDefinitionId, out template, out rdlAssemblyName, out testTemplate))
            {
                Dictionary<string, IContextManager> contextManagers = new Dictionary<string, IContextManager>();
                DataProviderHelper.GetContextManagersMapFromTemplate(reportDefinitionId, template, contextManagers);
                if (contextManagers != null && contextManagers.Count > 0)
                {
                    return contextManagers.Values.First().GetType().FullName;
                }
            }

            return defaultContextManagerTypeName;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Resets the per-run state so that one processor instance can run several collations in
        /// turn; each call replaces the flow, context, instruction list and applied filters.
        /// </summary>
        private void InitializeProcessor(TScheme scheme, ICollationFlow<TNode, TModifier> collationFlow, DataContextDefinition context, bool isForPreview, bool isForSummary, AttachmentSelector attachmentSelector)
        {
            _statusMessage = null;

            _scheme = scheme;

            // The flow is cloned before node defaults are filled in, so the caller's flow keeps
            // its own values.
            _flow = collationFlow.Clone() as ICollationFlow<TNode, TModifier>;
            InitialiseCollationFlowNodes(_flow.Root);

            _instructions = new List<BaseInstruction>();
            _userSuppliedContext = context.Clone();
            _appliedFilters = new HashSet<DataFilter>();

            _isForPreview = isForPreview;
            _isForSummary = isForSummary;
            _attachmentSelector = attachmentSelector;

            // The set is reset on every run and created only for previews, so
            // InteractiveIncludeFileIds reflects the latest run.
            _interactiveIncludeFileIds = null;
            if (isForPreview)
            {
                _interactiveIncludeFileIds = new HashSet<Guid>();
            }
        }

        /// <summary>
        /// Only the selector reference is released; the instruction list and other state stay until
        /// the next collation replaces them.
        /// </summary>
        private void CleanupProcessor()
        {
            _attachmentSelector = null;
        }

        /// <summary>
        /// Returns false without processing any node when path analysis fails. Otherwise it walks
        /// the whole tree from the root, checks the email rule and lets every applied filter
        /// finish.
        /// </summary>
        private bool Run()
        {
            bool result = DoPathAnalysis(_flow.Root, _userSuppliedContext.BaseSelectedType);
            if (result)
            {
                // ProcessNode only ORs into these flags, so they must be cleared before the walk
                // or a previous run's result would carry over.
                _containsEmailsToAttach = false;
                _containsEmailDeliveryTarget = false;

                // The root starts with the full user context and no loop position, so an interval
                // modifier on the root is never applied.
                ProcessNode(_flow.Root, _userSuppliedContext, 0, null);

                // Any report that attaches to a previous email needs at least one email target
                // somewhere in the run that is not itself attach-to-previous; only presence is
                // checked, not order.
                if (_containsEmailsToAttach && !_containsEmailDeliveryTarget)
                {
                    throw new ProcessingAbortException(EngineResourceHelper.GetResourceString("CollationProcessor_NoEmailTargetDefined"));
                }

                // do any end of process processing for various filters
                foreach (DataFilter dataFilter in _appliedFilters)
                {
                    // ReportFinished is called once per prepared filter, after all instructions
                    // exist.
                    dataFilter.ReportFinished();
                }
            }

            return result;
        }

        /// <summary>
        /// Delegates to PathFinder, which checks that each node's required data can be reached from
        /// the base selected type through the traversal paths.
        /// </summary>
        private bool DoPathAnalysis(TNode collationFlowNode, DataContextType baseSelectedType)
        {
            string statusMessage;
            if (!PathFinder<TNode, TModifier>.FindRequiredPaths(collationFlowNode, baseSelectedType, ContextManager, _traversalPaths, out statusMessage))
            {
                StatusMessage = statusMessage;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the tree depth first, parent before children, filling blanks only. A context-based
        /// node with no required context-manager type name gets one from its report's template, or
        /// the current manager's type; this happens only when a context manager is set. A
        /// run-report node with no delivery target takes the delivery definition of its scheme
        /// output report, if found.
        /// </summary>
        private void InitialiseCollationFlowNodes(TNode node)
        {
            if (node != null)
            {
                IContextBasedNode<TNode, TModifier> contextBasedNode = node as IContextBasedNode<TNode, TModifier>;
                if (contextBasedNode != null && string.IsNullOrWhiteSpace(contextBasedNode.RequiredContextManagerTypeName) && _contextManager != null)
                {
                    contextBasedNode.RequiredContextManagerTypeName = FindNodeContextManagerTypeName(contextBasedNode, _contextManager.GetType().FullName);
                }

                IRunReportNode<TNode, TModifier> runNode = node as IRunReportNode<TNode, TModifier>;
                TOutputReport outputReport;
                if (runNode != null && runNode.DeliveryTarget == null && _scheme.TryGetOutputReportById(runNode.OutputReportId, out outputReport))
                {
                    runNode.DeliveryTarget = outputReport.DeliveryDefinition;
                }
            }

            if (node.ChildCount > 0)
            {
                foreach (TNode childNode in node.Children)
                {
                    InitialiseCollationFlowNodes(childNode);
                }
            }
        }

        /// <summary>
        /// Marks blocks of report instructions that run from a stream-start instruction up to an
        /// immediate-output instruction, so they are output together. The first pass stops early
        /// once both kinds have been seen; without both, nothing is marked.
        /// </summary>
        private void MarkImmediateInstructions()
        {
            bool containsImmediates = false;
            bool containsChangeDelivery = false;
            foreach (BaseInstruction instruction in _instructions)
            {
                ReportInstruction reportInstruction = instruction as ReportInstruction;
                if (reportInstruction != null)
                {
                    containsImmediates |= (reportInstruction.ImmediateOutputStream);
                    containsChangeDelivery |= (reportInstruction.StartNewOutputStream);
                }

                if (containsChangeDelivery && containsImmediates)
                {
                    break;
                }
            }

            if (containsChangeDelivery && containsImmediates)
            {
                // Works on the report instructions only, so the indices below are positions among
                // report instructions, not in _instructions.
                List<ReportInstruction> reportInstrList = new List<ReportInstruction>();
                foreach(BaseInstruction instruction in _instructions)
                {
                    ReportInstruction reportInstruction = instruction as ReportInstruction;
                    if (reportInstruction != null)
                    {
                        reportInstrList.Add(reportInstruction);
                    }
                }

                for(int index = 0; index < reportInstrList.Count; index++)
                {
                    if (reportInstrList[index].ImmediateOutputStream)
                    {
                        int changeIndex = -1;
                        for (int nextIndex = index; nextIndex >= 0; nextIndex--)
                        {
                            if (reportInstrList[nextIndex].StartNewOutputStream)
                            {
                                changeIndex = nextIndex;
                                break;
                            }
                            else if (nextIndex != index && reportInstrList[nextIndex].ImmediateOutputStream)
                            {
                                break;
                            }
                        }

                        // The block is marked only when all its instructions share a delivery
                        // target, so a block never mixes targets.
                        if (changeIndex > -1 && CheckDeliveryTargets(reportInstrList, changeIndex, index))
                        {
                            // now that we have the section of instructions that would normally be output,
                            // mark them all to be output immediately
                            for (int markImmediateIndex = changeIndex; markImmediateIndex <= index; markImmediateIndex++)
                            {
                                reportInstrList[markImmediateIndex].IncludeInImmediateOutput = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the delivery definition of the first instruction in the range with each later
        /// one. A pair where both sides come from a runtime definition is not compared. Any other
        /// pair must compare equal under DeliveryComparer, or the result is false. A
        /// one-instruction range is true.
        /// </summary>
        private bool CheckDeliveryTargets(List<ReportInstruction> reportInstructions, int startIndex, int endIndex)
        {
            if (startIndex == endIndex)
            {
                return true;
            }

            bool hasRuntimeDefinition;
            TDeliveryDefinition baseDeliveryDef = DeliveryDefinitionHelper.GetRuntimeDeliveryDefinition<TScheme, TOutputReport, TDeliveryDefinition>(
                _scheme, reportInstructions[startIndex].RunReportId, out hasRuntimeDefinition);
            for (int index = startIndex + 1; index <= endIndex; index++)
            {
                bool isCurrentRuntimeDefinition;
                TDeliveryDefinition currentDeliveryDef = DeliveryDefinitionHelper.GetRuntimeDeliveryDefinition<TScheme, TOutputReport, TDeliveryDefinition>(
                    _scheme, reportInstructions[index].RunReportId, out isCurrentRuntimeDefinition);
                if (!(hasRuntimeDefinition && isCurrentRuntimeDefinition))
                {
                    if (DeliveryComparer.Compare(baseDeliveryDef, currentDeliveryDef) != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Entry for normal, non-injected processing.
        /// </summary>
        private void ProcessNode(TNode node, DataContextDefinition outerContext, int totalLoopItems, int? positionInLoop)
        {
            ProcessNode(node, outerContext, totalLoopItems, positionInLoop, false);
        }

        /// <summary>
        /// Dispatches one node by kind and then applies its page-number modifier. totalLoopItems
        /// and positionInLoop come from the enclosing loop, and positionInLoop is 1-based or null
        /// outside a loop. processingInjectedContext is true when the node runs inside a temporary
        /// loop made by InjectLoopNode, which changes how its data is filtered.
        /// </summary>
        private void ProcessNode(TNode node, DataContextDefinition outerContext, int totalLoopItems, int? positionInLoop, bool processingInjectedContext)
        {
            // skip processing for nodes that have an interval modifier that causes them to be skipped
            IIntervalModifier intervalModifier;
            // Interval rule: the node runs when the position is a multiple of IntervalNumber, or
            // when it is the last item and AlwaysIncludeLast is set. Example: IntervalNumber 3
            // over 7 items runs at positions 3 and 6, and also at 7 with AlwaysIncludeLast.
            if (positionInLoop != null && CollationFlowHelper<TNode, TModifier>.TryGetModifier<IIntervalModifier>(node, out intervalModifier))
            {
                if (!((positionInLoop.Value % intervalModifier.IntervalNumber == 0) || (intervalModifier.AlwaysIncludeLast && positionInLoop.Value == totalLoopItems)))
                {
                    return;
                }
            }

            // This snapshot lets the page-number step find only the instructions added by this
            // node and its descendants.
            int initialInstructionCount = _instructions.Count;

            if (IsNodeIncluded(node))
            {
                ISequencedNode<TNode, TModifier> sequenceNode = node as ISequencedNode<TNode, TModifier>;
                ICollationGroupNode<TNode, TModifier> repeatGroupNode = node as ICollationGroupNode<TNode, TModifier>;
                IRunReportNode<TNode, TModifier> runNode = node as IRunReportNode<TNode, TModifier>;
                IProcessingCommandNode<TNode, TModifier> commandNode = node as IProcessingCommandNode<TNode, TModifier>;
                IContextLoopNode<TNode, TModifier> loopNode = node as IContextLoopNode<TNode, TModifier>;
                IFallThroughNode<TNode, TModifier> fallthroughNode = node as IFallThroughNode<TNode, TModifier>;
                IIncludeFileNode<TNode, TModifier> includeFileNode = node as IIncludeFileNode<TNode, TModifier>;

                // The first interface that matches decides the handling, so a node implementing
                // several kinds is treated as the earliest in this chain.
                if(sequenceNode != null)
                {
                    ProcessSequenceNode(sequenceNode, outerContext);
                }
                else if (repeatGroupNode != null)
                {
                    ProcessGroupNode(repeatGroupNode, outerContext, positionInLoop, processingInjectedContext);
                }
                else if (runNode != null)
                {
                    ProcessRunReportNode(runNode, outerContext, positionInLoop, processingInjectedContext);

                    // The email flags are updated after the report node is processed, even when
                    // filtering produced no instruction for it.
                    bool attachToPreviousEmail = runNode.DeliveryTarget.TargetType == TargetType.EmailAttach && runNode.DeliveryTarget.AttachToPreviousEmail;
                    _containsEmailsToAttach |= attachToPreviousEmail;
                    _containsEmailDeliveryTarget |= (IsEmailDeliveryTarget((TDeliveryDefinition)runNode.DeliveryTarget) && !attachToPreviousEmail);
                }
                else if (commandNode != null)
                {
                    ProcessCommandNode(commandNode, outerContext, positionInLoop, processingInjectedContext);
                }
                else if (loopNode != null)
                {
                    ProcessContextLoopNode(loopNode, outerContext, false);
                }
                else if (fallthroughNode != null)
                {
                    ProcessFallThroughNode(fallthroughNode, outerContext, positionInLoop);
                }
                else if (includeFileNode != null)
                {
                    ProcessIncludeFileNode(includeFileNode, outerContext);
                }
            }

            // do specific page numbering last so it doesn't get overridden
            IPageNumberModifier pageNumberModifier;
            // Applies to the first report instruction added under this node, and only if it has no
            // reset value yet. Descendants are processed first, so a deeper node's page-number
            // modifier keeps its value over this one.
            if (_instructions.Count > initialInstructionCount && CollationFlowHelper<TNode, TModifier>.TryGetModifier<IPageNumberModifier>(node, out pageNumberModifier))
            {
                int instrIndex = GetFirstReportInstructionIndex(initialInstructionCount);
                if (instrIndex != -1)
                {
                    ReportInstruction reportInstr = _instructions[instrIndex] as ReportInstruction;
                    if (reportInstr.ResetPageNumber == null)
                    {
                        reportInstr.ResetPageNumber = pageNumberModifier.StartPageNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Runs children in order with the same context and no loop position; the injected flag is
        /// not passed on.
        /// </summary>
        private void ProcessSequenceNode(ISequencedNode<TNode, TModifier> seqNode, DataContextDefinition outerContext)
        {
            foreach (TNode childNode in seqNode.Children)
            {
                ProcessNode(childNode, outerContext, seqNode.ChildCount, null);
            }
        }

        /// <summary>
        /// Runs all children once per repeat, with the same context and no loop position. After
        /// each pass, the repeat bookkeeping links that pass's instructions to the first pass.
        /// </summary>
        private void ProcessGroupNode(ICollationGroupNode<TNode, TModifier> groupNode, DataContextDefinition outerContext, int? positionInLoop, bool processingInjectedContext)
        {
            int repeatCount = GetRepeatCount(groupNode);
            for (int repeatIteration = 0; repeatIteration < repeatCount; repeatIteration++)
            {
                int prevCount = _instructions.Count;

                foreach (TNode childNode in groupNode.Children)
                {
                    ProcessNode(childNode, outerContext, groupNode.ChildCount, null, processingInjectedContext);
                }

                ProcessGroupRepeatProperties(groupNode, prevCount, repeatIteration);
            }
        }

        /// <summary>
        /// Chooses the data context for a run-report node, converting between context managers or
        /// injecting a temporary loop when the outer context does not match. It then filters the
        /// data and appends one report instruction per repeat. Processed items are recorded on the
        /// context so fall-through siblings can exclude them.
        /// </summary>
        private void ProcessRunReportNode(IRunReportNode<TNode, TModifier> runNode, DataContextDefinition outerContext, int? positionInLoop, bool processingInjectedContext)
        {
            // work out what context to use for processing, or if it needs an injected node
            DataContextDefinition currentContext = null;

            // Decides which branch below applies: same manager type, where only the context type
            // may differ, or different managers.
            bool contextManagersMatch = DataProviderHelper.IsEquivalentContextManagerType(runNode.RequiredContextManagerTypeName, outerContext.ContextManagerTypeFullName);

            // Fallback context when a conversion fails: the outer context, or a new empty context
            // when the node's manager supports conversion.
            DataContextDefinition resultContext = outerContext;
            if (DataProviderHelper.IsContextConversionSupported(runNode.RequiredContextManagerTypeName))
            {
                resultContext = new DataContextDefinition();
            }

            // With the same manager, a conversion is tried only when the outer principal's type
            // differs from the required type and the node has no explicit path from its parent.
            if (contextManagersMatch)
            {
                // if the contexts are for the same manager, we can apply path reversal as we like as long as the start is the same!
                if (outerContext.PrincipalItem != null && runNode.RequiredContextType != outerContext.PrincipalItem.ContextType && runNode.PathFromParent == null)
                {
                    // types differs, reversal might be possible
                    if (!DataProviderHelper.TryConvertContext(outerContext, runNode.RequiredContextManagerTypeName, runNode.RequiredContextType, runNode.RequiredSecondaryContextType, runNode.AllowedContextTypes, out currentContext))
                    {
                        currentContext = resultContext;
                    }
                }
            }
            else
            {
                // different managers using different context types means that the end of the primary chain has to match
                // since we can't handle any other context type difference
                DataContextType primaryType = outerContext.PrincipalItem != null ? outerContext.PrincipalItem.ContextType : DataContextType.None;
                // With different managers and matching principal types, the context is converted
                // to the node's manager while keeping the type.
                if (primaryType == runNode.RequiredContextType)
                {
                    if (!DataProviderHelper.TryConvertContext(outerContext, runNode.RequiredContextManagerTypeName, primaryType, runNode.RequiredSecondaryContextType, runNode.AllowedContextTypes, out currentContext))
                    {
                        currentContext = resultContext;
                    }
                }
                else if (runNode.PathFromParent == null)
                {
                    // Converts straight to the required type, or keeps the principal type when a
                    // conversion path exists. On success that path becomes PathFromParent on the
                    // cloned flow's node, so later visits of the same node take the injection
                    // branch below.
                    DataContextType newType = runNode.RequiredContextType;
                    if (runNode.PathFromConversion != null)
                    {
                        newType = primaryType;
                    }
                    if (DataProviderHelper.TryConvertContext(outerContext, runNode.RequiredContextManagerTypeName, newType, runNode.RequiredSecondaryContextType, runNode.AllowedContextTypes, out currentContext))
                    {
                        runNode.PathFromParent = runNode.PathFromConversion;
                    }
                    else
                    {
                        currentContext = resultContext;
                    }
                }
                else
                {
                    // do the injector node here
                    DataContextDefinition modifyContext = outerContext.Clone();
                    // The injected copy runs in a temporary loop over a clone of the outer
                    // context, and the original node adds nothing itself.
                    IRunReportNode<TNode, TModifier> injectNode = runNode.RuntimeClone() as IRunReportNode<TNode, TModifier>;
                    injectNode.PathFromParent = runNode.PathFromParent;
                    InjectLoopNode(injectNode, modifyContext);
                    return;
                }
            }

            // No conversion was attempted, so the outer context is used unchanged.
            if (currentContext == null)
            {
                currentContext = outerContext;
            }

            // The type check uses the outer principal. Unless the required type is None, equal to
            // it, or listed as allowed, the node is rerun inside a temporary loop that loads items
            // of the required type. Its copy then gets one pass per loaded item with
            // processingInjectedContext set.
            if (!(runNode.RequiredContextType == DataContextType.None ||
                (outerContext.PrincipalItem != null && (runNode.RequiredContextType == outerContext.PrincipalItem.ContextType ||
                runNode.AllowedContextTypes.Contains(outerContext.PrincipalItem.ContextType)))))
            {
                DataContextDefinition modifyContext = currentContext;
                InjectLoopNode(runNode.RuntimeClone() as IRunReportNode<TNode, TModifier>, modifyContext);
                return;
            }

            // The secondary type is loaded only when the node names one and the chosen context
            // holds none of it.
            if (runNode.RequiredSecondaryContextType != DataContextType.None && !currentContext.ContainsItemsOfType(runNode.RequiredSecondaryContextType))
            {
                // secondary required, attempt to load it into context
                LoadSecondaryTypeIntoContext(currentContext, runNode);
            }

            // filter data set now
            ReadOnlyCollection<DataContextPart> filteredItems;
            // Injected runs filter every item of the per-item context. Normal runs filter only the
            // principal item, and exclusions from earlier fall-through siblings still apply.
            if (processingInjectedContext)
            {
                filteredItems = FilterItems(runNode, currentContext.Items, currentContext.ExcludedItems);
            }
            else
            {
                filteredItems = FilterItems(runNode, new List<DataContextPart> { currentContext.PrincipalItem }.AsReadOnly(), currentContext.ExcludedItems);
            }
            // A node whose data is all filtered or excluded adds no instruction and records
            // nothing as processed.
            if (filteredItems.Count > 0)
            {
                bool suppressEmptyPages = CollationFlowHelper<TNode, TModifier>.CheckForModifier(
                    runNode, typeof(IOutputControlModifier));

                bool startNewOutputStream = CollationFlowHelper<TNode, TModifier>.CheckForModifier(
                    runNode, typeof(IOutputStreamBreakModifier));

                bool immediateOutputStream = CollationFlowHelper<TNode, TModifier>.CheckForModifier(
                    runNode, typeof(IOutputImmediateStreamModifier));

                int previousCount = _instructions.Count;
                int? firstOriginalIndex = null;

                // Attachments are worked out once and shared by every repeat instruction of this
                // node, so a prompt appears at most once per node visit.
                List<string> attachmentsFromPrompt = ProcessAttachmentsFromPrompt(runNode, currentContext, processingInjectedContext, filteredItems);

                // create instructions
                for (int repeatIteration = 0; repeatIteration < GetRepeatCount(runNode); repeatIteration++)
                {
                    // The selection is null when the context has no base type, the filtered items
                    // for injected runs, and the whole context otherwise.
                    ReportInstruction instr;
                    if (currentContext.BaseSelectedType != DataContextType.None)
                    {
                        if (processingInjectedContext)
                        {
                            instr = new ReportInstruction(runNode.OutputReportId, filteredItems);
                        }
                        else
                        {
                            instr = new ReportInstruction(runNode.OutputReportId, currentContext.Items);
                        }
                    }
                    else
                    {
                        instr = new ReportInstruction(runNode.OutputReportId, null);
                    }
                    instr.SuppressEmptyPages = suppressEmptyPages;
                    instr.StartNewOutputStream = startNewOutputStream;
                    instr.ImmediateOutputStream = immediateOutputStream;
                    instr.AttachmentsFromPrompt = attachmentsFromPrompt;

                    // The first repeat's index is passed back in, so later repeats point at it.
                    // Example: with 4 instructions already present and 3 repeats, indices 5 and 6
                    // get OriginalInstructionIndex 4.
                    firstOriginalIndex = AddInstruction(firstOriginalIndex, instr);
                }

                ProcessReportRepeatProperties(runNode, previousCount);

                // Recording the processed items lets loops and fall-through parents pass them up
                // and exclude them from later siblings.
                if (processingInjectedContext)
                {
                    currentContext.GetEditableProcessedItems().AddRange(filteredItems.ToArray());
                }
                else
                {
                    currentContext.GetEditableProcessedItems().Add(currentContext.PrincipalItem);
                }
            }
        }

        /// <summary>
        /// Works out extra email attachments for a report whose effective delivery is an email
        /// attachment or body. It reuses stored answers when allowed, and otherwise prompts through
        /// the attachment selector. The stored value for a key is a list whose first entry holds
        /// the prompt paths joined with '|' and whose later entries are the chosen attachments. Any
        /// other delivery type gives an empty list.
        /// </summary>
        private List<string> ProcessAttachmentsFromPrompt(IRunReportNode<TNode, TModifier> runNode, DataContextDefinition currentContext, bool processingInjectedContext, ReadOnlyCollection<DataContextPart> filteredItems)
        {
            List<string> attachmentsToUse = new List<string>();

            TOutputReport outputReport;
            TDeliveryDefinition deliveryDef;
            if (_scheme.TryGetOutputReportById(runNode.OutputReportId, out outputReport) && outputReport.TryGetDeliveryDefinition(out deliveryDef))
            {
                TDeliveryDefinition schemeDefault;
                // A report whose delivery target type is Inherit uses the scheme's default delivery
                // definition.
                if (deliveryDef.TargetType == TargetType.Inherit && _scheme.TryGetDeliveryDefinition(out schemeDefault))
                {
                    deliveryDef = schemeDefault;
                }
                // Only the two email delivery types carry additional attachments; other types
                // return the empty list.
                if (deliveryDef.TargetType == TargetType.EmailAttach || deliveryDef.TargetType == TargetType.EmailBody)
                {
                    DeliveryFieldSet targetFields = DeliveryDefinitionHelper.CalculateFieldsToResolve(deliveryDef);
                    if (targetFields.HasFlag(DeliveryFieldSet.AdditionalAttachments))
                    {
                        // resolving the symbols needs a report instruction, so work on a copy of the delivery definition
                        deliveryDef = (TDeliveryDefinition)deliveryDef.Clone();

                        // This instruction only feeds symbol resolution and is not added to the
                        // list; its selection follows the same rule as the real report
                        // instructions.
                        ReportInstruction instr;
                        if (currentContext.BaseSelectedType != DataContextType.None)
                        {
                            if (processingInjectedContext)
                            {
                                instr = new ReportInstruction(runNode.OutputReportId, filteredItems);
                            }
                            else
                            {
                                instr = new ReportInstruction(runNode.OutputReportId, currentContext.Items);
                            }
                        }
                        else
                        {
                            instr = new ReportInstruction(runNode.OutputReportId, null);
                        }
                        RDLParser parser = new RDLParser(outputReport.Template, outputReport.ReportDefinitionId);
                        Report report = parser.Parse();

                        try
                        {
                            // Resolution errors are logged and collation continues with the
                            // definition as it stands.
                            DeliveryDefinitionHelper.ResolveSymbols(deliveryDef, targetFields, instr, outputReport, report, false, false, new Dictionary<string, RuntimeSymbol>());
                        }
                        catch (Exception ex)
                        {
                            Connector.LogException(ex);
                        }
                    }

                    // With no base type the key is the node id alone, so every visit shares one
                    // answer; otherwise the key also covers the filtered items, so each data
                    // selection keeps its own answer.
                    string runTimeKey = currentContext.BaseSelectedType == DataContextType.None ? runNode.Id.ToString() : RunTimeInputDictionary.MakeKey(runNode.Id, filteredItems);
                    List<string> initialAttachmentValues = null;
                    List<string> attachmentsForPrompt = new List<string>();

                    if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(runTimeKey))
                    {
                        // the first value holds the prompted paths joined with '|', the rest are the selected attachments
                        if (_isForSummary || !RepromptCommandInputForEachProcess)
                        {
                            // Reuse path: the stored attachments from entry 1 on are used without
                            // prompting. Example: stored ["dirA|dirB", "x.pdf", "y.pdf"] gives
                            // [x.pdf, y.pdf].
                            for (int index = 1; index < _runTimeInputValues[runTimeKey].Count; index++)
                            {
                                attachmentsToUse.Add(_runTimeInputValues[runTimeKey][index]);
                            }
                        }
                        else
                        {
                            // Reprompt path: entry 0 is split back into the prompt paths, and the
                            // previously chosen attachments are offered again. The same example
                            // gives initial [dirA, dirB] and prompts with [x.pdf, y.pdf].
                            initialAttachmentValues = new List<string>(_runTimeInputValues[runTimeKey][0].Split('|'));
                            for (int index = 1; index < _runTimeInputValues[runTimeKey].Count; index++)
                            {
                                attachmentsForPrompt.Add(_runTimeInputValues[runTimeKey][index]);
                            }
                        }
                    }
                    else
                    {
                        // No stored answer: each configured attachment marked for prompting is
                        // either listed as formatted placeholder text in summary mode or queued
                        // for the prompt.
                        foreach (AdditionalAttachment attachment in AdditionalAttachment.LoadFromXml(deliveryDef.AdditionalAttachments))
                        {
                            if (attachment.PromptForAttachments)
                            {
                                if (_isForSummary)
                                {
                                    attachmentsToUse.Add(string.Format(EngineResourceHelper.GetResourceString("DynamicStreams_PromptsForAttachmentFormat"), attachment.Path));
                                }
                                else
                                {
                                    attachmentsForPrompt.Add(attachment.Path);
                                }
                            }
                        }
                    }

                    // No prompt happens without a selector, so prompted attachments are then left
                    // out.
                    if (attachmentsForPrompt.Count > 0 && _attachmentSelector != null)
                    {
                        if (!IsInteractionAllowed)
                        {
                            FailCollationMethod("HeadlessProcessingHelper_PromptForAttachmentsError");
                        }

                        List<string> newlySelectedAttachments = null;
                        try
                        {
                            // A ProcessingAbortException from the selector is shown in a message
                            // box and rethrown; any other exception passes through without the
                            // message box.
                            newlySelectedAttachments = _attachmentSelector(outputReport, ref initialAttachmentValues, attachmentsForPrompt);
                        }
                        catch (ProcessingAbortException e)
                        {
                            MessageBox.Show(string.Format(EngineResourceHelper.GetResourceString("AttachmentSelection_ExceptionMessageFormat"), e.Message),
                                EngineResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            throw;
                        }

                        if (newlySelectedAttachments == null)
                        {
                            throw new ProcessingAbortException(EngineResourceHelper.GetResourceString("AttachmentSelection_Cancelled"));
                        }

                        attachmentsToUse.AddRange(newlySelectedAttachments);

                        // Stores the answer in the same layout read above: the joined prompt paths
                        // first, then each chosen attachment.
                        List<string> runTimeInputList = new List<string>();
                        runTimeInputList.Add(string.Join("|", initialAttachmentValues));
                        foreach (string value in attachmentsToUse)
                        {
                            runTimeInputList.Add(value);
                        }
                        if (_runTimeInputValues != null)
                        {
                            _runTimeInputValues[runTimeKey] = runTimeInputList;
                        }
                    }
                }
            }
            return attachmentsToUse;
        }

        /// <summary>
        /// Appends one processing-command instruction per repeat for a command node, prompting for
        /// input when the command is interactive. Data selection follows the same rules as report
        /// nodes. When ContextManager is null no instruction is made, but the items are still
        /// recorded as processed.
        /// </summary>
        private void ProcessCommandNode(IProcessingCommandNode<TNode, TModifier> commandNode, DataContextDefinition outerContext, int? positionInLoop, bool processingInjectedContext)
        {
            // Unlike report nodes, the temporary loop is built over the outer context itself, not
            // a clone.
            if (!(commandNode.RequiredContextType == DataContextType.None ||
                (outerContext.PrincipalItem != null && (commandNode.RequiredContextType == outerContext.PrincipalItem.ContextType || commandNode.AllowedContextTypes.Contains(outerContext.PrincipalItem.ContextType)))))
            {
                DataContextDefinition modifyContext = outerContext;
                InjectLoopNode(commandNode.RuntimeClone() as IProcessingCommandNode<TNode, TModifier>, modifyContext);
                return;
            }

            ReadOnlyCollection<DataContextPart> filteredItems;
            if (processingInjectedContext)
            {
                filteredItems = FilterItems(commandNode, outerContext.Items, outerContext.ExcludedItems);
            }
            else
            {
                filteredItems = FilterItems(commandNode, new List<DataContextPart> { outerContext.PrincipalItem }.AsReadOnly(), outerContext.ExcludedItems);
            }
            if (filteredItems.Count > 0)
            {
                int? firstOriginalIndex = null;
                if (ContextManager != null)
                {
                    string connectionString = DataProviderHelper.GetConnectionStringFromContextManager(ContextManager);
                    ProcessingCommand command = ContextManager.GetProcessingCommand(commandNode.CommandId);

                    TOutputReport firstOutputReport = _scheme.OutputReports[0];
                    // Report-wrapper schemes key settings by command id; others key them by node
                    // id.
                    Guid instanceId = _scheme.IsReportWrapper() ? commandNode.CommandId : commandNode.Id;
                    string settingValues = SettingsInitialiser(instanceId, command, _processCommandSettings);

                    for (int repeatIteration = 0; repeatIteration < GetRepeatCount(commandNode); repeatIteration++)
                    {
                        ProcessingCommandInstruction instr;
                        if (outerContext.BaseSelectedType != DataContextType.None)
                        {
                            if (processingInjectedContext)
                            {
                                instr = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, filteredItems);
                            }
                            else
                            {
                                instr = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, outerContext.Items);
                            }
                        }
                        else
                        {
                            instr = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, null);
                        }
                        instr.SettingValues = settingValues;

                        // Summary runs never prompt or read stored command input.
                        if (!_isForSummary && command is IInteractiveCommand)
                        {
                            if (!IsInteractionAllowed)
                            {
                                FailCollationMethod("HeadlessProcessingHelper_InteractiveProcessCommandError");
                            }

                            // With repeats the key is the same for every pass. Example:
                            // RepeatTimes 2 and no stored answer, with a store present: pass 1
                            // prompts and stores, and pass 2 finds the key and reuses it, or
                            // prompts again seeded with it when reprompting is on.
                            string runTimeKey = RunTimeInputDictionary.MakeKey(commandNode.Id, instr.CurrentDataSelection);
                            if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(runTimeKey))
                            {
                                if (RepromptCommandInputForEachProcess)
                                {
                                    IInteractiveCommand cmd = command as IInteractiveCommand;
                                    if (cmd != null)
                                    {
                                        // The command is switched into preview or normal execution
                                        // mode only around its prompt, then cleared.
                                        CollationFlowHelper<TNode, TModifier>.SetProcessingCommandExecutionMode(command, _isForPreview);
                                        SystemHelper.DispatcherExceptionFilter filter = new SystemHelper.DispatcherExceptionFilter();
                                        using (filter)
                                        using (ProgressHelper.BeginMonitoredUiTask(false, EngineResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_ProgressFormat"), command.Name))
                                        {
                                            instr.RuntimeInputValue = cmd.SelectInputValue(commandNode.ConfiguredValue, _runTimeInputValues[runTimeKey][0], instr.CurrentDataSelection);
                                        }
                                        // The new answer replaces the stored one, so the next
                                        // visit with this selection starts from it.
                                        _runTimeInputValues[runTimeKey] = RunTimeInputDictionary.MakeValue(instr.RuntimeInputValue);
                                        CollationFlowHelper<TNode, TModifier>.ClearProcessingCommandExecutionMode(command);
                                    }
                                }
                                else
                                {
                                    // Without reprompting, the stored first entry is reused as-is.
                                    instr.RuntimeInputValue = _runTimeInputValues[runTimeKey][0];
                                }
                            }
                            else
                            {
                                IInteractiveCommand cmd = command as IInteractiveCommand;
                                if (cmd != null)
                                {
                                    CollationFlowHelper<TNode, TModifier>.SetProcessingCommandExecutionMode(command, _isForPreview);
                                    SystemHelper.DispatcherExceptionFilter filter = new SystemHelper.DispatcherExceptionFilter();
                                    using (filter)
                                    using (ProgressHelper.BeginMonitoredUiTask(false, EngineResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_ProgressFormat"), command.Name))
                                    {
                                        instr.RuntimeInputValue = cmd.SelectInputValue(commandNode.ConfiguredValue, null, instr.CurrentDataSelection);
                                    }
                                    if (_runTimeInputValues != null)
                                    {
                                        // Add is safe here because the key was checked as absent
                                        // above.
                                        _runTimeInputValues.Add(runTimeKey, new List<string> { instr.RuntimeInputValue });
                                    }
                                    CollationFlowHelper<TNode, TModifier>.ClearProcessingCommandExecutionMode(command);
                                }
                            }
                        }

                        firstOriginalIndex = AddInstruction(firstOriginalIndex, instr);
                    }
                }

                if (processingInjectedContext)
                {
                    outerContext.GetEditableProcessedItems().AddRange(filteredItems.ToArray());
                }
                else
                {
                    outerContext.GetEditableProcessedItems().Add(outerContext.PrincipalItem);
                }
            }
        }

        /// <summary>
        /// Runs the loop's children once per item of the required type in the context. Missing
        /// items are loaded through associations first, and the items are optionally sorted and
        /// then filtered by the loop's own modifiers. An injected loop runs only its single
        /// injected child per item. A normal loop supports repeats and sieve children.
        /// </summary>
        private void ProcessContextLoopNode(IContextLoopNode<TNode, TModifier> loopNode, DataContextDefinition outerContext, bool injectedContextLoop)
        {
            // Items are loaded only when none of the required type are present.
            if (!outerContext.ContainsItemsOfType(loopNode.RequiredContextType))
            {
                // need to load the selected data, probably through association
                LoadTypeIntoContext(outerContext, loopNode);
            }

            // The loop iterates only the items of the required type, not the whole context.
            ReadOnlyCollection<DataContextPart> dataSet = outerContext.GetItemsOfType(loopNode.RequiredContextType).AsReadOnly();

            // sort when applicable
            ISortModifier sortModifier;
            // The outer principal item is passed to each sort's Prepare as the reference item.
            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<ISortModifier>(loopNode, out sortModifier))
            {
                using (ProgressHelper.BeginMonitoredUiTask(false, EngineResourceHelper.GetResourceString("CollationProcessor_LoopNodeSort_ProgressFormat"), loopNode.Name))
                {
                    dataSet = SortItems(dataSet, sortModifier, outerContext.PrincipalItem);
                }
            }
            ReadOnlyCollection<DataContextPart> unfilteredDataSet = dataSet;
            // Exclusions are not applied to the loop set itself; each item's context inherits them
            // so child nodes apply them.
            ReadOnlyCollection<DataContextPart> filteredDataSet = FilterItems(loopNode, unfilteredDataSet, null);

            if (!injectedContextLoop)
            {
                List<TNode> fallThroughProcessedNodes = new List<TNode>();
                // Repeats run the whole loop again, so items come out in the order 1..n, then 1..n
                // again, rather than each item repeated in place.
                int repeatCount = GetRepeatCount(loopNode);
                for (int repeatIteration = 0; repeatIteration < repeatCount; repeatIteration++)
                {
                    int prevCount = _instructions.Count;
                    // Cleared per repeat so each repeat pass runs every sieve child once again.
                    fallThroughProcessedNodes.Clear();
                    foreach (DataContextPart part in filteredDataSet)
                    {
                        // Each item gets its own context made of the outer data related to it
                        // through the traversal paths, with the item as principal and the outer
                        // exclusions carried over.
                        DataContextDefinition newContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, part, _traversalPaths);
                        newContext.PrincipalItem = part;
                        newContext.BaseSelectedType = part.ContextType;
                        newContext.GetEditableExcludedItems().AddRange(outerContext.ExcludedItems);

                        foreach (TNode childNode in loopNode.Children)
                        {
                            if (!fallThroughProcessedNodes.Contains(childNode))
                            {
                                // Sieve children are remembered so that later items skip them.
                                IFallThroughNode<TNode, TModifier> fallThroughNode = childNode as IFallThroughNode<TNode, TModifier>;
                                // A sieve child gets a context made of every filtered item, with
                                // the first item as principal, and is run only once per repeat
                                // pass. The indexing needs a non-empty set, which holds here
                                // because the outer foreach only runs when items exist.
                                if (fallThroughNode != null && fallThroughNode.FallThroughType == FallThroughType.Sieve)
                                {
                                    // sieve nodes are intentionally scoped to the parent group and not any nodes in the loop. Completely different to default fall-through behaviour
                                    newContext = new DataContextDefinition();
                                    foreach (DataContextPart newPart in filteredDataSet)
                                    {
                                        newContext.AddItem(newPart);
                                    }
                                    newContext.PrincipalItem = filteredDataSet[0];
                                    newContext.BaseSelectedType = filteredDataSet[0].ContextType;
                                    newContext.GetEditableExcludedItems().AddRange(outerContext.ExcludedItems);
                                    fallThroughProcessedNodes.Add(childNode);
                                }
                                // The position is 1-based for interval modifiers; IndexOf finds it
                                // by searching the filtered set.
                                ProcessNode(childNode, newContext, filteredDataSet.Count, filteredDataSet.IndexOf(part) + 1);
                            }
                        }
                        // Items processed under this item pass up to the outer context, so a
                        // fall-through parent can exclude them.
                        outerContext.GetEditableProcessedItems().AddRange(newContext.ProcessedItems);
                    }

                    // Links this repeat pass's instructions to the first pass and sets
                    // page-numbering actions.
                    ProcessGroupRepeatProperties(loopNode, prevCount, repeatIteration);
                }
            }
            else
            {
                // initialise a new context with the relevant item, only have to deal with a single descendent node context because of directly injected nodes
                // unlike the case above where it's a straightforward loop, this is injecting the right piece in the right place
                if (filteredDataSet.Count > 0)
                {
                    // Only Children[0] is run, since a temporary loop holds just the injected
                    // node. There is no repeat loop here, and the child's own repeat modifier
                    // still applies.
                    foreach (DataContextPart part in filteredDataSet)
                    {
                        DataContextDefinition newContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, part, _traversalPaths);
                        newContext.PrincipalItem = part;
                        newContext.BaseSelectedType = part.ContextType;
                        newContext.GetEditableExcludedItems().AddRange(outerContext.ExcludedItems);
                        ProcessNode(loopNode.Children[0], newContext, filteredDataSet.Count, null, true);
                        outerContext.GetEditableProcessedItems().AddRange(newContext.ProcessedItems);
                    }
                }
            }
        }

        /// <summary>
        /// Gives its children first-match behaviour: items handled by one child are added to the
        /// exclusions seen by later children. A sieve node inside a loop instead hands each child
        /// every not-yet-excluded item in turn.
        /// </summary>
        private void ProcessFallThroughNode(IFallThroughNode<TNode, TModifier> fallthroughNode, DataContextDefinition outerContext, int? positionInLoop)
        {
            DataContextDefinition newContext = outerContext.Clone();
            // ensure previous processed items are blanked out, otherwise OR-logic from any previous peer fallthrough will apply
            newContext.GetEditableProcessedItems().Clear();

            // The sieve form needs a loop position; a sieve outside a loop uses the default form.
            if (positionInLoop != null && fallthroughNode.FallThroughType == FallThroughType.Sieve)
            {
                foreach (TNode childNode in fallthroughNode.Children)
                {
                    // Example: items [a, b, c] where child 1 accepts only a. Child 1 processes a,
                    // which is then excluded, so child 2 only sees b and c.
                    foreach (DataContextPart part in newContext.Items)
                    {
                        if (!newContext.ExcludedItems.Contains(part))
                        {
                            DataContextDefinition subContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, part, _traversalPaths);
                            subContext.PrincipalItem = part;
                            subContext.BaseSelectedType = part.ContextType;
                            subContext.GetEditableExcludedItems().AddRange(newContext.ExcludedItems);
                            // Repeats come from the parent's repeat modifier, and each repeat uses
                            // the same per-item context.
                            for (int repeatIteration = 0; repeatIteration < GetRepeatCount(fallthroughNode.Parent); repeatIteration++)
                            {
                                ProcessNode(childNode, subContext, fallthroughNode.ChildCount, positionInLoop);
                            }
                            // Excluding what was just processed stops later items and children
                            // from handling it again.
                            newContext.GetEditableExcludedItems().AddRange(subContext.ProcessedItems);
                            outerContext.GetEditableProcessedItems().AddRange(subContext.ProcessedItems);
                        }
                    }
                }
            }
            else
            {
                // default fallthrough setup, each node will have the same context
                foreach (TNode childNode in fallthroughNode.Children)
                {
                    // Example: child 1 processes principal p, so p joins the exclusions and child
                    // 2's filter drops it; processed items are then cleared for the next child.
                    ProcessNode(childNode, newContext, fallthroughNode.ChildCount, positionInLoop);
                    newContext.GetEditableExcludedItems().AddRange(newContext.ProcessedItems);
                    outerContext.GetEditableProcessedItems().AddRange(newContext.ProcessedItems);
                    newContext.GetEditableProcessedItems().Clear();
                }
            }
        }

        /// <summary>
        /// Builds an include-file instruction over the whole outer context and resolves interactive
        /// input where the definition asks for it. Non-interactive or unknown definitions are added
        /// as they are. An interactive one outside summary mode is added only when a value was
        /// chosen.
        /// </summary>
        private void ProcessIncludeFileNode(IIncludeFileNode<TNode, TModifier> includeFileNode, DataContextDefinition outerContext)
        {
            // The connection string comes from the first context manager that knows the
            // include-file id, falling back to the primary manager.
            string includeConnectionString = GetConnectionStringForIncludeFileId(includeFileNode.IncludeFileId, _contextManager, _scheme);
            IncludeFileInstruction instruction = new IncludeFileInstruction(
                includeFileNode.IncludeFileId,
                includeFileNode.ConfiguredValue,
                includeFileNode.TreatLoadFailuresAsWarnings,
                includeConnectionString,
                outerContext.Items);
            if (_isForSummary)
            {
                // Summary runs also record the node id on the instruction.
                instruction.IncludeFileNodeId = includeFileNode.Id;
            }

            bool includeInstruction = true;

            Guid id = includeFileNode.IncludeFileId;

            IncludeFileDefinition includeFileDefinition;
            if (TryFindIncludeFileDefinition(id, _scheme, _contextManager, out includeFileDefinition))
            {
                instruction.Description = includeFileDefinition.Description;

                if (includeFileDefinition is IInteractiveIncludeFile || includeFileDefinition is IInteractiveIncludeMultipleFiles)
                {
                    if (!IsInteractionAllowed)
                    {
                        FailCollationMethod("HeadlessProcessingHelper_InteractiveIncludeFileError");
                    }

                    // Only preview runs collect these ids.
                    if (_interactiveIncludeFileIds != null)
                    {
                        _interactiveIncludeFileIds.Add(id);
                    }

                    // Multiple selection needs both the definition's AllowMultiple flag and the
                    // multi-file interface.
                    instruction.ResolveMultiple = includeFileDefinition.AllowMultiple && includeFileDefinition is IInteractiveIncludeMultipleFiles;

                    string runTimeValueKey = RunTimeInputDictionary.MakeKey(includeFileNode.Id, instruction.CurrentDataSelection);
                    List<string> initialValues = new List<string>();
                    if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(runTimeValueKey))
                    {
                        // Summary runs and runs without reprompting reuse the stored value;
                        // otherwise the stored value seeds a new prompt.
                        if (_isForSummary || !RepromptCommandInputForEachProcess)
                        {
                            instruction.RunTimeInputValues = _runTimeInputValues[runTimeValueKey];
                        }
                        else
                        {
                            DoInteractiveIncludeFileInput(runTimeValueKey, instruction, includeFileDefinition, _runTimeInputValues[runTimeValueKey]);
                        }
                    }
                    else
                    {
                        // Summary runs with no stored value skip the prompt and keep the
                        // instruction.
                        if (!_isForSummary)
                        {
                            DoInteractiveIncludeFileInput(runTimeValueKey, instruction, includeFileDefinition, initialValues);
                        }
                    }

                    if (!_isForSummary)
                    {
                        // A cancelled or empty selection drops the instruction in normal runs.
                        includeInstruction = (instruction.RunTimeInputValues != null && instruction.RunTimeInputValues.Count > 0);
                    }
                }
            }

            if (includeInstruction)
            {
                // Include instructions are added with no original index link.
                AddInstruction(null, instruction);
            }
        }

        /// <summary>
        /// Prompts for one or several include files inside a progress task and stores the outcome
        /// under the given key. A single-file prompt is seeded only when exactly one initial value
        /// exists. An empty path becomes null, and that null is stored too.
        /// </summary>
        private void DoInteractiveIncludeFileInput(string runTimeValueKey, IncludeFileInstruction includeFileInstruction, IncludeFileDefinition includeFileDefinition, List<string> initialValues)
        {
            SystemHelper.DispatcherExceptionFilter filter = new SystemHelper.DispatcherExceptionFilter();
            using (filter)
            using (ProgressHelper.BeginMonitoredUiTask(false, EngineResourceHelper.GetResourceString("CollationProcessor_IncludeFileInput_ProgressFormat"), includeFileDefinition.Description))
            {
                if (includeFileDefinition.AllowMultiple && includeFileDefinition is IInteractiveIncludeMultipleFiles)
                {
                    IInteractiveIncludeMultipleFiles multiInput = (includeFileDefinition as IInteractiveIncludeMultipleFiles);
                    includeFileInstruction.RunTimeInputValues = multiInput.SelectMultipleFiles(
                        includeFileInstruction.ConfiguredValue, initialValues, includeFileInstruction.CurrentDataSelection);
                }
                else
                {
                    string initialValue = null;
                    if (initialValues != null && initialValues.Count == 1)
                    {
                        initialValue = initialValues[0];
                    }
                    string filePath = (includeFileDefinition as IInteractiveIncludeFile).SelectFile(
                        includeFileInstruction.ConfiguredValue, initialValue, includeFileInstruction.CurrentDataSelection);
                    if (string.IsNullOrEmpty(filePath))
                    {
                        includeFileInstruction.RunTimeInputValues = null;
                    }
                    else
                    {
                        includeFileInstruction.RunTimeInputValues = RunTimeInputDictionary.MakeValue(filePath);
                    }
                }
            }

            if (_runTimeInputValues != null)
            {
                _runTimeInputValues[runTimeValueKey] = includeFileInstruction.RunTimeInputValues;
            }
        }

        /// <summary>
        /// Searches in order: the primary manager, then each other manager declared in the scheme's
        /// report templates, skipping the same instance. If none knows the id, the primary
        /// manager's own connection string is used.
        /// </summary>
        private static string GetConnectionStringForIncludeFileId(Guid includeFileId, IContextManager primaryContextManager, TScheme scheme)
        {
            string includeConnectionString;
            if (DataProviderHelper.TryGetConnectionStringForIncludeFileId(includeFileId, primaryContextManager, out includeConnectionString))
            {
                return includeConnectionString;
            }

            foreach (IContextManager testContextManager in GetContextManagersFromScheme(scheme))
            {
                if (!object.ReferenceEquals(testContextManager, primaryContextManager))
                {
                    if (DataProviderHelper.TryGetConnectionStringForIncludeFileId(includeFileId, testContextManager, out includeConnectionString))
                    {
                        return includeConnectionString;
                    }
                }
            }

            return DataProviderHelper.GetConnectionStringFromContextManager(primaryContextManager);
        }

        /// <summary>
        /// Searches the primary manager first, then the scheme's other managers, skipping any whose
        /// type name equals the primary's. A manager of the same type is skipped even when it is a
        /// different instance. Only managers that enumerate include files are asked.
        /// </summary>
        private static bool TryFindIncludeFileDefinition(Guid includeFileId, TScheme scheme, IContextManager contextManager, out IncludeFileDefinition includeFileDefinition)
        {
            IIncludeFileEnumerator primaryEnumerator = contextManager as IIncludeFileEnumerator;
            if (primaryEnumerator != null)
            {
                includeFileDefinition = DataProviderHelper.FindIncludeFileDefinition(includeFileId, primaryEnumerator);
                if (includeFileDefinition != null)
                {
                    return true;
                }
            }

            // With no primary manager the name to skip is empty, so every scheme manager is tried.
            string prevTypeName = string.Empty;
            if (contextManager != null)
            {
                prevTypeName = contextManager.GetType().FullName;
            }
            foreach (IContextManager testContextManager in GetContextManagersFromScheme(scheme))
            {
                if (testContextManager.GetType().FullName != prevTypeName)
                {
                    IIncludeFileEnumerator enumerator = testContextManager as IIncludeFileEnumerator;
                    if (enumerator != null)
                    {
                        includeFileDefinition = DataProviderHelper.FindIncludeFileDefinition(includeFileId, enumerator);
                        if (includeFileDefinition != null)
                        {
                            return true;
                        }
                    }
                }
            }

            includeFileDefinition = null;
            return false;
        }

        /// <summary>
        /// Wraps a node in a temporary loop over its required context type and runs it per item in
        /// injected mode. The loop copies the node's context requirements, paths, parent and
        /// modifiers, so the node's filters and sorts apply to the loop's item set as well. If the
        /// flow cannot create the loop node, nothing is produced.
        /// </summary>
        private void InjectLoopNode(IContextBasedNode<TNode, TModifier> node, DataContextDefinition outerContext)
        {
            IContextLoopNode<TNode, TModifier> temporaryLoopNode;
            if (_flow.TryCreateNode<IContextLoopNode<TNode, TModifier>>("temporary", out temporaryLoopNode))
            {
                temporaryLoopNode.RequiredContextType = node.RequiredContextType;
                temporaryLoopNode.AllowedContextTypes = node.AllowedContextTypes;
                IList<TModifier> destList = temporaryLoopNode.GetEditableModifiers();
                foreach (TModifier modifier in node.Modifiers)
                {
                    destList.Add(modifier);
                }
                temporaryLoopNode.Parent = node.Parent;
                temporaryLoopNode.PathFromParent = node.PathFromParent;

                temporaryLoopNode.RequiredContextManagerTypeName = node.RequiredContextManagerTypeName;
                temporaryLoopNode.PathFromConversion = node.PathFromConversion;

                // The node becomes the loop's only child, which ProcessContextLoopNode relies on
                // when it reads Children[0].
                CollationFlowHelper<TNode, TModifier>.AddChild(temporaryLoopNode, node);

                // force injection of parent
                ProcessContextLoopNode(temporaryLoopNode, outerContext, true);
            }
        }

        /// <summary>
        /// Returns the repeat modifier's RepeatTimes, or 1 without one; a value of 0 means the
        /// node's loops run no pass.
        /// </summary>
        private static int GetRepeatCount(ICollationFlowNode<TNode, TModifier> node)
        {
            int repeatCount;

            IRepeatModifier repeatModifier;
            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<IRepeatModifier>(node, out repeatModifier))
            {
                repeatCount = repeatModifier.RepeatTimes;
            }
            else
            {
                repeatCount = 1;
            }

            return repeatCount;
        }

        /// <summary>
        /// A null node is excluded. A node without a dynamic modifier, or whose modifier has
        /// dynamic inclusion off, is included; otherwise the modifier's IsNodeIncluded flag
        /// decides.
        /// </summary>
        private static bool IsNodeIncluded(TNode node)
        {
            IDynamicModifier dynamicModifier;

            return node != null && (!CollationFlowHelper<TNode, TModifier>.TryGetModifier<IDynamicModifier>(node, out dynamicModifier) || (!dynamicModifier.HasDynamicInclusion || dynamicModifier.IsNodeIncluded));
        }

        /// <summary>
        /// Linear scan from startIndex; -1 when no report instruction follows. Example: [Command,
        /// Report, Include] from 0 returns 1.
        /// </summary>
        private int GetFirstReportInstructionIndex(int startIndex)
        {
            int index = startIndex;
            while (index < _instructions.Count && !(_instructions[index] is ReportInstruction))
            {
                index ++;
            }
            if (index != _instructions.Count)
            {
                return index;
            }

            return -1;
        }

        /// <summary>
        /// Scans the whole list from its end, not just one node's instructions; -1 for a list with
        /// no report instruction.
        /// </summary>
        private int GetLastReportInstructionIndex()
        {
            int index = _instructions.Count - 1;
            while (index >= 0 && !(_instructions[index] is ReportInstruction))
            {
                index --;
            }

            return index;
        }

        /// <summary>
        /// The first call of a series passes null and gets back the new instruction's own index,
        /// leaving that instruction's OriginalInstructionIndex unset. Later calls pass that index
        /// back, so each later instruction points at the first one.
        /// </summary>
        private int? AddInstruction(int? originalInstructionIndex, BaseInstruction instruction)
        {
            _instructions.Add(instruction);

            if (originalInstructionIndex == null)
            {
                originalInstructionIndex = _instructions.Count - 1;
            }
            else
            {
                _instructions[_instructions.Count - 1].OriginalInstructionIndex = originalInstructionIndex;
            }

            return originalInstructionIndex;
        }

        private bool IsEmailDeliveryTarget(TDeliveryDefinition deliveryDef)
        {
            // The scheme's own delivery definition is passed with the report's target.
            return DeliveryDefinitionHelper.IsEmailDeliveryTarget(deliveryDef, _scheme.DeliveryDefinition);
        }

        /// <summary>
        /// For a run-report node repeated more than once, links the repeats' artifacts to the first
        /// one and sets page-numbering actions. Example: repeats at indices 4, 5 and 6 with
        /// ReuseArtifacts give 5 and 6 a reuse index of 4. With KeepPageNumbers they get Repeat,
        /// NextRepeat and EndRepeat.
        /// </summary>
        private void ProcessReportRepeatProperties(IRunReportNode<TNode, TModifier> node, int prevInstructionCount)
        {
            // projections have no repeats, exit early
            if (_isForSummary)
            {
                return;
            }

            IRepeatModifier repeat;
            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<IRepeatModifier>(node, out repeat) && repeat.RepeatTimes > 1)
            {
                // The first index is searched from this node's first added instruction, while the
                // last is the last report instruction in the whole list, which is this node's last
                // one.
                int startIndex = GetFirstReportInstructionIndex(prevInstructionCount);
                int endIndex = GetLastReportInstructionIndex();
                if (startIndex != -1 && endIndex != -1)
                {
                    if (repeat.ReuseArtifacts)
                    {
                        // the first instruction is the original, every later repeat reuses its artifacts
                        for (int index = startIndex + 1; index <= endIndex; index++)
                        {
                            ReportInstruction reportInstruction = _instructions[index] as ReportInstruction;
                            if (reportInstruction != null)
                            {
                                UpdateReuseArtifactsIndex(reportInstruction, startIndex);
                            }
                        }
                    }

                    if (repeat.KeepPageNumbers)
                    {
                        KeepReportPageNumbers(startIndex, endIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Called after each pass of a repeated group or loop. Every pass after the first links
        /// each of its report instructions to the one at the same offset in the first pass, then
        /// page-numbering actions are set for the pass.
        /// </summary>
        private void ProcessGroupRepeatProperties(ICollationFlowNode<TNode, TModifier> node, int prevInstructionCount, int repeatIteration)
        {
            // projections have no repeats, exit early
            if (_isForSummary)
            {
                return;
            }

            IRepeatModifier repeat;
            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<IRepeatModifier>(node, out repeat) && repeat.RepeatTimes > 1)
            {
                bool isFirstRepeat = repeatIteration == 0;
                bool isLastRepeat = repeatIteration == repeat.RepeatTimes - 1;

                // The number of instructions added by this pass alone; the offset mapping below
                // assumes every pass added the same number.
                int instrCount = _instructions.Count - prevInstructionCount;
                int firstReportInstrIndex = GetFirstReportInstructionIndex(prevInstructionCount);
                int lastReportInstrIndex = GetLastReportInstructionIndex();

                if (firstReportInstrIndex != -1 && lastReportInstrIndex != -1)
                {
                    if (!isFirstRepeat)
                    {
                        for (int index = firstReportInstrIndex; index <= lastReportInstrIndex; index++)
                        {
                            ReportInstruction reportInstr = _instructions[index] as ReportInstruction;
                            if (reportInstr != null)
                            {
                                // Example: three instructions per pass, with the first pass at
                                // 10..12; in pass 2 the instruction at 17 maps to 17 - 3 * 2 = 11.
                                // IsValidOriginalInstruction then checks that both have the same
                                // report and selection.
                                int repeatOriginalIndex = index - instrCount * repeatIteration;

                                UpdateOriginalInstructionIndex(reportInstr, repeatOriginalIndex);

                                if (repeat.ReuseArtifacts)
                                {
                                    UpdateReuseArtifactsIndex(reportInstr, repeatOriginalIndex);
                                }
                            }
                        }
                    }

                    if (repeat.KeepPageNumbers)
                    {
                        KeepGroupPageNumbers(isFirstRepeat, isLastRepeat, firstReportInstrIndex, lastReportInstrIndex);
                    }
                }
            }
        }

        /// <summary>
        /// When the instruction has no reuse index, it takes the candidate if the candidate is a
        /// valid original. When it already has one, for example from an inner repeat, it takes the
        /// ReuseArtifactsIndex recorded on the instruction it points at.
        /// </summary>
        private void UpdateReuseArtifactsIndex(ReportInstruction reportInstruction, int repeatOriginalIndex)
        {
            int? reuseArtifactsIndex = reportInstruction.ReuseArtifactsIndex;
            if (reuseArtifactsIndex == null)
            {
                if (IsValidOriginalInstruction(repeatOriginalIndex, reportInstruction))
                {
                    reportInstruction.ReuseArtifactsIndex = repeatOriginalIndex;
                }
            }
            else
            {
                ReportInstruction reportInstrOriginal = (ReportInstruction)_instructions[reuseArtifactsIndex.Value];
                reportInstruction.ReuseArtifactsIndex = reportInstrOriginal.ReuseArtifactsIndex;
            }
        }

        /// <summary>
        /// Same rule as UpdateReuseArtifactsIndex, applied to OriginalInstructionIndex.
        /// </summary>
        private void UpdateOriginalInstructionIndex(ReportInstruction reportInstruction, int repeatOriginalIndex)
        {
            int? originalInstructionIndex = reportInstruction.OriginalInstructionIndex;
            if(originalInstructionIndex == null)
            {
                if(IsValidOriginalInstruction(repeatOriginalIndex, reportInstruction))
                {
                    reportInstruction.OriginalInstructionIndex = repeatOriginalIndex;
                }
            }
            else
            {
                reportInstruction.OriginalInstructionIndex = _instructions[originalInstructionIndex.Value].OriginalInstructionIndex;
            }
        }

        /// <summary>
        /// Marks the first repeat Repeat, each report instruction in between NextRepeat, and the
        /// last EndRepeat. Both ends are cast directly because callers locate them as report
        /// instructions.
        /// </summary>
        private void KeepReportPageNumbers(int firstReportIndex, int lastReportIndex)
        {
            ((ReportInstruction)_instructions[firstReportIndex]).PageNumberingActions.Add(PageNumberingAction.Repeat);

            for (int index = firstReportIndex + 1; index < lastReportIndex; index++)
            {
                ReportInstruction reportInstr = _instructions[index] as ReportInstruction;
                if (reportInstr != null)
                {
                    reportInstr.PageNumberingActions.Add(PageNumberingAction.NextRepeat);
                }
            }

            ((ReportInstruction)_instructions[lastReportIndex]).PageNumberingActions.Add(PageNumberingAction.EndRepeat);
        }

        /// <summary>
        /// Sets the actions for one group pass. With one report instruction per pass, it gets
        /// Repeat, NextRepeat or EndRepeat by pass. With several, the first gets GroupRepeat on
        /// pass 1 and NextGroupRepeat after, middles get ContinueGroup, and the last gets
        /// EndGroupRepeat only on the final pass. Example: three passes of two reports give
        /// GroupRepeat and ContinueGroup, then NextGroupRepeat and ContinueGroup, then
        /// NextGroupRepeat and EndGroupRepeat.
        /// </summary>
        private void KeepGroupPageNumbers(bool isFirstRepeat, bool isLastRepeat, int firstReportIndex, int lastReportIndex)
        {
            // the instruction block for a group node can consist of a single report instruction or many
            if (firstReportIndex == lastReportIndex)
            {
                ReportInstruction inst = (ReportInstruction)_instructions[firstReportIndex];
                if (isFirstRepeat)
                {
                    inst.PageNumberingActions.Add(PageNumberingAction.Repeat);
                }
                else if (isLastRepeat)
                {
                    inst.PageNumberingActions.Add(PageNumberingAction.EndRepeat);
                }
                else
                {
                    inst.PageNumberingActions.Add(PageNumberingAction.NextRepeat);
                }
            }
            else
            {
                ((ReportInstruction)_instructions[firstReportIndex]).PageNumberingActions.Add(
                    isFirstRepeat ? PageNumberingAction.GroupRepeat : PageNumberingAction.NextGroupRepeat);

                for (int index = firstReportIndex + 1; index < lastReportIndex; index++)
                {
                    ReportInstruction reportInstr = _instructions[index] as ReportInstruction;
                    if (reportInstr != null)
                    {
                       reportInstr.PageNumberingActions.Add(PageNumberingAction.ContinueGroup);
                    }
                }

                ((ReportInstruction)_instructions[lastReportIndex]).PageNumberingActions.Add(
                    isLastRepeat ? PageNumberingAction.EndGroupRepeat : PageNumberingAction.ContinueGroup);
            }
        }

        /// <summary>
        /// A candidate counts only if it is in range, is a report instruction, runs the same report
        /// and has the same data selection, so a shifted offset cannot link unrelated instructions.
        /// </summary>
        private bool IsValidOriginalInstruction(int originalIndex, ReportInstruction duplicateInstruction)
        {
            if (originalIndex >= 0 && originalIndex < _instructions.Count)
            {
                ReportInstruction originalInstruction = _instructions[originalIndex] as ReportInstruction;
                return originalInstruction != null && originalInstruction.RunReportId == duplicateInstruction.RunReportId &&
                  DataContextHelper.AreContextCollectionsTheSame(originalInstruction.CurrentDataSelection, duplicateInstruction.CurrentDataSelection);
            }

            return false;
        }

        /// <summary>
        /// Fetches the DataSort objects named by the modifier, orders them by configured sequence
        /// and prepares each with the items, its configured value and the outer principal item. It
        /// then sorts a copy of the items. List.Sort is not stable, so items equal under every sort
        /// may change relative order.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> SortItems(ReadOnlyCollection<DataContextPart> items, ISortModifier sortModifier, DataContextPart outerContextPart)
        {
            // grab sorts and apply them to the supplied data set
            List<DataSort> usedSorts = new List<DataSort>(_contextManager.GetSorts(sortModifier.Sequences.Keys.ToList().AsReadOnly()));
            usedSorts.Sort(new SortSequenceComparer(sortModifier.Sequences));

            // initialise sorts which need it
            foreach (DataSort sort in usedSorts)
            {
                // ConfiguredValues must hold an entry for every sort returned by the context
                // manager.
                sort.Prepare(items, sortModifier.ConfiguredValues[sort.Id], outerContextPart);
            }

            // now program sorts in
            List<DataContextPart> dataParts = new List<DataContextPart>(items);
            dataParts.Sort(new SortDataComparer(usedSorts, sortModifier.SortOrders));

            return dataParts.AsReadOnly();
        }

        /// <summary>
        /// Applies the node's filter modifier, if any, and then removes excluded items. With
        /// neither present, the input collection itself is returned.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> FilterItems(
            ICollationFlowNode<TNode, TModifier> node,
            ReadOnlyCollection<DataContextPart> itemsToFilter,
            ReadOnlyCollection<object> excludedItems)
        {
            ReadOnlyCollection<DataContextPart> filteredItems;
            IFilterModifier filterModifier;
            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<IFilterModifier>(node, out filterModifier))
            {
                filteredItems = ApplyFilterModifier(itemsToFilter, filterModifier);
            }
            else
            {
                filteredItems = itemsToFilter;
            }

            if (excludedItems != null && excludedItems.Count > 0)
            {
                // make a shallow copy so we can work with it with certainty

                List<DataContextPart> modifiedFilteredItems = filteredItems.ToList();
                // The index only advances when nothing is removed, so consecutive excluded items
                // are all dropped. Example: [a, b, c] with b and c excluded leaves [a].
                for (int index = 0; index < modifiedFilteredItems.Count;)
                {
                    if (excludedItems.Contains(modifiedFilteredItems[index]))
                    {
                        modifiedFilteredItems.RemoveAt(index);
                    }
                    else
                    {
                        index++;
                    }
                }
                filteredItems = modifiedFilteredItems.AsReadOnly();
            }

            return filteredItems;
        }

        /// <summary>
        /// Groups the items by context type and applies only the filters that support each type.
        /// Items of a type with no filters pass through. Results come out grouped by type in key
        /// order, not in the input order. Each filter used is prepared with all items of its type
        /// and recorded for ReportFinished.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> ApplyFilterModifier(ReadOnlyCollection<DataContextPart> itemsToFilter, IFilterModifier filterModifier)
        {
            List<DataContextPart> resultItems = new List<DataContextPart>(itemsToFilter.Count);

            ReadOnlyCollection<DataFilter> includeFilters = _contextManager.GetFilters(filterModifier.IncludeFilterIds.AsReadOnly());
            ReadOnlyCollection<DataFilter> excludeFilters = _contextManager.GetFilters(filterModifier.ExcludeFilterIds.AsReadOnly());

            MultiMap<DataContextType, DataContextPart> partsByType = IndexContextPartsByType(itemsToFilter);
            MultiMap<DataContextType, DataFilter> includeFiltersByType = IndexFiltersByType(includeFilters, true);
            MultiMap<DataContextType, DataFilter> excludeFiltersByType = IndexFiltersByType(excludeFilters, false);

            IEnumerable<DataFilter> matchedFilters = null;
            IEnumerable<DataContextPart> matchedParts = null;

            // initialise any of the filters we have, with the relevant subset of the items provided
            // this is really a safe short circuit operation because the relevant parts will be empty
            // for those types
            foreach (DataContextType dataType in partsByType.Keys)
            {
                // One subset per type, created on first need and shared by that type's include and
                // exclude filters.
                ReadOnlyCollection<DataContextPart> partSubset = null;
                if (partsByType.TryGetValues(dataType, out matchedParts))
                {
                    if (includeFiltersByType.TryGetValues(dataType, out matchedFilters))
                    {
                        foreach (DataFilter dataFilter in matchedFilters)
                        {
                            if (partSubset == null)
                            {
                                partSubset = new List<DataContextPart>(matchedParts).AsReadOnly();
                            }
                            dataFilter.Prepare(partSubset, filterModifier.ConfiguredValues[dataFilter.Id]);

                            _appliedFilters.Add(dataFilter);
                        }
                    }

                    if (excludeFiltersByType.TryGetValues(dataType, out matchedFilters))
                    {
                        foreach (DataFilter dataFilter in matchedFilters)
                        {
                            if (partSubset == null)
                            {
                                partSubset = new List<DataContextPart>(matchedParts).AsReadOnly();
                            }
                            string configValue = filterModifier.ConfiguredValues[dataFilter.Id];
                            dataFilter.Prepare(partSubset, configValue);
                            _appliedFilters.Add(dataFilter);
                        }
                    }
                }
            }

            // process the complete list of items, testing for each category of items
            // only apply relevant filters to relevant types
            foreach (DataContextType dataType in partsByType.Keys)
            {
                if (partsByType.TryGetValues(dataType, out matchedParts))
                {
                    // iterate each data context type, rather than each item to
                    //  - ensures consistency
                    //  - compare each item only to the relevant item type
                    // no comparison check needed for each type since its collection is either a subset of the
                    // supplied parts, or an empty set
                    foreach (DataContextPart part in matchedParts)
                    {
                        // Include filters combine in list order: the first result is taken, then
                        // each later one is ORed or ANDed by its relationship. IndexFiltersByType
                        // puts OR filters first, so the effect is (ORs) AND (ANDs). Example: F1 Or
                        // false, F2 Or true, F3 And true gives true.
                        bool includeMatched = false;
                        bool includeResult = false;
                        bool excludeMatched = false;
                        bool excludeResult = false;

                        if (includeFiltersByType.TryGetValues(dataType, out matchedFilters))
                        {
                            foreach (DataFilter filter in matchedFilters)
                            {
                                string configValue = filterModifier.ConfiguredValues[filter.Id];
                                bool partResult = filter.IsValid(part, configValue);

                                // note : filters can we ORed or ANDed, but can only a single filter can be ORed with any other filter
                                // all filters are ANDed with other filter relationships
                                if (!includeMatched)
                                {
                                    includeResult = partResult;
                                    includeMatched = true;
                                }
                                else
                                {
                                    if (filter.ResultRelationship == DataFilterRelationship.Or)
                                    {
                                        includeResult |= partResult;
                                    }
                                    else
                                    {
                                        includeResult &= partResult;
                                    }
                                }
                            }
                        }

                        // Exclude filters are all ORed, so any matching exclude filter removes the
                        // item.
                        if (excludeFiltersByType.TryGetValues(dataType, out matchedFilters))
                        {
                            foreach (DataFilter filter in matchedFilters)
                            {
                                string configValue = filterModifier.ConfiguredValues[filter.Id];
                                bool partResult = filter.IsValid(part, configValue);

                                // exclude filters can only be OR'ed together
                                if (!excludeMatched)
                                {
                                    excludeResult = partResult;
                                    excludeMatched = true;
                                }
                                else
                                {
                                    excludeResult |= partResult;
                                }
                            }
                        }

                        // An item is kept when it passes the include filters, or there are none,
                        // and no exclude filter matches.
                        if ((!includeMatched || includeResult) && (!excludeMatched || !excludeResult))
                        {
                            resultItems.Add(part);
                        }
                    }
                }
            }

            return resultItems.AsReadOnly();
        }

        /// <summary>
        /// Groups parts under their ContextType, keeping each part once per occurrence in the
        /// input.
        /// </summary>
        private static MultiMap<DataContextType, DataContextPart> IndexContextPartsByType(IEnumerable<DataContextPart> parts)
        {
            MultiMap<DataContextType, DataContextPart> result = new MultiMap<DataContextType, DataContextPart>(true);

            foreach (DataContextPart part in parts)
            {
                result.Add(part.ContextType, part);
            }

            return result;
        }

        /// <summary>
        /// With orderByRelationship, each type's list holds its OR filters first and the other
        /// filters after, which makes the include chain in ApplyFilterModifier read as ORs then
        /// ANDs. Without it, input order is kept. A null filter collection gives an empty map.
        /// </summary>
        private static MultiMap<DataContextType, DataFilter> IndexFiltersByType(IEnumerable<DataFilter> filters, bool orderByRelationship)
        {
            MultiMap<DataContextType, DataFilter> result = new MultiMap<DataContextType, DataFilter>(true);
            MultiMap<DataContextType, DataFilter> prioritisedFilters = null;

            if (orderByRelationship)
            {
                prioritisedFilters = new MultiMap<DataContextType, DataFilter>(true);
            }

            IEnumerable<DataFilter> filterList;

            if (filters != null)
            {
                foreach (DataFilter filter in filters)
                {
                    if (orderByRelationship)
                    {
                        if (filter.ResultRelationship == DataFilterRelationship.Or)
                        {
                            result.Add(filter.SupportedContextType, filter);
                        }
                        else
                        {
                            prioritisedFilters.Add(filter.SupportedContextType, filter);
                        }
                    }
                    else
                    {
                        result.Add(filter.SupportedContextType, filter);
                    }
                }

                if (prioritisedFilters != null && prioritisedFilters.KeyCount > 0)
                {
                    foreach (DataContextType type in prioritisedFilters.Keys)
                    {
                        if (prioritisedFilters.TryGetValues(type, out filterList))
                        {
                            result.AddRange(type, filterList);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads items of the node's required type into the context by following the node's
        /// PathFromParent associations through the context's own manager. It stops early when the
        /// manager cannot be resolved or the type is already present. A node with no path gets no
        /// associations, so nothing is loaded.
        /// </summary>
        private void LoadTypeIntoContext(DataContextDefinition context, IContextBasedNode<TNode, TModifier> node)
        {
            IContextManager destinationContextManager = null;
            if (context != null && !string.IsNullOrWhiteSpace(context.ContextManagerTypeFullName))
            {
                destinationContextManager = DataProviderHelper.GetContextManagerFromTypeName(context.ContextManagerTypeFullName);
            }
            if (destinationContextManager == null)
            {
                return;
            }

            DataContextType typeRequired = node.RequiredContextType;
            if (context.GetAllTypesPresent().Contains(typeRequired))
            {
                // we already have what we need
                return;
            }

            // work out the starting point
            DataContextType baseContextType;
            // The walk starts from the parent's required type, or else the user's principal type,
            // or else None.
            IContextBasedNode<TNode, TModifier> parent = node.Parent as IContextBasedNode<TNode, TModifier>;
            if (parent != null)
            {
                baseContextType = parent.RequiredContextType;
            }
            else if (_userSuppliedContext != null && _userSuppliedContext.PrincipalItem != null)
            {
                baseContextType = _userSuppliedContext.PrincipalItem.ContextType;
            }
            else
            {
                baseContextType = DataContextType.None;
            }

            // now that we have the necessary requirements, we can attempt to load the subset we want
            List<TypeAssociation> requiredAssociations = null;
            if (node.PathFromParent != null)
            {
                requiredAssociations = node.PathFromParent.GetAssociationsFromAToB(baseContextType, typeRequired);
            }
            else
            {
                requiredAssociations = new List<TypeAssociation>();
            }

            List<DataContextPart> currentSet = context.GetItemsOfType(baseContextType);

            // Intermediate steps replace the current set with the far ends of the associations.
            // The step that reaches the required type adds its associations to the context.
            // Example: a path A to B to C first turns the A items into B items, then adds the B to
            // C associations.
            foreach (TypeAssociation potentialAssociation in requiredAssociations)
            {
                ReadOnlyCollection<DataAssociation> associatedParts = destinationContextManager.GetAssociatedItems(currentSet.AsReadOnly(), potentialAssociation, _userSuppliedContext);

                if (associatedParts != null)
                {
                    if (potentialAssociation.End2 == typeRequired)
                    {
                        // straight copy across the associated items in the requested direction
                        foreach (DataAssociation association in associatedParts)
                        {
                            context.AddAssociation(association.End1, association.End2);
                        }
                    }
                    else
                    {
                        // need only the second half of the pair
                        currentSet.Clear();
                        foreach (DataAssociation association in associatedParts)
                        {
                            currentSet.Add(association.End2);
                        }
                    }
                }
            }

            // ensure that all the returned data is marked as coming from the current provider name
            DataContextHelper.UpdateContextManagerTypeNameInContextParts(context.Items, context.ContextManagerTypeFullName);
        }

        /// <summary>
        /// Same walk as LoadTypeIntoContext, but it starts at the node's required type and follows
        /// PathToSecondary. It does not restamp the manager type name on the items.
        /// </summary>
        private void LoadSecondaryTypeIntoContext(DataContextDefinition context, IRunReportNode<TNode, TModifier> runNode)
        {
            IContextManager destinationContextManager = null;
            if (context != null)
            {
                destinationContextManager = DataProviderHelper.GetContextManagerFromTypeName(context.ContextManagerTypeFullName);
            }

            if (destinationContextManager == null)
            {
                return;
            }

            DataContextType typeRequired = runNode.RequiredSecondaryContextType;
            if (context.GetAllTypesPresent().Contains(typeRequired))
            {
                // we already have what we need
                return;
            }

            DataContextType baseContextType = runNode.RequiredContextType;

            // now that we have the necessary requirements, we can attempt to load the subset we want
            List<TypeAssociation> requiredAssociations = runNode.PathToSecondary.GetAssociationsFromAToB(baseContextType, typeRequired);

            List<DataContextPart> currentSet = context.GetItemsOfType(baseContextType);

            foreach (TypeAssociation potentialAssociation in requiredAssociations)
            {
                ReadOnlyCollection<DataAssociation> associatedParts = destinationContextManager.GetAssociatedItems(currentSet.AsReadOnly(), potentialAssociation, _userSuppliedContext);

                if (associatedParts != null)
                {
                    if (potentialAssociation.End2 == typeRequired)
                    {
                        // straight copy across the associated items in the requested direction
                        foreach (DataAssociation association in associatedParts)
                        {
                            context.AddAssociation(association.End1, association.End2);
                        }
                    }
                    else
                    {
                        // need only the second half of the pair
                        currentSet.Clear();
                        foreach (DataAssociation association in associatedParts)
                        {
                            currentSet.Add(association.End2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the context managers declared by every output report's template into one
        /// dictionary, so entries with the same key collapse into one.
        /// </summary>
        private static List<IContextManager> GetContextManagersFromScheme(TScheme outputScheme)
        {
            Dictionary<string, IContextManager> contextManagers = new Dictionary<string, IContextManager>();

            foreach (TOutputReport outputReport in outputScheme.SortedOutputReports)
            {
                DataProviderHelper.GetContextManagersMapFromTemplate(
                    outputReport.ReportDefinitionId, outputReport.Template, contextManagers);
            }

            return new List<IContextManager>(contextManagers.Values);
        }

        /// <summary>
        /// Collects prerequisite commands from the data providers used by the flow's reports. The
        /// map also holds nulls for providers with no command, so each provider is examined only
        /// once; those nulls are removed here.
        /// </summary>
        private List<PrerequisiteCommandData> GetSchemePrerequisiteCommands()
        {
            Dictionary<IOutputDataProvider, PrerequisiteCommandData> dataProviderCommandMap = new Dictionary<IOutputDataProvider, PrerequisiteCommandData>();
            FindDataProviderCommands(_flow.Root, dataProviderCommandMap);

            List<PrerequisiteCommandData> prerequisiteCommands = new List<PrerequisiteCommandData>();
            foreach(PrerequisiteCommandData cmdData in dataProviderCommandMap.Values)
            {
                if (cmdData != null)
                {
                    prerequisiteCommands.Add(cmdData);
                }
            }

            return prerequisiteCommands;
        }

        /// <summary>
        /// Looks at the children of startNode, not the node itself, and skips excluded nodes. A
        /// run-report node whose report and template resolve is scanned for providers and not
        /// descended. Any other node, including a run node whose lookup fails, is searched
        /// recursively.
        /// </summary>
        private void FindDataProviderCommands(TNode startNode, Dictionary<IOutputDataProvider, PrerequisiteCommandData> dataProviderCommandMap)
        {
            foreach(TNode childNode in startNode.Children)
            {
                if (IsNodeIncluded(childNode))
                {
                    IRunReportNode<TNode, TModifier> runNode = childNode as IRunReportNode<TNode, TModifier>;
                    Guid reportDefinitionId;
                    string template, rdlAssemblyName, testTemplate;
                    if (runNode != null && Connector.Current.TryGetReportId(runNode.OutputReportId, out reportDefinitionId) && Connector.Current.TryGetReportTemplateById(reportDefinitionId, out template, out rdlAssemblyName, out testTemplate))
                    {
                        foreach (IOutputDataProvider dataProvider in DataProviderHelper.GetDataProvidersFromTemplate(reportDefinitionId, template))
                        {
                            if (!dataProviderCommandMap.ContainsKey(dataProvider))
                            {
                                PrerequisiteCommandData cmdData = null;
                                IRequiresPrerequisiteProcessing preReqProvider = dataProvider as IRequiresPrerequisiteProcessing;
                                if (preReqProvider != null)
                                {
                                    // The provider's command is built against the user's
                                    // selection, converted to the provider's manager where needed.
                                    string connectionString = DataProviderHelper.GetConnectionStringFromDataProvider(dataProvider);
                                    ReadOnlyCollection<DataContextPart> contextData = PreparePrerequisiteContext(connectionString);
                                    ProcessingCommand cmd = preReqProvider.GetPrerequisiteProcessingCommand(contextData);
                                    if(cmd != null)
                                    {
                                        cmdData = new PrerequisiteCommandData(cmd, contextData, connectionString);
                                    }
                                }
                                dataProviderCommandMap.Add(dataProvider, cmdData);
                            }
                        }
                    }
                    else
                    {
                        FindDataProviderCommands(childNode, dataProviderCommandMap);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the user's selection to the manager behind the connection string when that
        /// manager is a different type. The first item's type is the principal and the second, if
        /// any, the secondary. The user's items are returned unchanged when the selection is empty,
        /// the manager cannot be loaded, the types match or conversion fails.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> PreparePrerequisiteContext(string connectionString)
        {
            if (_userSuppliedContext.Items.Count > 0)
            {
                IContextManager contextManager = DataProviderHelper.LoadContextManager(connectionString);
                if (contextManager != null)
                {
                    string newDataContextTypeFullName = contextManager.GetType().FullName;
                    if (_userSuppliedContext.ContextManagerTypeFullName != newDataContextTypeFullName)
                    {
                        // remember, contexts are in the format of secondary first
                        DataContextDefinition convertContext;
                        DataContextType beginContextType = _userSuppliedContext.Items[0].ContextType;
                        DataContextType secondContextType = _userSuppliedContext.Items.Count > 1 ? _userSuppliedContext.Items[1].ContextType : DataContextType.None;

                        List<DataContextType> types = new List<DataContextType>(1);
                        types.Add(beginContextType);
                        if (DataProviderHelper.TryConvertContext(_userSuppliedContext, newDataContextTypeFullName, beginContextType, secondContextType, types, out convertContext))
                        {
                            return convertContext.Items;
                        }
                    }
                }
            }

            return _userSuppliedContext.Items;
        }

        /// <summary>
        /// Turns each prerequisite into a command instruction with an empty configured value.
        /// Interactive commands prompt immediately, with empty configured and initial values; this
        /// path does not check IsInteractionAllowed or use the stored run-time answers.
        /// Instructions are added with no original index link.
        /// </summary>
        private void ConfigureSchemePrerequisites(List<PrerequisiteCommandData> prerequisiteCommands)
        {
            SystemHelper.DispatcherExceptionFilter filter = new SystemHelper.DispatcherExceptionFilter();
            using (filter)
            using (ProgressHelper.BeginMonitoredUiTask(false, EngineResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_Prerequisites")))
            {
                foreach (PrerequisiteCommandData cmdData in prerequisiteCommands)
                {
                    ProcessingCommandInstruction instr = new ProcessingCommandInstruction(cmdData.Command.Id, cmdData.ConnectionString, string.Empty, cmdData.DataContext);
                    IInteractiveCommand cmd = cmdData.Command as IInteractiveCommand;
                    if (cmd != null)
                    {
                        instr.RuntimeInputValue = cmd.SelectInputValue(string.Empty, string.Empty, instr.CurrentDataSelection);
                    }

                    AddInstruction(null, instr);
                }
            }
        }

        #endregion Private Methods
    }
}
