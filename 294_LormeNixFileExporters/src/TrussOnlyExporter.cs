namespace LormeNix.FileExporters
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using LormeNix.Common.BusinessEntities;
  using LormeNix.Infrastructure.APISecurity;
  using LormeNix.Persistence.Utilities;
  using LormeNix.Settings;
  using LormeNix.TrussBase;

  using Daldaren.EntityManager;
  using Daldaren.FileExporters;
  using Daldaren.Interfaces;
  using Daldaren.LocalizedStrings;
  using Daldaren.Serialization;
  using Daldaren.ServiceInterfaces;
  using Daldaren.ServiceInterfaces.ExternalFile;
  using Daldaren.ServiceInterfaces.JobStorage;
  using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
  using Daldaren.ServiceManager;
  using Daldaren.ServiceManager.Tract;
  using Daldaren.Shared;
  using static Daldaren.SuiteHelpers.ModelPersistence;
  using Daldaren.Utilities;

  using ModelDataTypes = LormeNix.Common.BusinessEntities.ModelDataTypes;

  /// <summary>Responsible for managing entities related to exporting truss jobs from LormeNix Structure.</summary>
  [LormeNixAccessComponentID("8b29c9bc-2d2a-46e4-a577-04da3435e9a4")]
  internal sealed class TrussOnlyExporter : IFileExporterCommand, IFileExporterEx, IFileExporter, IExternalCommandProvider, IExporterSupersedesSave
  {
    /// <summary>Defines a command that will export the current truss positions from the manager's job to a .tmdl file.</summary>
    private class ExportTrussCommand : BaseCommand
    {
      private string fileName;
      private string fileFilter;
      private readonly TrussOnlyExporter exporter;
      private InputState currentState;

      /// <summary>
      /// The file that has just been, or will be, operated upon.
      /// </summary>
      /// <remarks>To avoid complication , any existing file at the current file path will be overwritten.</remarks>
      public string FileName
      {
        get { return this.fileName; }
        set { this.fileName = value; }
      }

      private string FileFilter
      {
        get
        {
          // Builds the filter once and caches it. For an extension "x" and a description "D" it
          // reads "D (*.x)|*.x".
          if (string.IsNullOrWhiteSpace(this.fileFilter))
          {
            IFileExporter exportHandler = this.exporter;
            this.fileFilter = string.Format(
              "{0} (*.{1})|*.{2}", exportHandler.FileTypeDescription, exportHandler.SupportedFileExtension, exportHandler.SupportedFileExtension);
          }

          return this.fileFilter;
        }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="TrussOnlyExporter.ExportTrussCommand"/> class.
      /// </summary>
      /// <remarks>
      /// This will typically only be called by the exporter.
      /// </remarks>
      /// <param name="portal">The portal containing the job data of interest.</param>
      /// <param name="commandID">The ID passed down from the client application and used to identify the specific command opertion being requested to
      /// be supplied (for addin commands).</param>
      /// <param name="manager">The manager for the command being defined.</param>
      /// <param name="exporter">the exporter that will be creating the file.</param>
      public ExportTrussCommand(IJobPortalEx portal, int commandID, IEntityManager manager, TrussOnlyExporter exporter)
        : base(commandID, portal, manager)
      {
        this.exporter = exporter;
      }

      /// <summary>
      /// Routes the command to begin its job.
      /// </summary>
      /// <param name="viewType">The type of drawing view (if known) associated with the UI window from which the operation was initiated.</param>
      /// <returns><value>True</value> if the command has initiated successfully; otherwise <value>false</value>.</returns>
      public override bool RouteCommand(ViewType viewType)
      {
        // Each run of the command starts at the file prompt. The command can only start when a job
        // portal is attached.
        this.currentState = InputState.SelectFile;
        return this.JobPortal != null;
      }

      /// <override />
      public override CommandStep GetNextCommandStep()
      {
        CommandStep step = new CommandStep();

        switch (this.currentState)
        {
          case InputState.SelectFile:
            step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.SaveFileMessage;
            step.UserMessage.Filter = this.FileFilter;
            // The save dialog opens in the folder of the current job. This assumes the job has a
            // full path.
            step.UserMessage.InitialDirectory = Path.GetDirectoryName(this.JobPortal.Job.FullPath);
            step.Prompt = Strings.Text(Strings.ID.IDS_EXPORT_TMODEL_FILE_PROMPT);
            break;

          case InputState.Export:
            // Runs without a further prompt: once the path is accepted, the next step request
            // writes the file and ends the command in the same pass. The result of the write is
            // not checked here.
            ExportTrusses(this.fileName, this.JobPortal);
            step.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
            // Ends the command through the entity manager once the file has been written, so no
            // further steps are requested. Because IsUndoable is false, no undo state is recorded.
            this.EntityManager.AbortCommand();
            break;
        }

        return step;
      }

      /// <override />
      public override bool CommandStepUserResults(CommandStep step)
      {
        if (this.currentState == InputState.SelectFile)
        {
          if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.ShowOKCancel)
          {
            // The chosen path comes back in the message text. Any existing file at that path is
            // overwritten without another prompt.
            this.FileName = step.UserMessage.Message;
            this.currentState = InputState.Export;
          }
          else
          {
            // Any button set other than OKCancel, such as a cancelled dialog, ends the command
            // without writing a file.
            this.EntityManager.AbortCommand();
          }

          // Returns true whether or not a path was chosen, because the step was consumed. Results
          // for any other state are refused.
          return true;
        }

        return false;
      }

      /// <summary>
      /// Indicates that this command can't be undone so no need to create a undo state.
      /// </summary>
      public override bool IsUndoable => false;

      /// <inheritdoc/>
      public override void UpdateUIClues(Command cmd, IUICommandArgs args)
      {
        // Enabled and visible together, and only for truss integration jobs.
        cmd.Enabled = cmd.Visible = this.JobPortal != null && this.JobPortal.Job.IsTrussIntegrationJob;
      }

      /// <summary>
      /// Exports the specified job to specified file name.
      /// </summary>
      /// <param name="fileName">The full path for the file location.</param>
      /// <param name="portal">The portal containing information about a job, from which the model is to be exported.</param>
      /// <param name="considerSelection">
      /// Whether to exclude unselected (non-hightlighted) trusses from the output.If <see langword="false"/>, all trusses will be exported.
      /// </param>
      /// <returns>True if saved with no errors; otherwise false.</returns>
      public static bool ExportTrusses(string fileName, IJobPortal portal, bool considerSelection = true)
      {
        IJobPortalEx portalEx = (IJobPortalEx)portal;

        // With considerSelection true, only the highlighted trusses are returned. Design data is
        // fetched with the same flag so that the two lists cover the same trusses.
        Daldaren.ServiceInterfaces.TrussList trusses = portalEx.GetTrussData(considerSelection);

        // Option groups go with the truss list only when a collection is returned. A null result
        // leaves the list without extra data.
        IOptionGroupCollection optionData = OptionGroupingUtility.GetOptionGroupCollection(portalEx, true);
        if (optionData != null)
        {
          trusses.AddExtraData(optionData);
        }

        ISettingsContainer<ICommonJobSettings> defaults = portalEx.GetJobProperties();

        var content = new ExportTrussOnlySaveContent(trusses, defaults, portalEx.GetBCCSectionData(), portalEx.GetTrussDesignData(considerSelection), portalEx.Job.FullPath);
        // The stored types are trusses, images and plate sets. The content object itself reports
        // no images.
        ModelDataTypes dataTypes = ModelDataTypes.Truss
                                 | ModelDataTypes.Image
                                 | ModelDataTypes.PlateSets;

        // Written in job context. The returned flag is true only when the write had no errors.
        return PersistenceAPI.Write(
          content,
          fileName,
          dataTypes,
          WriteContextMode.Full);
      }

      private enum InputState
      {
        SelectFile,
        Export
      }
    }

    /// <inheritdoc/>
    bool IFileExporterEx.IsLicensed => ApplicationSettings.ApplicationSupportsTrussIntegration
                                    && ProgramConfiguration.IsCurrentConfiguration(Configuration.Truss);

    /// <inheritdoc/>
    bool IFileExporterEx.IsValidForSaveAs => true;

    /// <override />
    public bool ExportFile(string fileName, IJobPortal portal)
    {
      // This overload always honours the current selection, because considerSelection defaults to
      // true.
      return ExportTrussCommand.ExportTrusses(fileName, portal);
    }

    /// <inheritdoc/>
    string IFileExporter.SupportedFileExtension => Strings.Text(Strings.ID.IDS_TEXT_FLATFILE_EXTENSION);

    /// <inheritdoc/>
    string IFileExporter.FileTypeDescription => Strings.Text(Strings.ID.IDS_THE_TMODEL_FILE);

    /// <inheritdoc/>
    BaseCommand IExternalCommandProvider.GetExternalCommand(IJobPortalEx portal, int commandID, IEntityManager manager)
    {
      return new ExportTrussCommand(portal, commandID, manager, this);
    }

    /// <inheritdoc/>
    Strings.ID IExternalCommandProvider.DisplayName => Strings.ID.IDS_CREATE_TMDL_SAVE_AS_COMMAND_TEXT;

    /// <inheritdoc/>
    Guid IExternalCommandProvider.ID => new Guid("D4E3FC34-197E-46DE-89CC-425A660981B6");

    /// <inheritdoc/>
    string IExternalCommandProvider.IconName => "truss.SaveAsTMDL.ico";

    /// <summary>
    /// Takes over the normal save only for jobs opened as truss-only. For any other job it reports
    /// false and an empty file name, so the regular save runs instead.
    /// </summary>
    bool IExporterSupersedesSave.CanHandleJob(IJobPortal jobPortal, out string fileName)
    {
      // This cast assumes the portal is an IJobPortalEx. Any other portal type yields null and
      // fails on the next line.
      var structureJobPortal = jobPortal as IJobPortalEx;

      // we only want to perform this special handling when the job is opened as a truss-only job
      if (structureJobPortal.Job.IsOpenedAsTrussOnlyJob)
      {
        // figure out the filename
        if (structureJobPortal.Job.FullPath.ToLower().EndsWith(((IFileExporter)this).SupportedFileExtension))
        {
          fileName = structureJobPortal.Job.FullPath;
        }
        else
        {
          fileName = Path.GetFileNameWithoutExtension(structureJobPortal.Job.FullPath) + "." + ((IFileExporter)this).SupportedFileExtension;
          fileName = Path.Combine(Path.GetDirectoryName(structureJobPortal.Job.FullPath), fileName);
        }

        return true;
      }

      fileName = string.Empty;
      return false;
    }

    /// <inheritdoc/>
    public bool ExportFile(string fileName, IJobPortal portal, bool considerSelection)
    {
      (portal as IJobPortalEx)?.NotifyManagersOfJobSave(JobSaveType.Manual);
      var retVal = ExportTrussCommand.ExportTrusses(fileName, portal, considerSelection);
      (portal as IJobPortalEx)?.NotifyManagersAfterJobSave(JobSaveType.Manual);

      return retVal;
    }

    /// <summary>
    /// This content object is handed to the writer instead of a full job. Job, Model and
    /// engineering settings are null, there are no annotations or images, and ModelID and
    /// CreationData throw. The writer therefore must not read those members for this content.
    /// </summary>
    private sealed class ExportTrussOnlySaveContent : IStructureJobSaveContent, IJobContent
    {
      private readonly Daldaren.ServiceInterfaces.TrussList trusses;
      private readonly ISettingsContainer<ICommonJobSettings> defaults;
      private readonly IBCCModelData bccData;
      private readonly string originalJobName;
      private readonly ITrussDesignsResults designResults;

      internal ExportTrussOnlySaveContent(
        Daldaren.ServiceInterfaces.TrussList trusses, ISettingsContainer<ICommonJobSettings> defaults, IBCCModelData bccData, ITrussDesignsResults designResults, string originalJobName)
      {
        this.trusses = trusses;
        this.defaults = defaults;
        this.bccData = bccData;
        this.originalJobName = originalJobName;
        this.designResults = designResults;
      }

      /// <summary>
      /// Wraps the single truss list as a one-item sequence.
      /// </summary>
      public IEnumerable<ITrussList> Trusses => new ITrussList[] { this.trusses };

      public ISettingsContainer<ICommonJobSettings> Defaults => this.defaults;

      /// <summary>
      /// The content is always persisted as JSON.
      /// </summary>
      public SerializeHelper.PersistType PersistType => SerializeHelper.PersistType.Json;

      public IJob Job => null;

      public IModel Model => null;

      public IEnumerable<IAnnotation> Annotations => Enumerable.Empty<IAnnotation>();

      public IEnumerable<IModelImage> Images => Enumerable.Empty<IModelImage>();

      public Guid ModelID => throw new NotSupportedException();

      public IModelTemplate CreationData => throw new NotSupportedException();

      IBCCModelData IJobContent.BCCSection => this.bccData;

      /// <summary>
      /// Passes the full path of the source job along, not the export file name.
      /// </summary>
      string IStructureJobSaveContent.OriginalFileName => this.originalJobName;

      public IUserEngineeringSettings UserEngineeringSettings => null;

      public ITrussDesignsResults DesignsResults => this.designResults;

      /// <summary>
      /// Exports are never reported as auto-saves.
      /// </summary>
      public bool AutoSaving => false;
    }
  }
}
