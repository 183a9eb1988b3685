using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;

using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.SelectionLists;

using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Units;

using LormeNix.Reporting.Services.PageProcessingService.Processing;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Resources;
using DeliveryFieldSet = LormeNix.Reporting.BusinessEntities.Output.DeliveryFieldSet;
using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using ImageCompression = LormeNix.Reporting.BusinessEntities.Output.ImageCompression;

namespace LormeNix.Reporting.Services.DeliveryService.Helper {

  /// <summary>
  /// Helper methods for the delivery service and it handlers.
  /// </summary>
  public static class DeliveryHelper {

    #region Private Member Variables
    //-----------------------------------------------------------
    private static TimeSpan _maxTempFolderAge = new TimeSpan(1, 0, 0, 0);

    /// <summary>
    /// Maps legacy (pre v8.3) <see cref="FileType"/> enum values to
    /// <see cref="OutputPresentationType"/> enum values.
    /// </summary>
    private static readonly SortedDictionary<FileType, OutputPresentationType> _presentationTypeByFileType;
    //-----------------------------------------------------------
    #endregion

    #region Constructor
    //-----------------------------------------------------------
    /// <summary>
    /// Initializes the <see cref="DeliveryHelper"/> class.
    /// </summary>
    static DeliveryHelper() {
      // Only these four file types have a presentation type; any other value converts to null.
      // (The TIFF and printable text types of old are in no file type list of the suite.)
      _presentationTypeByFileType = new SortedDictionary<FileType, OutputPresentationType>();
      _presentationTypeByFileType.Add(FileType.Csv, OutputPresentationType.CSV);
      _presentationTypeByFileType.Add(FileType.Html, OutputPresentationType.HTML);
      _presentationTypeByFileType.Add(FileType.Pdf, OutputPresentationType.PDF);
      _presentationTypeByFileType.Add(FileType.Xml, OutputPresentationType.XML);
    }
    //-----------------------------------------------------------
    #endregion

    #region Report related helpers
    //-----------------------------------------------------------
    /// <summary>
    /// Prepares the report parser for processing and return a <see cref="Report"/> object.
    /// </summary>
    /// <param name="reportContext">The context of the report to process.</param>
    /// <param name="scheme">The scheme definition.</param>
    /// <param name="reportInstruction">The report instruction.</param>
    /// <param name="effectiveDeliveryDefinition">The effective delivery definition</param>
    /// <returns>a report object or null in case of an error</returns>
    internal static Report PrepareReport(CommonReportOutputContext reportContext, OutputScheme scheme, ReportInstruction reportInstruction, DeliveryDefinition effectiveDeliveryDefinition) {
      ListDictionary parameterData 
        = null;

      ActivePreviewDataStore activePreviewData 
        = null;

      // Parameter data is extracted from the context for this output report before the template is
      // parsed.
      OutputReport outputRpt = OutputSchemeBC.GetOutputReportById(scheme, reportInstruction.RunReportId);
      
      Report rpt = null;

      ContextHelper.ExtractParameterData(reportContext.ParameterContext, outputRpt, out parameterData, out activePreviewData);

      RDLParser parser = new RDLParser(outputRpt.ReportDefinition.Template, outputRpt.ReportDefinitionId);
      rpt = parser.Parse();
      if (rpt != null) {
        rpt.ReportDefinition.ReportDefinitionId = outputRpt.ReportDefinitionId;

        // Text changes from the active preview are discarded when the definition asks for it and
        // they were not made in this submission's session. The null check on ReportDefinition sits
        // after the assignment above, so it does not guard that line.
        if (rpt.ReportDefinition != null && rpt.ReportDefinition.DiscardTextActivePreviewChanges &&
          !activePreviewData.IsInSessionScope(reportContext.TextActivePreviewSessionId)) {
          activePreviewData.Clear();
        }

        rpt.OutputUnitsSet = OutputUnitsSetForReport(scheme, outputRpt);

        ReportingLanguage lang = OutputLanguageForReport(scheme, outputRpt);
        rpt.SetOutputLanguage(lang.Id);

        rpt.Name = outputRpt.ReportDefinition.Name;
        rpt.Comment = outputRpt.DeliveryDefinition.Comment;
        rpt.SubmittedByUserId = reportContext.SubmittedByUserId;
        rpt.SubmittedBySeatId = reportContext.SubmittedBySeatId;
        rpt.UserLanguage = reportContext.SubmittedByUserLanguage;
        rpt.SetRuntimeIdentity(reportContext.ParameterContext?.Id, outputRpt.Id);

        // The target type is stored as text. The sub-type holds the file type for file targets and
        // the printer name for printer targets, and is left unset for other targets.
        rpt.DeliveryTargetType = effectiveDeliveryDefinition.TargetType.ToString();
        if (effectiveDeliveryDefinition.TargetType == TargetType.File) {
          rpt.DeliverySubType = effectiveDeliveryDefinition.FileType.ToString();
        }
        else if (effectiveDeliveryDefinition.TargetType == TargetType.Printer) {
          rpt.DeliverySubType = effectiveDeliveryDefinition.PrinterName;
        }
        // Settings are assigned after the language, units and identity have been set on the
        // report.
        AssignSettings(outputRpt, reportContext.SubmittedByUserId, rpt);

        rpt.DataContexts = reportInstruction.CurrentDataSelection;
        rpt.OriginalUserDataContext = reportInstruction.OriginalUserDataSelection;
        rpt.SuppressEmptyPages = reportInstruction.SuppressEmptyPages;
      }

      return rpt;

    }
    //-----------------------------------------------------------
    #endregion

    #region File Output Type helpers
    //-----------------------------------------------------------
    /// <summary>
    /// Convert deprecated <see cref="FileType"/> enum to the <see cref="OutputPresentationType"/> enum.
    /// </summary>
    /// <param name="fileType">The file type to convert.</param>
    /// <returns></returns>
    internal static OutputPresentationType? OutputTypeFromFileType(FileType? fileType) {
      if (fileType.HasValue) {
        OutputPresentationType convertedType;
        if (_presentationTypeByFileType.TryGetValue(fileType.Value, out convertedType)) {
          return convertedType;
        }
      }
      return null;
    }
    //-----------------------------------------------------------
    #endregion

    #region PDF Information
    //-----------------------------------------------------------
    /// <summary>
    /// Converts the PDF output settings from the delivery definition into the format used by the Report Engine.
    /// </summary>
    /// <param name="deliveryDefinition">
    /// The delivery definition holding the output settings.</param>
    /// <param name="qualityLevel">Quality level for the output.</param>
    /// <param name="horizontalMargin">Horizontal margin for the graphical items.</param>
    /// <param name="verticalMargin">Vertical margin for the graphical items.</param>
    internal static void GetPdfInformation(DeliveryDefinition deliveryDefinition, out int qualityLevel, out int horizontalMargin, out int verticalMargin) {
      // Starts at -1 so that High maps to 100, Low to 50, and no value or any other compression
      // value falls through to the default of 80.
      qualityLevel = -1;
      if(deliveryDefinition.ImageCompression.HasValue) {
        switch(deliveryDefinition.ImageCompression.Value) {
          case ImageCompression.High: {
              qualityLevel = 100;
              break;
            }
          case ImageCompression.Low: {
              qualityLevel = 50;
              break;
            }
        }
      }

      if(qualityLevel < 0) {
        qualityLevel = 80;
      }

      horizontalMargin = 0;
      verticalMargin = 0;
      if (deliveryDefinition.PdfHorizontalMargin.HasValue) {
        // Points to mm is the multiplier and horizontal/vertical margin is given in millimeter.
        horizontalMargin = (int)(deliveryDefinition.PdfHorizontalMargin.Value * 0.35277777777777775);
      }
      if (deliveryDefinition.PdfVerticalMargin.HasValue) {
        // Points to mm is the multiplier and horizontal/vertical margin is given in millimeter.
        verticalMargin = (int)(deliveryDefinition.PdfVerticalMargin.Value * 0.35277777777777775);
      }
    }
    //-----------------------------------------------------------
    #endregion

    #region Language and Unit Set
    //-----------------------------------------------------------
    /// <summary>
    /// Returns the <see cref="ReportingLanguage"/> to use for processing the given
    /// <see cref="OutputReport"/>.
    /// </summary>
    /// <param name="scheme">The scheme.</param>
    /// <param name="outputRpt">The output report.</param>
    /// <returns>
    /// The effective output language.
    /// </returns>
    internal static ReportingLanguage OutputLanguageForReport(OutputScheme scheme, OutputReport outputRpt) {
      // The scheme's language is the default. A report-level language replaces it only when it is
      // set and is not the inherit item.
      ReportingLanguage lang = scheme.DeliveryDefinition != null ? scheme.DeliveryDefinition.Language : null;
      if (outputRpt.DeliveryDefinition != null && outputRpt.DeliveryDefinition.Language != null && !ReportingLanguageBC.IsInheritItem(outputRpt.DeliveryDefinition.Language)) {
        lang = outputRpt.DeliveryDefinition.Language;
      }
      return lang;
    }
    /// <summary>
    /// Returns the <see cref="UnitsSet"/> to use for processing the given
    /// <see cref="OutputReport"/>.
    /// </summary>
    /// <param name="scheme">The scheme.</param>
    /// <param name="outputRpt">The output report.</param>
    /// <returns>
    /// The effective units set.
    /// </returns>
    internal static UnitsSet OutputUnitsSetForReport(OutputScheme scheme, OutputReport outputRpt) {
      ReportingUnitSet unitSet = scheme.DeliveryDefinition != null ? scheme.DeliveryDefinition.Unit : null;
      if (outputRpt.DeliveryDefinition != null && outputRpt.DeliveryDefinition.Unit != null && !ReportingUnitSetBC.IsInheritItem(outputRpt.DeliveryDefinition.Unit)) {
        unitSet = outputRpt.DeliveryDefinition.Unit;
      }
      // unitSet is dereferenced without a check, so either the scheme or the report must supply a
      // unit set.
      return UnitsManager.LoadUnitsSet(unitSet.Id);
    }
    //-----------------------------------------------------------
    #endregion

    #region Delivery Definition
    //-----------------------------------------------------------
    /// <summary>
    /// Returns the effective delivery definition of a given output report.
    /// </summary>
    /// <param name="scheme">The scheme.</param>
    /// <param name="outputReport">The output report.</param>
    /// <returns>
    /// The effective delivery definition.
    /// </returns>
    internal static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputScheme scheme, OutputReport outputReport) {
      bool wasInherited;

      return GetRuntimeDeliveryDefinition(scheme, outputReport, out wasInherited);
    }

    /// <summary>
    /// Gets the runtime delivery definition.
    /// </summary>
    /// <param name="scheme">The scheme.</param>
    /// <param name="outputReportId">The output report id.</param>
    /// <param name="wasInherited">Set to the value indicating whether the delivery definition was inherited.</param>
    /// <returns>The runtime delivery definition.</returns>
    public static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputScheme scheme, Guid outputReportId, out bool wasInherited) {
      OutputReport outputReport = OutputSchemeBC.GetOutputReportById(scheme, outputReportId);
      return GetRuntimeDeliveryDefinition(scheme, outputReport, out wasInherited);
    }

    /// <summary>
    /// Gets the runtime delivery definition.
    /// </summary>
    /// <param name="scheme">The scheme.</param>
    /// <param name="outputReport">The output report.</param>
    /// <param name="wasInherited">Set to the value indicating whether the delivery definition was inherited.</param>
    /// <returns>The runtime delivery definition.</returns>
    public static DeliveryDefinition GetRuntimeDeliveryDefinition(OutputScheme scheme, OutputReport outputReport, out bool wasInherited) {
      DeliveryDefinition resolvedDeliveryDef;
      // An overridden definition on the output report always takes precedence over its stored
      // definition.
      if (outputReport.OverriddenDeliveryDefinition == null) {
        resolvedDeliveryDef = outputReport.DeliveryDefinition;
      }
      else {
        resolvedDeliveryDef = outputReport.OverriddenDeliveryDefinition;
      }
      // An output report with no definition, or one whose target type is Inherit, falls back to
      // the scheme, where an overridden definition wins over the stored one. The scheme's result
      // is returned as is, even if it is null or itself Inherit.
      if (resolvedDeliveryDef == null || resolvedDeliveryDef.TargetType == TargetType.Inherit) {
        wasInherited = true;
        if (scheme.OverriddenDeliveryDefinition == null) {
          resolvedDeliveryDef = scheme.DeliveryDefinition;
        }
        else {
          resolvedDeliveryDef = scheme.OverriddenDeliveryDefinition;
        }
      }
      else {
        wasInherited = false;
      }
      return resolvedDeliveryDef;
    }
    //-----------------------------------------------------------
    #endregion

    #region Delivery Folders
    //-----------------------------------------------------------
    /// <summary>
    /// Cleans up the delivery folders in the base folder.
    /// </summary>
    /// <param name="baseFolder">The base folder.</param>
    internal static void CleanUpDeliveryFolders(String baseFolder) {

      DirectoryInfo baseDirInfo = new DirectoryInfo(baseFolder);
      if (baseDirInfo.Exists) {
        var utcNow = DateTime.UtcNow;
        foreach (DirectoryInfo subDirInfo in baseDirInfo.GetDirectories()) {
          Guid folderId;
          // Only subfolders whose name parses as a Guid are candidates, so other folders under the
          // base are never removed. A Guid-named folder is deleted once its last access time is
          // more than one day (_maxTempFolderAge) before now, in UTC so local time zone changes do
          // not shift the cutoff.
          if (Guid.TryParse(subDirInfo.Name, out folderId) && (utcNow.Subtract(subDirInfo.LastAccessTimeUtc)) > _maxTempFolderAge) {
            // A failed delete, such as a folder still in use, is only traced so the remaining
            // folders are still processed; the folder is tried again on the next clean-up.
            try {
              subDirInfo.Delete(true);
            }
            catch(Exception e) {
              Trace.WriteLine(e.Message);
            }
          }
        }
      }
    }
    //-----------------------------------------------------------
    #endregion

    #region Symbols

    /// <summary>
    /// Updates the delivery fields.
    /// </summary>
    /// <param name="deliveryDefinition">The delivery definition.</param>
    /// <param name="fieldsToUpdate">The fields to update.</param>
    /// <param name="symbolMapping">The symbol mapping.</param>
    internal static DeliveryFieldSet UpdateDeliveryFields(DeliveryDefinition deliveryDefinition, DeliveryFieldSet fieldsToUpdate, DeliverySymbolMapping symbolMapping) {
      DeliveryFieldSet fieldsChanged = DeliveryFieldSet.None;

      // Each selected field is replaced in place with its evaluated text. Its flag is added to the
      // result only when the evaluated value still contains symbols, so the returned set lists
      // fields that are still unresolved, not fields that changed.
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.FileName)) {
        // SelectedFieldType is set before each evaluation so the mapper formats values for that
        // kind of field; the shared mapping object keeps whichever type was set last.
        symbolMapping.SelectedFieldType = DeliverySymbolField.FileName;
        deliveryDefinition.FileName = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FileName, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.FileName)) {
          fieldsChanged |= DeliveryFieldSet.FileName;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.FilePath)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.FilePath;
        deliveryDefinition.FilePath = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FilePath, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.FilePath)) {
          fieldsChanged |= DeliveryFieldSet.FilePath;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.CommandLine)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.CommandLine;
        deliveryDefinition.FileCommandLine = SymbolMapper.EvaluateSymbolString(deliveryDefinition.FileCommandLine, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.FileCommandLine)) {
          fieldsChanged |= DeliveryFieldSet.CommandLine;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailTo)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
        deliveryDefinition.EmailTo = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailTo, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailTo)) {
          fieldsChanged |= DeliveryFieldSet.EmailTo;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailSender)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
        deliveryDefinition.EmailSender = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailSender, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailSender)) {
          fieldsChanged |= DeliveryFieldSet.EmailSender;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailReplyTo)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
        deliveryDefinition.EmailReplyTo = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailReplyTo, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailReplyTo)) {
          fieldsChanged |= DeliveryFieldSet.EmailReplyTo;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailCC)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailAddress;
        deliveryDefinition.EmailCC = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailCC, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailCC)) {
          fieldsChanged |= DeliveryFieldSet.EmailCC;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailSubject)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailSubject;
        deliveryDefinition.EmailSubject = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailSubject, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailSubject)) {
          fieldsChanged |= DeliveryFieldSet.EmailSubject;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.EmailMessageBody)) {
        symbolMapping.SelectedFieldType = DeliverySymbolField.EmailBody;
        deliveryDefinition.EmailMessageBody = SymbolMapper.EvaluateSymbolString(deliveryDefinition.EmailMessageBody, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.EmailMessageBody)) {
          fieldsChanged |= DeliveryFieldSet.EmailMessageBody;
        }
      }
      if(fieldsToUpdate.HasFlag(DeliveryFieldSet.AdditionalAttachments)) {
        // Additional attachments are evaluated as file paths.
        symbolMapping.SelectedFieldType = DeliverySymbolField.FilePath;
        deliveryDefinition.AdditionalAttachments = SymbolMapper.EvaluateSymbolString(deliveryDefinition.AdditionalAttachments, symbolMapping);
        if(DeliveryDefinitionBC.HasSymbols(deliveryDefinition.AdditionalAttachments)) {
          fieldsChanged |= DeliveryFieldSet.AdditionalAttachments;
        }
      }

      return fieldsChanged;
    }
    #endregion

    #region Report Settings Helpers

    /// <summary>
    /// Assign report and cri settings.
    /// </summary>
    /// <param name="outputRpt">The output report.</param>
    /// <param name="userId">The user id used to select the correct report setting.</param>
    /// <param name="rpt">The runtime report.</param>
    public static void AssignSettings(OutputReport outputRpt, Guid userId, Report rpt) {
      // Only the seat CRI settings are applied to the report; the user CRI settings are fetched
      // but never used here.
      ReportSettings reportSettings;
      CriSettings seatCriSettings, userCriSettings;

      OutputReportManagerBC.GetBestSettings(outputRpt, userId, out reportSettings, out seatCriSettings, out userCriSettings);

      rpt.SetupCriSettings(new List<LormeNix.Reporting.ReportEngine.Integration.RuntimeCriSetting>(RuntimeDataHelper.CreateRuntimeCriSettings(seatCriSettings)));

      rpt.SetupReportSettings(RuntimeDataHelper.CreateRuntimeReportSettings(reportSettings));
    }

    #endregion

    #region Resolving Delivery Settings

    /// <summary>
    /// Resolves the delivery fields that contain symbols.
    /// </summary>
    /// <param name="resolvedDeliveryDef">The delivery definition.</param>
    /// <param name="fieldsToResolve">The fields to resolve.</param>
    /// <param name="instruction">The report instruction.</param>
    /// <param name="outputReport">The output report.</param>
    /// <param name="runtimeReport">The runtime report.</param>
    /// <param name="monitorProgress">when true keep track of the resolve progress for canceling.</param>
    /// <param name="resolveRuntimeSymbols">if true resolve symbols only available at runtime (outside list parser).
    /// This should only ever happen when this method is called from the list parser, no other calls should use this feature</param>
    /// <param name="runtimeSymbolValues">runtime symbols if supplied as a dictionary</param>
    /// <returns>Set of fields that have been resolved.</returns>
    public static DeliveryFieldSet ResolveSymbols(DeliveryDefinition resolvedDeliveryDef, DeliveryFieldSet fieldsToResolve, ReportInstruction instruction, OutputReport outputReport, Report runtimeReport, bool monitorProgress, bool resolveRuntimeSymbols, Dictionary<string, RuntimeSymbol> runtimeSymbolValues)
    {
      DeliveryFieldSet resolvedFields = DeliveryFieldSet.None;
      // When no fields are requested, no progress monitor or mapping is created and None is
      // returned.
      if (fieldsToResolve != DeliveryFieldSet.None)
      {
        IProgressMonitor resolveSymbolsMonitor = null;
        try
        {
          if (monitorProgress)
          {
            string format = ReportingResourceHelper.GetResourceString("DeliveryProcessor_ResolveSymbols_ProgressFormat");
            string reportName = runtimeReport.Name;
            if (!string.IsNullOrWhiteSpace(runtimeReport.Comment))
            {
              // The comment is appended in brackets so runs of the same report can be told apart
              // in the progress text, for example "Sales [Q1]".
              reportName = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", runtimeReport.Name, runtimeReport.Comment);
            }
            resolveSymbolsMonitor = ProgressHelper.BeginMonitoredTask(false, format, reportName);
          }

          DeliverySymbolMapping symbolMapping;
          // With no runtime report or no instruction the mapping is built from the supplied
          // runtime symbol values alone, as when the list parser evaluates report calculations.
          // The progress block above reads runtimeReport.Name, so monitorProgress must only be
          // true when runtimeReport is set.
          if (runtimeReport == null || instruction == null)
          {
            //
            // when processing report calculations from list parser
            //
            symbolMapping = new DeliverySymbolMapping(runtimeSymbolValues);
          }
          else
          {
            symbolMapping = new DeliverySymbolMapping(instruction, outputReport, runtimeReport, resolveSymbolsMonitor, resolveRuntimeSymbols);
          }
          resolvedFields = UpdateDeliveryFields(resolvedDeliveryDef, fieldsToResolve, symbolMapping);
        }
        finally
        {
          // The monitor is released even if evaluation throws; it is null when progress is not
          // monitored.
          BaseDisposable.Release(ref resolveSymbolsMonitor);
        }
      }

      return resolvedFields;
    }

    /// <summary>
    /// Determines whether the given delivery definition allows for addition external files to be appended to the final file output.
    /// </summary>
    /// <param name="deliveryDefinition">The delivery definition.</param>
    /// <returns>
    /// 	<c>true</c> if external pages can be included; otherwise, <c>false</c>.
    /// </returns>
    public static bool CanIncludeExternalPages(DeliveryDefinition deliveryDefinition) {
      if (deliveryDefinition == null) {
        return false;
      }
      // Printers accept external pages, file targets accept them only for PDF, and e-mail, Inherit
      // and any other target type do not.
      switch(deliveryDefinition.TargetType) {
        case TargetType.Inherit:
        case TargetType.EmailAttach:
        case TargetType.EmailBody:
          return false;
        case TargetType.Printer:
          return true;
        case TargetType.File: {
            return (deliveryDefinition.FileType.HasValue && deliveryDefinition.FileType.Value == FileType.Pdf);
          }
      }
      return false;
    }

    /// <summary>
    /// Resolves the symbols in a delivery definition without reports instruction.
    /// </summary>
    /// <param name="deliveryDefinition">The delivery definition.</param>
    /// <returns>The set of resolved symbol fields.</returns>
    public static DeliveryFieldSet ResolveBuiltInSymbols(DeliveryDefinition deliveryDefinition) {
      DeliveryFieldSet fieldsToResolve = DeliveryDefinitionBC.CalculateFieldsToResolve(deliveryDefinition);
      // Only built-in symbols can be resolved here, since no instruction or report is available;
      // the mapping is created with a null runtime symbol dictionary.
      return UpdateDeliveryFields(deliveryDefinition, fieldsToResolve, new DeliverySymbolMapping((IDictionary<string, RuntimeSymbol>)null));
    }
    #endregion
  }
}
