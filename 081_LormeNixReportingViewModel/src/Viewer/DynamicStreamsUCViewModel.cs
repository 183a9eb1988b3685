/*
 * Builds the preview list of output streams for one output scheme and keeps it in a filtered WPF
 * collection view. The scheme is collated into an ordered instruction list. Report and
 * include-file instructions become stream rows, whose printer and display text are set from the
 * print-settings cache. The rows are grouped by delivery, and groups that prompt for a printer are
 * split by runtime printer. Each group then gains include-file and attachment rows, and execution
 * sequences are renumbered into one run from 1. The group headers and their rows are flattened
 * into one list. A toggle command shows or hides a group's rows through live filtering.
 */
namespace LormeNix.Reporting.ViewModel.Viewer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Reporting.BusinessEntities.DataCollation;
    using LormeNix.Reporting.BusinessEntities.ImageLibrary;
    using LormeNix.Reporting.BusinessEntities.Output;
    using LormeNix.Reporting.BusinessLogic;
    using LormeNix.Reporting.BusinessLogic.Output;
    using LormeNix.Reporting.BusinessManagers.Helpers;
    using LormeNix.Reporting.BusinessManagers.ImageLibrary;
    using LormeNix.Reporting.BusinessManagers.Output;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.Helper.DataCollation;
    using LormeNix.Reporting.Helper.Output;
    using LormeNix.Reporting.ReportEngine.Constants;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.DataProvider;
    using LormeNix.Reporting.ReportEngine.Exceptions;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.Services.DeliveryService.Helper;
    using LormeNix.Reporting.Services.PageProcessingService.Processing;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.View;

    using Entity = LormeNix.Reporting.BusinessEntities.Output.OutputScheme;
    using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;
    using DeliveryFieldSet = LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet;

    /// <summary>
    /// View model over an OutputScheme opened in Edit mode. Its tree is built in the constructor
    /// and rebuilt from scratch by Refresh.
    /// </summary>
    public class DynamicStreamsUCViewModel : BaseViewModel<Entity>
    {
        /// <summary>
        /// Supplies the preview data contexts, the initial page number and the context manager that
        /// every rebuild reads.
        /// </summary>
        private ContextSelectionManager _selectionManager;
        private ListCollectionView _treeItemsView;
        /// <summary>
        /// Number of distinct omitted include-file node ids from the previous build. It starts at
        /// 0, so the first build that omits anything shows the warning.
        /// </summary>
        private int _omittedIncludeFilesCount;

        /// <summary>
        /// Builds the tree at once. The command is created only after the first build, so it is not
        /// available during it.
        /// </summary>
        internal DynamicStreamsUCViewModel(Entity scheme, CollationFlow collationFlow, ContextSelectionManager selectionManager, Dictionary<Guid, PrintSettings> printSettingsCache)
            : base(scheme, EditMode.Edit)
        {
            // Must be assigned before the build on the next lines, because the private context
            // properties all read through it.
            _selectionManager = selectionManager;
            _omittedIncludeFilesCount = 0;
            this.InitialiseStreamDescriptors(collationFlow, printSettingsCache);
            ToggleStreamVisibilityCommand = new DelegateCommand(ToggleStreamsVisibility);
        }

        /// <summary>
        /// Gets a new view instance on every rebuild rather than changed contents. The change
        /// notification fires only when the instance differs.
        /// </summary>
        public ListCollectionView TreeItemsView
        {
            get { return _treeItemsView; }
            private set
            {
                if (_treeItemsView != value)
                {
                    _treeItemsView = value;
                    OnPropertyChanged("TreeItemsView");
                }
            }
        }

        /// <summary>
        /// The next four properties read through to the selection manager on each access, so every
        /// rebuild sees its current state.
        /// </summary>
        private DataContextPart PrimaryDataContext
        {
            get { return _selectionManager.PreviewPrimaryDataContext; }
        }

        private ReadOnlyCollection<DataContextPart> SecondaryDataContext
        {
            get { return _selectionManager.PreviewSecondaryDataContext; }
        }

        private int InitialPageNumber
        {
            get { return _selectionManager.InitialPageNumber; }
        }

        private ReadOnlyCollection<DataContextPart> OriginalDataSelection
        {
            get { return _selectionManager.PreviewOriginalUserDataContext; }
        }

        /// <summary>
        /// Takes either a StreamGroupDescriptor or a two-element array holding a group and a bool?
        /// target state.
        /// </summary>
        public ICommand ToggleStreamVisibilityCommand { get; private set; }

        /// <summary>
        /// Rebuilds the whole tree from a new flow and cache. The omitted-include-file count from
        /// the last build is kept for comparison.
        /// </summary>
        public void Refresh(CollationFlow collationFlow, Dictionary<Guid, PrintSettings> printSettingsCache)
        {
            this.InitialiseStreamDescriptors(collationFlow, printSettingsCache);
        }

        /// <summary>
        /// Runs the full pipeline: collate, build stream rows, group, unpack, renumber, flatten,
        /// then publish a filtered view and possibly warn about omitted include files.
        /// </summary>
        private void InitialiseStreamDescriptors(CollationFlow collationFlow, Dictionary<Guid, PrintSettings> printSettingsCache)
        {
            DataContextDefinition dataSelection = DataContextDefinition.BuildDataContext(this.PrimaryDataContext, this.SecondaryDataContext);
            // The collation processor is a single shared instance, so its context manager has to
            // be set to this selection's manager before each call.
            CollationProcessor.Instance.ContextManager = _selectionManager.CurrentContextManager;

            ReadOnlyCollection<BaseInstruction> instructions;
            try
            {
                // Returns the instructions in run order. Each instruction's index in this list
                // becomes the initial execution sequence of the stream built from it.
                instructions = CollationProcessor.Instance.DoCollationForScheme(
                    this.Entity,
                    collationFlow,
                    dataSelection,
                    this.InitialPageNumber,
                    this.OriginalDataSelection,
                    true,
                    true,
                    new AttachmentSelectionViewModel());
            }
            catch (ProcessingAbortException)
            {
                // An aborted collation yields an empty tree with no message, instead of an error.
                instructions = new List<BaseInstruction>().AsReadOnly();
            }
            catch (Exception exception)
            {
                // Any other failure is passed to the exception helper, and the tree is then built
                // empty.
                ExceptionHelper.Instance.ProcessException(exception);
                instructions = new List<BaseInstruction>().AsReadOnly();
            }

            // A set, so an include-file node that is omitted more than once counts once toward the
            // warning.
            HashSet<Guid> omittedIncludeFileNodeIds = new HashSet<Guid>();
            List<StreamDescriptor> streamList = BuildStreamDescriptors(instructions, printSettingsCache, omittedIncludeFileNodeIds);
            IList<StreamGroupDescriptor> streamGroups = this.GroupStreamDescriptors(streamList);
            // Attachments are unpacked before include files. UnpackAttachments appends its row at
            // the end of the group. UnpackIncludeFiles inserts rows right after the stream that
            // owns them.
            foreach (StreamGroupDescriptor descriptor in streamGroups)
            {
                descriptor.UnpackAttachments();
                descriptor.UnpackIncludeFiles();
            }

            // Replaces the gapped instruction indexes with consecutive numbers 1..n across all
            // groups.
            CorrectSequences(streamGroups);
            // Flat list in which each group header is directly followed by its own rows.
            // Collapsing a group hides the rows, never the header.
            List<TreeItem> items = new List<TreeItem>();
            foreach (StreamGroupDescriptor descriptor in streamGroups)
            {
                items.Add(descriptor);
                items.AddRange(descriptor.OutputStreams);
            }

            ListCollectionView collectionView = new ListCollectionView(items);
            // Items that are not TreeItems are filtered out. Live filtering on IsVisible
            // re-filters when a row's visibility flips, with no rebuild.
            collectionView.Filter = new Predicate<object>(IsTreeItemVisible);
            collectionView.IsLiveFiltering = true;
            collectionView.LiveFilteringProperties.Add("IsVisible");
            TreeItemsView = collectionView;

            // Warns only when more nodes are omitted than in the previous build. For example,
            // after 2 omissions, a rebuild with 3 warns and a rebuild with 2 does not.
            if (omittedIncludeFileNodeIds.Count > _omittedIncludeFilesCount)
            {
                MessageBox.Show(
                    WindowHelper.GetActiveWindow(),
                    ReportingResourceHelper.GetResourceString("DynamicStreamsUCViewModel_OmittedIncludeFileNodeWarning"),
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }

            // Stored even when the count drops, so a later rise warns again.
            _omittedIncludeFilesCount = omittedIncludeFileNodeIds.Count;
        }

        /// <summary>
        /// Walks the instructions in order, using each index as the stream's sequence. A report
        /// instruction always makes a stream. An include-file instruction joins the most recent
        /// stream if that stream's delivery accepts external pages, and is otherwise recorded as
        /// omitted. Other instruction types make nothing, which leaves gaps in the sequence.
        /// </summary>
        private List<StreamDescriptor> BuildStreamDescriptors(ReadOnlyCollection<BaseInstruction> instructions, Dictionary<Guid, PrintSettings> printSettingsCache, HashSet<Guid> omittedIncludeFileNodeIds)
        {
            // Ensures the scheme's delivery is tried for only the first include file that comes
            // before any stream. If that try fails, every later leading include file is omitted
            // without a retry.
            bool hasCheckedScheme = false;
            List<StreamDescriptor> descriptors = new List<StreamDescriptor>();
            for (int instructionIndex = 0; instructionIndex < instructions.Count; instructionIndex++)
            {
                ReportInstruction reportInstruction;
                IncludeFileInstruction includeFileInstruction;
                BaseInstruction instruction = instructions[instructionIndex];

                if ((reportInstruction = instruction as ReportInstruction) != null)
                {
                    var outputReport = OutputSchemeBC.GetOutputReportById(this.Entity, reportInstruction.RunReportId);
                    descriptors.Add(new StreamDescriptor(reportInstruction, outputReport, this.Entity, instructionIndex));
                }
                else if ((includeFileInstruction = instruction as IncludeFileInstruction) != null)
                {
                    // The most recent stream may itself be a leading include-file stream built
                    // from the scheme delivery, not only a report stream.
                    if (descriptors.Count > 0)
                    {
                        StreamDescriptor lastReportDescriptor = descriptors[descriptors.Count - 1];
                        if (DeliveryHelper.CanIncludeExternalPages(lastReportDescriptor.OutputConfiguration))
                        {
                            lastReportDescriptor.AssociatedIncludeFiles.Add(includeFileInstruction);
                        }
                        else
                        {
                            omittedIncludeFileNodeIds.Add(includeFileInstruction.IncludeFileNodeId);
                        }
                    }
                    else
                    {
                        // A leading include file with no stream before it can become its own
                        // stream only through the scheme's delivery definition.
                        bool usedSchemeDefinition = false;
                        if (!hasCheckedScheme)
                        {
                            hasCheckedScheme = true;
                            DeliveryDefinition definition;
                            if (OutputSchemeBC.TryGetDeliveryDefinition(this.Entity, out definition))
                            {
                                if (DeliveryHelper.CanIncludeExternalPages(definition))
                                {
                                    // Works on a clone, so resolving symbols leaves the scheme's
                                    // own definition as it was.
                                    DeliveryDefinition entityToUse = (DeliveryDefinition)definition.Clone();
                                    // The include file gets its own stream, keeping its real index
                                    // as its sequence, only when this call returns 0 for the
                                    // clone. For example, with instructions [Include A, Report R]
                                    // and an accepting scheme delivery, A becomes a stream with
                                    // sequence 0 and R gets sequence 1.
                                    if (DeliveryHelper.ResolveBuiltInSymbols(entityToUse) == 0)
                                    {
                                        descriptors.Add(new StreamDescriptor(includeFileInstruction, entityToUse, instructionIndex));
                                        usedSchemeDefinition = true;
                                    }
                                }
                            }
                        }

                        if (!usedSchemeDefinition)
                        {
                            omittedIncludeFileNodeIds.Add(includeFileInstruction.IncludeFileNodeId);
                        }
                    }
                }
            }

            // Must run before grouping, because each group clones its first stream's delivery
            // definition as its key and shows that key's display text in its tooltip.
            this.ApplyPrintSettings(descriptors, printSettingsCache);
            return descriptors;
        }

        /// <summary>
        /// Updates each stream's own delivery definition in place, setting either the printer or
        /// the display text. These definitions are clones, so the report and scheme entities are
        /// not touched.
        /// </summary>
        private void ApplyPrintSettings(List<StreamDescriptor> streams, Dictionary<Guid, PrintSettings> printSettingsCache)
        {
            foreach (StreamDescriptor descriptor in streams)
            {
                PrintSettings settings;
                DeliveryDefinition deliveryDefinition = descriptor.OutputConfiguration;
                // The cache key is the entity's id, or the scheme's id for a delivery inherited
                // from the scheme.
                Guid settingsKey = descriptor.IsDeliveryDefinitionInherited ? this.Entity.Id : descriptor.EntityId;
                // A prompting delivery with no cache entry does not stop here. It falls through to
                // the logical-printer check and then to plain display text.
                if (DeliveryDefinitionBC.PromptsForPrinter(deliveryDefinition) && printSettingsCache.TryGetValue(settingsKey, out settings))
                {
                    DeliveryDefinitionManagerBC.SetPrinterAccordingToPrintSettings(deliveryDefinition, settings);
                }
                else if (DeliveryDefinitionBC.UsesLogicalPrinter(deliveryDefinition))
                {
                    // The display text then names the printer resolved at run time for this key,
                    // not a stored printer.
                    string printerName = PrinterSelectionHelper.GetRuntimePrinterName(settingsKey, deliveryDefinition, printSettingsCache);
                    deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition, printerName);
                }
                else
                {
                    deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition);
                }
            }
        }

        /// <summary>
        /// Groups streams through PageNumbering. Any group whose key delivery prompts for a printer
        /// is then split into one group per distinct runtime printer, each sorted by execution
        /// sequence. Last, the groups are ordered by their first stream. An abort during grouping
        /// returns an empty list.
        /// </summary>
        private IList<StreamGroupDescriptor> GroupStreamDescriptors(List<StreamDescriptor> streams)
        {
            IList<StreamGroupDescriptor> groups;
            try
            {
                groups = PageNumbering<StreamDescriptor, StreamGroupDescriptor>.GroupOutputStreams(streams, this.Entity.MergePrinterSettings, false);
                CompareByRuntimePrinters compareByRuntimePrinters = CompareByRuntimePrinters.GetInstance(this.Entity.MergePrinterSettings);
                IComparer<StreamDescriptor> sortBySequence = PageNumbering<StreamDescriptor, StreamGroupDescriptor>.CompareByExecutionSequence;
                for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
                {
                    StreamGroupDescriptor group = groups[groupIndex];
                    if (DeliveryDefinitionBC.PromptsForPrinter(group.KeyDeliveryDefinition))
                    {
                        // Streams that the comparer calls equal land in the same array, so one
                        // array means one printer and no split is needed.
                        IList<StreamDescriptor[]> descriptorsByPrintSettings = CollectionHelper.GroupBy(group.OutputStreams, compareByRuntimePrinters);
                        if (descriptorsByPrintSettings.Count > 1)
                        {
                            // Trace of a split of the group at index 2 into three: RemoveAt leaves
                            // groupIndex at 1, the inserts fill indexes 2, 3 and 4 while
                            // groupIndex ends at 4, and the loop's increment moves to 5. The new
                            // groups are therefore not examined for splitting again.
                            groups.RemoveAt(groupIndex--);
                            foreach (StreamDescriptor[] sortedStreams in descriptorsByPrintSettings)
                            {
                                StreamGroupDescriptor newGroup = new StreamGroupDescriptor(CollectionHelper.EnsureSorted(sortedStreams, sortBySequence));
                                groups.Insert(groupIndex + 1, newGroup);
                                ++groupIndex;
                            }
                        }
                    }
                }

                // Splitting and insertion can break the order, so the groups are sorted again by
                // their first stream's sequence.
                groups = CollectionHelper.EnsureSorted(groups, CompareByFirstStreamSequence.Instance);
            }
            catch (ProcessingAbortException)
            {
                groups = new List<StreamGroupDescriptor>();
            }

            return groups;
        }

        /// <summary>
        /// Renumbers all streams in old-sequence order across the groups. nextSequence is the old
        /// sequence being sought and updateToSequence is the next new number. indexesToCorrect
        /// holds a cursor into each group, so each pass resumes where that group stopped. Example:
        /// with instructions [R0, I1, R2] where R0 and R2 go to different groups, G1 is [R0:0,
        /// I1:-1] and G2 is [R2:2], streamCount is 3, and one pass gives R0=1, I1=2, R2=3.
        /// </summary>
        private static void CorrectSequences(IList<StreamGroupDescriptor> streamGroups)
        {
            // Counts every row, including any attachment rows. Each group lowers the count as it
            // passes an attachment row, so the loop can end.
            int streamCount = 0;
            foreach (StreamGroupDescriptor descriptor in streamGroups)
            {
                streamCount += descriptor.OutputStreams.Count;
            }

            int nextSequence = 0;
            int updateToSequence = 1;
            int[] indexesToCorrect = new int[streamGroups.Count];
            while (updateToSequence <= streamCount)
            {
                int startingNextSequence = nextSequence;
                for (int index = 0; index < streamGroups.Count; index++)
                {
                    streamGroups[index].CorrectSequences(
                        ref indexesToCorrect[index],
                        ref nextSequence,
                        ref updateToSequence,
                        ref streamCount);
                    // Stops as soon as every countable stream has a new number, skipping the
                    // remaining groups.
                    if (updateToSequence > streamCount)
                    {
                        break;
                    }
                }

                // No group held a stream with this sequence, for example because the instruction
                // at that index made no stream. Only the sought sequence advances, so no run
                // number is skipped.
                if (nextSequence == startingNextSequence)
                {
                    nextSequence++;
                }
            }
        }

        /// <summary>
        /// Group headers always pass, because a top-level item reports itself visible whatever its
        /// flag.
        /// </summary>
        private bool IsTreeItemVisible(object item)
        {
            TreeItem treeItem = item as TreeItem;
            return treeItem != null && treeItem.IsVisible;
        }

        /// <summary>
        /// Flips a group's rows between shown and hidden. When a target state comes with the group,
        /// the flip happens only if AreChildrenVisible equals that state. For example, [group,
        /// true] collapses an expanded group, and sending it again does nothing.
        /// </summary>
        private void ToggleStreamsVisibility(object parameter)
        {
            bool? visbilityState = new bool?();
            object[] parameterArray = parameter as object[];
            if (parameterArray != null && parameterArray.Length == 2)
            {
                // A second element that is not a bool gives null here, and the group is then
                // toggled without condition.
                visbilityState = parameterArray[1] as bool?;
                parameter = parameterArray[0];
            }

            // Any parameter other than a group, including a stream row, is ignored.
            StreamGroupDescriptor descriptor = parameter as StreamGroupDescriptor;
            if (descriptor != null && 
                (!visbilityState.HasValue || descriptor.AreChildrenVisible == visbilityState))
            {
                descriptor.ToggleChildrenVisbility();
            }
        }

        /// <summary>
        /// Base row for both group headers (top-level) and stream rows. It carries the visibility
        /// flags that the collection view filters on.
        /// </summary>
        internal class TreeItem : BaseObservable
        {
            private bool _isVisible;
            private bool _isTopLevelItem;
            private bool _areChildrenVisible;
            private string _stringValue;
            /// <summary>
            /// Set only in subclass constructors. No change notification is raised for it.
            /// </summary>
            protected BitmapImage _thumbnailImage;

            internal TreeItem(bool isTopLevelItem, string stringValue)
            {
                _isTopLevelItem = isTopLevelItem;
                _isVisible = true;
                _stringValue = stringValue;
                _areChildrenVisible = true;
            }

            /// <summary>
            /// Null for plain rows. Only groups expose their stream list here.
            /// </summary>
            internal virtual System.Collections.IList Children
            {
                get { return null; }
            }

            public bool IsVisible
            {
                // A top-level item is always visible, so setting its flag changes nothing shown.
                get { return _isTopLevelItem || _isVisible; }
                set
                {
                    if (_isVisible != value)
                    {
                        _isVisible = value;
                        OnPropertyChanged("IsVisible");
                    }
                }
            }

            public bool AreChildrenVisible
            {
                get { return _areChildrenVisible; }
                set
                {
                    if (_areChildrenVisible != value)
                    {
                        _areChildrenVisible = value;
                        OnPropertyChanged("AreChildrenVisible");
                    }
                }
            }

            public BitmapImage ThumbnailImage
            {
                get { return _thumbnailImage; }
            }

            public override string ToString()
            {
                return _stringValue;
            }

            /// <summary>
            /// Inverts each child's own flag rather than setting one shared value. Children all
            /// start visible, so they stay in step unless one is changed elsewhere. Nothing changes
            /// when there are no children.
            /// </summary>
            internal void ToggleChildrenVisbility()
            {
                if (Children != null)
                {
                    foreach (object item in Children)
                    {
                        TreeItem childItem = item as TreeItem;
                        if (childItem != null)
                        {
                            childItem.IsVisible = !childItem.IsVisible;
                        }
                    }

                    AreChildrenVisible = !_areChildrenVisible;
                }
            }
        }

        /// <summary>
        /// One row in the tree, built in one of three ways: from a report instruction, from an
        /// include-file instruction, or as the summary of a group's additional attachments.
        /// </summary>
        internal class StreamDescriptor : TreeItem, IOutputStream
        {
            /// <summary>
            /// The output report's id, or the scheme's id when the delivery is inherited, or
            /// Guid.Empty for include-file and attachment rows.
            /// </summary>
            private Guid _entityId;
            private string _displayName;
            private string _comment;
            private string _toolTip;
            private List<IncludeFileInstruction> _associatedIncludeFiles;
            private ReportInstruction _instruction;
            private IncludeFileInstruction _includeFileInstruction;
            /// <summary>
            /// First the instruction index, or -1 for unpacked include-file rows and the attachment
            /// row. CorrectSequences later overwrites it with the run number.
            /// </summary>
            private int _sequence;
            private DeliveryDefinition _outputConfiguration;
            private bool _isDeliveryDefinitionInherited;
            private List<IOutputStream> _attachedStreams;
            /// <summary>
            /// Created only for email targets. It stays null for other targets.
            /// </summary>
            private List<String> _additionalAttachements;
            private bool _isAdditionalAttachmentStream;

            /// <summary>
            /// Takes the report's delivery definition, or the scheme's when the report's target is
            /// DataContext and the scheme has one. It then resolves delivery symbols, gathers email
            /// attachments, and sets the name, thumbnail and tooltip.
            /// </summary>
            public StreamDescriptor(ReportInstruction instruction, OutputReport outputReport, OutputScheme scheme, int sequence)
                : base(false, "StreamDescriptor")
            {
                _entityId = outputReport.Id;
                _instruction = instruction;
                _sequence = sequence;
                _associatedIncludeFiles = new List<IncludeFileInstruction>();
                DeliveryDefinition deliveryDefinition;
                if (OutputReportBC.TryGetDeliveryDefinition(outputReport, out deliveryDefinition))
                {
                    _comment = deliveryDefinition.Comment;
                    // A report whose target is DataContext takes its delivery from the scheme, when
                    // the scheme has one. The stream is then keyed by the scheme's id.
                    if (deliveryDefinition.TargetType == TargetType.DataContext)
                    {
                        DeliveryDefinition schemeDefinition;
                        if (OutputSchemeBC.TryGetDeliveryDefinition(scheme, out schemeDefinition))
                        {
                            // Inherited from scheme.
                            _entityId = scheme.Id;
                            _isDeliveryDefinitionInherited = true;
                            deliveryDefinition = schemeDefinition;
                        }
                    }

                    // A clone, so later symbol resolution, printer changes and display-text
                    // changes stay on this row.
                    _outputConfiguration = deliveryDefinition.Clone() as DeliveryDefinition;
                }

                // Has to follow the assignment above, because it resolves symbols into
                // _outputConfiguration.
                this.ResolveDeliveryContextSymbols(outputReport);

                // Uses the chosen definition's target, which is the scheme's when the delivery was
                // inherited.
                if (deliveryDefinition.TargetType == TargetType.EmailAttach ||
                    deliveryDefinition.TargetType == TargetType.EmailBody)
                {
                    if (_additionalAttachements == null)
                    {
                        _additionalAttachements = new List<string>();
                    }

                    // Entries flagged to prompt are skipped here. Their chosen paths arrive
                    // through the instruction's AttachmentsFromPrompt.
                    foreach (AdditionalAttachment attachment in DeliveryDefinition.AdditionalAttachmentsFromXml(_outputConfiguration.AdditionalAttachments))
                    {
                        if (!attachment.PromptForAttachments)
                        {
                            _additionalAttachements.Add(attachment.Path);
                        }
                    }

                    if (instruction.AttachmentsFromPrompt != null)
                    {
                        _additionalAttachements.AddRange(instruction.AttachmentsFromPrompt);
                    }
                }

                // Without a report definition, the name and thumbnail stay null.
                if (outputReport.ReportDefinition != null)
                {
                    _displayName = outputReport.ReportDefinition.UiName;
                    if (outputReport.ReportDefinition.SharedImageId != null)
                    {
                        SharedImage image = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get((Guid)outputReport.ReportDefinition.SharedImageId);
                        _thumbnailImage = image.ThumbnailBitmapImage;
                    }
                }

                // Built last, because it reads the display name and the comment set above.
                this.BuildReportStreamToolTip();
            }

            /// <summary>
            /// Row for an include file unpacked under a stream. The first run-time input value
            /// becomes its comment. Sequence -1 makes CorrectSequences number it right after the
            /// stream it follows. AssociatedIncludeFiles stays null here, and UnpackIncludeFiles
            /// steps past the rows it inserts, so that list is never read.
            /// </summary>
            public StreamDescriptor(IncludeFileInstruction instruction)
                : base(false, "StreamDescriptor")
            {
                _includeFileInstruction = instruction;
                _entityId = Guid.Empty;
                _displayName = instruction.Description;
                if (instruction.RunTimeInputValues != null && instruction.RunTimeInputValues.Count > 0)
                {
                    _comment = instruction.RunTimeInputValues[0];
                }

                _sequence = -1;
                _thumbnailImage = Application.Current.TryFindResource(ResourceKeys.IncludeFileDataContextImageKey) as BitmapImage;
                this.BuildIncludeFileToolTip(instruction);
            }

            /// <summary>
            /// Leading include-file stream that uses the scheme's delivery. It keeps its real
            /// instruction index, and its list lets later include files join it.
            /// </summary>
            public StreamDescriptor(IncludeFileInstruction instruction, DeliveryDefinition deliveryDefinition, int sequence)
                : this(instruction)
            {
                _outputConfiguration = deliveryDefinition;
                _isDeliveryDefinitionInherited = true;
                _associatedIncludeFiles = new List<IncludeFileInstruction>();
                _sequence = sequence;
            }

            /// <summary>
            /// Summary row for a group's additional attachments. The comment is plural with the
            /// count for more than one path, for example 3, and singular otherwise.
            /// </summary>
            public StreamDescriptor(List<string> additionalAttachments)
                : base(false, "StreamDescriptor")
            {
                _entityId = Guid.Empty;
                _displayName = ReportingResourceHelper.GetResourceString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_DisplayName");
                if (additionalAttachments.Count > 1)
                {
                    _comment = string.Format(ReportingResourceHelper.GetResourceString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_PluralCommentFormat"), additionalAttachments.Count);
                }
                else
                {
                    _comment = ReportingResourceHelper.GetResourceString("DynamicStreamsUCViewModel_AdditionalAttachmentDescriptor_SingularComment");
                }

                _sequence = -1;
                _thumbnailImage = Application.Current.TryFindResource(ResourceKeys.IncludeFileDataContextImageKey) as BitmapImage;
                _associatedIncludeFiles = new List<IncludeFileInstruction>();
                // Makes CorrectSequences leave this row out of the count instead of giving it a
                // number.
                _isAdditionalAttachmentStream = true;
                this.BuildAdditionalAttachmentsToolTip(additionalAttachments);
            }

            public Guid EntityId
            {
                get { return _entityId; }
            }

            public string DisplayName
            {
                get { return _displayName; }
            }

            public string Comment
            {
                get { return _comment; }
            }

            public string ToolTip
            {
                get { return _toolTip; }
            }

            public List<IncludeFileInstruction> AssociatedIncludeFiles
            {
                get { return _associatedIncludeFiles; }
            }

            public bool IsAdditionalAttachmentsStream
            {
                get { return _isAdditionalAttachmentStream; }
            }

            public ReportInstruction Instruction
            {
                get { return _instruction; }
            }

            public IncludeFileInstruction IncludeFileInstruction
            {
                get { return _includeFileInstruction; }
            }

            public DeliveryDefinition OutputConfiguration
            {
                get { return _outputConfiguration; }
            }

            public bool IsDeliveryDefinitionInherited
            {
                get { return _isDeliveryDefinitionInherited; }
            }

            #region IOutputStream Implementations

            /// <summary>
            /// Rewritten by CorrectSequences after unpacking.
            /// </summary>
            public int ExecutionSequence
            {
                get
                {
                    return _sequence;
                }

                set
                {
                    _sequence = value;
                }
            }

            /// <summary>
            /// StreamGroupDescriptor's constructor flattens whatever streams are stored here into
            /// its own list.
            /// </summary>
            public List<IOutputStream> AttachedStreams
            {
                get
                {
                    return _attachedStreams;
                }

                set
                {
                    _attachedStreams = value;
                }
            }

            public List<string> AdditionalAttachments
            {
                get
                {
                    return _additionalAttachements;
                }

                set
                {
                    _additionalAttachements = value;
                }
            }

            #endregion

            /// <summary>
            /// Gives the name alone when there is no comment, and otherwise the name and the
            /// comment on two lines.
            /// </summary>
            private void BuildReportStreamToolTip()
            {
                if (string.IsNullOrEmpty(_comment))
                {
                    _toolTip = _displayName;
                    return;
                }

                _toolTip = string.Format("{0}{1}{2}", _displayName, Environment.NewLine, _comment);
            }

            /// <summary>
            /// Puts the name and each run-time input value on their own lines.
            /// </summary>
            private void BuildIncludeFileToolTip(IncludeFileInstruction instruction)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine(_displayName);
                if (instruction.RunTimeInputValues != null)
                {
                    foreach (string value in instruction.RunTimeInputValues)
                    {
                        builder.AppendLine(value);
                    }
                }

                _toolTip = builder.ToString();
                // AppendLine leaves a trailing newline. TrimEnd with the newline characters strips
                // every trailing CR and LF, including any that end the last value.
                _toolTip = _toolTip.TrimEnd(Environment.NewLine.ToCharArray());
            }

            private void BuildAdditionalAttachmentsToolTip(List<string> additionalAttachments)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine(_displayName);
                foreach (string attachment in additionalAttachments)
                {
                    builder.AppendLine(attachment);
                }

                _toolTip = builder.ToString();
                _toolTip = _toolTip.TrimEnd(Environment.NewLine.ToCharArray());
            }

            /// <summary>
            /// Parses the report template, then resolves built-in delivery symbols into this row's
            /// configuration. Without a report definition it does nothing.
            /// </summary>
            private void ResolveDeliveryContextSymbols(OutputReport outputReport)
            {
                if (outputReport.ReportDefinition == null)
                {
                    return;
                }

                RDLParser parser = new RDLParser(outputReport.ReportDefinition.Template, outputReport.ReportDefinitionId);
                // Outside the try, so a parse failure is not caught here.
                Report reportDefinition = parser.Parse();

                try
                {
                    DeliveryFieldSet calculatedFields = DeliveryDefinitionBC.CalculateFieldsToResolve(_outputConfiguration);

                    // Calculate any delivery definition built-in parameters.
                    DeliveryHelper.ResolveSymbols(
                        _outputConfiguration,
                        calculatedFields,
                        _instruction,
                        outputReport,
                        reportDefinition,
                        true,
                        false,
                        new Dictionary<string, RuntimeSymbol>());
                }
                catch (Exception exception)
                {
                    // A failure in resolution is reported, and the row is still built.
                    ExceptionHelper.Instance.ProcessException(exception);
                }
            }
        }
        /// <summary>
        /// Top-level row for streams that share one delivery. It flattens attached streams into its
        /// list, records whether any report stream uses immediate output, keeps a clone of the
        /// first stream's delivery as its key, sorts the list by sequence, and picks an icon from
        /// the target type.
        /// </summary>
        internal class StreamGroupDescriptor : TreeItem, IOutputStreamGroup<StreamDescriptor>
        {
            private bool _hasImmediateOutput;
            private DeliveryDefinition _keyDeliveryDefinition;
            private List<StreamDescriptor> _streams;

            public StreamGroupDescriptor(IList<StreamDescriptor> streams) : 
                base(true, "StreamGroupDescriptor")
            {
                List<StreamDescriptor> wrappedStreams = new List<StreamDescriptor>();
                foreach (StreamDescriptor stream in streams)
                {
                    wrappedStreams.Add(stream);
                    if (stream.AttachedStreams != null)
                    {
                        foreach (IOutputStream attachedStream in stream.AttachedStreams)
                        {
                            wrappedStreams.Add((StreamDescriptor)attachedStream);
                        }
                    }

                    ReportInstruction instruction = stream.Instruction;
                    // Stays true once any stream in the group asks for immediate output.
                    if (instruction != null && !_hasImmediateOutput)
                    {
                        _hasImmediateOutput = instruction.IncludeInImmediateOutput;
                    }
                }

                _streams = wrappedStreams;
                // Needs at least one stream. The key comes from the first stream in the given
                // order, before the sort below.
                _keyDeliveryDefinition = (DeliveryDefinition)_streams[0].OutputConfiguration.Clone();
                _streams = new List<StreamDescriptor>(CollectionHelper.EnsureSorted(_streams, PageNumbering<StreamDescriptor, StreamGroupDescriptor>.CompareByExecutionSequence));

                ResourceKey imageKey = null;
                // Target types other than these four leave the group without an icon.
                switch (_keyDeliveryDefinition.TargetType)
                {
                    case TargetType.Printer:
                        imageKey = ResourceKeys.TargetTypePrinterImage32Key;
                        break;
                    case TargetType.File:
                        imageKey = ResourceKeys.TargetTypeFileImage32Key;
                        break;
                    case TargetType.EmailAttach:
                        imageKey = ResourceKeys.TargetTypeEmailAttachmentImage32Key;
                        break;
                    case TargetType.EmailBody:
                        imageKey = ResourceKeys.TargetTypeEmailBodyImage32Key;
                        break;
                }

                if (imageKey != null)
                {
                    _thumbnailImage = Application.Current.TryFindResource(imageKey) as BitmapImage;
                }
            }

            internal override System.Collections.IList Children
            {
                get { return _streams; }
            }

            public bool HasImmediateOutput
            {
                get { return _hasImmediateOutput; }
            }

            public string ToolTip
            {
                get 
                {
                    if (_hasImmediateOutput)
                    {
                        return this.KeyDeliveryDefinition.DisplayText + Environment.NewLine + "(Using immediate output)";
                    }

                    return this.KeyDeliveryDefinition.DisplayText; 
                }
            }

            public DeliveryDefinition KeyDeliveryDefinition
            {
                get { return _keyDeliveryDefinition; }
            }
            public IList<StreamDescriptor> OutputStreams
            {
                get { return _streams; }
            }

            /// <summary>
            /// Has no work to do for this preview. It exists only to fulfil the group interface.
            /// </summary>
            public void ResolvePageNumbering(bool raiseChangedEvent)
            {
            }

            /// <summary>
            /// Inserts each stream's include files right after it. index moves past every inserted
            /// row, so those rows are never unpacked again. Example: [A with X and Y, B] becomes
            /// [A, X, Y, B].
            /// </summary>
            public void UnpackIncludeFiles()
            {
                for (int index = 0; index < _streams.Count; ++index)
                {
                    foreach (IncludeFileInstruction instruction in _streams[index].AssociatedIncludeFiles)
                    {
                        _streams.Insert(++index, new StreamDescriptor(instruction));
                    }
                }
            }

            /// <summary>
            /// Applies only when the group's first stream is an email target. Paths are collected
            /// from all the group's streams, without duplicates and in first-seen order, into one
            /// row appended at the end. Example: A {a, b} and B {b, c} give one row with a, b, c.
            /// </summary>
            public void UnpackAttachments()
            {
                if (_streams[0].OutputConfiguration.TargetType == TargetType.EmailAttach ||
                    _streams[0].OutputConfiguration.TargetType == TargetType.EmailBody)
                {
                    // Uses the default case-sensitive string comparison, so paths that differ only
                    // in case both stay.
                    HashSet<string> addedAttachments = new HashSet<string>();
                    List<string> commonAttachements = new List<string>();
                    foreach (StreamDescriptor descriptor in _streams)
                    {
                        if (descriptor.AdditionalAttachments != null)
                        {
                            foreach (string attachement in descriptor.AdditionalAttachments)
                            {
                                if (!addedAttachments.Contains(attachement))
                                {
                                    commonAttachements.Add(attachement);
                                    addedAttachments.Add(attachement);
                                }
                            }
                        }
                    }

                    if (commonAttachements.Count > 0)
                    {
                        _streams.Add(new StreamDescriptor(commonAttachements));
                    }
                }
            }

            /// <summary>
            /// Advances this group's cursor while its streams are at or behind the sought old
            /// sequence. A stream whose sequence matches, or is -1, takes the next new number and
            /// also moves the sought sequence on, since the include file held the next instruction
            /// index. An attachment row only lowers the count. The cursor stops on the first stream
            /// still ahead, and the next pass resumes there.
            /// </summary>
            public void CorrectSequences(ref int indexToCorrect, ref int nextSequence, ref int updateToSequence, ref int streamCount)
            {
                while (indexToCorrect < _streams.Count)
                {
                    StreamDescriptor descriptor = _streams[indexToCorrect];
                    if (descriptor.ExecutionSequence > nextSequence)
                    {
                        // Sorted by sequence, so this stream and the ones after it belong to a
                        // later sought number.
                        break;
                    }

                    if (descriptor.ExecutionSequence == nextSequence || descriptor.ExecutionSequence == -1)
                    {
                        if (descriptor.IsAdditionalAttachmentsStream)
                        {
                            --streamCount;
                        }
                        else
                        {
                            descriptor.ExecutionSequence = updateToSequence++;
                            nextSequence++;
                        }
                    }
                    
                    indexToCorrect++;
                }
            }
        }

        /// <summary>
        /// Orders streams by runtime printer for splitting groups. Only when both streams prompt
        /// for a printer are printer names compared, and then printer settings unless merging.
        /// Every other pair counts as equal.
        /// </summary>
        internal class CompareByRuntimePrinters : IComparer<StreamDescriptor>
        {
            private static CompareByRuntimePrinters _mergePrintersinstance;
            private static CompareByRuntimePrinters _nonMergePrintersInstance;

            private bool _mergePrinterSettings;

            private CompareByRuntimePrinters(bool mergePrinterSettings)
            {
                _mergePrinterSettings = mergePrinterSettings;
            }

            /// <summary>
            /// Keeps one lazily created instance for each value of the merge flag.
            /// </summary>
            public static CompareByRuntimePrinters GetInstance(bool mergePrinterSettings)
            {
                if (mergePrinterSettings)
                {
                    if (_mergePrintersinstance == null)
                    {
                        _mergePrintersinstance = new CompareByRuntimePrinters(true);
                    }

                    return _mergePrintersinstance;
                }

                if (_nonMergePrintersInstance == null)
                {
                    _nonMergePrintersInstance = new CompareByRuntimePrinters(false);
                }

                return _nonMergePrintersInstance;
            }

            public int Compare(StreamDescriptor lhs, StreamDescriptor rhs)
            {
                int result = 0;
                if (DeliveryDefinitionBC.PromptsForPrinter(lhs.OutputConfiguration) && DeliveryDefinitionBC.PromptsForPrinter(rhs.OutputConfiguration))
                {
                    result = Compare<string>(lhs.OutputConfiguration.PrinterName, rhs.OutputConfiguration.PrinterName);
                    if (result == 0 && !_mergePrinterSettings)
                    {
                        result = Compare<string>(lhs.OutputConfiguration.PrinterSettings, rhs.OutputConfiguration.PrinterSettings);
                    }
                }

                return result;
            }

            /// <summary>
            /// Null sorts before any value, and two nulls are equal.
            /// </summary>
            private static int Compare<T>(T lhs, T rhs) where T : class, IComparable
            {
                int result = 0;
                if (lhs != null)
                {
                    if (rhs != null)
                    {
                        result = lhs.CompareTo(rhs);
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else
                {
                    result = (rhs != null ? -1 : 0);
                }

                return result;
            }
        }

        /// <summary>
        /// Orders groups by the execution sequence of each group's first stream, which is its
        /// earliest because the group lists are sorted.
        /// </summary>
        internal class CompareByFirstStreamSequence : IComparer<StreamGroupDescriptor>
        {
            private static CompareByFirstStreamSequence _instance;

            private CompareByFirstStreamSequence()
            {
            }

            internal static CompareByFirstStreamSequence Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new CompareByFirstStreamSequence();
                    }

                    return _instance;
                }
            }

            public int Compare(StreamGroupDescriptor lhs, StreamGroupDescriptor rhs)
            {
                // Needs both groups to hold at least one stream.
                return PageNumbering<StreamDescriptor, StreamGroupDescriptor>.CompareByExecutionSequence.Compare(lhs.OutputStreams[0], rhs.OutputStreams[0]);
            }
        }
    }
}
