using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Printing;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Connection;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.BusinessLogic.SecurityFramework;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.Helper.Properties;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Services.PageProcessingService.Rendering;

namespace LormeNix.Reporting.Helper.Output
{
    using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

    /// <summary>
    /// Provides methods and classes associated with select printers for a printable output reports and scheme sections.
    /// </summary>
    public static class PrinterSelectionHelper
    {
        /// <summary>
        /// Looks at an OutputScheme and its used reports and collects all of the necessary information about PrintLogicalPrintPreferences.
        /// </summary>
        /// <param name="scheme">The OutputScheme to be searched for printing.</param>
        /// <param name="usedReports">The OutputReports to be searched for printing.</param>
        /// <param name="getPrinterMappings">If true, will look for printers that are not yet mapped.</param>
        /// <returns>SchemePrintersDescriptor Class holding necessary information about PrintLogicalPrintPreferences
        /// associated with this OutputScheme definition.</returns>
        public static SchemePrintersDescriptor GetPrintersDescriptor(OutputScheme scheme,
                                               IReadOnlyList<OutputReport> usedReports, bool getPrinterMappings)
        {
            // Email targets set this flag, which lets the scheme's own delivery definition be
            // analysed as well.
            var usesPrinting = false;
            var namesUsed = new HashSet<string>();

            var printers = new SchemePrintersDescriptor(usedReports.Count);
            // The scheme name is reserved first so that no generated report name can collide with
            // it.
            namesUsed.Add(scheme.UiName);

            foreach (OutputReport report in usedReports)
            {
                string name = OutputReportBC.GenerateReportName(report, namesUsed);
                // Each name is recorded as it is produced so later reports get distinct names.
                namesUsed.Add(name);

                DeliveryDefinition reportDef;
                if (OutputReportBC.TryGetDeliveryDefinition(report, out reportDef))
                {
                    usesPrinting |= AnalyseDeliveryDefinition(reportDef, name, report, printers, getPrinterMappings);
                }
            }

            DeliveryDefinition schemeDef;
            // The scheme definition is looked at only if some report targets email; otherwise
            // scheme-level prompts and mappings are never added.
            if (usesPrinting && OutputSchemeBC.TryGetDeliveryDefinition(scheme, out schemeDef))
            {
                AnalyseDeliveryDefinition(schemeDef, scheme.UiName, scheme, printers, getPrinterMappings);
            }

            return printers;
        }

        /// <summary>
        /// Adds the print settings.
        /// </summary>
        /// <param name="printers">The printers.</param>
        /// <param name="printSettingsCache">The print settings cache.</param>
        public static void AddPrintSettings(SchemePrintersDescriptor printers, Dictionary<Guid, PrintSettings> printSettingsCache)
        {
            if (printers != null && printSettingsCache != null)
            {
                // The default queue is looked up once and used for every prompt that has no cached
                // or existing settings. It can be null when no printers are installed.
                PrintQueue defaultPrintQueue = GetDefaultPrintQueue();

                foreach (ReportPrinterPrompt prompt in printers.Prompts)
                {
                    PrintSettings settings;
                    if (printSettingsCache.TryGetValue(prompt.Entity.Id, out settings))
                    {
                        prompt.SelectedPrinterSettings = settings;
                    }
                    else
                    {
                        // Settings already on the prompt are kept; the default is applied only
                        // when it has none.
                        if (prompt.SelectedPrinterSettings == null)
                        {
                            prompt.SelectedPrinterSettings = new PrintSettings(defaultPrintQueue, string.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name of the runtime printer.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        /// <param name="deliveryDef">The delivery def.</param>
        /// <param name="printSettingsCache">The print settings cache.</param>
        /// <returns></returns>
        public static string GetRuntimePrinterName(Guid entityId, DeliveryDefinition deliveryDef,
                                                   Dictionary<Guid, PrintSettings> printSettingsCache)
        {
            if (DeliveryDefinitionBC.PromptsForPrinter(deliveryDef))
            {
                PrintSettings printSettings;
                if (printSettingsCache != null && printSettingsCache.TryGetValue(entityId, out printSettings))
                {
                    return printSettings.PrinterName;
                }
                else
                {
                    PrintQueue defaultPrintQueue = GetDefaultPrintQueue();
                    // With no cached choice, the printer the system currently uses as default is
                    // returned, or null when no printers are installed.
                    return defaultPrintQueue != null ? defaultPrintQueue.Name : null;
                }
            }
            else if (DeliveryDefinitionBC.UsesLogicalPrinter(deliveryDef))
            {
                if (deliveryDef.OutputLogicalPrinterId.HasValue)
                {
                    string printerName;
                    Guid userId = LoggedInUserHelper.UserId;
                    if (
                        ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>().TryGetBestPrinterName(deliveryDef.OutputLogicalPrinterId.Value,
                            userId, LoggedInUserHelper.FacilityIdFromUserId(userId), out printerName))
                    {
                        return printerName;
                    }
                }
            }
            // Null means no printer could be resolved: the printer is neither prompted for nor
            // logical, or no mapping is found.
            return null;
        }

        /// <summary>
        /// Calls the LocalPrintServer and fetches a default (last used) print queue.
        /// </summary>
        /// <returns></returns>
        public static PrintQueue GetDefaultPrintQueue()
        {
            // PrintDocument is created only when printers exist, so its default printer name is
            // never empty.
            if (OutputPrinterMappingBC.InstalledPrinterNames.Count > 0)
            {
                System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument();
                return PageRendering.GetPrintQueue(printDocument.PrinterSettings.PrinterName);
            }
            return null;
        }

        /// <summary>
        /// Returns true only for email targets; print targets add prompts or mappings but return
        /// false.
        /// </summary>
        private static bool AnalyseDeliveryDefinition(DeliveryDefinition deliveryDefinition,
            string entityName, BaseEntity entity, SchemePrintersDescriptor printers, bool getPrinterMappings)
        {
            if (deliveryDefinition.TargetType == TargetType.EmailAttach)
            {
                return true;
            }

            if (deliveryDefinition.TargetType == TargetType.Printer)
            {
                // A missing selection type falls back to the enum's default and matches a case
                // only if that value is one of them.
                switch (deliveryDefinition.PrinterSelectionType.GetValueOrDefault())
                {
                    case PrinterSelectionType.PromptUserForPrinter:
                        {
                            printers.AddPrompt(new ReportPrinterPrompt(entityName, entity));
                        }
                        break;
                    case PrinterSelectionType.UseASpecificLogicalPrinter:
                        {
                            if (getPrinterMappings && deliveryDefinition.OutputLogicalPrinterId.HasValue)
                            {
                                CheckPrinterMappings(deliveryDefinition.OutputLogicalPrinter,
                                  entityName, entity, printers);
                            }
                        }
                        break;
                }
            }

            return false;
        }

        private static void CheckPrinterMappings(OutputLogicalPrinter logicalPrinter, string entityName, BaseEntity entity,
            SchemePrintersDescriptor printers)
        {
            OutputPrinterMapping mapping;
            PrinterMappingDescriptor mappingDescriptor;
            // A logical printer already recorded as unmapped skips the lookup and reuses its
            // existing mapping objects, so several entities share and edit the same mapping pair.
            if (!printers.UnmappedPrintersByOutputReportId.TryGetValue(logicalPrinter.Id, out mappingDescriptor))
            {
                // Check if mapping already exists
                if (ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>().TryGetBestPrinterMapping(logicalPrinter.Id, printers.UserId, printers.FacilityId, out mapping))
                {
                    // An existing user or facility mapping means no descriptor is needed for this
                    // logical printer.
                    return;
                }
            }

            OutputPrinterMapping userMapping;
            OutputPrinterMapping facilityMapping;
            if (mappingDescriptor != null)
            {
                userMapping = mappingDescriptor.UserMapping;
                facilityMapping = mappingDescriptor.FacilityMapping;
            }
            else
            {
                // New blank mappings, one scoped to the user and one to the facility, are created
                // for the user to fill in.
                userMapping = new OutputPrinterMapping()
                {
                    OutputLogicalPrinter = logicalPrinter,
                    UserId = printers.UserId,
                    FacilityId = null
                };

                facilityMapping = new OutputPrinterMapping()
                {
                    OutputLogicalPrinter = logicalPrinter,
                    UserId = null,
                    FacilityId = printers.FacilityId
                };
            }


            // One descriptor is added per entity, so the same logical printer can appear several
            // times in UnmappedPrinterDescriptors.
            printers.AddMapping(new PrinterMappingDescriptor(logicalPrinter, userMapping, facilityMapping, entityName, entity));
        }

        /// <summary>
        /// Container class of the prompts and distinct PrintLogicalPrintPreferences used by OutputScheme runtimes.
        /// </summary>
        public class SchemePrintersDescriptor
        {
            private Guid _userId;
            private Guid _facilityId;
            private List<ReportPrinterPrompt> _prompts;
            private List<PrinterMappingDescriptor> _unmappedPrinterDescriptors;

            private Dictionary<Guid, ReportPrinterPrompt> _promptsByOutputReportId;
            private Dictionary<Guid, PrinterMappingDescriptor> _unmappedPrintersByOutputReportId;

            /// <summary>
            /// The count only sizes the lists and dictionaries up front; the scheme may add one
            /// more entry.
            /// </summary>
            internal SchemePrintersDescriptor(int numberOfReports)
            {
                _userId = LoggedInUserHelper.UserId;
                // Headless runs in a multi-company organization use Guid.Empty as the facility
                // instead of the user's facility.
                if ((HeadlessProcessingHelper.IsProcessingHeadless) && (!LoggedInUserHelper.IsSingleCompanyOrganization))
                {
                    _facilityId = Guid.Empty;
                }
                else
                {
                    _facilityId = LoggedInUserHelper.FacilityIdFromUserId(_userId);
                }
                _prompts = new List<ReportPrinterPrompt>(numberOfReports);
                _unmappedPrinterDescriptors = new List<PrinterMappingDescriptor>(numberOfReports);

                _promptsByOutputReportId = new Dictionary<Guid, ReportPrinterPrompt>(numberOfReports);
                _unmappedPrintersByOutputReportId = new Dictionary<Guid, PrinterMappingDescriptor>(numberOfReports);
            }

            public Guid UserId
            {
                get { return _userId; }
            }

            public Guid FacilityId
            {
                get { return _facilityId; }
            }

            /// <summary>
            /// Gets the printer prompts associated with this OutputScheme.
            /// </summary>
            /// <value>The prompts.</value>
            public List<ReportPrinterPrompt> Prompts
            {
                get { return _prompts; }
            }

            /// <summary>
            /// Gets the unmapped printer descriptors.
            /// </summary>
            /// <value>The unmapped printer descriptors.</value>
            public List<PrinterMappingDescriptor> UnmappedPrinterDescriptors
            {
                get { return _unmappedPrinterDescriptors; }
            }

            /// <summary>
            /// Gets the prompts by output report id.
            /// </summary>
            /// <value>The prompts by output report id.</value>
            public Dictionary<Guid, ReportPrinterPrompt> PromptsByOutputReportId
            {
                get { return _promptsByOutputReportId; }
            }

            /// <summary>
            /// Gets the unmapped printers by output report identifier.
            /// </summary>
            /// <value>
            /// The unmapped printers by output report identifier.
            /// </value>
            public Dictionary<Guid, PrinterMappingDescriptor> UnmappedPrintersByOutputReportId
            {
                get { return _unmappedPrintersByOutputReportId; }
            }

            /// <summary>
            /// Adds the prompt.
            /// </summary>
            /// <param name="prompt">The prompt.</param>
            internal void AddPrompt(ReportPrinterPrompt prompt)
            {
                // Keyed by entity id, so a later prompt for the same id replaces the entry here
                // while both stay in the list.
                _promptsByOutputReportId[prompt.Entity.Id] = prompt;
                // Scheme entries go first so they are displayed first; a later scheme entry would
                // push earlier ones down.
                if (prompt.IsScheme)
                {
                    // Display scheme printer option first
                    _prompts.Insert(0, prompt);
                }
                else
                {
                    _prompts.Add(prompt);
                }
            }

            /// <summary>
            /// Adds the mapping.
            /// </summary>
            /// <param name="mapping">The mapping.</param>
            internal void AddMapping(PrinterMappingDescriptor mapping)
            {
                // The first descriptor for a logical printer is the one recorded in the
                // dictionary, and later ones are only added to the list.
                if (!_unmappedPrintersByOutputReportId.ContainsKey(mapping.Printer.Id))
                {
                    _unmappedPrintersByOutputReportId.Add(mapping.Printer.Id, mapping);
                }
                if(mapping.IsScheme)
                {
                    // Display scheme printer option first
                    _unmappedPrinterDescriptors.Insert(0,mapping);
                }
                else
                {
                    _unmappedPrinterDescriptors.Add(mapping);
                }
            }
        }

        /// <summary>
        /// Class to hold a ReportPrinterPrompt.
        /// </summary>
        public class ReportPrinterPrompt : BaseObservable
        {
            private BaseEntity _reportOrScheme;
            private string _entityDisplayName;
            private string _entityDescription;

            private string _selectedPrinter;
            private PrintSettings _selectedPrinterSettings;

            /// <summary>
            /// Gets the name of the entity display.
            /// </summary>
            /// <value>
            /// The name of the entity display.
            /// </value>
            public string EntityDisplayName
            {
                get { return _entityDisplayName; }
            }

            /// <summary>
            /// Gets the entity description.
            /// </summary>
            /// <value>
            /// The entity description.
            /// </value>
            public string EntityDescription
            {
                get { return _entityDescription; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is scheme.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is scheme; otherwise, <c>false</c>.
            /// </value>
            public bool IsScheme
            {
                get { return (_reportOrScheme is OutputScheme); }
            }

            /// <summary>
            /// Gets or sets the selected printer.
            /// </summary>
            /// <value>
            /// The selected printer.
            /// </value>
            public string SelectedPrinter
            {
                get { return _selectedPrinter; }
                set { UpdateProperty("SelectedPrinter", ref _selectedPrinter, value); }
            }

            /// <summary>
            /// Gets or sets the selected printer settings.
            /// </summary>
            /// <value>
            /// The selected printer settings.
            /// </value>
            public PrintSettings SelectedPrinterSettings
            {
                get { return _selectedPrinterSettings; }
                set
                {
                    if (UpdateProperty("SelectedPrinterSettings", ref _selectedPrinterSettings, value))
                    {
                        // _selectedPrinter is set directly and then announced, so the settings and
                        // the printer name stay in sync. A null value here would throw.
                        _selectedPrinter = _selectedPrinterSettings.PrinterName;
                        OnPropertyChanged("SelectedPrinter");
                    }
                }
            }

            /// <summary>
            /// Gets the image.
            /// </summary>
            /// <value>
            /// The image.
            /// </value>
            public SharedImage Image
            {
                get
                {
                    if (IsScheme)
                    {
                        return (_reportOrScheme as OutputScheme).SharedImage;
                    }
                    else
                    {
                        return (_reportOrScheme as OutputReport).ReportDefinition.SharedImage;
                    }
                }
            }

            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <value>
            /// The entity.
            /// </value>
            public BaseEntity Entity
            {
                get { return _reportOrScheme; }
            }

            /// <summary>
            /// Checks that our PrintSettings matches our SelectedPrinter.
            /// </summary>
            public bool ArePrinterSettingsInSync
            {
                get
                {
                    if (_selectedPrinterSettings != null)
                    {
                        return _selectedPrinter == _selectedPrinterSettings.PrinterName;
                    }
                    else
                    {
                        // With no settings, the prompt counts as in sync only when the selected
                        // printer is the empty string, not when it is null.
                        return _selectedPrinter == string.Empty;
                    }
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ReportPrinterPrompt"/> class.
            /// </summary>
            /// <param name="name">The name.</param>
            /// <param name="entity">The entity.</param>
            public ReportPrinterPrompt(string name, BaseEntity entity)
            {
                _reportOrScheme = entity;
                _entityDisplayName = name;

                _selectedPrinter = null;
                _selectedPrinterSettings = null;

                if (IsScheme)
                {
                    // A scheme always gets the fixed resource description, never a delivery
                    // comment.
                    _entityDescription = ReportingResourceHelper.GetResourceString("PrinterSelection_SchemeDescription");
                }
                else
                {
                    OutputReport report = _reportOrScheme as OutputReport;
                    if (report != null)
                    {
                        if (report.DeliveryDefinition != null && !string.IsNullOrWhiteSpace(report.DeliveryDefinition.Comment))
                        {
                            // The report delivery definition comment takes priority.
                            _entityDescription = report.DeliveryDefinition.Comment;
                        }
                        else if (report.OverriddenDeliveryDefinition != null && !string.IsNullOrWhiteSpace(report.OverriddenDeliveryDefinition.Comment))
                        {
                            // Otherwise fall back to the scheme report delivery definition comment.
                            _entityDescription = report.OverriddenDeliveryDefinition.Comment;
                        }
                    }
                }

                // Whitespace-only or missing text becomes empty, so the description is never null.
                if (string.IsNullOrWhiteSpace(_entityDescription))
                {
                    _entityDescription = string.Empty;
                }
            }

            /// <summary>
            /// Synchronizes our PrinterSettings to match our SelectedPrinter
            /// </summary>
            /// <param name="queueDescriptor">The queue descriptor.</param>
            public void SyncPrinterSettings(PrintQueueDescriptor queueDescriptor)
            {
                if (_selectedPrinterSettings == null || _selectedPrinter != _selectedPrinterSettings.PrinterName)
                {
                    // Page range values are read from the old settings before they are replaced,
                    // so they carry over to the new queue.
                    _selectedPrinterSettings = new PrintSettings(queueDescriptor.PrintQueue, string.Empty, SelectedPrinterSettings?.PrintPageFrom, SelectedPrinterSettings?.PrintPageTo);
                }
            }

            public override string ToString()
            {
                string printerName;

                if (_selectedPrinterSettings != null && !string.IsNullOrWhiteSpace(_selectedPrinterSettings.PrinterName))
                {
                    printerName = _selectedPrinterSettings.PrinterName;
                }
                else
                {
                    printerName = "(none selected)";
                }

                return string.Format("{0} : Printer {1}", this._entityDisplayName, printerName);
            }
        }

        /// <summary>
        /// A class encapsulating the printer mapping for an OutputReport or a Scheme Section.
        /// </summary>
        public class PrinterMappingDescriptor : BaseObservable
        {
            private BaseEntity _reportOrScheme;
            private string _entityDisplayName;
            private string _entityDescription;

            private OutputPrinterMapping _userMapping;
            private OutputPrinterMapping _facilityMapping;
            private OutputLogicalPrinter _printer;

            /// <summary>
            /// Gets the entity.
            /// </summary>
            /// <value>
            /// The entity.
            /// </value>
            internal BaseEntity Entity
            {
                get { return _reportOrScheme; }
            }

            /// <summary>
            /// Gets the name of the entity display.
            /// </summary>
            /// <value>
            /// The name of the entity display.
            /// </value>
            public string EntityDisplayName
            {
                get { return _entityDisplayName; }
            }

            /// <summary>
            /// Gets the entity description.
            /// </summary>
            /// <value>
            /// The entity description.
            /// </value>
            public string EntityDescription
            {
                get { return _entityDescription; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is scheme.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is scheme; otherwise, <c>false</c>.
            /// </value>
            public bool IsScheme
            {
                get { return (_reportOrScheme is OutputScheme); }
            }

            /// <summary>
            /// Gets the image.
            /// </summary>
            /// <value>
            /// The image.
            /// </value>
            public SharedImage Image
            {
                get
                {
                    OutputScheme scheme = _reportOrScheme as OutputScheme;
                    if (scheme == null)
                    {
                        return (_reportOrScheme as OutputReport).ReportDefinition.SharedImage;
                    }
                    else
                    {
                        return scheme.SharedImage;
                    }
                }
            }

            /// <summary>
            /// Gets the name of the printer.
            /// </summary>
            /// <value>The name of the printer.</value>
            public string PrinterName
            {
                // Shows the logical printer's UI name, not any physical printer.
                get { return _printer.UiName; }
            }

            /// <summary>
            /// Gets the printer.
            /// </summary>
            /// <value>The printer.</value>
            public OutputLogicalPrinter Printer
            {
                get { return _printer; }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is valid.
            /// </summary>
            public bool IsValid
            {
                get
                {
                    // A descriptor is valid when either the user or the facility mapping has a
                    // physical printer.
                    return
                        (_userMapping != null && _userMapping.PhysicalPrinter != null)
                        ||
                        (_facilityMapping != null && _facilityMapping.PhysicalPrinter != null);
                }
            }

            public string UserMappingText
            {
                get
                {
                    if (_userMapping != null)
                    {
                        return _userMapping.PhysicalPrinter;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            public string FacilityMappingText
            {
                get
                {
                    if (_facilityMapping != null)
                    {
                        return _facilityMapping.PhysicalPrinter;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }

            public OutputPrinterMapping UserMapping
            {
                get { return _userMapping; }
            }

            public OutputPrinterMapping FacilityMapping
            {
                get { return _facilityMapping; }
            }

            public PrinterMappingDescriptor(OutputLogicalPrinter logicalPrinter,
                                            OutputPrinterMapping userMapping,
                                            OutputPrinterMapping facilityMapping,
                                            string entityDisplayName,
                                            BaseEntity entity)
            {
                _reportOrScheme = entity;
                _entityDisplayName = entityDisplayName;

                _printer = logicalPrinter;
                _userMapping = userMapping;
                _facilityMapping = facilityMapping;

                if (entity is OutputScheme)
                {
                    _entityDescription = ReportingResourceHelper.GetResourceString("PrinterSelection_SchemeDescription");
                }
                else
                {
                    OutputReport report = entity as OutputReport;
                    if (report != null)
                    {
                        if (report.DeliveryDefinition != null && !string.IsNullOrWhiteSpace(report.DeliveryDefinition.Comment))
                        {
                            // The report delivery definition comment takes priority.
                            _entityDescription = report.DeliveryDefinition.Comment;
                        }
                        else if (report.OverriddenDeliveryDefinition != null && !string.IsNullOrWhiteSpace(report.OverriddenDeliveryDefinition.Comment))
                        {
                            // Otherwise fall back to the scheme report delivery definition comment.
                            _entityDescription = report.OverriddenDeliveryDefinition.Comment;
                        }
                    }
                }

                if (string.IsNullOrWhiteSpace(_entityDescription))
                {
                    _entityDescription = string.Empty;
                }

                // To sync the mapping between the _userMapping + _facilityMapping and the prompt, we need an event to fire.
                if (_facilityMapping != null)
                {
                    // The subscription is never removed, so shared mapping objects keep this
                    // descriptor alive and notify every descriptor that shares them.
                    _facilityMapping.PropertyChanged += this.MappingChanged;
                }

                if (_userMapping != null)
                {
                    _userMapping.PropertyChanged += this.MappingChanged;
                }
            }

            /// <summary>
            /// Notifies the observers that the mapping has been updated.
            /// </summary>
            public void NotifyPropertyChanges()
            {
                OnPropertyChanged("FacilityMappingText");
                OnPropertyChanged("UserMappingText");
                OnPropertyChanged("IsValid");
            }

            /// <summary>
            /// Removes the valid user mapping printer.
            /// </summary>
            public void RemoveUserMapping()
            {
                RemovePrinterMapping(true);
                OnPropertyChanged("UserMappingText");
                OnPropertyChanged("IsValid");
            }

            /// <summary>
            /// Removes the valid facility mapping printer.
            /// </summary>
            public void RemoveFacilityMapping()
            {
                RemovePrinterMapping(false);
                OnPropertyChanged("FacilityMappingText");
                OnPropertyChanged("IsValid");
            }

            /// <summary>
            /// Mappings changed.
            /// </summary>
            /// <param name="sender">The sender.</param>
            /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
            private void MappingChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Only physical printer changes refresh the text and validity bindings.
                if (sender != null && e.PropertyName == "PhysicalPrinter")
                {
                    NotifyPropertyChanges();
                }
            }

            /// <summary>
            /// Removes the printer mapping.
            /// </summary>
            /// <param name="removeUserMapping">if set to <c>true</c> [remove user mapping].</param>
            private void RemovePrinterMapping(bool removeUserMapping)
            {
                OutputPrinterMapping mapping = removeUserMapping ? _userMapping : _facilityMapping;
                if (mapping != null)
                {
                    // The mapping object is cleared, not removed, so descriptors that share it all
                    // see it become unmapped.
                    mapping.PhysicalPrinter = null;
                    mapping.PhysicalPrinterSettings = null;
                }
            }
        }
    }
}
