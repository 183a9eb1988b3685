namespace LormeNix.Reporting.BusinessEntities.Output
{
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.DataCollation;
    using LormeNix.Reporting.BusinessEntities.OutputContext;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.SystemHelper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Xml;
    using System.Linq;

    using Constants = LormeNix.Reporting.ReportEngine.Constants;
    using System.Text;

    /// <summary>
    /// Represents a specific print/export job.
    /// </summary>
    [Serializable]
    public class DeliveryJob : BaseEntity
    {
        /// <summary>
        /// The name of the XML element that represents the root of the payload content of a <see cref="DeliveryJob"/>
        /// instance.
        /// </summary>
        private const string _rootElementName = "DeliveryJob";

        private const string _jobIdElementName = "JobId";

        private const string _textActivePreviewSessionIdElementName = "TextActivePreviewSessionId";

        private const string _deliveryStatusElementName = "DeliveryStatus";

        private const string _errorMessageElementName = "ErrorMessage";

        /// <summary>
        /// The name of the XML element that represents the value of the <see
        /// cref="DeliveryJob.KeepInQueueOnFailure"/> property.
        /// </summary>
        private const string _keepInQueueOnFailureElementName = "KeepInQueueOnFailure";

        /// <summary>
        /// The name of the XML element that represents the root of the list of <see
        /// cref="BaseInstruction"/> objects associated with the <see cref="DeliveryJob"/>.
        /// </summary>
        private const string _instructionsElementName = "Instructions";

        /// <summary>
        /// The name of the XML element that represents one instruction in the list represented by the outer XML
        /// element defined by <see cref="_instructionsElementName"/>.
        /// </summary>
        private const string _instructionElementName = "Instruction";

        /// <summary>
        /// The name of the XML element that represents the type of output required from this delivery job.
        /// </summary>
        private const string _outputTypeElementName = "OutputType";

        private const string _usesStagingElementName = "UsesStaging";

        private const string _deferDeliveryElementName = "DeferDelivery";

        private const string _stagingFolderPathElementName = "StagingFolderPath";

        private const string _pendingStagedFilesElementName = "PendingStagedFiles";

        /// <summary>
        /// The name of the XML element that is used to represent the friendly name of an output scheme.
        /// </summary>
        private const string _schemeNameElementName = "Name";

        /// <summary>
        /// The name of the XML element that is used to represent the friendly description of an output scheme.
        /// </summary>
        private const string _schemeDescriptionElementName = "Description";

        /// <summary>
        /// The name of the XML element that is used to represent the ID of the Shared Image being used by an
        /// output scheme.
        /// </summary>
        private const string _schemeImageIdElementName = "ImageId";

        /// <summary>
        /// The name of the XML element that is used to indicate the start point for a collection of <see
        /// cref="OutputReport"/> objects inside an <see cref="OutputScheme"/> XML definition.
        /// </summary>
        private const string _outputReportsElementName = "OutputReports";

        private const string _parentSchemeIdElementName = "OutputSchemeId";

        private const string _reportSequenceElementName = "Sequence";

        private const string _reportDefinitionIdElementName = "ReportDefinitionId";

        /// <summary>
        /// The details of the scheme to be used for printing/exporting.
        /// </summary>
        private OutputScheme _outputScheme;

        private DeliveryStatus _status;

        private string _errorMessage;

        /// <summary>
        /// Contextual information required by the <see cref="Reporting.DataCollationAgent.IDataCollationAgent"/> to
        /// gather and collate report data correctly for this job.
        /// </summary>
        /// <remarks>This is effectively a snapshot of the "broader" information available in the UI when the user
        /// initiated print/export processing. The UI is not written in a data-driven manner, so in order to be able to
        /// execute the same action purely in response to a message a @"DeliveryJob" needs to carry forward this
        /// captured state. It is also important because the values herein may differ from any stored in the database.
        /// </remarks>
        private Context _outputContext;

        /// <summary>
        /// <para>
        /// A collection of <see cref="BaseInstruction"/> objects which indicate the reports to be run/exported and the
        /// manner in which they should be run/exported.
        /// </para>
        /// <para>
        /// Instructions can be of many types, hence the use of the abstracted <see cref="BaseInstruction"/> base
        /// class. The different concrete types map to the a number of discrete steps within the overall printing/
        /// exporting workflow.
        /// </para>
        /// </summary>
        /// <remarks>This is effectively a snapshot of the "broader" information available in the UI when the user
        /// initiated print/export processing. The UI is not written in a data-driven manner, so in order to be able to
        /// execute the same action purely in response to a message a @"DeliveryJob" needs to carry forward this
        /// captured state.</remarks>
        [NonSerialized]
        private ReadOnlyCollection<BaseInstruction> _instructions;

        private Guid _jobId;

        private Guid _textActivePreviewSessionId;

        private ClientEnvironment _clientEnvironment;

        /// <summary>
        /// Indicates whether or not this delivery job should be retained in the queue without automatic retry if
        /// processing fails. If so, manual intervention in the form of an explicit resubmit request is required.
        /// </summary>
        private bool _keepInQueueOnFailure;

        /// <summary>
        /// The type of print/export output to be supported by this job.
        /// </summary>
        private OutputDeliveryType _outputType;

        /// <summary>
        /// Staging state, instructions and pending files are excluded from binary serialization.
        /// They reach another process only through the XML form.
        /// </summary>
        [NonSerialized]
        private bool _usesStaging;

        [NonSerialized]
        private bool _deferDelivery;

        [NonSerialized]
        private string _stagingFolderPath;

        [NonSerialized]
        private List<StagedFileDetails> _pendingStagedFiles;

        public OutputScheme Scheme
        {
            get
            {
                return _outputScheme;
            }

            set
            {
                if (_outputScheme != value)
                {
                    _outputScheme = value;
                    OnPropertyChanged("Scheme");
                }
            }
        }

        public DeliveryStatus Status
        {
            get
            {
                return _status;
            }

            private set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }

            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged(_errorMessageElementName);
                }
            }
        }

        public bool KeepInQueueOnFailure
        {
            get
            {
                return _keepInQueueOnFailure;
            }

            set
            {
                if (_keepInQueueOnFailure != value)
                {
                    _keepInQueueOnFailure = value;
                    OnPropertyChanged(_keepInQueueOnFailureElementName);
                }
            }
        }

        public Context OutputContext
        {
            get
            {
                return _outputContext;
            }

            set
            {
                if (_outputContext != value)
                {
                    _outputContext = value;
                    OnPropertyChanged("OutputContext");
                }
            }
        }

        public ReadOnlyCollection<BaseInstruction> Instructions
        {
            get
            {
                return _instructions;
            }

            set
            {
                if (_instructions != value)
                {
                    _instructions = value;
                    OnPropertyChanged(_instructionsElementName);
                }
            }
        }

        public Guid JobId
        {
            get
            {
                return _jobId;
            }
        }

        public ClientEnvironment SubmitEnvironment
        {
            get
            {
                return _clientEnvironment;
            }
        }

        public Guid TextActivePreviewSessionId
        {
            get
            {
                return _textActivePreviewSessionId;
            }
        }

        public bool UsesStaging
        {
            get
            {
                return _usesStaging;
            }

            set
            {
                if (_usesStaging != value)
                {
                    _usesStaging = value;
                    OnPropertyChanged(_usesStagingElementName);
                }
            }
        }

        public bool DeferDelivery
        {
            get
            {
                return _deferDelivery;
            }

            set
            {
                if (_deferDelivery != value)
                {
                    _deferDelivery = value;
                    OnPropertyChanged(_deferDeliveryElementName);
                }
            }
        }

        public string StagingFolderPath
        {
            get
            {
                return _stagingFolderPath;
            }

            set
            {
                if (_stagingFolderPath != value)
                {
                    _stagingFolderPath = value;
                    OnPropertyChanged(_stagingFolderPathElementName);
                }
            }
        }

        /// <summary>
        /// Null until a file is added or the list is read from XML, so callers must allow for null.
        /// </summary>
        public IReadOnlyList<StagedFileDetails> PendingStagedFiles
        {
            get
            {
                return _pendingStagedFiles;
            }
        }

        public OutputDeliveryType OutputType 
        { 
            get 
            { 
                return _outputType; 
            } 
        }

        private static readonly Func<string, string> GetResourceStringFunc =
            ReportingResourceHelper.GetResourceString;

        /// <summary>
        /// A synchronization object guards the update of Status.
        /// </summary>
        private readonly object _statusLock = new object();

        #region Constructor

        /// <summary>
        /// Used when no details are known yet. Status keeps its default value, no client
        /// environment is set, and the output type stays None until it is set some other way.
        /// </summary>
        public DeliveryJob()
        {
            _jobId = Guid.NewGuid();
            _clientEnvironment = null;
        }

        /// <summary>
        /// Unlike the other constructors, this one works out the output type from the scheme and
        /// instructions. Both fields must therefore be assigned before InitialiseOutputType runs.
        /// </summary>
        public DeliveryJob(
            OutputScheme scheme,
            Context context,
            ReadOnlyCollection<BaseInstruction> instructions,
            Guid textActivePreviewSessionId,
            ClientEnvironment clientEnvironment)
        {
            _outputScheme = scheme;
            _outputContext = context;
            // Every new job starts as NotStarted. Later changes go through SafeSetStatus.
            _status = DeliveryStatus.NotStarted;
            _instructions = instructions;
            // A fresh JobId is created for each construction, so two jobs built from the same
            // inputs still differ.
            _jobId = Guid.NewGuid();
            _textActivePreviewSessionId = textActivePreviewSessionId;
            _clientEnvironment = clientEnvironment;

            InitialiseOutputType();
        }

        public DeliveryJob(XmlNode node)
        {
            _statusLock = new object();
            _status = DeliveryStatus.NotStarted;
            // The output type is taken from the persisted element if one is present, not worked
            // out again from the scheme and instructions. InitialiseOutputType is never called on
            // this path, so a missing element leaves None.
            _outputType = OutputDeliveryType.None;

            // Elements are matched by name and unknown elements are skipped. If an element appears
            // twice, the later one overwrites the earlier value.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        // This fills the base entity Id, which is the value checked first once the
                        // loop ends.
                        case "Id":
                            // Set the base class Id.
                            XmlHelper.Deserialise(childNode, "Id", Guid.TryParse, ref _id);
                            break;

                        case _jobIdElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _jobIdElementName,
                                Guid.TryParse,
                                ref _jobId);
                            break;

                        case _textActivePreviewSessionIdElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _textActivePreviewSessionIdElementName,
                                Guid.TryParse,
                                ref _textActivePreviewSessionId);
                            break;

                        case _deliveryStatusElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _deliveryStatusElementName,
                                Enum.TryParse,
                                ref _status);
                            break;

                        case _errorMessageElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _errorMessageElementName,
                                ref _errorMessage);
                            break;

                        case _keepInQueueOnFailureElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _keepInQueueOnFailureElementName,
                                bool.TryParse,
                                ref _keepInQueueOnFailure);
                            break;

                        case _outputTypeElementName:
                            XmlHelper.Deserialise(childNode, _outputTypeElementName, Enum.TryParse, ref _outputType);
                            break;

                        case "OutputScheme":
                            _outputScheme = ReadSchemeXml(childNode);
                            break;

                        case "OutputContext":
                            _outputContext = new Context(childNode);
                            break;

                        case "ClientEnvironment":
                            _clientEnvironment = new ClientEnvironment(childNode);
                            break;

                        // The list is wrapped as read-only only after it has been fully read, so
                        // callers never see it partly filled.
                        case _instructionsElementName:
                            List<BaseInstruction> instructions = new List<BaseInstruction>();

                            XmlHelper.DeserialiseObjectCollection(
                                childNode,
                                _instructionsElementName,
                                instructions,
                                _instructionElementName,
                                BaseInstruction.ReadFromXml);
                            _instructions = new ReadOnlyCollection<BaseInstruction>(instructions);
                            break;

                        case _usesStagingElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _usesStagingElementName,
                                bool.TryParse,
                                ref _usesStaging);
                            break;

                        case _deferDeliveryElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _deferDeliveryElementName,
                                bool.TryParse,
                                ref _deferDelivery);
                            break;

                        case _stagingFolderPathElementName:
                            XmlHelper.Deserialise(
                                childNode,
                                _stagingFolderPathElementName,
                                ref _stagingFolderPath);
                            break;

                        // A new list is created each time, so the file list is replaced and never
                        // merged with earlier entries.
                        case _pendingStagedFilesElementName:
                            _pendingStagedFiles = new List<StagedFileDetails>();
                            XmlHelper.DeserialiseObjectCollection(
                                childNode,
                                _pendingStagedFilesElementName,
                                _pendingStagedFiles,
                                nameof(StagedFileDetails),
                                StagedFileDetails.ReadFromXml);
                            break;
                    }
                }
            }

            // The checks run in a fixed order, and each one runs only if the earlier ones passed,
            // so at most one error is raised per job. The Id tested here is the base entity Id,
            // not JobId. A job with no JobId element keeps Guid.Empty and still passes this check.
            if (_id == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(GetResourceStringFunc, "JobPersistence_JobIdError");
            }
            else if (_clientEnvironment == null)
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_JobEnvironmentErrorFormat",
                    _id);
            }
            else if (_outputScheme == null)
            {
                XmlHelper.RaiseDeserialisationError(GetResourceStringFunc, "JobPersistence_JobSchemeErrorFormat", _id);
            }
            else
            {
                // A job that still has staged files waiting for delivery is accepted without a
                // context or instructions. Only a job with nothing staged must carry both, because
                // it will still have to run its reports.
                if (_pendingStagedFiles.IsNullOrEmpty())
                {
                    if (_outputContext == null)
                    {
                        XmlHelper.RaiseDeserialisationError(
                        GetResourceStringFunc,
                            "JobPersistence_JobContextErrorFormat",
                            _id);
                    }
                    else if (_instructions.IsNullOrEmpty())
                    {
                        XmlHelper.RaiseDeserialisationError(
                        GetResourceStringFunc,
                            "JobPersistence_JobInstructionErrorFormat",
                            _id);
                    }
                }
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Status has a private setter, so from outside it can only change here. The lock makes the
        /// write atomic with respect to the conditional overload.
        /// </summary>
        public void SafeSetStatus(DeliveryStatus toStatus)
        {
            lock (_statusLock)
            {
                this.Status = toStatus;
            }
        }

        /// <summary>
        /// Compare-and-set: the status changes only while it still equals fromStatus. Two threads
        /// racing from the same state therefore cannot both move the job on.
        /// </summary>
        public void SafeSetStatus(DeliveryStatus fromStatus, DeliveryStatus toStatus)
        {
            lock (_statusLock)
            {
                // The check and the assignment must both stay inside the lock. If they were split,
                // another thread could change the status in between.
                if (Status == fromStatus)
                {
                    Status = toStatus;
                }
            }
        }

        public void AddPendingStagedFile(StagedFileDetails stagedFile)
        {
            if (_pendingStagedFiles == null)
            {
                _pendingStagedFiles = new List<StagedFileDetails>();
            }

            _pendingStagedFiles.Add(stagedFile);

            OnPropertyChanged(_pendingStagedFilesElementName);
        }

        /// <summary>
        /// The change notification is raised even when the file was not in the list.
        /// </summary>
        public void RemovePendingStagedFile(StagedFileDetails stagedFile)
        {
            if (_pendingStagedFiles != null)
            {
                _pendingStagedFiles.Remove(stagedFile);

                OnPropertyChanged(_pendingStagedFilesElementName);
            }
        }

        public void ClearPendingStagedFiles()
        {
            if (_pendingStagedFiles != null)
            {
                _pendingStagedFiles.Clear();

                OnPropertyChanged(_pendingStagedFilesElementName);
            }
        }

        /// <summary>
        /// Get an <see cref="XmlNode"/> that represents the content of the current <see cref="DeliveryJob"/>.
        /// </summary>
        /// <param name="document">
        /// The parent <see cref="XmlDocument"/> instance that will host the resulting <see cref="XmlNode"/> instance.
        /// </param>
        /// <returns>An <see cref="XmlNode"/> representing the <see cref="DeliveryJob"/>.</returns>
        public XmlNode ToXmlNode(XmlDocument document)
        {
            // The payload is written without its own root and then placed inside this element.
            // That way the element belongs to the caller's document and holds exactly one
            // DeliveryJob root.
            XmlElement result = document.CreateElement(_rootElementName);

            // We use the StringBuilder and XmlWriter approach to formatting the result XmlNode in a consistent
            // manner relative to the code elsewhere in the program.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            // Fragment conformance is needed because the content has several top-level elements
            // and no single root.
            settings.ConformanceLevel = ConformanceLevel.Fragment;

            using (XmlWriter xw = XmlWriter.Create(sb, settings))
            {
                this.ToXml(xw, false);
            }

            result.InnerXml = sb.ToString();

            return result;
        }

        public void ToXml(XmlWriter writer)
        {
            ToXml(writer, true);
        }

        /// <summary>
        /// Works out the delivery targets as bit flags from the scheme reports that the report
        /// instructions name. For example, one instruction's report going to a printer and
        /// another's going to a file gives Printer | File. Reports that no instruction names add
        /// nothing.
        /// </summary>
        private void InitialiseOutputType()
        {
            // Starts from None so that a job with no instructions, no matching reports or no
            // scheme ends up as None.
            _outputType = OutputDeliveryType.None;

            // The attempt to set the output type uses both the configured output schemeand the job's instructions...
            if (Instructions != null)
            {
                // First, we store the relevant report IDs in the job into a HashSet...
                HashSet<Guid> reportIds = new HashSet<Guid>();

                // A HashSet means several instructions for the same report count once, and each
                // lookup below takes constant time.
                foreach (var i in Instructions)
                {
                    if (i is ReportInstruction reportInstruction)
                    {
                        reportIds.Add(reportInstruction.RunReportId);
                    }
                }

                if (reportIds.Count > 0 && _outputScheme != null && _outputScheme.OutputReports != null)
                {
                    // ...then, we can check all reports in the scheme for the same IDs to determine the delivery type...
                    foreach (var report in _outputScheme.OutputReports)
                    {
                        if (reportIds.Contains(report.Id))
                        {
                            // The delivery definition exists at two levels (scheme and each report) and one of these is
                            // the "runtime" version (the other is the "editable" version, or perhaps the work-in-
                            // progress version), which is what we desire in query the output destination...
                            DeliveryDefinition definition = GetRuntimeDeliveryDefinition(report, _outputScheme);

                            if (definition != null)
                            {
                                switch (definition.TargetType)
                                {
                                    case Constants.TargetType.Printer:
                                        _outputType |= OutputDeliveryType.Printer;
                                        break;

                                    case Constants.TargetType.File:
                                        _outputType |= OutputDeliveryType.File;
                                        break;

                                    case Constants.TargetType.EmailBody:
                                        _outputType |= OutputDeliveryType.EmailBody;
                                        break;

                                    case Constants.TargetType.EmailAttach:
                                        _outputType |= OutputDeliveryType.EmailAttach;
                                        break;
                                }

                                // Once every flag is set, no further report can change the result,
                                // so the loop stops early.
                                if (_outputType == OutputDeliveryType.All)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The report's own definition wins, and its override wins over its ordinary definition.
        /// The scheme's definition is used only when the report has none or its target is None. The
        /// result can still be null if the scheme has neither definition.
        /// </summary>
        private static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputReport report, OutputScheme scheme)
        {
            // The delivery definition exists at two levels (scheme and each report) and one of these is the "runtime"
            // version (the other is the "editable" version, or perhaps the work-in-progress version), which is what we
            // desire...
            DeliveryDefinition result = report.OverriddenDeliveryDefinition ?? report.DeliveryDefinition;

            if (result == null || result.TargetType == LormeNix.Reporting.ReportEngine.Constants.TargetType.Inherit)
            {
                result = scheme.OverriddenDeliveryDefinition ?? scheme.DeliveryDefinition;
            }

            return result;
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// The element order here matches the cases the XML constructor reads, although reading
        /// does not depend on order. A new field needs both a write here and a case there, or it
        /// will not survive a round trip.
        /// </summary>
        private void ToXml(XmlWriter writer, bool includeRootElement)
        {
            if (includeRootElement)
            {
                writer.WriteStartElement(_rootElementName);
            }

            // Base entity content (Id only)...
            XmlHelper.WriteGuidElement(writer, "Id", _id);

            // Payload content...
            XmlHelper.WriteGuidElement(writer, _jobIdElementName, _jobId);
            XmlHelper.WriteGuidElement(writer, _textActivePreviewSessionIdElementName, _textActivePreviewSessionId);
            // The default value passed with each item matches the value the XML constructor starts
            // from, so a missing element reads back as the same value.
            XmlHelper.Serialise(
                writer,
                _deliveryStatusElementName,
                _status,
                DeliveryStatus.NotStarted);

            XmlHelper.Serialise(writer, _errorMessageElementName, _errorMessage, default(string));
            XmlHelper.Serialise(writer, _keepInQueueOnFailureElementName, _keepInQueueOnFailure, false);
            XmlHelper.Serialise(
                writer,
                _outputTypeElementName,
                _outputType,
                OutputDeliveryType.None);
            // The scheme goes through its own writer, so only the parts that ReadSchemeXml
            // restores are kept.
            XmlHelper.SerialiseObjectAsXml(writer, _outputScheme, WriteSchemeXml);
            XmlHelper.SerialiseObjectAsXml(writer, _outputContext, Context.WriteToXml);
            XmlHelper.SerialiseObjectAsXml(writer, _clientEnvironment, ClientEnvironment.WriteToXml);
            XmlHelper.SerialiseObjectsAsXml(
                writer,
                _instructionsElementName,
                _instructionElementName,
                _instructions,
                BaseInstruction.WriteToXml);
            XmlHelper.Serialise(writer, _usesStagingElementName, _usesStaging, false);
            XmlHelper.Serialise(writer, _deferDeliveryElementName, _deferDelivery, false);
            XmlHelper.Serialise(writer, _stagingFolderPathElementName, _stagingFolderPath, default(string));
            XmlHelper.SerialiseObjectsAsXml(
                writer,
                _pendingStagedFilesElementName,
                nameof(StagedFileDetails),
                _pendingStagedFiles,
                StagedFileDetails.WriteToXml);

            if (includeRootElement)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Only the editable report list and the scheme's plain DeliveryDefinition are written; the
        /// overridden definition is not. After a round trip, GetRuntimeDeliveryDefinition sees only
        /// the plain definitions.
        /// </summary>
        private static void WriteSchemeXml(XmlWriter writer, OutputScheme scheme)
        {
            writer.WriteStartElement("OutputScheme");

            XmlHelper.WriteGuidElement(writer, "Id", scheme.Id);
            XmlHelper.Serialise(writer, _schemeNameElementName, scheme.Name, default(string));
            XmlHelper.Serialise(writer, _schemeDescriptionElementName, scheme.Description, default(string));
            XmlHelper.WriteNullableGuidElement(writer, _schemeImageIdElementName, scheme.SharedImageId);

            // Assumes the scheme has a DeliveryDefinition. A null one throws here, before the
            // closing element is written.
            scheme.DeliveryDefinition.SaveToXml(writer);

            XmlHelper.SerialiseObjectsAsXml(
                writer,
                _outputReportsElementName,
                "OutputReport",
                scheme.GetEditableOutputReports(),
                WriteOutputReportXml);

            writer.WriteEndElement();
        }

        private static void WriteOutputReportXml(XmlWriter writer, OutputReport report)
        {
            writer.WriteStartElement("OutputReport");

            XmlHelper.WriteGuidElement(writer, "Id", report.Id);
            XmlHelper.WriteGuidElement(writer, _parentSchemeIdElementName, report.OutputSchemeId);
            XmlHelper.Serialise(writer, _reportSequenceElementName, report.Sequence, default(int?));
            XmlHelper.WriteGuidElement(writer, _reportDefinitionIdElementName, report.ReportDefinitionId);

            // As for the scheme, the report must have a DeliveryDefinition, or this call throws.
            report.DeliveryDefinition.SaveToXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds the scheme from its XML element. Values are assigned only when they parse, so a
        /// malformed child leaves the matching property at its default and the checks below report
        /// it.
        /// </summary>
        private static OutputScheme ReadSchemeXml(XmlNode node)
        {
            OutputScheme result = new OutputScheme();
            Guid schemeId = default(Guid);
            string name = default(string);
            string description = default(string);
            Guid imageId = default(Guid);

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Id":
                            if (XmlHelper.Deserialise(childNode, "Id", Guid.TryParse, ref schemeId))
                            {
                                result.Id = schemeId;
                            }

                            break;

                        case _schemeNameElementName:
                            if (XmlHelper.Deserialise(childNode, _schemeNameElementName, ref name))
                            {
                                result.Name = name;
                            }

                            break;

                        case _schemeDescriptionElementName:
                            if (XmlHelper.Deserialise(childNode, _schemeDescriptionElementName, ref description))
                            {
                                result.Description = description;
                            }

                            break;

                        case _schemeImageIdElementName:
                            if (XmlHelper.Deserialise(childNode, _schemeImageIdElementName, Guid.TryParse, ref imageId))
                            {
                                result.SharedImageId = imageId;
                            }

                            break;

                        case "DeliveryDefinition":
                            DeliveryDefinition deliveryDefinition = new DeliveryDefinition();
                            if (deliveryDefinition.LoadXml(childNode))
                            {
                                result.DeliveryDefinition = deliveryDefinition;
                            }

                            break;

                        // The reports are read straight into the scheme's editable collection,
                        // which is the same collection WriteSchemeXml writes from.
                        case _outputReportsElementName:
                            XmlHelper.DeserialiseObjectCollection(
                                childNode,
                                _outputReportsElementName,
                                result.GetEditableOutputReports(),
                                "OutputReport",
                                ReadOutputReportXml);
                            break;
                    }
                }
            }

            // Checked in order: the Id, then the delivery definition, then at least one report.
            // Only the first missing part is reported.
            if (result.Id == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(GetResourceStringFunc, "JobPersistence_SchemeIdError");
            }
            else if (result.DeliveryDefinition == null)
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_SchemeDeliveryDefErrorFormat",
                    result.Id);
            }
            else if (result.GetEditableOutputReports().IsNullOrEmpty())
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_SchemeNoReportsErrorFormat",
                    result.Id);
            }

            return result;
        }

        /// <summary>
        /// Builds one output report. It needs an Id, a report definition Id, a delivery definition
        /// and a sequence, checked in that order.
        /// </summary>
        private static OutputReport ReadOutputReportXml(XmlNode node)
        {
            OutputReport result = new OutputReport();
            Guid reportId = default(Guid);
            Guid schemeId = default(Guid);
            // Sequence is assigned only when the element parses. A missing or unparsable element
            // leaves the report's Sequence unset, which the final check reports.
            int sequence = default(int);
            Guid reportDefinitionId = default(Guid);

            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    switch (childNode.Name)
                    {
                        case "Id":
                            if (XmlHelper.Deserialise(childNode, "Id", Guid.TryParse, ref reportId))
                            {
                                result.Id = reportId;
                            }

                            break;

                        case _parentSchemeIdElementName:
                            if (XmlHelper.Deserialise(childNode, _parentSchemeIdElementName, Guid.TryParse, ref schemeId))
                            {
                                result.OutputSchemeId = schemeId;
                            }

                            break;

                        case _reportSequenceElementName:
                            if (XmlHelper.Deserialise(childNode, _reportSequenceElementName, int.TryParse, ref sequence))
                            {
                                result.Sequence = sequence;
                            }

                            break;

                        case _reportDefinitionIdElementName:
                            if (XmlHelper.Deserialise(childNode, _reportDefinitionIdElementName, Guid.TryParse, ref reportDefinitionId))
                            {
                                result.ReportDefinitionId = reportDefinitionId;
                            }

                            break;

                        case "DeliveryDefinition":
                            DeliveryDefinition deliveryDefinition = new DeliveryDefinition();
                            if (deliveryDefinition.LoadXml(childNode))
                            {
                                result.DeliveryDefinition = deliveryDefinition;
                            }

                            break;
                    }
                }
            }

            if (result.Id == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(GetResourceStringFunc, "JobPersistence_OutputReportIdError");
            }
            else if (result.ReportDefinitionId == Guid.Empty)
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_OutputReportReportDefIdErrorFormat",
                    result.Id);
            }
            else if (result.DeliveryDefinition == null)
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_OutputReportDeliveryDefErrorFormat",
                    result.Id);
            }
            else if (result.Sequence == null)
            {
                XmlHelper.RaiseDeserialisationError(
                    GetResourceStringFunc,
                    "JobPersistence_OutputReportSequenceErrorFormat",
                    result.Id);
            }

            return result;
        }

        #endregion
    }
}
