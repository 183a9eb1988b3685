using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.Helper.DataCollation
{
    using ReportEngine = LormeNix.Reporting.ReportEngine;
    using BaseInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.BaseInstruction;
    using ReportInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ReportInstruction;
    using IncludeFileInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.IncludeFileInstruction;
    using ProcessingCommandInstruction = LormeNix.Reporting.BusinessEntities.DataCollation.ProcessingCommandInstruction;
    using FallThroughType = LormeNix.Reporting.BusinessEntities.DataCollation.FallThroughType;
    using PageNumberingAction = LormeNix.Reporting.BusinessEntities.DataCollation.PageNumberingAction;
    using DeliveryFieldSet = LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet;

    public class CollationProcessor
    {
        #region Fields
        private static CollationProcessor _instance;

        private string _statusMessage;
        private IContextManager _contextManager;
        private RunTimeInputDictionary _runTimeInputValues;
        private DataContextDefinition _userSuppliedContext;
        private CollationFlow _flow;
        private OutputScheme _scheme;
        private List<BaseInstruction> _instructions;
        private HashSet<DataFilter> _appliedFilters;
        private List<DataTraversalPath> _traversalPaths;
        private CriSettings _processCommandSettings;
        private bool _isForPreview;
        private bool _isForSummary;
        private HashSet<Guid> _interactiveIncludeFileIds;
        private bool _containsEmailsToAttach;
        private bool _containsEmailDeliveryTarget;
        private IInteractiveSelectAttachments _fileSelector;
        #endregion

        #region Properties
        public static CollationProcessor Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CollationProcessor();
                }

                return _instance;
            }
        }

        public IContextManager ContextManager
        {
            get { return _contextManager; }
            set { _contextManager = value; }
        }

        public RunTimeInputDictionary RunTimeInputValues
        {
            get { return _runTimeInputValues; }
            set { _runTimeInputValues = value; }
        }

        public CriSettings ProcessCommandSettings
        {
            get { return _processCommandSettings; }
            set { _processCommandSettings = value; }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            private set { _statusMessage = value; }
        }

        public HashSet<Guid> InteractiveIncludeFileIds
        {
            get { return _interactiveIncludeFileIds; }
        }

        private List<BaseInstruction> Instructions
        {
            get { return _instructions; }
        }
        #endregion

        #region Constructor
        private CollationProcessor()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the instructions prepared for output generation.
        /// </summary>
        public ReadOnlyCollection<BaseInstruction> DoCollationForScheme(OutputScheme scheme, CollationFlow collationFlow, DataContextDefinition context, int? initialPageNumber, 
            ReadOnlyCollection<DataContextPart> originalUserDataSelection, bool isForPreview, bool isForSummary, IInteractiveSelectAttachments fileSelector)
        {
            // The singleton's per-run state is reset here. Everything below reads that state, so
            // this call must come first.
            InitializeProcessor(scheme, collationFlow, context, isForPreview, isForSummary, fileSelector);
            if (ContextManager != null)
            {
                // Traversal paths are copied into a fresh list. When no ContextManager is set, the
                // paths from any earlier run stay in place.
                _traversalPaths = new List<DataTraversalPath>(ContextManager.GetDataTraversalPaths());
            }

            // Prerequisite commands are added before Run, so they sit at the start of the
            // instruction list, ahead of anything the flow produces.
            if (_isForSummary == false)
            {
                // If this scheme requires any prerequisite commands to be run, prepare them to be run at the
                // start of the commands collection.
                List<PrerequisiteCommandData> prereqCommands = GetSchemePrerequisiteCommands();
                if (prereqCommands.Count > 0)
                {
                    ConfigureSchemePrerequisites(prereqCommands);
                }
            }

            // When path analysis fails, Run returns false, StatusMessage holds the error, and the
            // instruction list may be empty.
            Run();

            if (_isForSummary == false)
            {
                // Only the first report or include file in the list is considered. The loop breaks
                // at whichever comes first, so a later report never receives the initial page
                // number.
                if (initialPageNumber != null && Instructions.Count > 0)
                {
                    // Check the flow to determine whether the page number should be set on the first report or include file.
                    for (int i = 0; i < Instructions.Count; i++)
                    {
                        if (Instructions[i] is ReportInstruction report)
                        {
                            // Only reset the page number of the first report if it has not been set explicitly.
                            if (report.ResetPageNumber == null)
                            {
                                report.ResetPageNumber = initialPageNumber;
                            }

                            break;
                        }
                        else if (Instructions[i] is IncludeFileInstruction includeFile)
                        {
                            // Only reset the page number of an included file if it can support external pages, and if
                            // a report does not precede it and it has not already been set explicitly.
                            bool supportsExternalPages = OutputSchemeBC.TryGetDeliveryDefinition(_scheme, out DeliveryDefinition definition)
                                && DeliveryHelper.CanIncludeExternalPages(definition);
                            // If the scheme cannot take external pages, an include file that comes
                            // first blocks any report after it from getting the initial page
                            // number.
                            if (supportsExternalPages == false)
                            {
                                break;
                            }
                            else if (includeFile.ResetPageNumber == null)
                            {
                                includeFile.ResetPageNumber = initialPageNumber;
                            }

                            break;
                        }
                    }
                }

                // Add the original user data selection to this instruction for category 3.10 smaller print sets.
                // This is only applicable for non-summary.
                foreach (BaseInstruction instruction in Instructions)
                {
                    instruction.InitializeOriginalUserDataSelection(originalUserDataSelection);
                }
            }

            // Prepare the instructions to mark output streams which can be generated immediately instead of on demand.
            MarkImmediateInstructions();

            // The selector is released so the singleton does not keep a UI callback alive between
            // runs.
            _fileSelector = null;
            return Instructions.AsReadOnly();
        }

        /// <summary>
        /// The collation flow node may have modifiers which specify modifications to the apparent context. This
        /// may be a change in the type of the current context or the introduction of some number of actual context
        /// types by way of workbook selection. This method can process such a node and return the ContextManager
        /// which the node requires in order to function correctly.
        /// </summary>
        public static string FindNodeContextManagerTypeName(ContextBasedNode node, string defaultContextManagerTypeName)
        {
            if (node is RunReportNode reportNode)
            {
                OutputReportManagerBC outputReportManagerBc = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
                OutputReport outputReport = outputReportManagerBc.Get(reportNode.OutputReportId, null, false);
                if (outputReport != null)
                {
                    ReportDefinitionManagerBC reportDefinitionManagerBc = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
                    return FindReportContextManagerTypeName(reportDefinitionManagerBc.Get(outputReport.ReportDefinitionId, null, false), defaultContextManagerTypeName);
                }
            }
            return defaultContextManagerTypeName;
        }

        /// <summary>
        /// The report may have modifiers which specify modifications to the apparent context. This
        /// may be a change in the type of the current context or the introduction of some number of actual context
        /// types by way of workbook selection. This method can process such a node and return the ContextManager
        /// which the node requires in order to function correctly.
        /// </summary>
        public static string FindReportContextManagerTypeName(ReportDefinition report, string defaultContextManagerTypeName)
        {
            if (report != null)
            {
                ICollection<IContextManager> contextSymbolSources = EntityContextSymbolsHelper.GetContextSymbolSourceFromReport(report);
                if (contextSymbolSources != null && contextSymbolSources.Count > 0)
                {
                    // Only the first context symbol source decides the manager type. Any others
                    // are ignored.
                    return contextSymbolSources.ElementAt(0).GetType().FullName;
                }
            }
            return defaultContextManagerTypeName;
        }

        /// <summary>
        /// Some collation flows are, in a sense, dynamic as they take advantage of the available context
        /// to determine their behaviour. Others are fixed through the use of what is essentially ordinal selection,
        /// rather than relational selection.
        /// </summary>
        public static bool IsDynamicCollationFlow(CollationFlow collation)
        {
            return collation != null && IsDynamicNode(collation.Root);
        }

        /// <summary>
        /// Whether there are any nodes that represent output generation.
        /// </summary>
        public static bool CollationFlowHasOutputNodes(CollationFlow collation)
        {
            return collation != null && IsOutputNode(collation.Root);
        }

        /// <summary>
        /// Given a scheme and a collation flow, determine the set of output reports that
        /// make up the entire output tree.
        /// </summary>
        public static IReadOnlyList<OutputReport> FindUsedOutputReports(OutputScheme scheme, CollationFlow collationFlow)
        {
            if (collationFlow != null)
            {
                // A default flow returns every report in the scheme without walking the tree, so
                // dynamic inclusion is not applied.
                if (collationFlow.DefaultFlow)
                {
                    // A Default flow uses all the available reports.
                    return scheme.SortedOutputReports;
                }
                else
                {
                    return FindOutputReportsInCollationFlow(collationFlow.Root);
                }
            }
            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Prepare the processor state for a new collation.
        /// <param name="scheme">The scheme being processed.</param>
        /// <param name="collationFlow">The collation flow being processed.</param>
        /// <param name="context">The starting context.</param>
        /// <param name="isForPreview">Is this happening for a preview?</param>
        /// <param name="isForSummary">Is this happening for a summary?</param>
        /// <param name="fileSelector">Callback for selecting attachments within this process.</param>
        /// </summary>
        private void InitializeProcessor(OutputScheme scheme, CollationFlow collationFlow, DataContextDefinition context, 
            bool isForPreview, bool isForSummary, IInteractiveSelectAttachments fileSelector)
        {
            _statusMessage = null;
            _scheme = scheme;
            // The flow is cloned because processing changes nodes, for example by setting
            // PathFromParent and RequiredContextManagerTypeName. The caller's flow therefore stays
            // as it was.
            _flow = collationFlow.Clone() as CollationFlow;
            InitialiseCollationFlowNodes(_flow.Root);
            _instructions = new List<BaseInstruction>();
            // The context is cloned because processing adds associations and processed and
            // excluded items to it.
            _userSuppliedContext = context.Clone();
            _appliedFilters = new HashSet<DataFilter>();
            _isForPreview = isForPreview;
            _isForSummary = isForSummary;
            _fileSelector = fileSelector;

            _interactiveIncludeFileIds = null;
            // Interactive include file ids are only collected for previews. Otherwise the property
            // stays null.
            if (isForPreview)
            {
                _interactiveIncludeFileIds = new HashSet<Guid>();
            }
        }

        /// <summary>
        /// Run the collation processor over the flow.
        /// </summary>
        private bool Run()
        {
            // Path analysis must succeed before any node is processed. It also fills in the paths
            // that later traversals use.
            if (DoPathAnalysis(_flow.Root, _userSuppliedContext.BaseSelectedType))
            {
                // These flags add up results from every RunReportNode in the tree, so they are
                // reset before the walk starts.
                _containsEmailsToAttach = false;
                _containsEmailDeliveryTarget = false;
                ProcessNode(_flow.Root, _userSuppliedContext, 0, null);
                // An email attachment with no email target to attach it to aborts the whole run.
                if (_containsEmailsToAttach == true && _containsEmailDeliveryTarget == false)
                {
                    throw new LormeNix.Reporting.ReportEngine.Exceptions.ProcessingAbortException(ReportingResourceHelper.GetResourceString("CollationProcessor_NoEmailTargetDefined"));
                }

                // Filters are told the report has finished only after the whole tree has been
                // processed. The filters are collected in a HashSet, so each one is notified once.
                foreach (DataFilter filter in _appliedFilters)
                {
                    filter.ReportFinished();
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Check whether there connected types between the baseSelectedType and the first required context
        /// type. If none exist, put a replacement item into the context list.
        /// </summary>
        private bool DoPathAnalysis(CollationFlowNode collationFlowNode, DataContextType baseSelectedType)
        {
            string error;
            if (PathFinder.FindRequiredPaths(collationFlowNode, baseSelectedType, _contextManager, _traversalPaths, out error) == false)
            {
                StatusMessage = error;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Makes sure each node has an appropriate context manager if one of the modifiers
        /// introduces workbook selection.
        /// </summary>
        private void InitialiseCollationFlowNodes(CollationFlowNode node)
        {
            if (node != null)
            {
                ContextBasedNode cbnode = node as ContextBasedNode;
                // A type name that is already set is kept. Only blank ones are worked out from the
                // report.
                if (cbnode != null 
                    && string.IsNullOrWhiteSpace(cbnode.RequiredContextManagerTypeName) 
                    && _contextManager != null)
                {
                    cbnode.RequiredContextManagerTypeName = FindNodeContextManagerTypeName(cbnode, _contextManager.GetType().FullName);
                }
            }
            // node is dereferenced here even when it is null, so this method relies on the root
            // being non-null.
            if (node.ChildCount > 0)
            {
                foreach (CollationFlowNode child in node.Children)
                {
                    InitialiseCollationFlowNodes(child);
                }
            }
        }

        /// <summary>
        /// Determine those instructions which can be processed immediately.
        /// 
        /// Immediate instructions are generally those where the entire report
        /// file needs to exist. In this case, reports processed by a single
        /// output stream definition, or in sequence (each with the same
        /// definition), can be output going directly into the required
        /// report file. 
        /// 
        /// In non immediate instructions, each output stream is contained
        /// in an artifact fragment file which is later collated into the
        /// whole report output. This happens mainly when an output stream
        /// contains a single result, for example reports processed in a
        /// loop. Therefore immediate processing is well suited for reports
        /// and entirely inappropriate for attachments.
        /// </summary>
        private void MarkImmediateInstructions()
        {
            bool immediateOutputStreamReportsExist = false;
            bool startsNewOutputStreamReportsExist = false;
            foreach (BaseInstruction instruction in _instructions)
            {
                if (instruction is ReportInstruction reportInstruction)
                {
                    immediateOutputStreamReportsExist |= reportInstruction.ImmediateOutputStream;
                    startsNewOutputStreamReportsExist |= reportInstruction.StartNewOutputStream;
                }

                // Stops scanning once both flags are known to be set, since nothing later can
                // change the outcome.
                if (startsNewOutputStreamReportsExist & immediateOutputStreamReportsExist)
                {
                    break;
                }
            }

            // Immediate marking only applies when at least one report starts a new stream and at
            // least one asks for immediate output. Otherwise no report is flagged.
            if (startsNewOutputStreamReportsExist & immediateOutputStreamReportsExist)
            {
                List<ReportInstruction> reportInstructions = new List<ReportInstruction>();
                foreach (BaseInstruction instruction in _instructions)
                {
                    if (instruction is ReportInstruction reportInstruction)
                    {
                        reportInstructions.Add(reportInstruction);
                    }
                }
                for (int i = 0; i < reportInstructions.Count; i++)
                {
                    // Only consider reports which are marked as immediately processable.
                    if (reportInstructions[i].ImmediateOutputStream)
                    {
                        int startIndex = -1;
                        // Find the first index for a new output stream report going backwards from this report.
                        // The sequence can only start with a non immediate report if it is the first instruction,
                        // because the report would contain embedded FCR which require regeneration and recollation.
                        for (int j = i; j >= 0; j--)
                        {
                            if (reportInstructions[j].StartNewOutputStream)
                            {
                                startIndex = j;
                                break;
                            }
                            else if (j != i && reportInstructions[j].ImmediateOutputStream)
                            {
                                // Found a continuing sequence of reports, but has not started with a non immediate report.
                                break;
                            }
                        }

                        if (startIndex > -1)
                        {
                            // CheckDeliveryTargets returns false if at any index in this sequence the delivery target
                            // changes in a way that requires generation of different report files, ie. the sequence has ended.
                            if (CheckDeliveryTargets(reportInstructions, startIndex, i))
                            {
                                // Every report from the stream start up to and including i is
                                // flagged, which includes the non-immediate report that starts the
                                // stream.
                                for (int j = startIndex; j <= i; j++)
                                {
                                    reportInstructions[j].IncludeInImmediateOutput = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check all the delivery targets in this group of instructions and ensure that they are all the same.
        /// A change in the delivery target for a report indicates that a new collation is required and therefore that 
        /// the group of instructions provided are not capable of immediate processing.
        /// </summary>
        private bool CheckDeliveryTargets(List<ReportInstruction> reportInstructions, int startIndex, int endIndex)
        {
            if (startIndex == endIndex)
            {
                // Only one instruction cannot contain a change in delivery target.
                return true;
            }

            // Each later report is compared against the first report of the sequence only, not
            // against its immediate predecessor.
            DeliveryDefinition previousDefinition = DeliveryHelper.GetRuntimeDeliveryDefinition(_scheme, reportInstructions[startIndex].RunReportId, out bool previousOverridingAttachment);
            DeliveryDefinitionComparer comparer = new DeliveryDefinitionComparer(compareTopLevel: true, mergePrintSettings: true);
            for (int i = startIndex + 1; i <= endIndex; i++)
            {
                DeliveryDefinition currentDefinition = DeliveryHelper.GetRuntimeDeliveryDefinition(_scheme, reportInstructions[i].RunReportId, out bool currentOverridingAttachment);

                // If both the first and the current report are overriding with an attachment, any delivery target
                // changes are ignored as they don't apply.
                if (!(previousOverridingAttachment && currentOverridingAttachment) && comparer.Compare(previousDefinition, currentDefinition) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void ProcessNode(CollationFlowNode node, DataContextDefinition outerContext, int totalLoopItems, int? positionInLoop)
        {
            ProcessNode(node, outerContext, totalLoopItems, positionInLoop, false);
        }

        /// <summary>
        /// Process a collation flow node. Essentially the entire collation engine exists here.
        /// </summary>
        /// <param name="node">The current node being processed.</param>
        /// <param name="outerContext">The context containing the sibling items at the same level in the tree.</param>
        /// <param name="totalLoopItems">If the parent node loops through items, this is the total number of those items.</param>
        /// <param name="positionInLoop">If the parent node loops through items, this is the position of this node in the collection of loop items.</param>
        /// <param name="processingInjectedContext">Whether we are processing an injected context loop.</param>
        private void ProcessNode(CollationFlowNode node,  DataContextDefinition outerContext, int totalLoopItems, int? positionInLoop, bool processingInjectedContext)
        {
            IntervalModifier intervalModifier;
            if (positionInLoop != null)
            {
                if (CollationFlowNodeBC.TryGetModifier(node, out intervalModifier))
                {
                    // Skip this node unless its 1-based loop position is a multiple of
                    // IntervalNumber, or it is the last item and AlwaysIncludeLast is set. With
                    // IntervalNumber 3 and 7 items, positions 3 and 6 run, and 7 runs too when
                    // AlwaysIncludeLast is set. An IntervalNumber of zero would throw
                    // DivideByZeroException.
                    if (!((positionInLoop.Value) % intervalModifier.IntervalNumber 
                        == 0 || (intervalModifier.AlwaysIncludeLast && positionInLoop.Value == totalLoopItems)))
                    {
                        return;
                    }
                }
            }

            // Record the last instruction so that repeats can be processed.
            int prevInstructionCount = _instructions.Count;

            SequencedNode seqNode = node as SequencedNode;
            if (IsNodeIncluded(seqNode))
            {
                ProcessSequenceNode(seqNode, outerContext);
            }

            CollationGroupNode groupNode = node as CollationGroupNode;
            if (IsNodeIncluded(groupNode))
            {
                ProcessGroupNode(groupNode, outerContext, positionInLoop, processingInjectedContext);
            }

            RunReportNode runNode = node as RunReportNode;
            if (IsNodeIncluded(runNode))
            {
                ProcessRunReportNode(runNode, outerContext, positionInLoop, processingInjectedContext);
                // A report that attaches to a previous email does not count as an email target
                // itself. Run uses these two flags to check that some target exists for the
                // attachment.
                bool attachEmailNode = runNode.DeliveryTarget.TargetType == TargetType.EmailAttach && runNode.DeliveryTarget.AttachToPreviousEmail;
                _containsEmailsToAttach |= attachEmailNode;
                _containsEmailDeliveryTarget |= IsEmailDeliveryTarget(runNode.DeliveryTarget) && !attachEmailNode;
            }

            ProcessingCommandNode commandNode = node as ProcessingCommandNode;
            if (IsNodeIncluded(commandNode))
            {
                ProcessCommandNode(commandNode, outerContext, positionInLoop, processingInjectedContext);
            }

            ContextLoopNode loopNode = node as ContextLoopNode;
            if (IsNodeIncluded(loopNode))
            {
                ProcessContextLoopNode(loopNode, outerContext, false);
            }

            FallThroughNode fallthroughNode = node as FallThroughNode;
            if (IsNodeIncluded(fallthroughNode))
            {
                ProcessFallThroughNode(fallthroughNode, outerContext, positionInLoop);
            }

            IncludeFileNode includeFileNode = node as IncludeFileNode;
            if (IsNodeIncluded(includeFileNode))
            {
                ProcessIncludeFileNode(includeFileNode, outerContext);
            }

            // The start page only applies if this node added instructions, and only to the first
            // report it added. A page number that is already set is never overwritten.
            if (_instructions.Count > prevInstructionCount)
            {
                if (CollationFlowNodeBC.TryGetModifier(node, out PageNumberModifier pageNumberModifier))
                {
                    int reportInstructionIndex = GetFirstReportInstructionIndex(prevInstructionCount);
                    if (reportInstructionIndex != -1)
                    {
                        ReportInstruction reportInstruction = _instructions[reportInstructionIndex] as ReportInstruction;
                        if (reportInstruction.ResetPageNumber == null)
                        {
                            reportInstruction.ResetPageNumber = pageNumberModifier.StartPageNumber;
                        }
                    }
                }
            }
        }

        private void ProcessSequenceNode(SequencedNode seqNode, DataContextDefinition outerContext)
        {
            // Simply proceed on the sequence nodes children...
            foreach (CollationFlowNode child in seqNode.Children)
            {
                // Children of a sequence get their child count but no loop position, so interval
                // modifiers on them never apply.
                ProcessNode(child, outerContext, seqNode.ChildCount, null);
            }
        }

        private void ProcessGroupNode(CollationGroupNode groupNode, DataContextDefinition outerContext, 
            int? positionInLoop, bool processingInjectedContext)
        {
            // We may have been annotated / modified, e.g. with a dynamic or repeat modifier...
            int repeatTimes = GetRepeatCount(groupNode);
            // Each repeat re-processes all children. The repeat count comes from a RepeatModifier
            // and defaults to 1, so a count of zero or less processes nothing.
            for (int repeat = 0; repeat < repeatTimes; repeat++)
            {
                // Record the last instruction so that repeats can be processed.
                int prevInstructionCount = _instructions.Count;

                foreach (CollationFlowNode child in groupNode.Children)
                {
                    ProcessNode(child, outerContext, groupNode.ChildCount, null, processingInjectedContext);
                }

                ProcessGroupRepeatProperties(groupNode, prevInstructionCount, repeat);
            }
        }

        private void ProcessRunReportNode(RunReportNode runNode, DataContextDefinition outerContext, int? positionInLoop, bool processingInjectedContext)
        {
            DataContextDefinition adjustedContext = null;
            // This is a plain string comparison of type names, so a null on either side counts as
            // a different manager.
            bool isSameContextManagerType = (runNode.RequiredContextManagerTypeName == outerContext.ContextManagerTypeFullName);
            
            // If we are supposed to use our own source, initialize with a blank context.
            DataContextDefinition emptyContext = outerContext;
            // A context manager that supports conversion falls back to a blank context instead of
            // the outer one when conversion fails.
            if (DataProviderHelper.IsContextConversionSupported(runNode.RequiredContextManagerTypeName))
            {
                emptyContext = new DataContextDefinition(); // Blank context.
            }

            if (isSameContextManagerType)
            {
                // With the same manager and a different principal type, the context is converted
                // directly. A PathFromParent skips this step so that the branch below injects a
                // loop and the user can choose the traversal.
                if (outerContext.PrincipalItem != null 
                    && runNode.RequiredContextType != outerContext.PrincipalItem.ContextType
                    && runNode.PathFromParent == null) // If there is a path from parent, injection is needed to get the user to select path for the traversal of that context conversion.
                {
                    if (DataProviderHelper.TryConvertContext(outerContext,
                            runNode.RequiredContextManagerTypeName, runNode.RequiredContextType, runNode.RequiredSecondaryContextType, 
                            runNode.AllowedContextTypes, out adjustedContext) == false)
                    {
                        adjustedContext = emptyContext;
                    }
                }
            }
            else
            {
                DataContextType currentType = (outerContext.PrincipalItem != null) ? outerContext.PrincipalItem.ContextType : ReportEngine.DataContext.DataContextType.None;
                if (currentType == runNode.RequiredContextType)
                {
                    if (DataProviderHelper.TryConvertContext(outerContext,
                        runNode.RequiredContextManagerTypeName, currentType, runNode.RequiredSecondaryContextType, 
                        runNode.AllowedContextTypes, out adjustedContext) == false)
                    {
                        adjustedContext = emptyContext;
                    }
                }
                else
                {
                    if (runNode.PathFromParent == null)
                    {
                        // If we do not have a path from parent, we have loopback - so try to traverse from the current
                        // selection directly to the required type without injecting the context loop.

                        DataContextType desiredOutput = runNode.RequiredContextType;
                        // With PathFromConversion set, the conversion keeps the current type. The
                        // path is then recorded as PathFromParent for later loading.
                        if (runNode.PathFromConversion != null)
                        {
                            // If a path conversion is set on this node, don't load it as this is the final product that is required by the path.
                            desiredOutput = currentType;
                        }
                        if (DataProviderHelper.TryConvertContext(outerContext,
                            runNode.RequiredContextManagerTypeName, desiredOutput, runNode.RequiredSecondaryContextType, 
                            runNode.AllowedContextTypes, out adjustedContext) == false)
                        {
                            adjustedContext = emptyContext;
                        }
                        else
                        {
                            // This permanently changes the cloned flow's node, so later visits to
                            // the same node take the injection branch.
                            runNode.PathFromParent = runNode.PathFromConversion;
                        }
                    }
                    else
                    {
                        // Otherwise, inject the context loop as a normal loop node...
                        DataContextDefinition innerContext = outerContext.Clone();
                        RunReportNode modifiedNode = runNode.RuntimeClone() as RunReportNode;
                        modifiedNode.PathFromParent = runNode.PathFromParent;
                        InjectLoopNode(modifiedNode, innerContext);
                        return;
                    }
                }
            }

            if (adjustedContext == null)
            {
                adjustedContext = outerContext;
            }

            // Set up a loop over the context unless the node can run directly against the current context...
            if (!(runNode.RequiredContextType == DataContextType.None
                || (outerContext.PrincipalItem != null && (runNode.RequiredContextType == outerContext.PrincipalItem.ContextType
                || runNode.AllowedContextTypes.Contains(outerContext.PrincipalItem.ContextType)))))
            {
                InjectLoopNode(runNode.RuntimeClone() as RunReportNode, adjustedContext);
            }
            else
            {
                if (runNode.RequiredSecondaryContextType != DataContextType.None
                    && adjustedContext.ContainsItemsOfType(runNode.RequiredSecondaryContextType) == false)
                {
                    LoadSecondaryTypeIntoContext(adjustedContext, runNode);
                }

                // Determine which items require this report. Create a new context with the required items from this report in the 
                // exact order they are held, and with type associations relative only to those context parts.
                // If injected context... the items may carry selection between primary and secondary or ridiculous levels of
                // traversal. Preserve the items as is.
                ReadOnlyCollection<DataContextPart> items;
                // Injected contexts keep all items as they are. Otherwise only the principal item
                // is filtered.
                if (processingInjectedContext)
                {
                    items = adjustedContext.Items;
                }
                else 
                {
                    items = (new List<DataContextPart>{ adjustedContext.PrincipalItem }).AsReadOnly();
                }

                ReadOnlyCollection<DataContextPart> filteredItems = FilterItems(runNode, items, adjustedContext.ExcludedItems);
                if (filteredItems.Count > 0)
                {
                    bool suppressEmptyPages = CollationFlowNodeBC.CheckForModifier(runNode, typeof(OutputControlModifier));
                    bool startNewOutputStream = CollationFlowNodeBC.CheckForModifier(runNode, typeof(OutputStreamBreakModifier));
                    bool immediateOutputStream = CollationFlowNodeBC.CheckForModifier(runNode, typeof(OutputImmediateStreamModifier));

                    int prevInstructionCount = _instructions.Count;
                    int? originalInstructionIndex = null;

                    // Attachments are prompted for once per node, before the repeat loop, so all
                    // repeats share the same selection.
                    List<string> attachmentsFromPrompt = ProcessAttachmentsFromPrompt(runNode, adjustedContext, processingInjectedContext, filteredItems);

                    int repeatTimes = GetRepeatCount(runNode);
                    for (int i = 0; i < repeatTimes; i++)
                    {
                        ReportInstruction instruction;
                        // A context with no selected type produces an instruction with a null data
                        // selection.
                        if (adjustedContext.BaseSelectedType != DataContextType.None)
                        {
                            if (processingInjectedContext)
                            {
                                instruction = new ReportInstruction(runNode.OutputReportId, filteredItems);
                            }
                            else
                            {
                                instruction = new ReportInstruction(runNode.OutputReportId, adjustedContext.Items);
                            }
                        }
                        else
                        {
                            instruction = new ReportInstruction(runNode.OutputReportId, null);
                        }

                        instruction.SuppressEmptyPages = suppressEmptyPages;
                        instruction.StartNewOutputStream = startNewOutputStream;
                        instruction.ImmediateOutputStream = immediateOutputStream;
                        instruction.AttachmentsFromPrompt = attachmentsFromPrompt;

                        // The first repeat becomes the original. Each later repeat records the
                        // index of that first instance.
                        originalInstructionIndex = AddInstruction(originalInstructionIndex, instruction);
                    }

                    ProcessReportRepeatProperties(runNode, prevInstructionCount);

                    // Items are marked processed so that fall-through and later loop handling
                    // exclude them.
                    if (processingInjectedContext)
                    {
                        // Ensure we only mark the reports that are a part of this node to be processed - filtered by the modifiers.
                        ((List<object>)adjustedContext.GetEditableProcessedItems()).AddRange(filteredItems.ToArray());
                    }
                    else
                    {
                        // Ensure we mark this node and those in participating associations as processed.
                        ((List<object>)adjustedContext.GetEditableProcessedItems()).Add(adjustedContext.PrincipalItem);
                    }
                }
            }
        }

        private List<string> ProcessAttachmentsFromPrompt(RunReportNode runNode, DataContextDefinition currentContext,
            bool processingInjectedContext, ReadOnlyCollection<DataContextPart> filteredItems)
        {
            List<string> attachmentsFromPrompt = new List<string>();

            // Determine if attachments are needed.
            OutputReport outputReport = OutputSchemeBC.GetOutputReportById(_scheme, runNode.OutputReportId);
            // A report with no delivery definition of its own gets no prompted attachments.
            if (OutputReportBC.TryGetDeliveryDefinition(outputReport, out DeliveryDefinition definition))
            {
                // A target type of None on the report defers to the scheme-wide delivery
                // definition.
                if (definition.TargetType == TargetType.Inherit && OutputSchemeBC.TryGetDeliveryDefinition(_scheme, out DeliveryDefinition globalDefinition))
                {
                    definition = globalDefinition;
                }
                if ((definition.TargetType == TargetType.EmailAttach || definition.TargetType == TargetType.EmailBody || definition.TargetType == TargetType.File) == true)
                {
                    DeliveryFieldSet fieldsToResolve = DeliveryDefinitionBC.CalculateFieldsToResolve(definition);
                    if (fieldsToResolve.HasFlag(DeliveryFieldSet.AdditionalAttachments))
                    {
                        // Clone so that we don't actually change the delivery attachments.
                        definition = (DeliveryDefinition)definition.Clone();
                        ReportInstruction instruction;
                        if (currentContext.BaseSelectedType != DataContextType.None)
                        {
                            if (processingInjectedContext)
                            {
                                instruction = new ReportInstruction(runNode.OutputReportId, filteredItems);
                            }
                            else
                            {
                                instruction = new ReportInstruction(runNode.OutputReportId, currentContext.Items);
                            }
                        }
                        else
                        {
                            instruction = new ReportInstruction(runNode.OutputReportId, null);
                        }
                        ReportDefinition template = outputReport.ReportDefinition;
                        // The report template is parsed only so that symbols in the attachment
                        // fields can be resolved against it.
                        Report report = new RDLParser(template.Template, template.Id).Parse();
                        try
                        {
                            DeliveryHelper.ResolveSymbols(definition, fieldsToResolve, instruction, outputReport,
                                report, false, false, new Dictionary<string, RuntimeSymbol>());
                        }
                        catch (Exception ex)
                        {
                            // Take note that this doesn't cause a user notification from here, so we still need to register this.
                            LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(ex);
                        }
                    }
                    // Without a selected type, the key is the node id alone. Otherwise the key
                    // also covers the filtered items, so each loop item remembers its own answer.
                    string inputKey = currentContext.BaseSelectedType == DataContextType.None ? runNode.Id.ToString() : RunTimeInputDictionary.MakeKey(runNode.Id, filteredItems);
                    List<string> initialSelectedFiles = null;
                    List<string> attachmentOptions = new List<string>();
                    if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(inputKey))
                    {
                        // Entry 0 holds the earlier initial selection joined with '|'. Entries
                        // from 1 on are the chosen files. Unless re-prompting is on, the chosen
                        // files are reused as they are.
                        if (_isForSummary || ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime == false)
                        {
                            for (int inputIdx = 1; inputIdx < _runTimeInputValues[inputKey].Count; inputIdx++)
                            {
                                attachmentsFromPrompt.Add(_runTimeInputValues[inputKey][inputIdx]);
                            }
                        }
                        else
                        {
                            // When re-prompting, the earlier initial selection is restored and the
                            // earlier chosen files become the options offered.
                            initialSelectedFiles = new List<string>(_runTimeInputValues[inputKey][0].Split('|'));
                            
                            for (int inputIdx = 1; inputIdx < _runTimeInputValues[inputKey].Count; inputIdx++)
                            {
                                attachmentOptions.Add(_runTimeInputValues[inputKey][inputIdx]);
                            }
                        }
                    }
                    else
                    {
                        // This helps us to remember the original attachments so that we can combine them with the
                        // resulting prompted files.
                        List<AdditionalAttachment> attachments = DeliveryDefinition.AdditionalAttachmentsFromXml(definition.AdditionalAttachments);
                        foreach (AdditionalAttachment attachment in attachments)
                        {
                            if (attachment.PromptForAttachments)
                            {
                                if (_isForSummary)
                                {
                                    attachmentsFromPrompt.Add(string.Format(ReportingResourceHelper.GetResourceString("DynamicStreams_PromptsForAttachmentFormat"), attachment.Path));
                                }
                                else
                                {
                                    attachmentOptions.Add(attachment.Path);
                                }
                            }
                        }
                    }
                    // The dialog is only shown when there are options and a selector has been
                    // supplied, so a run with no selector gets no prompted files.
                    if (attachmentOptions.Count > 0 && _fileSelector != null)
                    {
                        // Headless runs cannot show a dialog, so the submission is failed.
                        if (HeadlessProcessingHelper.IsProcessingHeadless)
                        {
                            HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_PromptForAttachmentsError");
                        }

                        List<string> selectedFiles = null;
                        try
                        {
                            selectedFiles = _fileSelector.SelectAttachments(outputReport, ref initialSelectedFiles, attachmentOptions);
                        }
                        catch (LormeNix.Reporting.ReportEngine.Exceptions.ProcessingAbortException ex)
                        {
                            // Capture the message to display to the user.
                            MessageBox.Show(string.Format(ReportingResourceHelper.GetResourceString("AttachmentSelection_ExceptionMessageFormat"), ex.Message),
                                ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                            // The abort is rethrown after the warning, so the whole collation
                            // stops.
                            throw;
                        }

                        // A null result means the user cancelled, which aborts the run.
                        if (selectedFiles == null)
                        {
                            throw new LormeNix.Reporting.ReportEngine.Exceptions.ProcessingAbortException(ReportingResourceHelper.GetResourceString("AttachmentSelection_Cancelled"));
                        }
                        attachmentsFromPrompt.AddRange(selectedFiles);

                        // Save the prompt values. The initial selected files are pertinent to be able to restore the values for the
                        // next instantiation of the dialog.
                        List<string> promptValues = new List<string>();
                        // The stored value keeps the same layout that is read above: the initial
                        // selection joined with '|' first, then each chosen path.
                        promptValues.Add(String.Join("|", initialSelectedFiles));
                        foreach (string path in attachmentsFromPrompt)
                        {
                            promptValues.Add(path);
                        }
                        if (_runTimeInputValues != null)
                        {
                            _runTimeInputValues[inputKey] = promptValues;
                        }
                    }
                }
            }
            return attachmentsFromPrompt;
        }

        private void ProcessCommandNode(ProcessingCommandNode commandNode, DataContextDefinition outerContext, int? positionInLoop, bool processingInjectedContext)
        {
            // The test is the same as for reports. A command that does not match the principal
            // type is wrapped in an injected loop.
            if (!(commandNode.RequiredContextType == DataContextType.None
                || (outerContext.PrincipalItem != null && (commandNode.RequiredContextType == outerContext.PrincipalItem.ContextType
                || commandNode.AllowedContextTypes.Contains(outerContext.PrincipalItem.ContextType))))
                )
            {
                InjectLoopNode(commandNode.RuntimeClone() as ProcessingCommandNode, outerContext);
            }
            else
            {
                // If we are processing an injected context, honour those items. Otherwise load the principal item for the node to process...
                ReadOnlyCollection<DataContextPart> items;
                if (processingInjectedContext)
                {
                    items = outerContext.Items;
                }
                else
                {
                    items = (new List<DataContextPart> { outerContext.PrincipalItem }).AsReadOnly();
                }

                ReadOnlyCollection<DataContextPart> filteredItems = FilterItems(commandNode, items, outerContext.ExcludedItems);
                if (filteredItems.Count > 0)
                {
                    int? originalCommandIndex = null;
                    // Without a context manager no command instruction is created, but the items
                    // are still marked processed below.
                    if (_contextManager != null)
                    {
                        string connectionString = DataProviderHelper.GetConnectionStringFromContextManager(_contextManager);
                        ProcessingCommand command = _contextManager.GetProcessingCommand(commandNode.CommandId);
                        // Using the first report assumes the scheme has at least one.
                        OutputReport outputReport = _scheme.OutputReports[0]; // Context managers are common to all output reports in the scheme, so any will do.
                        bool isSchemeType = OutputSchemeBC.IsReportWrapper(_scheme);
                        // For a report wrapper, settings may be mapped to a CommandNode rather than an Entity.
                        Guid settingsSourceId = isSchemeType ? commandNode.CommandId : commandNode.Id;
                        string settingValues = ReportDefinitionSettingsHelper.ApplyProcessingCommandSettings(settingsSourceId, command, _processCommandSettings);

                        int repeatTimes = GetRepeatCount(commandNode);
                        for (int i = 0; i < repeatTimes; i++)
                        {
                            ProcessingCommandInstruction instruction;
                            if (outerContext.BaseSelectedType != DataContextType.None)
                            {
                                if (processingInjectedContext)
                                {
                                    instruction = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, filteredItems);
                                }
                                else
                                {
                                    instruction = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, outerContext.Items);
                                }
                            }
                            else
                            {
                                instruction = new ProcessingCommandInstruction(commandNode.CommandId, connectionString, commandNode.ConfiguredValue, null);
                            }
                            instruction.SettingValues = settingValues;

                            // Non summaries do runtime input
                            // Summaries show the values in the tree
                            if (!_isForSummary)
                            {
                                // Run time input...
                                if (command is IInteractiveCommand)
                                {
                                    // Interactive commands need a UI, so headless runs fail here.
                                    if (HeadlessProcessingHelper.IsProcessingHeadless)
                                    {
                                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_InteractiveProcessCommandError");
                                    }

                                    string key = RunTimeInputDictionary.MakeKey(commandNode.Id, instruction.CurrentDataSelection);
                                    if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(key))
                                    {
                                        // Unless re-prompting is on, a remembered answer is reused
                                        // without showing the UI.
                                        if (ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime == false)
                                        {
                                            instruction.RuntimeInputValue = _runTimeInputValues[key][0];
                                        }
                                        else
                                        {
                                            if (command is IInteractiveCommand interactiveCommand)
                                            {
                                                // The execution mode is set only for the duration of
                                                // the prompt and cleared afterwards. An exception
                                                // thrown by the prompt skips the clear.
                                                CollationFlowHelper.SetProcessingCommandExecutionMode(command, _isForPreview);
                                                using (new DispatcherExceptionFilter())
                                                using (ProgressHelper.BeginMonitoredUiTask(false,
                                                    ReportingResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_ProgressFormat"), command.Name))
                                                    instruction.RuntimeInputValue = interactiveCommand.SelectInputValue(commandNode.ConfiguredValue, _runTimeInputValues[key][0], instruction.CurrentDataSelection);
                                                _runTimeInputValues[key] = RunTimeInputDictionary.MakeValue(instruction.RuntimeInputValue);
                                                CollationFlowHelper.ClearProcessingCommandExecutionMode(command);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (command is IInteractiveCommand interactiveCommand)
                                        {
                                            CollationFlowHelper.SetProcessingCommandExecutionMode(command, _isForPreview);
                                            using (new DispatcherExceptionFilter())
                                            using (ProgressHelper.BeginMonitoredUiTask(false,
                                                ReportingResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_ProgressFormat"), command.Name))
                                                instruction.RuntimeInputValue = interactiveCommand.SelectInputValue(commandNode.ConfiguredValue, null, instruction.CurrentDataSelection);
                                            // The answer is stored only when a dictionary was
                                            // supplied.
                                            _runTimeInputValues?.Add(key, new List<string> { instruction.RuntimeInputValue });
                                            CollationFlowHelper.ClearProcessingCommandExecutionMode(command);
                                        }
                                    }
                                }
                            }

                            // Add the instruction.
                            originalCommandIndex = AddInstruction(originalCommandIndex, instruction);
                        }
                    }

                    if (processingInjectedContext)
                    {
                        // Ensure we only mark the reports that are a part of this node to be processed - filtered by the modifiers.
                        ((List<object>)outerContext.GetEditableProcessedItems()).AddRange((filteredItems.ToArray()));
                    }
                    else
                    {
                        // Ensure we mark this node and those in participating associations as processed.
                        ((List<object>)outerContext.GetEditableProcessedItems()).Add(outerContext.PrincipalItem);
                    }
                }
            }
        }

        private void ProcessContextLoopNode(ContextLoopNode loopNode, DataContextDefinition outerContext, bool injectedContextLoop)
        {
            // The required type is loaded on demand when the outer context does not hold it yet.
            if (outerContext.ContainsItemsOfType(loopNode.RequiredContextType) == false)
            {
                LoadTypeIntoContext(outerContext, loopNode);
            }
            List<DataContextPart> typeContext = outerContext.GetItemsOfType(loopNode.RequiredContextType);

            // Sort them, if we have a sort modifier...
            SortModifier sortModifier = null;
            ReadOnlyCollection<DataContextPart> UnfilteredItems = typeContext.AsReadOnly();
            // Sorting runs before filtering, so filtered items keep the sort order.
            if (CollationFlowNodeBC.TryGetModifier(loopNode, out sortModifier))
            {
                string progressText = ReportingResourceHelper.GetResourceString("CollationProcessor_LoopNodeSort_ProgressFormat");
                using (ProgressHelper.BeginMonitoredUiTask(false, progressText, loopNode.Name))
                    UnfilteredItems = SortItems(UnfilteredItems, sortModifier, outerContext.PrincipalItem);
            }

            ReadOnlyCollection<DataContextPart> orderedContext = UnfilteredItems;
            ReadOnlyCollection<DataContextPart> filteredContext = FilterItems(loopNode, UnfilteredItems, null);

            // Loop for each context item in the outer context. Just set the principal item to the new context item
            // on the existing context.
            if (!injectedContextLoop)
            {
                // An outer fall-through child runs only once per repeat pass, after the first
                // item, and gets a context holding all loop items.
                List<CollationFlowNode> processedFallThroughNodes = new List<CollationFlowNode>();

                int repeatTimes = GetRepeatCount(loopNode);
                for (int repeat = 0; repeat < repeatTimes; repeat++)
                {
                    // Record the last instruction so that repeats can be processed.
                    int prevInstructionCount = _instructions.Count;
                    processedFallThroughNodes.Clear();

                    foreach (DataContextPart item in filteredContext)
                    {
                        DataContextDefinition innerContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, item, _traversalPaths);
                        innerContext.PrincipalItem = item;
                        innerContext.BaseSelectedType = item.ContextType;

                        // Ensure the inner context excludes the excluded items of the outer.
                        ((List<object>)innerContext.GetEditableExcludedItems()).AddRange(outerContext.ExcludedItems);

                        // Process the children, being sure to pass the readonly copy of the child context... :/
                        foreach (CollationFlowNode child in loopNode.Children)
                        {
                            if (processedFallThroughNodes.Contains(child) == false)
                            {
                                // A FallThrough that is not written with InnerNode essentially must run after 
                                // all the pervious loop nodes have been processed, so it gets a fresh DataContext.
                                if (child is FallThroughNode ftNode)
                                {
                                    if (ftNode.FallThroughType == FallThroughType.Sieve)
                                    {
                                        // This replaces innerContext for every later child of this
                                        // item as well.
                                        innerContext = new DataContextDefinition();
                                        foreach (DataContextPart contextItem in filteredContext)
                                        {
                                            innerContext.AddItem(contextItem);
                                        }
                                        // The principal item is the first filtered item, whichever
                                        // item is being looped over.
                                        innerContext.PrincipalItem = filteredContext[0];
                                        innerContext.BaseSelectedType = filteredContext[0].ContextType;
                                        ((List<object>)innerContext.GetEditableExcludedItems()).AddRange(outerContext.ExcludedItems);

                                        processedFallThroughNodes.Add(child);
                                    }
                                }

                                // The loop position passed on is 1-based, which is what the
                                // interval modifier check expects.
                                ProcessNode(child, innerContext, filteredContext.Count, filteredContext.IndexOf(item) + 1);
                            }
                        }

                        // Bubble up the processed ones
                        ((List<object>)outerContext.GetEditableProcessedItems()).AddRange(innerContext.ProcessedItems);
                    }

                    ProcessGroupRepeatProperties(loopNode, prevInstructionCount, repeat);
                }
            }
            else
            {
                // Process the node against a clone of the current context, with only a single principle item (others are likely exclusion items
                // of prior nodes). This is used in expansion of context loop nodes into FallThroughNodes when injected contexts occur.
                if (filteredContext.Count > 0)
                {
                    foreach (DataContextPart item in filteredContext)
                    {
                        DataContextDefinition innerContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, item, _traversalPaths);
                        innerContext.PrincipalItem = item;
                        innerContext.BaseSelectedType = item.ContextType;

                        // Ensure the inner context excludes the excluded items of the outer.
                        ((List<object>)innerContext.GetEditableExcludedItems()).AddRange(outerContext.ExcludedItems);

                        // An injected loop always has exactly one child, the cloned node, which is
                        // processed with the injected-context flag set.
                        ProcessNode(loopNode.Children[0], innerContext, filteredContext.Count, null, true);

                        // Bubble up the processed ones
                        ((List<object>)outerContext.GetEditableProcessedItems()).AddRange(innerContext.ProcessedItems);
                    }
                }
            }
        }

        private void ProcessFallThroughNode(FallThroughNode fallthroughNode, DataContextDefinition outerContext, int? positionInLoop)
        {
            // Process the child of this node...
            DataContextDefinition innerContext = outerContext.Clone();
            ((List<object>)innerContext.GetEditableProcessedItems()).Clear(); // Clear the copied processed items, as they were done in a previous context.

            // Outer-mode fall-through within a loop runs each child once per non-excluded item,
            // repeated by the parent's repeat count.
            if (positionInLoop != null && fallthroughNode.FallThroughType == FallThroughType.Sieve)
            {
                // For this case, we are OUTSIDE of the loop - so we can process each child against a separate context item.
                foreach (CollationFlowNode child in fallthroughNode.Children)
                {
                    // Calculate the remaining items of each item in the context
                    foreach (DataContextPart currentItem in innerContext.Items)
                    {
                        // Ignore excluded Items
                        if (innerContext.ExcludedItems.Contains(currentItem) == false)
                        {
                            DataContextDefinition itemContext = DataContextDefinition.ExtractContextSubsetRelatedToDataContextPart(outerContext, currentItem, _traversalPaths);
                            itemContext.PrincipalItem = currentItem;
                            itemContext.BaseSelectedType = currentItem.ContextType;
                            ((List<object>)itemContext.GetEditableExcludedItems()).AddRange(innerContext.ExcludedItems);
                            for (int repeat = 0; repeat < GetRepeatCount(fallthroughNode.Parent); repeat++)
                            {
                                ProcessNode(child, itemContext, fallthroughNode.ChildCount, positionInLoop);
                            }
                            ((List<object>)innerContext.GetEditableExcludedItems()).AddRange(itemContext.ProcessedItems);
                            ((List<object>)outerContext.GetEditableProcessedItems()).AddRange(itemContext.ProcessedItems);
                        }
                    }
                }
            }
            else
            {
                // For this case we are INSIDE the loop, and an earlier node may have modified the context as they operate in the
                // context of that first type. Simply process the child with the same context, as normal.
                foreach (CollationFlowNode child in fallthroughNode.Children)
                {
                    ProcessNode(child, innerContext, fallthroughNode.ChildCount, positionInLoop);

                    // Ensure excluded items are not processed again.
                    ((List<object>)innerContext.GetEditableExcludedItems()).AddRange(innerContext.ProcessedItems);

                    // Bubble the processed items from the inner context, up to the outer context.
                    ((List<object>)outerContext.GetEditableProcessedItems()).AddRange(innerContext.ProcessedItems);

                    // Clear the processed items from the inner context, as they have been captured by the outer context.
                    ((List<object>)innerContext.GetEditableProcessedItems()).Clear();
                }
            }
        }

        private void ProcessIncludeFileNode(IncludeFileNode includeFileNode, DataContextDefinition outerContext)
        {
            // Include file instructions are not filtered and use the whole outer selection.
            string connectionString = EntityDataProviderHelper.GetConnectionStringForIncludeFileId(includeFileNode.IncludeFileId, _contextManager, _scheme);

            IncludeFileInstruction instruction = new IncludeFileInstruction(includeFileNode.IncludeFileId, includeFileNode.ConfiguredValue, 
                includeFileNode.TreatLoadFailuresAsWarnings, connectionString, outerContext.Items);

            if (_isForSummary)
            {
                // We just need the include file node id, which in turn will provide access to it's description in the identifier tree.
                instruction.IncludeFileNodeId = includeFileNode.Id;
            }

            bool addInstruction = true;

            Guid includeFileId = includeFileNode.IncludeFileId;
            ReportEngine.DataCollation.IncludeFileDefinition fileDefinition;
            if (EntityDataProviderHelper.TryFindIncludeFileDefinition(includeFileId, _scheme, _contextManager, out fileDefinition))
            {
                instruction.Description = fileDefinition.Description;
                if (fileDefinition is ReportEngine.DataCollation.IInteractiveIncludeFile
                    || fileDefinition is ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles)
                {
                    if (HeadlessProcessingHelper.IsProcessingHeadless)
                    {
                        HeadlessProcessingHelper.FailSubmission("HeadlessProcessingHelper_InteractiveIncludeFileError");
                    }

                    // Only previews record interactive include ids, because the set is null
                    // otherwise.
                    if (_interactiveIncludeFileIds != null)
                    {
                        _interactiveIncludeFileIds.Add(includeFileId);
                    }
                    instruction.ResolveMultiple = (fileDefinition.AllowMultiple && (fileDefinition is ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles));

                    string inputKey = RunTimeInputDictionary.MakeKey(includeFileNode.Id, instruction.CurrentDataSelection);
                    List<string> initialValues = new List<string>();
                    if (_runTimeInputValues != null && _runTimeInputValues.ContainsKey(inputKey))
                    {
                        if (_isForSummary || ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime == false)
                        {
                            instruction.RunTimeInputValues = _runTimeInputValues[inputKey];
                        }
                        else
                        {
                            DoInteractiveIncludeFileInput(inputKey, instruction, fileDefinition, _runTimeInputValues[inputKey]);
                        }
                    }
                    else if (!_isForSummary)
                    {
                        DoInteractiveIncludeFileInput(inputKey, instruction, fileDefinition, initialValues);
                    }

                    if (!_isForSummary)
                    {
                        // An interactive include with no value chosen adds no instruction, except
                        // for summaries.
                        addInstruction = instruction.RunTimeInputValues != null && instruction.RunTimeInputValues.Count > 0;
                    }
                }
            }

            if (addInstruction)
            {
                AddInstruction(null, instruction);
            }
        }

        private void DoInteractiveIncludeFileInput(string runTimeValueKey, IncludeFileInstruction includeFileInstruction, ReportEngine.DataCollation.IncludeFileDefinition includeFileDefinition, List<string> initialValues)
        {
            using (new DispatcherExceptionFilter())
            using (ProgressHelper.BeginMonitoredUiTask(false,
                ReportingResourceHelper.GetResourceString("CollationProcessor_IncludeFileInput_ProgressFormat"), includeFileDefinition.Description))
            {
                if (includeFileDefinition.AllowMultiple && (includeFileDefinition is ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles))
                {
                    ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles multipleIncludeFileDefinition = includeFileDefinition as ReportEngine.DataCollation.IInteractiveIncludeMultipleFiles;
                    includeFileInstruction.RunTimeInputValues = multipleIncludeFileDefinition.SelectMultipleFiles(includeFileInstruction.ConfiguredValue, initialValues, includeFileInstruction.CurrentDataSelection);
                }
                else
                {
                    string initialValue = null;
                    // A single remembered value becomes the initial selection. Zero values or
                    // several values give no initial selection.
                    if (initialValues != null && initialValues.Count == 1)
                    {
                        initialValue = initialValues[0];
                    }

                    string filePath = (includeFileDefinition as ReportEngine.DataCollation.IInteractiveIncludeFile).SelectFile(includeFileInstruction.ConfiguredValue, initialValue, includeFileInstruction.CurrentDataSelection);
                    // An empty path clears the values, so the include is dropped and the cleared
                    // value is stored.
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
        /// Implement node injection from type based processing. The Node will have its modifiers
        /// automatically preserved. At the end of the node is injected a similar node, without modifiers
        /// (they may cause an infinite recursion), but with the correct type.
        /// </summary>
        private void InjectLoopNode(ContextBasedNode node, DataContextDefinition outerContext)
        {
            ContextLoopNode innerLoop = new ContextLoopNode("temporary");
            innerLoop.RequiredContextType = node.RequiredContextType;
            innerLoop.AllowedContextTypes = node.AllowedContextTypes;
            // The modifiers move to the loop. The child node keeps its own modifiers too, so
            // filters and repeats apply at both levels.
            innerLoop.GetEditableModifiers().AddRange(node.Modifiers);
            // The parent is copied so that LoadTypeIntoContext can find the source type through
            // innerLoop.Parent.
            innerLoop.Parent = node.Parent;

            // Ensure that the appropriate context managers are passed into traversal of the inserted ContextLoopNode.
            innerLoop.PathFromParent = node.PathFromParent;
            innerLoop.RequiredContextManagerTypeName = node.RequiredContextManagerTypeName;
            innerLoop.PathFromConversion = node.PathFromConversion;

            CollationFlowNodeBC.AddChild(innerLoop, node);

            ProcessContextLoopNode(innerLoop, outerContext, true);
        }

        /// <summary>
        /// Pull out the repeat count - assume it is 1 unless a RepeatModifier is applied.
        /// </summary>
        private static int GetRepeatCount(CollationFlowNode node)
        {
            int repeatTimes;
            if (CollationFlowNodeBC.TryGetModifier(node, out RepeatModifier repeatModifier))
            {
                repeatTimes = repeatModifier.RepeatTimes;
            }
            else
            {
                repeatTimes = 1;
            }

            return repeatTimes;
        }

        private static bool IsNodeIncluded(CollationFlowNode node)
        {
            // A node counts as included when it is non-null and either has no DynamicModifier with
            // dynamic inclusion or that modifier marks it as included. This is also how a null
            // node is rejected by every type-specific branch in ProcessNode.
            return ((node != null) && (!(CollationFlowNodeBC.TryGetModifier(node, out DynamicModifier modifier) && modifier.HasDynamicInclusion) || modifier.IsNodeIncluded));
        }

        private int GetFirstReportInstructionIndex(int startIndex)
        {
            int index = startIndex;
            // Scans forward from startIndex to the first ReportInstruction. Commands and include
            // files added by the same node are skipped.
            for (; index < _instructions.Count && _instructions[index] is ReportInstruction == false; index++) ;

            if (index != _instructions.Count)
            {
                return index;
            }

            return -1;
        }

        private int GetLastReportInstructionIndex()
        {
            int index = _instructions.Count - 1;
            // Scans backward from the end to the last ReportInstruction. This returns -1 when no
            // report instruction exists at all.
            for (; index >= 0 && _instructions[index] is ReportInstruction == false; index--) ;

            return index;
        }

        private int? AddInstruction(int? originalInstructionIndex, BaseInstruction instruction)
        {
            _instructions.Add(instruction);

            // The first add returns its own index. Later calls pass that index back to mark
            // duplicates.
            if (originalInstructionIndex == null)
            {
                // Original Index is set to the last index (about to added).
                originalInstructionIndex = _instructions.Count - 1;
            }
            else
            {
                // Ensure the duplicate points to the original.
                _instructions[_instructions.Count - 1].OriginalInstructionIndex = originalInstructionIndex;
            }

            return originalInstructionIndex;
        }

        /// <summary>
        /// Recurse through a CollationFlowNode tree and look for RunReportNodes.
        /// </summary>
        /// <param name="node">The collation flow node being considered.</param>
        private static IReadOnlyList<OutputReport> FindOutputReportsInCollationFlow(CollationFlowNode node)
        {
            List<OutputReport> reports = new List<OutputReport>();
            if (IsNodeIncluded(node)) 
            {
                RunReportNode runNode = node as RunReportNode;
                if (runNode != null)
                {
                    OutputReportManagerBC outrepbc = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
                    reports.Add(outrepbc.Get(runNode.OutputReportId, null, false));
                }
                else
                {
                    foreach (CollationFlowNode child in node.Children)
                    {
                        reports.AddRange(FindOutputReportsInCollationFlow(child));
                    }
                }
            }
            return reports;
        }

        private bool IsEmailDeliveryTarget(DeliveryDefinition deliveryDef)
        {
            return DeliveryDefinitionBC.IsEmailDeliveryTarget(deliveryDef, _scheme.DeliveryDefinition);
        }

        private void ProcessReportRepeatProperties(RunReportNode node, int prevInstructionCount)
        {
            // Nothing extra applies for a report summary.
            if (_isForSummary)
            {
                return;
            }

            // If there is no repeating, or we are in a group node, return...
            if (CollationFlowNodeBC.TryGetModifier(node, out RepeatModifier mod)
                && mod.RepeatTimes > 1)
            {
                // Ensure we get the right report.. this may not be there if there is a specific definition on 
                // an includefile.
                int firstIndex = GetFirstReportInstructionIndex(prevInstructionCount);
                int lastIndex = GetLastReportInstructionIndex();
                if (firstIndex != -1 && lastIndex != -1)
                {
                    if (mod.ReuseArtifacts)
                    {
                        // Ensure all but the first reuse the first.
                        for (int i = firstIndex + 1; i <= lastIndex; i++)
                        {
                            ReportInstruction instruction = _instructions[i] as ReportInstruction;
                            if (instruction != null)
                            {
                                UpdateReuseArtifactsIndex(instruction, firstIndex);
                            }
                        }
                    }

                    if (mod.KeepPageNumbers)
                    {
                        KeepReportPageNumbers(firstIndex, lastIndex);
                    }
                }
            }
        }

        private void ProcessGroupRepeatProperties(CollationFlowNode node, int prevInstructionCount, int repeatIteration)
        {
            // Nothing extra applies for a report summary.
            if (_isForSummary)
            {
                return;
            }

            // If there is no repeating, or we are in a group node, return...
            if (CollationFlowNodeBC.TryGetModifier(node, out RepeatModifier repeatModifier)
                && repeatModifier.RepeatTimes > 1)
            {
                bool isFirstRepeat = repeatIteration == 0;
                bool isLastRepeat = repeatIteration == repeatModifier.RepeatTimes - 1;

                // Determine how many instructions were added during the processing of this node.
                int instructionsAdded = _instructions.Count - prevInstructionCount;

                // Ensure we get the right report.. this may not be there if there is a specific definition on 
                // an includefile.
                int firstIndex = GetFirstReportInstructionIndex(prevInstructionCount);
                int lastIndex = GetLastReportInstructionIndex();
                if (firstIndex != -1 && lastIndex != -1)
                {
                    // Instructions from the first repeat stay as the originals.
                    if (!isFirstRepeat)
                    {
                        for (int i = firstIndex; i <= lastIndex; i++)
                        {
                            ReportInstruction instruction = _instructions[i] as ReportInstruction;
                            if (instruction != null)
                            {
                                // Update OriginalInstructionIndex only for additional repeats, as the original is retained.
                                int indexOffset = i - (instructionsAdded * repeatIteration);
                                UpdateOriginalInstructionIndex(instruction, indexOffset);

                                if (repeatModifier.ReuseArtifacts)
                                {
                                    UpdateReuseArtifactsIndex(instruction, indexOffset);
                                }
                            }
                        }
                    }

                    if (repeatModifier.KeepPageNumbers)
                    {
                        // Page numbering actions are added on every repeat, so they build up
                        // across iterations.
                        KeepGroupPageNumbers(isFirstRepeat, isLastRepeat, firstIndex, lastIndex);
                    }
                }
            }
        }

        private void UpdateReuseArtifactsIndex(ReportInstruction reportInstruction, int repeatOriginalIndex)
        {
            // An index that is already set points into a duplicate, so it is chained to that
            // duplicate's own target.
            if (reportInstruction.ReuseArtifactsIndex == null)
            {
                // In general, the original instruction index of the first time a repeat is used will
                // contain the first repeat artifacts.
                if (IsValidOriginalInstruction(repeatOriginalIndex, reportInstruction))
                {
                    reportInstruction.ReuseArtifactsIndex = repeatOriginalIndex;
                }
            }
            else
            {
                // This is a case where we are embedded in a group node or some such, the repeats are happening
                // to duplicated instructions. We need to grab the original instruction at that location.
                ReportInstruction duplicatedReportInstruction = (ReportInstruction)_instructions[reportInstruction.ReuseArtifactsIndex.Value];
                reportInstruction.ReuseArtifactsIndex = duplicatedReportInstruction.ReuseArtifactsIndex;
            }
        }

        private void UpdateOriginalInstructionIndex(ReportInstruction reportInstruction, int repeatOriginalIndex)
        {
            if (reportInstruction.OriginalInstructionIndex == null)
            {
                // In general, the original instruction index of the first time a repeat is used will
                // contain the first repeat artifacts.
                if (IsValidOriginalInstruction(repeatOriginalIndex, reportInstruction))
                {
                    reportInstruction.OriginalInstructionIndex = repeatOriginalIndex;
                }
            }
            else
            {
                // This is a case where we are embedded in a group node or some such, the repeats are happening
                // to duplicated instructions. We need to grab the original instruction at that location.
                reportInstruction.OriginalInstructionIndex = _instructions[reportInstruction.OriginalInstructionIndex.Value].OriginalInstructionIndex;
            }
        }

        private void KeepReportPageNumbers(int firstReportIndex, int lastReportIndex)
        {
            ((ReportInstruction)_instructions[firstReportIndex]).PageNumberingActions.Add(PageNumberingAction.Repeat);
            // The middle reports continue numbering, and the first and last are marked as begin
            // and end. With a single report, begin and end both go on it.
            for (int index = (firstReportIndex + 1); index < lastReportIndex; index++)
            {
                ReportInstruction instruction = _instructions[index] as ReportInstruction;
                if (instruction != null)
                {
                    instruction.PageNumberingActions.Add(PageNumberingAction.NextRepeat);
                }
            }
            ((ReportInstruction)_instructions[lastReportIndex]).PageNumberingActions.Add(PageNumberingAction.EndRepeat);
        }

        private void KeepGroupPageNumbers(bool isFirstRepeat, bool isLastRepeat, int firstReportIndex, int lastReportIndex)
        {
            // Single-report groups use the report-repeat actions, chosen by iteration position.
            // With exactly two repeats, the last one gets End.
            if (firstReportIndex == lastReportIndex)
            {
                ReportInstruction instruction = ((ReportInstruction)_instructions[firstReportIndex]);
                if (isFirstRepeat)
                {
                    instruction.PageNumberingActions.Add(PageNumberingAction.Repeat);
                }
                else if (isLastRepeat)
                {
                    instruction.PageNumberingActions.Add(PageNumberingAction.EndRepeat);
                }
                else
                {
                    instruction.PageNumberingActions.Add(PageNumberingAction.NextRepeat);
                }
            }
            else
            {
                ((ReportInstruction)_instructions[firstReportIndex]).PageNumberingActions.Add((isFirstRepeat ? PageNumberingAction.GroupRepeat : PageNumberingAction.NextGroupRepeat));
                for (int index = (firstReportIndex + 1); index < lastReportIndex; index++)
                {
                    ReportInstruction instruction = _instructions[index] as ReportInstruction;
                    if (instruction != null)
                    {
                        instruction.PageNumberingActions.Add(PageNumberingAction.ContinueGroup);
                    }
                }
                ((ReportInstruction)_instructions[lastReportIndex]).PageNumberingActions.Add((isLastRepeat ? PageNumberingAction.EndGroupRepeat : PageNumberingAction.ContinueGroup));
            }
        }

        private bool IsValidOriginalInstruction(int originalIndex, ReportInstruction duplicateInstruction)
        {
            // The target must be a report with the same id and the same data selection. Otherwise
            // no link is made.
            if (originalIndex >= 0 && originalIndex < _instructions.Count)
            {
                if (_instructions[originalIndex] is ReportInstruction origInstruction)
                {
                    return origInstruction.RunReportId == duplicateInstruction.RunReportId
                        && DataContextHelper.AreContextCollectionsTheSame(origInstruction.CurrentDataSelection, duplicateInstruction.CurrentDataSelection);
                }
            }
            return false;
        }

        /// <summary>
        /// Sort the items by the sort definition, remembering to apply sequences correctly.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> SortItems(ReadOnlyCollection<DataContextPart> items, SortModifier sortModifier, DataContextPart outerContextPart)
        {
            List<ReportEngine.DataCollation.DataSort> sorts = new List<ReportEngine.DataCollation.DataSort>(_contextManager.GetSorts(sortModifier.Sequences.Keys.ToList().AsReadOnly()));
            // Sorts are put in sequence order first, so the comparer applies them from primary to
            // last.
            sorts.Sort(new SortSequenceComparer(sortModifier.Sequences));

            foreach (ReportEngine.DataCollation.DataSort sort in sorts)
            {
                // The context is readonly, so ensure that each sort has a fresh copy
                // of the item.
                sort.Prepare(items, sortModifier.ConfiguredValues[sort.Id], outerContextPart);
            }

            // Now do the actual sorting... This sort comparer needs to return the sorts in the sequence
            // specified by the sort modifier.
            List<DataContextPart> sortedItems = new List<DataContextPart>(items);
            // List.Sort is not stable, so items that compare equal may change their relative
            // order.
            sortedItems.Sort(new SortDataComparer(sorts, sortModifier.SortOrders));

            return sortedItems.AsReadOnly();
        }

        /// <summary>
        /// Filter the items in the context according to the requirements of the filter modifiers
        /// on the given node.
        /// When filters are applied to data context parts in the same data context, i.e. those traversable
        /// by a direct conversion, the following rule should apply. For data source workbook filters
        /// which apply the same filter operation to a type, the results are unioned freely. For data source
        /// worksheet filters, the results are unioned provided they are all disjunctions, otherwise intersected.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> FilterItems(CollationFlowNode node, ReadOnlyCollection<DataContextPart> itemsToFilter, ReadOnlyCollection<object> excludedItems)
        {
            ReadOnlyCollection<DataContextPart> returnCollection;

            FilterModifier filter = null;
            if (CollationFlowNodeBC.TryGetModifier(node, out filter))
            {
                returnCollection = ApplyFilterModifier(itemsToFilter, filter);
            }
            else
            {
                returnCollection = itemsToFilter;
            }

            // Excluded items are removed after the filter modifier has been applied.
            if ((excludedItems != null) && (excludedItems.Count > 0))
            {
                List<DataContextPart> newReturn = returnCollection.ToList();
                int n = 0;
                while (n < newReturn.Count)
                {
                    if (excludedItems.Contains(newReturn[n]))
                    {
                        newReturn.RemoveAt(n);
                    }
                    else
                    {
                        n++;
                    }
                }
                returnCollection = newReturn.AsReadOnly();
            }
            return returnCollection;
        }

        /// <summary>
        /// Apply the filter modifier to give the reduced result set. This consists of applying 
        /// include and exclude filters. Include filters may union their results. Exclusion filters
        /// may intersect their results. Include filters are applied first, and inclusions are
        /// determined to union or intersect by comparing between filters with the same ContextType.
        ///
        /// Filters corresponding to context types that are present in the filtered items, and filtering
        /// algorithms in non-adjacent context type pairings, such as a/c, will consider the selection of
        /// the intervening items. Note that in certain circumstances, replacement items may appear in the
        /// context.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> ApplyFilterModifier(ReadOnlyCollection<DataContextPart> itemsToFilter, FilterModifier filterModifier)
        {
            // Establish a sequence of lookups to find those filters relevant to each context part's type.
            List<DataContextPart> returnedList = new List<DataContextPart>(itemsToFilter.Count);

            ReadOnlyCollection<ReportEngine.DataCollation.DataFilter> includeFilters = _contextManager.GetFilters(filterModifier.IncludeFilterIds.AsReadOnly());
            ReadOnlyCollection<ReportEngine.DataCollation.DataFilter> excludeFilters = _contextManager.GetFilters(filterModifier.ExcludeFilterIds.AsReadOnly());
            MultiMap<DataContextType, DataContextPart> partsByContextType = IndexContextPartsByType(itemsToFilter);
            MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter> includeFiltersByContextType
                = IndexFiltersByType(includeFilters, true);
            MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter> excludeFiltersByContextType
                = IndexFiltersByType(excludeFilters, false);

            // Apply filters by context type... Include the various relationships by membership rather than details
            // of union and intersection (hence excluding both filtered lists, and just using a quick mutation to the 
            // set membership operations as appropriate).
            IEnumerable<ReportEngine.DataCollation.DataFilter> filters = null;
            IEnumerable<DataContextPart> contextParts = null;
            foreach (DataContextType type in partsByContextType.Keys)
            {
                ReadOnlyCollection<DataContextPart> contextPartsCopy = null; // pushed down for reuse in the loop.
                if (partsByContextType.TryGetValues(type, ref contextParts))
                {
                    if (includeFiltersByContextType.TryGetValues(type, ref filters))
                    {
                        foreach (ReportEngine.DataCollation.DataFilter filter in filters)
                        {
                            if (contextPartsCopy == null)
                            {
                                // One copy of the parts is shared by every filter of this type,
                                // which is where the filters prepare their state.
                                contextPartsCopy = new ReadOnlyCollection<DataContextPart>(contextParts.ToArray());
                            }
                            filter.Prepare(contextPartsCopy, filterModifier.ConfiguredValues[filter.Id]);
                            _appliedFilters.Add(filter);
                        }
                    }
                    if (excludeFiltersByContextType.TryGetValues(type, ref filters))
                    {
                        foreach (ReportEngine.DataCollation.DataFilter filter in filters)
                        {
                            if (contextPartsCopy == null)
                            {
                                contextPartsCopy = new ReadOnlyCollection<DataContextPart>(contextParts.ToArray());
                            }
                            string configuredValue = filterModifier.ConfiguredValues[filter.Id];
                            filter.Prepare(contextPartsCopy, configuredValue);
                            _appliedFilters.Add(filter);
                        }
                    }
                }
            }

            // Apply the prepared instances of a filter by calling IsValid against the items to filter.
            IEnumerable<ReportEngine.DataCollation.DataFilter> filtersOfType = null;
            // Output is grouped by type in key order, so parts of different types may come out in
            // a different order than they went in.
            foreach (DataContextType type in partsByContextType.Keys) // Type order from the return type.
            {
                if (partsByContextType.TryGetValues(type, ref contextParts))
                {
                    foreach (DataContextPart part1 in contextParts)
                    {
                        bool includeValid = false;
                        bool excludeValid = false;
                        bool operationEvaluation = false;
                        bool relationshipEvaluation = false;

                        if (includeFiltersByContextType.TryGetValues(type, ref filtersOfType))
                        {
                            foreach (ReportEngine.DataCollation.DataFilter filter in filtersOfType)
                            {
                                string configuredValue = filterModifier.ConfiguredValues[filter.Id];
                                bool isValid = filter.IsValid(part1, configuredValue);
                                // Include filters combine in order. The first result seeds the
                                // value, disjunctions OR into it and conjunctions AND into it.
                                // Disjunctions are indexed first, so for example A or B, and C.
                                if (includeValid)
                                {
                                    if (filter.ResultRelationship == DataFilterRelationship.Or)
                                    {
                                        operationEvaluation |= isValid;
                                    }
                                    else
                                    {
                                        operationEvaluation &= isValid;
                                    }
                                }
                                else
                                {
                                    operationEvaluation = isValid;
                                    includeValid = true;
                                }
                            }
                        }
                        if (excludeFiltersByContextType.TryGetValues(type, ref filtersOfType))
                        {
                            foreach (ReportEngine.DataCollation.DataFilter filter in filtersOfType)
                            {
                                string configuredValue = filterModifier.ConfiguredValues[filter.Id];
                                bool isExclusionValid = filter.IsValid(part1, configuredValue);
                                if (excludeValid)
                                {
                                    // Exclusion results are always ORed, so any one matching
                                    // exclude removes the part.
                                    relationshipEvaluation |= isExclusionValid;
                                }
                                else
                                {
                                    relationshipEvaluation = isExclusionValid;
                                    excludeValid = true;
                                }
                            }
                        }
                        // A part is kept when it passes the include filters (or there are none)
                        // and is not matched by any exclude filter.
                        if (!includeValid || operationEvaluation)
                        {
                            if (!excludeValid || !relationshipEvaluation)
                            {
                                returnedList.Add(part1);
                            }
                        }
                    }
                }
            }

            return returnedList.AsReadOnly();
        }

        /// <summary>
        /// Index the context parts by context type...
        /// </summary>
        private static MultiMap<DataContextType, DataContextPart> IndexContextPartsByType(IEnumerable<DataContextPart> parts)
        {
            MultiMap<DataContextType, DataContextPart> partsByContextType = new MultiMap<DataContextType, DataContextPart>(true);
            foreach (DataContextPart part in parts)
            {
                partsByContextType.Add(part.ContextType, part);
            }
            return partsByContextType;
        }

        /// <summary>
        /// Create a multimap of filters to context type.
        /// </summary>
        /// <param name="filters">The filters to sort.</param>
        /// <param name="orderByRelationship">
        /// When true, the filters will be ordered by relationship so those with a disjunction will be
        /// applied to the context, followed by those with conjunctions.
        /// </param>
        /// <returns>The multimap.</returns>
        private static MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter> IndexFiltersByType(IEnumerable<ReportEngine.DataCollation.DataFilter> filters, bool orderByRelationship)
        {
            MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter> returnMap = new MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter>(true);
            MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter> conjunctions = null;
            if (orderByRelationship)
            {
                conjunctions = new MultiMap<DataContextType, ReportEngine.DataCollation.DataFilter>(true);
            }
            IEnumerable<ReportEngine.DataCollation.DataFilter> filtersReturn = null;
            if (filters != null)
            {
                foreach (ReportEngine.DataCollation.DataFilter filter in filters)
                {
                    if (orderByRelationship)
                    {
                        if (filter.ResultRelationship == DataFilterRelationship.Or)
                        {
                            returnMap.Add(filter.SupportedContextType, filter);
                        }
                        else
                        {
                            conjunctions.Add(filter.SupportedContextType, filter);
                        }
                    }
                    else
                    {
                        returnMap.Add(filter.SupportedContextType, filter);
                    }
                }
                // Conjunction filters are added after all disjunctions for each type, which gives
                // the ordering the include loop depends on.
                if (conjunctions != null && conjunctions.KeyCount > 0)
                {
                    foreach (DataContextType type in conjunctions.Keys)
                    {
                        if (conjunctions.TryGetValues(type, ref filtersReturn))
                        {
                            returnMap.AddRange(type, filtersReturn);
                        }
                    }
                }
            }

            return returnMap;
        }

        private void LoadTypeIntoContext(DataContextDefinition context, ContextBasedNode node)
        {
            IContextManager manager = null;

            if (context != null && !string.IsNullOrWhiteSpace(context.ContextManagerTypeFullName))
            {
                manager = DataProviderHelper.GetContextManagerFromTypeName(context.ContextManagerTypeFullName);
            }

            // Do we have a context manager from the context defintion? If not we are done.
            if (manager == null)
            {
                return;
            }

            DataContextType type = node.RequiredContextType;

            // Check for the required type in the context. If it is already there, then we are done.
            if (context.GetAllTypesPresent().Contains(type))
            {
                return;
            }

            DataContextType sourceType;
            // The source type comes from the parent node, or otherwise from the user's principal
            // item.
            if (node.Parent is ContextBasedNode)
            {
                sourceType = ((ContextBasedNode)(node.Parent)).RequiredContextType;
            }
            else if (_userSuppliedContext != null && (_userSuppliedContext.PrincipalItem != null))
            {
                sourceType = _userSuppliedContext.PrincipalItem.ContextType;
            }
            else
            {
                sourceType = DataContextType.None;
            }

            List<TypeAssociation> pathForContext = null;

            // If the node has a PathFromParent, then this is a node which will generate a context loop node for injection, as the context could
            // not be automatically traversed. Using this information, we can now check for and perform loading of the context.
            // Otherwise it is some kind of replaced node, such as those used for wrapper reports and commands, which
            // require loading of the initial context items.
            if (node.PathFromParent != null)
            {
                pathForContext = node.PathFromParent.GetAssociationsFromAToB(sourceType, type);
            }
            else
            {
                // With no path, no associations are loaded and only the manager names are updated.
                pathForContext = new List<TypeAssociation>();
            }

            List<DataContextPart> firstType = context.GetItemsOfType(sourceType);
            foreach (TypeAssociation association in pathForContext)
            {
                ReadOnlyCollection<DataAssociation> dataAssociations = manager.GetAssociatedItems(firstType.AsReadOnly(), association, _userSuppliedContext);

                // If the association's are able to determine the data, then use them to update the context by replacing
                // the first type with the properly associated selected values.
                if (dataAssociations != null)
                {
                    if (association.End2 == type)
                    {
                        // The association is traversing the path in the direct direction, so preserve the initial type
                        // in the selection, which is necessary for loop node injection from runnodes other than root nodes.
                        foreach (DataAssociation dataAssociation in dataAssociations)
                        {
                            context.AddAssociation(dataAssociation.End1, dataAssociation.End2);
                        }
                    }
                    else
                    {
                        // The traversal is not in the direct direction, the initial context items not of the required type are
                        // not preserved.
                        firstType.Clear();
                        foreach (DataAssociation dataAssociation in dataAssociations)
                        {
                            firstType.Add(dataAssociation.End2);
                        }
                    }
                }
            }

            // Now ensure that all parts have this context manager type as their root ContextManagerTypeFullName, as that
            // appropriately populates the context manager for all of the selected context parts, including those beyond the initial
            // type context loading conversion, which were traversed automatically from there.
            DataContextHelper.UpdateContextManagerTypeNameInContextParts(context.Items, context.ContextManagerTypeFullName);
        }

        private void LoadSecondaryTypeIntoContext(DataContextDefinition context, RunReportNode runNode)
        {
            IContextManager manager = null;
            if (context != null)
            {
                manager = DataProviderHelper.GetContextManagerFromTypeName(context.ContextManagerTypeFullName);
            }
            // Do we have a context manager from the context defintion? If not we are done.
            if (manager == null)
            {
                return;
            }

            DataContextType type = runNode.RequiredSecondaryContextType;

            // Check for the required type in the context. If it is already there, then we are done.
            if (context.GetAllTypesPresent().Contains(type))
            {
                return;
            }

            DataContextType sourceType = runNode.RequiredContextType;

            // Load the contextual data into the appropriate path...
            List<TypeAssociation> pathForContext = runNode.PathToSecondary.GetAssociationsFromAToB(sourceType, type);
            List<DataContextPart> firstType = context.GetItemsOfType(sourceType);
            foreach (TypeAssociation association in pathForContext)
            {
                ReadOnlyCollection<DataAssociation> dataAssociations = manager.GetAssociatedItems(firstType.AsReadOnly(), association, _userSuppliedContext);

                if (dataAssociations != null)
                {
                    if (association.End2 == type)
                    {
                        // The association is traversing the path in the direct direction, so preserve the initial type
                        // in the selection, which is necessary for loop node injection from runnodes other than root nodes.
                        foreach (DataAssociation dataAssociation in dataAssociations)
                        {
                            context.AddAssociation(dataAssociation.End1, dataAssociation.End2);
                        }
                    }
                    else
                    {
                        // The traversal is not in the direct direction, the initial context items not of the required type are
                        // not preserved.
                        firstType.Clear();
                        foreach (DataAssociation dataAssociation in dataAssociations)
                        {
                            firstType.Add(dataAssociation.End2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A collation flow is dynamic if it contains one or more dynamic modifiers. Their presence indicates that
        /// some context based operations will be needed to complete correctly.
        /// </summary>
        private static bool IsDynamicNode(CollationFlowNode node)
        {
            DynamicModifier mod;
            if (CollationFlowNodeBC.TryGetModifier(node, out mod))
            {
                return true;
            }
            else if (node.ChildCount > 0)
            {
                foreach (CollationFlowNode child in node.Children)
                {
                    if (IsDynamicNode(child))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the node is, or it's children are, an output node.
        /// </summary>
        private static bool IsOutputNode(CollationFlowNode node)
        {
            if (IsNodeIncluded(node))
            {
                if (node is RunReportNode || node is IncludeFileNode || node is ProcessingCommandNode)
                {
                    return true;
                }
                else if (node.ChildCount > 0)
                {
                    foreach (CollationFlowNode child in node.Children)
                    {
                        if (IsOutputNode(child))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scan through the flow node hierarchy and compose a mapping of data providers that are used within the
        /// report definitions included in the output scheme, and the processing command required to fulfill any
        /// prerequisite processing that may be needed. The mapping can later be applied to included workbooks.
        /// </summary>
        private List<PrerequisiteCommandData> GetSchemePrerequisiteCommands()
        {
            Dictionary<IOutputDataProvider, PrerequisiteCommandData> dataProviderCommandMap = new Dictionary<IOutputDataProvider, PrerequisiteCommandData>();

            FindDataProviderCommands(_flow.Root, dataProviderCommandMap);

            List<PrerequisiteCommandData> prereqCommandsOut = new List<PrerequisiteCommandData>();
            foreach (PrerequisiteCommandData prereqCommandData in dataProviderCommandMap.Values)
            {
                if (prereqCommandData != null)
                {
                    prereqCommandsOut.Add(prereqCommandData);
                }
            }

            return prereqCommandsOut;
        }

        private void FindDataProviderCommands(CollationFlowNode startNode, Dictionary<IOutputDataProvider, PrerequisiteCommandData> dataProviderCommandMap)
        {
            foreach (CollationFlowNode child in startNode.Children)
            {
                if (IsNodeIncluded(child))
                {
                    RunReportNode childRunNode = child as RunReportNode;
                    if (childRunNode != null)
                    {
                        IReadOnlyList<IOutputDataProvider> dataProviders = EntityDataProviderHelper.GetDataProvidersFromReport(OutputSchemeBC.GetOutputReportById(_scheme, childRunNode.OutputReportId).ReportDefinition);
                        foreach (IOutputDataProvider dataProvider in dataProviders)
                        {
                            // Providers already in the map are skipped, so each provider yields at
                            // most one prerequisite command.
                            if (!dataProviderCommandMap.ContainsKey(dataProvider))
                            {
                                PrerequisiteCommandData prereqCommand = null;

                                if (dataProvider is IRequiresPrerequisiteProcessing prereqDataProvider)
                                {
                                    string dataProviderConnection = DataProviderHelper.GetConnectionStringFromDataProvider(dataProvider);
                                    ReadOnlyCollection<DataContextPart> dataContext = PreparePrerequisiteContext(dataProviderConnection);
                                    ProcessingCommand command = prereqDataProvider.GetPrerequisiteProcessingCommand(dataContext);
                                    if (command != null)
                                    {
                                        prereqCommand = new PrerequisiteCommandData(command, dataContext, dataProviderConnection);
                                    }
                                }

                                // A null entry records a provider that needs no command.
                                // GetSchemePrerequisiteCommands drops these entries.
                                dataProviderCommandMap.Add(dataProvider, prereqCommand);
                            }
                        }
                    }
                    else
                    {
                        FindDataProviderCommands(child, dataProviderCommandMap);
                    }
                }
            }
        }

        /// <summary>
        /// Based on the data context selected, which refers to the data provider in the root of the scheme,
        /// prepare the context with items that are appropriate to the prerequisite command for the
        /// targeted data provider. The context must be the first DataContextType that can be used
        /// given the user selection, house off the context from the current selection, and be the
        /// same type as the command target context.
        /// </summary>
        private ReadOnlyCollection<DataContextPart> PreparePrerequisiteContext(string connectionString)
        {
            if (_userSuppliedContext.Items.Count > 0)
            {
                IContextManager context = DataProviderHelper.LoadContextManager(connectionString);
                if (context != null)
                {
                    string connectManager = context.GetType().FullName;
                    // The context is converted only when the provider uses a different manager
                    // type. Otherwise, or if conversion fails, the user selection is used as it
                    // is.
                    if (_userSuppliedContext.ContextManagerTypeFullName != connectManager)
                    {
                        DataContextType sourceContext = _userSuppliedContext.Items[0].ContextType;
                        // The second item's type is used as the alternative source when there is
                        // one.
                        DataContextType alternativeSourceContext = _userSuppliedContext.Items.Count > 1 ? _userSuppliedContext.Items[1].ContextType : DataContextType.None;
                        List<DataContextType> targetContextTypeIfNeeded = new List<DataContextType>(1);
                        targetContextTypeIfNeeded.Add(sourceContext);

                        DataContextDefinition convertedContext;
                        if (DataProviderHelper.TryConvertContext(_userSuppliedContext, connectManager,
                            sourceContext, alternativeSourceContext, targetContextTypeIfNeeded,
                            out convertedContext))
                        {
                            return convertedContext.Items;
                        }
                    }
                }
            }

            return _userSuppliedContext.Items;
        }

        /// <summary>
        /// Add the prerequisite commands to the instructions collection, in addition to collecting any data
        /// selection that may be required for runtime case (performed here to avoid doing so at each output
        /// generation).
        /// </summary>
        private void ConfigureSchemePrerequisites(List<PrerequisiteCommandData> prerequisiteCommands)
        {
            // Prerequisite commands always need an integration to configure, and thus do not support headless processing.
            using (new DispatcherExceptionFilter())
            using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("CollationProcessor_ProcessCommandInput_Prerequisites")))
            {
                foreach (PrerequisiteCommandData prereqCommand in prerequisiteCommands)
                {
                    ProcessingCommandInstruction instruction = new ProcessingCommandInstruction(prereqCommand.Command.Id, prereqCommand.ConnectionString, string.Empty, prereqCommand.DataContext);
                    if (prereqCommand.Command is IInteractiveCommand)
                    {
                        // The prompt runs with empty configured and initial values, and it always
                        // prompts.
                        instruction.RuntimeInputValue = (prereqCommand.Command as IInteractiveCommand).SelectInputValue(string.Empty, string.Empty, instruction.CurrentDataSelection);
                    }
                    AddInstruction(null, instruction);
                }
            }
        }
        #endregion

        #region Classes

        /// <summary>
        /// Given two DataSort instances, and a mapping from Sort to it's integral order. Simply
        /// identify which received higher values and return the correct relationship between the
        /// two instances.
        /// </summary>
        private class SortSequenceComparer : IComparer<ReportEngine.DataCollation.DataSort>
        {
            private Dictionary<Guid, int> _sortOrder;

            internal SortSequenceComparer(Dictionary<Guid, int> sortOrder)
            {
                _sortOrder = sortOrder;
            }

            public int Compare(ReportEngine.DataCollation.DataSort sortA, ReportEngine.DataCollation.DataSort sortB)
            {
                if (sortA == null && sortB == null)
                {
                    return 0;
                }

                if (sortA != null && sortB == null)
                {
                    return 1;
                }

                if (sortA == null && sortB != null)
                {
                    return -1;
                }

                // The comparison follows the sequence numbers in the sort modifier. Nulls sort
                // first.
                int difference = _sortOrder[sortA.Id] - _sortOrder[sortB.Id];
                if (difference > 0)
                {
                    return 1;
                }
                else if (difference < 0)
                {
                    return -1;
                }
                else
                {
                    return difference;
                }
            }
        }

        /// <summary>
        /// Given two DataContextParts, and a collection of sort instances, compare those DataContextParts
        /// according to each sort.
        /// </summary>
        private class SortDataComparer : IComparer<DataContextPart>
        {
            private List<ReportEngine.DataCollation.DataSort> _sorts;
            private Dictionary<Guid, ReportEngine.DataCollation.DataSortOrder> _sortOrders;

            internal SortDataComparer(List<ReportEngine.DataCollation.DataSort> sorts, Dictionary<Guid, ReportEngine.DataCollation.DataSortOrder> sortOrders)
            {
                _sorts = sorts;
                _sortOrders = sortOrders;
            }

            public int Compare(DataContextPart part1, DataContextPart part2)
            {
                if (part1 == null && part2 == null)
                {
                    return 0;
                }

                if (part1 != null && part2 == null)
                {
                    return 1;
                }

                if (part1 == null && part2 != null)
                {
                    return -1;
                }

                int index = 0;
                // _sorts must contain at least one entry. Sorts after the first only break ties.
                int result = DoCompare(part1, part2, _sorts[index++]);
                while (result == 0 && index < _sorts.Count)
                {
                    result = DoCompare(part1, part2, _sorts[index++]);
                }
                return result;
            }

            private int DoCompare(DataContextPart part1, DataContextPart part2, ReportEngine.DataCollation.DataSort currentSort)
            {
                int result = currentSort.Compare(part1, part2);
                if (_sortOrders[currentSort.Id] == ReportEngine.DataCollation.DataSortOrder.Descending)
                {
                    // Descending order negates the result. This relies on Compare never returning
                    // int.MinValue.
                    result = -result;
                }
                return result;
            }
        }

        /// <summary>
        /// Encapsulation of prerequisite command information.
        /// </summary>
        private class PrerequisiteCommandData
        {
            private string _connectionString;
            private ProcessingCommand _command;
            private ReadOnlyCollection<DataContextPart> _dataContext;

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

            internal PrerequisiteCommandData(ProcessingCommand command, ReadOnlyCollection<DataContextPart> dataContext, string connectionString)
            {
                _command = command;
                _dataContext = dataContext;
                _connectionString = connectionString;
            }
        }
        #endregion
    }
}
