using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using LormeNix.Structure.Reporting.IncludeFiles;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider.Support;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.JobCosting;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.Utility;
using Daldaren;
using Daldaren.Commonwall.Framing;
using Daldaren.Commonwall.Utilities;
using Daldaren.Interfaces;
using Daldaren.Member;
using System.Reflection;
using Daldaren.Reflection;
using ReflectionHelper = Daldaren.Reflection.ReflectionHelper;
using Daldaren.Security;
using LormeNix.Foundation.Utilities;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Includes;
using LormeNix.Structure.DesignData;
using LormeNix.Structure.Reporting.ContextHandler;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;
using Daldaren.Utilities.Log;
using Daldaren.Utilities.Timing;
using LormeNix.Reporting.Helper.IncludeFiles;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
///<summary>The OFS output data provider is a dynamic plug-in that extracts information from an OFS job.</summary>
public class OfsOutputDataProvider : BaseOutputDataProvider, IReportSettingsHelper, IIncludeFileManagerMultiple
{
   /// <summary>
   /// Serialises lent-in dataset lookup and data gathering in ProcessCommand, so concurrent report
   /// commands never run that part at the same time.
   /// </summary>
   private static readonly object locker = new object();
   /// <summary>
   /// Keys are stored lower-cased and ProcessCommand lower-cases the command text before lookup, so
   /// command matching ignores case.
   /// </summary>
   private static IDictionary<string, Type> queries = new Dictionary<string, Type>();      // The list of all SQL commands or services that are supported by this data provider.
   private static IReportLoggingService loggingService = null;

   /// <summary>
   /// This is a collection of the last set of reporting flattened data, which keeps track of the flattened data that
   /// has been reported this session when reporting on multiple jobs.
   /// </summary>
   private static Dictionary<string, List<IMacroReportingFieldInfo>> _lastUsedReportingFlattenedData = null;

   // Defines the value names for the value sets that the Structure Report Designer uses when populating command builders.
   private const string ValueSetName_MemberTypes                  = "Wall Member Types";
   private const string ValueSetName_CuttingReportSettings        = "Cutting Report Settings";
   private const string ValueSetName_MaterialListReportType       = "Material List Report Type";
   private const string ValueSetName_WallMaterialGroupingSettings = "Wall Material Grouping";

   /// <summary>A list of all SQL commands or services that are supported by this data provider. The strings include the type (a separated list).</summary>
   public static IDictionary<string, Type> Queries
   {
      get
      {
         // Returns a copy, so callers cannot add to or remove from the registered queries.
         return new Dictionary<string, Type>(queries);
      }
   }

   /// <summary>
   /// Returns null when no logging service is set, for example outside a
   /// BeforeProcessScheme/AfterProcessScheme pair. Callers must null-check before disposing.
   /// </summary>
   internal static IDisposable CreateTimingMessage(string message)
   {
      if (loggingService != null)
      {
         return loggingService.CreateInstrumentationTimer(message);
      }
      return null;
   }
   
   [NonSerialized]
   private static List<Type> unhandledTypes = null;

   internal static List<Type> UnhandledTypes
   {
      get
      {
         // Created lazily, so resetting the list to null in AfterProcessScheme gives an empty list
         // on the next read.
         if (unhandledTypes == null)
         {
            unhandledTypes = new List<Type>();
         }
         return unhandledTypes;
      }
      set
      {
         unhandledTypes = value;
      }
   }

   private static IJobPortalEx Portal
   {
      get
      {
         OfsModelService modelService;
         // Leaves modelService null when the broker has no OfsModelService, so Portal is null and
         // callers skip all portal work.
         OutputServiceBroker.TryFindService<OfsModelService>(out modelService);
         if (modelService != null)
         {
            return modelService.JobPortal;
         }
         return null;
      }
   }

   static OfsOutputDataProvider()
   { 
      // The assembly load path must be set before ConfigureQueries scans the DataSet assemblies,
      // or the discovered types could fail to load.
      EnvironmentHelper.SetupAssemblyLoadPath();
      ConfigureQueries();
   }

   private static void ConfigureQueries()
   {
      queries.Clear();
      
      // Every OfsQuery type found in assemblies matching "*DataSet*.dll" in the current folder is
      // created once here, only to read its engine key.
      foreach (Type t in ReflectionHelper.FindComponents(".", "*DataSet*.dll").DiscoverAll(typeof(OfsQuery)))
      {
         var query = Activator.CreateInstance(t) as OfsQuery;
         if (query != null)
         {
            // Dictionary.Add throws ArgumentException when two queries share a key that differs
            // only in case, which fails the static constructor.
            queries.Add(query.ReportingEngineKey.ToLower(), t);
         }
      }

      //special case
      var showSources = new ShowSources();
      // ShowSources is registered on its own, after discovery. A discovered query with the same
      // lower-cased key would make this Add throw.
      queries.Add(showSources.ReportingEngineKey.ToLower(), showSources.GetType());
   }

   #region Standard Data Provider Entry Methods

   /// <summary>
   /// A collection of the last used reporting flattened data for this session.
   /// </summary>
   private static Dictionary<string, List<IMacroReportingFieldInfo>> LastUsedReportingFlattenedData
   {
      get
      {
         return _lastUsedReportingFlattenedData;
      }
   }

   /// <summary>
   /// Captures the flattened data from a lent in data set query and stores it in the cache for later post-processing.
   /// </summary>
   /// <param name="query">The data set query that has just been used to gather report data.</param>
   /// <param name="result">The processed data from gathering report data.</param>
   private void StoreAutomationReportingInfo(ILayoutDataSet query, LormeNix.Structure.Reporting.Panel.OfsDataProvider.ILayoutDataResult result)
   {
      // If we have no place to store the reporting data then why go to all the work of gathering it?
      if (LastUsedReportingFlattenedData == null)
      {
         return;
      }

      bool reportingOnProduction = false;
      if (Portal != null)
      {
         // The job log decides whether this is a production report run. That flag is passed to
         // ShouldFieldBeCompared to choose which fields are captured.
         reportingOnProduction = Portal.Job.JobLog.ContainsEvent(CommandTimeType.CreateReport, 
                                                                 LogEventType.LogData, 
                                                                 null);
      }

      // Get the query's key, which uniquely identifies this result.
      string key = query.GetType().Name;
      if (!LastUsedReportingFlattenedData.ContainsKey(key))
      {
         LastUsedReportingFlattenedData.Add(key, new List<IMacroReportingFieldInfo>());
      }

      List<IMacroReportingFieldInfo> reportingFields = LastUsedReportingFlattenedData[key];
      // Reading the records here moves the result's enumerator. ResetCounter below rewinds it so
      // report generation still sees every row.
      while (result.Result.GetRecordData())
      {
         for (int i = 0; i < result.Result.FieldNames.Count; i++)
         {  
            string fieldName = result.Result.FieldNames[i];
            if (query.ShouldFieldBeCompared(fieldName, reportingOnProduction))
            {
               // Display names and descriptions may be shorter than FieldNames, so a missing entry
               // becomes an empty string.
               string fieldDisplayName = result.Result.FieldDisplayNames.Count > i ? result.Result.FieldDisplayNames[i] : string.Empty;
               string fieldDescription = result.Result.FieldDescriptions.Count > i ? result.Result.FieldDescriptions[i] : string.Empty;
               Type fieldType = result.Result.FieldTypes[i];
               // FieldData is taken to be a List<object> holding the current record's values, in
               // the same order as FieldNames.
               object fieldValue = ((List<object>)result.Result.FieldData)[i];

               List<LastReportFieldData> convertedFields;
               if (ReportingDataHelper.ConvertToComparableValue(fieldDisplayName, 
                                                                fieldName, 
                                                                fieldDescription, 
                                                                fieldType, 
                                                                fieldValue, 
                                                                key,
                                                                out convertedFields))
               {
                  foreach (var convertedField in convertedFields)
                  {
                     // Fields are matched by InternalName. The first capture of a name adds the
                     // field, and later records only add values to it.
                     var currentField = (LastReportFieldData)reportingFields.Where(a => a.InternalName == convertedField.InternalName).FirstOrDefault();
                     if (currentField == null)
                     {
                        reportingFields.Add(convertedField);
                     }
                     else
                     {
                        currentField.AddValue(convertedField);
                     }
                  }
               }
               else
               {
                  var currentField = (LastReportFieldData)reportingFields.Where(a => a.InternalName == fieldName).FirstOrDefault();
                  if (currentField == null)
                  {
                     reportingFields.Add(new LastReportFieldData(fieldDisplayName, fieldName, fieldDescription, fieldType, fieldValue, key));
                  }
                  else
                  {
                     currentField.AddValue(((List<object>)result.Result.FieldData)[i]);
                  }
               }
            }
         }
      }
      // We've manually mucked with the enumerator, so at this point we must reset it back to the beginning
      // so that the report generation actually sees the data.
      result.ResetCounter();
   }

   /// <summary>
   /// Trace dump of an OfsQuery table. Any exception is reported through Trace.Fail and not
   /// rethrown, so the report still runs.
   /// </summary>
   private void OutputXML(OfsQuery query, IReportingTable table)
   {
      FileStream fileStream = null;
      XmlWriter xmlWriter = null;
      try
      {
         var destinationFolder = FileWriter.GetPath(FileWriter.ContentType.TemporaryFile);
         var fileName = string.Format("ReportData_{0}_{1}.xml", query.GetType().Name,
                                      DateTime.Now.ToString("MM-dd-yy HH-mm-ss"));
         // The file name has a resolution of one second. Two dumps of the same query within one
         // second go to one file, because Append adds to it instead of replacing it.
         fileStream = new FileStream(Path.Combine(destinationFolder, fileName), FileMode.Append);

         var settings = new XmlWriterSettings();
         settings.NewLineOnAttributes = true;
         settings.Indent = true;
         settings.IndentChars = "   ";
         // Encoding.Default is the system ANSI code page, so the file's encoding depends on the
         // machine.
         settings.Encoding = System.Text.Encoding.Default;

         xmlWriter = XmlWriter.Create(fileStream, settings);
         xmlWriter.WriteStartElement(query.GetType().Name);
         int rowCount = 0;
         foreach (IDataRow row in table.DataRows)
         {
            rowCount++;
            // Elements are numbered from 1, for example Row1, Row2 and so on.
            xmlWriter.WriteStartElement("Row" + rowCount);
            foreach (DataSetInternalField field in row.DataFields)
            {
               xmlWriter.WriteStartElement("Data_Member");
               xmlWriter.WriteAttributeString("Name", field.FieldName);
               xmlWriter.WriteAttributeString("DisplayName", field.FieldDisplayName);
               xmlWriter.WriteAttributeString("Description", field.FieldDescription);
               xmlWriter.WriteAttributeString("Type", field.FieldType.ToString());
               // XmlConvert.EncodeName turns a field name into a legal element name. For example,
               // a space becomes _x0020_.
               xmlWriter.WriteElementString(XmlConvert.EncodeName(field.FieldName), field.Value == null ? string.Empty : field.Value.ToString());
               xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
         }
         xmlWriter.WriteEndElement();
         xmlWriter.Flush();
      }
      catch (Exception e)
      {
         Trace.Fail((e.InnerException != null ? "Inner Exception:\n" + e.InnerException.Message + "\n" + e.InnerException.StackTrace : "" ) + "\nException: \n" + e.Message + "\n" + e.StackTrace);
      }
      finally
      {
         if (xmlWriter != null) { xmlWriter.Close(); }
         if (fileStream != null) { fileStream.Close(); fileStream.Dispose(); }
      }
   }

   /// <summary>
   /// Trace dump of a lent-in result. Because it reads through the result's records, the finally
   /// block must rewind the enumerator.
   /// </summary>
   private void OutputXML(LormeNixDataResult result, LentInDataSet lentInInfo)
   {
      FileStream fileStream = null;
      XmlWriter xmlWriter = null;
      try
      {
         var destinationFolder = FileWriter.GetPath(FileWriter.ContentType.TemporaryFile);
         var fileName = string.Format("ReportData_{0}_{1}.xml", lentInInfo.DataSetKey,
                                      DateTime.Now.ToString("MM-dd-yy HH-mm-ss"));
         fileStream = new FileStream(Path.Combine(destinationFolder, fileName), FileMode.Append);

         var settings = new XmlWriterSettings();
         settings.NewLineOnAttributes = true;
         settings.Indent = true;
         settings.IndentChars = "   ";
         settings.Encoding = System.Text.Encoding.Default;

         xmlWriter = XmlWriter.Create(fileStream, settings);
         xmlWriter.WriteStartElement(lentInInfo.DataSetKey);
         int rowCount = 0;
         while (result.GetRecordData())
         {
            rowCount++;
            xmlWriter.WriteStartElement("Row" + rowCount);
            for (int i = 0; i < result.FieldNames.Count; i++)
            {
               object fieldValue = ((List<object>)result.FieldData)[i];
               
               xmlWriter.WriteStartElement("Data_Member");
               xmlWriter.WriteAttributeString("Name", result.FieldNames[i]);
               // Display names and descriptions are written only when their lists have entries.
               if (result.FieldDisplayNames.Any())
               {
                  xmlWriter.WriteAttributeString("DisplayName", result.FieldDisplayNames[i]);
               }

               if (result.FieldDescriptions.Any())
               {
                  xmlWriter.WriteAttributeString("Description", result.FieldDescriptions[i]);
               }
               xmlWriter.WriteAttributeString("Type", result.FieldTypes[i].ToString());
               xmlWriter.WriteElementString(XmlConvert.EncodeName(result.FieldNames[i]), fieldValue == null ? string.Empty : fieldValue.ToString());
               xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
         }
         xmlWriter.WriteEndElement();
         xmlWriter.Flush();
      }
      catch (Exception e)
      {
         var message = (e.InnerException != null ? "Inner Exception:\n" + e.InnerException.Message + "\n" + e.InnerException.StackTrace : "" ) + "\nException: \n" + e.Message + "\n" + e.StackTrace;
         Trace.Fail(message);
      }
      finally
      {
         if (xmlWriter != null) { xmlWriter.Close(); }
         if (fileStream != null) { fileStream.Close(); fileStream.Dispose(); }

         // Use reflection to reset the enumerator.
         var fieldInformation = typeof(LormeNixDataResult).GetField("_currentRecord", BindingFlags.Instance | BindingFlags.NonPublic);
         // Setting the private _currentRecord field to -1 puts the enumerator before the first
         // record. Without this the caller would receive an exhausted result. This depends on the
         // field name in LormeNixDataResult.
         fieldInformation.SetValue(result, -1);
      }
   }
   /// <summary>
   /// The output data provider calls this method to process a command encoded by the customer during report design. 
   /// </summary>
   /// <param name="command">The command text of the command.</param> 
   /// <param name="schemaOnly">True to retrieve only the schema or false to retrieve both the schema and the data.</param>
   /// <param name="outputJobId">The unique identifier of the job being output.</param>
   /// <returns>
   /// Returns the processed result of the command.
   /// </returns>
   public override LormeNixDataResult ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, Guid outputJobId, 
                                                  ReadOnlyCollection<DataContextPart> dataContexts)
   {
      #region Trim Source Command Text that may come from DbOutputDataProvider
            
         string fromText = " FROM ";
         string commandText = command.CommandText;
         // For example, "select * from WallMembers" becomes "WallMembers". Only the text after the
         // first " FROM " is kept, matched without regard to case.
         int fromTextIndex = commandText.IndexOf(fromText, StringComparison.OrdinalIgnoreCase);
         if (fromTextIndex >= 0)
         {
            // We have a source command text with 'select ... from ...'
            // Probably coming from the DbOutputDataProvider.
            // Extract just the second part to lookup the OFS query.
            commandText = commandText.Substring(fromTextIndex + fromText.Length);
         }

      #endregion // Trim Source Command Text that may come from DbOutputDataProvider

      Type queryType;
      IDisposable timer;
      // Commands not found among the registered queries fall through to the lent-in providers. If
      // none of them provides the command, NotImplementedException is thrown.
      if (!queries.TryGetValue(commandText.ToLower(), out queryType))
      {
         ILayoutDataResult outputData = null;

         LentInDataSet pullFromLentInProvider = null;
         lock (locker)
         {
            timer = SafeCreateInstrumentationTimer("Getting lent in dataset: " + commandText);
            try
            {
               pullFromLentInProvider = LentInProviderHelper.GetSet(commandText);
            }
            finally
            {
               if (timer != null)
               {
                  timer.Dispose();
               }
            }

            if (pullFromLentInProvider == null)
            {
               throw new NotImplementedException(string.Format("The command '{0}' is not configured in the Queries setting", commandText));
            }

            // The environment is set on the instance, but logging is set through a static member,
            // so it is shared by all lent-in datasets.
            pullFromLentInProvider.ReportEnvironmentService = this.ReportEnvironmentService;
            LentInDataSet.ReportLogging = this.ReportLoggingService;
            timer = SafeCreateInstrumentationTimer("Gathering Lent in data from dataset: " + commandText);
            try
            {
               outputData = pullFromLentInProvider.GatherData(command, dataContexts, schemaOnly);
            }
            finally
            {
               if (timer != null)
               {
                  timer.Dispose();
               }
            }
         }
         // The automation capture takes the lock again and the trace dump runs outside it, on the
         // data that was just gathered.
         lock (locker)
         {
            StoreAutomationReportingInfo(pullFromLentInProvider, outputData);
         }

         if (SecurityChecker.IsSystemTrace)
         {
            OutputXML(outputData.Result, pullFromLentInProvider);
         }
         return outputData.Result;
      }

      OfsQuery query = null;
      IReportingTable table = null;
      OfsDataResult result = null;

      timer = SafeCreateInstrumentationTimer("Activating and creating query and table for: " + commandText);
      try
      {
         query = (OfsQuery)Activator.CreateInstance(queryType);
         query.Parameters = command.Parameters;
         query.ReportEnvironmentService = this.ReportEnvironmentService;
         table = query.CreateTable();
      }
      finally
      {
         if (timer != null)
         {
            timer.Dispose();
         }
      }

      // The data path checks licensing and gathers rows. The schema-only path returns just the
      // columns plus one default row.
      if (!schemaOnly)
      {
         // An unlicensed dataset throws only when data is requested. Schema requests still
         // succeed.
         if (!table.ValidLicensing)
         {
            throw new Exception(string.Format(ReportStrings.Text(ReportStrings.ID.ReportIntegration_UnLicensedDataSet), table.DataSetDisplayName));
         }

         // With no data contexts, only ShowSources gathers data. Any other query returns an empty
         // table. An unlicensed query with contexts also returns an empty table instead of
         // failing.
         if (dataContexts != null)
         {
            if (query.IsLicensed)
            {
               timer = SafeCreateInstrumentationTimer("Gathering query data: " + commandText);
               try
               {
                  query.GatherData(table, dataContexts);
               }
               finally
               {
                  if (timer != null)
                  {
                     timer.Dispose();
                  }
               }
            }
         }
         else
         {
            if (query is ShowSources)
            {
               query.GatherData(table, null);
            }
         }

         if (SecurityChecker.IsSystemTrace)
         {
            timer = SafeCreateInstrumentationTimer("Outputting XML data: " + commandText);
            try
            {
               OutputXML(query, table);
            }
            finally
            {
               if (timer != null)
               {
                  timer.Dispose();
               }
            }
         }

         result = new OfsDataResult(table);
         lock (locker)
         {
            StoreAutomationReportingInfo(query, result);
         }
      }
      else
      {
         // Starts ServicesFactory.Services() on a background task without waiting for it, so the
         // services can be created while the schema is built.
         Task.Run(() => { return ServicesFactory.Services(); });
         // Ensure that at least one row of default data exists so that report/xml builders can accurately determine the actual data type of parameters and table columns. Without this default row, the actual data type can't be determined because table.DataRows.Count == 0. This is relevant in the case of data-less reports and whenever a parameter source query successfully executes but returns no rows. (Refer to DT309502)
         table.AddDefaultRow();
         result = new OfsDataResult(table);
      }

      return result;
   }

   /// <summary>
   /// Will notify the data provider instance that a report command request will be submitted next and will be 
   /// processed concurrently. This give an opportunity to instantiate required services 
   /// for heavy computations that will be required. Mainly used for caching services 
   /// before running many report commands that each requires data from a cached service.
   /// </summary>
   /// <param name="outputJobId">The process ID of the output job that is currently being output.</param>
   public override void BeforeProcessScheme(Guid outputJobId)
   {
      // Each scheme starts a fresh capture dictionary, so captured fields do not carry over
      // between report runs.
      _lastUsedReportingFlattenedData = new Dictionary<string, List<IMacroReportingFieldInfo>>();
      loggingService = ReportLoggingService;
      // Sets the string alias type before any query produces text for this scheme.
      Strings.SetAliasType(LormeNix.Infrastructure.Resources.Strings.AliasType.Output);

      // If we have a portal, let the client know we're busy gathering data to output for reporting.
      // This effects how membership errors handle a missing master data item.
      if (Portal != null)
      {
         Portal.ReportingRunning = true;
      }


      foreach (var dataSet in LentInProviderHelper.DataSets)
      {
         dataSet.BeforeProcessScheme();
      }
      
   }
   
   /// <summary>
   /// This method will be called after output has been complete for one report. This is to give an opportunity to 
   /// cleanup resources or disposing cached service instances in order to free some memory resources.
   /// </summary>
   /// <param name="outputJobId">The process ID of the output job that is currently being output.</param>
   public override void AfterProcessScheme(Guid outputJobId)
   {
      if (Portal != null)
      {
         // Must mirror BeforeProcessScheme, or the portal stays in reporting mode after output.
         Portal.ReportingRunning = false;
      }
      OfsQuery.ClearCachedData();
      foreach (var set in LentInProviderHelper.DataSets)
      {
         set.ClearCachedData();
      }
      foreach (var iCtxHandler in OfsDataProviderHelper.ContextHandlers)
      {
         iCtxHandler.ClearCache();
      }
      
      // Clearing the logging service makes CreateTimingMessage return null until the next
      // BeforeProcessScheme.
      loggingService = null;
      UnhandledTypes = null;
   }
   #endregion

   #region IReportSettingsHelper Members

   /// <summary>
   /// The customer may reference metadata value sets in the report templates. These sets contain value/display value pair. These value sets
   /// should be used to create a listbox in the report designer for the customer to pick an argument or a filter value.
   /// This is the collection of value sets that the provider supports.
   /// The command string should have the value set name pre and post fixed with the pound sign. 
   /// </summary>
   public override List<string> SelectFromValuesSetsNames
   {
      get
      {
         return new List<string>() { ValueSetName_CuttingReportSettings, 
                                     ValueSetName_MemberTypes, 
                                     ValueSetName_MaterialListReportType, 
                                     ValueSetName_WallMaterialGroupingSettings };
      }
   }
   
   /// <summary>
   /// Puts a space before each character, after the first, that is unchanged by ToUpper. For
   /// example, "GapFiller" becomes "Gap Filler". Digits are also unchanged by ToUpper, so "Type2"
   /// becomes "Type 2".
   /// </summary>
   private static string UnaliasedMemberTypeName(string memberType)
   {
      var builder = new StringBuilder(memberType);
      for(var index = 1; index < builder.Length; ++index)
      {
         var currentLetter = builder[index].ToString();
         var currentLetterUpper = currentLetter.ToUpper();
         if(string.Compare(currentLetter, currentLetterUpper, false) == 0)
         {
            builder.Insert(index, " ");
            ++index;
         }
      }
      return builder.ToString();
   }
   
   /// <summary>
   /// For a given value set name and value, return a display value string.
   /// </summary>
   /// <param name="setName">Queried value set name</param>
   /// <param name="valueName">Value that will be used to extract the display value string.</param>
   /// <returns>Display value string of the queried value</returns>
   public override string LookupDisplayName(string setName, string valueName)
   {
      var valueDisplayName = valueName;
      
      // Only member types are translated. Values of other sets are returned unchanged as their own
      // display name.
      if(setName == ValueSetName_MemberTypes)
      {
         // Enum.Parse throws ArgumentException when valueName is not a MemberType name.
         var valueMemberType = (MemberType)MemberType.Parse(typeof(MemberType), valueName);
         valueDisplayName = LormeNix.Utilities.EnumDataExtractor.ExtractDisplayName(valueMemberType);
      }
      
      return valueDisplayName;
   }
   #endregion

   #region Member Type Functions
   public static bool IsMemberTypeAvailableInPanelReports(MemberType mbrType)
   {
      // Standard and special wood wall members count as available, along with the listed extra
      // types. All other types are excluded from panel reports.
      if (CommonWallUtilities.IsStandardWoodWallMemberType(mbrType, true) ||
          CommonWallUtilities.IsSpecialWoodWallMemberType(mbrType) ||
          mbrType == MemberType.Header ||
          mbrType == MemberType.Chord ||
          mbrType == MemberType.SolidMember ||
          mbrType == MemberType.GapFiller ||
          mbrType == MemberType.FixedMassMember ||
          mbrType == MemberType.CatwalkMaterial
         )
      {
        return true;
      }
      
      return false;
   }
   #endregion

   
  #region Data Provider Information
/// <summary>An override for information on this data provider.</summary>
/// <returns>A descriptive string identifying this data provider.</returns>
  public override string Description()
  {
    return ReportStrings.Text(ReportStrings.ID.ReportIntegration_DataProvider_Description);
  }

  /// <summary>
  /// An override for information on this data provider.
  /// </summary>
  /// <returns>This is the name of this data destination.</returns>
  public override string DisplayName()
  {
    return ReportStrings.Text(ReportStrings.ID.ReportIntegration_DataProvider_DisplayName);
  }
  #endregion

  #region IIncludeFileManagerMultiple Members



  public override ReadOnlyCollection<string> ResolveMultipleIncludeFiles(Guid includeFileId, 
                                                                         ReadOnlyCollection<DataContextPart> availableContexts, 
                                                                         string configurationData, 
                                                                         List<string> runtimeInputValues)
  {
     // id is a structure specific id
     if( includeFileId == StructureLayoutSheetIncludeFile.ID)
     {
       var ifile = new StructureLayoutSheetIncludeFile(null);

       return ifile.ResolveIncludePaths(runtimeInputValues).AsReadOnly();
     }
     return base.ResolveMultipleIncludeFiles(includeFileId, availableContexts, configurationData, runtimeInputValues);
  }

  #endregion
}

/// <summary>
/// Describes one column of a reporting table and holds its current value. Text is given either as
/// ReportStrings IDs or as literal strings.
/// </summary>
public class DataSetInternalField
{
   readonly string fieldName = string.Empty;
   readonly ReportStrings.ID fieldDisplayName;
   readonly string stringFieldDisplayName;
   readonly Type fieldType;
   readonly bool shouldCopy = true;
   readonly ReportStrings.ID fieldDescription;
   readonly string stringFieldDescription;

   readonly bool isLicensed = true;

   public string FieldDisplayName
   {
      get 
      { 
         // A literal string overrides the ID. The ID-based constructors leave the string null, so
         // lookup through ReportStrings happens on every read.
         return stringFieldDisplayName ?? ReportStrings.Text(fieldDisplayName);
      }
   }

   public string FieldName
   {
      get
      {
         return fieldName;
      }
   }

   public Type FieldType
   {
      get
      {
         return fieldType;
      }
   }

   public string FieldDescription
   {
      get
      {
         return stringFieldDescription ?? ReportStrings.Text(fieldDescription);
      }
   }

   object curValue;
   public object Value
   {
         get { return curValue; }
         set { curValue = value; }
   }

   public bool ShouldCopy
   {
      get
      {
         return shouldCopy;
      }
   }

   public bool IsLicensed
   {
      get
      {
         return isLicensed;
      }
   }

   private DataSetInternalField()
   { }

   public DataSetInternalField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue, bool shouldCopy)
      : this(name, displayName, description, type, defaultValue, shouldCopy, true)
   {}

   public DataSetInternalField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue)
      : this(name, displayName, description, type, defaultValue, true)
   { }

   /// <summary>
   /// The literal display and description strings stay null here, so the text always comes from the
   /// IDs.
   /// </summary>
   public DataSetInternalField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue, bool shouldCopy, bool isLicensed)
   {
      fieldName = name;
      fieldType = type;
      fieldDescription = description;
      fieldDisplayName = displayName;
      this.shouldCopy = shouldCopy;
      curValue = defaultValue;

      this.isLicensed = isLicensed;
   }

   /// <summary>
   /// Copies every field, including the current value. A reference-type value ends up shared by
   /// both instances.
   /// </summary>
   public DataSetInternalField(DataSetInternalField fieldToCopy)
   {
      fieldName = fieldToCopy.fieldName;
      fieldType = fieldToCopy.fieldType;
      fieldDescription = fieldToCopy.fieldDescription;
      fieldDisplayName = fieldToCopy.fieldDisplayName;

      stringFieldDescription = fieldToCopy.stringFieldDescription;
      stringFieldDisplayName = fieldToCopy.stringFieldDisplayName;

      shouldCopy = fieldToCopy.shouldCopy;
      curValue = fieldToCopy.curValue;
      isLicensed = fieldToCopy.isLicensed;
   }

   /// <summary>
   /// The literal strings are used as they are. Passing null for one makes that property read the
   /// ID, which is left at its default.
   /// </summary>
   public DataSetInternalField(string name, string displayName, string description, Type type, object defaultValue, bool isLicensed = true)
   {
      fieldName = name;
      stringFieldDisplayName = displayName;
      stringFieldDescription = description;
      fieldType = type;
      curValue = defaultValue;
      shouldCopy = true;
      this.isLicensed = isLicensed;
   }
}
}
