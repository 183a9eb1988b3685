/*
 * Holds the editable list of output reports for one output scheme and the commands that change it.
 * The constructor fills an entity collection starting with a synthetic report that stands for the
 * scheme's own delivery target, followed by clones of the scheme's editable reports. Each report
 * is paired with an OutputReportItem, keyed by report Id, which holds its per-owner settings. A
 * ListCollectionView sorted by Sequence drives selection and the nested add, remove and move
 * commands. Delivery definition PropertyChanged events feed HasChanges and OutputReportChanged,
 * list edits raise OutputReportListChanged, and callers collect results through
 * GetOutputReportList, SaveSettings and SaveAsSettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.ReportEngine;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;
using Action = System.Action;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// The code treats position 0 of both the underlying list and the sorted view as the scheme's
    /// default-target entry. The remove and move commands refuse to act on it, and
    /// GetOutputReportList skips it.
    /// </summary>
    public class OutputReportsListViewModel : BaseListViewModel<OutputReport>
    {
        /// <summary>
        /// Raised when a delivery definition property changes on the currently selected report, as
        /// long as that report is not the default-target entry.
        /// </summary>
        public delegate void OutputReportChangedHandler(OutputReport outputRpt, EventArgs args);
        public event OutputReportChangedHandler OutputReportChanged;

        /// <summary>
        /// Raised with Add or Remove and the affected report, or with Move and a null report after
        /// a reorder.
        /// </summary>
        public delegate void OutputReportListChangedHandler(OutputReport outputRpt, NotifyCollectionChangedAction action);
        public event OutputReportListChangedHandler OutputReportListChanged;

        /// <summary>
        /// Set once in the constructor from the edit mode: any mode other than 0 allows editing.
        /// </summary>
        private bool _canEdit;
        private OutputScheme _ownerOutputScheme;
        /// <summary>
        /// Entry for the scheme's default delivery target. It shares the scheme's
        /// DeliveryDefinition object, so changes to its target are changes to the scheme's target.
        /// </summary>
        private OutputReport _dummySchemeReport;
        private EntityCollection<OutputReport> _outputReportList;
        private ListCollectionView _outputReportListView;
        /// <summary>
        /// Per-report settings holders keyed by report Id. Entries are added and removed together
        /// with _outputReportList.
        /// </summary>
        private SortedDictionary<Guid, OutputReportItem> _outputReportItems;
        private OutputReport _currentlySelectedOutputReport;
        private ReportingSettingsOwnerType[] _allowedOwnerTypes;
        private ICommand _selectionChangedCommand;
        private ICommand _addReportCommand;
        private ICommand _removeReportCommand;
        private ICommand _moveReportUpCommand;
        private ICommand _moveReportDownCommand;
        /// <summary>
        /// The scheme name before the latest rename. OnOutputSchemePropertyChanged uses it to
        /// rewrite file names from the old name to the new one.
        /// </summary>
        private string _previousSchemeName;

        public bool CanEdit => _canEdit;
        internal OutputScheme OwnerOutputScheme => _ownerOutputScheme;

        /// <summary>
        /// Setting the same reference again raises no notification.
        /// </summary>
        public OutputReport CurrentlySelectedOutputReport
        {
            get { return _currentlySelectedOutputReport; }
            set
            {
                if (_currentlySelectedOutputReport != value)
                {
                    _currentlySelectedOutputReport = value;
                    OnNonEntityPropertyChanged("CurrentlySelectedOutputReport");
                }
            }
        }

        /// <summary>
        /// Each read builds a new view over the unit sets, showing only the active ones.
        /// </summary>
        public ListCollectionView UnitTypes
        {
            get
            {
                return new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().GetReportingUnitSets())
                {
                    Filter = LormeNixOwnershipHelper.IsEntityActive
                };
            }
        }

        /// <summary>
        /// Each read builds a new view over the languages, showing only the active ones, like
        /// UnitTypes.
        /// </summary>
        public ListCollectionView OutputLanguages
        {
            get
            {
                return new ListCollectionView(ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().GetReportingLanguages())
                {
                    Filter = LormeNixOwnershipHelper.IsEntityActive
                };
            }
        }

        /// <summary>
        /// Includes the default-target entry at index 0. Use GetOutputReportList for the real
        /// reports only.
        /// </summary>
        public IEnumerable<OutputReport> OutputReports => _outputReportList;

        public ListCollectionView OutputReportListView => _outputReportListView;

        /// <summary>
        /// The command object is created on first read and reused after that. The other lazily
        /// built commands below follow the same pattern.
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                if (_selectionChangedCommand == null)
                {
                    _selectionChangedCommand = new SelectionChangedCmd(this);
                }
                return _selectionChangedCommand;
            }
        }

        public ICommand ToggleInheritTargetCommand { get; private set;}
        public ICommand ConfigureDeliveryTargetCommand { get; private set; }
        public ICommand ReportSettingsCommand { get; private set; }

        public ICommand AddReportCommand
        {
            get
            {
                if (_addReportCommand == null)
                {
                    _addReportCommand = new AddReportCmd(this);
                }
                return _addReportCommand;
            }
        }

        public ICommand RemoveReportCommand
        {
            get
            {
                if (_removeReportCommand == null)
                {
                    _removeReportCommand = new RemoveReportCmd(this);
                }
                return _removeReportCommand;
            }
        }

        public ICommand MoveReportUpCommand
        {
            get
            {
                if (_moveReportUpCommand == null)
                {
                    _moveReportUpCommand = new MoveReportUpCmd(this);
                }
                return _moveReportUpCommand;
            }
        }

        public ICommand MoveReportDownCommand
        {
            get
            {
                if (_moveReportDownCommand == null)
                {
                    _moveReportDownCommand = new MoveReportDownCmd(this);
                }
                return _moveReportDownCommand;
            }
        }

        /// <summary>
        /// Edits are made on the objects returned by Clone, not on the scheme's own report objects.
        /// The scheme's Name and CollationFlow changes are tracked for the life of this view model.
        /// </summary>
        public OutputReportsListViewModel(OutputScheme outputScheme, EditMode mode)
        {
            _allowedOwnerTypes = ReportingSettingsManagerBC.GetOwnerTypesRange(ReportingSettingsOwnerType.Scheme, true, SecurityContext.Instance.IsLormeNixUser);
            _outputReportItems = new SortedDictionary<Guid, OutputReportItem>();
            _canEdit = (mode != 0);
            _ownerOutputScheme = outputScheme;
            _ownerOutputScheme.CollationFlow.PropertyChanged += OnCollationFlowPropertyChanged;
            _ownerOutputScheme.PropertyChanged += OnOutputSchemePropertyChanged;
            _previousSchemeName = _ownerOutputScheme.Name;

            _outputReportList = new EntityCollection<OutputReport>();
            // The default-target entry is built by hand with empty Guids. Its name comes from a
            // resource string and its image is the scheme's shared image.
            _dummySchemeReport = new OutputReport(Guid.Empty, Guid.Empty, Guid.Empty, 0, null, null, null, null);
            _dummySchemeReport.DeliveryDefinition = outputScheme.DeliveryDefinition;
            _dummySchemeReport.ReportDefinition = new ReportDefinition();
            _dummySchemeReport.ReportDefinition.Name = ReportingResourceHelper.GetResourceString("SchemeDeliveryTargetDefault_Name");
            _dummySchemeReport.ReportDefinition.SharedImage = outputScheme.SharedImage;
            _dummySchemeReport.DeliveryDefinition.PropertyChanged += OnDeliveryDefinitionPropertyChanged;
            bool needsUnits = false;
            bool needsLocalization = false;
            bool hasSettings = false;
            var dummyItem = new OutputReportItem(_dummySchemeReport, _allowedOwnerTypes);
            _outputReportList.Add(_dummySchemeReport);
            _outputReportItems.Add(dummyItem.Id, dummyItem);
            // Computed once before the loop. Every report that inherits its target shows the
            // scheme target's text.
            var defaultTargetDisplayText = DeliveryDefinitionBC.GetDisplayText(_dummySchemeReport.DeliveryDefinition);
            foreach (OutputReport outputReport in outputScheme.GetEditableOutputReports())
            {
                var reportItem = outputReport.Clone() as OutputReport;
                // Reports saved without a delivery definition get a generated default, so the code
                // after this point can assume one exists.
                if (reportItem.DeliveryDefinition == null)
                {
                    OutputReportManagerBC.GenerateDefaultDeliveryDefinition(reportItem);
                }
                if (reportItem.DeliveryDefinition.TargetType == TargetType.Inherit)
                {
                    reportItem.DeliveryDefinition.DisplayText = defaultTargetDisplayText;
                }
                var item = new OutputReportItem(reportItem, _allowedOwnerTypes);
                _outputReportList.Add(reportItem);
                _outputReportItems.Add(item.Id, item);
                // The flags are OR-ed across all reports. For example, one report needing units
                // and another needing localization gives the scheme target (true, true, false,
                // false).
                needsUnits |= reportItem.DeliveryDefinition.NeedsUnits;
                needsLocalization |= reportItem.DeliveryDefinition.NeedsLocalization;
                hasSettings |= item.HasSettings;
                reportItem.DeliveryDefinition.PropertyChanged += OnDeliveryDefinitionPropertyChanged;
            }
            _dummySchemeReport.DeliveryDefinition.ApplyReportRequirements(needsUnits, needsLocalization, false, false);

            // The view sorts by Sequence, so display order and the positions used by the move
            // commands follow Sequence values, not insertion order.
            _outputReportListView = new ListCollectionView(_outputReportList);
            _outputReportListView.SortDescriptions.Add(new SortDescription("Sequence", ListSortDirection.Ascending));
            InitializeEntityListView(_outputReportListView);
            // Starts with no selection, so CurrentPosition is -1 and the remove and move commands
            // stay disabled until a row is picked.
            _outputReportListView.MoveCurrentToPosition(-1);
            ToggleInheritTargetCommand = new DelegateCommand(ToggleInheritDeliveryTarget);
            ReportSettingsCommand = new DelegateCommand(EditReportSettings, CanEditReportSettings);
            ConfigureDeliveryTargetCommand = new DelegateCommand(ConfigureDeliveryTarget, CanConfigureDeliveryTarget);
        }

        /// <summary>
        /// Shared handler for every delivery definition in the list. The changed definition is
        /// matched to the selection by DeliveryDefinitionId. Whether or not it matches, the
        /// property name may still mark the view model as changed.
        /// </summary>
        private void OnDeliveryDefinitionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var deliveryDefinition = sender as DeliveryDefinition;
            if (_currentlySelectedOutputReport != null && deliveryDefinition != null && !_currentlySelectedOutputReport.IsDummy())
            {
                var ddId = _currentlySelectedOutputReport.DeliveryDefinitionId;
                if (ddId.HasValue && ddId.Value == deliveryDefinition.Id)
                {
                    OnOutputReportChanged(_currentlySelectedOutputReport, EventArgs.Empty);
                }
            }
            SetHasChangesForDeliveryDefinitionProperty(e.PropertyName);
        }

        protected virtual void OnOutputReportChanged(OutputReport reportChanged, EventArgs args)
        {
            if (OutputReportChanged != null)
            {
                OutputReportChanged(reportChanged, args);
            }
        }

        public void ReplaceDefaultTargetImage(SharedImage newImage)
        {
            _dummySchemeReport.ReportDefinition.SharedImage = newImage;
        }

        /// <summary>
        /// The new report is given the highest Sequence currently in the list. For example, with
        /// sequences 0, 1 and 2, seq is 2. When only the default-target entry exists, seq stays at
        /// 0 unless that entry's Sequence is higher.
        /// </summary>
        public void AddOutputReport(ReportDefinition reportDefinition)
        {
            ReportDefinitionManagerBC.RealiseTemplatesForEntity(null, reportDefinition, false);
            int seq = 0;
            foreach (OutputReport outputReport in _outputReportList)
            {
                if (outputReport.Sequence > seq)
                    seq = (int)outputReport.Sequence;
            }
            var newReport = OutputReportManagerBC.CreateNewReportForScheme(OwnerOutputScheme, seq, reportDefinition);
            var reportItem = new OutputReportItem(newReport, _allowedOwnerTypes);

            // A report that needs units or a language starts with the inherit entries, so it
            // follows the scheme's choice until changed.
            if (newReport.DeliveryDefinition.NeedsUnits)
            {
                newReport.DeliveryDefinition.Unit = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().Get(ReportingUnitSetBC.InheritId);
            }
            if (newReport.DeliveryDefinition.NeedsLocalization)
            {
                newReport.DeliveryDefinition.Language = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().Get(ReportingLanguageBC.InheritId);
            }

            // need to ensure that we apply the target description for the default target type
            if (newReport.DeliveryDefinition.TargetType == TargetType.Inherit)
            {
                newReport.DeliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(_dummySchemeReport.DeliveryDefinition);
            }

            _outputReportList.Add(newReport);
            _outputReportItems.Add(reportItem.Id, reportItem);
            // The scheme target's needs are recomputed to include the new report before it is
            // selected.
            UpdateSchemeReportRequirements();            
            EntityListView.MoveCurrentTo(newReport);
            // The subscription is made after the setup above, so those initial assignments do not
            // mark the list as changed.
            newReport.DeliveryDefinition.PropertyChanged += OnDeliveryDefinitionPropertyChanged;
            OnOutputReportListChanged(newReport, NotifyCollectionChangedAction.Add);
            // Queued on the current thread's dispatcher at Input priority, so the notification for
            // ReportSettingsCommand runs after the work already queued there, including the
            // selection change.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => { OnNonEntityPropertyChanged("ReportSettingsCommand"); }), DispatcherPriority.Input);
        }

        /// <summary>
        /// Recomputes the scheme target's needs by OR-ing the needs of every non-dummy report. When
        /// no report needs units or a language any more, the scheme target's unit or language is
        /// reset to the default entry. When one still does, the current choice is kept.
        /// </summary>
        private void UpdateSchemeReportRequirements()
        {
            var needsUnits = false;
            var needsLocalization = false;

            foreach (OutputReport outputReport in _outputReportList)
            {
                if (!outputReport.IsDummy())
                {
                    needsUnits |= outputReport.DeliveryDefinition.NeedsUnits;
                    needsLocalization |= outputReport.DeliveryDefinition.NeedsLocalization;
                }
            }

            if (!needsUnits)
            {
                _dummySchemeReport.DeliveryDefinition.Unit = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().Get(ReportingUnitSetBC.DefaultId);
            }

            if (!needsLocalization)
            {
                _dummySchemeReport.DeliveryDefinition.Language = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().Get(ReportingLanguageBC.DefaultId);
            }

            _dummySchemeReport.DeliveryDefinition.NeedsUnits = needsUnits;
            _dummySchemeReport.DeliveryDefinition.NeedsLocalization = needsLocalization;
        }

        /// <summary>
        /// Removes the report at the view's current position. If Remove returns false, nothing else
        /// changes and no event is raised.
        /// </summary>
        protected void RemoveOutputReport()
        {
            var outputReport = this.EntityListView.CurrentItem as OutputReport;
            if (_outputReportList.Remove(outputReport))
            {
                _outputReportItems.Remove(outputReport.Id);
                outputReport.DeliveryDefinition.PropertyChanged -= OnDeliveryDefinitionPropertyChanged;

                // Update the sequence numbers for the remaining output reports
                foreach (OutputReport report in _outputReportList)
                {
                    if (report.Sequence > outputReport.Sequence)
                    {
                        report.Sequence = report.Sequence - 1;
                    }
                }

                UpdateSchemeReportRequirements();
                OnOutputReportListChanged(outputReport, NotifyCollectionChangedAction.Remove);
            }
        }

        /// <summary>
        /// Swaps Sequence with the row above. MoveReportUpCmd allows this only from position 2 on,
        /// so the default-target row at 0 never moves.
        /// </summary>
        protected void MoveReportUp()
        {
            int indexOfCurrentRow = EntityListView.CurrentPosition;
            SwapReportsInList(indexOfCurrentRow - 1, indexOfCurrentRow);
            OnOutputReportListChanged(null, NotifyCollectionChangedAction.Move);
        }

        /// <summary>
        /// Swaps Sequence with the row below. MoveReportDownCmd keeps the position between 1 and
        /// Count - 2.
        /// </summary>
        protected void MoveReportDown()
        {
            int indexOfCurrentRow = EntityListView.CurrentPosition;
            SwapReportsInList(indexOfCurrentRow + 1, indexOfCurrentRow);
            OnOutputReportListChanged(null, NotifyCollectionChangedAction.Move);
        }

        /// <summary>
        /// Returns entries 1 to Count - 1 of the underlying list in insertion order, not view
        /// order. The Sequence of each report carries the display order. With only the
        /// default-target entry present, the result is an empty array.
        /// </summary>
        internal OutputReport[] GetOutputReportList()
        {
            // NOTE: the first record is the team default output report definition
            var reports = new OutputReport[_outputReportList.Count - 1];
            for (int i = 0; i < reports.Length; i++)
            {
                reports[i] = _outputReportList[i + 1];
            }
            return reports;
        }

        /// <summary>
        /// Indexes the underlying insertion-ordered list, including index 0 for the default-target
        /// entry, rather than searching Sequence values. An index at or past Count returns null.
        /// </summary>
        internal OutputReport FindOutputReportBySequence(int sequence)
        {
            if (_outputReportList.Count > 0 && _outputReportList.Count > sequence)
            {
                return _outputReportList[sequence];
            }

            return null;
        }

        /// <summary>
        /// Only items that produce a non-empty settings array get an entry, keyed by report Id.
        /// Items without settings are left out rather than mapped to an empty array.
        /// </summary>
        public IDictionary<Guid, ReportingSettings[]> SaveAsSettings()
        {
            var dictionary = new SortedDictionary<Guid, ReportingSettings[]>();

            foreach (var reportItem in _outputReportItems.Values)
            {
                var reportSettings = reportItem.SaveAsSettings();
                if (reportSettings != null && reportSettings.Length > 0)
                {
                    dictionary[reportItem.Id] = reportSettings;
                }
            }

            return dictionary;
        }

        /// <summary>
        /// Items whose settings were never changed through EditSettings add nothing. The result is
        /// one flat array across all reports.
        /// </summary>
        public ChangedEntity[] SaveSettings()
        {
            var changesList = new List<ChangedEntity>();

            foreach (var reportItem in _outputReportItems.Values)
            {
                changesList.AddRange(reportItem.SaveSettings());
            }

            return changesList.ToArray();
        }

        public void UpdateButtonStates()
        {
            // An empty property name makes WPF bindings re-read every property, including the
            // commands whose CanExecute depends on the selection.
            this.OnNonEntityPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Both indexes are view positions. After the Sequence swap, Refresh re-sorts the view, so
        /// the report that was at index2 now sits at index1 and is reselected there. For example,
        /// moving up from 3 swaps rows 2 and 3 and leaves the moved report selected at 2.
        /// </summary>
        private void SwapReportsInList(int index1, int index2)
        {
            var report1 = EntityListView.GetItemAt(index1) as OutputReport;
            var report2 = EntityListView.GetItemAt(index2) as OutputReport;
            var seqNo = report1.Sequence;
            report1.Sequence = report2.Sequence;
            report2.Sequence = seqNo;
            EntityListView.Refresh();
            EntityListView.MoveCurrentToPosition(index1);
        }

        private void OnOutputReportListChanged(OutputReport outputRpt, NotifyCollectionChangedAction action)
        {
            if (OutputReportListChanged != null)
            {
                OutputReportListChanged(outputRpt, action);
            }
        }

        /// <summary>
        /// Only a change to DefaultFlow matters here. A null property name refreshes all bindings.
        /// </summary>
        private void OnCollationFlowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DefaultFlow")
            {
                OnNonEntityPropertyChanged(null);
            }
        }

        /// <summary>
        /// On a scheme rename, rewrites the file name in the scheme target and in every report
        /// whose own definition targets Azure Blob Storage or SharePoint. Reports sharing the
        /// scheme's definition are skipped, since the first call already updated it.
        /// </summary>
        private void OnOutputSchemePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var changedScheme = sender as OutputScheme;
            if (changedScheme != null && e.PropertyName == "Name")
            {
                OutputSchemeConfigurationViewModel.UpdateDeliveryDefinitionFilename(changedScheme.DeliveryDefinition, _previousSchemeName, changedScheme.Name);
                foreach (OutputReport outputReport in EntityListView)
                {
                    if (outputReport.DeliveryDefinition != changedScheme.DeliveryDefinition)
                    {
                        if (outputReport.DeliveryDefinition.TargetType == TargetType.AzureBlobStorage ||
                            outputReport.DeliveryDefinition.TargetType == TargetType.SharePoint)
                        {
                            OutputSchemeConfigurationViewModel.UpdateDeliveryDefinitionFilename(outputReport.DeliveryDefinition, _previousSchemeName, changedScheme.Name);
                        }
                    }
                }
                // Stored after the loop so the next rename starts from this name. For example,
                // renaming A to B and then B to C passes "A" then "B" as the old name.
                _previousSchemeName = changedScheme.Name;
            }
        }

        /// <summary>
        /// The handler is moved from the old definition to the new one, so the replaced object no
        /// longer raises events here. For the default-target entry, the scheme is given the same
        /// new object, so both keep sharing one definition.
        /// </summary>
        private void UpdateDeliveryDefinition(OutputReport outputReport, DeliveryDefinition deliveryDefinitionClone)
        {
            HasChanges = true;
            outputReport.DeliveryDefinition.PropertyChanged -= OnDeliveryDefinitionPropertyChanged;
            outputReport.DeliveryDefinition = deliveryDefinitionClone;
            outputReport.DeliveryDefinition.PropertyChanged += OnDeliveryDefinitionPropertyChanged;
            if (outputReport.IsDummy())
            {
                OwnerOutputScheme.DeliveryDefinition = deliveryDefinitionClone;
            }
        }

        /// <summary>
        /// Only Comment, Language, Unit and TargetType count as edits. Changes such as DisplayText,
        /// which this class sets itself, leave HasChanges alone. A TargetType change also refreshes
        /// ConfigureDeliveryTargetCommand, because its CanExecute depends on TargetType.
        /// </summary>
        private void SetHasChangesForDeliveryDefinitionProperty(string propertyName)
        {
            if (string.CompareOrdinal(propertyName, "Comment") == 0 ||
               string.CompareOrdinal(propertyName, "Language") == 0 ||
               string.CompareOrdinal(propertyName, "Unit") == 0)
            {
                HasChanges = true;
            }
            else if (string.CompareOrdinal(propertyName, "TargetType") == 0)
            {
                HasChanges = true;
                OnNonEntityPropertyChanged("ConfigureDeliveryTargetCommand");
            }
        }

        /// <summary>
        /// A report with no definition or a blank template is treated as the default. It then falls
        /// back to the report at view position 1, the first one after the default-target row, and
        /// returns false when there is none.
        /// </summary>
        private bool TryGetDefaultOrPrimaryReportDefinition(OutputReport defaultReport, out ReportDefinition reportDefinition)
        {
            if ((defaultReport.ReportDefinition == null) || String.IsNullOrWhiteSpace(defaultReport.ReportDefinition.Template))
            {
                // Default report has no template. Get the first non-default report, if there is one
                if (_outputReportListView.Count > 1)
                {
                    reportDefinition = ((OutputReport)_outputReportListView.GetItemAt(1)).ReportDefinition;
                    return true;
                }
                reportDefinition = null;
                return false;
            }
            else
            {
                reportDefinition = defaultReport.ReportDefinition;
                return reportDefinition != null;
            }
        }

        /// <summary>
        /// Switching to Inherit remembers the current target type in the report's item, and
        /// switching back restores it. For example, File becomes Inherit and then File again. A
        /// report that started as Inherit goes back to File, the item's initial value.
        /// </summary>
        private void ToggleInheritDeliveryTarget(object parameter)
        {
            var outputReport = parameter as OutputReport;
            OutputReportItem outputReportItem;
            if (outputReport != null && _outputReportItems.TryGetValue(outputReport.Id, out outputReportItem))
            {
                var deliveryDefinition = outputReport.DeliveryDefinition;
                // An inheriting report shows the scheme target's text instead of its own.
                if (deliveryDefinition.TargetType != TargetType.Inherit)
                {
                    outputReportItem.LastSelectedTargetType = deliveryDefinition.TargetType;
                    deliveryDefinition.TargetType = TargetType.Inherit;
                    // use the scheme delivery definition display text as the reference text
                    deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(_dummySchemeReport.DeliveryDefinition);
                }
                else
                {
                    deliveryDefinition.TargetType = outputReportItem.LastSelectedTargetType;
                    deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition);
                }
            }
        }

        /// <summary>
        /// Only a report with its own, non-inherited target can be configured. A null parameter or
        /// a missing definition gives false.
        /// </summary>
        private bool CanConfigureDeliveryTarget(object parameter)
        {
            var outputReport = parameter as OutputReport;
            if (outputReport != null)
            {
                var deliveryDefinition = outputReport.DeliveryDefinition;
                if (deliveryDefinition != null && deliveryDefinition.TargetType != TargetType.Inherit)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dialog edits a clone, so cancelling leaves the report's definition untouched. The
        /// clone replaces it only when ConfigureDeliveryDefinition returns true.
        /// </summary>
        private void ConfigureDeliveryTarget(object parameter)
        {
            var outputReport = parameter as OutputReport;
            if (outputReport != null)
            {
                var deliveryDefinitionClone = outputReport.DeliveryDefinition.Clone() as DeliveryDefinition;
                if (deliveryDefinitionClone != null)
                {
                    ReportDefinition defaultReportDefinition = null;
                    // If the selected output report is the default one, get it's reporting definition
                    // If it has no reporting definition, get the first one of the others, if there are any
                    bool isDefaultReport = false;
                    // A report with no definition or an empty template is handled as the default
                    // target, so it takes its reference definition from the other reports below.
                    if ((outputReport.ReportDefinition == null) || String.IsNullOrEmpty(outputReport.ReportDefinition.Template))
                    {
                        isDefaultReport = true;
                    }
                    else
                    {
                        defaultReportDefinition = outputReport.ReportDefinition;
                    }

                    // The capacity leaves out the first view row.
                    var outputReports = new List<ReportDefinition>(OutputReportListView.Count - 1);
                    var isDefault = true;
                    foreach (OutputReport item in OutputReportListView)
                    {
                        if (isDefault)
                        {
                            // default output report has blank doc type and is first in list, Can/should be ignored
                            isDefault = false;
                        }
                        else
                        {
                            if (item.ReportDefinition != null)
                            {
                                // When configuring the default target, the first non-null
                                // definition found after the first row becomes the reference
                                // definition.
                                if (outputReports.Count == 0 && isDefaultReport)
                                {
                                    defaultReportDefinition = item.ReportDefinition;
                                }
                                outputReports.Add(item.ReportDefinition);
                            }
                        }
                    }

                    // The default target and individual reports open the dialog in different
                    // configuration types, and the last argument is true only for individual
                    // reports.
                    var configType = isDefaultReport ? ConfigureDeliveryDefinitionViewModel.ConfigurationType.ReportDeliveryTarget :
                        ConfigureDeliveryDefinitionViewModel.ConfigurationType.ReportDeliveryDefinition;

                    if (ConfigureDeliveryHelper.ConfigureDeliveryDefinition(deliveryDefinitionClone, configType,
                                                                            defaultReportDefinition, outputReports,
                                                                            true, !isDefaultReport))
                    {
                        UpdateDeliveryDefinition(outputReport, deliveryDefinitionClone);
                    }
                    // Display text is recomputed after the dialog whether or not it was confirmed.
                    var displayText = DeliveryDefinitionBC.GetDisplayText(outputReport.DeliveryDefinition);
                    outputReport.DeliveryDefinition.DisplayText = displayText;
                    // Changing the scheme target also refreshes the text shown by every report
                    // that inherits it.
                    if (outputReport == _dummySchemeReport)
                    {
                        // also update target path for other schemes that reference this target type
                        foreach (var report in this.OutputReports)
                        {
                            if (report.DeliveryDefinition.TargetType == TargetType.Inherit)
                            {
                                report.DeliveryDefinition.DisplayText = displayText;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled only for a report whose definition needs CRI customization or settings. This
        /// matches the check repeated inside EditReportSettings.
        /// </summary>
        private bool CanEditReportSettings(object parameter)
        {
            var selectedOutputReport = parameter as OutputReport;
            return selectedOutputReport != null &&
                (selectedOutputReport.DeliveryDefinition.NeedsCriCustomization || selectedOutputReport.DeliveryDefinition.NeedsSettings);
        }

        private void EditReportSettings(object parameter)
        {
            var selectedOutputReport = parameter as OutputReport;

            #region Pre-conditions
            if (selectedOutputReport == null)
            {
                return;
            }
            if (!(selectedOutputReport.DeliveryDefinition.NeedsSettings || selectedOutputReport.DeliveryDefinition.NeedsCriCustomization))
            {
                return;
            }
            #endregion

            // A report with no item in _outputReportItems is ignored. HasChanges is set only when
            // the settings dialog was confirmed.
            OutputReportItem outputReportItem;
            if (_outputReportItems.TryGetValue(selectedOutputReport.Id, out outputReportItem) && outputReportItem.EditSettings())
                HasChanges = true;

        }

        //--------------------------------------------------------------------------------
        internal class SelectionChangedCmd : BaseCommand<OutputReportsListViewModel>
        {
            /// <summary>
            /// Execute does nothing. Only the base command's CanExecute applies.
            /// </summary>
            public override void Execute(object parameter) { }

            public SelectionChangedCmd(OutputReportsListViewModel viewModel)
                : base(viewModel)
            { }
        }

        //--------------------------------------------------------------------------------
        internal class AddReportCmd : BaseCommand<OutputReportsListViewModel>
        {
            public override bool CanExecute(object parameter)
            {
                // The command parameter must be the ReportDefinition to add.
                return this.ViewModel.CanEdit && (parameter is ReportDefinition);
            }

            public override void Execute(object parameter)
            {
                var reportDefinition = parameter as ReportDefinition;
                if (reportDefinition != null)
                {
                    this.ViewModel.AddOutputReport(reportDefinition);
                }
            }

            public AddReportCmd(OutputReportsListViewModel viewModel)
                : base(viewModel)
            { }
        }

        //--------------------------------------------------------------------------------
        internal class RemoveReportCmd : BaseCommand<OutputReportsListViewModel>
        {
            public override bool CanExecute(object parameter)
            {
                // Position 0 is the default-target row and -1 means no selection, so both are
                // excluded.
                return this.ViewModel.CanEdit && this.ViewModel.EntityListView.CurrentPosition > 0;
            }

            public override void Execute(object parameter)
            {
                this.ViewModel.RemoveOutputReport();
            }

            public RemoveReportCmd(OutputReportsListViewModel viewModel)
                : base(viewModel)
            { }
        }

        //--------------------------------------------------------------------------------
        internal class MoveReportUpCmd : BaseCommand<OutputReportsListViewModel>
        {
            public override bool CanExecute(object parameter)
            {
                // Requires position 2 or more, so a report at position 1 cannot swap with the
                // default-target row.
                return this.ViewModel.CanEdit && this.ViewModel.EntityListView.CurrentPosition > 1;
            }

            public override void Execute(object parameter)
            {
                this.ViewModel.MoveReportUp();
            }

            public MoveReportUpCmd(OutputReportsListViewModel viewModel)
                : base(viewModel)
            { }
        }

        //--------------------------------------------------------------------------------
        internal class MoveReportDownCmd : BaseCommand<OutputReportsListViewModel>
        {
            public override bool CanExecute(object parameter)
            {
                // Requires a real report above the last row. For example, with Count 4, only
                // positions 1 and 2 can move down.
                return this.ViewModel.CanEdit && this.ViewModel.EntityListView.CurrentPosition > 0 &&
                    (this.ViewModel.EntityListView.CurrentPosition < (this.ViewModel.EntityListView.Count - 1));
            }

            public override void Execute(object parameter)
            {
                this.ViewModel.MoveReportDown();
            }

            public MoveReportDownCmd(OutputReportsListViewModel viewModel)
                : base(viewModel)
            { }
        }

        /// <summary>
        /// Wraps one report. It works out the report's settings requirements on construction, keeps
        /// a copy of its settings per owner type that is loaded on first use, and remembers the
        /// target type to restore when inheritance is toggled off.
        /// </summary>
        private class OutputReportItem
        {
            public Guid Id => _outputReport.Id;
            public OutputReport Report => _outputReport;
            public bool HasSettings => _outputReport.DeliveryDefinition.NeedsCriCustomization || _outputReport.DeliveryDefinition.NeedsSettings;
            private OutputReport _outputReport;
            private ReportDefn _reportDef;
            private bool _settingsModified;
            private ReportingSettingsOwnerType[] _allowedOwnerTypes;

            private TargetType _lastSelectedTargetType;
            public TargetType LastSelectedTargetType
            {
                get { return _lastSelectedTargetType; }
                set { _lastSelectedTargetType = value; }
            }

            private SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> _settings;

            public OutputReportItem(OutputReport outputReport, ReportingSettingsOwnerType[] allowedOwnerTypes)
            {
                _outputReport = outputReport;
                _settingsModified = false;
                _allowedOwnerTypes = allowedOwnerTypes;
                _settings = new SortedDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>();
                _lastSelectedTargetType = outputReport.DeliveryDefinition.TargetType;
                if (_lastSelectedTargetType == TargetType.Inherit)
                {
                    // An inheriting report has no target of its own to restore, so File is the
                    // type a later toggle returns to.
                    _lastSelectedTargetType = TargetType.File;
                }
                _reportDef = null;
                var reportDefinition = outputReport.ReportDefinition;
                // There are three cases for the report's requirements. A dummy report or one
                // without a definition gets none. A definition whose four flags are already known
                // is used directly. Anything else is loaded through the report engine to read its
                // needs.
                if (reportDefinition == null || outputReport.IsDummy())
                {
                    // No report definition or dummy, no settings
                    outputReport.DeliveryDefinition.ApplyReportRequirements(false, false, false, false);
                }
                else if (reportDefinition.HasSettings != null && reportDefinition.HasCriSettings != null &&
                         reportDefinition.UsesUnits != null && reportDefinition.UsesLocalization != null)
                {
                    // Has already loaded the report definition and has parameter info
                    outputReport.DeliveryDefinition.ApplyReportRequirements(reportDefinition.UsesUnits.Value,
                                                                            reportDefinition.UsesLocalization.Value,
                                                                            reportDefinition.HasCriSettings.Value,
                                                                            reportDefinition.HasSettings.Value);
                }
                else
                {
                    // Hasn't loaded it yet (or is not loadable for some reason)
                    _reportDef = ReportEngineHelper.LoadReportDefinition(reportDefinition);
                    bool needsUnits;
                    bool needsLocalization;
                    bool hasCriParams;
                    bool hasParams;
                    ReportEngineHelper.LoadReportDefinitionNeeds(_reportDef, out needsUnits, out needsLocalization, out hasCriParams, out hasParams);
                    _outputReport.DeliveryDefinition.ApplyReportRequirements(needsUnits, needsLocalization, hasCriParams, hasParams);
                }
            }

            /// <summary>
            /// Opens the settings dialog and returns true only when it is confirmed. The wait
            /// cursor is reset before the dialog opens and on the path where nothing could be
            /// loaded.
            /// </summary>
            public bool EditSettings()
            {
                bool editSettings = false;

                WindowHelper.GetActiveWindow().Cursor = System.Windows.Input.Cursors.Wait;

                if (LoadSettings())
                {
                    var viewModel = new ReportDefinitionSettingsViewModel(_settings, this._reportDef,
                                                                          ReportDefinitionSettingsViewModel.DisplayMode.HidePrerequisiteCommand, true);
                    // Ensure the selector drop down is set to the most precise editable one (so, not Inherit if it can be edited)
                    var orderOfPreference = new[] {ReportingSettingsOwnerType.User, ReportingSettingsOwnerType.Facility,
                                                   ReportingSettingsOwnerType.OperatingCompany, ReportingSettingsOwnerType.Scheme};
                    var ownerTypeToSelect = ReportingSettingsOwnerType.Scheme;
                    // The first editable owner type in this order wins. For example, if User is
                    // not editable but Facility is, Facility is selected. If none is editable,
                    // Scheme stays selected.
                    foreach (var ownerType in orderOfPreference)
                    {
                        ReportDefinitionSettings settings;
                        if (_settings.TryGetValue(ownerType, out settings) && settings.CanEdit)
                        {
                            ownerTypeToSelect = ownerType;
                            break;
                        }
                    }
                    viewModel.SelectedOwnerType = ownerTypeToSelect;

                    var window = new ReportDefinitionSettingsWindow(ReportDefinitionSettingsWindow.HelpContextKey.SchemeReport);
                    window.DataContext = viewModel;
                    WindowHelper.GetActiveWindow().Cursor = System.Windows.Input.Cursors.Arrow;
                    if (window.ShowDialog() == true)
                    {
                        _settingsModified = true;
                        // A confirmed dialog replaces all cached settings with the dialog's, and
                        // SaveSettings will then report changes.
                        _settings.Clear();
                        foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> pair in viewModel.SettingsByOwner)
                        {
                            _settings[pair.Key] = pair.Value;
                        }
                        editSettings = true;
                    }
                }
                else
                {
                    WindowHelper.GetActiveWindow().Cursor = System.Windows.Input.Cursors.Arrow;
                }
                return editSettings;
            }

            /// <summary>
            /// Unless EditSettings was confirmed, there is nothing to save and an empty array is
            /// returned.
            /// </summary>
            public ChangedEntity[] SaveSettings()
            {
                if (!_settingsModified)
                {
                    return new ChangedEntity[0];
                }

                var currentlyLoggedInUserId = LoggedInUserHelper.UserId;
                return ReportDefinitionSettingsHelper.CalculateChanges(Id, currentlyLoggedInUserId,
                                                                       SettingsTargetType.OutputReport,
                                                                       _settings);
            }

            /// <summary>
            /// Builds new settings records from the cached settings. Each record gets a fresh Guid
            /// and an owner Id derived from its owner type and the current user. The array is sized
            /// to the non-empty entries, so settings with Scheme non-empty and User empty give an
            /// array of one. With none, the result is null.
            /// </summary>
            internal ReportingSettings[] SaveAsSettings()
            {
                if (HasSettings && LoadSettings())
                {
                    var currentlyLoggedInUserId = LoggedInUserHelper.UserId;
                    var numNonEmptySettings = 0;
                    foreach (var reportSettings in _settings.Values)
                    {
                        if (!reportSettings.IsEmpty)
                        {
                            ++numNonEmptySettings;
                        }
                    }
                    if (numNonEmptySettings > 0)
                    {
                        var newSettingsArray = new ReportingSettings[numNonEmptySettings];
                        var i = 0;
                        foreach (var pair in _settings)
                        {
                            if (!pair.Value.IsEmpty)
                            {
                                var newSetting = new ReportingSettings(Guid.NewGuid(), true, pair.Key,
                                                                       LoggedInUserHelper.OwnerIdFromType(pair.Key, currentlyLoggedInUserId),
                                                                       SettingsTargetType.OutputReport, Id, null);
                                pair.Value.Save(newSetting);
                                newSettingsArray[i++] = newSetting;
                            }
                        }
                        return newSettingsArray;
                    }
                }
                return null;
            }

            /// <summary>
            /// Loads the settings once, when the report has settings and nothing is cached yet, and
            /// then returns true even if none were found. After that it returns whether anything is
            /// cached. An empty cache triggers a new load on the next call.
            /// </summary>
            private bool LoadSettings()
            {
                if (HasSettings && _settings.Count == 0)
                {
                    if (this._reportDef == null)
                    {
                        this._reportDef = ReportEngineHelper.LoadReportDefinition(_outputReport.ReportDefinition);
                    }

                    // load the existing Settings
                    foreach (var pair in ReportDefinitionSettingsHelper.GetSettings(LoggedInUserHelper.UserId, _outputReport, this._reportDef, _allowedOwnerTypes))
                    {
                        _settings[pair.Key] = pair.Value;
                    }
                    return true;
                }
                return _settings.Count > 0;
            }

            public override string ToString()
            {
                return _outputReport.ToString();
            }
        }
    }
}
