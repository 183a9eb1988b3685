/*
 * Presents a scheme's delivery targets as an editable list. The first entry is a placeholder
 * report that stands for the scheme itself, and the scheme's editable reports follow it. A second
 * list holds clones in the same order. The edit commands revalidate by copying each live
 * overridden definition into its clone, validating the clone and writing the validity and error
 * text back to the live entry. Display texts are recomputed from the runtime printer settings, and
 * entries set to inherit copy the placeholder's text, so the placeholder is always refreshed
 * first. Listeners for delivery changes are attached to the reports only while at least one
 * handler is registered.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// The entity view handed to the list base is the Sequence-sorted view built in the
    /// constructor, and validation results are collected in Errors.
    /// </summary>
    public class OverriddenReportsListViewModel : BaseListViewModel<OutputReport>
    {
        /// <summary>
        /// The scheme whose reports are listed; changes made through the placeholder entry are also
        /// applied to this scheme.
        /// </summary>
        internal OutputScheme OwnerOutputScheme
        {
            get { return _ownerOutputScheme; }
        }

        /// <summary>
        /// Notification is raised only when a different reference is assigned.
        /// </summary>
        public OutputReport CurrentlySelectedOutputReport
        {
            get { return _currentlySelectedOutputReport; }
            set
            {
                if (_currentlySelectedOutputReport != value)
                {
                    _currentlySelectedOutputReport = value;
                    OnPropertyChanged("CurrentlySelectedOutputReport");
                }
            }
        }

        public ICommand UnitsSelectionChangedCommand { get; private set; }
        public ICommand LanguageSelectionChangedCommand { get; private set; }
        public ICommand ToggleInheritTargetCommand { get; private set; }
        public ICommand ConfigureDeliveryTargetCommand { get; private set; }
        public ICommand ResetDeliveryCommand { get; private set; }

        /// <summary>
        /// Built anew on each read from the reporting unit sets and filtered to active entities, so
        /// each binding gets its own view instance with its own filter and current item.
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
        /// Built anew on each read like UnitTypes, from the reporting languages and filtered to
        /// active entities.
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
        /// Wraps the live list in a new read-only collection on each read; it includes the
        /// placeholder and keeps insertion order, not the Sequence sort of the list view.
        /// </summary>
        public IReadOnlyList<OutputReport> Reports
        {
            get { return new ReadOnlyObservableCollection<OutputReport>(_outputReportList); }
        }

        public OverriddenReportsListViewModel(OutputScheme outputScheme, Dictionary<Guid, PrintSettings> runtimePrinterSettings)
        {
            _ownerOutputScheme = outputScheme;
            _runtimePrinterSettings = runtimePrinterSettings;

            // Both lists are filled in lockstep, so index i in one always pairs with index i in
            // the other; VerifyDeliveryData walks them by index and depends on this.
            _outputReportList = new EntityCollection<OutputReport>();
            _validationOutputReportList = new EntityCollection<OutputReport>();

            // Placeholder report with empty ids that represents the scheme's own delivery target
            // in the list.
            _dummySchemeReport = new OutputReport(Guid.Empty, Guid.Empty, Guid.Empty, 0, null, SqlBinary.Null, null, null);
            // The base definition is a clone of the scheme's, while the override is taken over
            // from the scheme's override.
            _dummySchemeReport.DeliveryDefinition = outputScheme.DeliveryDefinition.Clone() as DeliveryDefinition;
            _dummySchemeReport.ReplaceOverriddenDeliveryDefinition(outputScheme.OverriddenDeliveryDefinition);
            // Runs only after _dummySchemeReport is assigned, because an inheriting definition
            // reads its text from that field.
            UpdateDeliveryDefinitionDisplayText(_dummySchemeReport);

            // A bare report definition gives the placeholder a display name from resources and the
            // scheme's image.
            _dummySchemeReport.ReportDefinition = new ReportDefinition();
            _dummySchemeReport.ReportDefinition.Name = ReportingResourceHelper.GetResourceString("SchemeDeliveryTargetDefault_Name");
            _dummySchemeReport.ReportDefinition.SharedImage = outputScheme.SharedImage;

            _outputReportList.Add(_dummySchemeReport);
            _validationOutputReportList.Add(_dummySchemeReport.Clone() as OutputReport);

            foreach (OutputReport outputReport in outputScheme.GetEditableOutputReports())
            {
                // Reports without an override get a generated default first, because display text
                // and validation dereference the override without a null check.
                if (outputReport.OverriddenDeliveryDefinition == null)
                {
                    OutputReportManagerBC.GenerateDefaultDeliveryDefinition(outputReport);
                }

                UpdateDeliveryDefinitionDisplayText(outputReport);

                _outputReportList.Add(outputReport);
                _validationOutputReportList.Add(outputReport.Clone() as OutputReport);
            }

            // The view sorts by Sequence for display only; the underlying list keeps insertion
            // order, with the placeholder at index 0.
            _outputReportListView = new ListCollectionView(_outputReportList);
            _outputReportListView.SortDescriptions.Add(new SortDescription("Sequence", ListSortDirection.Ascending));
            InitializeEntityListView(_outputReportListView);

            _lastSelectedTargetTypes = new Dictionary<Guid, TargetType>();

            ToggleInheritTargetCommand = new DelegateCommand(ToggleInheritDeliveryTarget);
            // Units and language commands are enabled only for a definition that needs units or
            // localization; running them ignores the parameter and revalidates every entry.
            UnitsSelectionChangedCommand = new DelegateCommand(
                parameter => UnitsSelectionChanged(), 
                parameter => CanExecuteUnitsSelectionChanged(parameter as DeliveryDefinition));
            LanguageSelectionChangedCommand = new DelegateCommand(
                parameter => LanguageSelectionChanged(),
                parameter => CanExecuteLanguageSelectionChanged(parameter as DeliveryDefinition));
            ConfigureDeliveryTargetCommand = new DelegateCommand(ConfigureDeliveryTarget, CanExecuteConfigureDeliveryTarget);
            ResetDeliveryCommand = new DelegateCommand(ResetDelivery, CanExecuteResetDelivery);
        }

        /// <summary>
        /// The first handler to arrive subscribes to PropertyChanged on every report in the list at
        /// that moment; later handlers only join the event. A null handler is ignored.
        /// </summary>
        internal void AddDeliveryDefinitionChangedHandler(DeliveryDefinitionChangedHandler handler)
        {
            if (handler != null)
            {
                if (DeliveryDefinitionChanged == null)
                {
                    // Add handlers on each notifiable OutputReports
                    foreach (OutputReport report in _outputReportList)
                    {
                        report.PropertyChanged += OnOutputReportPropertyChanged;
                    }
                }

                DeliveryDefinitionChanged += handler;
            }
        }

        /// <summary>
        /// Mirrors the add: once the last handler is removed, the per-report subscriptions are
        /// dropped.
        /// </summary>
        internal void RemoveDeliveryDefinitionChangedHandler(DeliveryDefinitionChangedHandler handler)
        {
            if (handler != null)
            {
                DeliveryDefinitionChanged -= handler;

                if (DeliveryDefinitionChanged == null)
                {
                    // Remove handlers on each notifiable OutputReports
                    foreach (OutputReport report in _outputReportList)
                    {
                        report.PropertyChanged -= OnOutputReportPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the printer settings and refreshes display texts. The placeholder is refreshed
        /// first because inheriting reports copy its text. The loop then walks all reports of the
        /// scheme, not only the editable ones in the list.
        /// </summary>
        internal void ApplyPrintSettingsChange(Dictionary<Guid, PrintSettings> newPrinterSettings)
        {
            _runtimePrinterSettings = newPrinterSettings;

            UpdateDeliveryDefinitionDisplayText(_dummySchemeReport);

            foreach (OutputReport report in _ownerOutputScheme.OutputReports)
            {
                UpdateDeliveryDefinitionDisplayText(report);
            }
        }

        /// <summary>
        /// For the placeholder the printer is resolved under the scheme's id, and for other entries
        /// under the report's id. An inheriting definition takes the placeholder's current text
        /// instead of computing its own, so the placeholder must be up to date before it.
        /// </summary>
        private void UpdateDeliveryDefinitionDisplayText(OutputReport report)
        {
            Guid targetEntityId = report.IsDummy() == true ? OwnerOutputScheme.Id : report.Id;

            string displayText;
            if (report.OverriddenDeliveryDefinition.TargetType == TargetType.Inherit)
            {
                displayText = _dummySchemeReport.OverriddenDeliveryDefinition.DisplayText;
            }
            else
            {
                string printerName = PrinterSelectionHelper.GetRuntimePrinterName(
                    targetEntityId, report.OverriddenDeliveryDefinition, _runtimePrinterSettings);
                displayText = DeliveryDefinitionBC.GetDisplayText(report.OverriddenDeliveryDefinition, printerName);
            }

            report.OverriddenDeliveryDefinition.DisplayText = displayText;
        }

        /// <summary>
        /// Forwards only replacements of the overridden delivery definition, and only while a
        /// handler is registered.
        /// </summary>
        private void OnOutputReportPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OutputReport outputReport = sender as OutputReport;

            if ((outputReport != null) &&
                (DeliveryDefinitionChanged != null) &&
                (e.PropertyName == "OverriddenDeliveryDefinition"))
            {
                DeliveryDefinitionChanged(outputReport);
            }
        }

        /// <summary>
        /// Rebuilds Errors from scratch. Validation runs on the clones, so the only change to a
        /// live entry is its IsValid and ErrorDescription.
        /// </summary>
        private void VerifyDeliveryData()
        {
            Errors.Clear();

            for (int i = 0; i < _validationOutputReportList.Count; i++)
            {
                // The live override is copied into the clone and applied there before validation.
                _validationOutputReportList[i].ReplaceOverriddenDeliveryDefinition(_outputReportList[i].OverriddenDeliveryDefinition);
                _validationOutputReportList[i].ApplyOverriddenDeliveryDefinition();

                BrokenRule[] brokenRules = OutputReportBC.ValidateDeliveryDefinition(_validationOutputReportList[i], false);
                
                bool isValid;
                string errorDescription;

                // A null or empty result counts as valid. Messages are joined with line breaks:
                // rules with messages A and B give A, a newline, then B, with no trailing break.
                if ((brokenRules != null) && (brokenRules.Length > 0))
                {
                    Errors.AddRange(brokenRules);
                    isValid = false;

                    StringBuilder builder = new StringBuilder();
                    foreach (BrokenRule brokenRule in brokenRules)
                    {
                        if (builder.Length > 0)
                        {
                            builder.AppendLine();
                        }

                        builder.Append(brokenRule.ErrorMessage);
                    }

                    errorDescription = builder.ToString();
                }
                else
                {
                    isValid = true;
                    errorDescription = string.Empty;
                }

                _outputReportList[i].OverriddenDeliveryDefinition.IsValid = isValid;
                _outputReportList[i].OverriddenDeliveryDefinition.ErrorDescription = errorDescription;
            }
        }

        private bool CanExecuteUnitsSelectionChanged(DeliveryDefinition deliveryDefinition)
        {
            return deliveryDefinition != null && deliveryDefinition.NeedsUnits;
        }

        private void UnitsSelectionChanged()
        {
            VerifyDeliveryData();
        }

        private bool CanExecuteLanguageSelectionChanged(DeliveryDefinition deliveryDefinition)
        {
            return deliveryDefinition != null && deliveryDefinition.NeedsLocalization;
        }

        private void LanguageSelectionChanged()
        {
            VerifyDeliveryData();
        }

        /// <summary>
        /// Switching to inherit remembers the previous target type under the definition's id.
        /// Switching back restores that type, or OutputBinOnly if none was remembered. For example,
        /// a report with type T becomes Inherit with T stored, and the next toggle restores T.
        /// </summary>
        private void ToggleInheritDeliveryTarget(object parameter)
        {
            OutputReport report = parameter as OutputReport;

            if (report != null)
            {
                DeliveryDefinition deliveryDefinition = report.OverriddenDeliveryDefinition;

                TargetType newTargetType;
                if (deliveryDefinition.TargetType != TargetType.Inherit)
                {
                    _lastSelectedTargetTypes[deliveryDefinition.Id] = deliveryDefinition.TargetType;
                    newTargetType = TargetType.Inherit;
                }
                else
                {
                    if (!_lastSelectedTargetTypes.TryGetValue(deliveryDefinition.Id, out newTargetType))
                    {
                        newTargetType = TargetType.OutputBinOnly;
                    }
                }

                deliveryDefinition.TargetType = newTargetType;

                UpdateDeliveryDefinitionDisplayText(report);
                VerifyDeliveryData();

                // Handlers are told only after the display text and validation reflect the new
                // type.
                if (DeliveryDefinitionChanged != null)
                {
                    DeliveryDefinitionChanged(report);
                }
            }
        }

        /// <summary>
        /// A parameter that is not an OutputReport, including null, leaves the command enabled. A
        /// report can be configured unless it has no override or inherits.
        /// </summary>
        private bool CanExecuteConfigureDeliveryTarget(object parameter)
        {
            OutputReport report = parameter as OutputReport;

            if (report != null)
            {
                DeliveryDefinition deliveryDefinition = report.OverriddenDeliveryDefinition;

                return (deliveryDefinition != null) && (deliveryDefinition.TargetType != TargetType.Inherit);
            }
            
            return true;
        }

        private void ConfigureDeliveryTarget(object parameter)
        {
            OutputReport report = parameter as OutputReport;

            if (report != null)
            {
                // Edits a clone, so the live override is replaced only when
                // ConfigureDeliveryDefinition returns true.
                DeliveryDefinition deliveryDefinition = report.OverriddenDeliveryDefinition.Clone() as DeliveryDefinition;

                if (deliveryDefinition != null)
                {
                    ReportDefinition reportDefinition = OutputSchemeBC.GetFirstReportDefinition(OwnerOutputScheme, report);

                    IList<ReportDefinition> availableReportDefinitions = ConfigureDeliveryHelper.GetReportDefinitions(_outputReportList);

                    ConfigureDeliveryDefinitionViewModel.ConfigurationType configType;
                    if (report.IsDummy() == true)
                    {
                        configType = ConfigureDeliveryDefinitionViewModel.ConfigurationType.SchemeDeliveryTarget;
                    }
                    else
                    {
                        configType = ConfigureDeliveryDefinitionViewModel.ConfigurationType.ReportDeliveryTarget;
                    }

                    // The final argument is false for the placeholder and true for a report
                    // target.
                    if (ConfigureDeliveryHelper.ConfigureDeliveryDefinition(
                            deliveryDefinition, 
                            configType, 
                            reportDefinition, 
                            availableReportDefinitions,
                            false,
                            configType != ConfigureDeliveryDefinitionViewModel.ConfigurationType.SchemeDeliveryTarget))
                    {
                        // An accepted placeholder edit is also installed on the scheme.
                        if (report.IsDummy() == true)
                        {
                            OwnerOutputScheme.ReplaceOverriddenDeliveryDefinition(deliveryDefinition);
                        }

                        report.ReplaceOverriddenDeliveryDefinition(deliveryDefinition);
                        VerifyDeliveryData();
                    }

                    // Display text is refreshed whether or not the edit was accepted.
                    UpdateDeliveryDefinitionDisplayText(report);

                    // A changed placeholder text must also reach the scheme's inheriting reports,
                    // which copy it.
                    if (report.IsDummy() == true)
                    {
                        foreach (OutputReport schemeReport in _ownerOutputScheme.OutputReports)
                        {
                            // Reports with active scheme default picker need to update display text as well.
                            if (schemeReport.OverriddenDeliveryDefinition.TargetType == TargetType.Inherit)
                            {
                                UpdateDeliveryDefinitionDisplayText(schemeReport);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enabled only when the override's target differs from its base: the scheme's definition
        /// for the placeholder, otherwise the report's own. Null or non-report parameters disable
        /// it.
        /// </summary>
        private bool CanExecuteResetDelivery(object parameter)
        {
            OutputReport report = parameter as OutputReport;

            if (report != null)
            {
                bool doTargetsMatch;
                if (report.IsDummy() == true)
                {
                    doTargetsMatch = DeliveryDefinitionBC.DoTargetsMatch(report.OverriddenDeliveryDefinition, OwnerOutputScheme.DeliveryDefinition, false);
                }
                else
                {
                    doTargetsMatch = DeliveryDefinitionBC.DoTargetsMatch(report.OverriddenDeliveryDefinition, report.DeliveryDefinition, false);
                }

                return !doTargetsMatch;
            }

            return false;
        }

        private void ResetDelivery(object parameter)
        {
            OutputReport report = parameter as OutputReport;

            if (report != null)
            {
                // For the placeholder, the scheme's override is reset and its text is computed
                // under the scheme's id before the placeholder itself is reset.
                if (report.IsDummy() == true)
                {
                    OwnerOutputScheme.InitializeOverridenDeliveryDefinition();

                    DeliveryDefinition deliveryDefinition = OwnerOutputScheme.OverriddenDeliveryDefinition;
                    string printerName = PrinterSelectionHelper.GetRuntimePrinterName(OwnerOutputScheme.Id, deliveryDefinition, _runtimePrinterSettings);
                    deliveryDefinition.DisplayText = DeliveryDefinitionBC.GetDisplayText(deliveryDefinition, printerName);
                }

                report.InitializeOverridenDeliveryDefinition();

                if (report.IsDummy() == true)
                {
                    // Every entry is refreshed, placeholder first since it sits at index 0, so
                    // inheriting reports copy the new text.
                    foreach (OutputReport outputReport in _outputReportList)
                    {
                        UpdateDeliveryDefinitionDisplayText(outputReport);
                    }
                }
                else
                {
                    UpdateDeliveryDefinitionDisplayText(report);
                }

                VerifyDeliveryData();
            }
        }

        private OutputScheme _ownerOutputScheme;
        private OutputReport _dummySchemeReport;
        private EntityCollection<OutputReport> _outputReportList;
        private ListCollectionView _outputReportListView;
        private OutputReport _currentlySelectedOutputReport;
        /// <summary>
        /// Clones of the live entries in the same order, used only as scratch copies for
        /// validation.
        /// </summary>
        private EntityCollection<OutputReport> _validationOutputReportList;
        /// <summary>
        /// Target type last chosen before switching to inherit, keyed by delivery definition id.
        /// </summary>
        private Dictionary<Guid, TargetType> _lastSelectedTargetTypes;
        /// <summary>
        /// Printer settings used to resolve printer names for display text;
        /// ApplyPrintSettingsChange replaces them.
        /// </summary>
        private Dictionary<Guid, PrintSettings> _runtimePrinterSettings;

        /// <summary>
        /// Private; subscribers go through the add and remove methods, which also manage the
        /// per-report subscriptions.
        /// </summary>
        private event DeliveryDefinitionChangedHandler DeliveryDefinitionChanged;
        internal delegate void DeliveryDefinitionChangedHandler(OutputReport outputReport);
    }
}
