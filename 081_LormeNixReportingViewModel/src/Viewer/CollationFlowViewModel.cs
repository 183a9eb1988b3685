using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using ControlsHelpProvider = LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;

using static LormeNix.Reporting.Helper.Settings.ReportDefinitionSettingsHelper;
using FallThroughType = LormeNix.Reporting.BusinessEntities.DataCollation.FallThroughType;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// CollationFlowViewModel drives the UI that allows users to modify/create the collation flow
    /// diagram in the scheme editor.
    /// </summary>
    public class CollationFlowViewModel : BaseViewModel<OutputScheme>
    {
        #region Fields

        private CollationFlowNode selectedFlowNode;
        private CollationFlowNode focusedFlowNode;
        private CollationFlowNode ensureVisibleFlowNode;

        //Node Templates
        private EntityCollection<CollationFlowNode> runReportNodeTemplates;
        private EntityCollection<CollationFlowNode> contextLoopNodeTemplates;
        private EntityCollection<CollationFlowNode> otherNodeTemplates;

        #region selected node templates - for addition to flow

        private CollationFlowNode selectedRunReportNodeTemplate;
        private CollationFlowNode selectedContextLoopNodeTemplate;
        private CollationFlowNode selectedOtherNodeTemplate;

        #endregion

        //The Output report assoicated with this flow
        private IEnumerable<OutputReport> outputReports;

        //Filter and sorts.
        private EntityCollection<DisplayFilter> includedfilters;
        private EntityCollection<DisplayFilter> excludedfilters;
        private EntityCollection<DisplaySort> sorts;
        private ReadOnlyCollection<ProcessingCommand> processingCommands;

        //Include files
        private ReadOnlyCollection<IncludeFileDefinition> includeFileDefinitions;
        private List<IncludeFileDefinition> currentIncludeFiles;

        //The results of querying the context manager for various information.
        private IContextManager contextManager;
        private List<DataContextType> supportedContextTypes;

        private bool showFilters;
        private bool showSorts;
        private bool showSelectContext;

        private List<Tuple<string, DataContextType>> allowedContextTypes;

        private ReportingSettingsOwnerType[] allowedOwnerTypes;
        private Dictionary<Guid, IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>>> settingsByNode;

        //Commands
        private ICommand removeNodeCommand;
        private ICommand addNodeCommand;
        private ICommand moveNodeCommand;
        private ICommand removeAllNodeCommand;
        private ICommand restoreDefaultFlowCommand;
        private ICommand removeTemplateCommand;
        private ICommand selectFiltersCommand;
        private ICommand selectSortsCommand;
        private ICommand configureProcessingCmdCommand;
        private ICommand selectProcessingCmdCommand;
        private ICommand flowDiagramChangedCommand;
        private ICommand includeFileSelectionCommand;
        private ICommand selectContextCommand;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the collation flow changes.
        /// </summary>
        public event CollationFlowChangedHandler CollationFlowChanged;

        /// <summary>
        /// Collation flow changed event handler.
        /// </summary>
        /// <param name="resetToDefault">A boolean indicating whether or not  to restore the default collation schema. 
        /// If true, the default collation schema should be restored. </param>
        public delegate void CollationFlowChangedHandler(bool resetToDefault);

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CollationFlowViewModel"/> class that uses the specified
        /// output scheme to get a collation flow from, a context manager to get information about the context models
        /// and the given edit mode.
        /// </summary>
        /// <param name="outputScheme">Output scheme containing the data collation flow.</param>
        /// <param name="schemeRuntimeRequirements">The runtime requirements of the scheme, providing the primary context manager.</param>
        /// <param name="outputReports">The output reports of the scheme.</param>
        /// <param name="mode">The edit mode.</param>
        public CollationFlowViewModel(OutputScheme outputScheme, OutputSchemeRuntimeRequirements schemeRuntimeRequirements, 
                                      IEnumerable<OutputReport> outputReports, EditMode mode)
            : base(outputScheme, mode)
        {
            //Record the Output Report
            this.outputReports = outputReports;

            //We need copies of the RunReportNode available for dragging on
            runReportNodeTemplates = OutputSchemeManagerBC.GetRunReportTemplates(outputScheme);

            // Settings are loaded before the templates and visuals are built; they depend only on
            // the scheme's flow, not on the context manager.
            PopulateSettings(outputScheme);

            //Give the context loop and other node templates something to use
            PopulateContextLoopAndOtherNodes(schemeRuntimeRequirements.PrimaryContextManager);

            //Rebuild any delivery targets and descriptions/comments etc
            RefreshCollationFlowVisuals(outputScheme.CollationFlow.Root);

            // Allows setting of include file configuration
            ConfigureIncludeFileCommand = new DelegateCommand(ConfigureIncludeFile, CanConfigureIncludeFile);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the EntityCollection of CollationFlowNodes. 
        /// </summary>
        /// <value>
        /// The entity collection of collation flow nodes. 
        /// </value>
        public CollationFlow CollationFlow
        {
            get
            {
                return Entity.CollationFlow;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected flow node. 
        /// </summary>
        /// <value>
        /// The selected flow node.
        /// </value>
        public CollationFlowNode SelectedFlowNode
        {
            get
            {
                return selectedFlowNode;
            }
            set
            {
                // Setting the same node again does nothing, so the lists below are not rebuilt and
                // no notifications are sent.
                if (this.selectedFlowNode != value)
                {
                    selectedFlowNode = value;

                    // These rebuild the per-node lists and switches before any notification is
                    // raised, so views that re-read them get the new node's values.
                    PopulateFiltersAndSorts();
                    PopulateIncludeFiles();
                    PopulateAllowedContextList();
                    UpdatePropertySwitches();

                    //Tell everyone that the flow is changing
                    OnNonEntityPropertyChanged("SelectedFlowNode");
                    OnNonEntityPropertyChanged("IncludedFilters");
                    OnNonEntityPropertyChanged("ExcludedFilters");
                    OnNonEntityPropertyChanged("Sorts");
                    OnNonEntityPropertyChanged("IsPageNumReset");
                    OnNonEntityPropertyChanged("StartPageNumber");
                    OnNonEntityPropertyChanged("IsPeriodic");
                    OnNonEntityPropertyChanged("EnablePeriodicOption");
                    OnNonEntityPropertyChanged("EnableRepeatOption");
                    OnNonEntityPropertyChanged("EnableRepeatProperties");
                    OnNonEntityPropertyChanged("EnablePageNumberResetOption");

                    OnNonEntityPropertyChanged("IntervalNumber");
                    OnNonEntityPropertyChanged("AlwaysIncludeLast");
                    OnNonEntityPropertyChanged("IsRepeated");
                    OnNonEntityPropertyChanged("RepeatTimes");
                    OnNonEntityPropertyChanged("KeepPageNumbers");
                    OnNonEntityPropertyChanged("ReuseArtifacts");
                    OnNonEntityPropertyChanged("SelectedCommandNode");
                    OnNonEntityPropertyChanged("EnableSelectCommandOption");
                    
                    OnNonEntityPropertyChanged("CurrentIncludeFiles");
                    OnNonEntityPropertyChanged("IsIncludeFileNode");
                    OnNonEntityPropertyChanged("IncludeFileId");
                    OnNonEntityPropertyChanged("TreatLoadFailuresAsWarnings");

                    OnNonEntityPropertyChanged("AllowedContextTypes");
                    OnNonEntityPropertyChanged("EnableDefaultContextSelection");
                    OnNonEntityPropertyChanged("DefaultContextType");

                    OnNonEntityPropertyChanged("IsDynamic");
                    OnNonEntityPropertyChanged("IsIncludedDefault");
                    OnNonEntityPropertyChanged("HasDynamicInclusion");
                    OnNonEntityPropertyChanged("HasDynamicRepeat");

                    OnNonEntityPropertyChanged("EnableOutputControl");
                    OnNonEntityPropertyChanged("SuppressEmptyPages");
                    OnNonEntityPropertyChanged("StartNewOutputStream");
                    OnNonEntityPropertyChanged("ImmediateStream");

                    OnNonEntityPropertyChanged("ShowNodeContext");
                    OnNonEntityPropertyChanged("NodeContextName");    
                }
            }
        }

        /// <summary>
        /// Returns the currently selected node as a DataCollation.ProcessingCommandNode type.
        /// If no node is selected, or the node is of a different type then null is returned.
        /// </summary>
        /// <value>
        /// The selected DataCollation.ProcessingCommandNode, or null if no node,
        /// or an available node of the wrong type selected.
        /// </value>
        public ProcessingCommandNode SelectedCommandNode
        {
            get
            {
                // Returns null when nothing is selected or the selection is another node type.
                ProcessingCommandNode node = selectedFlowNode as ProcessingCommandNode;

                if (node != null) { return node; }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the currently focused node.
        /// </summary>
        /// <value>
        /// The focused flow node.
        /// </value>
        public CollationFlowNode FocusedFlowNode
        {
            get
            {
                return focusedFlowNode;
            }
            set
            {
                if (this.focusedFlowNode != value)
                {
                    focusedFlowNode = value;
                    OnNonEntityPropertyChanged("FocusedFlowNode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the flow node that should be visible, but isn't necessarily focused or selected.
        /// </summary>
        /// <value>
        /// The flow node that should be visible.
        /// </value>
        public CollationFlowNode EnsureVisibleFlowNode
        {
            get
            {
                return ensureVisibleFlowNode;
            }
            set
            {
                if (this.ensureVisibleFlowNode != value)
                {
                    ensureVisibleFlowNode = value;
                    OnNonEntityPropertyChanged("EnsureVisibleFlowNode");
                }
            }
        }

        /// <summary>
        /// Gets the collection of run report node templates that can be added to the flow.
        /// </summary>
        /// <value>
        /// The run report node templates.
        /// </value>
        public IReadOnlyList<CollationFlowNode> RunReportNodeTemplates
        {
            get
            {
                // A new read-only wrapper is made on each read, so bindings see changes to the
                // template list without being able to edit it.
                return new ReadOnlyObservableCollection<CollationFlowNode>(runReportNodeTemplates);
            }
        }

        /// <summary>
        /// Gets the collection of context loop node templates that can be added to the flow.
        /// </summary>
        /// <value>
        /// The context loop node templates.
        /// </value>
        public IReadOnlyList<CollationFlowNode> ContextLoopNodeTemplates
        {
            get
            {
                return new ReadOnlyObservableCollection<CollationFlowNode>(contextLoopNodeTemplates);
            }
        }

        /// <summary>
        /// Gets the collection of other node templates that can be added to the flow.
        /// </summary>
        /// <value>
        /// The other node templates.
        /// </value>
        public IReadOnlyList<CollationFlowNode> OtherNodeTemplates
        {
            get
            {
                return new ReadOnlyObservableCollection<CollationFlowNode>(otherNodeTemplates);
            }
        }

        /// <summary>
        /// Gets or sets the selected run report node template.
        /// </summary>
        /// <value>
        /// The selected run report node template.
        /// </value>
        public CollationFlowNode SelectedRunReportNodeTemplate
        {
            get
            {
                return selectedRunReportNodeTemplate;
            }
            set
            {
                if (this.selectedRunReportNodeTemplate != value)
                {
                    selectedRunReportNodeTemplate = value;
                    OnNonEntityPropertyChanged("SelectedRunReportNodeTemplate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected context loop node template.
        /// </summary>
        /// <value>
        /// The selected context loop node template.
        /// </value>
        public CollationFlowNode SelectedContextLoopNodeTemplate
        {
            get
            {
                return selectedContextLoopNodeTemplate;
            }
            set
            {
                if (this.selectedContextLoopNodeTemplate != value)
                {
                    selectedContextLoopNodeTemplate = value;
                    OnNonEntityPropertyChanged("SelectedContextLoopNodeTemplate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected other node template that should be added to the flow.
        /// </summary>
        /// <value>
        /// The selected other node template.
        /// </value>
        public CollationFlowNode SelectedOtherNodeTemplate
        {
            get
            {
                return selectedOtherNodeTemplate;
            }
            set
            {
                if (this.selectedOtherNodeTemplate != value)
                {
                    selectedOtherNodeTemplate = value;
                    OnNonEntityPropertyChanged("SelectedOtherNodeTemplate");
                }
            }
        }

        /// <summary>
        /// Gets the collection of filters included in the list.
        /// </summary>
        /// <value>
        /// The included filters.
        /// </value>
        public IReadOnlyList<DisplayFilter> IncludedFilters
        {
            get
            {
                // Null until a node has been selected with a context manager present
                // (PopulateFiltersAndSorts).
                if (includedfilters != null) { return new ReadOnlyObservableCollection<DisplayFilter>(includedfilters); }

                return null;
            }
        }

        /// <summary>
        /// Gets the collection of filters excluded from the list.
        /// </summary>
        /// <value>
        /// The excluded filters.
        /// </value>
        public IReadOnlyList<DisplayFilter> ExcludedFilters
        {
            get
            {
                if (excludedfilters != null) { return new ReadOnlyObservableCollection<DisplayFilter>(excludedfilters); }

                return null;
            }
        }

        /// <summary>
        /// Gets the collection of sorts.
        /// </summary>
        /// <value>
        /// The sorts.
        /// </value>
        public IReadOnlyList<DisplaySort> Sorts
        {
            get
            {
                if (sorts != null) { return new ReadOnlyObservableCollection<DisplaySort>(sorts); }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is repeated].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is repeated]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRepeated
        {
            get 
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(RepeatModifier)));
            }
            set
            {
                // The current state is compared first so that a modifier is never added twice or
                // removed when absent.
                if (this.IsRepeated != value && selectedFlowNode != null)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new RepeatModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(RepeatModifier));
                    }

                    // RepeatTimes, KeepPageNumbers and ReuseArtifacts all read from this modifier,
                    // so their bindings are told to re-read too.
                    OnPropertyChanged("IsRepeated");
                    OnPropertyChanged("RepeatTimes");
                    OnPropertyChanged("KeepPageNumbers");
                    OnPropertyChanged("ReuseArtifacts");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we have to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets or sets the repeat times.
        /// </summary>
        /// <value>
        /// The repeat times.
        /// </value>
        public int RepeatTimes
        {
            get 
            {
                RepeatModifier modifier;

                if (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                {
                    return modifier.RepeatTimes;
                }
                else
                {
                    return (0);
                }
            }
            set
            {
                if (this.RepeatTimes != value && selectedFlowNode != null)
                {
                    RepeatModifier modifier;

                    // A value is stored only while a repeat modifier exists. Without one the write
                    // is dropped, but the change notification is still raised.
                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.RepeatTimes = value;
                    }

                    OnPropertyChanged("RepeatTimes");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [keep page numbers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keep page numbers]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepPageNumbers
        {
            get 
            {
                RepeatModifier modifier;

                if (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                {
                    return (modifier.KeepPageNumbers);
                }
                else
                {
                    return (false);
                } 
            }
            set
            {
                if (this.KeepPageNumbers != value && selectedFlowNode != null)
                {
                    RepeatModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.KeepPageNumbers = value;
                    }

                    OnPropertyChanged("KeepPageNumbers");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reuse artifacts].
        /// </summary>
        /// <value>
        /// <c>true</c> if [reuse artifacts]; otherwise, <c>false</c>.
        /// </value>
        public bool ReuseArtifacts
        {
            get
            {
                RepeatModifier modifier;

                // With no node or no repeat modifier this reads true, so reusing artifacts is the
                // default shown before repeat is turned on.
                if (selectedFlowNode == null || CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier) == false)
                {
                    return (true);
                }
                else
                {
                    return (modifier.ReuseArtifacts);
                }
            }
            set
            {
                if (this.ReuseArtifacts != value && selectedFlowNode != null)
                {
                    RepeatModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.ReuseArtifacts = value;
                    }

                    OnPropertyChanged("ReuseArtifacts");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is page number reset.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is page number reset; otherwise, <c>false</c>.
        /// </value>
        public bool IsPageNumReset
        {
            get 
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(PageNumberModifier)));
            }
            set
            {
                if (this.IsPageNumReset != value && selectedFlowNode != null)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new PageNumberModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(PageNumberModifier));
                    }

                    OnPropertyChanged("IsPageNumReset");
                    OnPropertyChanged("StartPageNumber");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets or sets the start page number.
        /// </summary>
        /// <value>
        /// The start page number.
        /// </value>
        public int StartPageNumber
        {
            get 
            {
                PageNumberModifier modifier;

                if (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                {
                    return modifier.StartPageNumber;
                }
                else
                {
                    return (0);
                }
            }
            set
            {
                if (this.StartPageNumber != value && selectedFlowNode != null)
                {
                    PageNumberModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.StartPageNumber = value;
                    }

                    OnPropertyChanged("StartPageNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is periodic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is periodic; otherwise, <c>false</c>.
        /// </value>
        public bool IsPeriodic
        {
            get 
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(IntervalModifier)));
            }
            set
            {
                if (this.IsPeriodic != value && selectedFlowNode != null)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new IntervalModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(IntervalModifier));
                    }

                    OnPropertyChanged("IsPeriodic");
                    OnPropertyChanged("IntervalNumber");
                    OnPropertyChanged("AlwaysIncludeLast");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets if Periodics are relevant to the current flow node selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if periodics are available for the currently selected flow node; otherwise, <c>false</c>.
        /// </value>
        public bool EnablePeriodicOption
        {
            get
            {
                // Intervals apply to run reports, processing commands and groups, but not to
                // context loops.
                return (selectedFlowNode is RunReportNode || selectedFlowNode is ProcessingCommandNode || selectedFlowNode is CollationGroupNode);
            }
        }

        /// <summary>
        /// Gets if the repeat is relevant to the current flow node selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if repeats are available for the currently selected flow node; otherwise, <c>false</c>.
        /// </value>
        public bool EnableRepeatOption
        {
            get
            {
                // The repeat switch is also offered on processing commands, while the repeat
                // details (EnableRepeatProperties) are not.
                return (selectedFlowNode is RunReportNode || selectedFlowNode is ContextLoopNode ||
                        selectedFlowNode is CollationGroupNode || selectedFlowNode is ProcessingCommandNode);
            }
        }

        /// <summary>
        /// Gets if the repeat is relevant to the current flow node selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if repeats properties are available for the currently selected flow node; otherwise, <c>false</c>.
        /// </value>
        public bool EnableRepeatProperties
        {
            get
            {
                return (selectedFlowNode is RunReportNode || selectedFlowNode is ContextLoopNode || selectedFlowNode is CollationGroupNode);
            }
        }

        /// <summary>
        /// Gets if Page Number reset options are relevant to the current flow node selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if page number reset options are available for the currently selected flow node; otherwise, <c>false</c>.
        /// </value>
        public bool EnablePageNumberResetOption
        {
            get
            {
                return (selectedFlowNode is RunReportNode || selectedFlowNode is ContextLoopNode || selectedFlowNode is CollationGroupNode);
            }
        }

        /// <summary>
        /// Gets if the selected command options are relevant to the current flow node selection.
        /// </summary>
        /// <value>
        /// <c>true</c> if selected command options are available for the currently selected flow node; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSelectCommandOption
        {
            get
            {
                return (selectedFlowNode is ProcessingCommandNode);
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether [enable output control].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable output control]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableOutputControl
        {
            get 
            {
                return (selectedFlowNode is RunReportNode);
            }
        }


        /// <summary>
        /// Gets or sets the interval number (how often we include reports if IsPeriodic is true)
        /// </summary>
        /// <value>
        /// The interval number.
        /// </value>
        public int IntervalNumber
        {
            get 
            {
                IntervalModifier modifier;

                if (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                {
                    return modifier.IntervalNumber;
                }
                else
                {
                    return (0);
                }
            }
            set
            {
                if (this.IntervalNumber != value && selectedFlowNode != null)
                {
                    IntervalModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.IntervalNumber = value;
                    }

                    OnPropertyChanged("IntervalNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [always include last] (the last of a 1-on-n used in has-a size
        /// contexts).
        /// </summary>
        /// <value>
        /// <c>true</c> if [always include last]; otherwise, <c>false</c>.
        /// </value>
        public bool AlwaysIncludeLast
        {
            get 
            {
                IntervalModifier modifier;

                if (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                {
                    return (modifier.AlwaysIncludeLast);
                }
                else
                {
                    return (false);
                }
            }
            set
            {
                if (this.AlwaysIncludeLast != value && selectedFlowNode != null)
                {
                    IntervalModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.AlwaysIncludeLast = value;
                    }

                    OnPropertyChanged("AlwaysIncludeLast");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if include file node template is selected.
        /// </summary>
        /// <value>
        /// Boolean value if Include file node is selected flow node.
        /// </value>
        public bool IsIncludeFileNode
        {
            get 
            {
                return (selectedFlowNode is IncludeFileNode);
            }
        }

        /// <summary>
        /// Gets a value indicating if any allowed loop node template is selected.
        /// </summary>
        /// <value>
        /// Boolean value if 'Any Allowed' loop node is selected flow node.
        /// </value>
        public bool IsAnyAllowedLoopNode
        {
            get
            {
                return (selectedFlowNode is AnyAllowedLoopNode);
            }
        }

        /// <summary>
        /// Gets or sets the include file id associated with this wrapper node.
        /// </summary>
        /// <value>
        /// The included file unique identifier.
        /// </value>
        public Guid IncludeFileId
        {
            get
            {
                if (IsIncludeFileNode)
                {
                    // IsIncludeFileNode has already checked the type, so this cast cannot fail.
                    IncludeFileNode includeFileNode = (IncludeFileNode)selectedFlowNode;
                    return includeFileNode.IncludeFileId;

                }

                return Guid.Empty;
            }
            set
            {
                if (IsIncludeFileNode)
                {
                    IncludeFileNode includeFileNode = selectedFlowNode as IncludeFileNode;

                    if (value != includeFileNode.IncludeFileId)
                    {
                        includeFileNode.IncludeFileId = value;
                        this.OnPropertyChanged("IncludeFileId");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if load failure for this wrapper node should be treated as warning.
        /// </summary>
        /// <value>
        /// <c>true</c> if load failure should be treated as warning; Otherwise if load failure should be treated as error <c>false</c>.
        /// </value>
        public bool TreatLoadFailuresAsWarnings
        {
            get
            {
                // Reads false for any selection that is not an include file node.
                return IsIncludeFileNode && ((IncludeFileNode)selectedFlowNode).TreatLoadFailuresAsWarnings;
            }
            set
            {
                if (IsIncludeFileNode)
                {
                    IncludeFileNode includeFileNode = selectedFlowNode as IncludeFileNode;

                    if (value != includeFileNode.TreatLoadFailuresAsWarnings)
                    {
                        includeFileNode.TreatLoadFailuresAsWarnings = value;
                        this.OnPropertyChanged("TreatLoadFailuresAsWarnings");
                    }
                }
            }
        }
        /// <summary>
        /// Gets the hydratable include files valid in the current context of the collation flow.
        /// </summary>
        /// <value>
        /// The current include files.
        /// </value>
        public ICollection<IncludeFileDefinition> CurrentIncludeFiles
        {
            get
            {
                return (currentIncludeFiles);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show filters].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show filters]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowFilters
        {
            get { return (showFilters); }
            set
            {
                if (showFilters != value)
                {
                    showFilters = value;
                    OnNonEntityPropertyChanged("ShowFilters");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show sorts].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show sorts]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowSorts
        {
            get { return (showSorts); }
            set
            {
                if (showSorts != value)
                {
                    showSorts = value;
                    OnNonEntityPropertyChanged("ShowSorts");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show select context] when any allowed node is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if [show select context]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowSelectContext
        {
            get { return (showSelectContext); }
            set
            {
                if (showSelectContext != value)
                {
                    showSelectContext = value;
                    OnNonEntityPropertyChanged("ShowSelectContext");
                }
            }
        }

        /// <summary>
        /// Gets the allowed context types when any allowed node is selected.
        /// </summary>
        /// <value>
        /// The any allowed context name list.
        /// </value>
        public List<Tuple<string, DataContextType>> AllowedContextTypes
        {
            get { return (allowedContextTypes); }
        }

        /// <summary>
        /// Gets a value indicating whether [enable default context selection].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable default context selection]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableDefaultContextSelection
        {
            // A default choice is offered only with more than one allowed type; with one there is
            // nothing to choose.
            get { return (allowedContextTypes != null && allowedContextTypes.Count > 1); }
        }

        /// <summary>
        /// Gets or sets the default context.
        /// </summary>
        /// <value>
        /// The default context.
        /// </value>
        public DataContextType DefaultContextType
        {
            get
            {
                if (IsAnyAllowedLoopNode)
                {
                    // Only an AnyAllowed loop has a selectable default; for any other selection
                    // AnyAllowed is returned as a neutral value, and the setter ignores writes.
                    return ((AnyAllowedLoopNode)selectedFlowNode).RequiredContextType;
                }

                return DataContextType.AnyAllowed;
            }
            set
            {
                if (IsAnyAllowedLoopNode)
                {
                    AnyAllowedLoopNode node = selectedFlowNode as AnyAllowedLoopNode;

                    if (value != node.RequiredContextType)
                    {
                        node.RequiredContextType = value;

                        OnPropertyChanged("DefaultContextType");
                        // Changing the default context changes the flow itself, so the
                        // flow-changed event is raised and the scheme marked changed, unlike the
                        // modifier toggles above.
                        RaiseCollationFlowChangedEvent(false);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dynamic.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dynamic; otherwise, <c>false</c>.
        /// </value>
        public bool IsDynamic
        {
            get
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(DynamicModifier)));
            }
            set
            {
                if (this.selectedFlowNode != null && IsDynamic != value)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new DynamicModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(DynamicModifier));
                    }

                    OnPropertyChanged("IsDynamic");
                    OnPropertyChanged("HasDynamicRepeat");
                    OnPropertyChanged("HasDynamicInclusion");
                    OnPropertyChanged("IsIncludedDefault");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has dynamic inclusion.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has dynamic inclusion; otherwise, <c>false</c>.
        /// </value>
        public bool HasDynamicInclusion
        {
            get
            {
                DynamicModifier modifier;
                return (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier) && modifier.HasDynamicInclusion);
            }
            set
            {
                // Unlike IsDynamic, no equality check: a change notification is raised on every
                // set, even when the modifier is absent and nothing was stored.
                if (this.selectedFlowNode != null)
                {
                    DynamicModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.HasDynamicInclusion = value;
                    }

                    OnPropertyChanged("HasDynamicInclusion");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is included by default.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is included by default; otherwise, <c>false</c>.
        /// </value>
        public bool IsIncludedDefault
        {
            get
            {
                DynamicModifier modifier;
                // With no node or no dynamic modifier this reads true, so a node counts as
                // included unless a dynamic modifier says otherwise.
                return (selectedFlowNode == null || 
                        CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier) == false || 
                        modifier.IsNodeIncluded);
            }
            // Stores the value only when a dynamic modifier exists; otherwise only a change
            // notification is raised.
            set
            {
                if (this.selectedFlowNode != null)
                {
                    DynamicModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.IsNodeIncluded = value;
                    }

                    OnPropertyChanged("IsIncludedDefault");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has dynamic repeat.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has dynamic repeat; otherwise, <c>false</c>.
        /// </value>
        public bool HasDynamicRepeat
        {
            get
            {
                DynamicModifier modifier;
                return (selectedFlowNode != null && CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier) && modifier.HasDynamicRepeat);
            }
            set
            {
                if (this.selectedFlowNode != null)
                {
                    DynamicModifier modifier;

                    if (CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out modifier))
                    {
                        modifier.HasDynamicRepeat = value;
                    }

                    OnPropertyChanged("HasDynamicRepeat");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is suppress empty pages.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is suppress empty pages; otherwise, <c>false</c>.
        /// </value>
        public bool SuppressEmptyPages
        {
            get
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(OutputControlModifier)));
            }
            set
            {
                if (this.selectedFlowNode != null && SuppressEmptyPages != value)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new OutputControlModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(OutputControlModifier));
                    }

                    OnPropertyChanged("SuppressEmptyPages");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is start new output stream.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is start new output stream; otherwise, <c>false</c>.
        /// </value>
        public bool StartNewOutputStream
        {
            get
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(OutputStreamBreakModifier)));
            }
            set
            {
                if (this.selectedFlowNode != null && StartNewOutputStream != value)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new OutputStreamBreakModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(OutputStreamBreakModifier));
                    }

                    OnPropertyChanged("StartNewOutputStream");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is immediate stream.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is immediate stream; otherwise, <c>false</c>.
        /// </value>
        public bool ImmediateStream
        {
            get
            {
                return (selectedFlowNode != null && CollationFlowNodeBC.CheckForModifier(selectedFlowNode, typeof(OutputImmediateStreamModifier)));
            }
            set
            {
                if (this.selectedFlowNode != null && ImmediateStream != value)
                {
                    if (value) //Turn ON
                    {
                        CollationFlowNodeBC.AddModifier(selectedFlowNode, new OutputImmediateStreamModifier());
                    }
                    else //Turn OFF
                    {
                        CollationFlowNodeBC.RemoveModifier(selectedFlowNode, typeof(OutputImmediateStreamModifier));
                    }

                    OnPropertyChanged("ImmediateStream");
                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we to call it manually on the node
                    selectedFlowNode.RaisePropertyChanged("Modifiers");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show node context].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show node context]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowNodeContext
        {
            get { return (selectedFlowNode is RunReportNode); }
        }

        /// <summary>
        /// Gets a value indicating the node context for the run report node.
        /// </summary>
        /// <value>
        /// The node context.
        /// </value>
        public string NodeContextName
        {
            get
            {
                // Gives the required context type's display name for any context-based node; the
                // UI only shows it for run report nodes (ShowNodeContext).
                if (selectedFlowNode is ContextBasedNode node)
                {
                    return DesignerUtility.GetDisplayContextType(node.RequiredContextType, false);
                }

                return string.Empty;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the remove node command.
        /// </summary>
        /// <value>
        /// The remove node command.
        /// </value>
        public ICommand RemoveNodeCommand
        {
            get
            {
                if (removeNodeCommand == null)
                {
                    // Commands are created on first use and reused afterwards, so a binding always
                    // gets the same instance.
                    removeNodeCommand = new RemoveNodeCmd(this);
                }

                return removeNodeCommand;
            }
        }

        /// <summary>
        /// Gets the add node command.
        /// </summary>
        /// <value>
        /// The add node command.
        /// </value>
        public ICommand AddNodeCommand
        {
            get
            {
                if (addNodeCommand == null)
                {
                    addNodeCommand = new AddNodeCmd(this);
                }

                return addNodeCommand;
            }
        }

        /// <summary>
        /// Gets the move node command.
        /// </summary>
        /// <value>
        /// The move node command.
        /// </value>
        public ICommand MoveNodeCommand
        {
            get
            {
                if (moveNodeCommand == null)
                {
                    moveNodeCommand = new MoveNodeCmd(this);
                }

                return moveNodeCommand;
            }
        }

        /// <summary>
        /// Gets the remove all node command.
        /// </summary>
        /// <value>
        /// The remove all node command.
        /// </value>
        public ICommand RemoveAllNodeCommand
        {
            get
            {
                if (removeAllNodeCommand == null)
                {
                    removeAllNodeCommand = new RemoveAllNodeCmd(this);
                }

                return removeAllNodeCommand;
            }
        }

        /// <summary>
        /// Gets the restore default flow command.
        /// </summary>
        /// <value>
        /// The restore default flow command.
        /// </value>
        public ICommand RestoreDefaultFlowCommand
        {
            get
            {
                if (restoreDefaultFlowCommand == null)
                {
                    restoreDefaultFlowCommand = new RestoreDefaultFlowCmd(this);
                }

                return restoreDefaultFlowCommand;
            }
        }

        /// <summary>
        /// Gets the remove template command.
        /// </summary>
        /// <value>
        /// The remove template command.
        /// </value>
        public ICommand RemoveTemplateCommand
        {
            get
            {
                if (removeTemplateCommand == null)
                {
                    removeTemplateCommand = new RemoveTemplateCmd(this);
                }

                return removeTemplateCommand;
            }
        }

        /// <summary>
        /// Gets the select filters command.
        /// </summary>
        /// <value>
        /// The select filters command.
        /// </value>
        public ICommand SelectFiltersCommand
        {
            get
            {
                if (selectFiltersCommand == null)
                {
                    selectFiltersCommand = new SelectFiltersCmd(this);
                }

                return selectFiltersCommand;
            }
        }

        /// <summary>
        /// Gets the select sorts command.
        /// </summary>
        /// <value>
        /// The select sorts command.
        /// </value>
        public ICommand SelectSortsCommand
        {
            get
            {
                if (selectSortsCommand == null)
                {
                    selectSortsCommand = new SelectSortsCmd(this);
                }

                return selectSortsCommand;
            }
        }

        /// <summary>
        /// Gets the configure processing layer command.
        /// </summary>
        /// <value>
        /// The configure processing layer command.
        /// </value>
        public ICommand ConfigureProcessingCmdCommand
        {
            get
            {
                if (configureProcessingCmdCommand == null)
                {
                    configureProcessingCmdCommand = new ConfigureProcessingCommandCmd(this);
                }

                return configureProcessingCmdCommand;
            }
        }

        /// <summary>
        /// Gets the select processing command command.
        /// </summary>
        /// <value>
        /// The select processing command command.
        /// </value>
        public ICommand SelectProcessingCmdCommand
        {
            get
            {
                if (selectProcessingCmdCommand == null)
                {
                    selectProcessingCmdCommand = new SelectProcessingCommandCmd(this);
                }

                return selectProcessingCmdCommand;
            }
        }

        /// <summary>
        /// Gets the flow diagram changed command.
        /// </summary>
        /// <value>
        /// The flow diagram changed command.
        /// </value>
        public ICommand FlowDiagramChangedCommand
        {
            get
            {
                if (flowDiagramChangedCommand == null)
                {
                    flowDiagramChangedCommand = new FlowDiagramChangedCmd(this);
                }

                return flowDiagramChangedCommand;
            }
        }

        /// <summary>
        /// Gets the include file selection command.
        /// </summary>
        /// <value>
        /// The include file include file selection command.
        /// </value>
        public ICommand IncludeFileSelectionCommand
        {
            get
            {
                if (includeFileSelectionCommand == null)
                {
                    includeFileSelectionCommand = new IncludeFileSelectionCmd(this);
                }

                return includeFileSelectionCommand;
            }
        }

        /// <summary>
        /// Gets the select context command.
        /// </summary>
        /// <value>
        /// The select context command.
        /// </value>
        public ICommand SelectContextCommand
        {
            get
            {
                if (selectContextCommand == null)
                {
                    selectContextCommand = new SelectContextCmd(this);
                }

                return selectContextCommand;
            }
        }

        /// <summary>
        /// Gets the configure include file command.
        /// </summary>
        /// <value>
        /// The configure include file command.
        /// </value>
        public DelegateCommand ConfigureIncludeFileCommand { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Synch the collation flow with changes of run report nodes.
        /// </summary>
        /// <param name="outputReports">The output reports.</param>
        /// <param name="startNode">The start node.</param>
        /// <param name="checkUpdate">if set to <c>true</c> [check update].</param>
        /// <param name="doNotUpdate">if set to <c>true</c> [do not update].</param>
        public static bool SynchCollationFlowOfScheme(OutputReport[] outputReports, CollationFlowNode startNode, bool checkUpdate, bool doNotUpdate)
        {
            // Starts false and only ever turns true; it tells the caller whether a node's delivery
            // target or context types changed, or a node was removed, anywhere in this subtree.
            bool doRefresh = false;
            // Nodes to remove are gathered and removed only after the loop, because removing a
            // child while enumerating startNode.Children would change the collection being
            // iterated.
            List<CollationFlowNode> removeList = new List<CollationFlowNode>();

            foreach (CollationFlowNode node in startNode.Children)
            {
                RunReportNode rptNode = node as RunReportNode;

                if (rptNode != null)
                {
                    // A run report node whose output report is no longer in the scheme's list is
                    // queued for removal below, and the flow is flagged for refresh.
                    OutputReport outputReport = FindOutputReportById(outputReports, rptNode.OutputReportId);

                    if (outputReport != null)
                    {
                        RunReportNode updateNode = rptNode;

                        // Use the object clone for the report
                        var cloneOfRunReport = rptNode.Clone() as RunReportNode;

                        cloneOfRunReport.DeliveryTarget = outputReport.DeliveryDefinition;

                        // Define a node with context definition defined by report
                        cloneOfRunReport.AllowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(outputReport.ReportDefinition).ToList();

                        DataContextType contextType;

                        // With several allowed context types, the report's primary type goes to
                        // the front of the list and the required type is searched for using the
                        // node's position under its parent. With one or none, the primary type is
                        // used directly.
                        if (cloneOfRunReport.AllowedContextTypes.Count > 1)
                        {
                            // MLC plan context needs to be sorted, so the primary context is choosen as sorted context.
                            cloneOfRunReport.MakeContextTypeFirstInList(outputReport.ReportDefinition.PrimaryRequiredDataContextType ?? DataContextType.AnyAllowed);

                            // need more complicated search
                            contextType = CollationFlowNodeBC.FindBestChildNodeRequiredContext(rptNode, rptNode.Parent);
                        }
                        else
                        {
                            contextType = outputReport.ReportDefinition.PrimaryRequiredDataContextType ?? DataContextType.AnyAllowed;
                        }

                        // DataContextType.None means no suitable context was found; the clone then
                        // keeps the required type copied from the live node rather than being set
                        // to None.
                        if (contextType != DataContextType.None)
                        {
                            cloneOfRunReport.RequiredContextType = contextType;
                        }

                        // Runs after RequiredContextType is settled, so the list order follows the
                        // type actually chosen rather than the primary type placed first above.
                        cloneOfRunReport.MakeRequiredContextTypeFirstInList();

                        if (rptNode.ImageId != outputReport.ReportDefinition.SharedImageId)
                        {
                            cloneOfRunReport.Image = outputReport.ReportDefinition.SharedImage;
                        }

                        cloneOfRunReport.RequiredSecondaryContextType = outputReport.ReportDefinition.SecondaryRequiredDataContextType ?? DataContextType.AnyAllowed;

                        // Check if we need to update the Run Report settings.
                        if (!checkUpdate || WantUpdate(cloneOfRunReport, updateNode, doNotUpdate))
                        {
                            // ignore some static properties
                            if (doRefresh == false)
                            {
                                // Only the delivery target id, the two required context types and
                                // the allowed context list count as visible changes here. Name and
                                // image changes alone do not ask for a refresh.
                                if (rptNode.DeliveryTarget.Id != cloneOfRunReport.DeliveryTarget.Id ||
                                    rptNode.RequiredContextType != cloneOfRunReport.RequiredContextType ||
                                    rptNode.RequiredSecondaryContextType != cloneOfRunReport.RequiredSecondaryContextType)
                                {
                                    doRefresh = true;
                                }
                                else if (rptNode.AllowedContextTypes.Count == cloneOfRunReport.AllowedContextTypes.Count)
                                {
                                    for (int i = 0; i < rptNode.AllowedContextTypes.Count; i++)
                                    {
                                        if (rptNode.AllowedContextTypes[i] != cloneOfRunReport.AllowedContextTypes[i])
                                        {
                                            doRefresh = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    doRefresh = true;
                                }
                            }

                            // The live node is updated field by field rather than replaced by the
                            // clone, so its identity, position in the tree and modifiers stay as
                            // they are.
                            rptNode.DeliveryTarget      = cloneOfRunReport.DeliveryTarget;
                            rptNode.AllowedContextTypes = cloneOfRunReport.AllowedContextTypes;
                            rptNode.RequiredContextType = cloneOfRunReport.RequiredContextType;
                            rptNode.RequiredSecondaryContextType = cloneOfRunReport.RequiredSecondaryContextType;

                            if (rptNode.ImageId != outputReport.ReportDefinition.SharedImageId)
                            {
                                rptNode.Image = outputReport.ReportDefinition.SharedImage;
                            }
                        }
                    }
                    else
                    {
                        //Report is no longer referenced - remove it
                        removeList.Add(node);
                        doRefresh = true;
                    }
                }

                // Recursion covers every node that has children, including the children of a run
                // report node. A child's result can only set doRefresh, never clear it.
                if (node.ChildCount > 0)
                {
                    if (SynchCollationFlowOfScheme(outputReports, node, checkUpdate, doNotUpdate))
                    {
                        doRefresh = true;
                    }
                }
            }

            foreach (CollationFlowNode node in removeList)
            {
                // Uses node.Parent rather than startNode, so removal targets whatever parent the
                // node has at this point.
                CollationFlowNodeBC.RemoveChild(node.Parent, node);
            }

            return doRefresh;
        }

        private static bool WantUpdate(RunReportNode clonedNode, RunReportNode updateNode, bool doNotUpdate)
        {
            // Returns false without prompting when updates are suppressed or the clone equals the
            // live node, so the message box appears only for a real difference.
            if (doNotUpdate || clonedNode.Equals(updateNode)) { return false; }

            // Blocks on a modal Yes/No box for each differing node; only Yes applies the update.
            return (MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("EditScheme_ConfirmAutoCollationUpdateFormat"), updateNode.Name),
                                    ReportingResourceHelper.GetResourceString("OutputScheme_Edit_Title"),
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Exclamation) == MessageBoxResult.Yes);
        }

        /// <summary>
        /// Method returns the editable run report node templates collection. These templates has  
        /// to be created into reporting flow tree.
        /// </summary>
        /// <returns>Editable EntityCollection of run report nodes.</returns>
        public EntityCollection<CollationFlowNode> GetEditableRunReportNodeTemplates()
        {
            return runReportNodeTemplates;
        }

        /// <summary>
        /// Uses the context manager to create new the context node templates and other templates within
        /// the view model.
        /// </summary>
        /// <param name="contextManager">The Context Manager responsible for reporting off the first
        /// context of a flow.</param>
        public void PopulateContextLoopAndOtherNodes(IContextManager contextManager)
        {
            // Stored before the templates are rebuilt; filters, sorts, processing commands,
            // include-file configuration and the commands' CanExecute checks all read this field
            // later.
            this.contextManager = contextManager;

            //Populate the loop node templates
            if (contextLoopNodeTemplates == null)
            {
                contextLoopNodeTemplates = new EntityCollection<CollationFlowNode>();
            }
            else
            {
                contextLoopNodeTemplates.Clear();
            }

            if (this.contextManager != null)
            {
                //Because AnyAllowed is only supported by MLC contexts we don't want to query the context manager to find this out.
                supportedContextTypes = new List<DataContextType>(this.contextManager.GetSupportedContextTypes());

                // The AnyAllowed template is offered only when the context manager supports more
                // than one type, and it always comes first in the list.
                if (supportedContextTypes.Count > 1)
                {
                    ContextLoopNode multiCtxNode = ContextLoopNodeFactory(DataContextType.AnyAllowed);
                    contextLoopNodeTemplates.Add(multiCtxNode);
                }

                foreach (DataContextType type in supportedContextTypes)
                {
                    ContextLoopNode node = ContextLoopNodeFactory(type);

                    // A supported type that ContextLoopNodeFactory does not handle still gets a
                    // template, shown under the unexpected-context name and set to AnyAllowed, so
                    // no supported type silently disappears from the list.
                    if (node == null)
                    {
                        //There's no context node of this type, it's an unknown type
                        node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Unexpected"));
                        node.RequiredContextType = DataContextType.AnyAllowed;
                    }

                    contextLoopNodeTemplates.Add(node);
                }
            }
            else
            {
                supportedContextTypes = new List<DataContextType>();
            }

            // Create the current include files
            List<IncludeFileDefinition> definitions = new List<IncludeFileDefinition>();

            // First get include files from current editing context manager
            IIncludeFileEnumerator includeFileEnumerator = this.contextManager as IIncludeFileEnumerator;

            // A context manager that does not implement IIncludeFileEnumerator adds no include
            // files, and a null context manager fails this type test the same way.
            if (includeFileEnumerator != null)
            {
                definitions.AddRange(includeFileEnumerator.GetIncludeFiles());
            }

            var mergedContextManagers = EntityDataProviderHelper.GetContextManagersFromScheme(Entity);

            // Loop over the merged contexts of context managers if any
            foreach (var manager in mergedContextManagers)
            {
                // We can skip context manager found out to be one being edited
                if (this.contextManager != null && manager.GetType().FullName == this.contextManager.GetType().FullName) { continue; }

                // Now collect the include files of foeign context managers
                includeFileEnumerator = manager as IIncludeFileEnumerator;

                if (includeFileEnumerator != null)
                {
                    definitions.AddRange(includeFileEnumerator.GetIncludeFiles());
                }
            }

            // The per-node list is reset here; it is refilled only when an include file node is
            // selected (PopulateIncludeFiles).
            currentIncludeFiles = new List<IncludeFileDefinition>();
            includeFileDefinitions = definitions.AsReadOnly();

            // Create the other node loops
            if (otherNodeTemplates == null)
            {
                otherNodeTemplates = new EntityCollection<CollationFlowNode>();
            }
            else
            {
                otherNodeTemplates.Clear();
            }

            //First the generics
            otherNodeTemplates.Add(new CollationGroupNode(ReportingResourceHelper.GetResourceString("OtherNode_CollationGroup"), null));
            otherNodeTemplates.Add(new FallThroughNode(ReportingResourceHelper.GetResourceString("OtherNode_FallThroughSieve"), null, FallThroughType.Sieve));
            otherNodeTemplates.Add(new FallThroughNode(ReportingResourceHelper.GetResourceString("OtherNode_FallThroughChoice"), null, FallThroughType.Choice));

            // The include file template is offered only when at least one include file definition
            // was found.
            if (includeFileDefinitions.Count > 0)
            {
                otherNodeTemplates.Add(new IncludeFileNode(ReportingResourceHelper.GetResourceString("OtherNode_IncludeFile")));
            }

            //Then the context specific nodes
            if (this.contextManager != null)
            {
                processingCommands = this.contextManager.GetProcessingCommands();

                // One generic processing-command template is added no matter how many commands
                // exist; the command itself is picked later on the node
                // (SelectProcessingCommandCmd).
                if (processingCommands != null && processingCommands.Count > 0)
                {
                    // We only do this once, as at the moment the node doesn't store any sort of context definition of
                    //what kind of commands it might be looking to execute.
                    ProcessingCommandNode node = new ProcessingCommandNode(ReportingResourceHelper.GetResourceString("OtherNode_ProcessingCommand"));
                    otherNodeTemplates.Add(node);
                }
            }
        }

        /// <summary>
        /// Notifies the flow that a report DTp may have changed, find if it is in the flow somewhere.
        /// </summary>
        /// <param name="report">The OutputReport that might have changed.</param>
        public void NotifyReportChanged(OutputReport report)
        {
            //Update any flow nodes of the same ID
            if (!UpdateOutputReport(report, runReportNodeTemplates))
            {
                //Check in the main flow as well. (not expected to be necessary)
                UpdateOutputReport(report, this.Entity.CollationFlow.Root.Children);
            }
        }

        /// <summary>
        /// Broadcast changed event notification.
        /// </summary>
        /// <param name="resetToDefault">The reset to default.</param>
        public void RaiseCollationFlowChangedEvent(bool resetToDefault)
        {
            // The DefaultFlow flag is written on every change, so any edit other than a restore
            // marks the flow as no longer the default.
            CollationFlow.DefaultFlow = resetToDefault;

            if (CollationFlowChanged != null)
            {
                CollationFlowChanged(resetToDefault);
            }

            // Set after subscribers run, so the scheme is marked changed even if no handler is
            // attached.
            HasChanges = true;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Called by the output scheme view model prior to calling Save, transfers required bits out of the
        /// view model back into the model for persistence.
        /// </summary>
        internal void CommitChanges()
        {
            CollationFlow collationFlow = Entity.CollationFlow;

            if (collationFlow != null)
            {
                // Modifiers are committed and the default-flow flag updated only when a root
                // exists; the flow XML is regenerated in every case.
                if (collationFlow.Root != null)
                {
                    CommitModifiers(collationFlow.Root);
                    OutputSchemeBC.UpdateDefaultFlowFlag(Entity, collationFlow);
                }
            }

            // Must run after CommitModifiers, so the XML reflects the context manager type names
            // and the dynamic-modifier cleanup written just above.
            Entity.UpdateCollationFlowXml();
        }

        /// <summary>
        /// Called by the output scheme when the Save returns and any settings updates have been saved.
        /// The updated owner types/settings resulting from merging the settings are returned to the scheme.
        /// </summary>
        /// <returns>The changed settings entities.</returns>
        internal ChangedEntity[] CalculateSettingChanges()
        {
            // Only nodes still present as processing-command nodes count; settings kept for nodes
            // deleted from the flow are left out of the result.
            HashSet<Guid> processCommandNodeIds = CollationFlowHelper.GetProcessCommandNodeIds(Entity.CollationFlow);
            Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> allSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

            foreach (var entry in settingsByNode)
            {
                if (processCommandNodeIds.Contains(entry.Key))
                {
                    foreach (var ownerAndSettings in entry.Value)
                    {
                        ReportDefinitionSettings existingSettings;

                        // Settings from several nodes under the same owner type are merged into
                        // one object by adding their groups. The first one seen is cloned, so the
                        // stored per-node settings are not changed by the merge.
                        if (allSettings.TryGetValue(ownerAndSettings.Key, out existingSettings))
                        {
                            existingSettings.AddGroups(ownerAndSettings.Value.Groups);
                        }
                        else
                        {
                            existingSettings = ownerAndSettings.Value.Clone() as ReportDefinitionSettings;
                            allSettings.Add(ownerAndSettings.Key, existingSettings);
                        }
                    }
                }
            }

            // The merged settings are compared against what is stored for this scheme and the
            // current user, and only the differences are returned.
            return CalculateChanges(Entity.Id, LoggedInUserHelper.UserId, SettingsTargetType.OutputScheme, allSettings);
        }

        /// <summary>
        /// A user has clicked an Save as override Check box, so we need to create the
        /// relevant settings (one per settings owner type) and save them as new settings.
        /// The settings-owner-type/settings dictionary is returned to the scheme for it to
        /// save against as output scheme settings.
        /// Return null if there are no settings to save.
        /// </summary>
        /// <returns>The created settings; null if there are not settings to save.</returns>
        public IDictionary<ReportingSettingsOwnerType, ReportingSettings> SaveAsSettings()
        {
            // Returns null rather than an empty dictionary when no node has settings; callers have
            // to tell "nothing to save" apart from a result.
            if (settingsByNode != null && settingsByNode.Count > 0)
            {
                Guid userId = LoggedInUserHelper.UserId;
                Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> allSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

                // Unlike CalculateSettingChanges, this does not filter by the processing-command
                // nodes still in the flow, so every entry in settingsByNode is included.
                foreach (var nodeEntry in settingsByNode)
                {
                    foreach (var ownerAndSettings in nodeEntry.Value)
                    {
                        if (allSettings.ContainsKey(ownerAndSettings.Key))
                        {
                            allSettings[ownerAndSettings.Key].AddGroups(ownerAndSettings.Value.Groups);
                        }
                        else
                        {
                            ReportDefinitionSettings settings = ownerAndSettings.Value.Clone() as ReportDefinitionSettings;
                            allSettings.Add(ownerAndSettings.Key, settings);
                        }
                    }
                }

                Dictionary<ReportingSettingsOwnerType, ReportingSettings> savedSettings = new Dictionary<ReportingSettingsOwnerType, ReportingSettings>();

                foreach (var ownerAndSettings in allSettings)
                {
                    // An owner type whose merged settings are empty gets no ReportingSettings
                    // record and is absent from the result.
                    if (!ownerAndSettings.Value.IsEmpty) //Don't save empty settings
                    {
                        // Each saved record gets a fresh id and an owner id derived from its owner
                        // type and the current user, and targets the output scheme.
                        ReportingSettings settings = new ReportingSettings(Guid.NewGuid(), true, ownerAndSettings.Key, LoggedInUserHelper.OwnerIdFromType(ownerAndSettings.Key, userId),
                                                                           SettingsTargetType.OutputScheme, Guid.Empty, null, null, SqlBinary.Null);
                        ownerAndSettings.Value.Save(settings);
                        savedSettings.Add(ownerAndSettings.Key, settings);
                    }
                }

                return (savedSettings);
            }

            return (null);
        }

        #region Private Methods

        /// <summary>
        /// Walks the removed subtree depth-first with an explicit stack. Each run report node goes
        /// back into the templates, and its children are not searched further.
        /// </summary>
        private void AddContainedRunReportsBackToSelection(CollationFlowNode startNode)
        {
            //We need to look under this node and rebuild the collection of
            //RunReportNodes from the output report templates
            Stack<CollationFlowNode> reportNodes = new Stack<CollationFlowNode>();
            reportNodes.Push(startNode);

            while (reportNodes.Count > 0)
            {
                CollationFlowNode node = reportNodes.Pop();

                if (node is RunReportNode)
                {
                    // Modifiers and tree links are cleared so a node that goes back to the
                    // templates can be added again later as a clean template.
                    CollationFlowNodeBC.RemoveAllModifiers(node);
                    node.Parent = null;
                    node.NextSibling = null;

                    if (runReportNodeTemplates.Count > 0)
                    {
                        // Returned reports go to the top of the template list, so the most
                        // recently removed report appears first.
                        runReportNodeTemplates.Insert(0, node);
                    }
                    else //We need the Insert to work on an empty flow
                    {
                        runReportNodeTemplates.Add(node);
                    }
                }
                else
                {
                    foreach (CollationFlowNode child in node.Children)
                    {
                        reportNodes.Push(child);
                    }
                }
            }

            // Only when the removed node was itself a run report does it become the selected
            // template, ready to be added again straight away.
            if (startNode is RunReportNode)
            {
                SelectedRunReportNodeTemplate = startNode;
            }
        }

        private void RemoveNodeFromFlow(CollationFlowNode node, bool addNodeBackToTemplates)
        {
            //Work out the adjacent node to the one we're about to remove
            CollationFlowNode nodeParent = node.Parent;
            CollationFlowNode nextSibling, previousSibling;

            // Only the next sibling is held directly, so the previous sibling is found by scanning
            // the parent's children for the one whose NextSibling is this node. This has to happen
            // before RemoveChild changes the links.
            previousSibling = null;
            nextSibling = node.NextSibling;

            // Assumes node.Parent is not null; RemoveNodeCmd only allows nodes that have a parent,
            // and RemoveAllNodes passes only the root's children.
            for (int i = 0; i < nodeParent.ChildCount; i++)
            {
                if (nodeParent.Children[i].NextSibling == node)
                {
                    previousSibling = nodeParent.Children[i];
                    break;
                }
            }

            CollationFlowNodeBC.RemoveChild(nodeParent, node);

            //We need to rebuild any RunReportNodes further down - add them back into the templates
            if (addNodeBackToTemplates)
            {
                AddContainedRunReportsBackToSelection(node);
            }

            //Finally refocus everything
            if (nextSibling != null)
            {
                FocusedFlowNode = nextSibling;
            }
            else if (previousSibling != null)
            {
                FocusedFlowNode = previousSibling;
            }
        }

        private void RemoveAllNodes(bool addNodeBackToTemplates)
        {
            //Collation flow ignores the change notification so we're just going to go through
            //all the top level children, and remove each of them.
            CollationFlowNode[] flowCopy = new CollationFlowNode[Entity.CollationFlow.Root.Children.Count];
            Entity.CollationFlow.Root.Children.CopyTo(flowCopy, 0);

            for (int i = 0; i < flowCopy.Length; i++)
            {
                RemoveNodeFromFlow(flowCopy[i], addNodeBackToTemplates);
            }

            //If the nodes are not put back into the templates, clear the templates as well
            if (!addNodeBackToTemplates && runReportNodeTemplates != null)
            {
                runReportNodeTemplates.Clear();
            }
        }

        private static OutputReport FindOutputReportById(IEnumerable<OutputReport> outputReports, Guid outputRptId)
        {
            foreach (OutputReport report in outputReports)
            {
                if (report.Id == outputRptId)
                {
                    return report;
                }
            }
            return (null);
        }

        private void PopulateFiltersAndSorts()
        {
            // With no selected node or no context manager the previous lists are left as they
            // were, so the bound filter and sort views can still show the last node's values.
            if (selectedFlowNode != null && contextManager != null)
            {
                FilterModifier filterModifier;

                CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out filterModifier);

                includedfilters = new EntityCollection<DisplayFilter>();
                excludedfilters = new EntityCollection<DisplayFilter>();

                if (filterModifier != null)
                {
                    // Filters are looked up by the ids that have configured values. A filter id
                    // found in neither the include nor the exclude set is left out of both lists.
                    List<DataFilter> filters = contextManager.GetFilters(filterModifier.ConfiguredValues.Keys.ToList().AsReadOnly()).ToList();

                    foreach (DataFilter filter in filters)
                    {
                        if (filterModifier.IncludeFilterIds.Contains(filter.Id))
                        {
                            includedfilters.Add(new DisplayFilter(filter, filterModifier.ConfiguredValues[filter.Id]));
                        }
                        else if (filterModifier.ExcludeFilterIds.Contains(filter.Id))
                        {
                            excludedfilters.Add(new DisplayFilter(filter, filterModifier.ConfiguredValues[filter.Id]));
                        }
                    }
                }

                SortModifier sortModifier;

                CollationFlowNodeBC.TryGetModifier(selectedFlowNode, out sortModifier);

                sorts = new EntityCollection<DisplaySort>();

                if (sortModifier != null)
                {
                    List<DataSort> sortings = contextManager.GetSorts(sortModifier.ConfiguredValues.Keys.ToList().AsReadOnly()).ToList();

                    foreach (DataSort sortItem in sortings)
                    {
                        // Each returned sort is expected to have an entry in all three
                        // dictionaries (Sequences, ConfiguredValues, SortOrders); the indexers
                        // throw KeyNotFoundException if one is missing.
                        sorts.Add(new DisplaySort(sortItem, sortModifier.Sequences[sortItem.Id], sortModifier.ConfiguredValues[sortItem.Id], sortModifier.SortOrders[sortItem.Id]));
                    }
                }
            }
        }

        private void PopulateIncludeFiles()
        {
            IncludeFileNode node = selectedFlowNode as IncludeFileNode;

            if (node != null)
            {
                Dictionary<Guid, IncludeFileDefinition> fileDefinitions = new Dictionary<Guid, IncludeFileDefinition>();
                CollationFlowNode parentNode = node.Parent;

                // Add all the root file definitions
                foreach (IncludeFileDefinition pair in includeFileDefinitions)
                {
                    // Definitions that need AnyAllowed can be used anywhere in the tree and are
                    // collected first.
                    if (pair.RequiredContext == DataContextType.AnyAllowed)
                    {
                        fileDefinitions.Add(pair.Id, pair);
                    }
                }

                // Now get the definitions from the tree while going 
                while (parentNode != null)
                {
                    ContextLoopNode contextLoopNode = parentNode as ContextLoopNode;

                    if (contextLoopNode != null)
                    {
                        foreach (IncludeFileDefinition pair in includeFileDefinitions)
                        {
                            if ((pair.RequiredContext == contextLoopNode.RequiredContextType) && !fileDefinitions.ContainsKey(pair.Id))
                            {
                                fileDefinitions.Add(pair.Id, pair);
                            }
                        }
                    }

                    parentNode = parentNode.Parent;
                }


                // Now update the list of current include files
                currentIncludeFiles = new List<IncludeFileDefinition>(fileDefinitions.Values);
            }
            else
            {
                // Clear the list of current include files
                currentIncludeFiles = new List<IncludeFileDefinition>();
            }
        }

        /// <summary>
        /// Returns null for a context type not listed here; PopulateContextLoopAndOtherNodes then
        /// builds the unexpected-context placeholder. AnyAllowed gets the AnyAllowedLoopNode
        /// subclass.
        /// </summary>
        private static ContextLoopNode ContextLoopNodeFactory(DataContextType contextType)
        {
            ContextLoopNode node = null;

            switch (contextType)
            {
                case DataContextType.Project:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Project"));
                    break;
                case DataContextType.Transaction:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Transaction"));
                    break;
                case DataContextType.Structure:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Structure"));
                    break;
                case DataContextType.Item:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Item"));
                    break;
                case DataContextType.FrameItem:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_FrameItem"));
                    break;
                case DataContextType.CallOff:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_CallOff"));
                    break;
                case DataContextType.Invoice:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Invoice"));
                    break;
                case DataContextType.Batch:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Batch"));
                    break;
                case DataContextType.Customer:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Customer"));
                    break;
                case DataContextType.Supplier:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Supplier"));
                    break;
                case DataContextType.Contact:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Contact"));
                    break;
                case DataContextType.Bundle:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Bundle"));
                    break;
                case DataContextType.Facility:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Facility"));
                    break;
                case DataContextType.Organization:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Organization"));
                    break;
                case DataContextType.MaterialCategory:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_MaterialCategory"));
                    break;
                case DataContextType.MaterialCostCategory:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_MaterialCostCategory"));
                    break;
                case DataContextType.MultiFamilyUnit:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_MultiFamilyUnit"));
                    break;
                case DataContextType.Level:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Level"));
                    break;
                case DataContextType.Set:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Set"));
                    break;
                case DataContextType.Member:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Member"));
                    break;
                case DataContextType.FloorPanel:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_FloorPanel"));
                    break;
                case DataContextType.Wall:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Wall"));
                    break;
                case DataContextType.WoodWall:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_WoodWall"));
                    break;
                case DataContextType.Truss:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Truss"));
                    break;
                case DataContextType.PlanViewMaterialsList:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_PlanViewMaterialsList"));
                    break;
                case DataContextType.FloorContainer:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_FloorContainer"));
                    break;
                case DataContextType.Plane:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Plane"));
                    break;
                case DataContextType.OperatingCompany:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_OperatingCompany"));
                    break;
                case DataContextType.Employee:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Employee"));
                    break;
                case DataContextType.SupplierGroup:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_SupplierGroup"));
                    break;
                case DataContextType.Trip:
                    node = new ContextLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_Trip"));
                    break;
                case DataContextType.AnyAllowed:
                    node = new AnyAllowedLoopNode(ReportingResourceHelper.GetResourceString("ContextLoop_AnyAllowed"));
                    break;
            }

            // RequiredContextType is set on every node the switch builds, so template lookup by
            // type (FindContextLoopNodeTemplate) finds it.
            if (node != null)
            {
                node.RequiredContextType = contextType;
            }

            return (node);
        }

        private void RefreshCollationFlowVisuals(CollationFlowNode node)
        {
            // Parents are refreshed before their children (pre-order); each node is independent,
            // so the order does not affect the result.
            DoRefreshNode(node);

            if (node.ChildCount > 0)
            {
                foreach (CollationFlowNode child in node.Children)
                {
                    RefreshCollationFlowVisuals(child);
                }
            }
        }

        private void DoRefreshNode(CollationFlowNode node)
        {
            RunReportNode runReportNode = node as RunReportNode;
            if (runReportNode != null)
            {
                if (runReportNode.DeliveryTarget != null)
                {
                    // A run report node's description comes from its delivery target's comment and
                    // is blank when it has no target.
                    runReportNode.Description = runReportNode.DeliveryTarget.Comment;
                }
                else
                {
                    runReportNode.Description = string.Empty;
                }
            }

            ContextLoopNode contextLoopNode = node as ContextLoopNode;
            if (contextLoopNode != null)
            {
                // An AnyAllowed loop takes its name and image from the AnyAllowed template, while
                // its description lists its own allowed types.
                if (contextLoopNode is AnyAllowedLoopNode anyAllowedNode)
                {
                    UpdateContextNode(contextLoopNode, FindContextLoopNodeTemplate(DataContextType.AnyAllowed));
                    anyAllowedNode.Description = DesignerUtility.DefineDisplayListContextTypes(anyAllowedNode.AllowedContextTypes);
                }
                else
                {
                    UpdateContextNode(contextLoopNode, FindContextLoopNodeTemplate(contextLoopNode.RequiredContextType));
                }
            }

            CollationGroupNode groupNode = node as CollationGroupNode;
            if (groupNode != null)
            {
                UpdateContextNode(groupNode, FindOtherNodeTemplate(typeof(CollationGroupNode)));
            }

            FallThroughNode fallThroughNode = node as FallThroughNode;
            if (fallThroughNode != null)
            {
                UpdateContextNode(fallThroughNode, FindFallThroughNodeTemplate(fallThroughNode.FallThroughType));
            }

            IncludeFileNode includeFileNode = node as IncludeFileNode;
            if (includeFileNode != null)
            {
                UpdateContextNode(includeFileNode, FindOtherNodeTemplate(typeof(IncludeFileNode)));

                // Update the description
                foreach (IncludeFileDefinition pair in includeFileDefinitions)
                {
                    if (pair.Id == includeFileNode.IncludeFileId)
                    {
                        includeFileNode.Description = pair.Description;
                    }
                }
            }

            ProcessingCommandNode processingCommandNode = node as ProcessingCommandNode;
            if (processingCommandNode != null)
            {
                UpdateContextNode(processingCommandNode, FindOtherNodeTemplate(typeof(ProcessingCommandNode)));
                processingCommandNode.Description = processingCommandNode.CommandName;
            }
        }

        private static void UpdateContextNode(CollationFlowNode originalNodeDefinition, CollationFlowNode currentNodeDefinition)
        {
            // With no matching template (for example, a context type the current manager does not
            // support) the node keeps its stored name and image.
            if (originalNodeDefinition != null && currentNodeDefinition != null)
            {
                originalNodeDefinition.Name = currentNodeDefinition.Name;
                originalNodeDefinition.Image = currentNodeDefinition.Image;
            }
        }

        /// <summary>
        /// Finds the context loop node template for theGiven context type.
        /// </summary>
        /// <param name="dataContextType">Type of the data context.</param>
        /// <returns>The matching context loop node template; null if there is none.</returns>
        private ContextLoopNode FindContextLoopNodeTemplate(DataContextType dataContextType)
        {
            // Returns the first template with that type. The unexpected-context placeholder is
            // also AnyAllowed, so it is found only if no real AnyAllowed template comes before it.
            foreach (ContextLoopNode node in contextLoopNodeTemplates)
            {
                if (node.RequiredContextType == dataContextType) { return (node); }
            }
            return (null);
        }

        private FallThroughNode FindFallThroughNodeTemplate(FallThroughType fallThroughType)
        {
            foreach (CollationFlowNode node in otherNodeTemplates)
            {
                FallThroughNode nodeTemplate = node as FallThroughNode;

                if (nodeTemplate != null && nodeTemplate.FallThroughType == fallThroughType)
                {
                    return (nodeTemplate);
                }
            }
            return (null);
        }

        private CollationFlowNode FindOtherNodeTemplate(Type requiredNodeType)
        {
            foreach (CollationFlowNode node in otherNodeTemplates)
            {
                // Matches the exact runtime type, so templates of subclasses are not found for a
                // base type.
                if (node.GetType() == requiredNodeType)
                {
                    return (node);
                }
            }
            return (null);
        }

        /// <summary>
        /// Stops at the first run report node with this id. Run report nodes are not searched
        /// below, only the children of other node types.
        /// </summary>
        private static bool UpdateOutputReport(OutputReport report, IEnumerable<CollationFlowNode> flowNodes)
        {
            foreach (CollationFlowNode node in flowNodes)
            {
                if (node is RunReportNode updateNode)
                {
                    if (updateNode.OutputReportId == report.Id)
                    {
                        updateNode.DeliveryTarget = report.DeliveryDefinition;
                        if (updateNode.DeliveryTarget != null)
                        {
                            updateNode.Description = updateNode.DeliveryTarget.Comment;
                        }
                        else
                        {
                            updateNode.Description = string.Empty;
                        }
                        return true;
                    }
                }
                else
                {
                    if (node.ChildCount > 0)
                    {
                        if (UpdateOutputReport(report, node.Children))
                        {
                            return (true);
                        }
                    }
                }
            }
            return false;
        }

        private void UpdatePropertySwitches()
        {
            // Only context-based nodes offer sorts and filters. An AnyAllowed loop shows the
            // context selection instead of them.
            if (selectedFlowNode is ContextBasedNode node)
            {
                if (node is AnyAllowedLoopNode)
                {
                    ShowSorts = false;
                    ShowFilters = false;
                    ShowSelectContext = true;
                }
                else
                {
                    ShowSorts = true;
                    ShowFilters = true;
                    ShowSelectContext = false;
                }

            }
            else
            {
                ShowSorts = false;
                ShowFilters = false;
                ShowSelectContext = false;
            }
        }

        private void PopulateAllowedContextList()
        {
            // Always replaced by a new list, so nodes other than AnyAllowed loops get an empty
            // list rather than null; EnableDefaultContextSelection then reads false.
            this.allowedContextTypes = new List<Tuple<string, DataContextType>>();

            if (selectedFlowNode is AnyAllowedLoopNode)
            {
                AnyAllowedLoopNode anyAllowedNode = selectedFlowNode as AnyAllowedLoopNode;

                foreach (DataContextType type in anyAllowedNode.AllowedContextTypes)
                {
                    this.allowedContextTypes.Add(new Tuple<string, DataContextType>(DesignerUtility.GetDisplayContextType(type, true), type));
                }
            }
        }

        /// <summary>
        /// Iterates through the collationflow's tree copying modifier changes back to the model.
        /// </summary>
        /// <param name="node">The node.</param>
        private void CommitModifiers(CollationFlowNode node)
        {
            //Double check for Dynamic modifiers not set (shouldn't happen due to UI changes)
            DynamicModifier modifier;

            // A dynamic modifier with neither inclusion nor repeat switched on has no effect, so
            // it is removed before saving.
            if (CollationFlowNodeBC.TryGetModifier(node, out modifier) && !modifier.HasDynamicInclusion && !modifier.HasDynamicRepeat)
            {
                CollationFlowNodeBC.RemoveModifier(node, typeof(DynamicModifier));
            }

            // An empty string is recorded as the manager name when no context manager is set.
            string contextManagerName = (contextManager == null) ? string.Empty : contextManager.GetType().FullName;

            RunReportNode runReportNode = node as RunReportNode;
            if (runReportNode != null)
            {
                OutputReport outputReport = FindOutputReportById(outputReports, runReportNode.OutputReportId);
                if (outputReport != null)
                {
                    // A run report node gets the context manager resolved from its report
                    // definition, with the flow's manager passed as the default. If its output
                    // report is not found, the node keeps its existing value.
                    runReportNode.RequiredContextManagerTypeName = CollationProcessor.FindReportContextManagerTypeName(outputReport.ReportDefinition, contextManagerName);
                }
            }
            else
            {
                ContextBasedNode contextBasedNode = node as ContextBasedNode;
                if (contextBasedNode != null)
                {
                    contextBasedNode.RequiredContextManagerTypeName = contextManagerName;
                }
            }
            if (node.ChildCount > 0)
            {
                foreach (CollationFlowNode childNode in node.Children)
                {
                    CommitModifiers(childNode);
                }
            }
        }

        private void PopulateSettings(OutputScheme outputScheme)
        {
            //Collect the settings by node into a Guid:OwnerType,Settings structure.
            Guid user = LoggedInUserHelper.UserId;
            HashSet<Guid> processCommandNodeIds = CollationFlowHelper.GetProcessCommandNodeIds(outputScheme.CollationFlow);
            var allSettings = new Dictionary<Guid, Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>>();

            allowedOwnerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.Scheme, true, SecurityContext.Instance.IsLormeNixUser);

            foreach (var entry in ReportDefinitionSettingsHelper.GetSettings(user, outputScheme, null, allowedOwnerTypes))
            {
                ReportingSettingsOwnerType ownerType = entry.Key;
                // Each owner type's settings are re-keyed by node; the key used is the node guid
                // in upper-case string form, and it must match the form used when the settings are
                // created (ConfigureProcessingCommandCmd).
                IDictionary<string, ReportDefinitionSettings> settingsByNode = ReindexSettingsByNode(entry.Value);

                // Only processing-command nodes present in the flow are picked up; settings stored
                // for other keys are ignored.
                foreach (Guid id in processCommandNodeIds)
                {
                    string nodeKey = id.ToString().ToUpperInvariant();
                    ReportDefinitionSettings settings;

                    if (settingsByNode.TryGetValue(nodeKey, out settings))
                    {
                        Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> settingsByOwnerType;

                        if (!allSettings.TryGetValue(id, out settingsByOwnerType))
                        {
                            settingsByOwnerType = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();
                            allSettings.Add(id, settingsByOwnerType);
                        }

                        // The indexer is used, so if an owner type appears twice its later
                        // settings replace the earlier ones.
                        settingsByOwnerType[ownerType] = settings;
                    }
                }
            }

            this.settingsByNode = new Dictionary<Guid, IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>>>();

            foreach (var entry in allSettings)
            {
                this.settingsByNode.Add(entry.Key, entry.Value);
            }
        }

        private bool CanConfigureIncludeFile(object parameter)
        {
            IncludeFileNode includeFileNode = SelectedFlowNode as IncludeFileNode;

            if (includeFileNode != null && contextManager != null)
            {
                // An include file node whose id matches no known definition cannot be configured.
                IncludeFileDefinition definition = includeFileDefinitions.FirstOrDefault(d => d.Id == includeFileNode.IncludeFileId);

                if (definition == null)
                {
                    return (false);
                }

                return (definition.IsConfigurable);
            }

            return (false);
        }

        private void ConfigureIncludeFile(object parameter)
        {
            IncludeFileNode includeFileNode = SelectedFlowNode as IncludeFileNode;

            if (includeFileNode != null && contextManager != null)
            {
                IncludeFileDefinition definition = includeFileDefinitions.FirstOrDefault(d => d.Id == includeFileNode.IncludeFileId);

                if (definition != null)
                {
                    using (new ControlsHelpProvider.TopicOverride("Shared\\ExternalWindows\\ConfigureIncludeFileWindow.htm"))
                    using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("CollationFlowViewModel_IncludeFileConfig_ProgressFormat"), definition.Description))
                    {
                        // Opens a modal editor with the node's current value. The node is changed,
                        // and a notification raised, only if the string returned differs
                        // (ordinal-style String.Compare, case-sensitive).
                        string newConfig = definition.EditConfiguration(WindowHelper.GetActiveWindow(), includeFileNode.ConfiguredValue);

                        if (String.Compare(includeFileNode.ConfiguredValue, newConfig) != 0)
                        {
                            includeFileNode.ConfiguredValue = newConfig;
                            OnPropertyChanged("IncludeFileConfiguration");
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Private Command Classes

        /// <summary>
        /// Remove Node Command.
        /// </summary>
        internal class RemoveNodeCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RemoveNodeCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public RemoveNodeCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  
            /// If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                CollationFlowNode node = this.ViewModel.SelectedFlowNode;
                // The root has no parent, so it can never be removed; any other selected node can.
                return (node != null && node.Parent != null);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                //Rule is that there is always at least one run report node in the flow (unless they choose to remove all nodes in
                //a 'nuclear' way)
                CollationFlowNode node = parameter as CollationFlowNode;

                // Removes the node passed as the parameter, which need not be the selected node
                // that CanExecute checked.
                if (node == null) { return; }

                // Run reports in the removed subtree go back to the templates, so they can be
                // added again.
                ViewModel.RemoveNodeFromFlow(node, true);
                ViewModel.RaiseCollationFlowChangedEvent(false);
            }
        }

        /// <summary>
        /// Add Node Command.
        /// </summary>
        internal class AddNodeCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="AddNodeCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public AddNodeCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                // The parameter must be a string or null; any other type throws
                // InvalidCastException here.
                string nodeType = (string)parameter;

                if (string.IsNullOrEmpty(nodeType) == true)
                {
                    return (false);
                }
                else
                {
                    // An unrecognised node type passes this first check and goes on to the
                    // selection checks below.
                    switch (nodeType)
                    {
                        case "RunReport":
                            if (this.ViewModel.SelectedRunReportNodeTemplate == null) { return (false); }
                            break;
                        case "ContextLoop":
                            if (this.ViewModel.SelectedContextLoopNodeTemplate == null) { return (false); }
                            break;
                        case "Other":
                            if (this.ViewModel.SelectedOtherNodeTemplate == null) { return (false); }
                            break;
                    }
                }


                CollationFlowNode selectedNode;

                //Even if the tree is empty, you can always add to the root
                selectedNode = this.ViewModel.SelectedFlowNode;

                // With nothing selected the add targets the root, and is always allowed.
                if (selectedNode == null)
                {
                    return (true);
                }
                else
                {
                    //Check that the selected node can even HAVE children
                    if (selectedNode.CanHaveChildren == false)
                    {
                        return (false);
                    }
                    else
                    {
                        //Check the specific add rules for the type of node
                        switch (nodeType)
                        {
                            case "RunReport":
                                return (CollationFlowNodeBC.CheckAddRules(selectedNode, this.ViewModel.SelectedRunReportNodeTemplate, false));
                            case "ContextLoop":
                                return (CollationFlowNodeBC.CheckAddRules(selectedNode, this.ViewModel.SelectedContextLoopNodeTemplate, false));
                            case "Other":
                                return (CollationFlowNodeBC.CheckAddRules(selectedNode, this.ViewModel.SelectedOtherNodeTemplate, false));
                        }

                        // Reached only for a node type string outside the three known ones.
                        return (true);
                    }
                }
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                CollationFlowNode newNode = null;
                CollationFlowNode nodeTemplate = null;
                string nodeType = (string)parameter;

                switch (nodeType)
                {
                    case "RunReport":
                        nodeTemplate = this.ViewModel.SelectedRunReportNodeTemplate;
                        break;
                    case "ContextLoop":
                        nodeTemplate = this.ViewModel.SelectedContextLoopNodeTemplate;
                        break;
                    case "Other":
                        nodeTemplate = this.ViewModel.SelectedOtherNodeTemplate;
                        break;
                }

                if (nodeTemplate == null)
                {
                    return;
                }

                //If there's no selection, add to the root node ALWAYS (even if that's not technically allowed by the rules of this command)
                CollationFlowNode selectedNode = this.ViewModel.SelectedFlowNode;

                // Same rule as in CanExecute: with no selection the root is the target, whatever
                // the add rules say.
                if (selectedNode == null)
                {
                    selectedNode = this.ViewModel.CollationFlow.Root;
                }
                //Else we really check that it can have kids even though that will be caught by CanExecute
                //(this check is most important for dragging and dropping)

                if (selectedNode.CanHaveChildren == true)
                {
                    // A new node is made from the template, so the template object itself is never
                    // placed in the tree.
                    newNode = CollationFlowNode.MakeNodeFromTemplate(nodeTemplate);
                    CollationFlowNodeBC.AddChild(selectedNode, newNode);
                    this.ViewModel.EnsureVisibleFlowNode = newNode;
                    this.ViewModel.RaiseCollationFlowChangedEvent(false);
                }
                else
                {
                    Debug.Assert(false, "It should be impossible to add a node that cannot accept children in a place that requires the node to accept children.");
                }

                //Make the selection of the node template go away if it's a template node
                if (newNode != null)
                {
                    // Only run report templates are used up by an add; Remove on the run report
                    // list does nothing for context loop or other templates, so those stay
                    // available.
                    this.ViewModel.runReportNodeTemplates.Remove(nodeTemplate);
                }
            }
        }

        /// <summary>
        /// Move Node Command.
        /// </summary>
        internal class MoveNodeCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MoveNodeCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public MoveNodeCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                if (this.ViewModel.SelectedFlowNode == null)
                {
                    return (false);
                }
                CollationFlowNode node = this.ViewModel.SelectedFlowNode;
                string direction = parameter as string;

                switch (direction)
                {
                    case "Up":
                        CollationFlowNode parent = node.Parent;
                        // Up needs an index above zero. Down only needs a next sibling.
                        return (parent != null && parent.Children.IndexOf(node) > 0);
                    case "Down":
                        return (node.NextSibling != null);
                }

                return false;
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                if (this.ViewModel.SelectedFlowNode == null)
                {
                    return;
                }

                CollationFlowNode node = this.ViewModel.SelectedFlowNode;
                string direction = parameter as string;
                CollationFlowNode swapNode = null;
                CollationFlowNode parentNode = node.Parent;

                if (parentNode == null)
                {
                    return;
                }

                switch (direction)
                {
                    case "Up":
                        int idx = parentNode.Children.IndexOf(node);

                        if (idx > 0)
                        {
                            // Moving up is done by moving the node above instead: the previous
                            // sibling is taken out and put back after this node, either above the
                            // node that follows or at the end.
                            swapNode = parentNode.Children[idx - 1];
                            CollationFlowNodeBC.RemoveChild(parentNode, swapNode);
                            if (node.NextSibling != null)
                            {
                                CollationFlowNodeBC.InsertChildAbove(parentNode, node.NextSibling, swapNode);
                                this.ViewModel.RaiseCollationFlowChangedEvent(false);
                            }
                            else
                            {
                                CollationFlowNodeBC.AddChild(parentNode, swapNode);
                                this.ViewModel.RaiseCollationFlowChangedEvent(false);
                            }
                        }
                        break;
                    case "Down":
                        if (node.NextSibling != null)
                        {
                            // Moving down takes out the next sibling and inserts it above this
                            // node.
                            swapNode = node.NextSibling;
                            CollationFlowNodeBC.RemoveChild(parentNode, swapNode);
                            CollationFlowNodeBC.InsertChildAbove(parentNode, node, swapNode);
                            this.ViewModel.RaiseCollationFlowChangedEvent(false);
                        }
                        break;
                }

                //Make it clear the VM (and thereby UI) should be updated
                OnViewModelPropertyChanged(this, null);
            }
        }

        /// <summary>
        /// Remove All Node Command.
        /// </summary>
        internal class RemoveAllNodeCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RemoveAllNodeCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public RemoveAllNodeCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                // Allowed only while the root has at least one child.
                return (ViewModel.CollationFlow != null && ViewModel.CollationFlow.Root.Children.Count > 0);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                // Run report nodes go back to the templates, so the user can rebuild the flow by
                // hand.
                ViewModel.RemoveAllNodes(true);
                ViewModel.RaiseCollationFlowChangedEvent(false);
            }
        }

        /// <summary>
        /// Restore Default Flow Command.
        /// </summary>
        internal class RestoreDefaultFlowCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RestoreDefaultFlowCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public RestoreDefaultFlowCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.CollationFlow != null;
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                //First remove all nodes, then re-add the default output report (nuclear option)
                ViewModel.RemoveAllNodes(false);

                List<OutputReport> reports = new List<OutputReport>();
                // The first output report in the list is left out of the default flow; the flag is
                // cleared on the first pass, so every later report is kept.
                bool hasDefaultSummary = true;

                foreach (OutputReport rpt in ViewModel.outputReports)
                {
                    if (hasDefaultSummary)
                    {
                        hasDefaultSummary = false;
                        continue;
                    }

                    reports.Add(rpt);
                }

                // The remaining reports are sorted with OutputReport.Compare before the default
                // flow is built, so their order in the flow does not depend on the list order.
                reports.Sort(OutputReport.Compare);

                OutputSchemeManagerBC.PopulateDefaultCollationFlow(this.ViewModel.Entity, reports, true);

                //Make sure the UI updates as needed
                ViewModel.OnNonEntityPropertyChanged("CollationFlow");
                // Passing true marks the flow as the default (CollationFlow.DefaultFlow).
                ViewModel.RaiseCollationFlowChangedEvent(true);
            }
        }

        /// <summary>
        /// Remove Template Command.
        /// </summary>
        internal class RemoveTemplateCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="RemoveTemplateCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public RemoveTemplateCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                CollationFlowNode flowNode = parameter as CollationFlowNode;
                // Remove returns false and leaves the templates as they are when the parameter is
                // not a node or not a template.
                ViewModel.runReportNodeTemplates.Remove(flowNode);
            }
        }

        /// <summary>
        /// Select Filter Command.
        /// </summary>
        internal class SelectFiltersCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SelectFiltersCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public SelectFiltersCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                ContextBasedNode node = this.ViewModel.SelectedFlowNode as ContextBasedNode;

                // Filters are offered only when the manager reports at least one filter for the
                // node's required context type.
                if (node is ContextBasedNode)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        return (this.ViewModel.contextManager.QueryFilters(node.RequiredContextType).Count > 0);
                    }
                }

                return (false);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                // The wait cursor is put back after the dialog closes whatever the result, but it
                // would not be put back if the dialog threw.
                Window activeWindow = WindowHelper.GetActiveWindow();

                Cursor currentCursor = activeWindow.Cursor;

                activeWindow.Cursor = Cursors.Wait;

                SelectFilterWindowViewModel vm = new SelectFilterWindowViewModel(this.ViewModel.SelectedFlowNode, 
                                                                                 this.ViewModel.IncludedFilters, 
                                                                                 this.ViewModel.ExcludedFilters, 
                                                                                 this.ViewModel.contextManager, 
                                                                                 EditMode.Edit);

                SelectFilterWindow dlg = new SelectFilterWindow(SelectFilterWindow.HelpContextKey.CollationFlow);

                dlg.DataContext = vm;

                // Only an OK result (true) replaces the lists; the lists are cleared and refilled
                // in place, so existing bindings to them stay valid.
                if (dlg.ShowDialog() == true)
                {
                    ViewModel.includedfilters.Clear();
                    ViewModel.includedfilters.AddRange(vm.SelectedIncludedFilters);

                    ViewModel.excludedfilters.Clear();
                    ViewModel.excludedfilters.AddRange(vm.SelectedExcludedFilters);

                    ViewModel.OnPropertyChanged("IncludedFilters");
                    ViewModel.OnPropertyChanged("ExcludedFilters");

                    //The modifier collection has changed, which DOESN'T raise a property change notification,
                    //so we have to call it manually on the node
                    ViewModel.SelectedFlowNode.RaisePropertyChanged("Modifiers");
                }

                activeWindow.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Select Sort Command.
        /// </summary>
        internal class SelectSortsCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SelectSortsCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public SelectSortsCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                ContextBasedNode node = this.ViewModel.SelectedFlowNode as ContextBasedNode;

                if (node is ContextBasedNode)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        return (this.ViewModel.contextManager.QuerySorts(node.RequiredContextType).Count > 0);
                    }
                }

                return (false);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                Window activeWindow = WindowHelper.GetActiveWindow();

                Cursor currentCursor = activeWindow.Cursor;

                activeWindow.Cursor = Cursors.Wait;

                //Create the VM with the current state
                SelectSortWindowViewModel vm = new SelectSortWindowViewModel(this.ViewModel.SelectedFlowNode, this.ViewModel.Sorts, this.ViewModel.contextManager, EditMode.Edit);

                //Create and show the window
                SelectSortWindow dlg = new SelectSortWindow(SelectSortWindow.HelpContextKey.CollationFlow);

                dlg.DataContext = vm;

                if (dlg.ShowDialog() == true)
                {
                    // Replaced in place, as with filters, and the node is notified directly for
                    // the same reason.
                    ViewModel.sorts.Clear();
                    ViewModel.sorts.AddRange(vm.SelectedSorts);
                    ViewModel.OnPropertyChanged("Sorts");
                    ViewModel.SelectedFlowNode.RaisePropertyChanged("Modifiers");
                }

                activeWindow.Cursor = currentCursor;
            }
        }

        /// <summary>
        /// Configure Processing Command Command.
        /// </summary>
        internal class ConfigureProcessingCommandCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ConfigureProcessingCommandCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public ConfigureProcessingCommandCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                ProcessingCommandNode node = this.ViewModel.SelectedFlowNode as ProcessingCommandNode;

                if (node is ProcessingCommandNode)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        //Find command
                        ProcessingCommand command = this.ViewModel.contextManager.GetProcessingCommand(node.CommandId);

                        if (command != null)
                        {
                            // Configurable either through the settings interface or through the
                            // command's own configuration editor.
                            return (command is ICriSettingsManager || command.IsConfigurable);
                        }
                    }
                }

                return (false);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                ProcessingCommandNode node = this.ViewModel.SelectedFlowNode as ProcessingCommandNode;

                if (node is ProcessingCommandNode)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        ProcessingCommand command = this.ViewModel.contextManager.GetProcessingCommand(node.CommandId);

                        if (command != null)
                        {
                            ICriSettingsManager settingsMgr = command as ICriSettingsManager;

                            // Commands without the settings interface keep their configuration as
                            // a string on the node. Those with it keep per-owner settings in
                            // settingsByNode, which are saved separately.
                            if (settingsMgr == null)
                            {
                                using ((new ControlsHelpProvider.TopicOverride("Shared\\ExternalWindows\\ConfigureCommandWindow.htm")))
                                using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("CollationFlowViewModel_ProcessCommandConfig_ProgressFormat"), command.Name))
                                {
                                    string newConfig = command.EditConfiguration(WindowHelper.GetActiveWindow(), node.ConfiguredValue);

                                    // The node is changed only when the returned configuration
                                    // string differs from the stored one.
                                    if (String.Compare(newConfig, node.ConfiguredValue) != 0)
                                    {
                                        node.ConfiguredValue = newConfig;
                                        this.ViewModel.OnPropertyChanged("ProcessingCommandConfiguration");
                                    }
                                }
                            }
                            else
                            {
                                IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> settingsByReportOwner;

                                // A node with no stored settings yet starts from a single-group
                                // default, one clone for each allowed owner type, so editing one
                                // owner's copy does not change the others.
                                if (this.ViewModel.settingsByNode.TryGetValue(node.Id, out settingsByReportOwner) == false)
                                {
                                    // The node key must use the same upper-case guid form that
                                    // PopulateSettings reads back.
                                    string nodeKey = node.Id.ToString().ToUpperInvariant();
                                    string cmdKey = command.Id.ToString();
                                    ReportDefinitionSettings settings = CreateSingleGroupSettings(nodeKey, cmdKey, settingsMgr, null);
                                    Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> allSettings = new Dictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();

                                    foreach (var ownerType in this.ViewModel.allowedOwnerTypes)
                                    {
                                        allSettings.Add(ownerType, settings.Clone() as ReportDefinitionSettings);
                                    }

                                    settingsByReportOwner = allSettings;
                                }

                                var vm = new ReportDefinitionSettingsViewModel(settingsByReportOwner, null, true);
                                var wnd = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.ProcessingCommand);

                                vm.ShowGroupsList = false;
                                wnd.DataContext = vm;

                                if (wnd.ShowDialog() == true)
                                {
                                    // Only an OK result stores the edited settings; cancelling
                                    // leaves settingsByNode unchanged, including leaving it
                                    // without the fresh defaults built above.
                                    this.ViewModel.settingsByNode[node.Id] = vm.SettingsByOwner;
                                    this.ViewModel.OnPropertyChanged("ProcessingCommandConfiguration");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Select Processing Command Command.
        /// </summary>
        internal class SelectProcessingCommandCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SelectProcessingCommandCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public SelectProcessingCommandCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method that determines whether the command can execute in its current state.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            /// <returns>
            /// true if this command can be executed; otherwise, false.
            /// </returns>
            public override bool CanExecute(object parameter)
            {
                // Selecting a command needs the context manager, which supplies the list of
                // commands.
                if (this.ViewModel.SelectedFlowNode is ProcessingCommandNode)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        return (true);
                    }
                }

                return (false);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                Window windowToUse = WindowHelper.GetActiveWindow();
                Cursor previousCursor = windowToUse.Cursor;
                windowToUse.Cursor = Cursors.Wait;

                ProcessingCommandNode node = this.ViewModel.SelectedFlowNode as ProcessingCommandNode;

                if (node != null)
                {
                    if (this.ViewModel.contextManager != null)
                    {
                        SelectProcessingCommandWindowViewModel viewModel = new SelectProcessingCommandWindowViewModel(node, this.ViewModel.processingCommands,
                                                                                                  this.ViewModel.contextManager, EditMode.Edit);

                        SelectProcessingCommandWindow dialog = new SelectProcessingCommandWindow();

                        dialog.DataContext = viewModel;

                        if (dialog.ShowDialog() == true)
                        {
                            // The dialog may change the node's command, so the description is
                            // refreshed from the command name and the filter and sort bindings are
                            // re-read.
                            this.ViewModel.SelectedFlowNode.Description = node.CommandName;
                            ViewModel.OnPropertyChanged("IncludedFilters");
                            ViewModel.OnPropertyChanged("ExcludedFilters");
                            ViewModel.OnPropertyChanged("Sorts");
                        }
                    }
                }

                windowToUse.Cursor = previousCursor;
            }
        }

        /// <summary>
        /// Flow Diagram Changed Command.
        /// </summary>
        internal class FlowDiagramChangedCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FlowDiagramChangedCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public FlowDiagramChangedCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                // Parameters that are not nodes are ignored and do not mark the flow as changed.
                if (parameter is CollationFlowNode)
                {
                    this.ViewModel.RaiseCollationFlowChangedEvent(false);
                }
            }
        }

        /// <summary>
        /// Include File Selection Command.
        /// </summary>
        internal class IncludeFileSelectionCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="IncludeFileSelectionCmd"/> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public IncludeFileSelectionCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                IncludeFileNode includeFileNode = ViewModel.SelectedFlowNode as IncludeFileNode;

                if (includeFileNode != null)
                {
                    IncludeFileDefinition fileDefinition = parameter as IncludeFileDefinition;

                    if (fileDefinition != null)
                    {
                        // Only the description is updated here; the node's IncludeFileId is set
                        // through the IncludeFileId property binding.
                        includeFileNode.Description = fileDefinition.Description;
                    }
                    else
                    {
                        includeFileNode.Description = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Context Selection Command.
        /// </summary>
        /// <seealso cref="BaseCommand{CollationFlowViewModel}" />
        internal class SelectContextCmd : BaseCommand<CollationFlowViewModel>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="SelectContextCmd" /> class.
            /// </summary>
            /// <param name="viewModel">The view model.</param>
            public SelectContextCmd(CollationFlowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Determines whether this instance can execute the specified parameter.
            /// </summary>
            /// <param name="parameter">The parameter.</param>
            /// <returns><c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.</returns>
            public override bool CanExecute(object parameter)
            {
                // Also needs a context manager, because the dialog lists the manager's supported
                // context types.
                return (this.ViewModel.IsAnyAllowedLoopNode && this.ViewModel.contextManager != null);
            }

            /// <summary>
            /// Defines the method to be called when the command is invoked.
            /// </summary>
            /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
            public override void Execute(object parameter)
            {
                AnyAllowedLoopNode node = this.ViewModel.SelectedFlowNode as AnyAllowedLoopNode;

                if (node != null)
                {
                    // The dialog offers the context types the current manager supports, with the
                    // node's present allowed types preselected.
                    var vm = new EditMultiContextViewModel(new ContextTypesDescriptor(ViewModel.supportedContextTypes, node.AllowedContextTypes), false);

                    var dlg = new EditMultiContextWindow(EditMultiContextWindow.HelpContextKey.CollationFlow);

                    dlg.DataContext = vm;

                    if (dlg.ShowDialog() == true)
                    {
                        // The node's own list is cleared and refilled in place rather than
                        // replaced.
                        node.AllowedContextTypes.Clear();
                        node.AllowedContextTypes.AddRange(vm.SelectedContextTypes);

                        // If the default type is no longer allowed, the first allowed type becomes
                        // the default. If the user allowed nothing, the old default is kept.
                        if (node.AllowedContextTypes.Contains(node.RequiredContextType) == false && node.AllowedContextTypes.Count > 0)
                        {
                            node.RequiredContextType = node.AllowedContextTypes[0];
                        }

                        node.Description = DesignerUtility.DefineDisplayListContextTypes(node.AllowedContextTypes);

                        // The display list is rebuilt before the notifications, so bound views
                        // read the new values.
                        this.ViewModel.PopulateAllowedContextList();
                        this.ViewModel.OnNonEntityPropertyChanged("AllowedContextTypes");
                        this.ViewModel.OnNonEntityPropertyChanged("EnableDefaultContextSelection");
                        this.ViewModel.OnNonEntityPropertyChanged("DefaultContextType");

                        this.ViewModel.RaiseCollationFlowChangedEvent(false);
                    }
                }
            }
        }

        #endregion
    }
}
