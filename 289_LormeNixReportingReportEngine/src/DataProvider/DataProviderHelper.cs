/*
 * Finds output data provider assemblies, loads and caches each provider and its context manager
 * under a "Region=<key>" connection string, and converts data-context parts from one context
 * manager to another. The static constructor builds RegionMappings, either from the preloaded
 * provider map (also filling the caches) or from file names in the program folder. A load resolves
 * region, then assembly file name, then a factory created by full type name, and caches the
 * result. CacheContextManager also indexes each manager by full type name and alias, and the
 * conversion methods look managers up only there, so a manager must be loaded before a conversion
 * that names its type can succeed. Other members read report templates for connections and
 * subreport ids, and reflect over assemblies to build command descriptors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	public static class DataProviderHelper
	{
		#region Internal Data Structures
		/// <summary>
		/// Pairs a lowercased region key with the file name of the provider assembly for that
		/// region, plus the display name and description shown for it.
		/// </summary>
		public class DataProviderRegionMapping
		{
			private string _regionKey;
			private string _assemblyName;
			private string _displayName;
			private string _description;
			/// <summary>
			/// Starts true. LoadDataProviderContextManager sets it false when the region's context
			/// manager fails to load, and UpdateRegionDisplayNames skips mappings marked false.
			/// </summary>
			private bool _isValid;
			
			#region Accessors

			public string RegionKey
			{
				get { return _regionKey; }
			}

			public string AssemblyName
			{
				get { return _assemblyName; }
			}

			public string DisplayName
			{
				get { return _displayName; }
			}

			public string Description
			{
				get { return _description; }
			}

			public bool IsValid
			{
				get { return _isValid; }
				set { _isValid = value; }
			}

			#endregion

			/// <summary>
			/// The display name comes from a resource named after the region as given. If that
			/// resource is missing, the region name itself is used. For example, "Ofs" looks up
			/// "DataProviderRegionDisplayName_Ofs" and stores the key "ofs".
			/// </summary>
			public DataProviderRegionMapping(string regionName, string assemblyName)
			{
				string lookupResourceName = "DataProviderRegionDisplayName_" + regionName;
				_displayName = EngineResourceHelper.GetResourceString(lookupResourceName);

				// if we did not get any data from resources, our resource lookup function returns the lookup key
				if (_displayName == lookupResourceName)
					_displayName = regionName; // default to the region key

				// Lowercased so that ordinal comparisons with GetRegionFromConnectionString
				// output, which is also lowercased, can match.
				_regionKey = regionName.ToLowerInvariant();
				_assemblyName = assemblyName;
				_isValid = true;
			}

			/// <summary>
			/// A blank provider name keeps the resource-based name. The description is always
			/// replaced, even when the provider returns null.
			/// </summary>
			internal void UpdateDisplayData(IDataProviderInfo dataProviderInfo)
			{
				string name = dataProviderInfo.DisplayName();
				if (!string.IsNullOrWhiteSpace(name))
					_displayName = name;
				_description = dataProviderInfo.Description();
			}
		}

		#endregion

		/// <summary>
		/// Compared with a part's ContextManagerTypeName and ContextManagerResolvedFrom in
		/// IsContextFromOrForStructureContextManager.
		/// </summary>
		private const string _structureContextManagerTypeName = "LormeNix.Structure.Reporting.OfsDataProvider.OfsContextManager";

		#region Public Constants

		/// <summary>
		/// Matched after trimming and without regard to case by IsFromContextSourceSpecified, so "
		/// [fromcontext] " matches.
		/// </summary>
		public const string FromContextSource = "[FromContext]";
		/// <summary>
		/// Only report data sources whose provider name equals this value exactly, case included,
		/// are gathered as connections or context managers.
		/// </summary>
		public const string LormeNixDataProviderName = "LormeNix";
		public const string InternalDataProviderName = "Internal";
		/// <summary>
		/// Command text that GetAvailableCommands sends through the provider's connection.
		/// </summary>
		public const string AvailableCommandsQuery = "SHOW AVAILABLE SOURCES";
		/// <summary>
		/// Equals what MakeConnectionStringFromRegionKey("ofs") builds.
		/// </summary>
		public const string StructureDataProviderConnectionString = @"Region=ofs";
		/// <summary>
		/// Prefix of every connection string built here. GetRegionFromConnectionString matches it
		/// without regard to case.
		/// </summary>
		private const string _regionKeyRoot = @"Region=";

		#endregion

		#region Fields

		/// <summary>
		/// Set at the start of UpdateRegionDisplayNames, so each later call does nothing.
		/// </summary>
		private static bool _regionDisplayNameUpdateDone;
		/// <summary>
		/// Filled only by the static constructor, in discovery order. Lookups scan the list and
		/// return the first match.
		/// </summary>
		private static List<DataProviderRegionMapping> _regionMappings = new List<DataProviderRegionMapping>();
		/// <summary>
		/// Returns the live list, so a change a caller makes affects every later lookup.
		/// </summary>
		public static List<DataProviderRegionMapping> RegionMappings { get { return _regionMappings; } }

		/// <summary>
		/// Regions GetAssemblyName still resolves when no mapping matches.
		/// </summary>
		private const string _regionUnitTest = "unittest";
		private const string _regionUnitTestBad = "unittestbad";
		/// <summary>
		/// File name ending used both to find provider assemblies in the program folder and to cut
		/// the region key out of a file name.
		/// </summary>
		private const string _dataProviderAssemblySuffix = "OutputDataProvider.dll";
		/// <summary>
		/// Provider cache keyed by the exact connection string. "Region=ofs" and "region=OFS" are
		/// separate keys even though both resolve to the region "ofs".
		/// </summary>
		private static Dictionary<string, IOutputDataProvider> _dataProviderDic = new Dictionary<string, IOutputDataProvider>();
		/// <summary>
		/// Context manager cache keyed by connection string. Entries are added only through
		/// CacheContextManager.
		/// </summary>
		private static Dictionary<string, IContextManager> _contextManagerDic = new Dictionary<string, IContextManager>();
		/// <summary>
		/// Maps a manager's full runtime type name, and each of its alias names, to the manager.
		/// When several managers share a name, the last one cached wins.
		/// </summary>
		private static Dictionary<string, IContextManager> _contextManagerByTypeMap = new Dictionary<string, IContextManager>();
		/// <summary>
		/// Maps each full type name or alias to one shared set that holds the full name and all
		/// aliases of the same manager.
		/// </summary>
		private static Dictionary<string, HashSet<string>> _equivalentContextManagerMap = new Dictionary<string, HashSet<string>>();
		/// <summary>
		/// Flag that TryGetSubsetOfItemsFromCompatibleContextManager checks so that it does not
		/// re-enter itself.
		/// </summary>
		private static bool _convertingContext = false;

		#endregion

		/// <summary>
		/// With preloaded providers, each provider's region, provider and context manager are
		/// registered at once. Dictionary.Add throws on a repeated connection string, and an
		/// exception here makes the type unusable. Without preloaded providers, only region
		/// mappings are built, and providers load later on demand through LoadDataProvider.
		/// </summary>
		static DataProviderHelper()
		{
			// probe the directory for data provider assemblies
			if (DataProviderPreloadingHelper.PreloadedDataProviderMap.Count > 0)
			{
				foreach (var item in DataProviderPreloadingHelper.PreloadedDataProviderMap)
				{
					IPreloadableDataProvider dataProvider = item.Key;
					IContextManager contextManager = item.Value;

					// This key keeps its original case. For example,
					// "My.Sample.OfsOutputDataProvider.dll" gives "Ofs", so the cache key is
					// "Region=Ofs", while the mapping stores "ofs".
					string regionKey = GetRegionFromAssemblyName(dataProvider.AssemblyName);
					_regionMappings.Add(new DataProviderRegionMapping(regionKey, dataProvider.AssemblyName));

					var connectionString = MakeConnectionStringFromRegionKey(regionKey);
					// Each preloaded provider must also implement IOutputDataProvider, or the cast
					// throws InvalidCastException.
					_dataProviderDic.Add(connectionString, (IOutputDataProvider) dataProvider);
					CacheContextManager(connectionString, contextManager);
				}
			}
			else
			{
				// Scans the top level of the program folder for "*OutputDataProvider.dll". No
				// assembly is loaded at this point.
				foreach (var dllPath in
					Directory.EnumerateFiles(PathHelper.ProgramFolder, "*" + _dataProviderAssemblySuffix, SearchOption.TopDirectoryOnly))
				{
					var assemblyName = Path.GetFileName(dllPath);
					string regionKey = GetRegionFromAssemblyName(assemblyName);
					_regionMappings.Add(new DataProviderRegionMapping(regionKey, assemblyName));
				}
			}
		}

		/// <summary>
		/// Splits on commas and takes the first part that begins with "Region=" once trimmed. The
		/// text between the first and second '=' is returned lowercased. For example, "Server=x,
		/// REGION=Ofs" gives "ofs", and "Region=a=b" gives "a". Returns null when no part names a
		/// region.
		/// </summary>
		public static string GetRegionFromConnectionString(string connectionString)
		{
			// Validate the input
			var connectionStringItems = connectionString.Split(',');
			foreach (string csPart in connectionStringItems)
			{
				if (csPart.Trim().StartsWith(_regionKeyRoot, StringComparison.OrdinalIgnoreCase))
				{
					// Indexing at 1 cannot go out of range, because the part is known to contain
					// '='. "Region=" on its own gives an empty string.
					return csPart.Trim().Split('=')[1].ToLowerInvariant();
				}
			}
			return null;
		}

		/// <summary>
		/// Neither lowercases nor checks the key, so the result keeps the case of the caller's key.
		/// </summary>
		public static string MakeConnectionStringFromRegionKey(string regionKey)
		{
			return _regionKeyRoot + regionKey;
		}

		/// <summary>
		/// Returns true only when the provider implements IRequiresPrerequisiteProcessing and the
		/// public GetPrerequisiteProcessingCommand found on its runtime type is declared by some
		/// type other than BaseOutputDataProvider.
		/// </summary>
		public static bool SupportsPrerequisites(IOutputDataProvider dataProvider)
		{
			if (!(dataProvider is IRequiresPrerequisiteProcessing))
				return false;
            
			MethodInfo getPreProcessingCommandMethodInfo = dataProvider.GetType().GetMethod("GetPrerequisiteProcessingCommand");
			if (getPreProcessingCommandMethodInfo == null)
				return false;
			return (getPreProcessingCommandMethodInfo.DeclaringType != typeof(BaseOutputDataProvider));
		}

		/// <summary>
		/// Parses the template and reports the first data source found by
		/// TryGetFirstDataProviderSpec. Both out values are null when parsing yields no report or
		/// no source matches.
		/// </summary>
		public static bool TryGetFirstDataProviderSpecification(Guid id, string template, bool lormenixOnly, out string dataProvider, out string connectionString)
		{
			var parser = new RDLParser(template, id);
			Report report = parser.Parse();
			if (report != null && TryGetFirstDataProviderSpec(report.ReportDefinition, lormenixOnly, out dataProvider, out connectionString))
			{
				return true;
			}
			dataProvider = null;
			connectionString = null;
			return false;
		}

		/// <summary>
		/// Load failures are logged and give an empty list, the same result as a manager that
		/// supports no context types.
		/// </summary>
		public static List<DataContextType> RetrieveSupportedContextTypes(string connectionString)
		{
			try
			{
				return RetrieveSupportedContextTypes(LoadContextManager(connectionString));
			}
			catch (Exception ex)
			{
				Connector.LogException(ex);
			}

			return new List<DataContextType>();
		}

		/// <summary>
		/// Copies the manager's collection into a new list. A null manager, or a null collection
		/// from it, gives an empty list.
		/// </summary>
		public static List<DataContextType> RetrieveSupportedContextTypes(IContextManager contextManager)
		{
			var retVal = new List<DataContextType>();
			if (contextManager != null)
			{
				ReadOnlyCollection<DataContextType> contextTypes = contextManager.GetSupportedContextTypes();
				if (contextTypes != null)
					retVal = new List<DataContextType>(contextTypes);
			}
			return retVal;
		}

		#region Internal Methods

		/// <summary>
		/// Searches the report's own data sources in dictionary order, then the subreports depth
		/// first. It returns the first source that qualifies, with its provider name and connection
		/// string.
		/// </summary>
		internal static bool TryGetFirstDataProviderSpec(ReportDefn report, bool lormenixOnly, out string dataProvider, out string connectionString)
		{
			if (report.DataSourcesDefn != null)
			{
				foreach (var dataSource in report.DataSourcesDefn.Items.Values)
				{
					dataProvider = dataSource.ConnectionProperties.DataProvider;
					connectionString = dataSource.ConnectionProperties.ConnectstringValue;

					// Sources with no provider name are skipped. When lormenixOnly is set, only
					// the "LormeNix" provider is accepted, and subreports are searched only after
					// the report's own sources.
					if (!string.IsNullOrEmpty(dataProvider))
						if (!lormenixOnly || dataProvider == LormeNixDataProviderName)
							return true;
				}
			}
			if (report.ContainedSubReports != null)
			{
				foreach (var subreport in report.ContainedSubReports)
				{
					// Subreports without a parsed definition are skipped.
					if ((subreport.ReportDefn != null)
					    && TryGetFirstDataProviderSpec(subreport.ReportDefn, lormenixOnly, out dataProvider, out connectionString))
						return true;
				}
			}
			dataProvider = null;
			connectionString = null;
			return false;
		}

		#endregion

		#region Data Provider and Context Manager Creation

		/// <summary>
		/// Returns an empty list when the parsed report has no definition. Otherwise it returns
		/// every provider that loads for the template's connections.
		/// </summary>
		public static List<IOutputDataProvider> GetDataProvidersFromTemplate(Guid id, string template)
		{
			var parser = new RDLParser(template, id);
			var report = parser.Parse();

			if (report.ReportDefinition != null)
				return GetDataProvidersFromReport(report.ReportDefinition);

			return new List<IOutputDataProvider>(0);
		}

		/// <summary>
		/// Collects the distinct connection strings of the report and all nested subreports, then
		/// loads each one through the cache. Providers that fail to load are logged and left out,
		/// so the list can be shorter than the number of connections.
		/// </summary>
		public static List<IOutputDataProvider> GetDataProvidersFromReport(ReportDefn reportDef)
		{
			var connections = new Dictionary<string, string>();

			GetDataProviderConnectionsFromReport(reportDef, connections);

			var providers = new List<IOutputDataProvider>();
			foreach (var connection in connections.Keys)
			{
				IOutputDataProvider provider;
				try
				{
					provider = LoadDataProvider(connection);
				}
				catch (Exception ex)
				{
					provider = null;
					Connector.LogException(ex);
				}
				if (provider != null)
					providers.Add(provider);
			}

			return providers;
		}

		/// <summary>
		/// Merges dynamic settings of all providers that implement
		/// IDataProviderReportSettingsHelper. A later provider's setting replaces an earlier one
		/// with the same Id.
		/// </summary>
		public static Dictionary<Guid, IDataProviderReportSetting> GetDataProviderSettings(List<IOutputDataProvider> dataProviders)
		{
			var settings = new Dictionary<Guid, IDataProviderReportSetting>();
			foreach (var dp in dataProviders)
			{
				var helper = dp as IDataProviderReportSettingsHelper;
				if (helper != null)
				{
					var dynamicSettings = helper.GetDynamicSettings();
					if (dynamicSettings != null)
						foreach (var setting in dynamicSettings)
							settings[setting.Id] = setting;
				}
			}

			return settings;
		}

		/// <summary>
		/// Rebuilds the whole settings dictionary on each call and returns null when no setting has
		/// the given Id.
		/// </summary>
		public static IDataProviderReportSetting GetDataProviderSettingById(List<IOutputDataProvider> dataProviders, Guid settingId)
		{
			var dictionary = GetDataProviderSettings(dataProviders);
			IDataProviderReportSetting drs;
			if (dictionary != null && dictionary.TryGetValue(settingId, out drs))
				return drs;

			return null;
		}

		/// <summary>
		/// Returns the key collection of a local dictionary that holds the distinct connection
		/// strings of the template.
		/// </summary>
		public static ICollection<string> GetDataProviderConnectionsFromReport(Guid id, string template)
		{
			var connections = new Dictionary<string, string>();
			var parser = new RDLParser(template, id);
			var report = parser.Parse();
			GetDataProviderConnectionsFromReport(report.ReportDefinition, connections);

			return connections.Keys;
		}

		#region Context Conversion Methods
		/// <summary>
		/// Takes the data contexts of the report and if the active context type is different than that of the report, 
		/// converts the contexts to the appropriate data context scheme.
		/// </summary>
		/// <param name="report">The report containing the data contexts.</param>
		/// <param name="currentDataSource">Data Source.</param>
		/// <param name="contextManager">The current context manager.</param>
		/// <returns>A collection of context parts that coincide with the data context requested by this data source.</returns>
		public static ReadOnlyCollection<DataContextPart> DefineCurrentContextParts(Report report,
			DataSourceDefn currentDataSource, IContextManager contextManager)
		{
			// Stays null when the manager or the report is null. Otherwise it starts as the
			// report's own contexts.
			ReadOnlyCollection<DataContextPart> contextParts = null;
			if (contextManager != null && report != null)
			{
				contextParts = report.DataContexts;

				List<IOutputDataProvider> outputDataProviders;
				// The providers, and so the primary context manager, come from the host report
				// when a subreport is being processed.
				if (report.IsProcessingSubreport) // if this report is a subreport, we need to check the settings of the host report definition
					outputDataProviders = GetDataProvidersFromReport(report.OriginalSubreportState.HostReportDefinition);
				else
					outputDataProviders = GetDataProvidersFromReport(report.ReportDefinition);
				if (outputDataProviders.Count > 0)
				{
					// The first provider found is taken as the primary one. Its context manager is
					// found through the region mapping of its assembly.
					var primaryContextManager = LoadDataProviderContextManager(outputDataProviders[0]);

					var primaryDataSource = report.PrimaryDataSource;
					if (primaryContextManager != null)
					{
						bool contextTypesMatch = IsSameContextManagerType(primaryContextManager, contextManager);
						bool isContextCompatible = AreContextDefinitionsCompatible(primaryDataSource,
						                                                           currentDataSource);
						// Conversion runs when the manager types differ or the two data sources do
						// not share compatible context definitions. Otherwise report.DataContexts
						// are returned unchanged.
						if (!contextTypesMatch || !isContextCompatible)
						{
							IList<DataContextType> allowedPrimaryTypes = ReportingDataProvider.GetAllowedContextTypesForReport(report);

							contextParts = new ReadOnlyCollection<DataContextPart>(ConvertReportInternalContextParts(primaryContextManager,
								contextManager, currentDataSource, allowedPrimaryTypes, report.DataContexts));
						}
					}
				}
			}
			return contextParts;
		}

		/// <summary>
		/// Treats the first original part as the primary part. When the data source names no
		/// primary type, the work goes to ConvertContextParts. When the managers match and the
		/// primary part already has the data source's primary type, all parts are copied. Otherwise
		/// the primary part is converted and the remaining parts follow it. If the primary part
		/// cannot be converted, the originals are kept only when the target manager does not
		/// implement IConvertContext. When it does implement IConvertContext, the result is empty.
		/// </summary>
		public static IList<DataContextPart> ConvertReportInternalContextParts(IContextManager primaryContextManager, 
			IContextManager targetContextManager, DataSourceDefn currentDataSource,
			IList<DataContextType> allowedPrimaryContextTypes, ReadOnlyCollection<DataContextPart> originalContext)
		{
			if ((currentDataSource.PrimaryContextType == DataContextType.Unknown) ||
				(currentDataSource.PrimaryContextType == DataContextType.None))
			{
				return ConvertContextParts(primaryContextManager, targetContextManager,
					allowedPrimaryContextTypes, originalContext);
			}

			// A null original context counts as empty, which gives an empty result.
			int originalCount = originalContext == null ? 0 : originalContext.Count;
			var contextParts = new List<DataContextPart>(originalCount);
			var originalPrimaryPart = originalCount > 0 ? originalContext[0] : null;
			if (originalPrimaryPart != null && IsSameContextManagerType(primaryContextManager, targetContextManager) &&
				originalPrimaryPart.ContextType == currentDataSource.PrimaryContextType)
			{
				contextParts.AddRange(originalContext);
			}
			else if (originalCount > 0)
			{
				DataContextPart convertedPrimaryPart;
				// TryConvertContextPart looks this full type name up in _contextManagerByTypeMap,
				// so the target manager must already be cached.
				string targetManagerTypeName = targetContextManager.GetType().FullName;
				if (TryConvertContextPart(originalPrimaryPart, targetManagerTypeName, 
					currentDataSource.PrimaryContextType, currentDataSource.AllowedContextTypes, out convertedPrimaryPart))
				{
					contextParts.Add(convertedPrimaryPart);
					if (originalCount > 1)
					{
						// convert the rest of the context if needed
						var secondaryContext = new List<DataContextPart>(originalContext);
						secondaryContext.RemoveAt(0);
						// Uses the data source's secondary type. When that type is Unknown or
						// None, the type of the first remaining part is used instead.
						DataContextType secondaryType = currentDataSource.SecondaryContextType;
						if (secondaryType == DataContextType.Unknown || secondaryType == DataContextType.None)
						{
							secondaryType = secondaryContext[0].ContextType;
						}

						IEnumerable<DataContextPart> convertedSecondaryParts;
						string primaryManagerTypeName = primaryContextManager.GetType().FullName;
						// If the secondary parts cannot be converted, the result holds only the
						// converted primary part.
						if (TryConvertSecondaryContextParts(secondaryContext, primaryManagerTypeName,
							convertedPrimaryPart, secondaryType, out convertedSecondaryParts ))
						{
							contextParts.AddRange(convertedSecondaryParts);
						}
					}
				}
				else // couldn't find any context to work with, check for compatibility before giving up
				{
					if (!IsContextConversionSupported(targetContextManager))
						contextParts.AddRange(originalContext);
				}
			}

			return contextParts;
		}

		/// <summary>
		/// Works like ConvertReportInternalContextParts, but without a data source. The primary
		/// part is converted to its own context type within the caller's allowed types, and the
		/// secondary type is taken from the second original part.
		/// </summary>
		public static IList<DataContextPart> ConvertContextParts(IContextManager primaryContextManager, 
			IContextManager targetContextManager, IList<DataContextType> allowedPrimaryContextTypes, 
			ReadOnlyCollection<DataContextPart> originalContext)
		{
			int originalCount = originalContext == null ? 0 : originalContext.Count;
			var contextParts = new List<DataContextPart>(originalCount);
			// Managers of the same type share the context scheme, so the parts are copied rather
			// than converted.
			if (IsSameContextManagerType(primaryContextManager, targetContextManager))
			{
				// When originalContext is null, an empty list is returned, even when both managers are
				// of the same type.
				if (originalContext != null)
					contextParts.AddRange(originalContext);
			}
			else if (originalCount > 0)
			{
				var originalPrimaryPart = originalContext[0];
				DataContextPart convertedPrimaryPart;
				string targetManagerTypeName = targetContextManager.GetType().FullName;
				if (TryConvertContextPart(originalPrimaryPart, targetManagerTypeName, 
					originalPrimaryPart.ContextType, allowedPrimaryContextTypes, out convertedPrimaryPart))
				{
					contextParts.Add(convertedPrimaryPart);
					if (originalCount > 1)
					{
						// convert the rest of the context if needed
						var secondaryContext = new List<DataContextPart>(originalContext);
						secondaryContext.RemoveAt(0);
						DataContextType secondaryType = secondaryContext[0].ContextType;
						IEnumerable<DataContextPart> convertedSecondaryParts;
						string primaryManagerTypeName = primaryContextManager.GetType().FullName;
						if (TryConvertSecondaryContextParts(secondaryContext, primaryManagerTypeName,
							convertedPrimaryPart, secondaryType, out convertedSecondaryParts ))
						{
							contextParts.AddRange(convertedSecondaryParts);
						}
					}
				}
				else
				{
					// Keeps the unconverted parts only for a target that does not support
					// conversion. A converting target that fails gets an empty list.
					if (!IsContextConversionSupported(targetContextManager))
						contextParts.AddRange(originalContext);
				}
			}
			return contextParts;
		}

		/// <summary>
		/// Prefers the context the user first chose over the report's current contexts. Returns
		/// null for a null report.
		/// </summary>
		public static ReadOnlyCollection<DataContextPart> GetUserSelectedContextParts(Report report)
		{
			if (report != null)
			{
				return report.OriginalUserDataContext ?? report.DataContexts;
			}
			return null;
		}

		/// <summary>
		/// First asks the requested manager, if it implements IConvertContext, whether it can
		/// convert. Failing that, it asks the original manager, if it implements
		/// ICompatibleContextManager, whether it can create a compatible type. Both managers are
		/// found only in _contextManagerByTypeMap, so a manager that was never loaded counts as
		/// unable. The out type stays None when both types are None or either name is blank.
		/// </summary>
		public static bool CanConvertContextType(DataContextType originalContextType, string originalContextManagerFullTypeName,
			DataContextType requestedContextType, string requestedContextManagerFullTypeName,
			IList<DataContextType> allowedContextTypes, out DataContextType conversionContextType)
		{
			conversionContextType = DataContextType.None;
			bool canConvert = false;
			if (originalContextType != DataContextType.None &&
				requestedContextType != DataContextType.None &&
				!string.IsNullOrWhiteSpace(originalContextManagerFullTypeName) &&
				!string.IsNullOrWhiteSpace(requestedContextManagerFullTypeName))
			{
				// see if the requested manager can convert the context type
				var requestedContextManager = GetContextManagerFromTypeName(requestedContextManagerFullTypeName) as IConvertContext;
				if (requestedContextManager != null)
				{
					canConvert = requestedContextManager.CanConvertContextType(originalContextType, 
						originalContextManagerFullTypeName, requestedContextType, 
						allowedContextTypes, out conversionContextType);
				}

				// if that fails, see if the manager that created the original context can convert it, if not, is it an alias?
				if (!canConvert)
				{
					var originalContextManager = GetContextManagerFromTypeName(originalContextManagerFullTypeName) as ICompatibleContextManager;
					if (originalContextManager != null)
					{
						// hack to parse the context requesting manager
						canConvert = originalContextManager.CanCreateCompatibleContextType(originalContextType,
							requestedContextType, allowedContextTypes, requestedContextManagerFullTypeName, out conversionContextType);
					}
				}
			}
			return canConvert;
		}
		
		/// <summary>
		/// Applies the same two-step check to a secondary type relative to the given primary type.
		/// Any None type or blank manager name returns false.
		/// </summary>
		public static bool CanConvertSecondaryContextType(DataContextType originalContextType, string originalContextManagerFullTypeName,
			DataContextType requestedContextType, string requestedContextManagerFullTypeName,
			DataContextType primaryContextType)
		{
			bool canConvert = false;
			if (primaryContextType != DataContextType.None && originalContextType != DataContextType.None &&
				requestedContextType != DataContextType.None &&
				!string.IsNullOrWhiteSpace(originalContextManagerFullTypeName) &&
				!string.IsNullOrWhiteSpace(requestedContextManagerFullTypeName))
			{
				// see if the requested manager can convert the context type
				var requestedContextManager = GetContextManagerFromTypeName(requestedContextManagerFullTypeName) as IConvertContext;
				if (requestedContextManager != null)
				{
					canConvert = requestedContextManager.CanConvertSecondaryContextType(
						originalContextType, originalContextManagerFullTypeName,
						primaryContextType, requestedContextType);
				}

				// if that fails, see if the manager that created the original context can convert it, if not, is it an alias?
				if (!canConvert)
				{
					var originalContextManager = GetContextManagerFromTypeName(originalContextManagerFullTypeName) as ICompatibleContextManager;
					if (originalContextManager != null)
					{
						// hack to parse the context requesting manager
						canConvert = originalContextManager.CanCreateCompatibleSecondaryContextType(
							originalContextType, primaryContextType,
							requestedContextType, requestedContextManagerFullTypeName);
					}
				}
			}
			return canConvert;
		}

		/// <summary>
		/// Two null references count as the same, because ReferenceEquals is checked first.
		/// Otherwise the managers match when their full runtime type names are equal.
		/// </summary>
		public static bool IsSameContextManagerType(IContextManager lhs, IContextManager rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			if (lhs == null || rhs == null)
				return false;
			return lhs.GetType().FullName == rhs.GetType().FullName;
		}

		/// <summary>
		/// Only names recorded by CacheContextManager are known. For example, if manager type "N.M"
		/// has alias "N.A", both ("N.A", "N.M") and ("N.M", "N.M") return true. A name that was
		/// never cached returns false even when compared with itself.
		/// </summary>
		public static bool IsEquivalentContextManagerType(string lhsTypeName, string rhsTypeName)
		{
			if (!string.IsNullOrWhiteSpace(lhsTypeName) && !string.IsNullOrWhiteSpace(rhsTypeName))
			{
				HashSet<string> equivalentTypes;
				if (_equivalentContextManagerMap.TryGetValue(lhsTypeName, out equivalentTypes))
					return equivalentTypes?.Contains(rhsTypeName) ?? false;
			}
			return false;
		}

		/// <summary>
		/// Queries the requested context manager to see if it supports context conversion.
		/// </summary>
		/// <param name="contextManagerTypeName">Full type name of the context manager</param>
		/// <returns>true if it supports context conversion, false otherwise</returns>
		public static bool IsContextConversionSupported(string contextManagerTypeName)
		{
			// A manager that was never cached returns false.
			IContextManager contextManager;
			if ((!string.IsNullOrWhiteSpace(contextManagerTypeName)) &&
				_contextManagerByTypeMap.TryGetValue(contextManagerTypeName, out contextManager))
			{
				return IsContextConversionSupported(contextManager);
			}
			return false;
		}

		/// <summary>
		/// Support means nothing more than implementing IConvertContext.
		/// </summary>
		public static bool IsContextConversionSupported(IContextManager contextManager)
		{
			return contextManager is IConvertContext;
		}

		/// <summary>
		/// When the original manager is equivalent to the target, the result is a clone. Otherwise
		/// the principal item is converted to the primary type. When a secondary type is given, the
		/// other items are converted relative to the converted principal, and the method returns
		/// true only if that step succeeds. With a secondary type of None, only the principal is
		/// kept.
		/// </summary>
		public static bool TryConvertContext(DataContextDefinition originalContext, 
			string conversionContextManagerTypeName, DataContextType conversionPrimaryContextType,
			DataContextType conversionSecondaryContextType, IList<DataContextType> allowedContextTypes, 
			out DataContextDefinition convertedContext)
		{
			convertedContext = null;
			bool converted = false;
			if (originalContext != null && !string.IsNullOrWhiteSpace(conversionContextManagerTypeName))
			{
				if (!IsEquivalentContextManagerType(originalContext.ContextManagerTypeFullName, conversionContextManagerTypeName))
				{
					DataContextPart convertedPrincipalPart;
					if (conversionPrimaryContextType != DataContextType.None &&
						TryConvertContextPart(originalContext.PrincipalItem, conversionContextManagerTypeName,
							conversionPrimaryContextType, allowedContextTypes, out convertedPrincipalPart))
					{
						convertedContext = new DataContextDefinition();
						convertedContext.AddItem(convertedPrincipalPart);
						convertedContext.PrincipalItem = convertedPrincipalPart;
						convertedContext.BaseSelectedType = convertedPrincipalPart.ContextType;

						if (conversionSecondaryContextType != DataContextType.None)
						{
							var secondaryParts =
								new List<DataContextPart>(originalContext.Items);
							// Removes the principal from the copy so that only secondary items are
							// converted.
							secondaryParts.Remove(originalContext.PrincipalItem);
							IEnumerable<DataContextPart> convertedSecondaryParts;
							if (TryConvertSecondaryContextParts(secondaryParts,
								originalContext.ContextManagerTypeFullName,
								convertedContext.PrincipalItem, conversionSecondaryContextType,
								out convertedSecondaryParts))
							{
								foreach (DataContextPart dataContextPart in convertedSecondaryParts)
								{
									convertedContext.AddItem(dataContextPart);
								}
								converted = true;
							}
						}
						else
						{
							converted = true;
						}
					}
				}
				else
				{
					convertedContext = originalContext.Clone();
					converted = true;
				}
			}
			return converted;
		}

		/// <summary>
		/// The target manager is the manager named by the converted primary part. If it is not
		/// cached, it is loaded from the part's preferred adaptor, and any failure is logged. The
		/// target is asked first through IConvertContext. Failing that, the original manager is
		/// asked for an alias conversion through ICompatibleContextManager. Each path calls its Can
		/// method before its Try method, and both must succeed.
		/// </summary>
		public static bool TryConvertSecondaryContextParts(IEnumerable<DataContextPart> originalSecondaryContext,
			string originalContextManagerTypeName, DataContextPart primaryPart, DataContextType requestedType,
			out IEnumerable<DataContextPart> convertedContextParts)
		{
			if (originalSecondaryContext != null && primaryPart != null &&
				requestedType != DataContextType.None)
			{
				if (!_contextManagerByTypeMap.ContainsKey(primaryPart.ContextManagerTypeName))
				{
					try
					{
						// Loads "Region=<adaptor>", which caches the manager under its own type
						// name. If that name differs from ContextManagerTypeName, the lookup below
						// still fails.
						LoadContextManagerFromAdapater(primaryPart);
					}
					catch (Exception e)
					{
						Connector.LogException(e);
					}
				}

				IContextManager targetContextManager;
				if (_contextManagerByTypeMap.TryGetValue(primaryPart.ContextManagerTypeName, out targetContextManager))
				{
					// see if the destination can do the conversion or create a compatible context
					// the destination should know more about the source context manager 
					// and will have the resources to assist the conversion
					var convertingManager = targetContextManager as IConvertContext;
					if (convertingManager != null && convertingManager.CanConvertSecondaryContextParts(
						originalSecondaryContext, primaryPart, requestedType) 
						&& convertingManager.TryConvertSecondaryContextParts(originalSecondaryContext,
						primaryPart, requestedType, out convertedContextParts))
						return true;

					// however the original context manager can always attempt an alias conversion
					IContextManager originalContextManager;
					// The original manager is not loaded here, so it must already be cached for
					// the alias route to run.
					if (_contextManagerByTypeMap.TryGetValue(originalContextManagerTypeName, out originalContextManager))
					{
						var compatibleManager = originalContextManager as ICompatibleContextManager;
						if (compatibleManager != null && compatibleManager.CanCreateCompatibleSecondaryContextParts(
							originalSecondaryContext, primaryPart, requestedType, primaryPart.ContextManagerTypeName) 
							&& compatibleManager.TryCreateCompatibleSecondaryContextParts(originalSecondaryContext,
							primaryPart, requestedType, primaryPart.ContextManagerTypeName, out convertedContextParts))
						{
							return true;
						}
					}
				}
			}

			convertedContextParts = null;
			return false;
		}

		/// <summary>
		/// The target manager, found by type name, converts first through IConvertContext. Its Can
		/// method may substitute a vetted type, which is the type then passed to the conversion.
		/// Failing that, the manager that owns the original part is loaded from its adaptor if
		/// needed and asked through ICompatibleContextManager for a compatible part.
		/// </summary>
		public static bool TryConvertContextPart(DataContextPart originalContextPart, 
			string conversionContextManagerTypeName, DataContextType desiredContextType,
			IList<DataContextType> allowedContextTypes, out DataContextPart convertedContextPart)
		{
			convertedContextPart = null;
			if (originalContextPart != null && 
				desiredContextType != DataContextType.None &&
				!string.IsNullOrWhiteSpace(conversionContextManagerTypeName))
			{
				IContextManager conversionManager;
				if (_contextManagerByTypeMap.TryGetValue(conversionContextManagerTypeName, out conversionManager))
				{
					var convertingManager = conversionManager as IConvertContext;
					DataContextType vettedType;
					if (convertingManager != null &&
						convertingManager.CanConvertContextPart(originalContextPart, desiredContextType, 
						allowedContextTypes, out vettedType) &&
						convertingManager.TryConvertContextPart(originalContextPart, vettedType, allowedContextTypes, out convertedContextPart))
					{
						return true;
					}
				}

				if (!string.IsNullOrWhiteSpace(originalContextPart.ContextManagerTypeName))
				{
					if (!_contextManagerByTypeMap.ContainsKey(originalContextPart.ContextManagerTypeName))
					{
						try
						{
							LoadContextManagerFromAdapater(originalContextPart);
						}
						catch (Exception e)
						{
							Connector.LogException(e);
							// A failed load of the owning manager is logged and ends the attempt
							// with false.
							return false;
						}
					}

					IContextManager originalManager;
					if (_contextManagerByTypeMap.TryGetValue(originalContextPart.ContextManagerTypeName, out originalManager))
					{
						var compatibleManager = originalManager as ICompatibleContextManager;
						DataContextType vettedType;
						if (compatibleManager != null && compatibleManager.CanCreateCompatibleContextPart(
							originalContextPart, desiredContextType, allowedContextTypes,
							conversionContextManagerTypeName, out vettedType) && compatibleManager.TryCreateCompatibleContextPart(
							originalContextPart, vettedType, allowedContextTypes, conversionContextManagerTypeName, out convertedContextPart))
						{
							// Stamps the part with the target's type name so that later lookups
							// treat it as belonging to the target manager.
							convertedContextPart.ContextManagerTypeName = conversionContextManagerTypeName;
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns null for a blank name or a name that was never cached. The conversion methods
		/// resolve managers by name the same way.
		/// </summary>
		public static IContextManager GetContextManagerFromTypeName(string fullTypeName)
		{
			IContextManager manager;
			if (!string.IsNullOrWhiteSpace(fullTypeName) && _contextManagerByTypeMap.TryGetValue(fullTypeName, out manager))
				return manager;
			return null;
		}

		#endregion

		public static void GetContextManagersMapFromTemplate(Guid id, string template, Dictionary<string, IContextManager> contextManagerMap)
		{
			var parser = new RDLParser(template, id);
			GetContextManagersMapFromReport(parser.Parse(), contextManagerMap);
		}

		/// <summary>
		/// The report must not be null. A report without a definition adds nothing to the map.
		/// </summary>
		public static void GetContextManagersMapFromReport(Report report, Dictionary<string, IContextManager> contextManagerMap)
		{
			if (report.ReportDefinition != null)
			{
				GetContextManagersMapFromReport(report.ReportDefinition, contextManagerMap);
			}
		}

		/// <summary>
		/// Adds the managers for the report's own sources and for the sources of each direct
		/// subreport. Subreports nested inside subreports are not visited here.
		/// </summary>
		public static void GetContextManagersMapFromReport(ReportDefn reportDefinition, Dictionary<string, IContextManager> contextManagerMap)
		{
			if (reportDefinition.DataSourcesDefn != null)
			{
				GetContextManagersMapFromDataSourceDefinitions(reportDefinition.DataSourcesDefn, contextManagerMap);
			}
			if (reportDefinition.ContainsSubreport)
			{
				foreach (Subreport subreport in reportDefinition.ContainedSubReports)
				{
					if (subreport.ReportDefn != null)
					{
						GetContextManagersMapFromDataSourceDefinitions(subreport.ReportDefn.DataSourcesDefn, contextManagerMap);
					}
				}
			}
		}

		#endregion

		#region Data Provider Loading and Querying

		/// <summary>
		/// Returns the cached provider for this exact connection string. Otherwise it resolves
		/// region, then assembly, then factory, and caches what the factory returns, even null. A
		/// missing assembly or factory returns null without caching, so the next call tries again.
		/// Any exception is rethrown wrapped, with a message that names the region.
		/// </summary>
		public static IOutputDataProvider LoadDataProvider(string connectionString)
		{
            // return the previously loaded provider, if there is one
			if (_dataProviderDic.ContainsKey(connectionString))
				return _dataProviderDic[connectionString];

            // otherwise atempt to load a new one
			try
			{
				using (ProgressHelper.BeginMonitoredTask(false, EngineResourceHelper.GetResourceString("DataProviderHelper_LoadingDataProvider_MessageFormat"), GetDataProviderName(connectionString)))
				{
					var providerAssembly = GetDataProviderAssembly(connectionString);
					if (providerAssembly != null)
					{
						// The factory is created by this fixed full type name. If the assembly
						// does not define it, CreateInstance gives null and nothing is loaded.
						var helper = providerAssembly.CreateInstance("LormeNix.Reporting.OutputDataProvider.OutputDataProviderFactory") as IOutputDataProviderFactory;
						if (helper != null)
						{
							var provider = helper.GetDataProvider(connectionString);
							_dataProviderDic.Add(connectionString, provider);
							return provider;
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Used only in the message. A connection string with no region part gives null
				// here, which string.Format shows as empty text.
				var region = string.IsNullOrEmpty(connectionString) ? string.Empty : GetRegionFromConnectionString(connectionString);
				throw new Exception(string.Format(EngineResourceHelper.GetResourceString("DataProvider_DataProviderNotLoaded"), region), exception);
			}

			return null;
		}

		/// <summary>
		/// Follows the same resolve-and-cache path as LoadDataProvider, but caches through
		/// CacheContextManager so the manager can also be found by type name and alias. An empty
		/// connection string raises ArgumentException before the try block, so that exception is
		/// not wrapped. Every failure inside the try block is wrapped with a message that names the
		/// region.
		/// </summary>
		public static IContextManager LoadContextManager(string connectionString)
		{
			// VALIDATION
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentException(@"No connection string specified for LoadContextManager");
			}

			// Computed before the try block so that every catch block can put it in its message.
			var region = string.IsNullOrEmpty(connectionString) ? string.Empty : GetRegionFromConnectionString(connectionString);

			try
			{
				if (_contextManagerDic.ContainsKey(connectionString))
				{
					return _contextManagerDic[connectionString];
				}

				using (ProgressHelper.BeginMonitoredTask(false,
				                                         EngineResourceHelper.GetResourceString(
				                                         	"DataProviderHelper_LoadingDataProvider_MessageFormat"),
				                                         GetDataProviderName(connectionString)))
				{
					var providerAssembly = GetDataProviderAssembly(connectionString);
					if (providerAssembly != null)
					{
						var helper = providerAssembly.CreateInstance("LormeNix.Reporting.OutputDataProvider.OutputDataProviderFactory") as IOutputDataProviderFactory;
						if (helper != null)
						{
							var contextManager = helper.GetContextManager(connectionString);
							
							CacheContextManager(connectionString, contextManager);
							
							return contextManager;
						}
					}
				}
			}
			catch (TypeLoadException typeLoadException)
			{
				throw new Exception(
					string.Format(EngineResourceHelper.GetResourceString("DataProvider_ContextManagerNotLoaded"), region), typeLoadException);
			}
			catch (FileNotFoundException exception)
			{
				throw new Exception(
					string.Format(EngineResourceHelper.GetResourceString("DataProvider_ContextManagerNotLoaded"), region), exception);
			}
			catch (Exception exception)
			{
				throw new Exception(
					string.Format(EngineResourceHelper.GetResourceString("DataProvider_ContextManagerNotLoaded"), region), exception);
			}
			return null;
		}

		/// <summary>
		/// Lowercases the adaptor with the current culture and loads "Region=&lt;adaptor&gt;"
		/// through LoadContextManager, which can throw. A null part or adaptor gives null.
		/// </summary>
		public static IContextManager LoadContextManagerFromAdapater(DataContextPart part)
		{
			if (part == null || part.PreferredAdaptor == null)
				return null;
			
			return LoadContextManager(_regionKeyRoot + part.PreferredAdaptor.ToLower());
		}

		/// <summary>
		/// Throws InvalidOperationException from GetAssemblyName when the region is unknown, and
		/// the usual Assembly.LoadFrom exceptions when the file cannot be loaded.
		/// </summary>
		public static Assembly GetDataProviderAssembly(string connectionString)
		{
			return Assembly.LoadFrom(GetDataProviderAssemblyPath(connectionString));
		}

		/// <summary>
		/// Returns the path for getting the data provider for a given connection string.
		/// </summary>
		/// <param name="connectionString">The connection string to get the data provider for.</param>
		/// <returns>The patch for the assembly.</returns>
		public static string GetDataProviderAssemblyPath(string connectionString)
		{
			// Region, then assembly file name, then a path resolved by PathHelper.
			return PathHelper.ResolveAssemblyPath(GetAssemblyName(GetRegionFromConnectionString(connectionString)));
		}

		[CoverageExclude]
		public static string GetAssemblyName(string region)
		{
			string assemblyName;

			// Is this object one of our data regions
			foreach (var regionMapping in RegionMappings)
			{
				if (String.CompareOrdinal(regionMapping.RegionKey, region) == 0)
				{
					return regionMapping.AssemblyName;
				}
			}

			if (region == _regionUnitTest)
			{
				assemblyName = "UnitTestOutputDataProvider.dll";
			}
			else if (region == _regionUnitTestBad)
			{
				assemblyName = "LormeNix.Reporting.Common.Helper.dll";
			}
			else
			{
				throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_InvalidRegionError"));
			}
			return assemblyName;
		}

		/// <summary>
		/// Returns the lowercased command text up to the first colon, trimmed. For example, "Orders
		/// : top=5" gives "orders", ":x" gives an empty string, and "Orders" gives "orders". A null
		/// command gives an empty string.
		/// </summary>
		public static string GetRequiredDataText(LormeNixOutputCommand command)
		{
			if (command == null)
				return string.Empty;

			string commandText = command.CommandText.ToLowerInvariant();
			string retVal;
			int index = commandText.IndexOf(':');

			// there is no parameter, just return the string
			if (index == -1)
				retVal = commandText;
			else if (index == 0) // empty required-data string
				retVal = string.Empty;
			else // parameter is specified
				retVal = commandText.Substring(0, index);

			return retVal.Trim();
		}

		public static string GetSourceParameterText(LormeNixOutputParameterCollection parameters)
		{
			string name = null;
			if (parameters != null)
			{
				var sourceParameter = FindParameterByName(parameters, "Source");
				if (sourceParameter != null)
					name = sourceParameter.Value as string;
			}

			if (name == null || name.Length <= 0)
				throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_SourceParameterMissing"));

			return name;
		}

		/// <summary>
		/// Splits at the first '=' and returns the lowercased key and the untrimmed value. For
		/// example, "Top=5" gives ["top", "5"], while "=5" and "5" both give [defaultKey, "5"] with
		/// the default key lowercased. Null gives [defaultKey, ""].
		/// </summary>
		public static string[] ParseParameterText(string parameterText, string defaultKey)
		{
			string key;
			string value;
			if (parameterText == null)
			{
				key = defaultKey;
				value = string.Empty;
			}
			else
			{
				int index = parameterText.IndexOf('=');
				if (index == -1)
				{
					key = defaultKey; // no = sign, value only
					value = parameterText;
				}
				else if (index == 0)
				{
					key = defaultKey; // nothing before the = sign; must be value only
					value = parameterText.Substring(1); //trim off the = sign
				}
				else
				{
					key = parameterText.Substring(0, index);
					value = parameterText.Substring(index + 1);
				}
			}

			return new[] { key.ToLowerInvariant(), value };
		}
		#endregion

		/// <summary>
		/// Reverse lookup through Equals over the cache. Returns the first matching key in
		/// dictionary order, or null when this helper never cached the manager.
		/// </summary>
		public static string GetConnectionStringFromContextManager(IContextManager contextManager)
		{
			foreach (var pair in _contextManagerDic)
			{
				if (pair.Value.Equals(contextManager))
					return pair.Key;
			}
			return null;
		}

		/// <summary>
		/// Reverse lookup over the provider cache. Returns null for a provider this helper never
		/// loaded or received.
		/// </summary>
		public static string GetConnectionStringFromDataProvider(IOutputDataProvider dataProvider)
		{
			foreach (var pair in _dataProviderDic)
			{
				if (pair.Value.Equals(dataProvider))
					return pair.Key;
			}
			return null;
		}

		public static LormeNixOutputParameter FindParameterByName(LormeNixOutputParameterCollection parameters, string name)
		{
			if (parameters != null)
			{
				string keyToCompare = name.ToLowerInvariant();
				foreach (LormeNixOutputParameter param in parameters)
				{
					if (param.ParameterName.ToLowerInvariant() == keyToCompare)
						return param;
				}

				// if not, add @ if not already there and try again
				if (keyToCompare[0] != '@')
				{
					keyToCompare = "@" + keyToCompare;
					foreach (LormeNixOutputParameter param in parameters)
					{
						if (param.ParameterName.ToLowerInvariant() == keyToCompare)
							return param;
					}
				}
			}

			return null;
		}

		public static bool IsFromContextSourceSpecified(string sourceValue)
		{
			return string.Compare(sourceValue.Trim(), FromContextSource, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Builds one descriptor for each concrete class derived from LormeNixDataResult that
		/// declares at least one custom attribute. If some types fail to load, the types that did
		/// load are still used and the null entries are skipped. Text attributes are resolved
		/// through the caller's lookup function, and the last attribute of each kind wins. A class
		/// with attributes but no CommandNameAttribute still gets a descriptor, with a null command
		/// name.
		/// </summary>
		public static IList<DataCommandDescriptor> DefineCommandProperties(Assembly assembly, 
			Func<string, string> resourceLookupFunction)
		{
			var list = new List<DataCommandDescriptor>();
			if (assembly != null)
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}

				foreach (Type type in types)
				{
					if (type != null && type.IsClass && !type.IsAbstract && typeof(LormeNixDataResult).IsAssignableFrom(type))
					{
						// Passing false reads only attributes declared on the class itself, not
						// those inherited from base classes.
						object[] attributes = type.GetCustomAttributes(false);
						if (attributes.Length != 0)
						{
							string commandName = null;
							string displayName = null;
							string category = null;
							string description = null;
							bool supportsExternalFiltering = false;
							var queryParameters = new List<QueryParameterDescriptor>();
							var supportedContextTypes = new HashSet<DataContextType>();
							foreach (var attribute in attributes)
							{
								var attr = attribute as CommandNameAttribute;
								if (attr != null)
								{
									commandName = attr.CommandName;
									continue;
								}
								var attrName = attribute as DisplayNameResourceKeyAttribute;
								if (attrName != null)
								{
									var key = attrName.ResourceKey;
									displayName = resourceLookupFunction.Invoke(key);

									continue;
								}
								var attrDesc = attribute as DescriptionResourceKeyAttribute;
								if (attrDesc != null)
								{
									var key = attrDesc.ResourceKey;
									description = resourceLookupFunction.Invoke(key);
									continue;
								}
								var attrCat = attribute as CategoryResourceKeyAttribute;
								if (attrCat != null)
								{
									var key = attrCat.ResourceKey;
									category = resourceLookupFunction.Invoke(key);
									continue;
								}
								var qpAttr = attribute as QueryParameterAttribute;
								if (qpAttr != null)
								{
									QueryParameterDescriptor qPar;
									// With a display-name key, the descriptor also gets the
									// display name, sort order and expected type. Without one, it
									// gets only the name and description.
									if (qpAttr.HasDisplayNameKey)
									{
										qPar = new QueryParameterDescriptor(qpAttr.Name,
											resourceLookupFunction.Invoke(qpAttr.DescriptionResourceKey),
											resourceLookupFunction.Invoke(qpAttr.DisplayNameResourceKey),
											qpAttr.SortOrder, qpAttr.ExpectedType);
									}
									else
									{
										qPar = new QueryParameterDescriptor(qpAttr.Name,
											resourceLookupFunction.Invoke(qpAttr.DescriptionResourceKey));
									}
									qPar.IsRequired = qpAttr.IsRequired;
									qPar.DefaultValue = qpAttr.DefaultValue;
									qPar.InitialValue = qpAttr.InitialValue;
									qPar.ValidValues = qpAttr.ValidValues;
									// The value list id and its config are copied only when the id
									// is not Guid.Empty.
									if (qpAttr.ValueListId != Guid.Empty)
									{
										qPar.ParameterValueListId = qpAttr.ValueListId;
										qPar.ParameterValueListConfig = qpAttr.ValueListConfig;
									}
									queryParameters.Add(qPar);
									continue;
								}
								var sefAttr = attribute as SupportsExternalFilteringAttribute;
								if (sefAttr != null)
								{
									supportsExternalFiltering = true;
									continue;
								}
								var sctAttr = attribute as SupportedContextTypeAttribute;
								if (sctAttr != null)
								{
									// The hash set removes repeated context types. The final list
									// follows the set's enumeration order, not the order of the
									// attributes.
									supportedContextTypes.Add(sctAttr.SupportedType);
								}
							}
							var dataSet = new DataCommandDescriptor(commandName)
							{
								DisplayName = displayName,
								Category = category,
								Description = description,
								Parameters = queryParameters,
								SupportsExternalFiltering = supportsExternalFiltering,
								SupportedContextTypes = new List<DataContextType>(supportedContextTypes)
							};
							list.Add(dataSet);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Allows the updating of data provider display names.  It will load each valid data provider,
		/// interrogate it, and then attempt to update the display name. It is not very efficient.
		/// </summary>
		public static void UpdateRegionDisplayNames()
		{
			if (!_regionDisplayNameUpdateDone)
			{
				// Set before any loading, so the refresh is attempted once per process. Regions
				// that fail to load keep their resource or region names.
				_regionDisplayNameUpdateDone = true;
				foreach (var regionMapping in RegionMappings)
				{
					if (regionMapping.IsValid)
					{
						IOutputDataProvider provider;
						try
						{
							// Built from the lowercased key, so it hits the cache only when the
							// provider was stored under that exact string.
							provider = LoadDataProvider(_regionKeyRoot + regionMapping.RegionKey);
						}
						catch (Exception exception)
						{
							provider = null;
							Connector.LogException(exception);
						}

						if (provider != null)
						{
							var infoProvider = provider as IDataProviderInfo;
							if (infoProvider != null)
								regionMapping.UpdateDisplayData(infoProvider);
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the value after the first '=' of the first component whose trimmed key is "REGION"
		/// in any case, and trims it. The value is matched ordinally, without lowercasing, against
		/// the lowercase mapping keys. For example, "Region=ofs" returns the mapping's display
		/// name, while "Region=OFS" matches no mapping and returns "OFS". A string with no region
		/// part gives an empty string.
		/// </summary>
		public static string GetDataProviderName(string connectionString)
		{
			if (string.IsNullOrWhiteSpace(connectionString))
				return string.Empty;
			
			string[] components = connectionString.Split(',');
			string region = string.Empty;

			foreach (string component in components)
			{
				int index = component.IndexOf('=');
				if ((index > 0) && (component.Substring(0,index).ToUpperInvariant().Trim() == "REGION"))
				{
					region = component.Substring(index + 1).Trim();
					break;
				}
			}

			if (!string.IsNullOrWhiteSpace(region))
			{
				foreach (DataProviderRegionMapping regionMapping in _regionMappings)
				{
					if (String.CompareOrdinal(regionMapping.RegionKey, region) == 0)
						return regionMapping.DisplayName;
				}
			}
			return region;
		}

		/// <summary>
		/// Uses the provider's own display name when it offers one. Otherwise it uses the display
		/// name of the mapping whose assembly file name matches the provider's assembly, ignoring
		/// case. The result can be null.
		/// </summary>
		public static string GetDataProviderDisplayName(IOutputDataProvider dataProvider)
		{
			string name;
			var infoProvider = dataProvider as IDataProviderInfo;
			if (infoProvider != null)
			{
				name = infoProvider.DisplayName();
			}
			else
			{
				// UnitTest hackery
				name = null;
			}

			if (string.IsNullOrWhiteSpace(name))
			{
				// The assembly file name links the provider to its region mapping.
				var assemblyName = Path.GetFileName(PathHelper.ResolveAssemblyPath(Assembly.GetAssembly(dataProvider.GetType())));
				foreach (var regionMapping in RegionMappings)
				{
					if (string.Compare(regionMapping.AssemblyName, assemblyName, true) == 0)
					{
						name = regionMapping.DisplayName;
						break;
					}
				}
			}

			return name;
		}

		/// <summary>
		/// Finds each cached manager whose runtime full type name equals the given name, and gets
		/// the provider cached or loaded for the same connection string. Aliases are not
		/// considered. On success the key is the provider's runtime type name. A failed load is
		/// logged and the search continues.
		/// </summary>
		public static bool TryGetDataProviderKeyFromContextManagerType(string contextManagerTypeName, out string dataProviderKey)
		{
			foreach (var pair in _contextManagerDic)
			{
				if (pair.Value.GetType().FullName == contextManagerTypeName)
				{
					IOutputDataProvider provider;
					if (!_dataProviderDic.TryGetValue(pair.Key, out provider))
					{
						try
						{
							provider = LoadDataProvider(pair.Key);
						}
						catch (Exception exception)
						{
							provider = null;
							Connector.LogException(exception);
						}
					}

					if (provider != null)
					{
						dataProviderKey = provider.GetType().ToString();
						return true;
					}
				}
			}
			dataProviderKey = string.Empty;
			return false;
		}

		public static bool TryGetSubsetOfItemsFromCompatibleContextManager(IEnumerable<DataContextPart> partsToConvert,
			IEnumerable<DataContextType> typesRequested, out IEnumerable<DataContextPart> subsetOfParts)
		{
			// A plain static flag keeps this method from re-entering itself while conversion is
			// under way. A nested call returns false with an empty subset. The flag is cleared on
			// every return, and also when an exception is thrown inside.
			if (!_convertingContext)
			{
				_convertingContext = true;
				try
				{

				// collect the equivalent types of the requested types in the manager the parts were resolved from
				var equivalentRequestedTypes = new List<DataContextType>();
				// partsToConvert must hold at least one part, because the first part supplies both
				// manager names. Equivalent requested types are collected without repeats, in the
				// order found.
				foreach (var requestedType in typesRequested)
				{
					foreach (var equivalentType in CreateEquivalentTypes(requestedType,
						partsToConvert.First().ContextManagerTypeName, partsToConvert.First().ContextManagerResolvedFrom))
					{
						if (!equivalentRequestedTypes.Contains(equivalentType))
							equivalentRequestedTypes.Add(equivalentType);
					}
				}

				var equivalentSourceTypes = CreateEquivalentTypes(partsToConvert.First().ContextType,
					partsToConvert.First().ContextManagerTypeName, partsToConvert.First().ContextManagerResolvedFrom);
				// Returns false when either the requested or the source type has no equivalent in
				// the manager the parts were resolved from.
				if (equivalentRequestedTypes.Count > 0 && equivalentSourceTypes.Any())
				{
					var convertedParts = new List<DataContextPart>();
					foreach (var partToConvert in partsToConvert)
					{
						IEnumerable<DataContextPart> equivalentParts;
						// Each part is converted into the manager it was resolved from, and parts
						// that cannot be converted are dropped.
						if (GetEquivalentPrimaryParts(partToConvert, partToConvert.ContextManagerResolvedFrom, out equivalentParts))
							convertedParts.AddRange(equivalentParts);
					}

					if (convertedParts.Count > 0)
					{
						var resolvedManager = GetContextManagerFromTypeName(partsToConvert.First().ContextManagerResolvedFrom);
						if (resolvedManager != null)
						{
							var typeAssociations = new List<TypeAssociation>();
							// With no traversal paths there are no associations, and the method
							// still returns true with an empty subset.
							var traversalPaths = resolvedManager.GetDataTraversalPaths();
							if (traversalPaths != null)
							{
								foreach (var fromType in equivalentSourceTypes)
								{
									foreach (var toType in equivalentRequestedTypes)
									{
										TypeAssociation foundAssociation;
										// Keeps at most one association for each pair of source
										// and requested types, the first one found.
										if (TryFindTypeAssociation(fromType, toType, traversalPaths, out foundAssociation))
											typeAssociations.Add(foundAssociation);
									}
								}
							}

							var subset = new List<DataContextPart>();
							var impliedContextManager = resolvedManager as ISupportImpliedContext;
							if (impliedContextManager != null)
							{
								var partAssociations = new List<DataContextPartTypeAssociation>();
								foreach (var typeAssociation in typeAssociations)
								{
									var matchingParts = new List<DataContextPart>();
									foreach (var convertedPart in convertedParts)
									{
										// Each association gets the converted parts whose type
										// equals its first end.
										if (convertedPart.ContextType == typeAssociation.End1)
											matchingParts.Add(convertedPart);
									}
									if (matchingParts.Count > 0)
										partAssociations.Add(new DataContextPartTypeAssociation(matchingParts.AsReadOnly(), typeAssociation));
								}

								// A manager that supports implied context receives all part
								// associations in one call. Each resulting item is converted back
								// to the first requested type that succeeds.
								foreach (DataAssociation dataAssociation in impliedContextManager.GetImpliedContext(partAssociations))
								{
									var subsetPart = TryConvertContextPartFromDataAssociation(dataAssociation, typesRequested,
										partsToConvert.First().ContextManagerResolvedFrom, partsToConvert.First().ContextManagerTypeName);
									if (subsetPart != null)
										subset.Add(subsetPart);
								}
							}
							else
							{
								foreach (var typeAssociation in typeAssociations)
								{
									// Without implied context, associated items are fetched
									// separately for each type association.
									foreach (DataAssociation dataAssociation in resolvedManager.GetAssociatedItems(convertedParts.AsReadOnly(), typeAssociation, null))
									{
										var subsetPart = TryConvertContextPartFromDataAssociation(dataAssociation, typesRequested,
											partsToConvert.First().ContextManagerResolvedFrom, partsToConvert.First().ContextManagerTypeName);
										if (subsetPart != null)
											subset.Add(subsetPart);
									}
								}
							}

							_convertingContext = false;
							subsetOfParts = subset;
							// Returns true once the resolved manager is found, even when the
							// subset is empty.
							return true;
						}
					}
				}
				_convertingContext = false;
				}
				finally
				{
					_convertingContext = false;
				}
			}
			subsetOfParts = Enumerable.Empty<DataContextPart>();
			return false;
		}

		/// <summary>
		/// Converts the primary and secondary parts into the manager the primary part was resolved
		/// from. Each converted primary, with the converted secondaries, is then converted back
		/// into the original manager. For each converted primary that completes this round trip,
		/// the original secondary parts whose type equals the first secondary part's type are
		/// added. Returns true once the first conversion succeeds, even when no round trip
		/// completes.
		/// </summary>
		public static bool TryGetSubsetOfItemsFromCompatibleContextManager(DataContextPart primaryPart,
			IEnumerable<DataContextPart> secondaryParts, out IEnumerable<DataContextPart> subsetOfParts)
		{
			IEnumerable<DataContextPart> convertedPrimaryParts;
			IEnumerable<DataContextPart> convertedSecondaryParts;
			if (ConvertAllPartsToOtherManager(primaryPart, secondaryParts, primaryPart.ContextManagerResolvedFrom,
				out convertedPrimaryParts, out convertedSecondaryParts))
			{
				var subset = new List<DataContextPart>();
				foreach (var convertedPrimaryPart in convertedPrimaryParts)
				{
					IEnumerable<DataContextPart> roundTripPrimaryParts;
					IEnumerable<DataContextPart> roundTripSecondaryParts;
					if (ConvertAllPartsToOtherManager(convertedPrimaryPart, convertedSecondaryParts, primaryPart.ContextManagerTypeName,
						out roundTripPrimaryParts, out roundTripSecondaryParts))
					{
						foreach (var secondaryPart in secondaryParts)
						{
							if (secondaryPart.ContextType == secondaryParts.First().ContextType)
								subset.Add(secondaryPart);
						}
					}
				}
				subsetOfParts = subset;
				return true;
			}
			subsetOfParts = Enumerable.Empty<DataContextPart>();
			return false;
		}

		/// <summary>
		/// Compares exactly and with case, so the caller must pass the lowercase key.
		/// </summary>
		public static bool IsRegionSupported(string regionKey)
		{
			foreach (var regionMapping in _regionMappings)
			{
				if (regionMapping.RegionKey == regionKey)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Lowercases the key first, so "OFS" finds the "ofs" mapping. Returns null when no mapping
		/// matches.
		/// </summary>
		public static DataProviderRegionMapping LookupDataProviderMapping(string regionKey)
		{
			regionKey = regionKey.ToLowerInvariant();
			foreach (var regionMapping in _regionMappings)
			{
				if (regionMapping.RegionKey == regionKey)
					return regionMapping;
			}
			return null;
		}

		#region Private Methods

		/// <summary>
		/// Finds the mapping whose assembly file name matches the provider's, ignoring case, and
		/// loads the context manager for its region. A null result or a failure marks the mapping
		/// invalid, so later calls for that region return null without trying again. The search
		/// stops at the first matching mapping.
		/// </summary>
		internal static IContextManager LoadDataProviderContextManager(IOutputDataProvider dataProvider)
		{
			var assemblyName = Path.GetFileName(PathHelper.ResolveAssemblyPath(Assembly.GetAssembly(dataProvider.GetType())));
			foreach (var regionMapping in RegionMappings)
			{
				if (string.Compare(regionMapping.AssemblyName, assemblyName, true) == 0)
				{
					if (regionMapping.IsValid)
					{
						IContextManager contextManager;
						try
						{
							contextManager = LoadContextManager(_regionKeyRoot + regionMapping.RegionKey);
							if (contextManager == null)
								regionMapping.IsValid = false;
						}
						catch (Exception e)
						{
							regionMapping.IsValid = false;
							contextManager = null;
							Connector.LogException(e);
						}
						return contextManager;
					}
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the last "OutputDataProvider.dll", ignoring case, then keeps the text after the
		/// last '.', keeping its case. For example, "My.Sample.OfsOutputDataProvider.dll" gives
		/// "Ofs", and "OfsOutputDataProvider.dll" gives "Ofs". A trailing '.' is left in place.
		/// </summary>
		private static string GetRegionFromAssemblyName(string assemblyName)
		{
			var regionKey = assemblyName;

			var index = regionKey.LastIndexOf(_dataProviderAssemblySuffix, StringComparison.OrdinalIgnoreCase);
			if (index >= 0)
				regionKey = regionKey.Remove(index); 

			index = regionKey.LastIndexOf('.');
			if (index >= 0 && index < regionKey.Length-1)
				regionKey = regionKey.Substring(index+1);

			return regionKey;
		}

		/// <summary>
		/// A missing parameter or a null value gives defaultValue. Otherwise the value is converted
		/// with the TypeDescriptor converter for T, when that converter accepts the value's runtime
		/// type, and CustomReportItemHelper.TryGenericConversion is used when it does not. Either
		/// kind of failure is reported as ArgumentException. A FormatException from the converter
		/// is rethrown as ArgumentException carrying the full exception message, and a failed
		/// generic conversion throws ArgumentException with the resource message alone.
		/// </summary>
		public static T GetParameterValue<T>(LormeNixOutputParameterCollection parameters, string name, T defaultValue)
		{
			var parameter = FindParameterByName(parameters, name);
			if (parameter != null && parameter.Value != null)
			{
				T result;
				var converter = TypeDescriptor.GetConverter(typeof(T));

				if (converter.CanConvertFrom(parameter.Value.GetType()))
				{
					// make sure we trap the exception on a bad number format, but return it so we know why it's failing
					try
					{
						result = (T) converter.ConvertFrom(parameter.Value);
					}
					catch (FormatException exception)
					{
						throw new ArgumentException(
							EngineResourceHelper.GetResourceString("DataProvider_InvalidQueryParameter") +
							Environment.NewLine + EngineResourceHelper.BuildCompleteExceptionMessage(exception));
					}
				}
				else
				{
					if (!CustomReportItemHelper.TryGenericConversion(parameter.Value, out result))
						throw new ArgumentException(EngineResourceHelper.GetResourceString("DataProvider_InvalidQueryParameter"));
				}

				return result;
			}

			return defaultValue;
		}

		private static void CacheContextManager(string connectionString, IContextManager contextManager)
		{
			// Add throws when the connection string is already cached. This happens before the
			// type maps are touched.
			_contextManagerDic.Add(connectionString, contextManager);

			var type = contextManager.GetType();
			_contextManagerByTypeMap[type.FullName] = contextManager;
			// For example, a manager of type "N.M" with alias "N.A" maps both names to itself, and
			// both share the set {N.M, N.A}.
			var allEquilvalentTypes = new HashSet<string>{type.FullName};
			// make sure we let the aliased type names be usable to find the context manager
			var aliasable = contextManager as IAliasableContextManager;
			if (aliasable != null && aliasable.AliasTypeNames != null)
			{
				allEquilvalentTypes.UnionWith(aliasable.AliasTypeNames);
				foreach (var alias in aliasable.AliasTypeNames)
				{
					_contextManagerByTypeMap[alias] = contextManager;
					_equivalentContextManagerMap[alias] = allEquilvalentTypes;
				}
			}
			// Set after the aliases, so the full type name is always present even for a manager
			// with no aliases.
			_equivalentContextManagerMap[type.FullName] = allEquilvalentTypes;
		}

		/// <summary>
		/// Data sources are compatible when their primary and secondary types match and every
		/// allowed type of the primary source appears in the current source's list. A current list
		/// that is empty accepts anything. For example, primary {A, B} with current {A, B, C} is
		/// compatible, primary {A, C} with current {A} is not, and an empty primary list with a
		/// non-empty current list is not.
		/// </summary>
		private static bool AreContextDefinitionsCompatible(DataSourceDefn primaryDataSource, DataSourceDefn currentDataSource)
		{
			// same object, clearly compatible
			if (ReferenceEquals(currentDataSource, primaryDataSource))
				return true;

			// primary and secondary must be the same, so just check primary context type and allowed context types
			if ((primaryDataSource.PrimaryContextType == currentDataSource.PrimaryContextType) &&
				(primaryDataSource.SecondaryContextType == currentDataSource.SecondaryContextType))
			{
				bool allowedContextsOkay = true;
				if (currentDataSource.AllowedContextTypes.Count == 0)
				{
					allowedContextsOkay = true;
				}
				else if(primaryDataSource.AllowedContextTypes.Count == 0)
				{
					allowedContextsOkay = false;
				}
				else
				{
					foreach (var allowedType in primaryDataSource.AllowedContextTypes)
					{
						allowedContextsOkay &= currentDataSource.AllowedContextTypes.Contains(allowedType);
					}
				}
				return allowedContextsOkay;
			}

			return false;
		}

		/// <summary>
		/// Tries the possible types in order. The association's second end is converted from
		/// originalContextManager to requestedContextManager, with empty allowed lists, and the
		/// first success is returned. Returns null when no type converts.
		/// </summary>
		private static DataContextPart TryConvertContextPartFromDataAssociation(DataAssociation association, 
			IEnumerable<DataContextType> possibleTypes, string originalContextManager, string requestedContextManager)
		{
			DataContextType vettedType;

			foreach (DataContextType convertedType in possibleTypes)
			{
				DataContextPart convertedContextPart;
				if (CanConvertContextType(association.End2.ContextType, originalContextManager,
					convertedType, requestedContextManager, new List<DataContextType>(),
					out vettedType) && TryConvertContextPart(association.End2, requestedContextManager, convertedType, 
					new List<DataContextType>(), out convertedContextPart))
				{
					return convertedContextPart;
				}
			}
			return null;
		}

		private static void GetDataProviderConnectionsFromReport(ReportDefn reportDef, Dictionary<string, string> connections)
		{
			if (reportDef != null)
			{
				if (reportDef.DataSourcesDefn != null)
				{
					foreach (var dataSource in reportDef.DataSourcesDefn.Items.Values)
					{
						// Only data sources whose provider is named exactly "LormeNix" are
						// counted. Each non-empty connection string is kept once, and subreports
						// are searched recursively.
						if (dataSource.ConnectionProperties.DataProvider == LormeNixDataProviderName)
						{
							var connectionString = dataSource.ConnectionProperties.ConnectstringValue;
							if ((!string.IsNullOrEmpty(connectionString)) && (!connections.ContainsKey(connectionString)))
							{
								connections.Add(connectionString, dataSource.ConnectionProperties.DataProvider);
							}
						}
					}
				}
				if (reportDef.ContainedSubReports != null)
				{
					foreach (var subreport in reportDef.ContainedSubReports)
					{
						// A subreport with no definition reaches the null check above and adds
						// nothing.
						GetDataProviderConnectionsFromReport(subreport.ReportDefn, connections);
					}
				}
			}
		}

		private static void GetContextManagersMapFromReport(string template, Guid id, Dictionary<string, IContextManager> contextManagerMap)
		{
			var parser = new RDLParser(template, id);
			GetContextManagersMapFromReport(parser.Parse(), contextManagerMap);
		}

		/// <summary>
		/// For each qualifying source with a non-empty connection string not yet in the caller's
		/// map, the context manager is loaded and added. Failures are logged and skipped, and null
		/// managers are not added. A null definitions object adds nothing.
		/// </summary>
		private static void GetContextManagersMapFromDataSourceDefinitions(
			DataSourcesDefn dataSourcesDefn, 
			Dictionary<string, IContextManager> contextManagerMap)
		{
			if (dataSourcesDefn != null)
			{
				foreach (var dataSource in dataSourcesDefn.Items.Values)
				{
					if (dataSource.ConnectionProperties.DataProvider == LormeNixDataProviderName)
					{
						var connectionString = dataSource.ConnectionProperties.ConnectstringValue;
						if ((!string.IsNullOrEmpty(connectionString)) && (!contextManagerMap.ContainsKey(connectionString)))
						{
							try
							{
								var contextManager = LoadContextManager(connectionString);
								if (contextManager != null)
								{
									contextManagerMap.Add(connectionString, contextManager);
								}
							}
							catch (Exception exception)
							{
								Connector.LogException(exception);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Searches the paths in order, and within each path the associations leading from
		/// fromType. Returns the first association whose second end is toType.
		/// </summary>
		private static bool TryFindTypeAssociation(DataContextType fromType, DataContextType toType,
			ReadOnlyCollection<DataTraversalPath> traversalPaths, out TypeAssociation typeAssociation)
		{
			foreach (var path in traversalPaths)
			{
				List<TypeAssociation> associations = path.GetAssociationsFromTypeToEnd(fromType);
				if (associations != null)
				{
					foreach (var association in associations)
					{
						if (association.End2 == toType)
						{
							typeAssociation = association;
							return true;
						}
					}
				}
			}
			typeAssociation = null;
			return false;
		}
		
		/// <summary>
		/// Both the primary and the secondary conversion must succeed. On failure the primary out
		/// value is null, not empty, and the secondary out value is empty.
		/// </summary>
		private static bool ConvertAllPartsToOtherManager(DataContextPart primaryPart,
			IEnumerable<DataContextPart> secondaryParts, string managerToConvertTo,
			out IEnumerable<DataContextPart> convertedPrimaryPart, out IEnumerable<DataContextPart> convertedSecondaryParts)
		{
			// just convert the primary context part, if compatible
			// get the full parts set
			if (GetEquivalentPrimaryParts(primaryPart, 
				managerToConvertTo, out convertedPrimaryPart))
			{
				if (GetEquivalentSecondaryParts(primaryPart, secondaryParts,
					managerToConvertTo, out convertedSecondaryParts))
				{
					return true;
				}
			}
			convertedPrimaryPart = null;
			convertedSecondaryParts = Enumerable.Empty<DataContextPart>();
			return false;
		}

		/// <summary>
		/// Asks for the equivalents of the part's type between its own manager and the target, then
		/// converts the part once for each equivalent. Only successful conversions are returned.
		/// For example, with equivalents {A, B} where only B converts, the result holds one part.
		/// </summary>
		private static bool GetEquivalentPrimaryParts(DataContextPart primaryPartToConvert, string managerToConvertTo,
			out IEnumerable<DataContextPart> convertedPrimaryParts)
		{
			if (!string.IsNullOrEmpty(managerToConvertTo) &&
				primaryPartToConvert.ContextType != DataContextType.None)
			{
				var equivalentTypes = CreateEquivalentTypes(primaryPartToConvert.ContextType,
					primaryPartToConvert.ContextManagerTypeName, managerToConvertTo);
				if (equivalentTypes.Any())
				{
					var newContextParts = new List<DataContextPart>();
					foreach (var type in equivalentTypes)
					{
						DataContextType vettedType;
						DataContextPart newContextPart;
						if (CanConvertContextType(primaryPartToConvert.ContextType,
							primaryPartToConvert.ContextManagerTypeName, type,
							managerToConvertTo, new List<DataContextType>(), out vettedType) &&
							TryConvertContextPart(primaryPartToConvert, managerToConvertTo, type,
							new List<DataContextType>(), out newContextPart))
						{
							newContextParts.Add(newContextPart);
						}
					}

					if (newContextParts.Count > 0)
					{
						convertedPrimaryParts = newContextParts;
						return true;
					}
				}
			}
			convertedPrimaryParts = Enumerable.Empty<DataContextPart>();
			return false;
		}

		private static bool GetEquivalentSecondaryParts(DataContextPart primaryContextPart, 
			IEnumerable<DataContextPart> secondaryPartsToConvert, string managerToConvertTo, 
			out IEnumerable<DataContextPart> convertedSecondaryParts)
		{
			convertedSecondaryParts = Enumerable.Empty<DataContextPart>();
			if (!secondaryPartsToConvert.Any())
				return false;

			// all resultant parts should have the same context
			var secondaryType = secondaryPartsToConvert.First().ContextType;
			var compatibleManager = (ICompatibleContextManagerEx)null;
			// Also yields the ICompatibleContextManagerEx that answered. No conversion is tried
			// without it.
			var equivalentTypes = CreateEquivalentType(secondaryType, primaryContextPart.ContextManagerTypeName, 
				managerToConvertTo, out compatibleManager);
			if (compatibleManager != null && equivalentTypes.Any())
			{
				var newContextParts = new List<DataContextPart>();
				foreach (var type in equivalentTypes)
				{
					IEnumerable<DataContextPart> newContextPart;
					if (CanConvertSecondaryContextType(secondaryType, primaryContextPart.ContextManagerTypeName,
						type, managerToConvertTo, primaryContextPart.ContextType) &&
						TryConvertSecondaryContextParts(secondaryPartsToConvert, 
						primaryContextPart.ContextManagerTypeName, primaryContextPart,
						type, out newContextPart))
					{
						// Each equivalent type converts the whole secondary list, and the results
						// of all types are combined.
						newContextParts.AddRange(newContextPart);
					}
				}

				if (newContextParts.Count > 0)
				{
					convertedSecondaryParts = newContextParts;
					return true;
				}
			}
			return false;
		}

		private static IEnumerable<DataContextType> CreateEquivalentTypes(DataContextType typeToConvert,
			string originalContextManager, string destinationContextManager)
		{
			ICompatibleContextManagerEx compatibleManager;
			return CreateEquivalentType(typeToConvert, originalContextManager,
				destinationContextManager, out compatibleManager);
		}

		/// <summary>
		/// The destination manager is asked first for equivalents of the type as used by the
		/// original manager. Failing that, the original manager is asked for equivalents as used by
		/// the destination. When neither can answer, the result is empty.
		/// </summary>
		private static IEnumerable<DataContextType> CreateEquivalentType(
			DataContextType typeToConvert, string originalContextManager,
			string destinationContextManager, out ICompatibleContextManagerEx compatibleManager)
		{
			var equivalentTypes = Enumerable.Empty<DataContextType>();
			if (CanCompatibleManagerCreateEquivalentParts(destinationContextManager,
				originalContextManager, typeToConvert, out compatibleManager))
			{
				equivalentTypes = compatibleManager.GetEquivalentContextType(typeToConvert, originalContextManager);
			}
			else if (CanCompatibleManagerCreateEquivalentParts(originalContextManager,
				destinationContextManager, typeToConvert, out compatibleManager))
			{
				equivalentTypes = compatibleManager.GetEquivalentContextType(typeToConvert, destinationContextManager);
			}

			return equivalentTypes;
		}

		/// <summary>
		/// The manager must be cached, implement ICompatibleContextManagerEx and accept the type.
		/// The out value can be set even when the method returns false.
		/// </summary>
		private static bool CanCompatibleManagerCreateEquivalentParts(string destinationManager, 
			string originalContextManager, DataContextType typeToConvert, 
			out ICompatibleContextManagerEx compatibleManager)
		{
			compatibleManager = null;
			IContextManager innerManager;
			if ((!string.IsNullOrEmpty(destinationManager)) && (!string.IsNullOrEmpty(originalContextManager))
				&& typeToConvert != DataContextType.None &&
				_contextManagerByTypeMap.TryGetValue(destinationManager, out innerManager))
			{
				compatibleManager = innerManager as ICompatibleContextManagerEx;
				if (compatibleManager != null && compatibleManager.CanCreateEquivalentContextPart(
					typeToConvert, originalContextManager))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Available Command Querying

		/// <summary>
		/// Opens a connection for the provider named by LormeNixDataProviderName, runs
		/// AvailableCommandsQuery, and builds one descriptor for each row, finding columns by name.
		/// A null connection gives an empty list. The finally block closes the connection, releases
		/// the command, closes the reader and releases the monitor.
		/// </summary>
		public static List<DataCommandDescriptor> GetAvailableCommands(string connectionString)
		{
			//Load up every query in the data set.
			var retVal = new List<DataCommandDescriptor>();
			IDbConnection connection = null;
			IDbCommand command = null;
			IDataReader reader = null;
			IProgressMonitor monitor = null;
			try
			{
				monitor = ProgressHelper.BeginMonitoredUiTask(false,
				                                              EngineResourceHelper.GetResourceString("DesignerUtility_QueryDataSets_ProgressFormat"),
				                                              DataProviderHelper.GetDataProviderName(connectionString));
				connection = Core.RdlEngineConfig.GetConnection(LormeNixDataProviderName, connectionString);
				if (connection == null)
					return retVal;

				connection.Open();
				command = connection.CreateCommand();
				command.CommandText = DataProviderHelper.AvailableCommandsQuery;
				reader = command.ExecuteReader();

				// Defaults to the first column, so a result without a "CommandName" column reads
				// command names from column 0.
				int commandIndex = 0;
				int descriptionIndex = -1;
				int displayNameIndex = -1;
				int categoryIndex = -1;
				int parametersIndex = -1;
				int filteringIndex = -1;
				int crtsIndex = -1;

				for (int i = 0; i < reader.FieldCount; i++)
				{
					string name = reader.GetName(i);
					switch (name)
					{
						case "CommandName":
							commandIndex = i;
							break;
						case "DisplayName":
							displayNameIndex = i;
							break;
						case "Category":
							categoryIndex = i;
							break;
						case "Description":
							descriptionIndex = i;
							break;
						case "QueryParameters":
							parametersIndex = i;
							break;
						case "SupportsExternalFiltering":
							filteringIndex = i;
							break;
						case "SupportedContextTypes":
							crtsIndex = i;
							break;
						default:
							if (i > 0)
							{
								string message = string.Format(CultureInfo.InvariantCulture,
									"Field '{0}' is not supported for commands defined in LormeNix data provider.", name);
							}
							break;
					}
				}

				while (reader.Read())
				{
					// Each row's command name is the column value as text.
					DataCommandDescriptor dataSet = new DataCommandDescriptor(reader[commandIndex].ToString());
					string category = null;
					if (categoryIndex >= 0)
						category = reader.GetString(categoryIndex);
					// An empty or missing category is replaced with the resource text
					// "DataSet_NoCategory".
					if (string.IsNullOrEmpty(category))
						category = EngineResourceHelper.GetResourceString("DataSet_NoCategory");
					dataSet.Category = category;

					if (displayNameIndex >= 0)
						dataSet.DisplayName = reader.GetString(displayNameIndex);

					if (descriptionIndex >= 0)
						dataSet.Description = reader.GetString(descriptionIndex);

					if (parametersIndex >= 0)
						dataSet.Parameters = (List<QueryParameterDescriptor>) reader.GetValue(parametersIndex);

					if (filteringIndex >= 0)
						dataSet.SupportsExternalFiltering = reader.GetBoolean(filteringIndex);

					if (crtsIndex >= 0)
						dataSet.SupportedContextTypes = (List<DataContextType>) reader.GetValue(crtsIndex);

					retVal.Add(dataSet);
				}
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (connection != null)
					connection.Close();
				BaseDisposable.Release(ref command);
				if (reader != null)
					reader.Close();
				BaseDisposable.Release(ref monitor);
			}

			return retVal;
		}

		/// <summary>
		/// Loads the provider through the cache, which can throw the wrapped load exception. The
		/// result is true only when the provider implements ICustomResultSetProvider.
		/// </summary>
		public static bool CanConfigureResultSets(string connectionString)
		{
			IOutputDataProvider provider = LoadDataProvider(connectionString);
			return provider != null && provider is ICustomResultSetProvider;
		}

		/// <summary>
		/// Returns an empty list when the provider does not load, is not a custom result-set
		/// provider, or returns null names.
		/// </summary>
		public static List<string> GetConfigurableResultSetCategoryNames(string connectionString)
		{
			var retVal = new List<string>();
			IOutputDataProvider provider = LoadDataProvider(connectionString);
			if (provider != null)
			{
				ICustomResultSetProvider customProvider = provider as ICustomResultSetProvider;
				if (customProvider != null)
				{
					List<string> customCatNames = customProvider.GetCustomCategoryNames();
					if (customCatNames != null)
					{
						retVal.AddRange(customCatNames);
					}
				}
			}
			return retVal;
		}

		#endregion

		/// <summary>
		/// True when any part names the structure context manager, either as its own manager or as
		/// the manager it was resolved from. An empty sequence gives false.
		/// </summary>
		public static bool IsContextFromOrForStructureContextManager(IEnumerable<DataContextPart> contextParts)
		{
			foreach (var part in contextParts)
			{
				if (part.ContextManagerTypeName == _structureContextManagerTypeName ||
					part.ContextManagerResolvedFrom == _structureContextManagerTypeName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Public overload that parses the template and fills the caller's dictionary. It recurses
		/// into all nested subreports.
		/// </summary>
		public static void GetDataProviderConnectionsFromReport(string template, Guid id,
			Dictionary<string, string> connections)
		{
			var parser = new RDLParser(template, id);
			GetDataProviderConnectionsFromReport(parser.Parse().ReportDefinition, connections);
		}

		/// <summary>
		/// Keyed only by template id and never cleared. A later call with the same id returns the
		/// stored list, even when the template text differs.
		/// </summary>
		private static Dictionary<Guid, List<string>> _cachedTemplateConnections = new Dictionary<Guid, List<string>>();

		/// <summary>
		/// Returns the lowercased region key of each data source's connect string, not the full
		/// connection string, and keeps repeats, which GetUniqueDataProviderKeys can remove. It
		/// reads the XML directly instead of building the report, and skips reading when the text
		/// has no "DataSources". Connect strings with no region part are left out.
		/// </summary>
		public static List<string> GetLormeNixDataProviderKeysFromTemplate(Guid id, string template)
		{
			List<string> lormenixConnectionStrings;
			if (!_cachedTemplateConnections.TryGetValue(id, out lormenixConnectionStrings))
			{
				lormenixConnectionStrings = new List<string>();
				if (template.Contains("DataSources"))
				{
					using (var sr = new StringReader(template))
					{
						using (var xmr = XmlReader.Create(sr))
						{
							if (xmr.ReadToFollowing("DataSources"))
							{
								while (xmr.GetNextNamedElement("DataSource"))
								{
									if (xmr.GetNextNamedElement("ConnectionProperties"))
									{
										if (xmr.GetNextNamedElement("ConnectString"))
										{
											// The provider name is not checked. Any connect string
											// with a region part counts.
											var connectionString = GetRegionFromConnectionString(xmr.ReadElementAsText());
											if (connectionString != null)
												lormenixConnectionStrings.Add(connectionString);
										}
										xmr.SkipXmlElement();
									}
									xmr.SkipXmlElement();
								}
							}
						}
					}
				}
				_cachedTemplateConnections.Add(id, lormenixConnectionStrings);
			}

			return lormenixConnectionStrings;
		}

		/// <summary>
		/// Removes repeats but keeps the first occurrence and the original order. For example,
		/// ["ofs", "x", "ofs"] gives ["ofs", "x"].
		/// </summary>
		public static List<string> GetUniqueDataProviderKeys(List<string> rawDataProviderKeys)
		{
			var retVal = new List<string>();

			if (rawDataProviderKeys.Count > 0)
			{
				var knownElements = new HashSet<string>();

				foreach (var rpdk in rawDataProviderKeys)
				{
					if (!knownElements.Contains(rpdk))
					{
						retVal.Add(rpdk);
						knownElements.Add(rpdk);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Finds the ids of the report referenced by subreport items or blocks.
		/// </summary>
		/// <param name="template">The template to search for subreport and block ids.</param>
		/// <param name="ids">The ids of all referenced subreports or blocks.</param>
		/// <param name="isBlock">Whether each id corresponds to a block instance</param>
		/// <returns>True if there are any referenced subreport or block ids.</returns>
		public static bool TryGetReferencedSubeportsOrBlocks(string template, out List<Guid> ids, out List<bool> isBlock)
		{
			ids = new List<Guid>();
			isBlock = new List<bool>();
			// Reused for each subreport. A value is recorded only when XmlHelper.TryReadGuid
			// succeeds.
			Guid thisId = new Guid();
			// Text without "Subreport" is not read, and gives false with empty lists.
			if (template.Contains("Subreport"))
			{
				using (var sr = new StringReader(template))
				{
					using (var xmr = XmlReader.Create(sr))
					{
						while (xmr.ReadToFollowing("Subreport"))
						{
							if (xmr.GetNextNamedElement("ReportId"))
							{
								if (XmlHelper.TryReadGuid(xmr, ref thisId))
								{
									bool isBlockInstance;
									if (xmr.GetNextNamedElement("Source"))
									{
										// Only text equal to "BlockInstance", case included, marks
										// a block. A missing Source element means an ordinary
										// subreport.
										isBlockInstance = (xmr.ReadElementAsText() == "BlockInstance");
									}
									else
									{
										isBlockInstance = false;
									}
									// The two lists are kept in step, so isBlock at an index
									// describes the id at the same index.
									ids.Add(thisId);
									isBlock.Add(isBlockInstance);
								}
							}
							xmr.SkipXmlElement();
						}
					}
				}
			}
			return ids.Count > 0;
		}

		/// <summary>
		/// Requires a manager that enumerates include files. On a match the connection string comes
		/// from a reverse cache lookup, so it is null when this helper never cached the manager,
		/// even though the method returns true.
		/// </summary>
		public static bool TryGetConnectionStringForIncludeFileId(Guid includeFileId, IContextManager contextManager,
			out string connectionString)
		{
			var includeFileEnumerator = contextManager as IIncludeFileEnumerator;
			if (includeFileEnumerator != null)
			{
				foreach (var includeDef in includeFileEnumerator.GetIncludeFiles())
				{
					if (includeDef.Id == includeFileId)
					{
						connectionString = GetConnectionStringFromContextManager(contextManager);
						return true;
					}
				}
			}
			connectionString = string.Empty;
			return false;
		}

		/// <summary>
		/// The enumerator must not be null. Returns the first definition with the given id, or null
		/// when there is none.
		/// </summary>
		public static IncludeFileDefinition FindIncludeFileDefinition(Guid includeFileId, IIncludeFileEnumerator includeFileEnumerator)
		{
			foreach (var includeDef in includeFileEnumerator.GetIncludeFiles())
			{
				if (includeDef.Id == includeFileId)
					return includeDef;
			}
			return null;
		}
	}
}
