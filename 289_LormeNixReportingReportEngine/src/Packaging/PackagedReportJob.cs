using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using System.IO;
using System.Linq;

using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Represents a job to be processed by the report printing engine.
	/// </summary>
	public class PackagedReportJob
	{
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
		private Guid _unitsSetId;
		private Guid _languageId;

		private List<DataContextPart> _dataContext;

		private ListDictionary _parameterValues;
		private List<RuntimeCriSetting> _criSettings;
		private RuntimeReportSettings _reportSettings;

		private bool _overwriteOutput;
		private string _baseFileName;

		private FileTargetConfiguration _fileDeliveryTarget;
		private AzureTargetConfiguration _azureDeliveryTarget;
		private AzureTargetConfiguration _azureSourceTarget;
		private PackagedDeliveryOptions _deliveryOptions;

		/// <summary>
		/// Creates a new ReportJob with the specified job and package ids.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		/// <param name="jobName">Short description (blank allowed).</param>
		/// <param name="jobDescription">Longer description (blank allowed).</param>
		public PackagedReportJob(Guid jobId, string jobName, string jobDescription)
		{
			_jobId = jobId;
			_jobName = jobName;
			_jobDescription = jobDescription;
			// The units and language ids start at their defaults. TryCreateJobXml writes a
			// selection only when an id differs from its default, so a default id is never stored
			// in the XML.
			_unitsSetId = UnitsConstants.DefaultId;
			_languageId = LanguageConstants.DefaultLanguageId;

			_dataContext = new List<DataContextPart>();

			_parameterValues = new ListDictionary();
			_criSettings = new List<RuntimeCriSetting>();
			// The settings start empty so that Clear, HasSettings and WriteXml can be used before
			// any settings are copied in.
			_reportSettings = new RuntimeReportSettings(string.Empty);
			// The delivery options are never null after construction, which IsPagedOutput relies
			// on.
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsDefault();
		}

		/// <summary>
		/// Load a PackagedReportJob from the specified file.
		/// </summary>
		/// <param name="file">Full file name.</param>
		/// <param name="reportJob">Loaded report job.</param>
		/// <param name="result">Operation result.</param>
		/// <returns>True if successful.</returns>
		public static bool TryLoadFromXmlFile(string file, out PackagedReportJob reportJob, out OperationResult result)
		{
			string errorMessage;

			if (PackageReader.TryLoadReportJobFromXmlFile(file, out reportJob, out errorMessage))
			{
				result = OperationResult.CreateOkResult();
				return true;
			}

			result = OperationResult.CreateFailedResult(errorMessage);
			reportJob = null;
			return false;
		}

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
		/// Gets the job's associated package id.
		/// </summary>
		public Guid PackageId
		{
			get { return _packageId; }
		}

		/// <summary>
		/// Gets the package item name.
		/// </summary>
		public string PackageItemName
		{
			get { return _packageItemName; }
		}

		/// <summary>
		/// Gets the package store.
		/// </summary>
		public string PackageStore
		{
			get { return _packageStore; }
		}

		/// <summary>
		/// Gets the UserId of the job's requester, if assigned.
		/// </summary>
		public string UserId
		{
			get { return _userId; }
		}

		/// <summary>
		/// Gets the alias of the job's requester, if assigned.
		/// </summary>
		public string UserAlias
		{
			get { return _userAlias; }
		}

		/// <summary>
		/// Gets the full name of the job's requester, if assigned.
		/// </summary>
		public string UserFullName
		{
			get { return _userFullName; }
		}

		/// <summary>
		/// Gets the seat id of the job's requester, if assigned.
		/// </summary>
		public string SeatId
		{
			get { return _seatId; }
		}

		/// <summary>
		/// Gets the product name of the job's requester, if assigned.
		/// </summary>
		public string ProductName
		{
			get { return _productName; }
		}

		/// <summary>
		/// Gets the product version of the job's requester, if assigned.
		/// </summary>
		public string ProductVersion
		{
			get { return _productVersion; }
		}

		/// <summary>
		/// Gets / sets the id of the units set that the job should use.
		/// </summary>
		public Guid UnitsSetId
		{
			get { return _unitsSetId; }
			set { _unitsSetId = value; }
		}

		/// <summary>
		/// Gets / sets the id of the language that the job should use.
		/// </summary>
		public Guid LanguageId
		{
			get { return _languageId; }
			set { _languageId = value; }
		}

		/// <summary>
		/// Gets the list of context items that this job will be contrained by at runtime.
		/// </summary>
		public List<DataContextPart> DataContext
		{
			get { return _dataContext; }
		}

		/// <summary>
		/// Gets the file delivery target specified by the job.
		/// </summary>
		public FileTargetConfiguration FileDeliveryTarget
		{
			get { return _fileDeliveryTarget; }
		}

		/// <summary>
		/// Gets / sets the Azure delivery target specified by the job.
		/// </summary>
		public AzureTargetConfiguration AzureDeliveryTarget
		{
			get { return _azureDeliveryTarget; }
			set { _azureDeliveryTarget = value; }
		}

		/// <summary>
		/// Gets / sets the Azure source target specified by the job.
		/// </summary>
		public AzureTargetConfiguration AzureSourceTarget
		{
			get { return _azureSourceTarget; }
			set { _azureSourceTarget = value; }
		}

		/// <summary>
		/// Gets the flag indicating if the job should overwrite existing output.
		/// </summary>
		public bool OverwriteOutput
		{
			get { return _overwriteOutput; }
		}

		/// <summary>
		/// Gets the base file name of the job.
		/// </summary>
		public string BaseFileName
		{
			get { return _baseFileName; }
		}

		/// <summary>
		/// Gets the parameter values associated with the job.
		/// </summary>
		public ListDictionary ParameterValues
		{
			get { return _parameterValues; }
		}

		/// <summary>
		/// Gets the cri settings associated with the job.
		/// </summary>
		public List<RuntimeCriSetting> CriSettings
		{
			get { return _criSettings; }
		}

		/// <summary>
		/// Gets the report settings associated with the job.
		/// </summary>
		public RuntimeReportSettings ReportSettings
		{
			get { return _reportSettings; }
		}

		/// <summary>
		/// Gets the delivery options of the job.
		/// </summary>
		public PackagedDeliveryOptions DeliveryOptions
		{
			get { return _deliveryOptions; }
			internal set { _deliveryOptions = value; }
		}

		/// <summary>
		/// Gets flag that indicates if the report output would be 'paged'.
		/// </summary>
		public bool IsPagedOutput
		{
			// Only PDF and ETP output count as paged. Every other presentation type is treated as
			// non-paged.
			get { return _deliveryOptions.PresentationType == OutputPresentationType.PDF || _deliveryOptions.PresentationType == OutputPresentationType.ETP; }
		}

		/// <summary>
		/// Initializes the job's report requestor.
		/// </summary>
		/// <param name="userId">User id.</param>
		/// <param name="userAlias">User alias.</param>
		/// <param name="userFullName">User full name.</param>
		/// <param name="seatId">User seat id.</param>
		public void InitializeUser(string userId, string userAlias, string userFullName, string seatId)
		{
			_userId = userId;
			_userAlias = userAlias;
			_userFullName = userFullName;
			_seatId = seatId;
		}

		/// <summary>
		/// Initializes the job's job requestor product data.
		/// </summary>
		/// <param name="productName">Product name.</param>
		/// <param name="productVersion">Product version.</param>
		public void InitializeProductData(string productName, string productVersion)
		{
			_productName = productName;
			_productVersion = productVersion;
		}

		/// <summary>
		/// Initializes the job's package data.
		/// </summary>
		/// <param name="packageId">Package id.</param>
		/// <param name="packageItemName">Package item (exploded name) name.</param>
		/// <param name="packageStore">Package store name.</param>
		public void InitializePackageData(Guid packageId, string packageItemName, string packageStore)
		{
			_packageId = packageId;
			_packageItemName = packageItemName;
			_packageStore = packageStore;
		}

		/// <summary>
		/// Initializes the job's output file target.
		/// </summary>
		/// <param name="deliveryTarget">Output target.</param>
		/// <param name="overwrite">Overwrite existing output.</param>
		/// <remarks>The base file name will be the default file name for the report engine.</remarks>
		public void InitializeDeliveryTarget(FileTargetConfiguration deliveryTarget, bool overwrite)
		{
			InitializeDeliveryTarget(deliveryTarget, null, overwrite);
		}

		/// <summary>
		/// Initializes the job's output file target.
		/// </summary>
		/// <param name="deliveryTarget">Output target.</param>
		/// <param name="baseFileName">Basic file name for the output.</param>
		/// <param name="overwrite">Overwrite existing output.</param>
		public void InitializeDeliveryTarget(FileTargetConfiguration deliveryTarget, string baseFileName, bool overwrite)
		{
			_fileDeliveryTarget = deliveryTarget;
			// A null base file name means SafeBaseFileName will fall back to the caller's default
			// name.
			_baseFileName = baseFileName;
			_overwriteOutput = overwrite;
		}

		/// <summary>
		/// Initializes the job's Azure delivery target.
		/// </summary>
		/// <param name="deliveryTarget">Output target.</param>
		/// <param name="overwrite">Overwrite existing output.</param>
		/// <remarks>The base file name will be the default file name for the report engine.</remarks>
		public void InitializeDeliveryTarget(AzureTargetConfiguration deliveryTarget, bool overwrite)
		{
			InitializeDeliveryTarget(deliveryTarget, null, overwrite);
		}

		/// <summary>
		/// Initializes the job's Azure delivery target.
		/// </summary>
		/// <param name="deliveryTarget">Output target.</param>
		/// <param name="baseFileName">Basic file name for the output.</param>
		/// <param name="overwrite">Overwrite existing output.</param>
		public void InitializeDeliveryTarget(AzureTargetConfiguration deliveryTarget, string baseFileName, bool overwrite)
		{
			_azureDeliveryTarget = deliveryTarget;
			// This shares the base file name and overwrite flag with the file target. Whichever
			// overload runs last sets both values.
			_baseFileName = baseFileName;
			_overwriteOutput = overwrite;
		}

		/// <summary>
		/// Initializes the job's delivery options for Pdf.
		/// </summary>
		/// <param name="documentAuthor">Name of user.</param>
		/// <param name="documentCreator">Target application (i.e. QuickTest).</param>
		public void InitializeDeliveryOptionsPdf(string documentAuthor, string documentCreator)
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsPdf(documentAuthor, documentCreator);
		}

		/// <summary>
		/// Initializes the job's delivery options for Xml.
		/// </summary>
		/// <param name="fileExtension">File extension to use for the output file.</param>
		public void InitializeDeliveryOptionsXml(string fileExtension)
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsXml(fileExtension);
		}

		/// <summary>
		/// Initializes the job's delivery options for Csv.
		/// </summary>
		/// <param name="delimiterType">The type of delimiter to use for the result.</param>
		/// <param name="quoteMode">The mode to use when adding quotes to the values in the result.</param>
		/// <param name="lineEnding">The mode to use when ending lines in the result.</param>
		public void InitializeDeliveryOptionsCsv(CsvDelimiterType delimiterType, CsvQuoteMode quoteMode, CsvLineEnding lineEnding)
		{
			InitializeDeliveryOptionsCsv(delimiterType, null, quoteMode, lineEnding, null);
		}

		/// <summary>
		/// Initializes the job's delivery options for Csv.
		/// </summary>
		/// <param name="delimiterType">The type of delimiter to use for the result.</param>
		/// <param name="delimiter">The character or string to use for the field delimiter.</param>
		/// <param name="quoteMode">The mode to use when adding quotes to the values in the result.</param>
		/// <param name="lineEnding">The mode to use when ending lines in the result.</param>
		public void InitializeDeliveryOptionsCsv(CsvDelimiterType delimiterType, string delimiter, CsvQuoteMode quoteMode, CsvLineEnding lineEnding)
		{
			InitializeDeliveryOptionsCsv(delimiterType, delimiter, quoteMode, lineEnding, null);
		}

		/// <summary>
		/// Initializes the job's delivery options for Csv.
		/// </summary>
		/// <param name="delimiterType">The type of delimiter to use for the result.</param>
		/// <param name="quoteMode">The mode to use when adding quotes to the values in the result.</param>
		/// <param name="lineEnding">The mode to use when ending lines in the result.</param>
		/// <param name="fileExtension">File extension to use for the output file.</param>
		public void InitializeDeliveryOptionsCsv(CsvDelimiterType delimiterType, CsvQuoteMode quoteMode, CsvLineEnding lineEnding, string fileExtension)
		{
			InitializeDeliveryOptionsCsv(delimiterType, null, quoteMode, lineEnding, fileExtension);
		}

		/// <summary>
		/// Initializes the job's delivery options for Csv.
		/// </summary>
		/// <param name="delimiterType">The type of delimiter to use for the result.</param>
		/// <param name="delimiter">The character or string to use for the field delimiter.</param>
		/// <param name="quoteMode">The mode to use when adding quotes to the values in the result.</param>
		/// <param name="lineEnding">The mode to use when ending lines in the result.</param>
		/// <param name="fileExtension">File extension to use for the output file.</param>
		public void InitializeDeliveryOptionsCsv(CsvDelimiterType delimiterType, string delimiter, CsvQuoteMode quoteMode, CsvLineEnding lineEnding, string fileExtension)
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsCsv(delimiterType, delimiter, quoteMode, lineEnding, fileExtension);
		}

		/// <summary>
		/// Initializes the job's delivery options for Etp.
		/// </summary>
		/// <param name="compressImages">Specifies if application images should be compressed.</param>
		public void InitializeDeliveryOptionsEtp(bool compressImages)
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsEtp(compressImages);
		}

		/// <summary>
		/// Initializes the job's delivery options for Html.
		/// </summary>
		public void InitializeDeliveryOptionsHtml()
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsHtml();
		}

		/// <summary>
		/// Initializes the job's delivery options for Excel.
		/// </summary>
		public void InitializeDeliveryOptionsExcel()
		{
			_deliveryOptions = PackagedDeliveryOptions.CreateDeliveryOptionsExcel();
		}

		/// <summary>
		/// Adds a primary data context item.
		/// </summary>
		/// <param name="type">Data context type.</param>
		/// <param name="value">Type specific value.</param>
		/// <param name="valueType">Value type.</param>
		/// <param name="applicationData">Optional application data.</param>
		/// <param name="contextManagerTypeName">Optional type name for context manager associated with this context type.</param>
		/// <remarks>Any existing context will be cleared.</remarks>
		public void AddPrimaryContext(DataContextType type, string value, DataContextValueType valueType, object applicationData, string contextManagerTypeName)
		{
			// The primary part must be first in the list. WriteDataContext and
			// AddSecondaryContextPart both treat index 0 as the primary, so the list is cleared
			// before the primary is added.
			_dataContext.Clear();
			var primaryPart = new DataContextPart(type, value, valueType);
			primaryPart.ApplicationData = applicationData;
			primaryPart.ContextManagerTypeName = contextManagerTypeName;
			_dataContext.Add(primaryPart);
		}

		/// <summary>
		/// Adds or updates the primary data context item.
		/// </summary>
		/// <param name="primaryPart">Data context primary part.</param>
		/// <remarks>Any existing context will be cleared.</remarks>
		public void AddPrimaryContext(DataContextPart primaryPart)
		{
			_dataContext.Clear();
			_dataContext.Add(primaryPart);
		}

		/// <summary>
		/// Adds a secondary data context item.
		/// </summary>
		/// <param name="type">Data context type.</param>
		/// <param name="value">Type specific value.</param>
		/// <param name="valueType">Value type.</param>
		/// <param name="applicationData">Optional application data.</param>
		/// <remarks>The secondary part will be related to the existing primary part.</remarks>
		public void AddSecondaryContextPart(DataContextType type, string value, DataContextValueType valueType, object applicationData)
		{
			var secondaryPart = new DataContextPart(type, value, valueType);
			secondaryPart.ApplicationData = applicationData;
			// This needs a primary part to already exist; with an empty context, indexing at 0
			// throws. The secondary part inherits the primary part's context manager type name.
			secondaryPart.ContextManagerTypeName = _dataContext[0].ContextManagerTypeName;
			_dataContext.Add(secondaryPart);
		}

		/// <summary>
		/// Adds a secondary data context item.
		/// </summary>
		/// <param name="secondaryPart">Secondary context item.</param>
		public void AddSecondaryContextPart(DataContextPart secondaryPart)
		{
			// Nothing here checks that a primary part exists. If the list is empty, this part
			// becomes the primary.
			_dataContext.Add(secondaryPart);
		}

		/// <summary>
		/// Loads parameters from an UI requirements instance.
		/// </summary>
		/// <param name="uiRequirements">Ui requirements.</param>
		/// <param name="result">Validation operation result.</param>
		/// <returns>True if successful.</returns>
		/// <remarks>Any existing parameters will be cleared.</remarks>
		public bool TryCopyParametersFromUiRequirements(PackagedReportUiRequirements uiRequirements, out OperationResult result)
		{
			// Existing values are replaced only after validation succeeds, so a failed validation
			// leaves them unchanged.
			if (uiRequirements.ValidateParameterCurrentValues(out result))
			{
				_parameterValues.Clear();
				foreach (PackagedParameterDefinition parameter in uiRequirements.ParameterDefinitions.Values)
				{
					// ListDictionary.Add throws on a duplicate key, so parameter names must be
					// unique. The dictionary keys already guarantee this.
					_parameterValues.Add(parameter.Name, parameter.CurrentValue);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Publishes the job's parameters to an UI requirements instance.
		/// </summary>
		/// <param name="uiRequirements">Ui requirements.</param>
		/// <returns>True if successful.</returns>
		public bool TryCopyParametersToUiRequirements(PackagedReportUiRequirements uiRequirements)
		{
			// Returns false when the job has no values. In that case the UI requirements keep
			// their own current values.
			if (_parameterValues.Count > 0)
			{
				foreach (DictionaryEntry entry in _parameterValues)
				{
					string parameterName = entry.Key as string;
					if (parameterName != null)
					{
						// Only string values are copied over, and names that have no matching
						// definition are skipped. This lets an older job load against a newer
						// definition.
						string parameterValue = entry.Value as string;
						PackagedParameterDefinition parameter;
						if (parameterValue != null && uiRequirements.ParameterDefinitions.TryGetValue(parameterName, out parameter))
						{
							parameter.CurrentValue = parameterValue;
						}
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Loads/transfers settings from an UI requirements instance and clears any existing settings.
		/// </summary>
		/// <param name="uiRequirements">Ui requirements.</param>
		/// <param name="result">OperationResult</param>
		/// <returns>True if successful.</returns>
		public bool TryCopySettingsFromUiRequirements(PackagedReportUiRequirements uiRequirements, out OperationResult result)
		{
			if (uiRequirements.ValidateSettingCurrentValues(out result))
			{
				// Both collections are cleared only after validation passes, so a failed
				// validation keeps the previous settings.
				_criSettings.Clear();
				_reportSettings.Clear();

				foreach (PackagedSettingGroup settingGroup in uiRequirements.SettingGroups.Values)
				{
					// CRI groups become RuntimeCriSetting entries keyed by report item path. All
					// other group types go into the flat report settings list.
					if (settingGroup.GroupType == PackagedSettingGroupType.CustomReportItem)
					{
						RuntimeCriSetting criSettings = new RuntimeCriSetting(settingGroup.ReportItemPath, settingGroup.CriTypeName);
						foreach (PackagedSettingDefinition customSettings in settingGroup.Settings)
						{
							RuntimeCriSettingValue settingValue = new RuntimeCriSettingValue(customSettings.Category, customSettings.Name, customSettings.CurrentValue);
							criSettings.SettingValues.Add(settingValue);
						}

						_criSettings.Add(criSettings);
					}
					else
					{
						RuntimeReportSetting setting = null;
						if (settingGroup.GroupType == PackagedSettingGroupType.MainReport)
						{
							foreach (PackagedSettingDefinition reportSettings in settingGroup.Settings)
							{
								setting = new RuntimeReportSetting(reportSettings.Category, reportSettings.Name, reportSettings.CurrentValue);
								_reportSettings.Add(setting);
							}
						}
						else if (settingGroup.GroupType == PackagedSettingGroupType.Subreport)
						{
							foreach (PackagedSettingDefinition subreportSettings in settingGroup.Settings)
							{
								setting = new RuntimeReportSetting(subreportSettings.Category, subreportSettings.Name, subreportSettings.CurrentValue, settingGroup.ReportItemPath);
								_reportSettings.Add(setting);
							}
						}
						else if (settingGroup.GroupType == PackagedSettingGroupType.Shared)
						{
							foreach (PackagedSettingDefinition sharedSettings in settingGroup.Settings)
							{
								// Shared settings are stored by their shared definition id rather
								// than by category and name. This assumes SharedDefinitionId has a
								// value; if it is null, .Value throws.
								setting = new RuntimeReportSetting(sharedSettings.SharedDefinitionId.Value, sharedSettings.CurrentValue);
								_reportSettings.Add(setting);
							}
						}
						else if (settingGroup.GroupType == PackagedSettingGroupType.ProcessingCommand)
						{
							foreach (PackagedSettingDefinition processingSettings in settingGroup.Settings)
							{
								setting = new RuntimeReportSetting(processingSettings.Category, processingSettings.Name, processingSettings.CurrentValue, settingGroup.ReportItemPath);
								_reportSettings.Add(setting);
							}
						}
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Publishes report and cri settings of the job to an UI requirements instance which must match.
		/// </summary>
		/// <param name="uiRequirements">Ui requirements.</param>
		/// <returns>True if successful.</returns>
		public bool TryCopySettingsToUiRequirements(PackagedReportUiRequirements uiRequirements)
		{
			if (_criSettings.Count > 0 || _reportSettings.HasSettings)
			{
				// If either collection has content, both copy steps run. Each step tolerates an
				// empty source.
				CopyCriSettingsToUiRequirements(uiRequirements);
				CopyReportSettingsToUiRequirements(uiRequirements);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serializes the job to the specified file target.
		/// </summary>
		/// <param name="fileTarget">Output target.</param>
		/// <param name="result">Operation result.</param>
		/// <returns>True if successful.</returns>
		public bool TrySaveJobToFile(FileTargetConfiguration fileTarget, out OperationResult result)
		{
			string reportJobXml;
			if (TryCreateJobXml(out reportJobXml, out result))
			{
				try
				{
					PackageWriter.SaveReportJobToFile(fileTarget, _jobId, _jobName, reportJobXml);
				}
				catch (Exception exception)
				{
					// The result replaces the OK result from XML creation, so the method returns
					// false.
					result = OperationResult.CreateFailedResult("ReportJob file publishing failed:", exception.Message);
					return false;
				}

				result = OperationResult.CreateOkResult();
			}

			// This returns the result from TryCreateJobXml when XML creation failed, or the save
			// outcome otherwise.
			return result.OK;
		}

		/// <summary>
		/// Creates the Xml representation of the packages report definition using default XmlWriter open options.
		/// </summary>
		/// <param name="reportJobXmlString">Xml string representation of the report definition instance.</param>
		/// <param name="result">Operation result.</param>
		/// <returns>True if successful.</returns>
		public bool TryCreateJobXml(out string reportJobXmlString, out OperationResult result)
		{
			try
			{
				using (var writer = PackageWriter.CreatePackageWriter())
				{
					using (var jobWriter = writer.CreateReportJobWriter(_jobId, _jobName, _jobDescription))
					{
						jobWriter.WritePackageData(_packageId, _packageItemName, _packageStore);
						jobWriter.WriteUserData(_userId, _userAlias, _userFullName, _seatId);
						jobWriter.WriteProductData(_productName, _productVersion);
						// Default ids are left out of the XML. A loader is expected to fall back
						// to the defaults when the element is missing.
						if (_unitsSetId != UnitsConstants.DefaultId)
						{
							jobWriter.WriteUnitsSelection(_unitsSetId);
						}

						if (_languageId != LanguageConstants.DefaultLanguageId)
						{
							jobWriter.WriteLanguageSelection(_languageId);
						}

						jobWriter.WriteDeliveryTarget(_fileDeliveryTarget, _azureDeliveryTarget, _baseFileName, _overwriteOutput);
						jobWriter.WriteDeliveryOptions(_deliveryOptions);

						// The data context, parameters and CRI settings are written through the
						// package writer, while report settings go through the job writer. The
						// order of these calls sets the element order in the XML.
						WriteDataContext(writer);
						WriteParameterValues(writer);
						WriteReportSettings(jobWriter);
						WriteCriSettings(writer);
					}

					result = OperationResult.CreateOkResult();
					// The result string is read only after the job writer has been disposed, so
					// that the job element is complete.
					reportJobXmlString = writer.GetResult();
				}
			}
			catch (Exception exception)
			{
				result = OperationResult.CreateFailedResult("ReportJob XML generation failed:", exception.Message);
				// On failure the out string is empty rather than null.
				reportJobXmlString = string.Empty;
				return false;
			}

			return true;
		}

		internal void InitialiseReportSettingsFromXml(string settingsXml)
		{
			// This replaces the settings instance instead of clearing it, so any reference held
			// elsewhere to the old instance is no longer updated.
			_reportSettings = new RuntimeReportSettings(settingsXml);
		}

		internal string SafeBaseFileName(string defaultName)
		{
			// A null or empty stored name falls back to defaultName. For example, if the stored
			// name is null and defaultName is "Report", the name used is "Report".
			string baseFileName = string.IsNullOrEmpty(_baseFileName) ? defaultName : _baseFileName;
			string safeFileName;
			if (PathHelper.ReplaceInvalidFileNameCharacters(baseFileName, out safeFileName))
			{
				return safeFileName;
			}

			// If no replacement happened, the name is returned unchanged.
			return baseFileName;
		}

		private void CopyReportSettingsToUiRequirements(PackagedReportUiRequirements uiRequirements)
		{
			PackagedSettingGroup sharedSettingGroup = null;

			foreach (RuntimeReportSetting sharedSetting in _reportSettings.Settings)
			{
				//  Get the parent group to make the changes in.
				if (sharedSetting.IsShared)
				{
					if (sharedSettingGroup == null)
					{
						// This indexer throws KeyNotFoundException if the requirements have no
						// "~SharedSettings" group. The lookup runs once, on the first shared
						// setting.
						sharedSettingGroup = uiRequirements.SettingGroups["~SharedSettings"];
					}

					//  For backward compatibility, we can't rely on the exist of the shared setting definition...
					//   for example, we might make a setting required/unrequired in the next verion and then the new
					//   definition would expect the setting while the old job wouldn't set it...  so if we can't find
					//   the setting, we should ignore having found/updated it...
					PackagedSettingDefinition sharedSettingDefinition;
					if (sharedSettingGroup.TryFindSettingBySharedId(sharedSetting.SharedSettingId.Value, out sharedSettingDefinition))
					{
						sharedSettingDefinition.CurrentValue = sharedSetting.Value;
					}
				}
				else
				{
					//  Get the parent group to make the changes in.
					string associatedSubreport = sharedSetting.AssociatedSubreport ?? string.Empty;
					PackagedSettingGroup reportItemSettingGroup;
					PackagedSettingDefinition reportSettingDefinition;
					if (uiRequirements.SettingGroups.TryGetValue(associatedSubreport, out reportItemSettingGroup))
					{
						if (reportItemSettingGroup.TryFindSettingByName(sharedSetting.Name, out reportSettingDefinition))
						{
							reportSettingDefinition.CurrentValue = sharedSetting.Value;
						}
					}
				}
			}
		}

		private void CopyCriSettingsToUiRequirements(PackagedReportUiRequirements uiRequirements)
		{
			// CRI settings are matched to groups by CriName, which must equal the setting group
			// key.
			foreach (RuntimeCriSetting criSetting in _criSettings)
			{
				PackagedSettingGroup reportItemGroup;

				//  For backward compatibility, we can't rely on the exist of the setting group...
				//   for example, we might remove a cri from the report in the next version and then the new
				//   definition wouldn't have the setting group while the old job would expect it...
				if (uiRequirements.SettingGroups.TryGetValue(criSetting.CriName, out reportItemGroup))
				{
					foreach (RuntimeCriSettingValue criSettings in criSetting.SettingValues)
					{
						PackagedSettingDefinition reportItemSettings;

						//  For backward compatibility, we can't rely on the exist of the setting definition...
						//   for example, we might remove a setting from the setting group in the next version and then
						//   the new definition wouldn't have the setting definition while the old job would expect it...
						if (reportItemGroup.TryFindSettingByName(criSettings.Name, out reportItemSettings))
						{
							reportItemSettings.CurrentValue = criSettings.Value;
						}
					}
				}
			}
		}

		private void WriteReportSettings(PackageWriter.ReportJobWriter jobWriter)
		{
			//  Only write the settings if we have some...
			if (_reportSettings.Settings.Any())
			{
				_reportSettings.WriteXml(jobWriter.Writer);
			}
		}

		private void WriteCriSettings(PackageWriter writer)
		{
			//  Only write the settings if we have some...
			if (_criSettings.Any())
			{
				using (var criSettingsWriter = writer.CreateWriter<PackageWriter.JobCriSettingsWriter>())
				{
					foreach (RuntimeCriSetting criSettings in _criSettings)
					{
						criSettings.WriteXml(criSettingsWriter.Writer);
					}
				}
			}
		}

		private void WriteDataContext(PackageWriter writer)
		{
			//  Only write the value lists if we at least one...
			if (_dataContext.Any())
			{
				using (var jobContextWriter = writer.CreateWriter<PackageWriter.JobContextWriter>())
				{
					// The id map is built from all parts before any part is written.
					jobContextWriter.BuildIdMap(_dataContext);

					// The first part is written as the primary part and all later parts as
					// secondary, which matches the order that AddPrimaryContext sets up.
					bool isPrimary = true;
					foreach (DataContextPart contextPart in _dataContext)
					{
						if (isPrimary)
						{
							jobContextWriter.AddPrimaryPart(contextPart);
							isPrimary = false;
						}
						else
						{
							jobContextWriter.AddSecondaryPart(contextPart);
						}
					}
				}
			}
		}

		private void WriteParameterValues(PackageWriter writer)
		{
			//  Only write the values if we have some...
			if (_parameterValues.Count > 0)
			{
				using (var pvWriter = writer.CreateWriter<PackageWriter.ParameterValueWriter>())
				{
					foreach (DictionaryEntry entry in _parameterValues)
					{
						// A key or value that is not a string is passed as null by the as casts.
						pvWriter.AddParameterValue(entry.Key as string, entry.Value as string);
					}
				}
			}
		}
	}
}
