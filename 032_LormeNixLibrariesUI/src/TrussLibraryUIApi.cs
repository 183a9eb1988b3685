/*
 * Gives outside callers static entry points that open the truss selection dialog or the library
 * edit dialog and return what the user picked, plus a command that writes libraries to files.
 * GetTrussLibraryDialogMatch and GetAllTrussLibraryDialogMatches differ only in the last dialog
 * constructor argument and in which result property they read.
 * GetManageLibraryDialogSelectedTrussName builds a library control and view model, shows
 * LibraryEditDialog with its structure options on, and copies the results into
 * LibraryDialogSelectionArgs. ExportTrussCommand asks for a folder and saves each chosen library's
 * trusses to one .lsu file named after that library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.UI.Utilities;
using LormeNix.Libraries.Utilities;
using LormeNix.Foundation.UI.Controls;
using System.Windows.Input;
using LormeNix.Truss.Helper.Interfaces;
using LormeNix.Configuration;

namespace LormeNix.Libraries.UI
{
	/// <summary>
	/// This class contains the non UI element methods that need to be accessed
	/// from the outside caller.
	/// </summary>
	public class TrussLibraryUIApi
	{
		/// <summary>
		/// A plain result holder filled by GetManageLibraryDialogSelectedTrussName.
		/// </summary>
		public class LibraryDialogSelectionArgs
		{
			private string trussLibraryName;

			private bool isLibraryNewlyCreated;

			private bool utilizeTrussLibraries;

			private bool saveAsScheme;

			/// <summary>
			/// Gets or sets the truss library names.
			/// </summary>
			/// <value>
			/// The truss library names.
			/// </value>
			public string TrussLibraryName
			{
				get
				{
					return trussLibraryName;
				}
				set
				{
					trussLibraryName = value;
				}
			}

			/// <summary>
			/// Gets or sets the isLibraryNewlyCreated.
			/// </summary>
			/// <value>
			/// The isLibraryNewlyCreated.
			/// </value>
			public bool IsLibraryNewlyCreated
			{
				get
				{
					return isLibraryNewlyCreated;
				}
				set
				{
					isLibraryNewlyCreated = value;
				}
			}

			/// <summary>
			/// Gets or sets the utilizeTrussLibraries.
			/// </summary>
			/// <value>
			/// The utilizeTrussLibraries.
			/// </value>
			public bool UtilizeTrussLibraries
			{
				get
				{
					return utilizeTrussLibraries;
				}
				set
				{
					utilizeTrussLibraries = value;
				}
			}

			/// <summary>
			/// Gets or sets the saveAsScheme.
			/// </summary>
			/// <value>
			/// The saveAsScheme.
			/// </value>
			public bool SaveAsScheme
			{
				get
				{
					return saveAsScheme;
				}
				set
				{
					saveAsScheme = value;
				}
			}			
		}

		/// <summary>
		/// Shows the truss library dialog.
		/// Gets the name of the selected truss.
		/// </summary>
		public static LibraryTrussMatch GetTrussLibraryDialogMatch(System.Collections.Generic.IEnumerable<Guid> trussGuids = null, bool showObsolete = true)
		{
			// Returns null when the dialog is cancelled; a null trussGuids opens the dialog with
			// the next two flags true, while a given set passes them as false.
			LibraryTrussMatch selectedTrussMatch = null;

			TrussSelectionDialog selectionDialog = null;
			
			if (trussGuids == null)
			{
				selectionDialog = new TrussSelectionDialog(null, true, true, showObsolete, false);
			}
			else
			{
				selectionDialog = new TrussSelectionDialog(trussGuids, false, false, showObsolete, false);
			}
			
			if (selectionDialog.ShowDialog() == DialogResult.OK)
			{
				selectedTrussMatch = selectionDialog.SelectedTrussMatch;
			}

			// The dialog is disposed on both paths, after its result has been read.
			selectionDialog.Dispose();

			return selectedTrussMatch;
		}

		/// <summary>
		/// Shows the truss library dialog.
		/// Gets the selected truss matches.
		/// </summary>
		public static List<LibraryTrussMatch> GetAllTrussLibraryDialogMatches(IEnumerable<Guid> trussGuids = null, bool showObsolete = true)
		{
			// Returns null on cancel, otherwise the list taken from AllSelectedTrussMatches.
			List<LibraryTrussMatch> selectedTrussMatches = null;

			TrussSelectionDialog selectionDialog = null;

			if (trussGuids == null)
			{
				selectionDialog = new TrussSelectionDialog(null, true, true, showObsolete, true);
			}
			else
			{
				selectionDialog = new TrussSelectionDialog(trussGuids, false, false, showObsolete, true);
			}

			if (selectionDialog.ShowDialog() == DialogResult.OK)
			{
				selectedTrussMatches = selectionDialog.AllSelectedTrussMatches;
			}

			selectionDialog.Dispose();

			return selectedTrussMatches;
		}
		
		/// <summary>
		/// Returns true only on OK; the name stays empty when the text box holds the All or
		/// Unassigned name, and IsLibraryNewlyCreated then stays false, so both flags stay false,
		/// because they are copied only for a New row.
		/// </summary>
		public static bool GetManageLibraryDialogSelectedTrussName(out LibraryDialogSelectionArgs outputArgs)
		{
			TrussLibraryControl libraryControl = new TrussLibraryControl(null, false, true, false, false);
			TrussLibraryViewModel viewModel = new TrussLibraryViewModel(libraryControl);
			// Empty label texts are passed, so both labels in the dialog are blank.
			LibraryEditDialog manageDialog = new LibraryEditDialog(libraryControl, viewModel, string.Empty, string.Empty, null);
			// Must be set before ShowDialog so the checkboxes are visible.
			manageDialog.EnableStructureOptions = true;

			outputArgs = new LibraryDialogSelectionArgs();
			outputArgs.TrussLibraryName = string.Empty;
			outputArgs.SaveAsScheme = false;
			outputArgs.UtilizeTrussLibraries = false;

			if (manageDialog.ShowDialog() == DialogResult.OK)
			{
				if (manageDialog.SelectedLibraryName != Resource.AllLibraries && manageDialog.SelectedLibraryName != Resource.UnassignedLibrary)
				{
					outputArgs.TrussLibraryName = manageDialog.SelectedLibraryName;
					outputArgs.IsLibraryNewlyCreated = manageDialog.IsSelectedLibraryNameNew;
				}
				if (outputArgs.IsLibraryNewlyCreated)
				{
					outputArgs.SaveAsScheme = manageDialog.SaveAsScheme;
					outputArgs.UtilizeTrussLibraries = manageDialog.UtilizeTrussLibraries;
				}
				manageDialog.Dispose();
				return true;
			}

			manageDialog.Dispose();
			return false;
		}
	}
	
	/// <summary>
	/// A command that exports truss libraries to files in a folder chosen by the user.
	/// </summary>
	public class ExportTrussCommand : ICommand
	{
		/// <summary>  Gets or sets the view model associated with this command.</summary>
		private TrussLibraryViewModel viewModel;

		/// <summary>
		/// Remembers the last chosen folder for the next run and stays empty until the first
		/// export.
		/// </summary>
		private string savedPath = string.Empty;

		public ExportTrussCommand(TrussLibraryViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		/// <summary>
		/// Starts from the remembered folder, or from the configured Jobs folder the first time;
		/// with All selected it exports every view-model name except All, and otherwise only the
		/// selected library.
		/// </summary>
		public void Execute(object parameter)
		{
			DirectoryBrowser dialog = new DirectoryBrowser();
			dialog.ShowNewFolderButton = true;

			if (string.IsNullOrWhiteSpace(this.savedPath))
			{
				this.savedPath = ConfigLibrary.GetCurrentConfigurationData("Jobs");
			}

			dialog.RootFolder = this.savedPath;

			System.Windows.Forms.DialogResult dialogResult = dialog.ShowDialog();

			if (dialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// The wait cursor covers the whole export, and the finally block turns it off even
				// if saving throws.
				WaitCursor.Enabled = true;
				try
				{

				this.savedPath = dialog.SelectedPath;
				
				List<string> libraryNamesToExport = new List<string>();

				if (this.viewModel.View.SelectedLibraryName == Resource.AllLibraries)
				{
					foreach (string libraryName in this.viewModel.TrussLibraryNames)
					{
						if (libraryName != Resource.AllLibraries)
						{
							libraryNamesToExport.Add(libraryName);
						}
					}
 				}
				else
				{
					libraryNamesToExport.Add(this.viewModel.View.SelectedLibraryName);
				}

				foreach (string trussLibraryName in libraryNamesToExport)
				{
					List<TrussMetaData> trussesToExport = this.viewModel.AllTrusses.Where(x => x.TrussLibraryName == trussLibraryName).ToList();

					// Libraries with no trusses are skipped, so no file is written for them.
					if (trussesToExport.Any())
					{
						List<TLPersist> persistedTrusses = new List<TLPersist>();

						foreach (TrussMetaData trussMetaData in trussesToExport)
						{
							TLPersist tlPersist = new TLPersist(trussMetaData.TrussObject);
							// The persisted form carries the truss ID copied from the metadata.
							tlPersist.ID = trussMetaData.TrussID;

							persistedTrusses.Add(tlPersist);
						}

						string newSelectedPath = dialog.SelectedPath;
						
						string fileName = Path.Combine(newSelectedPath, trussLibraryName);

						// For example, folder Out and library Roof give Out\Roof.lsu.
						fileName += ".lsu";

						if (File.Exists(fileName))
						{
							System.Windows.Forms.DialogResult messageResult = System.Windows.Forms.MessageBox.Show("The file at " + fileName + " already exists.  Do you wish to overwrite it?", "Overwrite File?", System.Windows.Forms.MessageBoxButtons.YesNo);
							
							// Answering No skips only this library, and the loop moves on to the
							// next one.
							if (messageResult == System.Windows.Forms.DialogResult.No)
							{
								continue;
							}
						}
						
						ImportExportHelpers.SaveTrussesToFile(fileName, persistedTrusses);
						
					}
				}
				}
				finally
				{
					// The cursor is reset once the export ends, however it ends.
					WaitCursor.Enabled = false;
				}
			}
		}

		public bool CanExecute(object parameter)
		{
			// Always executable; CanExecuteChanged starts with an empty delegate, so invoking it
			// needs no null check.
			return true;
		}

		public event EventHandler CanExecuteChanged = delegate { };
	}
}
