/// <summary>
/// Class for the integration with the ReportEngine API.
/// </summary>
namespace LormeNix.Reporting.ReportEngine.Schemes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using LormeNix.Reporting.ReportEngine.DataContext;
    using LormeNix.Reporting.ReportEngine.Integration;
    using LormeNix.Reporting.ReportEngine.Packaging;

    /// <summary>
    /// Provides a framework for generating ReportJobs from a Scheme package
    /// for use with the Report Engine.
    /// </summary>
    /// <remarks>
    /// This class is specifically for generating data for 'one-time use'. It is not
    /// intended to store or restore sets of report parameters.
    /// </remarks>
    public class PackagedSchemeJob
    {
        #region Fields

        private Guid _jobId;
        private string _jobName;
        private string _jobDescription;

        private Guid _packageId;
        private string _packageItemName;
        private string _packageStore;

        private string _userId;
        private string _userAlias;
        private string _userFullName;
        private string _seatId;

        private string _productName;
        private string _productVersion;

        private List<DataContextPart> _dataContext;
        private Dictionary<Guid, System.Collections.Specialized.ListDictionary> _parameterValues;
        private Dictionary<Guid, List<RuntimeCriSetting>> _criSettings;
        private Dictionary<Guid, RuntimeReportSettings> _reportSettings;

        private string _watermark;

        private bool _overwriteOutput;
        private FileTargetConfiguration _fileDeliveryTarget;
        private AzureTargetConfiguration _azureDeliveryTarget;
        private AzureTargetConfiguration _azureSourceTarget;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PackagedSchemeJob"/> class.
        /// </summary>
        /// <param name="jobId">The job id.</param>
        /// <param name="jobName">Name of the job.</param>
        /// <param name="jobDescription">The job description.</param>
        public PackagedSchemeJob(Guid jobId, string jobName, string jobDescription)
        {
            _jobId = jobId;
            _jobName = jobName;
            _jobDescription = jobDescription;

            // The collections start empty and are never replaced here, except report settings in
            // InitialiseReportSettingsFromXml, so callers can add to them without null checks.
            _dataContext = new List<DataContextPart>();
            _parameterValues = new Dictionary<Guid, System.Collections.Specialized.ListDictionary>();
            _criSettings = new Dictionary<Guid, List<RuntimeCriSetting>>();
            _reportSettings = new Dictionary<Guid, RuntimeReportSettings>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Tries to load a PackageSchemeJob from Xml file.
        /// </summary>
        /// <param name="file">The Xml file.</param>
        /// <param name="schemeJob">The returned job.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if successful.</returns>
        public static bool TryLoadFromXmlFile(string file, out PackagedSchemeJob schemeJob, out OperationResult result)
        {
            // The out job is set to null explicitly on failure so callers never get a partly
            // loaded object.
            if (PackageReader.TryLoadSchemeJobFromXmlFile(file, out schemeJob, out string message))
            {
                result = OperationResult.CreateOkResult();
                return true;
            }
            else
            {
                // The reader's message is wrapped as the only entry of a failed result.
                result = OperationResult.CreateFailedResult(new string[] { message });
                schemeJob = null;
                return false;
            }
        }

        /// <summary>
        /// Initializes the user data.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="userAlias">The user alias.</param>
        /// <param name="userFullName">The user's full name.</param>
        /// <param name="seatId">The seat ID.</param>
        public void InitializeUser(string userId, string userAlias, string userFullName, string seatId)
        {
            _userId = userId;
            _userAlias = userAlias;
            _userFullName = userFullName;
            _seatId = seatId;
        }

        /// <summary>
        /// Initializes the product data.
        /// </summary>
        /// <param name="productName">The name of the producing product.</param>
        /// <param name="productVersion">The product version.</param>
        public void InitializeProductData(string productName, string productVersion)
        {
            _productName = productName;
            _productVersion = productVersion;
        }

        /// <summary>
        /// Initializes the package data.
        /// </summary>
        /// <param name="packageId">The package id.</param>
        /// <param name="packageItemName">Name of the package item.</param>
        /// <param name="packageStore">The source packages store.</param>
        public void InitializePackageData(Guid packageId, string packageItemName, string packageStore)
        {
            _packageId = packageId;
            _packageItemName = packageItemName;
            _packageStore = packageStore;
        }

        /// <summary>
        /// Initializes the <see cref="FileTargetConfiguration"/>.
        /// </summary>
        /// <param name="deliveryTarget">The delivery target.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void InitializeDeliveryTarget(FileTargetConfiguration deliveryTarget, bool overwrite)
        {
            _fileDeliveryTarget = deliveryTarget;
            _overwriteOutput = overwrite;
        }

        /// <summary>
        /// Initializes the <see cref="AzureTargetConfiguration"/>.
        /// </summary>
        /// <param name="deliveryTarget">The delivery target.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        public void InitializeDeliveryTarget(AzureTargetConfiguration deliveryTarget, bool overwrite)
        {
            _azureDeliveryTarget = deliveryTarget;
            // Both overloads share one overwrite flag, so the last call decides it for whichever
            // target is used.
            _overwriteOutput = overwrite;
        }

        /// <summary>
        /// Adds the primary context.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <param name="applicationData">The application data.</param>
        /// <param name="contextManagerTypeName">Name of the context manager type.</param>
        public void AddPrimaryContext(DataContextType type, string value, DataContextValueType valueType, object applicationData, string contextManagerTypeName)
        {
            // Any existing primary and secondary parts are discarded, so secondary parts added
            // before this call are lost; add the primary first, then the secondaries.
            _dataContext.Clear();
            DataContextPart primaryPart = new DataContextPart(type, value, valueType);
            primaryPart.ApplicationData = applicationData;
            primaryPart.ContextManagerTypeName = contextManagerTypeName;

            _dataContext.Add(primaryPart);
        }

        /// <summary>
        /// Adds the primary context.
        /// </summary>
        /// <param name="primaryPart">The primary part.</param>
        public void AddPrimaryContext(DataContextPart primaryPart)
        {
            // Clearing keeps the invariant that the primary part is always at index 0, which
            // AddSecondaryContextPart and WriteDataContext both rely on.
            _dataContext.Clear();
            _dataContext.Add(primaryPart);
        }

        /// <summary>
        /// Adds a secondary context.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="value">The value.</param>
        /// <param name="valueType">Type of the value.</param>
        /// <param name="applicationData">The application data.</param>
        public void AddSecondaryContextPart(DataContextType type, string value, DataContextValueType valueType, object applicationData)
        {
            DataContextPart secondaryPart = new DataContextPart(type, value, valueType);
            secondaryPart.ApplicationData = applicationData;
            // Secondary parts inherit the context manager type of the first part, so a primary
            // context must be added first; on an empty list this index throws
            // ArgumentOutOfRangeException.
            secondaryPart.ContextManagerTypeName = _dataContext[0].ContextManagerTypeName;

            _dataContext.Add(secondaryPart);
        }

        /// <summary>
        /// Adds a secondary context.
        /// </summary>
        /// <param name="secondaryPart">The secondary part.</param>
        public void AddSecondaryContextPart(DataContextPart secondaryPart)
        {
            _dataContext.Add(secondaryPart);
        }

        /// <summary>
        /// Tries to copy all report run-time parameter values from the UI requirements
        /// object populated by the ReportUIHandler implementation. ie. after the handler
        /// has prompted the user for input.
        /// </summary>
        /// <param name="uiRequirements">The UI requirements object used by ReportUIHandler classes.</param>
        /// <param name="result">An OperationResult object describing the result of the attempted copy.</param>
        public bool TryCopyParametersFromUiRequirements(PackagedSchemeUiRequirements uiRequirements, out OperationResult result)
        {
            if (uiRequirements.ValidateParameterCurrentValues(out result))
            {
                // Cleared only after validation succeeds; on failure the earlier values stay and
                // result carries the validation messages.
                _parameterValues.Clear();

                foreach (KeyValuePair<Guid, Dictionary<string, PackagedParameterDefinition>> outputItem in uiRequirements.ParameterDefinitions)
                {
                    System.Collections.Specialized.ListDictionary values = new System.Collections.Specialized.ListDictionary();

                    foreach (PackagedParameterDefinition parameter in outputItem.Value.Values)
                    {
                        // ListDictionary.Add throws ArgumentException on a duplicate name, but
                        // names come from the keys of one dictionary per output, so they are
                        // distinct within it.
                        values.Add(parameter.Name, parameter.CurrentValue);
                    }

                    _parameterValues.Add(outputItem.Key, values);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to copy all report run-time parameter values to the UI requirements
        /// object that can be passed to the ReportUIHandler implementation to display
        /// to the user.
        /// </summary>
        /// <param name="uiRequirements">The UI requirements object used by ReportUIHandler classes.</param>
        public bool TryCopyParametersToUiRequirements(PackagedSchemeUiRequirements uiRequirements)
        {
            bool anyValues = false;
            // Returns false only when no output holds any value, so callers can tell that there is
            // nothing to restore; outputs that are empty are also skipped below.
            foreach (System.Collections.Specialized.ListDictionary paramValues in _parameterValues.Values)
            {
                if (paramValues.Count > 0)
                {
                    anyValues = true;
                    break;
                }
            }

            if (anyValues)
            {
                foreach (KeyValuePair<Guid, System.Collections.Specialized.ListDictionary> outputItem in _parameterValues)
                {
                    // Outputs with no matching id in the UI requirements are skipped, so values
                    // for outputs that no longer exist are dropped without error.
                    if (outputItem.Value.Count > 0 && uiRequirements.ParameterDefinitions.TryGetValue(outputItem.Key, out Dictionary<string, PackagedParameterDefinition> parameterSet))
                    {
                        foreach (System.Collections.DictionaryEntry paramValue in outputItem.Value)
                        {
                            if (paramValue.Key is string name)
                            {
                                // Only string values whose name still exists in the current
                                // definitions are copied back; unknown names and non-string values
                                // are silently ignored.
                                if (paramValue.Value is string value && parameterSet.TryGetValue(name, out PackagedParameterDefinition paramDef))
                                {
                                    paramDef.CurrentValue = value;
                                }
                            }
                        }
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to copy all setting values from the UI requirements
        /// object populated by the ReportUIHandler implementation. ie. after the handler
        /// has prompted the user for input.
        /// </summary>
        /// <param name="uiRequirements">The UI requirements object used by ReportUIHandler classes.</param>
        /// <param name="result">An OperationResult object describing the result of the attempted copy.</param>
        public bool TryCopySettingsFromUiRequirements(PackagedSchemeUiRequirements uiRequirements, out OperationResult result)
        {
            if (uiRequirements.ValidateSettingCurrentValues(out result))
            {
                // Both maps are cleared only after validation passes, so a failed validation
                // leaves the previous settings in place.
                _criSettings.Clear();
                _reportSettings.Clear();

                foreach (KeyValuePair<Guid, Dictionary<string, PackagedSettingGroup>> outputItem in uiRequirements.SettingGroups)
                {
                    List<RuntimeCriSetting> criSettings = new List<RuntimeCriSetting>();
                    // Built empty with String.Empty, whereas InitialiseReportSettingsFromXml
                    // builds it from stored XML.
                    RuntimeReportSettings reportSettings = new RuntimeReportSettings(String.Empty);

                    // Convert to CriSettings and ReportSettings
                    foreach (PackagedSettingGroup group in outputItem.Value.Values)
                    {
                        // Custom report item groups become one RuntimeCriSetting each; every other
                        // group type is flattened into the single RuntimeReportSettings of this
                        // output.
                        if (group.GroupType == PackagedSettingGroupType.CustomReportItem)
                        {
                            RuntimeCriSetting rSetting = new RuntimeCriSetting(group.ReportItemPath, group.CriTypeName);
                            foreach (PackagedSettingDefinition setDef in group.Settings)
                            {
                                RuntimeCriSettingValue rValue = new RuntimeCriSettingValue(setDef.Category, setDef.Name, setDef.CurrentValue);
                                rSetting.SettingValues.Add(rValue);
                            }

                            criSettings.Add(rSetting);
                        }
                        else
                        {
                            // Group types not matched below add nothing, so their values are
                            // dropped from the job without an error.
                            RuntimeReportSetting reportSetting = null;
                            if (group.GroupType == PackagedSettingGroupType.MainReport)
                            {
                                foreach (PackagedSettingDefinition setDef in group.Settings)
                                {
                                    reportSetting = new RuntimeReportSetting(setDef.Category, setDef.Name, setDef.CurrentValue);
                                    reportSettings.Add(reportSetting);
                                }
                            }
                            else if (group.GroupType == PackagedSettingGroupType.Subreport)
                            {
                                foreach (PackagedSettingDefinition setDef in group.Settings)
                                {
                                    reportSetting = new RuntimeReportSetting(setDef.Category, setDef.Name, setDef.CurrentValue, group.ReportItemPath);
                                    reportSettings.Add(reportSetting);
                                }
                            }
                            else if (group.GroupType == PackagedSettingGroupType.Shared)
                            {
                                foreach (PackagedSettingDefinition setDef in group.Settings)
                                {
                                    // SharedDefinitionId.Value throws InvalidOperationException
                                    // when a shared setting definition has no id.
                                    reportSetting = new RuntimeReportSetting(setDef.SharedDefinitionId.Value, setDef.CurrentValue);
                                    reportSettings.Add(reportSetting);
                                }
                            }
                            else if (group.GroupType == PackagedSettingGroupType.ProcessingCommand)
                            {
                                foreach (PackagedSettingDefinition setDef in group.Settings)
                                {
                                    reportSetting = new RuntimeReportSetting(setDef.Category, setDef.Name, setDef.CurrentValue, group.ReportItemPath);
                                    reportSettings.Add(reportSetting);
                                }
                            }
                        }
                    }

                    // Dictionary.Add throws on a duplicate key; keys come from SettingGroups,
                    // which is itself keyed by output id, so each output appears once.
                    _criSettings.Add(outputItem.Key, criSettings);
                    _reportSettings.Add(outputItem.Key, reportSettings);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to copy all settings values to the UI requirements
        /// object that can be passed to the ReportUIHandler implementation to display
        /// to the user.
        /// </summary>
        /// <param name="uiRequirements">The UI requirements object used by ReportUIHandler classes.</param>
        public bool TryCopySettingsToUiRequirements(PackagedSchemeUiRequirements uiRequirements)
        {
            bool anyCriSettings = false;
            foreach (List<RuntimeCriSetting> criSettings in _criSettings.Values)
            {
                if (criSettings.Count > 0)
                {
                    anyCriSettings = true;
                    break;
                }
            }

            bool anyReportSettings = false;
            // The report settings are only scanned when no CRI setting was found, since either
            // kind alone is enough to copy both.
            if (!anyCriSettings)
            {
                foreach (RuntimeReportSettings reportSettings in _reportSettings.Values)
                {
                    if (reportSettings.HasSettings)
                    {
                        anyReportSettings = true;
                        break;
                    }
                }
            }

            if (anyCriSettings || anyReportSettings)
            {
                // Both copies run even if only one kind has values; each copy only touches entries
                // whose output and group still exist.
                CopyCriSettingsToUiRequirements(uiRequirements);
                CopyReportSettingsToUiRequirements(uiRequirements);
            }

            return anyCriSettings || anyReportSettings;
        }

        /// <summary>
        /// Tries to save this job to file.
        /// </summary>
        /// <param name="fileTarget">The file target configuration.</param>
        /// <param name="result">The result.</param>
        /// <returns>A value indicating whether this object was successfully saved into file. </returns>
        public bool TrySaveJobToFile(FileTargetConfiguration fileTarget, out OperationResult result)
        {
            // If XML creation fails, result already holds that failure and is returned through
            // result.OK without any attempt to save.
            if (TryCreateJobXml(out string schemeJobXmlString, out result))
            {
                try
                {
                    PackageWriter.SaveSchemeJobToFile(fileTarget, _jobId, _jobName, schemeJobXmlString);
                    result = OperationResult.CreateOkResult();
                }
                catch (Exception ex)
                {
                    // The save error is returned as a second message after a fixed prefix, so the
                    // cause is kept alongside the context.
                    result = OperationResult.CreateFailedResult(new String[] { "SchemeJob file publishing failed:", ex.Message });
                    return false;
                }
            }

            return result.OK;
        }

        /// <summary>
        /// Tries to create job XML representation of this object.
        /// </summary>
        /// <param name="schemeJobXmlString">The resulting XML.</param>
        /// <param name="result">The result.</param>
        /// <returns>A value indicating whether the creation of the XML was successful.</returns>
        public bool TryCreateJobXml(out string schemeJobXmlString, out OperationResult result)
        {
            try
            {
                using (PackageWriter writer = PackageWriter.CreatePackageWriter())
                {
                    using (PackageWriter.SchemeJobWriter jobWriter = writer.CreateSchemeJobWriter(_jobId, _jobName, _jobDescription))
                    {
                        jobWriter.WritePackageData(_packageId, _packageItemName, _packageStore);
                        jobWriter.WriteUserData(_userId, _userAlias, _userFullName, _seatId);
                        jobWriter.WriteProductData(_productName, _productVersion);
                        // Both delivery targets are passed, and either may be null depending on
                        // which InitializeDeliveryTarget overload was called.
                        jobWriter.WriteDeliveryTarget(_fileDeliveryTarget, _azureDeliveryTarget, _overwriteOutput);

                        // The data context, parameter, report setting and CRI setting sections are
                        // written in this order, and the section order in the job XML follows it.
                        WriteDataContext(writer);
                        WriteParameterValues(writer, jobWriter.Writer);
                        WriteReportSettings(jobWriter);
                        WriteCriSettings(writer, jobWriter.Writer);

                        // The watermark element is written only when it has visible text; null,
                        // empty or whitespace values leave it out.
                        if (!String.IsNullOrWhiteSpace(_watermark))
                        {
                            jobWriter.WriteWatermarkElement(_watermark);
                        }
                    }

                    result = OperationResult.CreateOkResult();
                    // The result is read after the job writer is disposed, so that disposal can
                    // complete the job element first.
                    schemeJobXmlString = writer.GetResult();
                }
            }
            catch (Exception ex)
            {
                result = OperationResult.CreateFailedResult(new string[] { "ReportJob XML generation failed:", ex.Message });
                // On failure the out string is empty rather than null, so callers may use it
                // without a null check.
                schemeJobXmlString = String.Empty;
                return false;
            }

            return true;
        }

        #endregion Methods

        #region Internal Methods

        // Used internally to restore ReportSettings read from Output Xml
        internal void InitialiseReportSettingsFromXml(Dictionary<Guid, string> xmlSettingsMap)
        {
            if (xmlSettingsMap != null)
            {
                // The map is replaced rather than merged, so any earlier report settings are
                // discarded; a null map leaves the current settings untouched.
                _reportSettings = new Dictionary<Guid, RuntimeReportSettings>(xmlSettingsMap.Count);
                foreach (KeyValuePair<Guid, string> reportSetting in xmlSettingsMap)
                {
                    _reportSettings.Add(reportSetting.Key, new RuntimeReportSettings(reportSetting.Value));
                }
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Copy local user parameter settings into the UI requirements.
        /// </summary>
        /// <param name="uiRequirements"> The UI requirements. </param>
        private void CopyReportSettingsToUiRequirements(PackagedSchemeUiRequirements uiRequirements)
        {
            foreach (KeyValuePair<Guid, RuntimeReportSettings> outputItem in _reportSettings)
            {
                if (uiRequirements.SettingGroups.TryGetValue(outputItem.Key, out Dictionary<string, PackagedSettingGroup> settingGroup))
                {
                    PackagedSettingGroup sharedsGroup = null;

                    foreach (RuntimeReportSetting reportSetting in outputItem.Value.Settings)
                    {
                        if (reportSetting.IsShared)
                        {
                            if (sharedsGroup == null)
                            {
                                // The indexer throws KeyNotFoundException if the output has shared
                                // settings but no group under this key; it is looked up once, on
                                // the first shared setting, and reused for the rest.
                                sharedsGroup = settingGroup["~SharedSettings"];
                            }

                            // The cast unboxes SharedSettingId and throws if it is null, so shared
                            // settings are expected to always carry an id.
                            if (sharedsGroup.TryFindSettingBySharedId((Guid)reportSetting.SharedSettingId, out PackagedSettingDefinition setting))
                            {
                                setting.CurrentValue = reportSetting.Value;
                            }
                        }
                        else
                        {
                            // Report-level settings have no associated subreport and are matched
                            // to the group stored under the empty-string key; subreport settings
                            // are matched by their subreport path.
                            string groupKey = reportSetting.AssociatedSubreport ?? String.Empty;
                            if (settingGroup.TryGetValue(groupKey, out PackagedSettingGroup foundGroup))
                            {
                                if (foundGroup.TryFindSettingByName(reportSetting.Name, out PackagedSettingDefinition setting))
                                {
                                    setting.CurrentValue = reportSetting.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copy local user setting settings into the UI requirements.
        /// </summary>
        /// <param name="uiRequirements"> The UI requirements. </param>
        private void CopyCriSettingsToUiRequirements(PackagedSchemeUiRequirements uiRequirements)
        {
            foreach (KeyValuePair<Guid, List<RuntimeCriSetting>> outputItem in _criSettings)
            {
                if (uiRequirements.SettingGroups.TryGetValue(outputItem.Key, out Dictionary<string, PackagedSettingGroup> settingGroup))
                {
                    foreach (RuntimeCriSetting criSetting in outputItem.Value)
                    {
                        // CRI groups are matched by CRI name; settings whose group or name is no
                        // longer defined are skipped.
                        if (settingGroup.TryGetValue(criSetting.CriName, out PackagedSettingGroup foundGroup))
                        {
                            foreach (RuntimeCriSettingValue settingValue in criSetting.SettingValues)
                            {
                                if (foundGroup.TryFindSettingByName(settingValue.Name, out PackagedSettingDefinition setting))
                                {
                                    setting.CurrentValue = settingValue.Value;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void WriteReportSettings(PackageWriter.SchemeJobWriter jobWriter)
        {
            bool anySettings = false;
            foreach (KeyValuePair<Guid, RuntimeReportSettings> reportSetting in _reportSettings)
            {
                if (reportSetting.Value.Settings.Any())
                {
                    // The wrapper element is opened lazily on the first output that has settings,
                    // so no empty wrapper is written when there are none.
                    if (!anySettings)
                    {
                        jobWriter.Writer.WriteStartElement("SchemeSettingValues");
                        anySettings = true;
                    }

                    jobWriter.Writer.WriteStartElement("ReportSettingValues");
                    jobWriter.Writer.WriteAttributeString("OutputReportId", reportSetting.Key.ToString());

                    reportSetting.Value.WriteXml(jobWriter.Writer);

                    jobWriter.Writer.WriteEndElement();
                }
            }

            // Closes the wrapper only if it was opened, keeping the start and end elements
            // balanced.
            if (anySettings)
            {
                jobWriter.Writer.WriteEndElement();
            }
        }

        private void WriteCriSettings(PackageWriter writer, XmlWriter xmlWriter)
        {
            bool anySettings = false;
            foreach (KeyValuePair<Guid, List<RuntimeCriSetting>> criSetting in _criSettings)
            {
                if (criSetting.Value.Any())
                {
                    if (!anySettings)
                    {
                        xmlWriter.WriteStartElement("SchemeCriSettingValues");
                        anySettings = true;
                    }

                    xmlWriter.WriteStartElement("ReportCriSettingValues");
                    xmlWriter.WriteAttributeString("OutputReportId", criSetting.Key.ToString());

                    // A scoped writer is used for each output's CRI settings, so it is disposed
                    // before the enclosing element is closed.
                    using (PackageWriter.JobCriSettingsWriter jobCriSettingsWriter = writer.CreateWriter<PackageWriter.JobCriSettingsWriter>())
                    {
                        foreach (RuntimeCriSetting setting in criSetting.Value)
                        {
                            setting.WriteXml(jobCriSettingsWriter.Writer);
                        }
                    }

                    xmlWriter.WriteEndElement();
                }
            }

            // Closes the outer CRI element only if at least one output opened it.
            if (anySettings)
            {
                xmlWriter.WriteEndElement();
            }
        }

        private void WriteDataContext(PackageWriter writer)
        {
            if (_dataContext.Any())
            {
                using (PackageWriter.JobContextWriter jobContextWriter = writer.CreateWriter<PackageWriter.JobContextWriter>())
                {
                    // The id map is built from the whole list before any part is added, so every
                    // part is known to the writer before the first one is written.
                    jobContextWriter.BuildIdMap(_dataContext);

                    bool first = true;
                    // The first part in the list is written as the primary and every later one as
                    // a secondary, so list order carries meaning here.
                    foreach (DataContextPart part in _dataContext)
                    {
                        if (first)
                        {
                            jobContextWriter.AddPrimaryPart(part);
                            first = false;
                        }
                        else
                        {
                            jobContextWriter.AddSecondaryPart(part);
                        }
                    }
                }
            }
        }

        private void WriteParameterValues(PackageWriter writer, XmlWriter xmlWriter)
        {
            bool anyValues = false;
            foreach (KeyValuePair<Guid, System.Collections.Specialized.ListDictionary> outputItem in _parameterValues)
            {
                if (outputItem.Value.Count > 0)
                {
                    if (!anyValues)
                    {
                        xmlWriter.WriteStartElement("SchemeParameterValues");
                        anyValues = true;
                    }

                    xmlWriter.WriteStartElement("ReportParameterValues");
                    xmlWriter.WriteAttributeString("OutputReportId", outputItem.Key.ToString());

                    using (PackageWriter.ParameterValueWriter jobWriter = writer.CreateWriter<PackageWriter.ParameterValueWriter>())
                    {
                        foreach (System.Collections.DictionaryEntry nextParamValue in outputItem.Value)
                        {
                            // Keys and values that are not strings reach the writer as null
                            // through the as casts.
                            jobWriter.AddParameterValue(nextParamValue.Key as string, nextParamValue.Value as string);
                        }
                    }

                    xmlWriter.WriteEndElement();
                }
            }

            // Closes the outer parameter element only when one was opened, so jobs without values
            // get no empty section.
            if (anyValues)
            {
                xmlWriter.WriteEndElement();
            }
        }

        #endregion Private Methods

        #region Properties

        /// <summary>
        /// Gets the job id.
        /// </summary>
        public Guid JobId
        {
            get { return _jobId; }
        }

        /// <summary>
        /// Gets the job name.
        /// </summary>
        public string Name
        {
            get { return _jobName; }
        }

        /// <summary>
        /// Gets the job description.
        /// </summary>
        public string Description
        {
            get { return _jobDescription; }
        }

        /// <summary>
        /// Gets the package id.
        /// </summary>
        public Guid PackageId
        {
            get { return _packageId; }
        }

        /// <summary>
        /// Gets name of a job package item.
        /// </summary>
        public string PackageItemName
        {
            get { return _packageItemName; }
        }

        /// <summary>
        /// Gets the store.
        /// </summary>
        public string PackageStore
        {
            get { return _packageStore; }
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        public string UserId
        {
            get { return _userId; }
        }

        /// <summary>
        /// Gets the user alias.
        /// </summary>
        public string UserAlias
        {
            get { return _userAlias; }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        public string UserFullName
        {
            get { return _userFullName; }
        }

        /// <summary>
        /// Gets the seat ID.
        /// </summary>
        public string SeatId
        {
            get { return _seatId; }
        }

        /// <summary>
        /// Gets the name of producing product.
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        public string ProductVersion
        {
            get { return _productVersion; }
        }

        /// <summary>
        /// Gets the data context.
        /// </summary>
        public List<DataContextPart> DataContext
        {
            get { return _dataContext; }
        }

        /// <summary>
        /// Gets the file delivery target.
        /// </summary>
        public FileTargetConfiguration FileDeliveryTarget
        {
            get { return _fileDeliveryTarget; }
        }

        /// <summary>
        /// Gets or sets the Azure delivery target.
        /// </summary>
        public AzureTargetConfiguration AzureDeliveryTarget
        {
            get { return _azureDeliveryTarget; }
            set { _azureDeliveryTarget = value; }
        }

        /// <summary>
        /// Gets or sets the azure source target.
        /// </summary>
        public AzureTargetConfiguration AzureSourceTarget
        {
            get { return _azureSourceTarget; }
            set { _azureSourceTarget = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to overwrite output duplicate named files in the target.
        /// </summary>
        public bool OverwriteOutput
        {
            get { return _overwriteOutput; }
        }

        /// <summary>
        /// Gets the parameter value set.
        /// </summary>
        public Dictionary<Guid, System.Collections.Specialized.ListDictionary> ParameterValues
        {
            get { return _parameterValues; }
        }

        /// <summary>
        /// Gets the CRI setting list collection.
        /// </summary>
        public Dictionary<Guid, List<RuntimeCriSetting>> CriSettings
        {
            get { return _criSettings; }
        }

        /// <summary>
        /// Gets the report setting value set.
        /// </summary>
        public Dictionary<Guid, RuntimeReportSettings> ReportSettings
        {
            get { return _reportSettings; }
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        public string Watermark
        {
            get { return _watermark; }
            set { _watermark = value; }
        }

        #endregion Properties
    }
}
