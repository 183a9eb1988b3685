/*
 * Imports trusses from a truss file into a job, either as a command run inside an open job or as a
 * standalone opener that can start a new truss-only job. Both ImportFile and the nested command
 * end in the static ImportTrusses. That method reads the truss design results and the trusses from
 * the file, applies the results to the trusses, unpacks them into the job, and gives them to the
 * truss design manager. The nested command is a two-state step machine: RouteCommand resets it to
 * file selection, CommandStepUserResults records the chosen file, and the next GetNextCommandStep
 * imports it. After a standalone open, UpdateViewAfterOpen uses command-line switches to choose
 * which truss an elevation view shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.JobStorage;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Infrastructure.APISecurity;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Utilities;
using Strings = Daldaren.LocalizedStrings.Strings;
using ITruss = LormeNix.TrussBase.ITruss;
using Daldaren.ServiceInterfaces.ExternalFile;
using Daldaren.Entity;
using Daldaren.Engineering;

namespace LormeNix.FileImporters
{
	[LormeNixAccessComponentID("8b29c9bc-2d2a-46e4-a577-04da3435e9a4")]    
	internal sealed class TrussOnlyImporter : IFileImporterCommand, IStandaloneFileImporter
	{
		/// <summary>
		/// Switch names, returned by CommandLineArgs and later looked up as keys in the
		/// foundCommandLineArgs dictionary passed to UpdateViewAfterOpen.
		/// </summary>
		private const string trussIDArg = "-trussID";
		private const string trussNameArg = "-trussName";
		private const string trussLibArg = "-trussLib";



		#region IFileImporter
        bool IFileImporterEx.IsLicensed
        {
            get
            {
                // Both conditions must hold: the application supports truss integration and the
                // Professional configuration is current.
                return ApplicationSettings.ApplicationSupportsTrussIntegration && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Professional);
            }
        }
        public Guid PostProcessCommandId => Guid.Empty;

        void IFileImporterEx.AfterFileImport(IJobPortal jobPortal)
        {

        }

        bool IFileImporter.CheckPreImportConditions(string fileName)
		{
			return true;
		}

        public bool SupportsAsyncImport => false;

        /// <summary>
        /// reportProgressArgs is not used, and the method returns true whenever ImportTrusses
        /// returns without throwing.
        /// </summary>
        public bool ImportFile(string fileName, IJobPortal jobPortal, ReportProgressArgs reportProgressArgs)
		{
			ImportTrussCommand.ImportTrusses(fileName, jobPortal as IJobPortalEx);
			return true;
		}

		string IFileImporter.GetLastError()
		{
			return string.Empty;
		}
		string[] IImporter.SupportedFileExtensions
		{
			// Holds a single extension; FileFilter in the nested command turns it into the
			// open-dialog pattern.
			get { return new string[] { Strings.Text(Strings.ID.IDS_TEXT_FLATFILE_EXTENSION) }; }
		}
		string IImporter.FileTypeDescription 
		{ 
			get { return Strings.Text(Strings.ID.IDS_THE_TMODEL_FILE); }
		}
		#endregion

		#region IExternalCommandProvider
		BaseCommand IExternalCommandProvider.GetExternalCommand(IJobPortalEx portal, int commandID, IEntityManager manager)
		{
			// Each call builds a new command that keeps a reference to this importer, so its
			// FileFilter can read the extension and description above.
			return new ImportTrussCommand(portal, commandID, manager, this);
		}
		#endregion

		#region IStandaloneFileImporter
		Strings.ID IExternalCommandProvider.DisplayName
		{
			get { return Strings.ID.V_703_TRUSS_ONLY_IMPORT_FILE_DISPLAY_NAME; }
		}
		Guid IExternalCommandProvider.ID
		{
			get { return new Guid("bf3aa41b-163f-4131-b61d-d2bc68d61acf"); }
		}
		string IExternalCommandProvider.IconName
		{
			get { return "truss.ImportTMDL.ico"; }
		}
		Strings.ID IStandaloneFileImporter.CommandName
		{
			get { return Strings.ID.V_700_OPEN_TMDL_EX; }
		}
		Guid IStandaloneFileImporter.FileHandlerID
		{
			get { return new Guid("2881d7b7-210b-4c15-8ded-f495d456024c"); }
		}
		string IStandaloneFileImporter.IconName
		{
			get { return "truss.OpenTMDL.ico"; }
		}
		bool IStandaloneFileImporter.IsFileMenuNavCommand
		{
			get { return true; }
		}
		bool IStandaloneFileImporter.IsMRUCommand
		{
			get { return false; }
		}
		bool IStandaloneFileImporter.CanCreateNewJob
		{
			get { return true; }
		}
		OpenJobOptions IStandaloneFileImporter.JobOptions
		{
			get
			{
				return new OpenJobOptions
				{
					EngineeringJobFile = string.Empty,
					OpenTrussesOnly = true,
					JobStyle = 
					JobApplicationStyle.IntegratedTruss,
				};
			}
		}
		NewJobOptions IStandaloneFileImporter.NewJobOptions
		{
			get
			{
				return new NewJobOptions
				{
					StructureId = null,
					OpenTrussesOnly = true,
					SavingIsAllowed = false,
					JobStyle = JobApplicationStyle.IntegratedTruss,
				};
			}
		}
		string[] IStandaloneFileImporter.OwnedExtensions
		{
			get
			{			
				// Owns one more extension than the in-job import dialog filters on.
				return new string[]{
					Strings.Text(Strings.ID.IDS_TEXT_FLATFILE_EXTENSION),
					Strings.Text(Strings.ID.SOLUTION_FILE_EXTENSION_TZFZ_Compress_All)};
			}
		}

		string[] IStandaloneFileImporter.CommandLineArgs
		{
			get
			{
				return new string[]{
					trussIDArg, 
					trussNameArg,
					trussLibArg,
				};
			}
		}

		/// <summary>
		/// Acts only on elevation views. It first tries to load the truss straight from the library
		/// by ID and returns on success. Otherwise it picks one of the structure's engineered
		/// trusses by design ID, then by name, then the first after sorting.
		/// </summary>
		void IStandaloneFileImporter.UpdateViewAfterOpen(IViewRouterEx view, Dictionary<string, string> foundCommandLineArgs)
		{
			if (view.ViewType == ViewType.Elevation)
			{
				IJob job = view.JobPortal.Job;
				if (foundCommandLineArgs.ContainsKey(trussLibArg))
				{
					job.LibraryJobState.IsLibraryTrussJob = true;
				}
				
				if (foundCommandLineArgs.ContainsKey(trussIDArg))
				{
					// The library load is tried only when both -trussID and -trussName are
					// present, although only the ID value is passed.
					if (foundCommandLineArgs.ContainsKey(trussNameArg))
					{
						string trussID = foundCommandLineArgs[trussIDArg];
						if (OpenTreInElevation(view, trussID))
						{
							return;
						}
					}
				}				
				
				var structure = job.Entities.OfType<DescriptiveContainer>().FirstOrDefault();
				if (structure != null)
				{
					IEntity entityToSelect = null;
					if (foundCommandLineArgs.ContainsKey(trussIDArg))
					{
						Guid foundGuid;
						// An ID that does not parse as a GUID skips this match and leaves the name
						// lookup to run.
						if (Guid.TryParse(foundCommandLineArgs[trussIDArg], out foundGuid))
						{
							entityToSelect = structure.EngineeredTrusses
								.Where(a => a.TrussDesign.ID == foundGuid)
								.FirstOrDefault();
						}
					}

					if (entityToSelect == null)
					{
						if (foundCommandLineArgs.ContainsKey(trussNameArg))
						{
							string trussName = foundCommandLineArgs[trussNameArg];
							// Both sides are lower-cased, so a name "T1" on the command line
							// matches a truss named "t1".
							entityToSelect = structure.EngineeredTrusses
								.Where(a => a.EntityName.ToLower() == trussName.ToLower())
								.FirstOrDefault();
						}
					}
					if (entityToSelect == null)
					{
						// fallback default to alphabetical order
						var sortedList = new List<TrussDesignITruss>(structure.EngineeredTrusses);
						// Sorts a copy of the list, so the structure's own order is left
						// unchanged; if the structure has no engineered trusses, FirstOrDefault
						// gives null and the view is not updated.
						var comparer = new IntelligentStringComparer(StringComparison.CurrentCultureIgnoreCase);
						sortedList.Sort((a, b) => comparer.Compare(a.EntityName, b.EntityName));
						entityToSelect = sortedList.FirstOrDefault();
					}
					if (entityToSelect != null)
					{
						view.UpdateViewedEntity(entityToSelect);
					}
				}
			}
		}

		private bool OpenTreInElevation(IViewRouterEx view, 
			string trussID)
		{
			// The return value decides whether UpdateViewAfterOpen stops or goes on to its own
			// truss selection.
			var mgr = view.JobPortal.Managers.FindManager(typeof(ITrussDesignManager)) as ITrussDesignManager;
			// A malformed ID returns false, so a non-GUID -trussID (with -trussName) falls
			// through to the name or alphabetical lookup.
			Guid parsedID;
			if (!Guid.TryParse(trussID, out parsedID))
			{
				return false;
			}
			// The parsed GUID is stored on the manager first, and the read below then uses the
			// manager's value.
			mgr.TrussLibraryGuid = parsedID;
			TLPersist tlp;
			// Reads the persisted truss for that GUID into tlp, which is then handed to the
			// manager for loading into the view.
			TrussObjectUtils.ReadTrussObject(mgr.TrussLibraryGuid, out tlp);
			return mgr.LoadTrussFromITruss(view, tlp);
		}

		#endregion


		#region IExternalCommand
		/// <summary>
		/// A non-undoable command that asks for a file and then imports it into the current job
		/// through ImportTrusses.
		/// </summary>
		private class ImportTrussCommand : BaseCommand
		{
			private string fileName;
			private InputState currentState;
			private readonly TrussOnlyImporter importer;
			private string fileFilter;
			/// <summary>
			/// Built once and cached in fileFilter. For extensions a and b the result is
			/// "Description (*.a;*.b)|*.a;*.b"; with the one extension supplied, there is no
			/// semicolon.
			/// </summary>
			private string FileFilter
			{
				get
				{
					if (String.IsNullOrWhiteSpace(fileFilter))
					{
						IFileImporter import = importer;
						List<string> ext = new List<string>();
						foreach (string type in import.SupportedFileExtensions)
						{
							ext.Add(String.Format("*.{0}", type));
						}
						string multiExt = string.Join(";", ext);
						fileFilter = String.Format("{0} ({1})|{2}", import.FileTypeDescription, multiExt, multiExt);
					}
					return fileFilter;
				}
			}

			public ImportTrussCommand(IJobPortalEx portal, int commandID, IEntityManager manager, TrussOnlyImporter importer)
				: base(commandID, portal, manager)
			{
				this.importer = importer;
			}

			public override bool RouteCommand(ViewType viewType)
			{
				// Resetting here makes every run start with file selection; the command can be
				// routed only when a job portal exists.
				currentState = InputState.SelectFile;
				return (JobPortal != null);
			}

			public override CommandStep GetNextCommandStep()
			{
				CommandStep step = new CommandStep();

				switch (currentState)
				{
					case InputState.SelectFile:
						step.UserMessage.Form = CommandStep.MessageSettings.MessageForm.OpenFileMessage;
						step.UserMessage.Filter = FileFilter;
						step.UserMessage.MessageTitle = Strings.Text(Strings.ID.V_703_TRUSS_ONLY_IMPORT_OPEN_DIALOG_TITLE);
						// The dialog opens in the folder of the current job's file.
						step.UserMessage.InitialDirectory = System.IO.Path.GetDirectoryName(JobPortal.Job.FullPath);
						step.Prompt = Strings.Text(Strings.ID.V_703_CMD_TRUSS_ONLY_IMPORT_FILE_SELECTION_PROMPT);
						break;

					case InputState.Import:
						// The import runs inside this step; the status is then NotProcessed and
						// the command is aborted, so no entity edit is left pending.
						ImportTrusses(fileName, JobPortal);
						step.CommandCurrentStatus = CommandStep.CommandStatus.NotProcessed;
						EntityManager.AbortCommand();
						break;
				}

				return step;
			}

			/// <summary>
			/// Handles results only in the select-file state. OK stores the chosen path from
			/// Message and moves to Import, and any other button aborts the command. Either way it
			/// reports the step as handled.
			/// </summary>
			public override bool CommandStepUserResults(CommandStep step)
			{
				if (currentState == InputState.SelectFile)
				{
					if (step.UserMessage.Buttons == CommandStep.MessageSettings.MessageButtons.OK)
					{
						fileName = step.UserMessage.Message;
						currentState = InputState.Import;
					}
					else
					{
						EntityManager.AbortCommand();
					}
					
					return true;
				}
				return false;
			}

			public override bool IsUndoable
			{
				get { return false; }
			}

			public override void UpdateUIClues(Command cmd, IUICommandArgs args)
			{
				// Enabled and Visible are set together, so the command is hidden as well as
				// disabled outside truss integration jobs.
				cmd.Enabled = cmd.Visible = (JobPortal != null && (JobPortal.Job.IsTrussIntegrationJob));
			}

			/// <summary>
			/// The order matters: design results are applied to trussList before the trusses are
			/// unpacked into the job. The same exceptions list is collected by the load and
			/// extended by reference during unpacking, and nothing here reads it. The manager
			/// receives the trusses only if it is found.
			/// </summary>
			public static void ImportTrusses(
				string fileName, IJobPortalEx portal)
			{
				var trussDesignResults = Daldaren.SuiteHelpers.ModelPersistence.PersistenceAPI.ReadTrussDesignsResults(fileName, null);
				var trussList = Daldaren.SuiteHelpers.ModelPersistence.PersistenceAPI.ReadTrusses(fileName, null);
				List<(ITruss, Exception)> exceptions;
				JobUtils.LoadTrussDesignResults(
					trussList, 
					trussDesignResults, 
					false, 
					out exceptions);

				TrussDesignEngineUtility.Engine.UnpackTrusses(
					trussList,
					(LormeNix.ModeledTruss.IModeledTrussContainer)portal.Job,
					true,
					ref exceptions);
				if (portal.Managers.FindManager(typeof(ITrussDesignManager)) is ITrussDesignManager mgr)
				{
					mgr.LoadTrussesIntoModel(trussList);
				}
			}

			/// <summary>
			/// SelectFile waits for the open-file dialog; Import means a path has been recorded and
			/// the next step performs the import.
			/// </summary>
			private enum InputState
			{
				SelectFile,
				Import
			}
		}
		#endregion
	}
}
