using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// An implementation of IOutputDataProvider which provides full support for advanced output data processor features.
   /// </summary>
   public abstract class BaseOutputDataProvider : IOutputDataProvider, IUsesReportEnvironment, IReportSettingsHelper, IIncludeFileManagerMultiple, IIncludeFileManagerAdvanced, IIncludeFileManager, IIncludeFileManagerValidating, IDataProviderInfo, IRequiresPrerequisiteProcessing, IDataProviderReportSettingsHelper, IUsesReportLogging
   {
      #region Members
      /// <summary>
      /// Both services stay null until the engine hands them in, and Cleanup clears them again once
      /// the last active job ends.
      /// </summary>
      private IReportEnvironmentService _reportEnvironmentService = null;
      private IReportLoggingService _reportLoggingService = null;
      /// <summary>
      /// Ids of jobs between BeforeProcessScheme and AfterProcessScheme. Being a set, a repeated
      /// Before for the same id counts once, and one After removes it.
      /// </summary>
      private HashSet<Guid> _activeOutputJobs = new HashSet<Guid>();
      private ReadOnlyCollection<IDataProviderReportSetting> _supportedDPReportSettings = null;
      /// <summary>
      /// Static, so the delegate is shared by every provider instance. Setting it on one instance
      /// replaces it for all of them.
      /// </summary>
      private static CheckFileExistsAtClient _checkFileExistsAtClient;
      #endregion //Members

      #region IOutputDataProvider Implementation
      /// <summary>
      /// Processes the OutputCommand and returns the LormeNixDataResult.
      /// </summary>
      /// <param name="command">The command to process.</param>
      /// <param name="outputJobId">An identifier for the output job this call is serving.  Use IsProcessingJob to determine whether a request should be ignored due to being part of a cancelled job.</param>
      /// <param name="currentDataSelection">The current data context.  Use this context to determine the items to which to associate the command results.</param>
      /// <returns>The LormeNixDataResult containing the command results.</returns>
      public abstract LormeNixDataResult ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, Guid outputJobId, ReadOnlyCollection<DataContextPart> currentDataSelection);

      /// <summary>
      /// Returns a flag indicating whether any processing jobs are active.
      /// </summary>
      public bool IsProcessingJobs
      {
         get { return _activeOutputJobs.Count > 0; }
      }

      /// <summary>
      /// Returns the number of active processing jobs.
      /// </summary>
      public int ProcessingJobsCount
      {
         get { return _activeOutputJobs.Count; }
      }

      /// <summary>
      /// Returns a flag indicating whether the job with the specified id is active.
      /// </summary>
      public bool IsProcessingJob(Guid jobId)
      {
         return _activeOutputJobs.Contains(jobId);
      }

      /// <summary>
      /// Add a message to the report log.  Safely handles case when there is no service. 
      /// </summary>
      /// <param name="severity">The severity of the message.</param>
      /// <param name="message">The message.</param>
      public void SafeAddToReportLog(ReportLogSeverity severity, string message)
      {
         // The Safe* helpers quietly do nothing when no logging service has been acquired, or when
         // it was cleared after the last job.
         if (ReportLoggingService != null)
         {
            ReportLoggingService.AddToReportLog(severity, message);
         }
      }

      /// <summary>
      /// Create a timer which will add timing reports to the instrumentation log.  Safely handles case
      /// when there is no service.
      /// </summary>
      /// <param name="message">The message to add at the instrumentation point represented by the timer.</param>
      /// <returns></returns>
      public IDisposable SafeCreateInstrumentationTimer(string message)
      {
         if (ReportLoggingService != null)
         {
            return ReportLoggingService.CreateInstrumentationTimer(message);
         }
         // Returns null when there is no service, so a using block around the result is fine, but
         // a direct Dispose call is not.
         return null;
      }

      /// <summary>
      /// Add a message to the instrumentation log.  Safely handles case when there is no service. 
      /// </summary>
      /// <param name="message">The message.</param>
      public void SafeAddIntrumenationMessage(string message)
      {
         if (ReportLoggingService != null)
         {
            ReportLoggingService.AddIntrumenationMessage(message);
         }
      }



      #endregion //IOutputDataProvider Implementation

      #region IIncludeFileEnumerator Implementation

      /// <summary>
      /// Create the _supportedDPReportSettings collection.
      /// </summary>
      /// <param name="supportedDPSettings">A list of IDataProviderReportSetting items.</param>
      protected void PopulateSupportedDataProviderSettings(IList<IDataProviderReportSetting> supportedDPSettings)
      {
         // Wraps the caller's list without copying it, so later changes to that list show through
         // GetDynamicSettings.
         _supportedDPReportSettings = new ReadOnlyCollection<IDataProviderReportSetting>(supportedDPSettings);
      }

      /// <summary>
      /// Returns the GUID identifying the language-specific output units set this Output Data Processor supplies and expects. Only needed for Output Data Procesessors
      /// that specify a rdle-units GUID in the report scheme's header xml, and which do not wish to accept that default unit set, but to use a unit set
      /// of their own.
      /// </summary>
      public virtual Guid GetSuppliedNativeUnitsSetId()
      {
         return UnitsManager.LoadDefaultNativeUnitsSetId();
      }
    
      /// <summary>
      /// This method is called by the Report Engine to inform the data provider what scheme it will be asked to process.
      /// </summary>
      /// <param name="outputJobId">The identifier for this output job.</param>
      public virtual void BeforeProcessScheme(Guid outputJobId)
      {
         // Must be paired with AfterProcessScheme for the same id. Otherwise IsProcessingJobs
         // stays true and Cleanup never runs.
         _activeOutputJobs.Add(outputJobId);
      }

      /// <summary>
      /// Called when the Report Engine has finished processing a scheme.
      /// </summary>
      /// <param name="outputJobId">The identifier for this output job.</param>
      public virtual void AfterProcessScheme(Guid outputJobId)
      {
         // Removing an unknown id does nothing, but it still clears the services if no jobs
         // remain.
         _activeOutputJobs.Remove(outputJobId);
         if (_activeOutputJobs.Count < 1)
         {
            // Clears the environment and logging services. A later job must acquire them again, or
            // logging goes silent.
            this.Cleanup();
         }
      }
      #endregion //IIncludeFileEnumerator Implementation
      
      #region IUsesReportEnvironment Implementation

      /// <summary>
      /// Gets ReportEnvironmentService from the ReportEngine.
      /// </summary>
      public virtual IReportEnvironmentService ReportEnvironmentService
      {
         get { return _reportEnvironmentService; }
      }

      /// <summary>
      /// Gets ReportLoggingService from the ReportEngine.
      /// </summary>
      public virtual IReportLoggingService ReportLoggingService
      {
         get { return _reportLoggingService; }
      }

      /// <summary>
      /// Acquires the ReportEnvironmentService from the ReportEngine
      /// </summary>
      /// <param name="reportEnvironmentService">ReportEnvironmentService object</param>
      public void AcquireReportEnvironment(IReportEnvironmentService reportEnvironmentService)
      {
         _reportEnvironmentService = reportEnvironmentService;
      } 
      #endregion

      #region IReportSettingsHelper Implementation
      public virtual string LookupDisplayName( string nameGroup, string displayName )
      {
         return displayName;
      }

      public virtual List<string> SelectFromValuesSetsNames {
         // Returns null by default, meaning no named value sets.
         get {return null;}
      }

      /// <summary>
      /// Gets SettingSelectFromValuesDictionary for a specified set.
      /// </summary>
      /// <param name="setName">Channel name for the reporting tag to which the setting belongs</param>
      /// <returns>The specified SettingSelectFromValuesDictionary</returns>
      public virtual SettingSelectFromValuesDictionary GetSelectFromValuesSet( string setName )
      {
         // The base class has no value sets, so any name is rejected. Derived classes that list
         // set names must override this.
         throw new ArgumentException( EngineResourceHelper.GetResourceString( @"RDLEngine_BaseOutputDataProvider_ListNameException" ));
      }
      #endregion

      #region IncludeFileManagerAdvanced Implementation
      /// <summary>
      /// Resolves the content of an IncludeFile.
      /// </summary>
      /// <param name="includeFileId">The IncludeFile Id.</param>
      /// <param name="context">The current data context.</param>
      /// <returns>The innerXml of the IncludeFile element.</returns>
      /// <remarks>
      /// Only called when communication packages supporting IncludeFileManagerAdvanced are in use and
      /// the IncludeFile being resolved has a RuntimeInputType other than None.
      /// </remarks>
      public virtual string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context)
      {
         // An empty string, not null, is returned when no content is resolved.
         return string.Empty;
      }

      /// <summary>
      /// Resolves the content of an IncludeFile.
      /// </summary>
      /// <param name="includeFileId">The IncludeFile Id.</param>
      /// <param name="context">The current data context.</param>
      /// <param name="configurationData">Data given to the IncludeFile by the Output Data Processor. Usually this was enumerated by this Output Data Processor.</param>
      /// <param name="runtimeInputValue">The string provided by the client platform (if different from what was enumerated) </param>
      /// <returns>The innerXml of the IncludeFile element.</returns>
      /// <remarks>
      /// Only called when communication packages supporting IncludeFileManagerAdvanced are in use and
      /// the IncludeFile being resolved has a RuntimeInputType other than None.
      /// </remarks>
      public virtual string ResolveIncludeFile(Guid includeFileId, ReadOnlyCollection<DataContextPart> context, string configurationData, string runtimeInputValue)
      {
         // Defined for backward compatibility. Overloaded methods expose items Output Data Providers may not need to use.
         return this.ResolveIncludeFile(includeFileId, context);
      }
      #endregion //IncludeFileManagerAdvanced Implementation

      #region IIncludeFileManagerMultiple Members

      /// <summary>
      /// Returns null by default, not an empty collection.
      /// </summary>
      public virtual ReadOnlyCollection<string> ResolveMultipleIncludeFiles(Guid includeFileId, ReadOnlyCollection<DataContextPart> context, string configurationData, List<string> runtimeInputValues)
      {
         return null;
      }

      #endregion

      #region IIncludeFileManagerAdvanced Members

      /// <summary>
      /// Injects a file-path validation function provided by a client platform.
      /// </summary>
      /// <param name="validationDelegate">The delegate provided by the client platform.</param>
      public virtual void SetClientFileValidationDelegate(CheckFileExistsAtClient validationDelegate)
      {
         _checkFileExistsAtClient = validationDelegate;
      }

      /// <summary>
      /// Calls the delegate, if one has been injected that points to client platform functionality which validates file paths.
      /// </summary>
      /// <param name="path">The path to a file.</param>
      /// <returns>A flag indicating whether the file exists on the client platform.</returns>
      public static bool CheckFileExistsAtClient(string path)
      {
         // Returns false when no delegate has been injected, so a missing client check reads as
         // "file not found".
         return (_checkFileExistsAtClient != null && _checkFileExistsAtClient(path));
      }

      #endregion

      #region IDataProviderInfo Members

      public virtual string DisplayName()
      {
         return null;
      }

      public virtual string Description()
      {
         return null;
      }

      #endregion

      #region IRequiresPrerequisiteProcessing Implementation

      /// <summary>
      /// Gets the prerequisite processing command, if any.
      /// </summary>
      /// <returns>The prerequiste processing command.</returns>
      public virtual ProcessingCommand GetPrerequisiteProcessingCommand(ReadOnlyCollection<DataContextPart> currentDataSelection)
      {
         // Null means no prerequisite processing is needed.
         return null;
      }
      #endregion

      #region IDataProviderReportSettingsHelper implementation

      public virtual IList<IDataProviderReportSetting> GetDynamicSettings()
      {
         // May return null when PopulateSupportedDataProviderSettings has not been called.
         return _supportedDPReportSettings;
      }
      #endregion

      #region IUsesReportLogging Implementation

      /// <summary>
      /// Gets ReportLoggingService from the ReportEngine.
      /// </summary>
      public void AcquireReportLoggingService(IReportLoggingService reportLoggingService)
      {
         _reportLoggingService = reportLoggingService;
      }
      #endregion //IUsesReportLogging Implementation

      #region Cleanup Implementation
      /// <summary>
      /// Clears only the services. The file-validation delegate and the dynamic settings stay in
      /// place.
      /// </summary>
      private void Cleanup()
      {
         _reportEnvironmentService = null;
         _reportLoggingService = null;
      }
      #endregion //Cleanup Implementation



   }
}
